/*
 * Reads and saves the MaintenanceInformation setting, records a run date and offers Vacuum and
 * size queries. GetScheduledDate returns a nullable date for a given current time.
 */
using System;
using FasteningManager.DataModels.DTOs;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// メンテナンスサービス
    /// </summary>
    public interface IMaintenanceService
    {
        void Initialize();
        MaintenanceInformation GetSetting();
        void SaveSetting(MaintenanceInformation setting);
        void SaveHistory(DateTime date);
        void Vacuum();
        int GetDiskSpace();
        int GetSize(string filePath);
        DateTime? GetScheduledDate(DateTime now);
        bool IsPassedSchedule(DateTime now);
    }
}
