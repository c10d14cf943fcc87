/*
 * Code-behind for a Xamarin.Forms cell whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells
{
	public partial class ViewCellDocument : ViewCell
	{
		public ViewCellDocument()
		{
			// Builds the cell's view from the paired XAML markup.
			InitializeComponent();
		}
	}
}
