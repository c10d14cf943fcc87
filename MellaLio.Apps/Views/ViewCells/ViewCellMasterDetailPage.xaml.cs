/*
 * Supplies a XAML-defined list cell and a selector that returns one shared cell template for
 * MasterPageItem items and null otherwise.
 */
using MellaLio.Apps.Models;
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells {
    public partial class ViewCellMasterDetailPage : ViewCell {
        public ViewCellMasterDetailPage() {
            InitializeComponent();
        }
    }

    class ViewCellMasterDetailPageDataTemplateSelector : DataTemplateSelector {
        public DataTemplate Template { get; set; }

        public ViewCellMasterDetailPageDataTemplateSelector() {
            // Built once, so every matching item gets the same template instance.
            this.Template = new DataTemplate(typeof(ViewCellMasterDetailPage));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            var mi = item as MasterPageItem;
            // Null and any non-MasterPageItem item get no template.
            if (mi == null) return null;
            return this.Template;
        }
    }
}
