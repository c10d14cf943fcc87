/*
 * Code-behind of a list cell; it only loads its XAML layout.
 */
using Xamarin.Forms;

namespace MellaLio.Apps.Views.ViewCells
{
	public partial class ViewCellOperationProduitV2 : ViewCell
	{
		public ViewCellOperationProduitV2()
		{
			InitializeComponent();
		}
	}
}
