/*
 * WPF control that runs its view model's loaded command once the control is loaded.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.Home.Views;

public partial class ViewMaintenance : UserControl
{
    public ViewMaintenance()
    {
        InitializeComponent();
        // Does nothing if DataContext is null or another type.
        Loaded += (s, e) => (DataContext as ViewModels.ViewMaintenanceViewModel)?.LoadedCommand.Execute();
    }
}
