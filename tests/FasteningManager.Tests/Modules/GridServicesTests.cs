using System;
using System.Linq;
using FasteningManager.Core;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Repositories;
using FasteningManager.Services;
using FasteningManager.Services.Interfaces;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    /// <summary>
    /// The paging grid (015) and the calibration screen (010) hold WPF types (column Visibility, the
    /// tab, the rows' XmlLanguage), so these go through the services and repositories they call.
    /// </summary>
    [Collection(nameof(ModuleViewModels))]
    public class GridServicesTests : ModuleTestBase
    {
        [Fact]
        public void TighteningPages_AsTheGridMovesThroughThem()
        {
            var day = new DateTime(2024, 5, 1, 8, 0, 0);
            using (var ctx = new DataBaseContext(Connection))
            {
                ctx.AddRange(Enumerable.Range(0, 201).Select(i => new T_TighteningHistory
                    { RecvNo = 1, ToolNo = 1 + i % 2, RecvSerial = "SERIAL0001", ToolModel = "EYFMH1WC", DateTime = day.AddMinutes(i) }));
                ctx.SaveChanges();
            }
            IPagingDataService<TtngDispInfo> service = new TtngHistoryService(new TighteningRepository { ConnectionString = Connection }, Logger);

            // What PageDataProxy sets for the tightening grid with receiver 1 tools 1 and 2 ticked.
            ((ITtngHistoryService)service).RawSqlFilter = "WHERE ((DateTime >= '0001-01-01 00:00:00') AND (DateTime <= '9999-12-31 23:59:59')) AND (RecvNo * 10) + ToolNo IN (11,12) ";
            service.LimitParPage = PageDataGridType.Tightening.GetItemsParPage();
            service.Change();
            Assert.Equal((201, 3), (service.FilterCount, service.TotalPage));

            service.Refresh(1);
            Assert.Equal(100, service.PageData.Count);
            var first = service.PageData[0].Id;
            service.Refresh(2);
            Assert.Equal(100, service.PageData.Count);
            Assert.DoesNotContain(service.PageData, x => x.Id == first);
            service.Refresh(service.TotalPage);
            Assert.Single(service.PageData);
        }

        [Fact]
        public void CalibrationCellEdit_IsStoredForTheRow()
        {
            var repo = new CalibrationHistoryRepository { ConnectionString = Connection };
            new CalibrationService(repo, new TighteningRepository { ConnectionString = Connection }, Logger).Initialize();
            var row = repo.GetAll().Single(x => x.RecvNo == 2 && x.ToolNo == 3);

            // What CalibrationService writes when a date or memo cell of a row changes.
            repo.UpdateById(row.Id, new DateTime(2024, 5, 1), new DateTime(2025, 5, 1), null, null, "checked");

            row = repo.GetAll().Single(x => x.Id == row.Id);
            Assert.Equal((new DateTime(2024, 5, 1), new DateTime(2025, 5, 1), (string)null, "checked"),
                (DateTime.Parse(row.CalibrationDate), DateTime.Parse(row.NextCalibration), row.LastUsedDate, row.MemoList));
        }
    }
}
