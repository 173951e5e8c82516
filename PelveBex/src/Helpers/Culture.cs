using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelveBex.Helpers
{
    /// <summary>
    /// The page resource "culture": amounts bound through it are formatted in its CultureInfo, which
    /// the page model sets to the vendor's; the converter parameter is the format, "C2" by default.
    /// </summary>
    public class Culture : IValueConverter
    {
        public CultureInfo CultureInfo { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IFormattable amount ? amount.ToString(parameter as string ?? "C2", CultureInfo ?? culture) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
