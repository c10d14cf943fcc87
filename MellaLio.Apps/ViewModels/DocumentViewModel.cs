/*
 * An empty view model with nothing beyond its base ViewModel.
 */
namespace MellaLio.Apps.ViewModels
{
    public class DocumentViewModel : ViewModel
    {
        public DocumentViewModel()
        {
        }
    }
}
