/*
 * Chooses between two cell templates for Operation items, both built once in the constructor. The
 * isOperation flag sends true to the ViewCellOperationProduitV2 template and every other value to
 * ViewCellProchaineMensualite.
 */
using MellaLio.Apps.Models;
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells
{
    class ViewCellOperationDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate OperationProduit { get; set; }
        public DataTemplate ProchaineMensualite { get; set; }

        public ViewCellOperationDataTemplateSelector()
        {
            OperationProduit = new DataTemplate(typeof(ViewCellOperationProduitV2));
            ProchaineMensualite = new DataTemplate(typeof(ViewCellProchaineMensualite));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var op = item as Operation;
            // Null or non-Operation items get a null template.
            if (op == null)
                return null;
            switch (op.isOperation)
            {
                case true:
                    return OperationProduit;
                // Any isOperation value other than true, such as false, falls through to the
                // monthly-payment template.
                default:
                    return ProchaineMensualite;
            }
        }
    }
}
