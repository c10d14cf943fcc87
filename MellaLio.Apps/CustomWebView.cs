using Xamarin.Forms;

namespace MellaLio.Apps
{
    /// <summary>
    /// Shows a PDF file through the platform's viewer: Uri is the file's path, or its name among
    /// the app's assets when IsAsset.
    /// </summary>
    public class CustomWebView : WebView
    {
        public string Uri { get; set; }

        public bool IsAsset { get; set; }
    }

    /// <summary>
    /// A round progress dial; Percent runs from 1 to 100.
    /// </summary>
    public class CustomHud : View
    {
        public static readonly BindableProperty PercentProperty = BindableProperty.Create(nameof(Percent), typeof(float), typeof(CustomHud), 0f);

        public float Percent
        {
            get { return (float)GetValue(PercentProperty); }
            set { SetValue(PercentProperty, value); }
        }
    }
}
