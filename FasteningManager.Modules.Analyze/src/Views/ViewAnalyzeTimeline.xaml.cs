using System.Windows.Controls;
using Interop = System.Windows.Interop;

namespace FasteningManager.Modules.Analyze.Views
{
    /// <summary>
    /// ViewAnalyzeTimeline.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewAnalyzeTimeline : UserControl
    {
        public ViewAnalyzeTimeline()
        {
            // AnlzTimelineTab and its four graph tabs are null until this runs.
            InitializeComponent();
        }
    }
}
