/*
 * A Label subclass that adds no members; only its distinct type sets it apart.
 */
using Xamarin.Forms;

namespace MellaLio.Apps.Renderers
{
    public class HtmlFormattedLabel : Label
    {
        public HtmlFormattedLabel()
        {
        }
    }
}
