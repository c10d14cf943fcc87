/*
 * Hosts the notifications page: when a NotificationViewModel becomes the binding context it
 * receives a navigation delegate, and each time the page appears the view model is initialized
 * again.
 */
using System;
using System.Threading.Tasks;
using MellaLio.Apps.ViewModels;
using MellaLio.Apps.Views.ViewCells;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Notifications : ContentPage
    {
        NotificationViewModel notificationViewModel;

        public Notifications()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            notificationViewModel = this.BindingContext as NotificationViewModel;
            if (notificationViewModel == null)
            {
                return;
            }

            notificationViewModel.NavigateToViewModelDelegate = NavigateToViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Requires a NotificationViewModel to be bound before the page appears; otherwise the
            // field is null here.
            await notificationViewModel.InitializeAsync();
        }

        /// <summary>
        /// Pushes, animated, the view that ViewFactory builds for the requested view-model type,
        /// then returns true.
        /// </summary>
        async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            await this.Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()), true);
            return true;
        }
    }
}
