/*
 * Code-behind for a WPF user control whose only logic is loading its XAML.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewSelectCsvFormat.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewSelectCsvFormat : UserControl
    {
        public ViewSelectCsvFormat()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
