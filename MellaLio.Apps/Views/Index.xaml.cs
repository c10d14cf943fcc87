/*
 * Fills the page's contact spans and product list from an IndexViewModel once the binding context
 * is set. It attaches tap handlers that dial the number or open the site only when those values
 * are present. It also gives the view model a callback that pushes a page built by ViewFactory.
 */
using MellaLio.Apps.Models;
using MellaLio.Apps.ViewModels;
using MellaLio.Apps.Views.CoreView;
using Plugin.Messaging;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
 namespace MellaLio.Apps.Views {
 	public partial class Index : ContentPage {
 
			public Index()
			{
				InitializeComponent();
			}

			protected override void OnBindingContextChanged()
			{
				base.OnBindingContextChanged();

				// Any other binding context, null included, leaves the page unwired.
				var vm = BindingContext as ViewModels.IndexViewModel;

				if (vm == null)
					return;

				spanTelephoneDORSALIO.Text = vm.DorsalioInfo.Telephone;
				spanSiteDORSALIO.Text = vm.DorsalioInfo.Site;

				if (!string.IsNullOrEmpty(vm.DorsalioInfo.Telephone))
				{
					var tapGestureRecognizer = new TapGestureRecognizer();
					tapGestureRecognizer.Tapped += (s, e) =>
					{
						var phoneDialer = CrossMessaging.Current.PhoneDialer;

						// The number is dialed only when the device reports that it can place
						// calls.
						if (phoneDialer.CanMakePhoneCall)
							phoneDialer.MakePhoneCall(vm.DorsalioInfo.Telephone);
					};
					tapToCall.GestureRecognizers.Add(tapGestureRecognizer);
				}

				if (!string.IsNullOrWhiteSpace(vm.DorsalioInfo.Site))
				{
					var tgrOpenWebSite = new TapGestureRecognizer();
					tgrOpenWebSite.Tapped += (s, e) =>
					{
						Device.OpenUri(new Uri(vm.DorsalioInfo.Site));
					};
					tapToWeb.GestureRecognizers.Add(tgrOpenWebSite);
				}

				//On transmet l'action permettant de naviguer entre deux viewmodels
				vm.NavigateToViewModelDelegate = NavigateToViewModel;

				foreach (var produit in vm.Produits)
				{
					ProduitsContainer.Children.Add(OutilsView.GenerateStackLayoutProduit(produit, true, false));
				}
			}

			/// <summary>
			/// Awaits the push of the view that ViewFactory creates for the given type, with the
			/// factory's object cast to ViewModel. Returns true once the push completes.
			/// </summary>
			private async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
			{
				await this.Navigation.PushAsync(ViewFactory.Create(tViewModel, () =>
				{
					return (ViewModel)viewModelFactory();
				}));

				return true;
			}
	}
}
