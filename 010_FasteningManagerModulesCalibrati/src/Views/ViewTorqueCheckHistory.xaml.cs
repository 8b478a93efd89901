using System.Windows;
using System.Windows.Controls;

using Prism.Regions;

namespace FasteningManager.Modules.Calibration.Views
{
    public partial class ViewTorqueCheckHistory : UserControl
    {
        public ViewTorqueCheckHistory()
        {
            this.InitializeComponent();

            // The region navigation is done on Loaded so that the region manager attached to this
            // control is available when it runs.
            Loaded += (s, e) =>
            {
                RegionManager.GetRegionManager(this).RequestNavigate("TorqueCheckGridRegion", "PagingDataGrid");
            };
        }
    }
}
