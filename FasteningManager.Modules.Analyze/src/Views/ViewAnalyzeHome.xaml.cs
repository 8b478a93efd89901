using System.Windows.Controls;
using Interop = System.Windows.Interop;

namespace FasteningManager.Modules.Analyze.Views
{
    /// <summary>
    /// ViewAnalyzeHome.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewAnalyzeHome : UserControl
    {
        public ViewAnalyzeHome()
        {
            // AnalyzeCompare and AnalyzeTimeline tab fields are null before this call.
            InitializeComponent();
        }
    }
}
