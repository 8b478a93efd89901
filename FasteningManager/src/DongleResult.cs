/*
 * Names the two outcomes of a dongle check; Success is zero, the value RemoveWatch tests for.
 */
namespace FasteningManager.ViewModels
{
	public enum DongleResult
	{
		Success = 0,
		Error = 1
	}
}
