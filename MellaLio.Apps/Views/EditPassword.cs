/*
 * Builds the password-change form at runtime from the view model's inputs. The form holds a notice
 * when the Singleton reports that a password change is required, one entry per input, a picker
 * choosing SMS or mail for the code, and a validation button. Navigation delegates and the inputs
 * subscription are set on the EditPasswordViewModel before InitializeAsync runs. Choosing a picker
 * item writes the matching channel constant into the view model's CodeBy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;




using MellaLio.Apps.Common;
using MellaLio.Apps.ViewModels;
using MellaLio.Apps.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfx;

namespace MellaLio.Apps.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class EditPassword

    {
        EditPasswordViewModel editPasswordViewModel;

        public EditPassword()
        {
            InitializeComponent();
        }

        protected async override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            editPasswordViewModel = BindingContext as EditPasswordViewModel;

            // A binding context of any other type, or null, leaves the page unwired and the form
            // unbuilt.
            if (editPasswordViewModel == null)
                return;

            editPasswordViewModel.NavigateToViewModelDelegate = NavigateToViewModel;
            editPasswordViewModel.NavigateBackDelegate = NavigateBackToViewModel;

            // Each change to inputs rebuilds the whole form, so the picker comes back with no
            // selection while CodeBy keeps whatever was last chosen.
            editPasswordViewModel.inputs.CollectionChanged += (sender, e) =>
             {
                 createLayoutForm(editPasswordViewModel.inputs);
             };


            await editPasswordViewModel.InitializeAsync();

        }

        private async System.Threading.Tasks.Task<bool> NavigateBackToViewModel()
        {
            await Navigation.PopAsync();
            return true;
        }

        private async System.Threading.Tasks.Task<bool> NavigateToViewModel(Type tViewModel, Func<object> viewModelFactory)
        {
            var page = ViewFactory.Create(tViewModel, () => { return (ViewModel)viewModelFactory(); });

            await Navigation.PushAsync(page);

            return true;
        }

        private void createLayoutForm(ObservableCollection<Models.ProfileInput> Inputs)
        {
            this.FormPassword.Children.Clear();

            //add label if first login
            if (Singleton.Current.ChangePasswordRequired)
                this.FormPassword.Children.Add(new Label
                {
                    Text = editPasswordViewModel.Information,
                    Margin = new Thickness(0, 0, 0, 32),
                    FontSize = 18
                });


            foreach (var item in Inputs)
            {
                var entry = new XfxEntry()
                {
                    Placeholder = item.Placeholder
                };

                // The explicit context makes these paths resolve on the ProfileInput instead of
                // the page's view model.
                entry.BindingContext = item;
                entry.SetBinding(Entry.TextProperty, "Value");
                entry.SetBinding(XfxEntry.ErrorTextProperty, "ErrorText");
                entry.SetBinding(XfxEntry.IsEnabledProperty, "CanEdit");
                entry.SetBinding(XfxEntry.TextColorProperty, "TextColor");
                entry.SetBinding(XfxEntry.IsPasswordProperty, "IsPassword");
                entry.SetBinding(XfxEntry.IsEnabledProperty, "IsEnabled");

                this.FormPassword.Children.Add(entry);
            }


            //add picker


            var codeBySpecLabel = new Label
            {
                Text = "Choix d'envoi du code",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start
            };

            this.FormPassword.Children.Add(codeBySpecLabel);

            var pickerChoix = new Picker()
            {
                Title = "Où envoyer votre code ?",
                VerticalOptions = LayoutOptions.Start
            };

            //fulfill picker
           

            Dictionary<string, string> picker = new Dictionary<string, string>();
            picker.Add($"Par SMS au {Singleton.Current.Phone}", Constants.CodeByCanalSms);
            picker.Add($"Par mail à l'adresse {Singleton.Current.Mail}", Constants.CodeByCanalMail);

            foreach (var item in picker.Keys)
            {
                pickerChoix.Items.Add(item);
            }



            this.FormPassword.Children.Add(pickerChoix);

            //configuration btn
            var btn_change_pwd = new Button
            {
                Text = "Valider",
                BackgroundColor = (Color)Application.Current.Resources["Nepal"],
                TextColor = Color.White
            };

            // The button has no context of its own, so ValidatePassword resolves on the page's
            // inherited view model.
            btn_change_pwd.SetBinding(Button.CommandProperty, "ValidatePassword");

            this.FormPassword.Children.Add(btn_change_pwd);

            // The handler is attached to this rebuild's picker only and captures this rebuild's
            // button.
            pickerChoix.SelectedIndexChanged += (sender, args) =>
            {
                var selectedPosition = pickerChoix.SelectedIndex;
                // SelectedIndex is -1 when nothing is selected. The button is then disabled and
                // CodeBy is left unchanged.
                if (selectedPosition == -1) 
                {
                    btn_change_pwd.IsEnabled = false;
                }
                else 
                {
                    btn_change_pwd.IsEnabled = true;
                    // Index 0 is the SMS text, added first; the only other index, 1, is the mail
                    // text.
                    editPasswordViewModel.CodeBy = selectedPosition == 0 ? Constants.CodeByCanalSms : Constants.CodeByCanalMail;
                }


            };

        }
    }
}
