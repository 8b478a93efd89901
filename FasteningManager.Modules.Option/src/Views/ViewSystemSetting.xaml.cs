/*
 * View for the system setting tab: a WPF user control whose only code loads its XAML markup.
 */
using FasteningManager.Modules.Option.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace FasteningManager.Modules.Option.Views
{
    /// <summary>
    /// SystemSettingタブの画面(View)
    /// </summary>
    public partial class ViewSystemSetting : UserControl
    {
        public ViewSystemSetting()
        {
            // Bindings rely on an inherited DataContext, since none is set here.
            InitializeComponent();
        }
    }
}
