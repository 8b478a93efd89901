/*
 * Code-behind for a WPF user control that adds nothing beyond its XAML layout.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewDisplaySetting.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewDisplaySetting : UserControl
    {
        public ViewDisplaySetting()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
