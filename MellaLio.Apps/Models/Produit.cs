/*
 * Data model for one product with its payments, operations, image and account state, rendered by
 * OutilsView.GenerateStackLayoutProduit.
 */
using System.Collections.Generic;

namespace MellaLio.Apps.Models
{
    public class Produit
    {
        public enum TypeEnum
        {
            PH,
            PTECO,
            PTRENO,
        };

        public string Title { get; set; }

        public string DernierVersement { get; set; }

        public List<string> ProchainsVersements { get; set; }

        public bool AlertVersement { get; set; }

        public string Type { get; set; }

        public List<Operation> Operations { get; set; }
        /// <summary>
        /// Only ProchainsVersements is created here; Operations stays null until assigned.
        /// </summary>
        public Produit()
        {
            this.ProchainsVersements = new List<string>();
        }

        public string Base64Image { get; set; }
        public string DossierID { get; set; }
        public string PretID { get; set; }
        public string EtatDuCompte { get; set; }
        /// <summary>
        /// GenerateStackLayoutProduit maps "-" and "+" here to an icon.
        /// </summary>
        public string EtatDuCompteFlag { get; set; }
    }
}
