/*
 * Changes the user's phone number in two server round trips guarded by a one-time code.
 * InitializeAsync adds a single input checked by the "required" and "gsm" rules. Every property
 * change on an input recomputes CanValidate from the Validated flags of all inputs. When
 * CanValidate is true, ValidateGSM asks the server to send a code over the CodeBy channel and
 * opens SMSBox. It then submits the new number with the entered code. On success it updates the
 * cached phone and rebuilds the main page.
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
    class EditGSMViewModel :ViewModel
    {
        private bool _canValidate=false;
        public ObservableCollection<ProfileInput> inputs { get; set; }
        public Command ValidateGSM { get; private set; }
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
        /// change it before ValidateGSM runs.
        /// </summary>
        public string CodeBy = Constants.CodeByCanalMail;

        public EditGSMViewModel()
        {
            // The command returns at its first await. Each later step runs inside the success
            // callback of the step before it, so a send-code failure stops the flow before SMSBox
            // opens.
            ValidateGSM = new Command(async () => {

                if (CanValidate == false)
                {
                    return;
                }

                await ServiceReferenceBuilder.AuthenticationSendCode(new Auth.Models.AuthenticationSendCodeParams { CodeBy = this.CodeBy },
                    sendCodeResult =>
                    {
                        // SMSBox receives the current main page's Navigation and a callback that
                        // gets the entered code. The phone change request is made only from that
                        // callback.
                        Views.CoreView.OutilsView.SMSBox(Application.Current.MainPage.Navigation, async (code) => {


                            await ServiceReferenceBuilder.ChangePhoneOrMail(new Auth.Models.ChangePhoneOrMailParams
                            {
                                NewPhone = inputs.First(x => x.Name == "new_gsm").Value,
                                Code = code
                            },
                                async result =>
                                {
                                    // If the server returns no phone, the cached value is kept;
                                    // otherwise the returned number replaces it. For example, a
                                    // null result.Phone leaves Singleton.Current.Phone unchanged.
                                    Singleton.Current.Phone = result.Phone ?? Singleton.Current.Phone;

                                    await DisplayAlert(I18N.Info, I18N.ChangePhone_Success, I18N.Close);

                                    // Assigning a new MainPage built from
                                    // MasterDetailPageViewModel drops the current navigation
                                    // stack, including this page.
                                    Application.Current.MainPage = ViewFactory.CreateAsPage<MasterDetailPageViewModel>();
                                },
                                async ex =>
                                {
                                    // Any error text containing "max" is handled as the attempt
                                    // limit: a dedicated message is shown and the user is sent
                                    // back to the main page. Other errors only show the server
                                    // text and leave the page open.
                                    if (ex.ResultError.Contains("max"))
                                    {
                                        await DisplayAlert(I18N.Info, I18N.ChangePhone_MaxTryAttempt, I18N.Close);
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
            // Subscribing before InitializeAsync adds the input ensures that input is hooked.
            // CanValidate changes only when an input raises PropertyChanged, not when it is added.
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
            // Task.Delay(0) completes at once and only gives the override an await. The input
            // added next is named new_gsm, the name ValidateGSM looks up to build the request.
            await Task.Delay(0);

            //list of inputs to display
            this.inputs.Add(new ProfileInput(new string[] { "required", "gsm" })
            {
                Placeholder = "Nouveau numéro de GSM",
                Value = "",
                CanEdit = true,
                IsPassword = false,
                Name = "new_gsm",
                MessageError = "Votre numéro de gsm est incorrect"
            });
        }
    }
}
