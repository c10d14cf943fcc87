
/*
 * A ViewModel subclass with an empty constructor and no state of its own.
 */
namespace MellaLio.Apps.ViewModels {
    class TabbedPageDORSALIOViewModel : ViewModel {
        public TabbedPageDORSALIOViewModel() {

        }

    }
}
