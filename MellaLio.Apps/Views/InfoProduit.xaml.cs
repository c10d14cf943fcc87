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

			// BindingContext must be an InfoProduitViewModel here, since the cast and the reads
			// below depend on it.
			var vm = (InfoProduitViewModel)BindingContext;
			// A blank number gets no tap handler, in step with its label being hidden.
			if (!string.IsNullOrWhiteSpace (vm.TelephoneGuichet)) {
				var t = new TapGestureRecognizer ();
				t.Tapped += (s, e) => {
					var task = CrossMessaging.Current.PhoneDialer;
					// On a device that cannot dial, the tap does nothing.
					if (task.CanMakePhoneCall) {
						task.MakePhoneCall (vm.TelephoneGuichet);
					}
				};
				this.tapToCall.GestureRecognizers.Add (t);
			}

			if (!string.IsNullOrWhiteSpace (vm.MailGuichet)) {
				var t = new TapGestureRecognizer ();
				t.Tapped += (s, e) => {
					var task = CrossMessaging.Current.EmailMessenger;
					// Likewise, without e-mail support the tap is ignored.
					if (task.CanSendEmail) {
						task.SendEmail (vm.MailGuichet);
					}
				};
				this.tapToMail.GestureRecognizers.Add (t);
			}
		}

		async Task<bool> NavigateToViewModel (Type tViewModel, Func<object> viewModelFactory) {
			await Navigation.PushAsync (ViewFactory.Create (tViewModel, () => (ViewModel)viewModelFactory ()));
			return await Task.FromResult (true);
		}
	}
}
