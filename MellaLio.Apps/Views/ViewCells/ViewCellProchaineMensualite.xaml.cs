/*
 * Code-behind of a list cell; it only loads its XAML layout.
 */
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells
{
	public partial class ViewCellProchaineMensualite : ViewCell
	{
		public ViewCellProchaineMensualite()
		{
			InitializeComponent();
		}
	}
}
