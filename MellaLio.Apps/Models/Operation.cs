/*
 * Data model for one account line; MontantInString returns Montant unchanged, and the flags
 * isOperation and isProchaineMensualite classify the line.
 */
namespace MellaLio.Apps.Models
{
    public class Operation
    {
        public string Date { get; set; }
        public string Montant { get; set; }
        public string MontantInString 
        { 
            get 
            {
                return Montant;
            } 
        }
        public string Description { get; set; }
        public bool isOperation { get; set; }
        public bool isProchaineMensualite { get; set; }
    }
}
