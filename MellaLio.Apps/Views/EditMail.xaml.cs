/*
 * Shows the e-mail address edit page, rebuilding its form in code from the view model's observable
 * input list. Once the binding context is an EditMailViewModel, the page hands it navigation
 * callbacks, subscribes to changes in its inputs collection and then awaits its initialization.
 * Every collection change clears FormMail and rebuilds the bound entries, a label, a channel
 * picker and a validate button bound to ValidateMail. Picking a channel stores it in the view
 * model's CodeBy and enables the button.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using MellaLio.Apps.ViewModels;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfx;

namespace MellaLio.Apps.Views
{
    /// <summary>
    /// Edition de l'adresse e-mail
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditMail : ContentPage
    {
        /// <summary>
        /// Captured when the binding context changes; the picker handler writes the chosen channel
        /// through this reference.
        /// </summary>
        EditMailViewModel editMailViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="MellaLio.Apps.Views.EditMail"/> class
        /// </summary>
        public EditMail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On binding context changed
        /// </summary>
        protected async override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            editMailViewModel = BindingContext as EditMailViewModel;

            if (editMailViewModel == null)
                return;

            // These callbacks let the view model push a page for another view model or pop this
            // one without knowing the page.
            editMailViewModel.NavigateToViewModelDelegate = NavigateToViewModel;

            editMailViewModel.NavigateBackDelegate = NavigateBackToViewModel;

            // Hooked up before InitializeAsync, so inputs filled in during initialization already
            // build the form; each add, remove or replace rebuilds every control.
            editMailViewModel.inputs.CollectionChanged += delegate (object sender, NotifyCollectionChangedEventArgs e)
            {
                createLayoutForm(editMailViewModel.inputs);
            };

            // Because the override is async void, the caller continues before initialization has
            // completed.
            await editMailViewModel.InitializeAsync();
        }

        /// <summary>
        /// Navigate back to view model.
        /// </summary>
        /// <returns>The back to view model.</returns>
        private async Task<bool> NavigateBackToViewModel()
        {
            await Navigation.PopAsync();
            // The returned true carries no information beyond the pop having finished.
            return true;
        }

        /// <summary>
        /// Navigates to view model.
        /// </summary>
        /// <returns>The to view model.</returns>
        /// <param name="tViewModel">T view model.</param>
        /// <param name="viewModelFactory">View model factory.</param>
        private async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            // ViewFactory.Create receives a lambda that casts the factory's object result to
            // ViewModel; the new page is pushed animated.
            await Navigation.PushAsync(ViewFactory.Create(tViewModel, () => { return (ViewModel)viewModelFactory(); }), true);
            return true;
        }

        /// <summary>
        /// Creates the layout form.
        /// </summary>
        /// <param name="Inputs">Inputs.</param>
        private void createLayoutForm(System.Collections.ObjectModel.ObservableCollection<ProfileInput> Inputs)
        {
            // Empty elements
            FormMail.Children.Clear();

            // Bindings on each entry resolve against its own ProfileInput because that input is
            // set as the entry's binding context.
            foreach (var input in Inputs)
            {
                // Input
                var inputXfx = new XfxEntry
                {
                    Placeholder = input.Placeholder,
                    BindingContext = input
                };
                // Text is bound two-way, so edits flow back into the input's Value; the other
                // bindings drive error text, editability, colour and masking.
                inputXfx.SetBinding(Entry.TextProperty, "Value");
                inputXfx.SetBinding(XfxEntry.ErrorTextProperty, "ErrorText");
                inputXfx.SetBinding(VisualElement.IsEnabledProperty, "CanEdit");
                inputXfx.SetBinding(Entry.TextColorProperty, "TextColor");
                inputXfx.SetBinding(Entry.IsPasswordProperty, "IsPassword");
                // Add to layout
                FormMail.Children.Add(inputXfx);
            }

            // Add Choice
            FormMail.Children.Add(new Label() { Text = "Choix d'envoi du code", FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)), HorizontalOptions = LayoutOptions.Start });
            var pickerChoix = new Picker { Title = "Où envoyer votre code ?", VerticalOptions = LayoutOptions.Start };
            // The picker shows the keys only; the channel later comes from the selected index,
            // with the SMS line added first at index 0 and the mail line at index 1.
            var itemSource = new System.Collections.Generic.Dictionary<string, string>();
            itemSource.Add(string.Format("Par SMS au {0}", Singleton.Current.Phone), Constants.CodeByCanalSms);
            itemSource.Add(string.Format("Par mail à l'adresse {0}", Singleton.Current.Mail), Constants.CodeByCanalMail);
            foreach (var item in itemSource.Keys)
                pickerChoix.Items.Add(item);
            FormMail.Children.Add(pickerChoix);

            // Validate button
            var btn_valid = new Button()
            {
                Text = "Valider",
                BackgroundColor = (Color)Application.Current.Resources["Nepal"],
                TextColor = Color.White,
            };
            // The button takes the page's binding context, so ValidateMail is looked up on the
            // view model.
            btn_valid.SetBinding(Button.CommandProperty, "ValidateMail");
            FormMail.Children.Add(btn_valid);

            // Added event onselected item
            pickerChoix.SelectedIndexChanged += delegate
            {
                // A rebuilt picker starts at -1, so a rebuild drops the visible selection while
                // CodeBy keeps the last value stored.
                if (pickerChoix.SelectedIndex == -1) {
                    btn_valid.IsEnabled = false;
                } else {
                    btn_valid.IsEnabled = true;
                    // Index 0 selects the SMS channel; any other index selects mail.
                    editMailViewModel.CodeBy = pickerChoix.SelectedIndex == 0 ? Constants.CodeByCanalSms : Constants.CodeByCanalMail; 
                }
            };

        }
    }
}
