/*
 * Android renderer for every ViewCell that keeps the default cell view but gives it the
 * ListViewSelector drawable as its background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using MellaLio.Apps.Droid;
using Android.Content;
using Android.Views;
using Android.App;

[assembly: ExportRenderer(typeof(ViewCell), typeof(ViewCellItemSelectedCustomRenderer))]
namespace MellaLio.Apps.Droid
{
    public class ViewCellItemSelectedCustomRenderer : ViewCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            var nativeCell = base.GetCellCore(item, convertView, parent, context);
            // The background is applied on every call, so rows reused through convertView get it
            // too.
            nativeCell.SetBackgroundResource(Resource.Drawable.ListViewSelector);
            return nativeCell;
        }
    }
}
