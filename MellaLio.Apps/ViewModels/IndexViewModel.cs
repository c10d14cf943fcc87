/*
 * Lists the user's products and shows a heading built from DorsalioInfo in the shared Singleton
 * data. Choosing a product stores the selection and opens the product view.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.Views.CoreView;
using MellaLio.Auth.Models.DTO;
using System;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    public class IndexViewModel : ListeProduitsViewModel
    {
        public DorsalioInfo DorsalioInfo
        {
            get
            {
                // Read on every access and not cached; a null Singleton.Current.Data throws here.
                return Singleton.Current.Data.DorsalioInfo;
            }
        }

        /// <summary>
        /// Null-conditional access keeps this from throwing when DorsalioInfo is missing; the
        /// result is then " ()".
        /// </summary>
        public string NomCompletAvecCigle => $"{DorsalioInfo?.NomComplet} ({DorsalioInfo?.Cigle})";

        public IndexViewModel()
        {
            ShowProduct = new Command(async args =>
            {
                // The command parameter must be a Tuple<string, string> of dossier and loan
                // identifiers.
                Singleton.Current.SelectedProduct = (Tuple<string, string>)args;
                await this.NavigateToViewModel<ProduitViewModel>();
            });
        }
    }
}
