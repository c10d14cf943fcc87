/*
 * Android renderer for CustomWebView that loads the bundled pdf.js viewer page and hands it the
 * document's file URL, built from Uri and IsAsset, as its file parameter.
 */
using MellaLio.Apps;
using MellaLio.Apps.Droid;
using System.Net;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using FormsApp = MellaLio.Apps.App;
using System;

[assembly: ExportRenderer (typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace MellaLio.Apps.Droid
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var customWebView = Element as CustomWebView;
                Control.Settings.AllowUniversalAccessFromFileURLs = true;

				string path = string.Format("file:///{0}{1}",
					customWebView.IsAsset ? "android_asset/" : "",
					WebUtility.UrlEncode(customWebView.Uri));

                Control.LoadUrl(string.Format("file:///android_asset/pdfjs/web/viewer.html?file={0}", path));
            }
        }
    }
}
