/*
 * Builds the side menu: four entries, each with its target page created eagerly, plus a command
 * that opens the disclaimer view. The unread message count from the shared Singleton data feeds
 * the messaging entry's label. The MessagesUnreadCount setter keeps that label in step with later
 * updates through the LienMessagerie reference.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace MellaLio.Apps.ViewModels
{
    class MenuViewModel : ViewModel
    {
        ObservableCollection<MasterPageItem> listeMenu;
        public Command ShowMentionsLegales { get; protected set; }
        public ObservableCollection<MasterPageItem> ListeMenu { get => listeMenu; set => SetProperty(ref listeMenu, value); }

        public string Name => Singleton.Current.FullName;

        public string VersionApp => $"Version : {Version.Plugin.CrossVersion.Current.Version}";

        public MenuViewModel()
        {
            // A null message list counts as 0. LienMessagerie is still null at this point, so the
            // setter skips the label and the entry below computes it itself.
            MessagesUnreadCount = Singleton.Current.Data.Messages?.ToList().Count(message => !message.Read) ?? 0;
            var monMenu = new ObservableCollection<MasterPageItem>();
            monMenu.Add(new MasterPageItem() { Selected = true, Title = "Mes crédits", Icon = "fa-home", TargetPage = ViewFactory.Create<Views.Index, IndexViewModel>() });
            // Three unread messages give the label "(3)"; zero gives an empty string.
            LienMessagerie = new MasterPageItem() { Selected = false, Title = "Ma messagerie", Icon = "fa-commenting-o", ValueLabel = MessagesUnreadCount > 0 ? "(" + MessagesUnreadCount.ToString() + ")" : string.Empty, TargetPage = ViewFactory.Create<MessagesViewModel>() as Page };
            monMenu.Add(LienMessagerie);
            monMenu.Add(new MasterPageItem() { Selected = false, Title = "Mes documents", Icon = "fa-file-text-o", TargetPage = ViewFactory.Create<Views.DocumentIndex, DocumentIndexViewModel>() });
            monMenu.Add(new MasterPageItem() { Selected = false, Title = "Mon profil", Icon = "fa-user", TargetPage = ViewFactory.Create<ProfilViewModel>() as Page });
            // Assigned to the field, so no change notification is raised during construction.
            listeMenu = monMenu;

            ShowMentionsLegales = new Command(async () =>
            {
                await NavigateToViewModel<DisclaimerViewModel>();
            });
        }

        private int messagesUnreadCount;
        /// <summary>
        /// Each change rewrites the messaging entry's label with the same rule used at
        /// construction.
        /// </summary>
        public int MessagesUnreadCount { get => messagesUnreadCount; set { SetProperty(ref messagesUnreadCount, value); if (LienMessagerie != null) LienMessagerie.ValueLabel = MessagesUnreadCount > 0 ? "(" + MessagesUnreadCount.ToString() + ")" : string.Empty; } }
        public string maMessagerieLabel { get; set; }
        
        /// <summary>
        /// Le lien vers le menu Messagerie permet de rafraichir le nombre de messages non lus
        /// </summary>
        private MasterPageItem LienMessagerie;
    }
}
