/*
 * Builds Xamarin.Forms views in code for shared screens. SMSBox pushes a modal code-entry page and
 * returns a task tied to its Cancel button, while the entered code goes to a caller-supplied
 * callback. The two GenerateStackLayout methods build the same tappable row shape, an icon column,
 * a stack of text lines and a trailing chevron, either for one product or for documents tied to no
 * product. Both rows bind their tap to a "ShowProduct" command from the inherited binding context
 * and pass a (DossierID, PretID) tuple.
 */
using FormsPlugin.Iconize;
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using System.IO;
using System.Linq;

namespace MellaLio.Apps.Views.CoreView
{
    public static class OutilsView
    {
        /// <summary>
        /// Shows the prompt as a modal page on navigation and returns at once; the returned task
        /// stays pending until Cancel is tapped, which pops the modal and completes it with null.
        /// The entered code reaches the caller only through CallServiceName.
        /// </summary>
        public static Task<string> SMSBox(INavigation navigation, Action<string> CallServiceName = null)
        {
            var taskResult = new TaskCompletionSource<string>();

            #region Création Prompt SMS
            var lblPrompt = new Label()
            {
                Text = I18N.Outils_SendCode,
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold,
            };
            var lblHeader = new Label() { Text = I18N.Outils_CodeReceived };
            var txtInput = new Entry { Text = "" };

            // Color.FromRgb with double arguments uses a 0–1 scale, so .8 gives a light gray; the
            // int overload used by the product rows takes 0–255, so 64 is a dark gray.
            var btnClose = new Button()
            {
                Text = I18N.Ok,
                WidthRequest = 100,
                BackgroundColor = Color.FromRgb(.8, .8, .8)
            };
            // OK leaves the modal open and the task pending; it only passes the text, trimmed of
            // surrounding spaces, to the callback when one was given.
            btnClose.Clicked += (s, e) =>
            {
                if (CallServiceName != null)
                {
                    CallServiceName(txtInput.Text.Trim());
                }
            };

            var btnCancel = new Button()
            {
                Text = I18N.Cancel,
                WidthRequest = 100,
                BackgroundColor = Color.FromRgb(.8, .8, .8)
            };
            btnCancel.Clicked += async (s, e) =>
            {
                await navigation.PopModalAsync();
                // The page is popped before the result is set, so code resuming after the await
                // finds the prompt already closed.
                taskResult.SetResult(null);
            };

            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { btnClose, btnCancel }
            };

            var promptLayout = new StackLayout
            {
                Padding = new Thickness(0, 40, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                Children = { lblPrompt, lblHeader, txtInput, buttonsLayout }
            };

            var contentPage = new ContentPage();
            contentPage.Content = promptLayout;

            #endregion Création Prompt
            // Pushed without awaiting, so SMSBox does not wait for the modal to finish appearing.
            navigation.PushModalAsync(contentPage);

            // set focus
            txtInput.Focus();

            return taskResult.Task;
        }

        /// <summary>
        /// Builds one tappable product row. showMensualite adds the account-state line under the
        /// title, showCountDoc adds a document count looked up in Singleton.Current.Data, and a tap
        /// sends (DossierID, PretID) to the bound "ShowProduct" command.
        /// </summary>
        public static StackLayout GenerateStackLayoutProduit(Produit produit, bool showMensualite = true, bool showCountDoc=false)
        {


            // Outer horizontal row: the product block on the left, the chevron pushed to the right
            // edge.
            var LayoutItem = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 20, 10, 20),
                BackgroundColor = Color.White,
                HeightRequest=50
            };


