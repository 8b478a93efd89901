/*
 * Holds the side bar tree's check states and the data grid parameters as a data contract. A new
 * instance lists every receiver and tool pair as unchecked.
 */
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Properties;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Markup;

namespace FasteningManager.DataModels.DTOs
{
    [DataContract]
    public class AppDataContainer
    {
        /// <summary>
        /// TreeView チェック状態
        /// </summary>
        [DataMember]
        public IEnumerable<SideBarChangedParameter> TreeSelectList { get; set; }

        /// <summary>
        /// DataGrid 検索CHECKステータス
        /// </summary>
        [DataMember]
        public DataGridParameters DataGridParameter { get; set; } = new DataGridParameters();

        public AppDataContainer()
        {
            // Yields 80 entries in receiver-major order: RecvNo 1 with ToolNo 1 to 8, then RecvNo
            // 2, and so on up to RecvNo 10 with ToolNo 8. ToArray keeps one fixed set of objects.
            TreeSelectList = Enumerable.Range(1, 10)
                                       .SelectMany(recv => Enumerable.Range(1, 8)
                                                                     .Select(tool => new SideBarChangedParameter { RecvNo = recv, ToolNo = tool, IsSelect = false }))
                                       .ToArray();
        }
    }

    [DataContract]
    public class DataGridParameters
    {
        /// <summary>
        /// Not marked as a DataMember, so this callback is left out of serialization.
        /// </summary>
        public Action<IPageGridInfo> RowSelected;
    }
}
