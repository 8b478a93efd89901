/*
 * Code-behind for a WPF user control with no logic beyond building its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewWaveData.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewWaveData : UserControl
    {
        public ViewWaveData()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
