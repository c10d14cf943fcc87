/*
 * Code-behind for a page that, once its binding context is a DocumentIndexViewModel, adds one
 * generated layout per product and a shared documents block, and gives the view model a delegate
 * for pushing pages.
 */
using System.CodeDom.Compiler;
using MellaLio.Apps.Common;
using System;
using System.Threading.Tasks;
using System.Linq;
using Xfx;
using Xamarin.Forms;
using FormsPlugin.Iconize;
using MellaLio.Auth.Models.DTO;
using MellaLio.Apps.Models;
using MellaLio.Apps.ViewModels;


using Version.Plugin.Abstractions;
using Version.Plugin;
using MellaLio.Apps.Views.CoreView;

namespace MellaLio.Apps.Views
{
    public partial class DocumentIndex
    {
        DocumentIndexViewModel vm;

        public DocumentIndex()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            vm = BindingContext as DocumentIndexViewModel;
            // Any other binding context, including null, leaves the page unpopulated.
            if (vm == null) return;
            // Lets the view model request navigation without holding the page's Navigation.
            vm.NavigateToViewModelDelegate = NavigateToViewModel;
            foreach (Produit produit in vm.Produits)
            { 
                ProduitsContainer.Children.Add(OutilsView.GenerateStackLayoutProduit(produit, false, true));
            }
            // An empty shared document list hides the whole section rather than showing an empty
            // container.
            if (Singleton.Current.Data.DataDocumentsForAll.Count() == 0)
            {
                DocumentsDiversContentView.IsVisible = false;
            }
            else
            {
                DocumentsDiversContainer.Children.Add(OutilsView.GenerateStackLayoutDocumentsForAll());

            }
        }
        #region Fonctions

        async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            // The factory's object result is cast to ViewModel, and the built page is pushed with
            // animation; true is returned only after the push completes.
            await Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()), true);
            return true;
        }
        #endregion

    }
}
