/*
 * Changes the user's password after local checks and a code confirmation. InitializeAsync adds
 * three required password inputs: current, new and repeated new. Every property change on an input
 * recomputes CanValidate from all Validated flags. ValidatePasswordAction runs only when
 * CanValidate is true. It rejects blank values, a new password similar to the current one, a weak
 * one, or a mismatch, showing an alert for the last three. Then it requests a code, opens SMSBox
 * and sends old password, new password and code. Success or the attempt limit returns to the login
 * page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using MellaLio.Apps.Views.CoreView;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    class EditPasswordViewModel : ViewModel
    {
        private bool _canValidate = false;
        public ObservableCollection<ProfileInput> inputs { get; set; }
        public Command ValidatePassword { get; private set; }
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

        /// <summary>
        /// Fixed localized hint text; it does not change with the inputs.
        /// </summary>
        public string Information
        {
            get
            {
                return I18N.PasswordValidation_NewPasswordRequired;
            }
        }

        /// <summary>
        /// Passed as CodeBy in the send-code request once all local checks pass.
        /// </summary>
        public string CodeBy = Constants.CodeByCanalMail;


        public EditPasswordViewModel()
        {
            // The command is bound to an async void method, so Execute returns at the method's
            // first await.
            ValidatePassword = new Command(ValidatePasswordAction);

            inputs = new ObservableCollection<ProfileInput>();
            // Inputs added after this subscription are hooked. CanValidate becomes true only once
            // all three inputs report Validated and one of them raises PropertyChanged.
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
            // Task.Delay(0) completes at once. The names actual_pwd, new_pwd and new_pwd2 given
            // below are the keys ValidatePasswordAction and the request builder look up.
            await Task.Delay(0);

            //list of inputs to display
            this.inputs.Add(new ProfileInput(new string[] { "required" })
            {
                Placeholder = "Votre mot de passe actuel",
                Value = "",
                CanEdit = true,
                IsPassword = true,
                Name = "actual_pwd",
                MessageError = "Votre mot de passe est incorrect"
            });
            this.inputs.Add(new ProfileInput(new string[] { "required" })
            {
                Placeholder = "Nouveau mot de passe",
                Value = "",
                CanEdit = true,
                IsPassword = true,
                Name = "new_pwd",
                MessageError = "Votre mot de passe est incorrect"
            });
            this.inputs.Add(new ProfileInput(new string[] { "required" })
            {
                Placeholder = "Retapez votre nouveau mot de passe",
                Value = "",
                CanEdit = true,
                IsPassword = true,
                Name = "new_pwd2",
                MessageError = "Votre mot de passe est incorrect"
            });
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first one that fails, so the user sees
        /// one message at a time. Only after every check passes does it start the server round
        /// trips.
        /// </summary>
        private async void ValidatePasswordAction()
        {
            if (CanValidate == false)
            {
                return;
            }

            ProfileInput actualPwd = inputs.First(x => x.Name == "actual_pwd");
            ProfileInput newPwd = inputs.First(x => x.Name == "new_pwd");
            ProfileInput newPwdConfirm = inputs.First(x => x.Name == "new_pwd2");

            // Blank or whitespace values end the method with no alert. The confirmation field is
            // not tested here; it only matters in the equality check below.
            if (string.IsNullOrWhiteSpace(actualPwd.Value) || string.IsNullOrWhiteSpace(newPwd.Value))
            {
                return;
            }

            string[] advices = new string[0];

            // Similarity is tested before strength, so a new password that is both similar and
            // weak is reported only as similar.
            if (PasswordValidation.IsSimilar(actualPwd.Value, newPwd.Value, out advices))
            {
                // Aggregate joins the advices with commas; for example {"a","b","c"} becomes "a,
                // b, c". This branch shows the joined text directly, while the strength branch
                // wraps it in PasswordValidation_AdvicesFormat.
                string message = advices.ToList().Aggregate((a, b) => { return $"{a}, {b}"; });

                await DisplayAlert(I18N.Alert, message, I18N.Close);
                return;
            }
            else if (PasswordValidation.IsStrength(newPwd.Value, out advices) == false)
            {
                string message = string.Format(I18N.PasswordValidation_AdvicesFormat, advices.ToList().Aggregate((a, b) => { return $"{a}, {b}"; }));

                await DisplayAlert(I18N.Alert, message, I18N.Close);
                return;
            }
            else if (newPwd.Value != newPwdConfirm.Value)
            {
                await DisplayAlert(I18N.Alert, I18N.PasswordValidation_BothNotEqual, I18N.Close);
                return;
            }

            // If the code cannot be sent, the last callback shows the server text and SMSBox never
            // opens.
            await ServiceReferenceBuilder.AuthenticationSendCode(new Auth.Models.AuthenticationSendCodeParams { CodeBy = this.CodeBy },
                sendCodeResult =>
                {
                    OutilsView.SMSBox(Application.Current.MainPage.Navigation, async (code) => {


                        // The passwords are read again when the code arrives, so the request
                        // carries what the fields hold at that moment.
                        await ServiceReferenceBuilder.ChangePassword(new Auth.Models.ChangePasswordParams
                        {
                            OldPassword = inputs.First(x => x.Name == "actual_pwd").Value,
                            NewPassword = inputs.First(x => x.Name == "new_pwd").Value,
                            Code = code
                        },
                            async result =>
                            {
                                await DisplayAlert(I18N.Info, I18N.ChangePassword_Success, I18N.Close);

                                // Assigning a new MainPage built from LoginViewModel drops the
                                // navigation stack after a successful change.
                                Application.Current.MainPage = ViewFactory.CreateAsPage<LoginViewModel>();
                            },
                            async ex =>
                            {
                                // Error text containing "max" counts as the attempt limit and also
                                // ends on the login page. Other errors only show the text and keep
                                // this page open.
                                if (ex.ResultError.Contains("max"))
                                {
                                    await DisplayAlert(I18N.Info, I18N.ChangePassword_MaxTryAttempt, I18N.Close);
                                    Application.Current.MainPage = ViewFactory.CreateAsPage<LoginViewModel>();
                                }
                                else
                                {
                                    await DisplayAlert(I18N.Info, ex.ResultError, I18N.Close);
                                }

                            }
                        );
                    });
                },
                async sendCodeEx =>
                {
                    await DisplayAlert(I18N.Info, sendCodeEx.ResultError, I18N.Close);
                }
            );
        }
    }
}