            #region ICONLABEL + MENSUALITE
            // Icon column and text column sit side by side with no spacing; the text column
            // expands into the remaining width.
            var produitStackLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            var iconStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 5, 20, 10)
            };


            var titleLabelStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            produitStackLayout.Children.Add(iconStackLayout);
            produitStackLayout.Children.Add(titleLabelStackLayout);

            // The stream factory runs when the image loads, not here. A blank Base64Image yields a
            // null stream and no picture; otherwise the string is decoded to bytes, and a
            // malformed string makes Convert.FromBase64String throw FormatException at load time.
            var imageIcon = new Image
            {
                Source = ImageSource.FromStream(
                    () => {
                        if (string.IsNullOrWhiteSpace(produit.Base64Image)) return null;
                        return new MemoryStream(Convert.FromBase64String(produit.Base64Image));
                    }
                ),

                HeightRequest = 40,
                Scale = 2
            };
            iconStackLayout.Children.Add(imageIcon);

            var labelTitle = new Label
            {
                Text = produit.Title,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.FromRgb(64, 64, 64),
                FontAttributes = FontAttributes.None,
                Margin = new Thickness(0)
            };

            titleLabelStackLayout.Children.Add(labelTitle);

            if (showMensualite)
            {
                // Flag to icon: "-" gives fa-frown-o, "+" gives fa-smile-o, and anything else,
                // null included, leaves the string empty so no icon is added.
                var etatduCompte = string.Empty;
                if (produit.EtatDuCompteFlag == "-")
                    etatduCompte = "fa-frown-o";
                else if (produit.EtatDuCompteFlag == "+")
                    etatduCompte = "fa-smile-o";

                var productMensualityStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 0, 4, 0)
                };

                if (!string.IsNullOrWhiteSpace(etatduCompte))
                {
                    var iconStackLayout2 = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(0, 2, 0, 0),
                    };
                    iconStackLayout2.Children.Add(new IconLabel() { Text = etatduCompte, TextColor = Color.FromRgb(161, 161, 161) });
                    productMensualityStackLayout.Children.Add(iconStackLayout2);
                }

                // The state text turns red when AlertVersement is set, otherwise it uses the same
                // gray as the icon.
                productMensualityStackLayout.Children.Add(new Label()
                {
                    Text = string.Format("Etat du compte : {0}", produit.EtatDuCompte),
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = (produit.AlertVersement) ? Color.Red : Color.FromRgb(161, 161, 161),
                    Margin = new Thickness(0)
                });

                titleLabelStackLayout.Children.Add(productMensualityStackLayout);
            }

            #endregion ICONLABEL + MENSUALITE

            #region DOCUMENTS
            if (showCountDoc)
            {
                // Finds the dossier by DossierID, then the entry in its Prets with a matching
                // PretID; if the dossier is missing the null-conditional chain yields null instead
                // of throwing.
                var pret = Singleton.Current.Data.Dossiers.FirstOrDefault(d => d.DossierID == produit.DossierID)?.Prets.FirstOrDefault(p => p.PretID == produit.PretID);


                // No matching entry counts as zero documents.
                int number = pret?.DataDocuments.Count() ?? 0;
                // Only counts above one add the plural suffix to both words: 0 or 1 gives "0
                // document disponible", 3 gives "3 documents disponibles".
                var plural = number > 1 ? "s" : string.Empty;
                titleLabelStackLayout.Children.Add(new Label()
                {
                    Text = $"{number} document{plural} disponible{plural}",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = Color.FromRgb(161, 161, 161),
                    Margin = new Thickness(0)
                });
            }
            #endregion

            // EndAndExpand pushes the chevron to the right edge; the top padding lowers it toward
            // the middle of the row.
            var chevronStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0, 12, 0, 0)
            };
            chevronStackLayout.Children.Add(new IconLabel()
            {
                Text = "fa-chevron-right",
                TextColor = Color.FromRgb(204, 204, 212)
            });

            var gestureProduct = new TapGestureRecognizer();
            // The command is found by binding path, so it resolves against the binding context the
            // row inherits once placed in a page; a context without ShowProduct leaves the tap
            // without a command.
            gestureProduct.SetBinding(TapGestureRecognizer.CommandProperty, "ShowProduct");
            // The tuple lets the command tell which product was tapped.
            gestureProduct.CommandParameter = new Tuple<string, string>(produit.DossierID, produit.PretID);
            LayoutItem.GestureRecognizers.Add(gestureProduct);

            LayoutItem.Children.Add(produitStackLayout);
            LayoutItem.Children.Add(chevronStackLayout);

            return LayoutItem;
        }
        /// <summary>
        /// Builds the row for documents not tied to any product, shaped like a product row but with
        /// a fixed title, no account-state line and a count from
        /// Singleton.Current.Data.DataDocumentsForAll.
        /// </summary>
        public static StackLayout GenerateStackLayoutDocumentsForAll()
        {


            var LayoutItem = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 20, 10, 20),
                BackgroundColor = Color.White,
                HeightRequest=50
            };


            #region ICONLABEL + MENSUALITE
            var produitStackLayout = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            var iconStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 5, 20, 10)
            };


            var titleLabelStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            produitStackLayout.Children.Add(iconStackLayout);
            produitStackLayout.Children.Add(titleLabelStackLayout);

            var imageIcon = new Image
            {
                Source = ImageSource.FromStream(
                    () => {
                        // The factory always returns null, so no picture is shown, though the icon
                        // column still sits before the title.
                        return null;
                    }
                ),

                HeightRequest = 40,
                Scale = 2
            };
            iconStackLayout.Children.Add(imageIcon);

            var labelTitle = new Label
            {
                Text = "Autres documents",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.FromRgb(64, 64, 64),
                FontAttributes = FontAttributes.None,
                Margin = new Thickness(0)
            };

            titleLabelStackLayout.Children.Add(labelTitle);

            #endregion ICONLABEL + MENSUALITE

            #region DOCUMENTS
            
            // The count is read once when the row is built; the label does not follow later
            // changes to DataDocumentsForAll.
            int number = Singleton.Current.Data.DataDocumentsForAll.Count();
            // Same plural rule as product rows: only counts above one add the "s".
            var plural = number > 1 ? "s" : string.Empty;

            titleLabelStackLayout.Children.Add(new Label()
            {
                Text = $"{number} document{plural} disponible{plural}",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.FromRgb(161, 161, 161),
                Margin = new Thickness(0)
            });
            
            #endregion

            var chevronStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0, 12, 0, 0)
            };
            chevronStackLayout.Children.Add(new IconLabel()
            {
                Text = "fa-chevron-right",
                TextColor = Color.FromRgb(204, 204, 212)
            });

            var gestureProduct = new TapGestureRecognizer();
            gestureProduct.SetBinding(TapGestureRecognizer.CommandProperty, "ShowProduct");
            // Both members are null, which sets this row's tap apart from a product row's.
            gestureProduct.CommandParameter = new Tuple<string, string>(null, null);
            LayoutItem.GestureRecognizers.Add(gestureProduct);

            LayoutItem.Children.Add(produitStackLayout);
            LayoutItem.Children.Add(chevronStackLayout);

            return LayoutItem;
        }

    }
}
