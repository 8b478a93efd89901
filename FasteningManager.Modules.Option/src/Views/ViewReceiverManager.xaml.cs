/*
 * WPF user control defining how the receiver manager looks; all of its layout comes from XAML.
 */
using FasteningManager.Modules.Option.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.Option.Views
{
    /// <summary>
    /// ReceiverManagerの外観を定義するクラス
    /// </summary>
    public partial class ViewReceiverManager : UserControl
    {
        public ViewReceiverManager()
        {
            // Only loads the markup; no data or event wiring happens in code.
            InitializeComponent();
        }
    }
}
