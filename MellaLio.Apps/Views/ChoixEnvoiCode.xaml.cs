/*
 * Page for a DocumentDetailViewModel: when that view model becomes the binding context, the page
 * gives it a navigation callback, initializes it each time the page appears, and pushes a
 * ViewFactory-built page whenever the view model asks to navigate.
 */
using System;
using System.Threading.Tasks;
using MellaLio.Apps.Models;
using MellaLio.Apps.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoixEnvoiCode : ContentPage
    {
        DocumentDetailViewModel documentViewModel;

        public ChoixEnvoiCode()
        {
            InitializeComponent();            
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding context type yields null here, so no callback is registered.
            documentViewModel = BindingContext as DocumentDetailViewModel;
            if (documentViewModel == null)
                return;

            documentViewModel.NavigateToViewModelDelegate = NavigateToViewModel;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Needs the binding context set beforehand.
            await documentViewModel.InitializeAsync();
        }

        private async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            // The push is animated, and true is returned only after it completes.
            await Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()), true);
            return true;
        }
    }
}
