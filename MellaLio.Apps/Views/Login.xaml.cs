/*
 * Code-behind for the login page: once its binding context is a LoginViewModel, taps on the
 * forget-password element run that view model's ForgetPasswordCommand.
 */
using MellaLio.Apps.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            this.InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            LoginViewModel vm = this.BindingContext as LoginViewModel;
            // A null or non-LoginViewModel context adds no tap handler.
            if (vm == null)
            {
                return;
            }
            TapGestureRecognizer forgetPasswordGesture = new TapGestureRecognizer();
            // The lambda captures this vm, and a null command is skipped.
            forgetPasswordGesture.Tapped += (s, e) => { vm.ForgetPasswordCommand?.Execute(null); };
            this.btnForgetPassword.GestureRecognizers.Add(forgetPasswordGesture);
        }
    }
}
