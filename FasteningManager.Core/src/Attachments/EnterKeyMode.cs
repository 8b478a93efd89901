namespace FasteningManager.Core.Attachments
{
    /// <summary>
    /// 指定数据模式
    /// </summary>
    public enum EnterKeyMode
    {
        /// <summary>
        /// 不更新数据
        /// </summary>
        None,
        /// <summary>
        /// 更新源模式
        /// </summary>
        UpdateSource
    }
}
