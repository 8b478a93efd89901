/*
 * WPF user control code-behind whose constructor only loads the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewTighteningHistory.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewTighteningHistory : UserControl
    {
        public ViewTighteningHistory()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
