/*
 * WPF user control whose constructor only loads its XAML; nothing else is defined in code.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.Option.Views
{
    /// <summary>
    /// ViewVersion.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewVersion : UserControl
    {
        public ViewVersion()
        {
            InitializeComponent();
        }
    }
}
