/*
 * Connects the page to a ProduitViewModel each time its binding context changes: the view model
 * gets a callback it can use to open other pages, an information toolbar button runs its
 * ShowInfoProduct command, and list rows are deselected right after a tap. Each time the page
 * appears, it waits for the view model's InitializeAsync.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsPlugin.Iconize;
using MellaLio.Apps.ViewModels;

namespace MellaLio.Apps.Views
{
	public partial class ProduitPage : ContentPage
	{
        ProduitViewModel produitViewModel;

		public ProduitPage ()
		{
			InitializeComponent ();
		}

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();

            // set bindingcontext of view model
            produitViewModel = BindingContext as ProduitViewModel;
            // Any other context leaves the page unwired, with no toolbar button and no list
            // handler.
            if (produitViewModel == null) return;

            produitViewModel.NavigateToViewModelDelegate = this.NavigateToViewModel;

            IconToolbarItem info = new IconToolbarItem
            {
                Icon = "fa-info",
                Text = "Information du crédit",
                IconColor = Device.RuntimePlatform == Device.Android ? Color.White : (Color)Application.Current.Resources["Nepal"]
            };

            info.SetBinding(IconToolbarItem.CommandProperty, nameof(produitViewModel.ShowInfoProduct));
            ToolbarItems.Add(info);


            listView.ItemSelected += (sender, e) => {
                if (e.SelectedItem == null) return;
                // Setting SelectedItem to null raises ItemSelected again with a null item, which
                // the check above ignores, so a tapped row does not stay highlighted.
                listView.SelectedItem = null;
            };

        }

        protected async override void OnAppearing () {
            base.OnAppearing ();

            await produitViewModel.InitializeAsync();

        }

        private async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory) {

			// The page is built by ViewFactory from the requested view model type and factory, and
			// the push is animated; once it finishes the method returns true.
			await Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()), true);

            return true;
        }

    }
}
