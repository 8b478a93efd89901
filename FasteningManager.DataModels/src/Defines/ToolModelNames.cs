using FasteningManager.DataModels.DTOs.Attributes;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// トルクドライバー型番定義
    /// </summary>
    public enum ToolModelNames
    {
        /// <summary>
        /// 1軸インパクトレンチ
        /// </summary>
        [ToolModelType(ToolModelType.Imp)]
        EYFMH1WC,
        /// <summary>
        /// 1軸インパクトレンチ(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.Imp)]
        EYFMH1WP,
        /// <summary>
        /// 2軸インパクトレンチ
        /// </summary>
        [ToolModelType(ToolModelType.Imp)]
        EYFMH2WC,
        /// <summary>
        /// 2軸インパクトレンチ(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.Imp)]
        EYFMH2WP,
        /// <summary>
        /// 角度コントロール1軸インパクトレンチ
        /// </summary>
        [ToolModelType(ToolModelType.Imp)]
        EYFNH1WC,
        /// <summary>
        /// 角度コントロール1軸インパクトレンチ(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.Imp)]
        EYFNH1WP,
        /// <summary>
        /// 特定顧客向け標準
        /// </summary>
        [ToolModelType(ToolModelType.PgLorratoPlus)]
        EYADA407WA,
        /// <summary>
        /// 特定顧客向け標準
        /// </summary>
        [ToolModelType(ToolModelType.PgLorratoPlus)]
        EYADA112WA,
        /// <summary>
        /// 特定顧客向け標準
        /// </summary>
        [ToolModelType(ToolModelType.PgLorratoPlus)]
        EYADA212WA,
        /// <summary>
        /// 特定顧客向け標準
        /// </summary>
        [ToolModelType(ToolModelType.PgLorratoPlus)]
        EYADA118WA,
        /// <summary>
        /// 特定顧客向け標準
        /// </summary>
        [ToolModelType(ToolModelType.PgLorratoPlus)]
        EYADA218WA,
        /// <summary>
        /// 特定顧客向け(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.PgLorrato)]
        EYADA407WB,
        /// <summary>
        /// 特定顧客向け(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.PgLorrato)]
        EYADA112WB,
        /// <summary>
        /// 特定顧客向け(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.PgLorrato)]
        EYADA212WB,
        /// <summary>
        /// 特定顧客向け(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.PgLorrato)]
        EYADA118WB,
        /// <summary>
        /// 特定顧客向け(停止待ち)
        /// </summary>
        [ToolModelType(ToolModelType.PgLorrato)]
        EYADA218WB,
    }
}
