/*
 * WPF user control code-behind; everything it shows comes from its XAML markup.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewFilterSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewFilterSetting : UserControl
    {
        public ViewFilterSetting()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
