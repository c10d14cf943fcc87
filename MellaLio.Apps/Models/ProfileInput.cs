/*
 * Bindable form field that revalidates itself when Value changes. Value's change callback runs the
 * rule strings in ValidationString, then the delegates in ValidationDelegate, through
 * Singleton.Current.Validator, sets Validated, and fills ErrorText with MessageError when a rule
 * fails. CanEdit drives the displayed TextColor by re-raising its change notification.
 */
using MellaLio.Apps.Common;
using MellaLio.Apps.ViewModels;
using Xamarin.Forms;
using System;
using System.Collections.Generic;

namespace MellaLio.Apps.Models
{
    public class ProfileInput : ViewModel
    {
        #region property

        public string Name { get; set; }

        public string Placeholder { get; set; }

        public bool IsPassword { get; set; }

        public string MessageError { get; set; }

        private bool _validated;
        public bool Validated
        {
            get { return _validated; }
            set { SetProperty(ref _validated, value); }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                // Validated is reset to true first, so a value passes only if neither the rule
                // strings nor the delegates reject it; a null value reaches the validator as null.
                SetProperty(ref _value, value, onChanged: valueToChanged =>
                {
                    Validated = true;

                    // Validation string
                    if (!Singleton.Current.Validator.Validate(valueToChanged?.ToString(), this.ValidationString.ToArray()))
                        Validated = false;

                    // Validation delegate
                    if (!Singleton.Current.Validator.Validate(valueToChanged?.ToString(), this.ValidationDelegate.ToArray()))
                        Validated = false;

                    // Error message purpose
                    ErrorText = !Validated ? MessageError : string.Empty;

                });
            }
        }

        private Color _textColor;
        public Color TextColor
        {
            // The color comes only from CanEdit: gray when editing is off, black otherwise.
            get
            {
                if (!CanEdit)
                    return Color.Gray;
                return Color.Black;
            }
            set { SetProperty(ref _textColor, value); }
        }

        public List<string> ValidationString { get; set; }

        public List<Func<string, bool>> ValidationDelegate { get; set; }

        private bool _canEdit;
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                SetProperty(ref _canEdit, value, onChanged: _ =>
                {
                    // TextColor is computed from CanEdit, so its change has to be announced here
                    // for bound views to refresh it.
                    NotifyPropertyChanged("TextColor");
                });
            }
        }

        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set { SetProperty(ref _errorText, value); }
        }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        #endregion property

        #region ctor

        /// <summary>
        /// Starts with empty rule lists and Validated true, so an untouched field reads as valid.
        /// </summary>
        public ProfileInput()
        {
            this.ValidationString = new List<string>();
            this.ValidationDelegate = new List<Func<string, bool>>();
            this.Validated = true;

            this.IsPassword = false;
        }

        /// <summary>
        /// Copies each given rule string in order; Validated keeps its default false here until
        /// Value is first set.
        /// </summary>
        public ProfileInput(params string[] validationStrings)
        {
            this.ValidationString = new List<string>();
            foreach (string vs in validationStrings)
                this.ValidationString.Add(vs);
            this.ValidationDelegate = new List<Func<string, bool>>();
        }

        #endregion ctor
    }
}
