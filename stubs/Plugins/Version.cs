// Stand-in for Version.Plugin (Xam.Plugin.Version), which NuGet does not serve here:
// the version of the running app's assembly, as the phone reads the package's version.
using Version.Plugin.Abstractions;

namespace Version.Plugin.Abstractions
{
    public interface IVersion
    {
        string Version { get; }
    }
}

namespace Version.Plugin
{
    public static class CrossVersion
    {
        public static IVersion Current { get; } = new AppVersion();

        private class AppVersion : IVersion
        {
            public string Version => Xamarin.Forms.Application.Current?.GetType().Assembly.GetName().Version.ToString(3);
        }
    }
}
