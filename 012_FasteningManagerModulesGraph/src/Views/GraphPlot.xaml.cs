using System.Windows.Controls;

namespace FasteningManager.Modules.Graph.Views
{
    /// <summary>
    /// GraphPlot.xaml の相互作用ロジック
    /// </summary>
    public partial class GraphPlot : UserControl
    {
        public GraphPlot()
        {
            // Loads the layout from GraphPlot.xaml; named elements exist only afterwards.
            InitializeComponent();
        }
    }
}
