/*
 * Replaces the Android renderer of every Xamarin.Forms Entry with a Material text field inflated
 * from the MatEditText layout, whose TextInputLayout shows the placeholder as a floating hint.
 * Entry properties are copied to the native EditText on attach and on each property change, while
 * typed text flows back through the TextChanged handler. The underline is tinted gray when
 * unfocused and with the theme accent when focused, unless the placeholder colour is red, which
 * keeps it red. The Done or Enter key clears focus, hides the keyboard and raises the Entry's
 * Completed event.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using Android.Support.V4.Graphics.Drawable;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using MellaLio.Apps.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRendererAttribute(typeof(Entry), typeof(MaterialEntryRenderer))]
namespace MellaLio.Apps.Droid
{
    public class MaterialEntryRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<Entry, Android.Views.View>, TextView.IOnEditorActionListener
    {
        /// <summary>
        /// Marker colour: a PlaceholderColor equal to this keeps the underline red in both focus
        /// states.
        /// </summary>
        private Xamarin.Forms.Color red = Xamarin.Forms.Color.Red;

        public bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
        {
            // && binds tighter than ||, so Done alone matches, and the key event is read only when
            // the action is ImeNull.
            if (actionId == Android.Views.InputMethods.ImeAction.Done || actionId == Android.Views.InputMethods.ImeAction.ImeNull && e.KeyCode == Keycode.Enter)
            {
                Control.ClearFocus();
                var inputMethodManager = Control.Context.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                inputMethodManager.HideSoftInputFromWindow(NativeView.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                ((IEntryController)Element).SendCompleted();
                // Returning true consumes the action; any other action returns false and gets the
                // default handling.
                return true;
            }
            return false;
        }

        private TextInputLayout nativeView;

        /// <summary>
        /// Lazily finds the TextInputLayout with id textfield among the renderer's child views and
        /// wires its handlers once. It must first be read after SetNativeControl has added the
        /// inflated layout, or the lookup finds nothing.
        /// </summary>
        private TextInputLayout NativeView
        {
            get { return nativeView ?? (nativeView = InitializeNativeView()); }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // The native field is built only on the first attach; later element swaps reuse it
            // without refreshing its values.
            if (e.OldElement == null)
            {
                var nativeTextfield = CreateNativeControl();

                SetNativeControl(nativeTextfield);

                // The first NativeView access happens here and subscribes TextChanged, so this
                // copy already runs EditTextOnTextChanged, which writes the same text back to the
                // Entry.
                SetText();
                SetHintText();
                SetTextColor();
                SetBackgroundColor();
                SetKeyboard();

                // The field starts out in its unfocused look.
                SetHintUnderlineColorToGray();

                // IsEnabled is read only here; a disabled Entry gets an EditText that cannot take
                // focus, accept keys or show a cursor.
                if (!Element.IsEnabled)
                {
                    this.NativeView.EditText.Enabled = false;
                    this.NativeView.EditText.Focusable = false;
                    this.NativeView.EditText.KeyListener = null;
                    this.NativeView.EditText.SetCursorVisible(false);
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Text set from code is copied into the EditText; text typed there is copied back to
            // the Entry by EditTextOnTextChanged, and is then the same, so it is not set again.
            if (e.PropertyName == Xamarin.Forms.Entry.TextProperty.PropertyName && NativeView.EditText.Text != Element.Text)
            {
                SetText();
            }

            if (e.PropertyName == Xamarin.Forms.Entry.PlaceholderProperty.PropertyName)
            {
                SetHintText();
            }

            if (e.PropertyName == Xamarin.Forms.Entry.TextColorProperty.PropertyName)
            {
                SetTextColor();
            }

            if (e.PropertyName == Xamarin.Forms.Entry.BackgroundColorProperty.PropertyName)
            {
                SetBackgroundColor();
            }

            if (e.PropertyName == Xamarin.Forms.Entry.IsPasswordProperty.PropertyName || e.PropertyName == Xamarin.Forms.Entry.KeyboardProperty.PropertyName)
            {
                SetKeyboard();
            }

            if (e.PropertyName == Xamarin.Forms.Entry.IsVisibleProperty.PropertyName)
            {
                SetText();
            }
        }

        protected override Android.Views.View CreateNativeControl()
        {
            // The layout is inflated without a parent because SetNativeControl attaches it; it
            // must contain the TextInputLayout with id textfield.
            return LayoutInflater.From(Context).Inflate(Resource.Layout.MatEditText, null);
        }

        private void EditTextOnTextChanged(object sender, Android.Text.TextChangedEventArgs textChangedEventArgs)
        {
            // Moves the cursor to the end after each change, then pushes the text to the Entry;
            // OnElementPropertyChanged ignores the resulting property change because the two texts
            // are equal.
            NativeView.EditText.SetSelection(NativeView.EditText.Text.Length);
            ((IElementController)Element).SetValueFromRenderer(Xamarin.Forms.Entry.TextProperty, NativeView.EditText.Text);

            // Don't reset underline and hint color on first change of text.
            if (NativeView.EditText.HasFocus)
                SetHintUnderlineColorToAccent();
        }

        /// <summary>
        /// On losing focus, sets the unfocused underline and hides the keyboard; on gaining focus,
        /// sets the accent, requests focus and forces the soft keyboard open.
        /// </summary>
        private void EditTextOnFocusChanged(object sender, FocusChangeEventArgs focusChangedEventArgs)
        {
            // This is the same lookup as NativeView, used here only for its window token.
            var view = this.FindViewById<TextInputLayout>(Resource.Id.textfield);

            Android.Views.InputMethods.InputMethodManager inputMethodManager = Control.Context.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;

            if (!focusChangedEventArgs.HasFocus)
            {
                SetHintUnderlineColorToGray();
                inputMethodManager.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            else
            {
                SetHintUnderlineColorToAccent();

                Control.RequestFocus();

                inputMethodManager.ShowSoftInput(Control, Android.Views.InputMethods.ShowFlags.Forced);
                inputMethodManager.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.ImplicitOnly);
            }
        }


        private void SetText()
        {
            NativeView.EditText.Text = Element.Text;
        }

        private void SetHintText()
        {
            NativeView.Hint = Element.Placeholder ?? "";
        }

        private void SetTextColor()
        {
            // Default keeps the EditText's own colour list, so the theme's colours are not
            // replaced.
            if (Element.TextColor == Xamarin.Forms.Color.Default)
                NativeView.EditText.SetTextColor(NativeView.EditText.TextColors);
            else
                NativeView.EditText.SetTextColor(Element.TextColor.ToAndroid());
        }

        private void SetBackgroundColor()
        {
            NativeView.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
        }

        private void SetKeyboard()
        {
            // Matches the Keyboard's string form against three names. For example, a numeric
            // keyboard with IsPassword gives ClassNumber | NumberVariationPassword, while the
            // telephone and email cases ignore IsPassword.
            switch (Element.Keyboard.ToString())
            {
                case "Xamarin.Forms.NumericKeyboard":
                    NativeView.EditText.InputType = Element.IsPassword ? Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword : Android.Text.InputTypes.ClassNumber;
                    break;

                case "Xamarin.Forms.TelephoneKeyboard":
                    NativeView.EditText.InputType = Android.Text.InputTypes.ClassPhone;
                    break;

                case "Xamarin.Forms.EmailKeyboard":
                    NativeView.EditText.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationEmailAddress;
                    break;

                default:
                    // Any other keyboard becomes a masked text field when IsPassword is set, and
                    // otherwise keeps its current input type.
                    NativeView.EditText.InputType = Element.IsPassword ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : NativeView.EditText.InputType;
                    break;
            }
        }

        private TextInputLayout InitializeNativeView()
        {
            // Called once through NativeView: subscribes the text and focus handlers and makes
            // this renderer the editor action listener.
            var view = this.FindViewById<TextInputLayout>(Resource.Id.textfield);
            view.EditText.TextChanged += EditTextOnTextChanged;
            view.EditText.FocusChange += EditTextOnFocusChanged;
            view.EditText.SetOnEditorActionListener(this);
            return view;
        }

        /// <summary>
        /// Uses gray for the unfocused state, or red when the placeholder colour is red.
        /// </summary>
        private void SetHintUnderlineColorToGray()
        {
            if (Element?.PlaceholderColor == red)
                SetHintUnderlineColor(red);
            else
                SetHintUnderlineColor(Xamarin.Forms.Color.Gray);
        }

        private void SetHintUnderlineColorToAccent()
        {
            if (Element?.PlaceholderColor == red)
                SetHintUnderlineColor(red);
            else
            {
                var value = new TypedValue();
                // Resolves the theme's colorAccent attribute; with resolveRefs true, value.Data
                // holds the colour itself, which is used as the tint.
                Context.Theme.ResolveAttribute(Android.Resource.Attribute.ColorAccent, value, true);
                var drawable = DrawableCompat.Wrap(NativeView.EditText.Background);
                DrawableCompat.SetTint(drawable, value.Data);
                NativeView.EditText.SetBackground(drawable);
            }
        }

        private void SetHintUnderlineColor(Xamarin.Forms.Color color)
        {
            // Wraps the EditText background, which draws the underline, so it can be tinted, then
            // sets it back as the background.
            var drawable = DrawableCompat.Wrap(NativeView.EditText.Background);
            DrawableCompat.SetTint(drawable, (int)color.ToAndroid());
            NativeView.EditText.SetBackground(drawable);
        }
    }
}
