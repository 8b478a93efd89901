/*
 * Tests the working-history screens and their filter, display-setting, data-manipulate and wave
 * dialogs. The view models are built directly on the test database, and the dialog service is
 * replaced. Dialogs.SubDialogs maps a dialog name to a function that gets the parameters and
 * returns the result, so a test can run the real dialog view model inside it. A screen acts only
 * after a PagingDataGridResetEvent for its grid type, so one is published first in each test.
 * Tests that write ConfigService.Current put the old values back in finally blocks, since that
 * configuration is shared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FasteningManager.Core.Events;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Modules.WorkingHistory.ViewModels;
using FasteningManager.Repositories;
using FasteningManager.Resources.Config;
using FasteningManager.Services;
using FasteningManager.Services.Interfaces;
using FasteningManager.Tests.Receiver;
using Prism.Events;
using Prism.Services.Dialogs;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// The working-history screens over a migrated temporary database, with the services the
    /// program gives them. Paths that load PresentationCore or WinForms types are not taken: the
    /// save-file dialog before a CSV export, the filter dialog's date language.
    /// </summary>
    [Collection(nameof(ModuleViewModels))]
    public class WorkingHistoryModuleTests : ModuleTestBase
    {
        /// <summary>
        /// Fixed base time. Rows are spaced from it by whole minutes, which is what the CSV time
        /// column is checked against.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 5, 1, 8, 0, 0);
        private readonly EventAggregator events = new EventAggregator();

        /// <summary>
        /// Adds count tightenings for receiver 1, tool 1, numbered SeqNo 1 to count and one minute
        /// apart. The rows are returned so tests can read the Ids they receive when stored.
        /// </summary>
        private T_TighteningHistory[] AddTightenings(int count)
        {
            var rows = Enumerable.Range(0, count).Select(i => new T_TighteningHistory { RecvNo = 1, ToolNo = 1, RecvSerial = "R2400001", ToolModel = "EYFMH1WC", SeqNo = i + 1, DateTime = Day.AddMinutes(i) }).ToArray();
            Add(rows);
            return rows;
        }

        /// <summary>
        /// Either service can be left null when the test does not use it.
        /// </summary>
        private ViewTighteningHistoryViewModel TighteningScreen(IWaveDataService waves = null, IDataCollectService collect = null)
        {
            var vm = new ViewTighteningHistoryViewModel(new AppDataContainer(), events, waves, collect, Dialogs, Logger);
            vm.OnNavigatedTo(null);
            // The grid's first reset marks the screen as loaded (the buttons are refused before it).
            events.GetEvent<PagingDataGridResetEvent>().Publish(new PagingDataGridResetParameter { GridType = PageDataGridType.Tightening });
            return vm;
        }

        /// <summary>
        /// Runs what ViewDataManipulate does with the parameters its caller passed (type, command,
        /// checked ids, file, format): OnDialogOpened picks the action from its table and runs it
        /// through the WPF dispatcher, absent here, so the table is asked directly.
        /// </summary>
        private static void Manipulate(ViewDataManipulateViewModel vm, object[] p)
        {
            // SelectExecuteInfo is looked up by name at run time, so renaming it breaks this
            // helper only when a test runs. Deletes pass three values, so an empty path and the
            // default CsvFormat fill the last two arguments.
            var info = typeof(ViewDataManipulateViewModel).GetMethod("SelectExecuteInfo", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(vm, new[] { p[0], p[1], p[2], p.Length > 3 ? p[3] : string.Empty, p.Length > 4 ? p[4] : default(CsvFormat) });
            ((Action)info.GetType().GetProperty("ExceuteCommand").GetValue(info))();
        }

        /// <summary>
        /// The dialog answers OK with start and end as DateTime.ToString text. The screen is
        /// expected to offer the saved dates as text and to save the chosen ones in year/month/day
        /// form.
        /// </summary>
        [Fact]
        public void TighteningFilter_OffersTheSavedDates_AndSavesTheChosenOnes()
        {
            // Captured before the try, so finally can restore whatever the shared configuration
            // held.
            var saved = (ConfigService.Current["TighteningStart"], ConfigService.Current["TighteningEnd"]);
            try
            {
                ConfigService.Current["TighteningStart"] = "2024/04/01";
                // Answers the filter dialog with OK and a range, without creating any view.
                Dialogs.SubDialogs["ViewFilterSetting"] = p => Task.FromResult<IDialogResult>(new DialogResult(ButtonResult.OK,
                    new DialogParameters { { "Start", new DateTime(2024, 5, 1).ToString() }, { "End", new DateTime(2024, 5, 31).ToString() } }));
                var vm = TighteningScreen();

                vm.FilterSettingCommand.Execute();

                // The single parameter the screen passed to the dialog. Its end is expected to be
                // empty.
                var offered = (FilterSettingParam)Dialogs.Opened.Single().Parameters.Single();
                Assert.Equal(("2024/04/01", ""), (offered.Start, offered.End));
                Assert.Equal(("2024/05/01", "2024/05/31"), (ConfigService.Current["TighteningStart"], ConfigService.Current["TighteningEnd"]));
            }
            finally
            {
                ConfigService.Current["TighteningStart"] = saved.Item1;
                ConfigService.Current["TighteningEnd"] = saved.Item2;
            }
        }

        /// <summary>
        /// The filter view model itself runs inside the dialog function. A start after the end
        /// makes Apply show FilterValidConfirmNg without closing; a start inside the range then
        /// closes with OK.
        /// </summary>
        [Fact]
        public void TighteningFilterDialog_RefusesAStartAfterTheEnd_AndClosesWithAGoodRange()
        {
            var saved = (ConfigService.Current["TighteningStart"], ConfigService.Current["TighteningEnd"]);
            try
            {
                ConfigService.Current["TighteningStart"] = "2024/04/01";
                ConfigService.Current["TighteningEnd"] = "2024/04/30";
                (DateTime?, DateTime?) offered = default;
                IDialogResult refused = null, closed = null;
                Dialogs.SubDialogs["ViewFilterSetting"] = p =>
                {
                    // The filter dialog as the dialog service opens it, with the screen's dates as "param0".
                    var filter = new ViewFilterSettingViewModel(events, Dialogs, Logger);
                    filter.RequestClose += r => closed = r;
                    filter.OnDialogOpened(new DialogParameters { { "param0", p[0] } });
                    // The saved text dates arrive as DateTime values on the dialog's Start and
                    // End.
                    offered = (filter.Start.Value, filter.End.Value);
                    filter.Start.Value = new DateTime(2024, 5, 1);
                    filter.ApplyCommand.Execute();
                    // closed is still null if the first Apply did not close, so refused records
                    // that outcome.
                    refused = closed;
                    filter.Start.Value = new DateTime(2024, 4, 15);
                    filter.ApplyCommand.Execute();
                    filter.OnDialogClosed();
                    return Task.FromResult(closed);
                };

                TighteningScreen().FilterSettingCommand.Execute();

                Assert.Equal((new DateTime(2024, 4, 1), new DateTime(2024, 4, 30)), offered);
                Assert.Null(refused);
                // Exactly one message, the refusal; the good range closes without any message.
                Assert.Equal(new[] { Resources.FilterValidConfirmNg }, Dialogs.Messages);
                Assert.Equal(ButtonResult.OK, closed.Result);
                // Only the start changed, and the end is saved back unchanged.
                Assert.Equal(("2024/04/15", "2024/04/30"), (ConfigService.Current["TighteningStart"], ConfigService.Current["TighteningEnd"]));
            }
            finally
            {
                ConfigService.Current["TighteningStart"] = saved.Item1;
                ConfigService.Current["TighteningEnd"] = saved.Item2;
            }
        }

        /// <summary>
        /// The first delete removes only the checked middle row. Select-all then deletes everything
        /// under the grid's filter. Each delete asks and then confirms, giving four messages in
        /// order.
        /// </summary>
        [Fact]
        public void TighteningDelete_GoesThroughTheDataDialog_ForTheCheckedRowsThenForAll()
        {
            var rows = AddTightenings(3);
            var history = new TtngHistoryService(new TighteningRepository { ConnectionString = Connection }, Logger);
            Dialogs.SubDialogs["ViewDataManipulate"] = p =>
            {
                // A new manipulate view model is built for each opening, on the same history
                // service. Its error service is null because only tightenings are deleted here.
                Manipulate(new ViewDataManipulateViewModel(events, history, null, Dialogs, Logger), p);
                return Task.FromResult<IDialogResult>(new DialogResult(ButtonResult.OK));
            };
            var vm = TighteningScreen();

            // Published as the grid would publish a tick; the screen uses these ids for the next
            // command.
            events.GetEvent<PagingDataGridCheckChangedEvent>().Publish(new[] { new PageGridCheckedInfo { Id = rows[1].Id } });
            vm.DataDeleteCommand.Execute();
            using (var ctx = new DataBaseContext(Connection))
            {
                // Ordered so the comparison does not depend on the order the database returns
                // rows.
                Assert.Equal(new[] { rows[0].Id, rows[2].Id }, ctx.T_TighteningHistories.Select(x => x.Id).OrderBy(x => x));
            }

            // Select-all passes no ids: the grid's current filter (here none) is deleted.
            vm.IsAllChecked.Value = true;
            vm.DataDeleteCommand.Execute();
            using (var ctx = new DataBaseContext(Connection))
            {
                Assert.Empty(ctx.T_TighteningHistories);
            }
            Assert.Equal(new[] { Resources.DeleteQuestion, Resources.DeleteComplete, Resources.DeleteQuestion, Resources.DeleteComplete }, Dialogs.Messages);
        }

        /// <summary>
        /// Calls the manipulate view model twice: once with one checked id, and once with null,
        /// meaning every row that the history's RecvTools selection covers. Both files go to a new
        /// temporary directory, and a wildcard matches the tail of their names.
        /// </summary>
        [Fact]
        public void TighteningCsv_GoesThroughTheDataDialog_ForTheCheckedRowsThenForAll()
        {
            var rows = AddTightenings(3);
            // RecvTools is the side tree's selection (receiver 1, tool 1) as the grid hands it over.
            var history = new TtngHistoryService(new TighteningRepository { ConnectionString = Connection }, Logger) { RecvTools = new[] { 11 } };
            var vm = new ViewDataManipulateViewModel(events, history, null, Dialogs, Logger);
            var dir = Directory.CreateTempSubdirectory().FullName;
            // Resources.Culture is global, so it is set to Japanese for known header text and
            // restored in finally.
            var culture = Resources.Culture;
            try
            {
                Resources.Culture = CultureInfo.GetCultureInfo("ja");

                // What the screen passes after its save-file dialog (WinForms, not run here): the
                // checked rows, or null under select-all.
                Manipulate(vm, new object[] { PageDataGridType.Tightening, PageDataGridCommand.Output,
                    new List<PageGridCheckedInfo> { new PageGridCheckedInfo { Id = rows[1].Id } }, Path.Combine(dir, "ids.csv"), CsvFormat.PerioudAndComma });
                Manipulate(vm, new object[] { PageDataGridType.Tightening, PageDataGridCommand.Output, null, Path.Combine(dir, "all.csv"), CsvFormat.PerioudAndComma });

                string[] Lines(string name) => File.ReadAllLines(Directory.GetFiles(dir, name + "_20240501_001_*.csv").Single());
                // Column 13 is the time; the rows come newest first.
                Assert.Equal(new[] { "08:01:00" }, Lines("ids").Skip(1).Select(x => x.Split(',')[13]));
                Assert.Equal(new[] { "08:02:00", "08:01:00", "08:00:00" }, Lines("all").Skip(1).Select(x => x.Split(',')[13]));
                var header = Lines("all")[0].Split(',');
                // The header has 48 columns. Its first column and columns 17–18 are compared with
                // the Japanese resource text.
                Assert.Equal((48, "レシーバー名称"), (header.Length, header[0]));
                Assert.Equal(new[] { "締付設定トルク[N.m]", "上限トルク[N.m]" }, header.Skip(17).Take(2));
            }
            finally
            {
                Resources.Culture = culture;
            }
        }

        /// <summary>
        /// Unticking ToolModel and applying saves that column's name to TighteningItem. With one
        /// column unticked, the saved value is that name alone.
        /// </summary>
        [Fact]
        public void DisplaySetting_SavesTheUntickedColumn()
        {
            var saved = ConfigService.Current["TighteningItem"];
            try
            {
                var vm = new ViewDisplaySettingViewModel(events, Dialogs, Logger);
                IDialogResult closed = null;
                vm.RequestClose += r => closed = r;
                vm.OnDialogOpened(new DialogParameters());

                vm.ColumnSelectList.Single(x => x.ColumnName == nameof(TtngDispInfo.ToolModel)).IsShow.Value = false;
                vm.ApplyCommand.Execute();
                vm.OnDialogClosed();

                Assert.Equal(ButtonResult.OK, closed.Result);
                Assert.Equal(nameof(TtngDispInfo.ToolModel), ConfigService.Current["TighteningItem"]);
            }
            finally
            {
                ConfigService.Current["TighteningItem"] = saved;
            }
        }

        /// <summary>
        /// One controller error and one tool error. The filter returns only a start, and the null
        /// end is saved as empty text. Deleting the checked tool error leaves the controller error
        /// in place.
        /// </summary>
        [Fact]
        public void ErrorHistory_SavesTheFilterDates_AndDeletesACheckedToolError()
        {
            var recvError = new T_LogRecvErr { RecvNo = 1, RecvSerial = "R2400001", EventCode = "E001", DateTime = Day };
            var toolError = new T_LogToolErr { RecvNo = 1, ToolNo = 2, RecvSerial = "R2400001", EventCode = "E002", DateTime = Day.AddMinutes(1) };
            Add(recvError, toolError);
            var errors = new ErrorHistoryService(new ErrorHistoryRepository { ConnectionString = Connection }, Logger);
            Dialogs.SubDialogs["ViewFilterSetting"] = p => Task.FromResult<IDialogResult>(new DialogResult(ButtonResult.OK,
                new DialogParameters { { "Start", new DateTime(2024, 5, 1).ToString() }, { "End", null } }));
            Dialogs.SubDialogs["ViewDataManipulate"] = p =>
            {
                Manipulate(new ViewDataManipulateViewModel(events, null, errors, Dialogs, Logger), p);
                return Task.FromResult<IDialogResult>(new DialogResult(ButtonResult.OK));
            };
            // The screen's second dependency is null here. The delete runs through the manipulate
            // view model, which is built with the ErrorHistoryService.
            var vm = new ViewErrorHistoryViewModel(events, null, Dialogs, Logger);
            vm.OnNavigatedTo(null);
            events.GetEvent<PagingDataGridResetEvent>().Publish(new PagingDataGridResetParameter { GridType = PageDataGridType.ErrorLog });
            // Saved after the screen is built and restored before the delete part below.
            var saved = (ConfigService.Current["ErrorStart"], ConfigService.Current["ErrorEnd"]);
            try
            {
                vm.FilterSettingCommand.Execute();

                Assert.Equal(("2024/05/01", ""), (ConfigService.Current["ErrorStart"], ConfigService.Current["ErrorEnd"]));
            }
            finally
            {
                ConfigService.Current["ErrorStart"] = saved.Item1;
                ConfigService.Current["ErrorEnd"] = saved.Item2;
            }

            // A checked grid row of a tool error carries its tool number.
            events.GetEvent<PagingDataGridCheckChangedEvent>().Publish(new[] { new PageGridCheckedInfo { Id = toolError.Id, RecvNo = "1", ToolNo = "2" } });
            // Only the tool-error table loses its row. The controller error stays and is
            // identified by its event code.
            vm.DataDeleteCommand.Execute();

            using (var ctx = new DataBaseContext(Connection))
            {
                Assert.Empty(ctx.T_LogToolErrs);
                Assert.Equal("E001", ctx.T_LogRecvErrs.Single().EventCode);
            }
            Assert.Equal(Resources.DeleteComplete, Dialogs.Messages.Last());
        }

        /// <summary>
        /// Only the first row has a stored wave. Selecting the second row opens nothing; selecting
        /// the first opens ViewWaveData with the row as param0.
        /// </summary>
        [Fact]
        public void WaveData_OpensForARowWithAWave_AndNotForOneWithout()
        {
            var rows = AddTightenings(2);
            var waveRepo = new WaveDataRepository { ConnectionString = Connection };
            var wave = new List<WaveData> { new WaveData { WorkTime = 600, TtngAngle = 90, TtngTrq = 20, TotalImpact = 1 }, new WaveData { WorkTime = 1200, TtngAngle = 180, TtngTrq = 40, TotalImpact = 2 } };
            // Data holds the wave as compressed by the repository, and DataNum its point count, 2
            // here.
            Add(new T_WaveData { T_TighteningHistoryId = rows[0].Id, DataNum = wave.Count, Data = waveRepo.Compress(wave) });
            var waves = new WaveDataService(waveRepo, Logger);
            var container = new AppDataContainer();
            ViewWaveDataViewModel opened = null;
            Dialogs.SubDialogs["ViewWaveData"] = p =>
            {
                // The wave dialog as the dialog service opens it, with the row as "param0".
                opened = new ViewWaveDataViewModel(events, waves, null, Dialogs, Logger);
                opened.OnDialogOpened(new DialogParameters { { "param0", p[0] } });
                opened.OnDialogClosed();
                return Task.FromResult<IDialogResult>(new DialogResult(ButtonResult.OK));
            };
            var vm = new ViewTighteningHistoryViewModel(container, events, waves, null, Dialogs, Logger);
            vm.OnNavigatedTo(null);
            events.GetEvent<PagingDataGridResetEvent>().Publish(new PagingDataGridResetParameter { GridType = PageDataGridType.Tightening });

            // RowSelected on the container's grid parameter is how a row click reaches the screen.
            container.DataGridParameter.RowSelected(new TtngDispInfo { Id = rows[1].Id, NoLoadAng = 360, ResultTrq = 40, ShutoffTrq = 50 });
            Assert.Empty(Dialogs.Opened);

            container.DataGridParameter.RowSelected(new TtngDispInfo { Id = rows[0].Id, OkNok = "OK", NoLoadAng = 360, ResultTrq = 40, ShutoffTrq = 50 });
            Assert.Equal("ViewWaveData", Dialogs.Opened.Single().Name);
            // Both stored points come back, with ImpCount 1 and 2.
            Assert.Equal(new[] { 1, 2 }, opened.Waves.Select(x => x.ImpCount));
            // The test expects 0.8 for a row with result torque 40 and shut-off torque 50.
            Assert.Equal(("OK", 0.8), (opened.OkNok.Value, opened.GoalTorque.Value));
        }
    }

    /// <summary>
    /// The tightening screen's data button against the stand-in receiver (tool 1: Nos 1-5, tool 2:
    /// Nos 1-2), with the collection dialog's view model doing the collecting.
    /// </summary>
    [Collection(nameof(ReceiverScreens))]
    public class ManualCollectionTests : ModuleTestBase
    {
        /// <summary>
        /// Registers the fixture's receiver in slot 1 through ProgramServices. The dialog function
        /// sets Format and Maximum as OnDialogOpened would, then awaits the private
        /// StartDataCollect. The completion message is read when the grid refresh event fires after
        /// collecting.
        /// </summary>
        [Fact]
        public async Task DataButton_CollectsFromTheReceiver_AndShowsTheResult()
        {
            // using var disposes ProgramServices at the end of the test.
            using var p = new ProgramServices();
            Assert.True(await p.RecvSetting.RegisterLocalReceiver(1, new ReceiverDetail { IpAddr = IPAddress.Loopback, UserId = "admin" }, "Receiver.pass1"));
            var events = new EventAggregator();
            Dialogs.SubDialogs["ViewDataCollect"] = async prm =>
            {
                // OnDialogOpened sets the progress text and posts StartDataCollect through the WPF
                // dispatcher (absent here), so both are done as it does them.
                var collect = new ViewDataCollectViewModel(events, p.DataCollect, Dialogs, Logger);
                collect.Format.Value = Resources.CollectionProgressTools;
                // Maximum is what GetMaximum returns for the kinds the screen passed as prm[0].
                collect.Maximum.Value = p.DataCollect.GetMaximum((List<DataCollectKind>)prm[0]);
                IDialogResult closed = null;
                collect.RequestClose += r => closed = r;
                await (Task)typeof(ViewDataCollectViewModel).GetMethod("StartDataCollect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(collect, new[] { prm[0] });
                return closed;
            };
            // Lets the test await the refresh; TrySetResult ignores any later refresh.
            var shown = new TaskCompletionSource<string>();
            var vm = new ViewTighteningHistoryViewModel(new AppDataContainer(), events, null, p.DataCollect, Dialogs, Logger);
            vm.OnNavigatedTo(null);
            events.GetEvent<PagingDataGridResetEvent>().Publish(new PagingDataGridResetParameter { GridType = PageDataGridType.Tightening });
            events.GetEvent<PagingDataGridRefreshEvent>().Subscribe(() => shown.TrySetResult(Dialogs.Messages.Last()), Prism.Events.ThreadOption.PublisherThread, true);

            vm.DataCollectCommand.Execute();

            // Collecting from the receiver is bounded to sixty seconds. The captured text is the
            // last dialog message at the moment of the refresh.
            Assert.Equal(Resources.CollectionComplete, await shown.Task.WaitAsync(TimeSpan.FromSeconds(60)));
            // The screen asked for tightening history alone.
            Assert.Equal(new[] { DataCollectKind.TighteningHistory }, (List<DataCollectKind>)Dialogs.Opened.Single().Parameters.Single());
            using var db = p.Db();
            // Row counts per tool, in tool order: five for tool 1 and two for tool 2.
            Assert.Equal(new[] { 5, 2 }, db.T_TighteningHistories.GroupBy(x => x.ToolNo).OrderBy(x => x.Key).Select(x => x.Count()).ToArray());
        }
    }
}
