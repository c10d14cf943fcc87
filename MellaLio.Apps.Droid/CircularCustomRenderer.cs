/*
 * Android renderer for CustomWebView that opens the document named by its Uri inside the pdf.js
 * viewer page bundled in the app assets, passing the document's file URL as the viewer's file
 * query parameter.
 */
using MellaLio.Apps;
using MellaLio.Apps.Droid;
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly:  ExportRenderer (typeof(CustomWebView), typeof(CircularCustomRenderer))]
namespace MellaLio.Apps.Droid
{
    public class CircularCustomRenderer : WebViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                var customWebView = Element as CustomWebView;
                Control.Settings.AllowUniversalAccessFromFileURLs = true;
                Control.LoadUrl(string.Format("file:///android_asset/pdfjs/web/viewer.html?file={0}", string.Format(customWebView.IsAsset ? "file:///android_asset/{0}" : "file:///{0}", WebUtility.UrlEncode(customWebView.Uri))));
            }
        }
    }
}
