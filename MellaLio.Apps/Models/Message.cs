using MellaLio.Apps.Common;

namespace MellaLio.Apps.Models
{
    public class Message
    {
        public int Id { get; set; }

        /// <summary>
        /// When no icon was set, the envelope icon is returned; the message type does not affect the
        /// result.
        /// </summary>
        public string Icon
        {
            get
            {
                if (icon == null)
                {
                    return "fa-envelope";
                }
                return icon;
            }
            set { icon = value; }
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Date { get; set; }

        public TypeMessage typeMessage { get; private set; }

        public bool Read { get; set; }

        public Message()
        {
            typeMessage = new TypeMessage();
        }

        private string icon;

    }
}
