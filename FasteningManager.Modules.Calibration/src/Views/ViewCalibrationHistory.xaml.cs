/*
 * WPF user control code-behind whose construction only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.Calibration.Views
{
    /// <summary>
    /// ViewCalibrationHistory.xaml 的互動邏輯
    /// </summary>
    public partial class ViewCalibrationHistory : UserControl
    {
        public ViewCalibrationHistory()
        {
            // Builds the XAML-defined element tree; without it the control would be empty.
            InitializeComponent();
        }
    }
}
