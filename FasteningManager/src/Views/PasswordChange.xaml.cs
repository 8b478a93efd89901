using System.Windows.Controls;

namespace FasteningManager.Views
{
	/// <summary>
	/// Password change dialog (registered as "PasswordChange"); its view model is PasswordChangeViewModel.
	/// </summary>
	public partial class PasswordChange : UserControl
	{
		public PasswordChange()
		{
			InitializeComponent();
		}
	}
}
