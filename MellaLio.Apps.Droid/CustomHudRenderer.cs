/*
 * Android renderer that draws a CustomHud as a small radial progress view whose value follows the
 * Percent property. One native view is built in the constructor, handed to the platform on the
 * first attach, and then updated whenever Percent changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using MellaLio.Apps;
using MellaLio.Apps.Droid;

using Android.Graphics;
using Android.Content;

using RadialProgress;

[assembly: ExportRenderer(typeof(CustomHud), typeof(CustomHudRenderer))]
namespace MellaLio.Apps.Droid
{
    public class CustomHudRenderer : ViewRenderer<CustomHud, RadialProgress.RadialProgressView>
    {
        private RadialProgress.RadialProgressView _radial;

        public CustomHudRenderer() : base()
        {
            _radial = new RadialProgressView(Forms.Context,
                                             0,
                                             1,
                                             RadialProgressViewStyle.Small,
                                             SetValueText);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomHud> e)
        {
            base.OnElementChanged(e);

            // Only the first attach configures the view; an element swap or a detach leaves it as
            // it is.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            var customHud = Element;
            // The range is widened from the constructor's 0..1 to 1..100, so Percent is used as
            // given: for example, 42 is set as the value directly, not divided by 100.
            _radial.MinValue = 1;
            _radial.MaxValue = 100;
            _radial.Value = customHud.Percent;
            
            _radial.ProgressColor = Android.Graphics.Color.Beige; 
            
            SetValueText(customHud.Percent);

            SetNativeControl(_radial);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == CustomHud.PercentProperty.PropertyName)
            {
                _radial.Value = Element.Percent;
                SetValueText(Element.Percent);
            }
        }


        /// <summary>
        /// Formats a value with float.ToString; it is also passed to the RadialProgressView
        /// constructor as its text callback.
        /// </summary>
        string SetValueText(float input)
        {
            return input.ToString();
        }
    }
}
