/*
 * Builds read-only display strings for one loan. The constructor finds the dossier matching Item1
 * of the shared SelectedProduct, then the loan in it matching Item2, and copies their fields into
 * public properties. These are set once at construction without change notification, so the page
 * must bind after the view model is created.
 */
using MellaLio.Apps.Common;
using MellaLio.Auth.Models.DTO;
using System;
using System.Linq;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    class InfoProduitViewModel : ViewModel
    {
        private string _pretId = "";

        public string Adresse { get; set; }
        public string Emprunteurs { get; set; }

        public string Guichet { get; set; }
        public string TelephoneGuichet { get; set; }
        public string MailGuichet { get; set; }
        public string PretTypeEtNumero { get; set; }
        public string TauxNominal { get; set; }
        public string TAEG { get; set; }
        public string MontantTravauxDisponible { get; set; }
        public string MontantTravauxConsomme { get; set; }
        public string DateActe { get; set; }
        public string MontantTotalPret { get; set; }
        public string MontantDestineTravaux { get; set; }

        public InfoProduitViewModel()
        {
            // --> lier les valeurs aux éléments de la page (binding)
            // --> Les valeurs des objets déclarés en public sont affichés dans la page
            Auth.Models.MellaLioData_Dossier monDossier = Singleton.Current.Data.Dossiers.FirstOrDefault(d => d.DossierID.Equals(Singleton.Current.SelectedProduct.Item1));
            // Both lookups require SelectedProduct to name an existing dossier and loan. If either
            // is missing, FirstOrDefault yields null and the following member access throws.
            Auth.Models.MellaLioData_Pret monPret = monDossier.Prets.FirstOrDefault(p => p.PretID.Equals(Singleton.Current.SelectedProduct.Item2));
            _pretId = monPret.PretID;
            Adresse = Emprunteurs = null;
            // The loan number is inserted into the localized MyLoanNumberFormat template.
            PretTypeEtNumero = string.Format(I18N.MyLoanNumberFormat, monPret.PretID);

            // Guichet is left null unless at least one of name, address or locality is non-empty.
            // For example, only Nom "A" gives "A\r\n\r\n".
            if (!string.IsNullOrEmpty(monDossier.Guichet.Nom) || !string.IsNullOrEmpty(monDossier.Guichet.Adresse) || !string.IsNullOrEmpty(monDossier.Guichet.Localite))
            {
                Guichet = string.Format("{0}\r\n{1}\r\n{2}", monDossier.Guichet.Nom, monDossier.Guichet.Adresse, monDossier.Guichet.Localite);
            }
            // Mail and phone are copied even when the branch above was skipped.
            MailGuichet = monDossier.Guichet.Mail;
            TelephoneGuichet = monDossier.Guichet.Telephone;
            TauxNominal = monPret.TauxNominal;
            TAEG = monPret.TAEG;
            MontantTravauxConsomme = monPret.MontantTravauxConsomme;
            MontantTravauxDisponible = monPret.MontantTravauxDisponible;
            DateActe = monPret.DateActe;
            MontantTotalPret = monPret.MontantTotalPret;
            MontantDestineTravaux = monPret.MontantDestineTravaux;
        }
    }
}
