using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Key-value style settings row where Identifier selects the row and ColA to ColD hold its
    /// values as plain strings, so each caller decides what each column means and how to parse it.
    /// </summary>
    [Table("T_AppSetting")]
    public class T_AppSetting : T_EntityBase
    {
        /// <summary>
        /// 識別子
        /// </summary>
        public string Identifier { get; set; }
        /// <summary>
        /// カラムA
        /// </summary>
        public string ColA { get; set; }
        /// <summary>
        /// カラムB
        /// </summary>
        public string ColB { get; set; }
        /// <summary>
        /// カラムC
        /// </summary>
        public string ColC { get; set; }
        /// <summary>
        /// カラムD
        /// </summary>
        public string ColD { get; set; }
    }
}
