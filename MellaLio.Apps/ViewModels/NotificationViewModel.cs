/*
 * Fills the notification list with five fixed entries built in code; none are loaded from a
 * service or from Singleton data. InitializeAsync builds a new collection and assigns it through
 * the ListeNotifications setter, so SetProperty can report the change to bindings. Each entry is
 * stamped with DateTime.Now at load time, so every initialization gives all the entries the
 * current time.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;

namespace MellaLio.Apps.ViewModels
{
    class NotificationViewModel : ViewModel
    {
        private ObservableCollection<Models.Notification> listeNotifications;
        public ObservableCollection<Models.Notification> ListeNotifications
        {
            get { return listeNotifications; }
            set { SetProperty(ref listeNotifications, value); }
        }

        /// <summary>
        /// ListeNotifications stays null until InitializeAsync assigns it.
        /// </summary>
        public NotificationViewModel():base()
        {

        }

        public async override Task InitializeAsync()
        {
            // Completes at once and gives the method an await.
            await Task.Delay(0);

            var notifications = new ObservableCollection<MellaLio.Apps.Models.Notification>();
            notifications.Add(new MellaLio.Apps.Models.Notification()
            {
                Date = DateTime.Now,
                Icon = "fa-home",
                Title = "Un nouveau document est disponible",
                Description = "Un nouveau document est disponible dans votre espace document."
            });
            notifications.Add(new MellaLio.Apps.Models.Notification()
            {
                Date = DateTime.Now,
                Icon = "fa-home",
                Title = "Votre payement est arrivé",
                Description = "Votre payement de 123.45€ a bien été réceptionné par notre service comptabilité"
            });
            notifications.Add(new MellaLio.Apps.Models.Notification()
            {
                Date = DateTime.Now,
                Icon = "fa-home",
                Title = "Vous avez reçu un message ",
                Description = "Vous avez reçu un message de la part de 'Tous propriétaires'"
            });
            notifications.Add(new MellaLio.Apps.Models.Notification()
            {
                Date = DateTime.Now,
                Icon = "fa-home",
                Title = "La DORSALIO vous informe",
                Description = "La Maison Exemplaire du logement vous informe des novuelles conditions pour nos Ecopack"
            });
            // This fifth entry repeats the title and text of the second one.
            notifications.Add(new MellaLio.Apps.Models.Notification()
            {
                Date = DateTime.Now,
                Icon = "fa-home",
                Title = "Votre payement est arrivé",
                Description = "Votre payement de 123.45€ a bien été réceptionné par notre service comptabilité"
            });

            // Replaces the whole collection instead of adding to an existing one.
            ListeNotifications = notifications;
        }
    }
}
