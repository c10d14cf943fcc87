/*
 * Disclaimer page that sets its localized title when built and, whenever its binding context
 * changes, wires a tap on btn_accept to the view model's accept command.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.ViewModels;

using Xamarin.Forms.Xaml;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Disclaimer
    {
        /// <summary>
        /// Build the page
        /// </summary>
        public Disclaimer()
        {
            InitializeComponent();
            Title = I18N.Disclaimer_Title;
        }

        /// <summary>
        /// Binding Context changed
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The binding context must be a DisclaimerViewModel for this cast to succeed.
            var viewModel = (DisclaimerViewModel)BindingContext;
            var acceptGestureRecognizer = new Xamarin.Forms.TapGestureRecognizer { Command = viewModel.AcceptDisclaimerCommand };
            // Adds to any recognizers already on btn_accept rather than replacing them.
            btn_accept.GestureRecognizers.Add(acceptGestureRecognizer);
        }
    }
}
