using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.Resources.Properties;
using Reactive.Bindings;

namespace FasteningManager.DataModels.DTOs
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// データグリッドの行情報
    /// </summary>
    public interface IPageGridInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// 交互データ色
        /// </summary>
        ReadOnlyReactiveProperty<bool> IsAlterRowColor { get; }

        /// <summary>
        /// 選択状態
        /// </summary>
        [DisplayNameToHeader(Name = " ")]
        ReactiveProperty<bool?> IsSelected { get; set; }

        /// <summary>
        /// レシーバーSN
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.CmnColRecvNo), ResourceType = typeof(Resources))]
        string RecvNo { get; set; }

        /// <summary>
        /// ツールSN
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.CmnColToolNo), ResourceType = typeof(Resources))]
        string ToolNo { get; set; }
    }
}
