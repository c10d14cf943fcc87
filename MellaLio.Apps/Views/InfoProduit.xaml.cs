/*
 * Product details page that makes the counter phone number and email address tappable once its
 * view model is bound. Taps open the device dialer or mail composer through the messaging plugin,
 * and a helper pushes another view built for a given view-model type.
 */
using System;
using System.Threading.Tasks;

using MellaLio.Apps.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;


using Plugin.Settings;
using Plugin.Settings.Abstractions;

using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using Plugin.Messaging;

namespace MellaLio.Apps.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class InfoProduit : ContentPage {

		public InfoProduit () {
			InitializeComponent ();
		}

		protected override void OnBindingContextChanged () {

			base.OnBindingContextChanged ();

			// The binding context must already be a non-null InfoProduitViewModel; the cast fails
			// on any other type.
			var vm = (InfoProduitViewModel)BindingContext;
			if (!string.IsNullOrWhiteSpace (vm.TelephoneGuichet)) {
				var tapToCallGesture = new TapGestureRecognizer ();
				tapToCallGesture.Tapped += (s, e) => {
					var phoneDialer = CrossMessaging.Current.PhoneDialer;
					// On devices that cannot place calls the tap silently does nothing.
					if (phoneDialer.CanMakePhoneCall) {
						phoneDialer.MakePhoneCall (vm.TelephoneGuichet);
					}
				};
				this.tapToCall.GestureRecognizers.Add (tapToCallGesture);
			}

			if (!string.IsNullOrWhiteSpace (vm.MailGuichet)) {
				var tapToMailGesture = new TapGestureRecognizer ();
				tapToMailGesture.Tapped += (s, e) => {
					var emailMessenger = CrossMessaging.Current.EmailMessenger;
					if (emailMessenger.CanSendEmail) {
						emailMessenger.SendEmail (vm.MailGuichet);
					}
				};
				this.tapToMail.GestureRecognizers.Add (tapToMailGesture);
			}
		}

		async Task<bool> NavigateToViewModel (Type tViewModel, Func<object> viewModelFactory) {
			// The factory's result must be a ViewModel; the method returns true only after the
			// push completes.
			await Navigation.PushAsync (ViewFactory.Create (tViewModel, () => (ViewModel)viewModelFactory ()));
			return true;
		}
	}
}
