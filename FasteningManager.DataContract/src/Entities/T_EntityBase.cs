/*
 * Gives each derived entity an integer Id, marked as its primary key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace FasteningManager.DataContract.Entities
{
    public class T_EntityBase
    {
        [Key]
        public int Id { get; set; }
    }

}
