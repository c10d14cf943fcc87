/*
 * Signs the user in and chooses the next main page from the server's answer. Id and Password
 * setters refresh the login command's enabled state, and Id is mirrored into the shared Singleton
 * as it is typed. On success, the result's fields are copied into Singleton before any page is
 * chosen, because the pages created next read that shared state. Failures are shown as alerts on
 * the main thread, and IsBusy is cleared once the call returns.
 */
using MellaLio.Apps.Common;
using MellaLio.Auth.Models;
using MellaLio.Auth.Models.DTO;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Input;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    public class LoginViewModel : ViewModel
    {
        /// <summary>
        /// Starting from the stored Id pre-fills the last identifier on the login form.
        /// </summary>
        private string _id = Singleton.Current.Id, _password = "", _information = "";
        private bool _isBusy;

        /// <summary>
        /// The value is trimmed before storing, so " abc " is kept and shared as "abc".
        /// </summary>
        public string Id { get { return _id; } set { if (value != _id) { _id = value.Trim(); Singleton.Current.Id = _id; ((Command)LoginCommand).ChangeCanExecute(); NotifyPropertyChanged(nameof(Id)); } } }
        public string Password { get { return _password; } set { if (value != _password) { _password = value; ((Command)LoginCommand).ChangeCanExecute(); NotifyPropertyChanged(nameof(Password)); } } }
        public string Information { get { return _information; } set { if (value != _information) { _information = value; NotifyPropertyChanged(nameof(Information)); } } }

        public string[] Codes => Constants.Codes;


        public bool IsBusy { get { return _isBusy; } set { if (value != _isBusy) { _isBusy = value; ((Command)LoginCommand).ChangeCanExecute(); NotifyPropertyChanged(nameof(IsBusy)); } } }
        public ICommand LoginCommand { get; private set; }
        public ICommand ForgetPasswordCommand { get; private set; }

        public LoginViewModel()
        {
            // Login stays disabled while a request runs or while either field is empty or
            // whitespace; Password is not trimmed.
            LoginCommand = new Command(LoginCommandAction, obj => !IsBusy && !string.IsNullOrWhiteSpace(Password) && !string.IsNullOrWhiteSpace(Id));
            ForgetPasswordCommand = new Command(async () =>
            {
                await DisplayAlert(I18N.Info, I18N.ContactPartner, I18N.Close);
            });
        }

        async private void LoginCommandAction(object args)
        {
            IsBusy = true;
            Information = "";

            await ServiceReferenceBuilder.Authentication(
                new AuthenticationParams() { Id = Id, Password = Password, Os = Device.RuntimePlatform },
                async result =>
                {
                    // All result fields are stored before branching, so later pages and the error
                    // paths see the new token and flags.
                    Singleton.Current.Id = Id;
                    Singleton.Current.Token = result.Token;
                    Singleton.Current.ChangePasswordRequired = result.ChangePasswordRequired;
                    Singleton.Current.CodeRequired = result.CodeRequired;
                    Singleton.Current.Disclaimer = result.Disclaimer;
                    Singleton.Current.Mail = result.Mail;
                    Singleton.Current.Phone = result.Phone;
                    Singleton.Current.Data = result.Data;
                    if (!string.IsNullOrWhiteSpace(Singleton.Current.Id))
                    {
                        // Tags the App Center telemetry session with the account identifier
                        // whenever one is set.
                        Microsoft.Azure.Mobile.MobileCenter.SetCustomProperties(
                        new Microsoft.Azure.Mobile.CustomProperties().Set("UserAccount", Singleton.Current.Id)); 
                    }
                    
                    // Defaults to the current page, so the assignment below is a no-op unless a
                    // branch picks another page.
                    var nextPage = Application.Current.MainPage;
                    // The checks run in priority order: returned data opens the shell, then
                    // password change, then the code requirement, then the disclaimer. For
                    // example, null Data with both ChangePasswordRequired and a disclaimer opens
                    // the password page.
                    if (Singleton.Current.Data != null)
                    {
                            nextPage = ViewFactory.CreateAsPage<MasterDetailPageViewModel>();
                    }
                    else if(Singleton.Current.ChangePasswordRequired)
                    {
                        
                        nextPage = ViewFactory.CreateAsPage<EditPasswordViewModel>();

                        // The current-password input, found by its "actual_pwd" name, is filled
                        // with the password just used and locked. First throws if no input has
                        // that name.
                        var input = ((EditPasswordViewModel)nextPage.BindingContext).inputs.First(x => x.Name == "actual_pwd");
                        input.Value = Password;
                        input.IsEnabled = false;
                    }
                    else if(Singleton.Current.CodeRequired)
                    {
                        await DisplayAlert(I18N.Error, I18N.NoAction, I18N.Close);
                        // Returning here leaves the login page in place.
                        return;
                    }
                    else if (!string.IsNullOrWhiteSpace(Singleton.Current.Disclaimer))
                    {
                        nextPage = ViewFactory.CreateAsPage<DisclaimerViewModel>();
                    }
                    else
                    {
                        await DisplayAlert(I18N.Error, I18N.NoAction, I18N.Close);
                        return;
                    }
                        
                    Application.Current.MainPage = nextPage;
                },
                ex =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(I18N.Error, ex.ResultError, I18N.Close);
                    });
                });
            // Reached after the awaited call finishes, re-enabling the login command on both
            // success and error.
            IsBusy = false;
        }
    }
}
