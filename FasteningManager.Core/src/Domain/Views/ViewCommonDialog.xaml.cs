using System.Windows.Controls;

namespace FasteningManager.Core.Domain.Views
{
    /// <summary>
    /// ViewCommonDialog.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ViewCommonDialog : UserControl
    {
        /// <summary>
        /// Its markup declares no elements yet, so the control loads its layout but shows nothing.
        /// </summary>
        public ViewCommonDialog()
        {
            InitializeComponent();
        }
    }
}
