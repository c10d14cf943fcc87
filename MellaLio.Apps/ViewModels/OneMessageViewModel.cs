/*
 * Holds the message chosen in the list, copied once from Singleton.Current.MessageSelected when
 * constructed.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.Models;

namespace MellaLio.Apps.ViewModels
{
    class OneMessageViewModel : ViewModel
    {
        public Message Message { get; private set; }

        public OneMessageViewModel() : base()
        {
            Message = Singleton.Current.MessageSelected;
        }
    }
}
