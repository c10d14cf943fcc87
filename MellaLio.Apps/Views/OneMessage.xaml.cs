/*
 * Shows the description of the message held in the shared singleton, read once in the constructor,
 * so it must be set before this page is built; the description goes into a label added to
 * LayoutBody.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using System.Text.RegularExpressions;

using MellaLio.Apps.ViewModels;
using MellaLio.Apps.Models;


using MellaLio.Apps.Common;



namespace MellaLio.Apps.Views
{
    public partial class OneMessage : ContentPage
    {

        #region Propriétés



        public Message Message { get; set; }



        #endregion Propriétés

        #region Constructeur

        public OneMessage()
        {

            InitializeComponent();

            Message = MellaLio.Apps.Common.Singleton.Current.MessageSelected;


            // The pattern matches lowercase or digit tags such as "<b>" or "<p1>", but not "</b>"
            // or "<B>", and picks the HTML-formatting label type.
            Label lbl = new Regex("<[a-z0-9]*>").IsMatch(Message.Description) ? new Renderers.HtmlFormattedLabel() : new Label();
            lbl.Text = Message.Description;
            lbl.TextColor = Color.FromHex("A1A1A1");
            lbl.FontAttributes = FontAttributes.None;
            lbl.Margin = new Thickness(0);
            lbl.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));            

            LayoutBody.Children.Add(lbl);

            
        }

        #endregion Constructeur


        #region Navigation


        /// <summary>
        /// Pushes, with animation, a view built for tViewModel; the factory's result is cast to
        /// ViewModel, and true is returned once the push completes.
        /// </summary>
        async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            await Navigation.PushAsync(ViewFactory.Create(tViewModel, () =>

                (ViewModel)viewModelFactory()), true);

            return true;
        }

        #endregion Navigation




    }
}
