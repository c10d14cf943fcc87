/*
 * Reuses its base class's product list but replaces ShowProduct. Choosing an item stores it in the
 * shared Singleton and opens the document detail view.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.Views.CoreView;
using System;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    public class DocumentIndexViewModel : ListeProduitsViewModel
    {
        public DocumentIndexViewModel()
        {
            ShowProduct = new Command(async args =>
            {
                // The command parameter must be a Tuple<string, string>; any other type throws
                // InvalidCastException.
                Singleton.Current.SelectedProduct = (Tuple<string, string>)args;
                await this.NavigateToViewModel<DocumentDetailViewModel>();
            });
        }
    }
}
