/*
 * Shows the user's messages with unread ones first and marks a message read when it is opened.
 * InitializeAsync rebuilds Messages from the cached Singleton.Current.Data.Messages. For an unread
 * selection, ShowMessage calls ReadMessage; on success it updates the list entry, the menu's
 * unread counter and the cached message, then reloads. It then navigates to OneMessageViewModel,
 * which reads the selection that the MessageSelected setter stores in the Singleton.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using MellaLio.Apps.Common;
using MellaLio.Auth.Models;
using MellaLio.Apps.Models;

namespace MellaLio.Apps.ViewModels
{
    class MessagesViewModel : ViewModel
    {
        private ObservableCollection<Message> messages;
        public ObservableCollection<Message> Messages
        {
            get { return messages; }
            set { SetProperty(ref messages, value); }
        }
        private Models.Message messageSelected;
        public Models.Message MessageSelected
        {
            get { return messageSelected; }
            set
            {
                // This setter raises no change notification; it only stores the value here and in
                // the Singleton.
                messageSelected = value;
                // OneMessageViewModel reads this value when it is constructed.
                Singleton.Current.MessageSelected = value;
            }
        }

        public Command ShowMessage { get; set; }

        public event EventHandler MessagesLoadedEvent;

        public MessagesViewModel():base()
        {
            messages = new ObservableCollection<Message>();

            ShowMessage = new Command(async () =>
            {
                // MessageSelected must be set before the command runs; a message that is already
                // read skips the service call and goes straight to navigation.
                if (!MessageSelected.Read)
                {
                    await ServiceReferenceBuilder.ReadMessage(new ReadMessageParams() { MessageId = MessageSelected.Id },
                        (ReadMessageResult result) =>
                        {
                            // Sets the same read icon that InitializeAsync gives to read messages.
                            Messages?.ToList().Where(x => x.Id == MessageSelected.Id).ForEach((x) =>
                                {
                                    x.Read = true;
                                    x.Icon = "fa-envelope";
                                });

                            var mainPage = (MasterDetailPage)Application.Current.MainPage;
                            var menuViewModel = mainPage.Master.BindingContext as MenuViewModel;
                            // Lowers the menu's unread badge by one; the menu view model is found
                            // as the Master page's BindingContext.
                            menuViewModel.MessagesUnreadCount--;

                            // Updating the cached message keeps the read state when
                            // InitializeAsync rebuilds the list from the cache.
                            var messageDTO = Singleton.Current.Data.Messages.FirstOrDefault(x => x.Id == MessageSelected.Id);
                            if(messageDTO != null)
                            {
                                messageDTO.Read = true;
                            }                            

                            // Reloading re-sorts the list, so the opened message moves down among
                            // the read ones.
                            InitializeAsync();
                        },
                        async (ex) =>
                        {
                            await DisplayAlert(I18N.Alert, I18N.Message_ReadMessageFailed, I18N.Close);
                        });
                }
                // Runs whether the message was already read or not.
                await NavigateToViewModel<OneMessageViewModel>();
            });
        }

        public async override Task InitializeAsync()
        {
            await Task.Delay(0);
            
            Messages.Clear();

            var messages = Singleton.Current.Data.Messages;
            try
            {
                // Sorts unread (false) before read (true), then newest Cree first; ToArray forces
                // the parsing inside the try, so a date that fails to parse leaves the cached
                // order as it is.
                messages = messages.OrderBy(x => x.Read)
                                   .ThenByDescending(x => DateTime.Parse(x.Cree, System.Globalization.CultureInfo.InvariantCulture))
                                   .ToArray();
            }
            catch(Exception)
            { }

            messages?.ForEach((message) =>
                {
                    Messages.Add(new Models.Message
                    {
                        Id = message.Id,
                        Icon = message.Read ? "fa-envelope" : "fa-envelope-o",
                        Title = message.Titre,
                        Description = message.Description,
                        Date = message.Cree,
                        Read = message.Read
                    });
                });

            MessagesLoadedEvent.Invoke(this, EventArgs.Empty);
        }
    }
}
