/*
 * Base view model that, when constructed, turns every loan in every dossier of the current
 * singleton data into one display product, giving a flat list.
 */
using MellaLio.Apps.Models;
using MellaLio.Apps.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xfx;
using MellaLio.Apps.Common;
using System.Net.Http;
using task = System.Threading.Tasks;
using System.Linq.Expressions;
using MellaLio.Auth.Models;

namespace MellaLio.Apps.Views.CoreView
{
    public abstract class ListeProduitsViewModel : ViewModel
    {
        public Command ShowProduct { get; protected set; }
        public List<MellaLio.Apps.Models.Produit> Produits = new List<MellaLio.Apps.Models.Produit>();

        /// <summary>
        /// The list is filled only here, from the data loaded at construction time, so a dossier
        /// without loans adds nothing.
        /// </summary>
        public ListeProduitsViewModel()
        {
            foreach (var itDoss in Singleton.Current.Data.Dossiers)
            {
                // Each product carries both IDs plus the dossier's image, so loans of the same
                // dossier share one picture.
                foreach (var itPret in itDoss.Prets)
                    Produits.Add(new MellaLio.Apps.Models.Produit { DossierID = itDoss.DossierID,PretID=itPret.PretID, Title = string.Format("Crédit {0} {1}", itPret.ButPret, itPret.DateActe), DernierVersement = itPret.DateProchaineMensualite1, Base64Image = itDoss.Image, EtatDuCompte = itPret.EtatDuCompte, EtatDuCompteFlag = itPret.EtatDuCompteFlag });
            }
        }
    }
}
