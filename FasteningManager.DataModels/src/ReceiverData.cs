/*
 * Defines the data shapes for receivers and their tools. An allocation pairs a receiver id with
 * its details. An adaptor groups one receiver allocation with its tool allocations. Two list
 * classes carry what the management and live lists show, with column header resource keys and
 * converter names given in attributes.
 */
using System;
using System.Net;
using Prism.Mvvm;
using FasteningManager.DataModels.DTOs.Attributes;

namespace FasteningManager.DataModels.DTOs
{
    using FasteningManager.Resources.Properties;

    /// <summary>
    /// Ties a receiver id to its details, which start as an empty ReceiverDetail so Detail is not
    /// null after construction.
    /// </summary>
    public class ReceiverAllocation
    {
        public int RecvId { get; set; }
        public ReceiverDetail Detail { get; set; } = new ReceiverDetail();
    }

    public class ReceiverDetail
    {
        public string RecvName { get; set; }
        public string ModelName { get; set; }
        public string Serial { get; set; }
        /// <summary>
        /// Defaults to IPAddress.None rather than null, so a detail with no address set still holds
        /// an IPAddress value.
        /// </summary>
        public IPAddress IpAddr { get; set; } = IPAddress.None;
        public string UserId { get; set; }
        /// <summary>
        /// Left null until assigned, like the string properties here.
        /// </summary>
        public Uri Uri { get; set; }
    }

    /// <summary>
    /// Groups one receiver with its tool allocations; neither property has an initial value, so
    /// both are null until set.
    /// </summary>
    public class ReceiverToolAdaptor
    {
        public ReceiverAllocation Receiver { get; set; }

        public ToolAllocation[] Tools { get; set; }
    }

    /// <summary>
    /// Carries only the tool id of one allocation.
    /// </summary>
    public class ToolAllocation
    {
        public int ToolId { get; set; }
    }

    /// <summary>
    /// レシーバ管理リスト表示データ
    /// </summary>
    public class ReceiverMngListData : BindableBase
    {
        /// <summary>
        /// レシーバ管理番号
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColMngNo", ResourceType = typeof(Resources))]
        public string RecvNo { get; set; }

        /// <summary>
        /// レシーバ名称
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColMngName", ResourceType = typeof(Resources))]
        public string RecvName { get; set; }

        /// <summary>
        /// 対象機種
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColMngProduct", ResourceType = typeof(Resources))]
        public string ModelName { get; set; }

        /// <summary>
        /// シリアル番号
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColMngSerial", ResourceType = typeof(Resources))]
        [DisplayFormat(Converter = "SerialNoConverter")]
        public string Serial { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColMngIp", ResourceType = typeof(Resources))]
        [DisplayFormat(Converter = "IpNoneToEmptyConverter")]
        public IPAddress IP { get; set; }

        /// <summary>
        /// ログインID
        /// </summary>
        public string LoginId { get; set; }

        /// <summary>
        /// レシーバ情報URI
        /// </summary>
        public Uri Uri { get; set; }
    }

    /// <summary>
    /// レシーバ管理リスト表示データ
    /// </summary>
    public class ReceiverLiveListData : BindableBase
    {
        /// <summary>
        /// 対象機種
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColLiveProduct", ResourceType = typeof(Resources))]
        public string ModelName { get; set; }

        /// <summary>
        /// シリアル番号
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColLiveSerial", ResourceType = typeof(Resources))]
        [DisplayFormat(Converter = "SerialNoConverter")]
        public string Serial { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        [DisplayNameToHeader(Name = "RcvMngColLiveIp", ResourceType = typeof(Resources))]
        public IPAddress IP { get; set; }

        /// <summary>
        /// Unlike ModelName, Serial and IP, this has no DisplayNameToHeader attribute, just as
        /// LoginId and Uri have none.
        /// </summary>
        public string RecvName { get; set; }

        /// <summary>
        /// ログインID
        /// </summary>
        public string LoginId { get; set; }

        /// <summary>
        /// レシーバ情報URI
        /// </summary>
        public Uri Uri { get; set; }
    }
}
