/*
 * One-way binding converter that turns a tax into a label; ConvertBack always returns null.
 */
using PelveBex.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace PelveBex.Helpers
{
    public class TaxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ITax tax)
                return string.IsNullOrWhiteSpace(tax.Code) ? "" : $"Inc {tax.Code} @ {Math.Round(tax.Rate * 100, 2):0.00}%";

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
