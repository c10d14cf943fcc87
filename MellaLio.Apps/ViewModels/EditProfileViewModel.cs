/*
 * Drives the profile editing screen. Its commands either return to the previous page, delete the
 * account, or open the password confirmation view after recording the edit view model to follow.
 * CanValidate tracks whether every ProfileInput in inputs reports Validated. This works through a
 * handler chain: adding an input hooks its PropertyChanged, and any change then recomputes the
 * flag.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using MellaLio.Auth.Models.DTO;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    class EditProfileViewModel : ViewModel
    {
        public ObservableCollection<ProfileInput> inputs { get; set; }
        public Command ValidateProfile { get; private set; }
        public Command ChangePassword { get; private set; }
        public Command ChangeMail { get; private set; }
        public Command ChangeGSM { get; private set; }
        public Command DeleteAccount { get; private set; }

        private bool _canValidate;
        /// <summary>
        /// SetProperty raises the change notification, so bindings follow each recomputation from
        /// the input handlers.
        /// </summary>
        public bool CanValidate { get { return _canValidate; } set { this.SetProperty(ref _canValidate, value, nameof(CanValidate)); } }

        public EditProfileViewModel()
        {
            ValidateProfile = new Command(async () =>
            {
                await NavigateBack();
            });
            ChangePassword = new Command(async () =>
            {
                // The three change commands differ only in the type stored in NextPage before the
                // same confirmation view is opened.
                Singleton.Current.NextPage = typeof(EditPasswordViewModel);
                await this.NavigateToViewModel<ConfirmPasswordViewModel>();
            });
            ChangeMail = new Command(async () =>
            {
                Singleton.Current.NextPage = typeof(EditMailViewModel);
                await this.NavigateToViewModel<ConfirmPasswordViewModel>();
            });
            ChangeGSM = new Command(async () =>
            {
                Singleton.Current.NextPage = typeof(EditGSMViewModel);
                await this.NavigateToViewModel<ConfirmPasswordViewModel>();
            });
            DeleteAccount = new Command(DeleteAccountAction);

            inputs = new ObservableCollection<ProfileInput>();
            // Starts true because no inputs exist yet, matching All on an empty collection. It is
            // assigned to the field, so no notification is raised during construction.
            _canValidate = true;

            // Every item added to inputs gets its own PropertyChanged subscription, so the flag
            // reflects inputs added after construction too.
            inputs.CollectionChanged += (sender, args) =>
            {
                foreach (var item in args.NewItems)
                {
                    ((ProfileInput)item).PropertyChanged += (send, arg) =>
                    {
                        // Any property change on any input reruns the full check. For example,
                        // with three inputs and one not Validated, CanValidate becomes false.
                        CanValidate = inputs.All(item1 => item1.Validated);
                    };
                }
            };

        }

        async private void DeleteAccountAction()
        {
            // Stops without calling the service when the user answers No.
            if (!await DisplayAlert(I18N.DeleteAccount_Title, I18N.DeleteAccount, I18N.Yes, I18N.No))
                return;

            await ServiceReferenceBuilder.DeleteAccount(
               new Auth.Models.DeleteAccountParams(),
               async result =>
               {
                   await DisplayAlert(I18N.Info, I18N.DeleteAccount_Success, I18N.Ok);
                   // After deletion, a fresh navigation page rooted at the login view replaces the
                   // whole page stack.
                   Application.Current.MainPage = new FormsPlugin.Iconize.IconNavigationPage(ViewFactory.Create<LoginViewModel>() as Page);
               },
               async ex =>
               {
                   await DisplayAlert(I18N.Info, ex.ResultError, I18N.Close);
               });
        }

        public override async Task InitializeAsync()
        {
            // Completes immediately; there is nothing to load.
            await Task.Delay(0);
        }

    }
}
