/*
 * View model whose ValidateForm command awaits NavigateToViewModel with the page stored in
 * Singleton.Current.NextPage.
 */
using Xamarin.Forms;
using MellaLio.Apps.Common;

namespace MellaLio.Apps.ViewModels
{
    class ChoixEnvoiCodeViewModel : ViewModel
    {
        public Command ValidateForm { get; private set; }
        public ChoixEnvoiCodeViewModel()
        {
            ValidateForm = new Command(async () =>
            {
                await NavigateToViewModel(Singleton.Current.NextPage);
            });
        }
    }
}
