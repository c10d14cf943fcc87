/*
 * Android activity that starts the Xamarin.Forms app. It initialises the Xfx controls, Forms, the
 * icon toolbar and tab helpers and the FontAwesome icon module, sets the tab and toolbar layouts,
 * and then loads App.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Xfx;
using FormsPlugin.Iconize;
using Plugin.Iconize;
using FormsPlugin.Iconize.Droid;
using Plugin.Iconize.Fonts;
using MellaLio.Apps;
using MellaLio.Apps.Droid;

namespace MellaLio.Apps.Droid
{
    /// <summary>
    /// This is not the launcher activity. It is locked to portrait, and screen size or orientation
    /// changes are handled in place instead of recreating the activity.
    /// </summary>
    [Activity(Label = "MellaLio",
              Icon = "@drawable/iconMellaLio",
              Theme = "@style/MainTheme",
              MainLauncher = false,
              ConfigurationChanges = (ConfigChanges.ScreenSize | ConfigChanges.Orientation),
              ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            XfxControls.Init();

            base.OnCreate(bundle);

            global::Xamarin.Forms.Forms.Init(this, bundle);

            IconControls.Init(Resource.Id.toolbar, Resource.Id.sliding_tabs);
            Iconize.With(new FontAwesomeModule());

            // These layouts are set before LoadApplication, so the Forms pages that App creates
            // use them.
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            LoadApplication(new App());
        }
    }
}
