/*
 * WPF user control code-behind whose only logic is loading its XAML-defined content.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewDataCollect.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewDataCollect : UserControl
    {
        public ViewDataCollect()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
