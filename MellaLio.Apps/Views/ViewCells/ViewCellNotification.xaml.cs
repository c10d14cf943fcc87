using MellaLio.Apps.Models;
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells
{
	public partial class ViewCellNotification : ViewCell
	{
		public ViewCellNotification()
		{
			InitializeComponent();
		}
	}

	/// <summary>
	/// Gives every Notification item the ViewCellNotification layout, and items of any other type
	/// none.
	/// </summary>
	class ViewCellNotificationDataTemplateSelector : DataTemplateSelector
	{
		public DataTemplate Notification { get; set; }

		public ViewCellNotificationDataTemplateSelector()
		{
			Notification = new DataTemplate(typeof(ViewCellNotification));
		}

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			return item is Notification ? Notification : null;
		}
	}
}
