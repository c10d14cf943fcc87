/*
 * The constructor creates the inputs collection and sets up the edit-navigation and
 * home-integration commands. InitializeAsync appends two non-editable inputs filled from
 * Singleton.Current.Phone and Singleton.Current.Mail. The home-integration command takes a loan id
 * as its parameter and asks the user to confirm. Only after confirmation does it send that id to
 * the service.
 */
using MellaLio.Auth.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;

namespace MellaLio.Apps.ViewModels {
    /// <summary>
    /// Shows the user's phone and e-mail read-only and lets them report moving into the financed
    /// home.
    /// </summary>
    class ProfilViewModel : ViewModel {

        #region Command

        public Command NextPage { get; private set; }
        public Command EditProfile { get; private set; }
        public Command ValidateProfile { get; private set; }
        public Command BienIntegreCommand { get; set; }

        #endregion

        /// <summary>
        /// Each entry carries the names of its validation rules, such as "required" and "gsm".
        /// </summary>
        public ObservableCollection<ProfileInput> inputs { get; set; }

        public string Source { get; set; }

        public ProfilViewModel() {
            inputs = new ObservableCollection<ProfileInput>();

            #region Command

            EditProfile = new Command(async () => await NavigateToViewModel<EditProfileViewModel>());
            BienIntegreCommand = new Command(BienIntegreCommand_Action);

            #endregion
        }

        public override async Task InitializeAsync() {
            await Task.Delay(0);
            // Appends without clearing, so a second InitializeAsync call would add the two entries
            // again.
            inputs.Add(new ProfileInput(new[] { "required", "gsm" }) { Placeholder = "Numéro de GSM", Value = Singleton.Current.Phone, CanEdit = false, Name = "gsm", MessageError = "Votre numéro de GSM est incorrect." });
            inputs.Add(new ProfileInput(new[] { "required", "email" }) { Placeholder = "Adresse e-mail", Value = Singleton.Current.Mail, CanEdit = false, Name = "email", MessageError = "Votre adresse e-mail est incorrecte." });
        }

        /// <summary>
        /// Declared async void to fit the Command delegate, so the code that runs the command
        /// cannot await its completion or catch its errors.
        /// </summary>
        private async void BienIntegreCommand_Action(object args) {
            string pretId = args as string;
            // A null, blank or non-string parameter ends the action before any dialog is shown.
            if (string.IsNullOrWhiteSpace(pretId)) {
                return;
            }

            bool confirm = await DisplayAlert(I18N.Profil_TitreBienIntegre, I18N.Profil_BtnBienIntegre_Confirm, I18N.Confirm, I18N.Cancel);
            // The service is called only when the dialog returns true; cancelling sends nothing.
            if (confirm) {
                await ServiceReferenceBuilder.HomeIntegreted(new HomeIntegretedParams { PretId = pretId });
            }
        }

    }
}
