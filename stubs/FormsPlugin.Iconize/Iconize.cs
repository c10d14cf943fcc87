// Stand-in for FormsPlugin.Iconize (Xam.FormsPlugin.Iconize), which NuGet does not serve here. Its Android
// renderers draw Font Awesome icons; here the controls are plain Xamarin.Forms ones and the icon stays its name.
using Xamarin.Forms;

namespace FormsPlugin.Iconize
{
    public class IconLabel : Label
    {
    }

    public class IconNavigationPage : NavigationPage
    {
        public IconNavigationPage(Page root) : base(root)
        {
        }
    }

    public class IconTabbedPage : TabbedPage
    {
    }

    public class IconToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconToolbarItem), Color.Default);

        public Color IconColor
        {
            get { return (Color)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }
    }
}
