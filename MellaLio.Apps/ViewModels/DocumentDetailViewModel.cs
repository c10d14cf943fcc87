/*
 * Lists the downloadable documents for the product chosen in Singleton.Current.SelectedProduct and
 * opens one as a PDF page when it is selected. InitializeAsync rebuilds ListeDocuments either from
 * the documents shared by all users or from those of one loan, then raises DocumentsLoadedEvent.
 * Setting SelectedDocument sends a download request through ServiceReferenceBuilder, with
 * SuccessHandling and ErrorHandling as callbacks. On iOS the returned bytes are shown through a
 * base64 data URL; on other platforms they are saved through IFileStorage and shown from the file.
 * SuccessHandling takes the file name from the selectedDocument field, so the setter and the
 * callback share that state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MellaLio.Auth.Models;
using MellaLio.Apps.Common;
using MellaLio.Apps.DS;
using Xamarin.Forms;
using System.Runtime;
using System.IO;
using System.Text.RegularExpressions;

namespace MellaLio.Apps.ViewModels
{
    class DocumentDetailViewModel : ViewModel
    {
        private ObservableCollection<CoreViewModel.Grouping<String, Models.Document>> operationsGrouped;
        public ObservableCollection<CoreViewModel.Grouping<String, Models.Document>> OperationsGrouped
        {
            get { return operationsGrouped; }
            set { SetProperty(ref operationsGrouped, value); }
        }

        /// <summary>
        /// Set once in the constructor and has no change notification, so later changes to the
        /// selected product do not update it.
        /// </summary>
        public String PretTypeEtNumero { get; set; }

        public ObservableCollection<Models.Document> ListeDocuments
        {
            get { return listeDocuments; }
            set { SetProperty(ref listeDocuments, value); }
        }

        private Models.Document selectedDocument;
        public Models.Document SelectedDocument
        {
            get { return selectedDocument; }
            set
            {
                // When this callback runs, a null selection returns early; otherwise the General
                // flag picks the all-users request or the per-loan request.
                SetProperty(ref selectedDocument, value, async (sd) => 
                {
                    if (selectedDocument == null)
                    {
                        return;
                    }
                    var requestDocParams = new RequestDocParams { DocumentId = selectedDocument.Id };
                    if (selectedDocument.General)
                        await ServiceReferenceBuilder.RequestDocForAll(requestDocParams, SuccessHandling, ErrorHandling);
                    else
                        await ServiceReferenceBuilder.RequestDoc(requestDocParams, SuccessHandling, ErrorHandling);

                    // Writes the field directly instead of going through the setter, so this reset
                    // does not start another pass of the download logic above.
                    selectedDocument = null;
                });
            }
        }

        /// <summary>
        /// Raised at the end of InitializeAsync once the list is rebuilt, even when it is empty.
        /// </summary>
        public event EventHandler DocumentsLoadedEvent;

        private ObservableCollection<Models.Document> listeDocuments = new ObservableCollection<Models.Document>();

        public DocumentDetailViewModel() : base()
        {
            ListeDocuments = new ObservableCollection<Models.Document>();

            // SelectedProduct is read here, so a product must be chosen before this view model is
            // constructed.
            PretTypeEtNumero = String.Format(I18N.MyLoanFormat, Singleton.Current.SelectedProduct.Item2);
        }

        public async override Task InitializeAsync()
        {
            // Completes at once and gives the method an await.
            await Task.Delay(0);

            // Clears the same collection instance instead of replacing it, so views bound to it
            // see the removals and additions.
            ListeDocuments.Clear();

            // A blank first item, meaning no dossier id, selects the documents shared by all
            // users.
            if (String.IsNullOrWhiteSpace(Singleton.Current.SelectedProduct.Item1))
            {
                Singleton.Current.Data.DataDocumentsForAll?.ForEach((d) =>
                    {
                        // The date text joins date and size, e.g. Date "D" and Taille "T" give "D
                        // (T)".
                        ListeDocuments.Add(new Models.Document()
                        {
                            Id = d.Id,
                            Date = String.Format("{0} ({1})", d.Date, d.Taille),
                            Icon = "fa-home",
                            Title = d.Nom,
                            Lien = "",
                            General = true
                        });
                    });
            }
            else
            {
                // The dossier is matched by the string form of DossierID and the loan by PretID;
                // if either is not found, the null-conditional calls leave the list empty.
                var dossier = Singleton.Current.Data.Dossiers.FirstOrDefault(d => d.DossierID.ToString() == Singleton.Current.SelectedProduct.Item1);
                var pret = dossier?.Prets.FirstOrDefault(p => p.PretID == Singleton.Current.SelectedProduct.Item2);
                // Per-loan entries keep their Section and have General false, which routes a later
                // selection to RequestDoc.
                pret?.DataDocuments.ForEach((d) =>
                    {
                        ListeDocuments.Add(new Models.Document()
                        {
                            Id = d.Id,
                            Date = String.Format("{0} ({1})", d.Date, d.Taille),
                            Icon = "fa-home",
                            Title = d.Nom,
                            Lien = "",
                            Section = d.Section,
                            General = false
                        });
                    });
            }

            DocumentsLoadedEvent?.Invoke(this, EventArgs.Empty);
        }

        private async void SuccessHandling(Stream stream)
        {
            // Copies the response into memory so its bytes can be either base64-encoded or saved
            // to a file.
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);

            if (Device.RuntimePlatform == Device.iOS)
            {
                // The whole PDF goes into the URL, and base64 makes it about a third larger than
                // the raw bytes.
                var data = System.Convert.ToBase64String(ms.ToArray());
                var webview = new WebView()
                {
                    Source = new UrlWebViewSource
                    {
                        Url = String.Format("data:application/pdf;base64,{0}", data)
                    }
                };

                // The cast requires the main page to be a MasterDetailPage; the viewer is pushed
                // onto its Detail navigation stack.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ContentPage() { Content = webview }, true);
            }
            else
            {
                var fileName = selectedDocument.Title.Replace("-", "").Replace(" ", "");
                // Keeps only ASCII letters, digits and dots, e.g. "Avis d'échéance-2.pdf" becomes
                // "Avisdchance2.pdf". A title with no allowed character gives an empty name, which
                // the save below refuses.
                Regex rgx = new Regex("[a-zA-Z0-9.]");
                // Each character is matched on its own against the one-character class, and the
                // kept characters are joined back in their original order.
                fileName = fileName.ToCharArray().ToList().Where(c => rgx.IsMatch(c.ToString()))
                           .Select(c => c.ToString()).Aggregate(string.Empty, (a, b) => a + b);

                // Save or display failures show the same alert as a failed download.
                try
                {
                    // The saved name is appended to the storage folder path to get the full path
                    // that CustomWebView opens as a non-asset file.
                    DependencyService.Get<IFileStorage>().Save(fileName, ms.ToArray());
                    var filePath = DependencyService.Get<IFileStorage>().GetPath() + "/" + fileName;

                    var pdfView = new CustomWebView { Uri = filePath, IsAsset = false };
                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ContentPage() { Content = pdfView }, true);
                    
                }
                catch(Exception)
                {
                    await DisplayAlert(I18N.Info, I18N.DownloadFailed, I18N.Close);
                }
                
            }
        }

        /// <summary>
        /// Every service error shows the same download-failed alert as a failed save; the
        /// exception's details are not shown.
        /// </summary>
        private async void ErrorHandling(MellaLioException ex)
        {
            await DisplayAlert(I18N.Info, I18N.DownloadFailed, I18N.Close);
        }
    }
}
