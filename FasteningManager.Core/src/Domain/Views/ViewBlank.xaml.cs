using System.Windows.Controls;

namespace FasteningManager.Core.Domain.Views
{
    /// <summary>
    /// ViewBlank.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewBlank : UserControl
    {
        /// <summary>
        /// Placeholder view; its markup declares no content, so an instance draws nothing of its
        /// own.
        /// </summary>
        public ViewBlank()
        {
            InitializeComponent();
        }
    }
}
