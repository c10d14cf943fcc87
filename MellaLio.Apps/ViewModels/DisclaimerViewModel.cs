/*
 * Shows a disclaimer text and, once it is accepted, replaces the application's main page with the
 * master-detail shell. The constructor picks one of two paths from the shared Singleton state.
 * With no pending disclaimer, it shows the last accepted one and the command only navigates.
 * Otherwise it shows the pending one and the command calls the acceptance service. On success, the
 * callback stores the returned data, moves the pending disclaimer into LastDisclaimer and clears
 * it, so a later visit takes the first path.
 */
using MellaLio.Apps.Common;
using MellaLio.Auth.Models;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    class DisclaimerViewModel : ViewModel
    {

        private string _disclaimer = "";

        public string Disclaimer
        {
            get { return _disclaimer; }
            set { if (value != _disclaimer) { _disclaimer = value; NotifyPropertyChanged(nameof(_disclaimer)); } }
        }

        private bool _isBusy;
        /// <summary>
        /// Refreshing CanExecute lets the accept button grey out while the service call runs. Only
        /// the command built in the else branch has a predicate, so in the other branch this has no
        /// effect.
        /// </summary>
        public bool IsBusy { get { return _isBusy; } set { if (value != _isBusy) { _isBusy = value; ((Command)AcceptDisclaimerCommand).ChangeCanExecute(); NotifyPropertyChanged(nameof(IsBusy)); } } }
        public ICommand AcceptDisclaimerCommand { get; private set; }

        public DisclaimerViewModel()
        {
            if (string.IsNullOrWhiteSpace(Singleton.Current.Disclaimer))
            {
                Disclaimer = Singleton.Current.LastDisclaimer;
                AcceptDisclaimerCommand = new Command(() =>
                {
                    Application.Current.MainPage = ViewFactory.CreateAsPage<MasterDetailPageViewModel>();
                });
            }
            else
            {
                Disclaimer = Singleton.Current.Disclaimer;
                // The predicate reads IsBusy, which is why IsBusy's setter calls ChangeCanExecute.
                AcceptDisclaimerCommand = new Command(AcceptDisclaimerCommandAction, _ => !IsBusy);
            }
        }

        async private void AcceptDisclaimerCommandAction(object args)
        {
            IsBusy = true;
            await ServiceReferenceBuilder.AcceptanceDisclaimer(
                new AcceptanceDisclaimerParams() { DisclaimerId = -1, Accept = true },
                result =>
                {
                    Singleton.Current.Data = result.Data;
                    Singleton.Current.LastDisclaimer = Singleton.Current.Disclaimer;
                    Singleton.Current.Disclaimer = null;
                    Application.Current.MainPage = ViewFactory.CreateAsPage<MasterDetailPageViewModel>();
                },
                ex =>
                {
                    // The error callback moves the alert onto the main thread before showing it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(I18N.Error, ex.ResultError, I18N.Close);
                    });
                });
            // Runs after the awaited call completes, whether it reported success or error, so the
            // button is enabled again.
            IsBusy = false;
        }


    }
}
