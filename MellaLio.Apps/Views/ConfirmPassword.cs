/*
 * Builds the password-confirmation form at runtime from the view model's inputs collection and
 * connects the view model's navigation callbacks to this page's navigation stack. When a
 * ConfirmPasswordViewModel becomes the binding context, the page hands it push and pop delegates
 * and subscribes to changes in its inputs. Only then does it start the view model's
 * initialization. Each change to inputs rebuilds the whole form.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using MellaLio.Apps.Common;
using MellaLio.Apps.Models;
using MellaLio.Apps.ViewModels;
using Xfx;
using System.Collections.ObjectModel;

namespace MellaLio.Apps.Views
{
    public partial class ConfirmPassword : ContentPage
    {
        ConfirmPasswordViewModel confirmPasswordViewModel;

        public ConfirmPassword()
        {
            InitializeComponent();


        }

        protected async override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            confirmPasswordViewModel = BindingContext as ConfirmPasswordViewModel;

            // A binding context of any other type, or null, leaves the delegates, the subscription
            // and the form untouched.
            if (confirmPasswordViewModel == null)
                return;

            // The delegates and the subscription are set before InitializeAsync, so inputs added
            // or navigation requested during initialization already reach this page.
            confirmPasswordViewModel.NavigateToViewModelDelegate = NavigateToViewModel;
            confirmPasswordViewModel.NavigateBackDelegate = NavigateBackToViewModel;

            confirmPasswordViewModel.inputs.CollectionChanged += (sender, e) =>
            {
                createLayoutForm(confirmPasswordViewModel.inputs);
            };


            await confirmPasswordViewModel.InitializeAsync();

        }

        private async Task<bool> NavigateBackToViewModel()
        {
            await Navigation.PopAsync();
            return true;
        }

        private async Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            // The view-model factory result is cast to ViewModel before ViewFactory builds the
            // page, which is then pushed on this page's stack.
            var page = ViewFactory.Create(tViewModel, () => { return (ViewModel)viewModelFactory(); });

            await Navigation.PushAsync(page);

            return true;
        }

        private void createLayoutForm(ObservableCollection<ProfileInput> Inputs)
        {
            // Every rebuild discards all earlier controls, then adds one entry per input followed
            // by the submit button.
            this.FormPassword.Children.Clear();

            foreach (var item in Inputs)
            {

                var entry = new XfxEntry()
                {
                    Placeholder = item.Placeholder
                };

                // Each entry gets its own ProfileInput as context, so these paths resolve on that
                // input. The button, given no context, resolves ValidateForm against the page's
                // inherited view model.
                entry.BindingContext = item;
                entry.SetBinding(Entry.TextProperty, "Value");
                entry.SetBinding(XfxEntry.ErrorTextProperty, "ErrorText");
                entry.SetBinding(XfxEntry.IsEnabledProperty, "CanEdit");
                entry.SetBinding(XfxEntry.TextColorProperty, "TextColor");
                entry.SetBinding(XfxEntry.IsPasswordProperty, "IsPassword");

                this.FormPassword.Children.Add(entry);
            }

            //configuration btn
            var submitPasswordButton = new Button
            {
                Text = "Continuer",
                BackgroundColor = (Color)Application.Current.Resources["Nepal"],
                TextColor = Color.White
            };

            submitPasswordButton.SetBinding(Button.CommandProperty, "ValidateForm");

            this.FormPassword.Children.Add(submitPasswordButton);
        }

    }
}
