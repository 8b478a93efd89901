/*
 * Which data sets a collection run gathers; IDataCollectService takes a list of these.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// 収集するデータの種類
    /// </summary>
    public enum DataCollectKind
    {
        TighteningHistory,
        ActionLog,
        EventLog,
    }
}
