/*
 * Menu entry model that ties its selection state to two bindable colors. Setting Selected writes
 * Couleur and BgColor, whose setters go through SetProperty from the ViewModel base, so views
 * bound to those colors restyle when an item is selected or cleared; ShowLabel and ValueLabel hold
 * an optional label.
 */
using Xamarin.Forms;
using MellaLio.Apps.ViewModels;

namespace MellaLio.Apps.Models
{
    public class MasterPageItem : ViewModel
    {
        private bool selected;
        public string Title { get; set; }

        public string Icon { get; set; }

        public Page TargetPage { get; set; }

        public bool Selected
        {
            get { return selected; }
            set {
                selected = value;

                // A selected item gets the "Nepal" resource as background with white text, any
                // other item a white background with "GrisMoyen" text; both keys must exist in
                // Application.Current.Resources or the lookup fails.
                if (selected) 
                {
                    BgColor =  (Color)(Application.Current.Resources["Nepal"]);
                    Couleur = Color.White;
                }
                else
                {
                    Couleur = (Color)(Application.Current.Resources["GrisMoyen"]);
                    BgColor = Color.White;
                }
            }
        }

        private Color couleur;
        public Color Couleur
        {
            get { return couleur; }
            set { SetProperty(ref couleur, value); }
        }

        private Color bgColor;
        public Color BgColor
        {
            get { return bgColor; }
            set { SetProperty(ref bgColor, value); }
        }

        #region Label
        private bool showLabel;
        public bool ShowLabel
        {
            get { return showLabel; }
            set
            {
                SetProperty(ref showLabel, value);
            }
        }

		private string valueLabel = string.Empty;
        public string ValueLabel
        {
            get { return valueLabel; }
            set
            {
                SetProperty(ref valueLabel, value);
            }
        }
        #endregion
    }
}
