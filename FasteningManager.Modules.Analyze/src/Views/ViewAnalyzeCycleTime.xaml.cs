using System.Windows.Controls;
using Interop = System.Windows.Interop;

namespace FasteningManager.Modules.Analyze.Views
{
    /// <summary>
    /// ViewAnalyzeCycleTime.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewAnalyzeCycleTime : UserControl
    {
        public ViewAnalyzeCycleTime()
        {
            // BatchJobGraph and SequenceGraph stay null until the XAML loads here.
            InitializeComponent();
        }
    }
}
