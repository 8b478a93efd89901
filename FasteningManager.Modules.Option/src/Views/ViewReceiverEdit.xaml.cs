/*
 * WPF user control whose code only loads its XAML markup, with no event handlers or state.
 */
using FasteningManager.Modules.Option.ViewModels;
using System.Windows.Controls;

namespace FasteningManager.Modules.Option.Views
{
    /// <summary>
    /// ViewReceiverEdit.xaml の相互作用ロジック
    /// </summary>
    public partial class ViewReceiverEdit : UserControl
    {
        public ViewReceiverEdit()
        {
            // No DataContext is assigned here; bindings use the inherited one.
            InitializeComponent();
        }
    }
}
