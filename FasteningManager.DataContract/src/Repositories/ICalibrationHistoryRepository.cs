/*
 * Adds two writes to paged and generic calibration history access: one driven by a set of
 * tightening ids, and one setting calibration dates and a memo on the row with the given id.
 */
using System;
using System.Collections.Generic;
using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    public interface ICalibrationHistoryRepository : IPagingRepository<T_CalibrationHistory>, IRepository<T_CalibrationHistory>
    {
        void UpdateLatest(IEnumerable<int> ttngIds);

        void UpdateById(int id, DateTime? latestCalibrate, DateTime? nextCariblate, DateTime? useStartDate, DateTime? latestRepair,string memo);
    }
}
