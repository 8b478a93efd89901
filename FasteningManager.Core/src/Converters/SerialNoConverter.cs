using System;
using System.Globalization;
using System.Windows.Data;

namespace FasteningManager.Core.Converters
{
    /// <summary>
    /// Shows a serial number as text; a slot without one shows an empty cell.
    /// </summary>
    public class SerialNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => (value as string)?.Trim() ?? string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
