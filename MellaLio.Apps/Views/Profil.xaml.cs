/*
 * Profile page that builds its form in code from the bound ProfilViewModel. Once the binding
 * context is that view model, the page hands it a navigation callback and adds an edit toolbar
 * button bound to its EditProfile command. It also rebuilds the form on every change to the view
 * model's inputs collection. Each rebuild adds one entry per input, then a loan section taken from
 * Singleton.Current.Data. The change handler is attached before InitializeAsync is awaited, so
 * changes made during initialization reach the form.
 */
using FormsPlugin.Iconize;
using MellaLio.Apps.Common;
using MellaLio.Apps.ViewModels;
using MellaLio.Auth.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfx;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profil : ContentPage
    {
        ProfilViewModel profilViewModel;

        public Profil()
        {
            InitializeComponent();
        }
        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context, including null, leaves the page unwired.
            profilViewModel = BindingContext as ProfilViewModel;
            if (profilViewModel == null)
            {
                return;
            }
            // Lets the view model push pages onto this page's own navigation stack.
            profilViewModel.NavigateToViewModelDelegate = NavigateToViewModel;
            var tbbEdit = new IconToolbarItem
            {
                Text ="Editer le profil",
                Icon ="fa-edit",
                IconColor = Device.RuntimePlatform == Device.Android ? Color.White : (Color)App.Current.Resources["Nepal"]
            };
            // The path resolves against the page's BindingContext, which is the view model.
            tbbEdit.SetBinding(MenuItem.CommandProperty, "EditProfile");
            ToolbarItems.Add(tbbEdit);
            // Every change rebuilds the whole form rather than patching single entries.
            profilViewModel.inputs.CollectionChanged += (sender, e) => { createLayoutForm(profilViewModel.inputs); };

            await profilViewModel.InitializeAsync();

        }

        private async Task<bool> NavigateToViewModel(System.Type tViewModel, System.Func<object> viewModelFactory)
        {
            // Casts the untyped factory's result to ViewModel for ViewFactory; the result is true
            // once the push completes.
            await Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()));
            return true;
        }

        void createLayoutForm(ObservableCollection<Models.ProfileInput> Inputs)
        {
            // Clearing first keeps repeated rebuilds from stacking duplicate entries.
            FormProfile.Children.Clear();
            foreach (Models.ProfileInput item in Inputs)
            {
                // Each entry's BindingContext is its ProfileInput, so the four paths below resolve
                // against that item.
                var input =new Xfx.XfxEntry
                {
                    Placeholder =item.Placeholder,
                    BindingContext=item
                };
                input.SetBinding(Entry.TextProperty, "Value");
                input.SetBinding(Xfx.XfxEntry.ErrorTextProperty, "ErrorText");
                input.SetBinding(VisualElement.IsEnabledProperty, "CanEdit");
                input.SetBinding(Entry.TextColorProperty, "TextColor");

                FormProfile.Children.Add(input);
            }

            var stackInfosPaiementStandard = new StackLayout();
            // Loans from every dossier are flattened into one list.
            var pretList=new List<MellaLioData_Pret>();            
            Singleton.Current.Data.Dossiers.ForEach(d=>
            {
                d.Prets.ForEach(p => pretList.Add(p));
            });

            if (pretList.Count > 0)
            {
                // The ordinal, case-sensitive test shows the section if any loan's TypePret lacks
                // "PAT". With types "PAT1" and "ABC" it is shown, because "ABC" lacks it. If every
                // type contains "PAT", the stack stays empty.
                if (pretList.Any(p => !p.TypePret.Contains("PAT")))
                {
                    stackInfosPaiementStandard.Children.Add(new Label
                    {
                        Text =I18N.Profil_TitreBienIntegre,
                        HorizontalOptions=LayoutOptions.Center,
                        FontAttributes=FontAttributes.Bold,
                        FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label))
                    });
                    stackInfosPaiementStandard.Children.Add(new Label
                    {
                        Text = I18N.Profil_TexteBienIntegre,
                        HorizontalOptions = LayoutOptions.Center,
                        FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
                    });
                    // The command parameter is the PretID of the first loan that passed the check
                    // above.
                    var btnBienIntegre = new Button
                    {
                        Text=I18N.Profil_BtnBienIntegre,
                        BackgroundColor = (Color)App.Current.Resources["Nepal"],
                        TextColor=Color.White,
                        VerticalOptions = LayoutOptions.End,
                        Command=profilViewModel.BienIntegreCommand,
                        CommandParameter=pretList.First(p => !p.TypePret.Contains("PAT")).PretID
                    };
                    stackInfosPaiementStandard.Children.Add(btnBienIntegre);
                }
            }
            // The stack is always appended as the last child, even when empty.
            FormProfile.Children.Add(stackInfosPaiementStandard);
        }
    }
}
