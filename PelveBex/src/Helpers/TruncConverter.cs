/*
 * One-way converter that shortens long strings for display, preferring to break at a word
 * boundary.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelveBex.Helpers
{
    public class TruncConverter : IValueConverter
    {
        static readonly int TRUNC_LENGTH = 120;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string val && val.Length > TRUNC_LENGTH)
            {
                // Searches backward from index 120 for a space; if the only space is at index 0,
                // or there is none (-1), the cut falls at 120 instead.
                int i = val.LastIndexOf(' ', TRUNC_LENGTH);
                val = val.Substring(0, i > 0 ? i : TRUNC_LENGTH);
                // Example: a 200-character string whose last space at or before index 120 sits at
                // 115 becomes its first 115 characters plus "...". Non-strings and strings of 120
                // characters or fewer pass through unchanged.
                return val + "...";
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
