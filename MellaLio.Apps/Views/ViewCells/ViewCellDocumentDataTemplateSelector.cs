/*
 * Chooses a list cell template per item: Document items get one ViewCellDocument template, built
 * in the constructor and reused for every matching row.
 */
using MellaLio.Apps.Models;
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells
{
    class ViewCellDocumentDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Document { get; set; }

        public ViewCellDocumentDataTemplateSelector()
        {
            Document = new DataTemplate(typeof(ViewCellDocument));
        }
    
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            
            var doc = item as Models.Document;
            // Null or non-Document items get a null template.
            if (doc == null)
                return null;
            
            return Document;
        }
    }
}
