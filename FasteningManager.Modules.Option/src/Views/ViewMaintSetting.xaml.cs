/*
 * WPF user control for the automatic maintenance tab; its code only builds the XAML-defined
 * layout.
 */
using FasteningManager.Modules.Option.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.Option.Views
{
    /// <summary>
    /// 自動メンテタブに表示するView
    /// </summary>
    public partial class ViewMaintSetting : UserControl
    {
        public ViewMaintSetting()
        {
            // Sets no DataContext here, so bindings use whichever one the control inherits.
            InitializeComponent();
        }

    }
}
