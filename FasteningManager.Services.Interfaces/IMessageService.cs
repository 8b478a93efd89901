/*
 * GetMessage returns a message string and takes no arguments.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// メッセージサービス
    /// </summary>
    public interface IMessageService
    {
        string GetMessage();
    }
}
