/*
 * Turns a profile-editing view model into a page with navigation and buttons. When the binding
 * context becomes an EditProfileViewModel, the page gives it delegates for push and pop
 * navigation, builds the buttons in code, and then awaits the view model's initialization. Each
 * button runs a command that it finds by name on the view model.
 */
using MellaLio.Apps.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfile : ContentPage
    {
        /// <summary>
        /// Null whenever the binding context is not an EditProfileViewModel.
        /// </summary>
        private EditProfileViewModel editProfileViewModel;

		public EditProfile ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Delegates and buttons are set up before InitializeAsync is awaited, so any navigation
        /// the view model asks for during initialization already has a target.
        /// </summary>
        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            this.editProfileViewModel = this.BindingContext as EditProfileViewModel;
            if (this.editProfileViewModel == null)
                return;
            this.editProfileViewModel.NavigateToViewModelDelegate = this.NavigateToViewModel;
            this.editProfileViewModel.NavigateBackDelegate = this.NavigateBackToViewModel;            
            this.createLayoutForm();
            await this.editProfileViewModel.InitializeAsync();
        }

        /// <summary>
        /// Pops the current page and always reports true.
        /// </summary>
        private async Task<bool> NavigateBackToViewModel()
        {
            await this.Navigation.PopAsync();
            return true;
        }

        /// <summary>
        /// Builds the target page from the view model type and the factory, casting the factory's
        /// result to ViewModel, then pushes it with animation.
        /// </summary>
        private async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            await this.Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()), true);
            return true;
        }

        void createLayoutForm()
        {           
            // Clearing first stops the buttons from piling up when the binding context changes
            // more than once.
            this.FormProfile2.Children.Clear();
            this.StackDeleteAccount.Children.Clear();

            var GSMButton = new Button
            {
                Text = "Modifier votre GSM",
                BackgroundColor = (Color)Application.Current.Resources["Nepal"],
                TextColor = Color.White
            };

            // The path is resolved against the binding context the button inherits from its
            // container, so it binds to the view model's ChangeGSM member.
            GSMButton.SetBinding(Button.CommandProperty, "ChangeGSM");

            var MailButton = new Button
            {
                Text = "Modifier votre adresse mail",
                BackgroundColor = (Color)Application.Current.Resources["Nepal"],
                TextColor = Color.White
            };

            MailButton.SetBinding(Button.CommandProperty, "ChangeMail");

            var PasswordButton = new Button
            {
                Text = "Modifier votre mot de passe",
                BackgroundColor = (Color)Application.Current.Resources["Nepal"],
                TextColor = Color.White
            };

            PasswordButton.SetBinding(Button.CommandProperty, "ChangePassword");

            var RemoveAccount = new Button
            {
                Text = "Supprimer le compte",
                BackgroundColor = Color.Red,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.End
            };

            RemoveAccount.SetBinding(Button.CommandProperty, "DeleteAccount");

            this.FormProfile2.Children.Add(GSMButton);
            this.FormProfile2.Children.Add(MailButton);
            this.FormProfile2.Children.Add(PasswordButton);
            // The delete button goes in a separate stack from the other three.
            this.StackDeleteAccount.Children.Add(RemoveAccount);
            
        }
    }
}
