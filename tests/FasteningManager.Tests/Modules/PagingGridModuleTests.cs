/*
 * Tests the paging data grid view model as a region would build it, driving it only through the
 * shared event aggregator. Each test seeds rows into the test database and builds a grid of one
 * PageDataGridType with Grid. It then calls Tick, which publishes a tree selection followed by a
 * refresh; that refresh is what makes the grid query and fill DispList. The calibration and
 * torque-check service instances are handed both to the grid and to the screen or dialog under
 * test, so a change made through one side shows on the other. Assertions read DispList, the page
 * counters and the repositories.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FasteningManager.Core.Events;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Modules.Calibration.ViewModels;
using FasteningManager.Modules.PagingDataGrid.ViewModels;
using FasteningManager.Repositories;
using FasteningManager.Services;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// The paging grid as its region builds it, fed by the side bar's events, with the
    /// calibration screen and the torque-check dialog that drive it.
    /// </summary>
    [Collection(nameof(ModuleViewModels))]
    public class PagingGridModuleTests : ModuleTestBase
    {
        /// <summary>
        /// One aggregator per test instance. The grid, the screens and the test's own subscriptions
        /// must all use it, or published events would not reach the grid.
        /// </summary>
        private readonly EventAggregator events = new EventAggregator();
        private readonly CalibrationHistoryRepository calibRepo;
        private readonly TorqueCheckRepository torqueRepo;
        /// <summary>
        /// The same instance goes to the grid and to the calibration screen. Initialize runs once
        /// in the constructor, before any grid is built on it.
        /// </summary>
        private readonly CalibrationService calibration;
        private readonly TorqueCheckService torqueCheck;

        public PagingGridModuleTests()
        {
            // Every repository and service here uses the base class's Connection, so they all read
            // and write the same test database.
            calibRepo = new CalibrationHistoryRepository { ConnectionString = Connection };
            torqueRepo = new TorqueCheckRepository { ConnectionString = Connection };
            calibration = new CalibrationService(calibRepo, new TighteningRepository { ConnectionString = Connection }, Logger);
            calibration.Initialize();
            torqueCheck = new TorqueCheckService(torqueRepo, Logger);
        }

        /// <summary>The grid navigated into a region with "PageDataGridData=type".</summary>
        private PagingDataGridViewModel Grid(PageDataGridType type)
        {
            // Each call builds a new grid with its own AppDataContainer but the shared services,
            // events and dialogs.
            var grid = new PagingDataGridViewModel(new AppDataContainer(),
                new TtngHistoryService(new TighteningRepository { ConnectionString = Connection }, Logger),
                new ErrorHistoryService(new ErrorHistoryRepository { ConnectionString = Connection }, Logger),
                calibration, torqueCheck, events, Dialogs, Logger);
            // The grid type is passed only as a navigation parameter, in the query-string form
            // "PageDataGridData=Tightening", the way a region hands it over.
            grid.OnNavigatedTo(new NavigationContext(null, new NavigationParameters($"PageDataGridData={type}")));
            return grid;
        }

        /// <summary>What the side bar publishes on load with these RecvNo*10+ToolNo keys ticked.</summary>
        private void Tick(params int[] keys)
        {
            // Starts from a fresh container's tree list, so each call sends a complete selection
            // with every entry not named in keys unticked. For example, key 23 ticks receiver 2,
            // tool 3, and key 11 ticks receiver 1, tool 1.
            var status = new AppDataContainer().TreeSelectList.ToArray();
            foreach (var x in status) x.IsSelect = keys.Contains(x.RecvNo * 10 + x.ToolNo);
            // The selection is published before the refresh, so the refresh runs against the keys
            // just sent.
            Settle(() =>
            {
                events.GetEvent<SideBarTreeChangedEvent>().Publish(new SideBarTreeChangeStatus { ChangeStatus = status });
                events.GetEvent<PagingDataGridRefreshEvent>().Publish();
            });
        }

        /// <summary>
        /// The 201 rows alternate between tools 1 and 2 of receiver 1, one minute apart. With both
        /// tools ticked, the grid pages them 100 at a time: 201 rows give pages of 100, 100 and 1,
        /// so TotalPage is 3.
        /// </summary>
        [Fact]
        public void TighteningGrid_PagesNextLastPrevious_AndKeepsItsPageForAnOutOfRangeNumber()
        {
            var day = new DateTime(2024, 5, 1, 8, 0, 0);
            Add(Enumerable.Range(0, 201).Select(i => new T_TighteningHistory
                { RecvNo = 1, ToolNo = 1 + i % 2, RecvSerial = "SERIAL0001", ToolModel = "EYFMH1WC", DateTime = day.AddMinutes(i) }).ToArray());
            var grid = Grid(PageDataGridType.Tightening);
            // Local helper that reads the ids on the grid's current page.
            int[] Ids() => grid.DispList.Select(x => ((TtngDispInfo)x).Id).ToArray();

            Tick(11, 12);
            // The first refresh lands on page 1 of 3 with a full page.
            Assert.Equal((1, 3, 100), (grid.SelectPage.Value, grid.TotalPage.Value, grid.DispList.Count));
            var page1 = Ids();
            grid.Next.Execute();
            var page2 = Ids();
            Assert.Equal((2, 100), (grid.SelectPage.Value, page2.Length));
            // No id is on both pages, so Next moved to a new window of rows rather than reloading
            // page 1.
            Assert.Empty(page1.Intersect(page2));
            grid.Last.Execute();
            Assert.Equal((3, 1), (grid.SelectPage.Value, grid.DispList.Count));
            // On the last page Next can no longer execute.
            Assert.False(grid.Next.CanExecute());
            grid.Previous.Execute();
            Assert.Equal(2, grid.SelectPage.Value);

            // Page 9 of 3: the grid reloads page 2 and stays on it, so Next leads to page 3.
            grid.SelectPage.Value = 9;
            // Equal compares order as well, so page 2 came back with the same rows in the same
            // order.
            Assert.Equal(page2, Ids());
            grid.Next.Execute();
            Assert.Equal((3, 1), (grid.SelectPage.Value, grid.DispList.Count));
        }

        /// <summary>
        /// The two rows come from different tables. After the tool error is ticked and the grid
        /// reloads, only that row must show as ticked, not the controller error beside it.
        /// </summary>
        [Fact]
        public void ErrorGrid_KeepsTheTickOnTheToolErrorWhenAControllerErrorHasTheSameId()
        {
            var day = new DateTime(2024, 5, 1, 8, 0, 0);
            // Each table numbers its rows from 1; the controller error is the newer, so it comes first.
            Add(new T_LogToolErr { RecvNo = 1, ToolNo = 1, RecvSerial = "R2400001", EventCode = "E002", DateTime = day },
                new T_LogRecvErr { RecvNo = 1, RecvSerial = "R2400001", EventCode = "E001", DateTime = day.AddMinutes(1) });
            var grid = Grid(PageDataGridType.ErrorLog);
            Tick(11);
            // Set when the grid publishes PagingDataGridCheckChangedEvent for a changed tick. The
            // test waits on it so the tick is recorded before the next reload.
            var published = new System.Threading.ManualResetEventSlim();
            // keepSubscriberReferenceAlive is true so Prism holds the lambda strongly and does not
            // drop it as a weak reference.
            events.GetEvent<PagingDataGridCheckChangedEvent>().Subscribe(x => published.Set(), ThreadOption.PublisherThread, true, null);

            // The tool error is the row with a ToolNo; the controller error row has none.
            grid.DispList.Cast<ToolErrorInfo>().Single(x => !string.IsNullOrEmpty(x.ToolNo)).IsSelected.Value = true;
            // Fails the test if no check change is published within ten seconds.
            Assert.True(published.Wait(10_000));
            // Sends the same selection again, so the assertion below sees the ticks as they stand
            // after a reload.
            Tick(11);

            // (controller error, ticked) for the two rows, the controller error first.
            Assert.Equal(new[] { (true, false), (false, true) },
                grid.DispList.Cast<ToolErrorInfo>().Select(x => (string.IsNullOrEmpty(x.ToolNo), x.IsSelected.Value == true)));
        }

        /// <summary>
        /// Receiver 2, tool 3 has tightening history, and receiver 1, tool 1 is ticked with none.
        /// The grid stays empty until the screen's data command collects, and then shows one row,
        /// for the tool that has history.
        /// </summary>
        [Fact]
        public async Task CalibrationGetData_FillsTheGridWithTheToolsLastUsed()
        {
            Add(new T_TighteningHistory { RecvNo = 2, ToolNo = 3, RecvSerial = "R2400001", ToolModel = "EYFMH1WC", ToolIdentifier = "2405T001", DateTime = DateTime.Now });
            var grid = Grid(PageDataGridType.Calibrate);
            var screen = new ViewCalibrationHistoryViewModel(new AppDataContainer(), calibration, events, Dialogs, Logger);
            // Captures the payload the screen publishes on SnackBarMessageEvent.
            object snack = null;
            events.GetEvent<SnackBarMessageEvent>().Subscribe(x => snack = x, ThreadOption.PublisherThread, true, null);
            screen.OnNavigatedTo(new NavigationContext(null, null));
            Tick(11, 23);
            // Before collection the grid shows nothing, even for a ticked tool that has tightening
            // history.
            Assert.Empty(grid.DispList);

            await screen.DataCollectCommand.ExecuteAsync();

            // Receiver and tool come back as display text: the resource label followed by the
            // number. RecvInformation is expected as the first four characters of the serial.
            var row = (CalibrationHistoryModel)Assert.Single(grid.DispList);
            Assert.Equal((Resources.TreeNodeRecvNo + "2", Resources.TreeNodeToolNo + "3", "R240", "EYFMH1WC", "2405T001"),
                (row.RecvNo, row.ToolNo, row.RecvInformation, row.ToolProduct, row.Serial));
            // The count label is CalibrationLblCount formatted with three values, all 1 in this
            // case.
            Assert.Equal(string.Format(Resources.CalibrationLblCount, 1, 1, 1), screen.Count.Value);
            // The question appears as a dialog message, while the completion text goes to the
            // snack bar.
            Assert.Equal((Resources.CollectionQuestion, Resources.CollectionComplete), (Dialogs.Messages.Last(), snack));
        }

        /// <summary>
        /// UpdateLatest lets the calibration history pick up the new tightening row without the
        /// data command, so the grid has one row to edit.
        /// </summary>
        [Fact]
        public void CalibrationCellEdit_IsSavedForTheRow()
        {
            Add(new T_TighteningHistory { RecvNo = 2, ToolNo = 3, RecvSerial = "R2400001", DateTime = DateTime.Now });
            calibration.UpdateLatest();
            var grid = Grid(PageDataGridType.Calibrate);
            Tick(23);

            // A date cell and the memo cell edited in the grid's row.
            var row = (CalibrationHistoryModel)Assert.Single(grid.DispList);
            // Each setter writes through to the repository at once; the test reads the row back
            // with no save step in between.
            row.NextCariblate.Value = new DateTime(2025, 5, 1);
            row.Memo.Value = "checked";

            var saved = calibRepo.GetAll().Single(x => x.Id == row.Id);
            // The next calibration date is stored as year/month/day text. CalibrationDate stays
            // null because only the next-calibration cell was edited, and the memo lands in
            // MemoList.
            Assert.Equal((2, 3, null, "2025/05/01", "checked"), (saved.RecvNo, saved.ToolNo, saved.CalibrationDate, saved.NextCalibration, saved.MemoList));
        }

        /// <summary>
        /// The dialog is opened with receiver 2 as param0 and tool 3 as param1. That pair is what
        /// gets stored with the row that the input row creates.
        /// </summary>
        [Fact]
        public void TorqueCheckInputRow_IsSavedForTheOpenedTool_ThenEditable()
        {
            var grid = Grid(PageDataGridType.TorqueCheck);
            var dialog = new ViewTorqueCheckHistoryViewModel(events, torqueCheck, Dialogs, Logger);
            var parameters = new DialogParameters();
            parameters.Add("param0", 2);
            parameters.Add("param1", 3);
            dialog.OnDialogOpened(parameters);

            // The empty grid holds only the input row (no tick box); filling a cell stores it.
            var input = (TorqueCheckHistoryModel)Assert.Single(grid.DispList);
            // IsSelected is nullable; null rather than false is what marks the input row.
            Assert.Null(input.IsSelected.Value);
            // Filling a single cell is enough for a row to be stored.
            input.TorqueSetting.Value = "12.5";
            var saved = Assert.Single(torqueRepo.GetAll());
            Assert.Equal((2, 3, "12.5"), (saved.RecvNo, saved.ToolNo, saved.SetTorque));

            // The grid reloaded: the stored row, then a new input row. Editing the stored row updates it.
            Assert.Equal(new[] { saved.Id, 0 }, grid.DispList.Select(x => ((TorqueCheckHistoryModel)x).Id));
            ((TorqueCheckHistoryModel)grid.DispList[0]).TorqueCheck1.Value = "12.4";
            // Both values are read from the one stored row. Editing TorqueCheck1 leaves SetTorque
            // as it was and adds no second row. Before this edit, the grid lists the stored row's
            // Id followed by 0 for the new unsaved input row.
            Assert.Equal(("12.5", "12.4"), (torqueRepo.GetAll().Single().SetTorque, torqueRepo.GetAll().Single().TorqueCheck1));
            dialog.OnDialogClosed();
        }
    }
}
