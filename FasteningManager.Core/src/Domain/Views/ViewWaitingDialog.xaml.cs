using System.Windows.Controls;

namespace FasteningManager.Core.Domain.Views
{
    /// <summary>
    /// ViewWaitingDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewWaitingDialog : UserControl
    {
        /// <summary>
        /// Its markup declares no elements yet, so no waiting indicator is drawn by this control.
        /// </summary>
        public ViewWaitingDialog()
        {
            InitializeComponent();
        }
    }
}
