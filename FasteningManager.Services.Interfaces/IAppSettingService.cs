/*
 * Read-only setting values, including salts, an IV and a receiver master password, plus
 * Initialize. One singleton instance is shared by all consumers.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// アプリケーション設定サービス
    /// </summary>
    public interface IAppSettingService
    {
        string Identifier { get; }
        string FasteningSalt { get; }
        string RecvIv { get; }
        string RecvMasterPasswd { get; }
        string RecvSalt { get; }

        void Initialize();
    }
}
