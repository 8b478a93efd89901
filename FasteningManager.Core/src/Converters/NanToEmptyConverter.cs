using System;
using System.Globalization;
using System.Windows.Data;

namespace FasteningManager.Core.Converters
{
    /// <summary>
    /// Shows a NaN number as an empty cell; any other value passes through unchanged.
    /// </summary>
    public class NanToEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is double d && double.IsNaN(d) ? string.Empty : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
