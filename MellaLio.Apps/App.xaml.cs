/*
 * Opens on the login page inside an icon navigation page. When the app starts, it turns on Mobile
 * Center analytics and then preloads the service.
 */
using FormsPlugin.Iconize;
using MellaLio.Apps.Common;
using MellaLio.Apps.ViewModels;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace MellaLio.Apps
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // ViewFactory looks up the login page type in its table and binds a new
            // LoginViewModel. The result is always a Page, so the as-cast does not yield null.
            MainPage = new IconNavigationPage(ViewFactory.Create<LoginViewModel>() as Page);
        }

        protected override void OnStart()
        {
            MobileCenter.Start(Constants.MOBILE_CENTER_API_KEY, typeof(Analytics));

            // Warms the service up while the borrower signs in.
            ServiceReferenceBuilder.PreLoad();
        }
    }
}
