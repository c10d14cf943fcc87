/*
 * Internal data model for one notification: icon, title, description and timestamp.
 */
using System;

namespace MellaLio.Apps.Models
{
    class Notification
    {
        public string Icon { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public DateTime Date { get; set; }
    }
}
