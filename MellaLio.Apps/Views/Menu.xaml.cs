/*
 * Drawer menu page for an app whose main page is a MasterDetailPage. Picking an item marks only
 * that item selected, shows its target page as the detail and closes the drawer. Once a
 * MenuViewModel is bound, the disclaimer and logout taps are wired and the view model gets a
 * delegate for pushing pages. OnAppearing needs that view model to be bound first.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MellaLio.Apps.ViewModels;
using MellaLio.Apps.Models;
using MellaLio.Apps.Common;
using FormsPlugin.Iconize;

namespace MellaLio.Apps.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Menu : ContentPage
	{
        MenuViewModel MenuViewModel;
        public Menu ()
		{
			InitializeComponent ();
        }

        void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (MasterPageItem)e.SelectedItem;

            // Compares by reference, so every other item's Selected flag is cleared.
            foreach (var model in navigationDrawerList.ItemsSource)
            {
                ((MasterPageItem)model).Selected = model == item;
            }

            // The cast fails if the main page is not a MasterDetailPage; setting IsPresented to
            // false closes the drawer.
            var mainPage = (MasterDetailPage)Application.Current.MainPage;
            mainPage.Detail = new IconNavigationPage(item.TargetPage);
            mainPage.IsPresented = false;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            MenuViewModel = BindingContext as MenuViewModel;

			// With any other binding context, no tap handlers or delegate are attached.
			if (MenuViewModel == null)
            {
                return;
            }

            MenuViewModel.NavigateToViewModelDelegate = NavigateToViewModel;

            var tapDisclaimer = new TapGestureRecognizer();
            tapDisclaimer.Tapped += (se, ev) => {

                var mainPage = (MasterDetailPage)Application.Current.MainPage;
                mainPage.Detail = new IconNavigationPage(ViewFactory.Create<DisclaimerViewModel>() as Page);
                mainPage.IsPresented = false;

            };
            disclaimer.GestureRecognizers.Add(tapDisclaimer);

            var taplogout = new TapGestureRecognizer();
            taplogout.Tapped += (se, ev) =>
            {
                var app = Application.Current;
                var mainPage = (MasterDetailPage)app.MainPage;
                // Logout replaces the whole main page with the login page, so the menu goes with
                // it.
                app.MainPage = new IconNavigationPage(ViewFactory.Create<LoginViewModel>() as Page);
                mainPage.IsPresented = false;

            };
            btn_logout.GestureRecognizers.Add(taplogout);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await MenuViewModel.InitializeAsync();
        }

        async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            // The factory result is cast to ViewModel, and true is returned only after the push
            // completes.
            await Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()));
            return true;
        }
    }
}
