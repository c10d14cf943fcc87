/*
 * Builds the cell for each group header of the product page's grouped list: a bold white label
 * bound to the group's Key inside a padded layout coloured from a resource. The nested loader
 * creates a cell from this template through its root page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MellaLio.Apps.Views
{
	public partial class ProduitPage : ContentPage
	{
		/// <summary>
		/// Hands the group header cells of CreateGroupHeaderTemplate to the list's template.
		/// </summary>
		private class GroupHeaderTemplateLoader
		{
			/// <summary>
			/// Must be set before LoadDataTemplate runs, since it is dereferenced without a null
			/// check.
			/// </summary>
			public ProduitPage root;

			public object LoadDataTemplate()
			{
				// Builds a new DataTemplate on every call, then creates one cell from it.
				return root.CreateGroupHeaderTemplate().CreateContent();
			}
		}

		private DataTemplate CreateGroupHeaderTemplate()
		{
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					TextColor = Color.White,
					FontAttributes = FontAttributes.Bold,
					VerticalOptions = LayoutOptions.Center,
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
				};
				label.SetBinding(Label.TextProperty, "Key");

				var layout = new StackLayout
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					Padding = new Thickness(10, 5),
					BackgroundColor = FindColorResource("Nepal")
				};
				layout.Children.Add(label);

				return new ViewCell { View = layout };
			});
		}

		private Color FindColorResource(string key)
		{
			object value;
			// Page resources win over application-wide ones with the same key.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return (Color)value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return (Color)value;
			throw new XamlParseException(string.Format("StaticResource not found for key {0}", key));
		}
	}
}
