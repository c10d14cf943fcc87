/*
 * Shows one loan chosen through Singleton.Current.SelectedProduct, whose Item1 is a dossier id and
 * Item2 a loan id. The constructor looks up that dossier and loan once and keeps them, and the
 * display properties format fields of the kept loan. InitializeAsync looks the loan up again in
 * the current data and turns its last-movement slots into operations. It groups those operations
 * under a header and publishes the groups through OperationsGrouped.
 */
using MellaLio.Auth.Models;
using MellaLio.Apps.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using MellaLio.Apps.Models;

namespace MellaLio.Apps.ViewModels {
    class ProduitViewModel : ViewModel {


        #region Properties de la vue

        /// <summary>
        /// Reads _pret without a null check, so this getter throws when no matching loan was found,
        /// unlike the ?. getters below.
        /// </summary>
        public string TypePret { get { return string.Format(I18N.MyLoanFormat, _pret.PretID); } }
        /// <summary>
        /// With no loan, string.Format turns the null date into an empty string, giving "Crédit
        /// travaux du ".
        /// </summary>
        public string CreditTravaux { get { return string.Format("Crédit travaux du {0}", _pret?.DateActe); } }
        /// <summary>
        /// Returns null, not an empty string, when the loan has no account state; otherwise it
        /// returns, for example, "Etat du compte : X".
        /// </summary>
        public string EtatDuCompte { get { return (string.IsNullOrEmpty(_pret.EtatDuCompte) ) ? null : string.Format("Etat du compte : {0}", _pret.EtatDuCompte ?? "inconnu"); } }

        /// <summary>
        /// These getters return null when no loan was found.
        /// </summary>
        public string NumeroPret { get { return _pret?.PretID; } }
        public string MensualitesRestantes { get { return _pret?.NombreMensualitesRestantes; } }
        public string MontantDestineTravaux { get { return _pret?.MontantDestineTravaux; } }
        public string TauxNominal { get { return _pret?.TauxNominal; } }
        public string TAEG { get { return _pret?.TAEG; } }
        public string MontantTravauxConsomme { get { return _pret?.MontantTravauxConsomme; } }
        public string MontantTravauxDisponible { get { return _pret?.MontantTravauxDisponible; } }


        ObservableCollection<Operation> listeOperations;

        public ObservableCollection<Operation> ListeOperations
        {
            get
            {
                return listeOperations;
            }

            set
            {
                SetProperty(ref listeOperations, value);
            }
        }

        ObservableCollection<Operation> listeProchainesMensualites;

        public ObservableCollection<Operation> ListeProchainesMensualites
        {
            get
            {
                return listeProchainesMensualites;
            }

            set
            {
                SetProperty(ref listeProchainesMensualites, value);
            }
        }

        ObservableCollection<CoreViewModel.Grouping<string, Operation>> operationsGrouped;

        public ObservableCollection<CoreViewModel.Grouping<string, Operation>> OperationsGrouped
        {
            get
            {
                return operationsGrouped;
            }

            set
            {
                SetProperty(ref operationsGrouped, value);
            }
        }

        #endregion

        #region Command

        public Command ShowInfoProduct { get; private set; }

        #endregion

        #region Fields

        MellaLioData_Dossier _dossier;
        MellaLioData_Pret _pret;

        #endregion

        public ProduitViewModel() {


            #region Commands Initialization

            // Runs the navigation to the info page asynchronously each time the command fires.
            ShowInfoProduct = new Command(async () => await NavigateToViewModel<InfoProduitViewModel>());

            #endregion

            // FirstOrDefault yields null when nothing matches, and the next line dereferences
            // _dossier, so construction requires the selected dossier to exist.
            _dossier = Singleton.Current.Data.Dossiers.FirstOrDefault(d => d.DossierID.Equals(Singleton.Current.SelectedProduct.Item1));
            _pret = _dossier.Prets.FirstOrDefault(p => p.PretID.Equals(Singleton.Current.SelectedProduct.Item2));

        }

        public override async Task InitializeAsync() {
            // Completes at once, and the method contains no other await, so the rest of the body
            // runs synchronously.
            await Task.Delay(0);

                var listeOperations = new ObservableCollection<Operation>();

                var p = Singleton.Current.SelectedProduct;
                // Repeats the constructor's lookup against the current Singleton data rather than
                // reusing _pret, and it throws if the dossier or loan is missing.
                var pret = Singleton.Current.Data.Dossiers.FirstOrDefault(d => d.DossierID.Equals(p.Item1)).Prets.FirstOrDefault(pr => pr.PretID.Equals(p.Item2));

                // Each of the three movement slots is added only when its type text is non-blank,
                // so the list holds zero to three operations, in slot order.
                if (! string.IsNullOrWhiteSpace(pret.TypeDernierMouvement1)) {
                    listeOperations.Add(new Operation() { Description = pret.TypeDernierMouvement1 ?? I18N.Produit_MonthlyPayment, Date = pret.DateDernierMouvement1, Montant = pret.MontantDernierMouvement1, isOperation = true, isProchaineMensualite = false });
                }
                if (!string.IsNullOrWhiteSpace(pret.TypeDernierMouvement2)) {
                    listeOperations.Add(new Operation() { Description = pret.TypeDernierMouvement2 ?? I18N.Produit_MonthlyPayment, Date = pret.DateDernierMouvement2, Montant = pret.MontantDernierMouvement2, isOperation = true, isProchaineMensualite = false });
                }
                if (!string.IsNullOrWhiteSpace(pret.TypeDernierMouvement3)) {
                    listeOperations.Add(new Operation() { Description = pret.TypeDernierMouvement3 ?? I18N.Produit_MonthlyPayment, Date = pret.DateDernierMouvement3, Montant = pret.MontantDernierMouvement3, isOperation = true, isProchaineMensualite = false });
                }

            // Every operation built above has isProchaineMensualite set to false, so all of them
            // fall into a single group keyed by Produit_OperationType. An empty list produces no
            // groups at all.
            IEnumerable<CoreViewModel.Grouping<string, Operation>> operationsCollection = from operation in listeOperations
                                                                                          group operation by (!operation.isProchaineMensualite) ? I18N.Produit_OperationType : I18N.Produit_NextMonthlyPayment into g
                                                                                          select new CoreViewModel.Grouping<string, Operation>(g.Key, g);

            // Publishes a whole new collection in one assignment instead of changing the existing
            // one.
            OperationsGrouped = new ObservableCollection<CoreViewModel.Grouping<string, Operation>>(operationsCollection.Reverse());
        }

    }
}
