/*
 * Code-behind that runs the view model's LoadedCommand when the control loads and drops keyboard
 * focus whenever the control receives it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FasteningManager.Modules.SideBar.Views
{
    public partial class TreeSideBar : UserControl
    {
        public TreeSideBar()
        {
            InitializeComponent();
            Loaded += (s, e) => (DataContext as ViewModels.TreeSideBarViewModel)?.LoadedCommand.Execute();
            this.GotFocus += (s, e) => Keyboard.ClearFocus();
        }
    }
}
