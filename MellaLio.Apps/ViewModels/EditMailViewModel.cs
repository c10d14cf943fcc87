/*
 * Changes the user's e-mail address through a code confirmation. InitializeAsync adds one input
 * checked by the "required" and "email" rules. Every property change on an input recomputes
 * CanValidate from the Validated flags of all inputs. When CanValidate is true, ValidateMail
 * requests a code over the CodeBy channel and opens SMSBox. It then sends the new address with
 * that code. Success refreshes the cached mail and rebuilds the main page; the attempt-limit error
 * rebuilds it too.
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
    class EditMailViewModel :ViewModel
    {
        private bool _canValidate=false;
        public ObservableCollection<ProfileInput> inputs { get; set; }
        public Command ValidateMail { get; private set; }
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
        /// Passed as CodeBy in the send-code request. Because it is a public field, other code can
        /// change it before ValidateMail runs.
        /// </summary>
        public string CodeBy = Constants.CodeByCanalMail;


        public EditMailViewModel()
        {
            // Nothing is sent unless CanValidate is true. After that, each step is nested in the
            // success callback of the one before it.
            ValidateMail = new Command(async () => {

                if (CanValidate == false)
                {
                    return;
                }

                // A failed code request goes to the last callback and shows the server's error
                // text. SMSBox is not opened in that case.
                await ServiceReferenceBuilder.AuthenticationSendCode(new Auth.Models.AuthenticationSendCodeParams { CodeBy = this.CodeBy },
                    sendCodeResult =>
                    {
                        Views.CoreView.OutilsView.SMSBox(Application.Current.MainPage.Navigation, async (code) => {


                            await ServiceReferenceBuilder.ChangePhoneOrMail(new Auth.Models.ChangePhoneOrMailParams
                            {
                                NewMail = inputs.First(x => x.Name == "new_mail").Value,
                                Code = code
                            },
                                async result =>
                                {

                                    // If the server returns no address, the cached one is kept.
                                    // For example, a null result.Mail leaves
                                    // Singleton.Current.Mail as it was.
                                    Singleton.Current.Mail = result.Mail ?? Singleton.Current.Mail;

                                    await DisplayAlert(I18N.Info, I18N.ChangeMail_Success, I18N.Close);

                                    // Assigning a fresh MasterDetailPage as MainPage drops the
                                    // navigation stack, so this page is no longer reachable with
                                    // back.
                                    Application.Current.MainPage = ViewFactory.CreateAsPage<MasterDetailPageViewModel>();
                                },
                                async ex =>
                                {
                                    // Error text containing "max" counts as the attempt limit and
                                    // ends the flow on the main page. Any other error is shown and
                                    // leaves the user here to enter the code again.
                                    if (ex.ResultError.Contains("max"))
                                    {
                                        await DisplayAlert(I18N.Info, I18N.ChangeMail_MaxTryAttempt, I18N.Close);
                                        Application.Current.MainPage = ViewFactory.CreateAsPage<MasterDetailPageViewModel>();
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
            });

            inputs = new ObservableCollection<ProfileInput>();
            // The hook is attached only to items added after this line. CanValidate is recomputed
            // on each property change of any hooked input, not on the add.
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
            // Task.Delay(0) completes at once. The single input added after it is named new_mail,
            // the name ValidateMail looks up.
            await Task.Delay(0);

            //list of inputs to display
            this.inputs.Add(new ProfileInput(new string[] { "required", "email" })
            {
                Placeholder = "Nouvelle adresse e-mail",
                Value = "",
                CanEdit = true,
                IsPassword = false,
                Name = "new_mail",
                MessageError = "Votre adresse e-mail est incorrecte"
            });
        }
    }
}
