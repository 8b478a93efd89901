/*
 * WPF user control code-behind whose constructor only builds the content declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewErrorHistory.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewErrorHistory : UserControl
    {
        public ViewErrorHistory()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
