/*
 * Builds the page's view tree in code: a header with loan type and account state, a grid of
 * caption and value rows, and a grouped operations list bound to OperationsGrouped, all inside a
 * scroll view. Every label's visibility binds to its own data path through one shared converter
 * taken from application resources.
 */
using MellaLio.Apps.Renderers;
using MellaLio.Apps.ViewModels;
using Xamarin.Forms;

namespace MellaLio.Apps.Views
{
    public partial class ProduitPage : ContentPage
    {
        private ListView listView;

        private void InitializeComponent()
        {
            var isVisibleConverter = (IValueConverter)Application.Current.Resources["IsVisibleConverter"];

            Title = "Informations crédits";

            var header = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["NepalFonce"],
                HeightRequest = 42d,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(12d),
                Spacing = 0d
            };

            var typeLabel = CreateLabel("TypePret", isVisibleConverter, Color.White, NamedSize.Medium);
            typeLabel.SetBinding(Label.TextProperty, "TypePret");
            typeLabel.FontAttributes = FontAttributes.Bold;
            header.Children.Add(typeLabel);

            var stateLabel = CreateLabel("EtatDuCompte", isVisibleConverter, Color.White, NamedSize.Small);
            stateLabel.SetBinding(Label.TextProperty, "EtatDuCompte");
            header.Children.Add(stateLabel);

            var grid = new Grid
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(8d, 0d)
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            for (int i = 0; i < 8; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            AddRow(grid, 0, "N° de crédit", "NumeroPret", isVisibleConverter);
            AddRow(grid, 1, "Mensualités restantes", "MensualitesRestantes", isVisibleConverter);
            AddRow(grid, 2, "Montant total crédit", "MontantDestineTravaux", isVisibleConverter);
            AddRow(grid, 3, "Taux initial", "TauxNominal", isVisibleConverter);
            AddRow(grid, 4, "TAEG", "TAEG", isVisibleConverter);
            grid.Children.Add(new HtmlFormattedLabel { Text = "<u><b>Travaux</b></u>" }, 0, 5);
            AddRow(grid, 6, "Montant consommé", "MontantTravauxConsomme", isVisibleConverter);
            AddRow(grid, 7, "Montant restant à consommer", "MontantTravauxDisponible", isVisibleConverter);

            var details = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 20d,
                Padding = new Thickness(0d),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            details.Children.Add(grid);

            listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HeightRequest = 300d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
                ItemTemplate = (DataTemplate)Application.Current.Resources["ViewCellOperationDataTemplateSelector"],
                IsGroupingEnabled = true,
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "OperationsGrouped");
            listView.GroupHeaderTemplate = new DataTemplate(new GroupHeaderTemplateLoader { root = this }.LoadDataTemplate);

            var operations = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(0d, 5d)
            };
            operations.Children.Add(listView);

            var content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20d,
                Padding = new Thickness(0d),
                BackgroundColor = Color.White
            };
            content.Children.Add(header);
            content.Children.Add(details);
            content.Children.Add(operations);

            Content = new ScrollView { Content = content };
        }

        /// <summary>
        /// Both labels of a row show or hide together because each binds IsVisible to the same
        /// path. The caption text is fixed, while the value text is bound.
        /// </summary>
        private static void AddRow(Grid grid, int row, string caption, string path, IValueConverter isVisibleConverter)
        {
            var captionLabel = CreateLabel(path, isVisibleConverter, Color.Black, NamedSize.Small);
            captionLabel.Text = caption;
            grid.Children.Add(captionLabel, 0, row);

            var valueLabel = CreateLabel(path, isVisibleConverter, Color.Black, NamedSize.Small);
            valueLabel.SetBinding(Label.TextProperty, path);
            grid.Children.Add(valueLabel, 1, row);
        }

        private static Label CreateLabel(string path, IValueConverter isVisibleConverter, Color textColor, NamedSize fontSize)
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = textColor,
                FontSize = Device.GetNamedSize(fontSize, typeof(Label))
            };
            // The converter turns the bound value into IsVisible, so a label's visibility follows
            // its data instead of being set directly.
            label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: isVisibleConverter));
            return label;
        }
    }
}
