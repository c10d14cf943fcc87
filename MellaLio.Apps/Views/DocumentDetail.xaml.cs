/*
 * Shows either a grouped list of documents or an empty-state message, driven by a
 * DocumentDetailViewModel. When that view model becomes the binding context, the page gives it a
 * navigation callback, subscribes to its documents-loaded event and then starts its asynchronous
 * initialization. The event handler chooses the layout from the document count. Documents are
 * grouped by section into the view model's OperationsGrouped, and picking an item sets
 * SelectedDocument.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using MellaLio.Apps.ViewModels;
using MellaLio.Apps.Models;
using MellaLio.Apps.Common;
using CoreViewModel = MellaLio.Apps.ViewModels.CoreViewModel;

namespace MellaLio.Apps.Views
{
    public partial class DocumentDetail : ContentPage
    {
        DocumentDetailViewModel vm;

        public DocumentDetail()
        {
            InitializeComponent();
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            vm = BindingContext as DocumentDetailViewModel;
            if (vm == null)
                return;


            // The callback and the event handler are attached before InitializeAsync runs, so a
            // load event raised during initialization is still handled here.
            vm.NavigateToViewModelDelegate = NavigateToViewModel;

            vm.DocumentsLoadedEvent += (sender, e) =>
            {
                // An empty list shows the centered message; any document switches to the grouped
                // list.
                if (vm.ListeDocuments.Count <= 0)
                    this.CreateLayoutNoDocument();
                else
                    this.CreateLayoutDocument(vm.ListeDocuments);
            };

            await vm.InitializeAsync();

        }

        private void CreateLayoutNoDocument()
        {
            // The existing children are removed first, so only the icon and the message remain,
            // centered on both axes.
            MainLayout.Children.Clear();
			MainLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
			MainLayout.VerticalOptions = LayoutOptions.CenterAndExpand;

            var lblIcon = new FormsPlugin.Iconize.IconLabel()
            {
        	    Text = "fa-file-pdf-o",
        	    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
        	    HorizontalOptions = LayoutOptions.Center,
        	    TextColor = (Color)Xamarin.Forms.Application.Current.Resources["NepalTresClair"]
        	};	

        	var lblMessage = new Label() {
        		Text = "Aucun document disponible pour le moment",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["NepalTresClair"]
        	};
        		

			MainLayout.Children.Add(lblIcon);
			MainLayout.Children.Add(lblMessage);
        }

        private void CreateLayoutDocument(ObservableCollection<Models.Document> Documents)
        {
			MainLayout.HorizontalOptions = LayoutOptions.Center;
            MainLayout.VerticalOptions = LayoutOptions.Fill;

            var grouping = new ObservableCollection<CoreViewModel.Grouping<string, Models.Document>>();

            // Sections keep their first-seen order, so documents with sections A, B, A give two
            // groups, A then B.
            string[] uniqueSections = vm.ListeDocuments.Select(x => x.Section).Distinct().ToArray();

            for(int i =0; i < uniqueSections.Length; ++i)
            {
                var grpBy = uniqueSections[i];
                if(vm.ListeDocuments.Any(d=>d.Section==grpBy))
                    grouping.Add(new CoreViewModel.Grouping<string, Models.Document>(grpBy, new List<Models.Document>()));
            }

            // Each empty group is filled with the documents of its section; in the example above,
            // group A receives two documents and group B receives one.
            foreach (var grpBy in grouping)
                vm.ListeDocuments.Where(d=>d.Section == grpBy.Key).ForEach(
                    d => grouping.FirstOrDefault(x => x.Key == grpBy.Key).Add(d));

            vm.OperationsGrouped = new ObservableCollection<CoreViewModel.Grouping<string, Models.Document>>(grouping);


			listView.ItemSelected += (sender, e) => {
				// Setting SelectedItem back to null below raises ItemSelected again with a null
				// item, and this return ends that second call.
				if (e.SelectedItem == null)
					return; 

                vm.SelectedDocument = (Models.Document)e.SelectedItem;

                //on desactive la selection courante
                ((ListView)sender).SelectedItem = null;
			};
        }

        /// <summary>
        /// Builds the page for the requested view model type through ViewFactory, pushes it onto
        /// the navigation stack and reports true once the push has finished.
        /// </summary>
        async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            await this.Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()));
            return true;
        }
    }
}
