using Android.App;
using Android.OS;

namespace MellaLio.Apps.Droid
{
    /// <summary>
    /// The launcher's entry: MainActivity is not the main launcher, so this opens it and steps aside.
    /// </summary>
    [Activity(Label = "MellaLio",
              Icon = "@drawable/iconMellaLio",
              Theme = "@style/MainTheme",
              MainLauncher = true,
              NoHistory = true)]
    public class LauncherActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(typeof(MainActivity));
            Finish();
        }
    }
}
