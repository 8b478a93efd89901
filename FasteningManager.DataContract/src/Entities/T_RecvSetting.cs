using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Registered receiver with its connection details; RecvNo is the number the other tables use
    /// to refer to it.
    /// </summary>
    [Table("T_RecvSetting")]
    public class T_RecvSetting : T_EntityBase
    {

        /// <summary>
        /// レシーバー番号
        /// </summary>
        public int RecvNo { get; set; }

        /// <summary>
        /// あろまレシーバー型式
        /// </summary>
        public string RecvModel { get; set; }

        /// <summary>
        /// あろまレシーバー管理名
        /// </summary>
        public string RecvName { get; set; }

        /// <summary>
        /// あろまレシーバー製造番号
        /// </summary>
        public string RecvSerial { get; set; }

        /// <summary>
        /// IPアドレス
        /// </summary>
        public string IpAddr { get; set; }

        /// <summary>
        /// ユーザーID
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Password { get; set; }
    }
}
