namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// ツール種別
    /// </summary>
    public enum ToolModelType
    {
        /// <summary>
        /// インパクトレンチ
        /// </summary>
        Imp,
        /// <summary>
        /// PgLorratoPlus
        /// </summary>
        PgLorratoPlus,
        /// <summary>
        /// PgLorrato
        /// </summary>
        PgLorrato,
    }
}
