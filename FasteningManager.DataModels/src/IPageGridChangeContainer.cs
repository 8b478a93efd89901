namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// ページグリッドへ配信する変更内容
    /// </summary>
    public interface IPageGridChangeContainer
    {
    }
}
