/*
 * Builds the inbox page content in code once the bound view model reports its messages loaded: an
 * icon and a localized label when there are none, otherwise a list of the messages. When a
 * MessagesViewModel becomes the binding context, the page gives it a navigation delegate,
 * subscribes to its load event and then starts its asynchronous initialization. Selecting a row
 * records the message on the view model, runs its ShowMessage command, then clears the selection.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using MellaLio.Apps.ViewModels;
using System.Collections.ObjectModel;
using MellaLio.Apps.Views.ViewCells;
using Xamarin.Forms.Xaml;
using MellaLio.Apps.Common;
using FormsPlugin.Iconize;
using MellaLio.Apps.Models;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Messages : ContentPage
    {
        /// <summary>
        /// Holds the binding context cast to MessagesViewModel; it is null when the context is any
        /// other type, and then no wiring is done.
        /// </summary>
        MessagesViewModel messageViewModel;

        public Messages()
        {
            InitializeComponent();
        }

        protected async override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            messageViewModel = this.BindingContext as MessagesViewModel;
            if (messageViewModel == null)
            {
                return;
            }

            // Lets the view model ask for navigation by passing a view-model type and a factory,
            // without referencing pages itself.
            messageViewModel.NavigateToViewModelDelegate = NavigateToViewModel;

            // Subscribed before InitializeAsync runs, so a load raised during initialization
            // reaches this handler; a count of zero picks the empty layout.
            messageViewModel.MessagesLoadedEvent += ((sender, e) =>
            {
                if (messageViewModel.Messages.Count <= 0)
                {
                    createLayoutNoMessage();
                    return;
                }
                createLayoutMessage(messageViewModel.Messages);
            });

            await messageViewModel.InitializeAsync();
        }

        /// <summary>
        /// ViewFactory builds the page for the given view-model type from the factory's result cast
        /// to ViewModel; the push is animated, and true is returned after it completes.
        /// </summary>
        async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            await this.Navigation.PushAsync(ViewFactory.Create(tViewModel, () => (ViewModel)viewModelFactory()), true);
            return true;
        }

        /// <summary>
        /// Create Inbox with no message view
        /// </summary>
        void createLayoutNoMessage()
        {
            // Clearing first makes each load replace the previous content instead of appending to
            // it.
            MainLayoutMessages.Children.Clear();

            MainLayoutMessages.HorizontalOptions = LayoutOptions.Center;
            MainLayoutMessages.VerticalOptions = LayoutOptions.Center;

            IconLabel imageSetting = new IconLabel()
            {
                Text = "fa-inbox",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)Application.Current.Resources["NepalTresClair"]
            };

            Label labelNoMessage = new Label()
            {
                Text = I18N.Message_NoMessage,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)Application.Current.Resources["NepalTresClair"]
            };

            MainLayoutMessages.Children.Add(imageSetting);
            MainLayoutMessages.Children.Add(labelNoMessage);
        }

        /// <summary>
        /// Create view inbox containning messages
        /// </summary>
        void createLayoutMessage(ObservableCollection<Message> Messages)
        {
            MainLayoutMessages.Children.Clear();

            MainLayoutMessages.HorizontalOptions = LayoutOptions.Center;
            // Vertical FillAndExpand lets the list use the page height, unlike the centered empty
            // layout.
            MainLayoutMessages.VerticalOptions = LayoutOptions.FillAndExpand;

            // Recycled cells are reused while scrolling; the template selector chooses the cell
            // for each message, and the items come from the view model's collection.
            var listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
                ItemTemplate = new ViewCellMessageDataTemplateSelector(),
                SeparatorVisibility = SeparatorVisibility.None,
                ItemsSource = messageViewModel.Messages,
            };

            listView.ItemSelected += ((sender, e) =>
            {
                // Resetting SelectedItem at the end raises ItemSelected again with null, which
                // returns here.
                if (e.SelectedItem == null)
                    return;

                //Mark message as selected
                messageViewModel.MessageSelected = (Message)e.SelectedItem;

                if (messageViewModel.ShowMessage != null && messageViewModel.ShowMessage.CanExecute(e.SelectedItem))
                {
                    // Runs only when the command exists and CanExecute accepts the selected item;
                    // the call passes 1 as its parameter.
                    messageViewModel.ShowMessage.Execute(1);
                }
                // Clearing the selection lets the same row be tapped again.
                listView.SelectedItem = null;
            });

            MainLayoutMessages.Children.Add(listView);
        }
    }
}
