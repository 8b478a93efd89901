/*
 * Code-behind for the torque check history dialog; its constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;


namespace FasteningManager.Modules.Calibration.Views
{
    public partial class ViewTorqueCheckHistory : UserControl
    {
        public ViewTorqueCheckHistory()
        {
            this.InitializeComponent();
        }
    }
}
