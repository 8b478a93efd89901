using System.Windows.Controls;
using Interop = System.Windows.Interop;

namespace FasteningManager.Modules.Analyze.Views
{
    /// <summary>
    /// ViewAnalyzeCompare.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewAnalyzeCompare : UserControl
    {
        public ViewAnalyzeCompare()
        {
            // NokGraph and ReverseGraph stay null until this call loads the XAML.
            InitializeComponent();
        }
    }
}
