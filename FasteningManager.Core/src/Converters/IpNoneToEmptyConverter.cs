/*
 * Converts addresses for grid cells both ways: null or IPAddress.None shows as an empty string,
 * and text that fails to parse comes back as IPAddress.None.
 */
using System;
using System.Globalization;
using System.Net;
using System.Windows.Data;

namespace FasteningManager.Core.Converters
{
    /// <summary>
    /// Shows an unset address (IPAddress.None) as an empty cell.
    /// </summary>
    public class IpNoneToEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null || IPAddress.None.Equals(value) ? string.Empty : value.ToString();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => IPAddress.TryParse(value as string, out var ip) ? ip : IPAddress.None;
    }
}
