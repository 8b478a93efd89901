using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Application setting rows.
    /// </summary>
    public interface IAppSettingRepository : IRepository<T_AppSetting>
    {
    }
}
