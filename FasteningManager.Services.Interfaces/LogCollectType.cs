namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// ログ種別（要求の LogType に数値のまま送る）
    /// </summary>
    public enum LogCollectType
    {
        Log1 = 1,
        Log2 = 2,
    }
}
