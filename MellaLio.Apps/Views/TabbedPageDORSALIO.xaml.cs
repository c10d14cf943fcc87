/*
 * Main tab container with five tabs: home, messages, documents, information and profile. Each tab
 * is a navigation page that wraps a view created by ViewFactory from a view model type, and each
 * has a Font Awesome icon. Tab titles pass through TitleByPlatform, which blanks them on Android,
 * so Android tabs show icons only.
 */
using FormsPlugin.Iconize;
using MellaLio.Apps.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedPageDORSALIO : IconTabbedPage
    {
        public TabbedPageDORSALIO()
        {
            // The "as Page" cast gives null if the created view is not a Page.
            var initialPage = new IconNavigationPage(ViewFactory.Create<IndexViewModel>() as Page)
            {
                Icon = "fa-home",
                Title=TitleByPlatform("Accueil")
            };
            var messagesPage = new IconNavigationPage(ViewFactory.Create<MessagesViewModel>() as Page)
            {
                Icon = "fa-commenting-o"
                ,Title=TitleByPlatform("Messagerie")
            };
            var documentsPage = new IconNavigationPage(ViewFactory.Create<DocumentDetailViewModel>() as Page)
            {
                Icon = "fa-file-text-o",
                Title=TitleByPlatform("Documents")
            };
            var notificationsPage = new IconNavigationPage(ViewFactory.Create<NotificationViewModel>() as Page)
            {
                Icon = "fa-info",
                Title = TitleByPlatform("Informations")
            };
            var profilPage = new IconNavigationPage(ViewFactory.Create<ProfilViewModel>() as Page)
            {
                Icon = "fa-user"
                , Title = TitleByPlatform("Profil")
            };

            // The order of these adds sets the tab order, and the first child is the tab shown at
            // start.
            this.Children.Add(initialPage);
            this.Children.Add(messagesPage);
            this.Children.Add(documentsPage);
            this.Children.Add(notificationsPage);
            this.Children.Add(profilPage);
        }

        /// <summary>
        /// Null or whitespace gives "". Otherwise only Android blanks the title, so "Profil"
        /// becomes "" on Android but stays "Profil" on iOS and on other platforms.
        /// </summary>
        string TitleByPlatform(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }
            switch (Device.RuntimePlatform)
            {                
                case Device.iOS:
                    break;
                case Device.Android:
                    value = string.Empty;
                    break;
                default:
                    break;
            }
            return value;
        }
    }
}
