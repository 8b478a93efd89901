/*
 * Outcome that the collect services' Collect, DeleteWave, TimerAsync and WindowAsync methods
 * return.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// データ収集結果
    /// </summary>
    public enum DataCollectResult
    {
        Success,
        Failure,
        ConnectionFailure,
        Stop,
        NoProcessing,
        Abort,
    }
}
