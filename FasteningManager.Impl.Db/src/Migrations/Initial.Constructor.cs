/*
 * Gives the partial Initial migration class an empty public parameterless constructor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace FasteningManager.Impl.Db.Migrations
{
    public partial class Initial : Migration
    {
        /// <summary>
        /// The body is empty, so only the base Migration constructor runs.
        /// </summary>
        public Initial()
        {
        }
    }
}
