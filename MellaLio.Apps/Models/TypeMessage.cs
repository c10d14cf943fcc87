/*
 * Wraps one typeMessage string, which starts as null.
 */
namespace MellaLio.Apps.Models
{
    public class TypeMessage
    {
        public string typeMessage { get; set; }

        public TypeMessage()
        {
            typeMessage = null;
        }
    }
}
