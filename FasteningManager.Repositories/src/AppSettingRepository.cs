using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;

namespace FasteningManager.Repositories
{
    /// <summary>
    /// 設定値システムの基本リポジトリです
    /// </summary>
    public class AppSettingRepository : DatabaseRepositoryBase<T_AppSetting>, IAppSettingRepository
    {
        /// <summary>
        /// コンストラクタです
        /// </summary>
        public AppSettingRepository() : base()
        {
        }
    }
}
