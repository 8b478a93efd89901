/*
 * WPF user control code-behind; the constructor only loads the control's XAML markup.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.Views
{
    /// <summary>
    /// ViewDataManipulate.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewDataManipulate : UserControl
    {
        public ViewDataManipulate()
        {
            // Named child elements exist only after this call.
            InitializeComponent();
        }
    }
}
