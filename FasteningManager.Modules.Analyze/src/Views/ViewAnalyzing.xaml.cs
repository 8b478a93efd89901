/*
 * WPF user control whose code-behind only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace FasteningManager.Modules.Analyze.Views
{
    public partial class ViewAnalyzing : UserControl
    {
        public ViewAnalyzing()
        {
            InitializeComponent();
        }
    }
}
