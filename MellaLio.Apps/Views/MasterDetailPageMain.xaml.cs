/*
 * Builds the app's main shell: the constructor puts an IconNavigationPage wrapping the Index view
 * in the detail pane, and the Menu view becomes the master pane.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsPlugin.Iconize;
using MellaLio.Apps.ViewModels;




namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MasterDetailPageMain : MasterDetailPage
	{

        public MasterDetailPageMain()
        {
            InitializeComponent();
            Detail = new IconNavigationPage(ViewFactory.Create<Index , IndexViewModel>());
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Runs on every binding context change, so each change replaces the master pane with a
            // newly created menu.
            Master = ViewFactory.Create<Menu, MenuViewModel>();
        }
    }
}
