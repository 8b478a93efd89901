using System;
using System.Globalization;
using System.Windows.Data;
using FasteningManager.Core.Misc;

namespace FasteningManager.Core.Converters
{
    /// <summary>
    /// Fills the torque unit of the current setting into a column title ("{0}").
    /// </summary>
    public class TorqueUnitFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => string.Format(value as string ?? string.Empty, TorqueUnitService.Current.TorqueUnit.GetTrqUnitDispName());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
