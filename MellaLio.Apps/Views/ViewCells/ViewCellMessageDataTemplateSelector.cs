/*
 * Chooses a list cell template per item: Message items share one ViewCellMessage template, built
 * in the constructor and reused for every matching row.
 */
using MellaLio.Apps.Models;
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells
{
    class ViewCellMessageDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate message { get; set; }

        public ViewCellMessageDataTemplateSelector()
        {
            message = new DataTemplate(typeof(ViewCellMessage));
        }
    
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            
            var msg = item as Message;
            // Anything that is not a Message, including null, gets no template.
            if (msg == null)
                return null;
            
            return message;
        }
    }
}
