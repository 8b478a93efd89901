/*
 * WPF converter that negates a bool in both directions; any input that is not a bool, null
 * included, becomes true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FasteningManager.Core.Converters
{
    public class BooleanReverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !((value is bool b) && b);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !((value is bool b) && b);
    }
}
