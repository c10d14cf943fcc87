/*
 * Xamarin.Forms page whose constructor only loads the layout defined in its XAML.
 */
using MellaLio.Apps;
using MellaLio.Apps.Views;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace MellaLio.Apps.Views
{
    public partial class Document : ContentPage
    {
        public Document()
        {
            // Builds the XAML-declared controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
