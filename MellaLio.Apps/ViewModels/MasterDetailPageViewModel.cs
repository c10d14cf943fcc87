/*
 * Holds the menu page for the master-detail shell. The constructor builds it from the Menu view
 * and a MenuViewModel, assigning the field directly.
 */
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    public class MasterDetailPageViewModel : ViewModel
    {
        private Page m_menu;
        public Page Menu { get => m_menu; set => SetProperty(ref m_menu, value); }

        public MasterDetailPageViewModel()
        {
            m_menu = ViewFactory.Create<Views.Menu, MenuViewModel>();
        }
    }
}
