/*
 * Asks the signed-in user to re-enter their password, then moves on to the page stored in
 * Singleton.Current.NextPage. InitializeAsync adds one password input. Every property change on an
 * input recomputes CanValidate from the Validated flags of all inputs. ValidateForm does nothing
 * until CanValidate is true. It then authenticates with Singleton.Current.Id and the typed
 * password and either navigates or shows the server's error text.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    class ConfirmPasswordViewModel:ViewModel
    {
        private bool _canValidate=false;
        public ObservableCollection<ProfileInput> inputs { get; set; }
        public Command ValidateForm { get; private set; }
        public bool CanValidate
        {
            get
            {
                return _canValidate;
            }
            set
            {
                SetProperty(ref _canValidate, value);
            }
        }


        public ConfirmPasswordViewModel()
        {

            // The async lambda makes the command return at its first await. The rest of the work
            // happens in the callbacks passed to Authentication: the first navigates, the second
            // shows an alert.
            ValidateForm = new Command(async () => {

                if (CanValidate == false)
                {
                    return;
                }

                // First throws when no input is named actual_pwd, so InitializeAsync must have
                // added it before the command runs.
                string pwd = inputs.First(x => x.Name == "actual_pwd").Value;

                await ServiceReferenceBuilder.Authentication(new Auth.Models.AuthenticationParams
                {
                    Id = Singleton.Current.Id,
                    Password = pwd
                },
                async (result) =>
                {
                    await NavigateToViewModel(Singleton.Current.NextPage);
                },
                async ex =>
                {
                    await DisplayAlert(I18N.Info, ex.ResultError, I18N.Close);
                });
            });

            inputs = new ObservableCollection<ProfileInput>();
            // Only items added after this subscription get the PropertyChanged hook. The add
            // itself does not recompute CanValidate, so it stays false until an input raises
            // PropertyChanged.
            inputs.CollectionChanged += (sender, args) =>
            {

                foreach (ProfileInput item in args.NewItems)
                {
                    item.PropertyChanged += (send, arg) =>
                    {
                        CanValidate = inputs.All(item2 => item2.Validated);
                    };
                }
            };
        }

        public async override Task InitializeAsync()
        {
            await Task.Delay(0);

            //list of inputs to display
            this.inputs.Add(new ProfileInput(new string[] { "required"})
            {
                Placeholder = "Indiquez votre mot de passe",
                Value = "",
                CanEdit = true,
                IsPassword = true,
                Name = "actual_pwd",
                MessageError = "Votre mot de passe est incorrect"
            });
        }
    }
}
