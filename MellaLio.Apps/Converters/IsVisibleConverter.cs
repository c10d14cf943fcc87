/*
 * Binding converter that yields true for a non-empty string and false for null, empty or
 * non-string input; ConvertBack just casts to bool.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace MellaLio.Apps.Converters {
    public class IsVisibleConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return (bool)value;
        }
    }
}
