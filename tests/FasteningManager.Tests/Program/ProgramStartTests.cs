/*
 * Fills a Unity container the way the program does at start, then checks what that container
 * produces. The tests check four things: each service, repository and listed view model resolves;
 * a navigation event becomes one region request per segment; a bad or out-of-range collection
 * setting gives a five-minute timer; and the password-change dialog stores a new hash only for a
 * correct current password with a matching repeat. The constructor runs before every test, so each
 * test gets a migrated database, a fresh container and an empty recording region manager. Tests
 * that change ConfigService.Current put the old value back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FasteningManager.Core.Cryptography;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;
using FasteningManager.Modules.Calibration.ViewModels;
using FasteningManager.Modules.DeviceSetting.ViewModels;
using FasteningManager.Modules.Home.ViewModels;
using FasteningManager.Modules.Option.ViewModels;
using FasteningManager.Modules.SideBar.ViewModels;
using FasteningManager.Modules.WorkingHistory.ViewModels;
using FasteningManager.Repositories;
using FasteningManager.Resources.Config;
using FasteningManager.Services;
using FasteningManager.Services.Interfaces;
using FasteningManager.ViewModels;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Prism.Unity;
using Xunit;

namespace FasteningManager.Tests.Program
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// The program's start with the container filled as App fills it. These tests write the
    /// test host's copy of App.config, so they run alone.
    /// </summary>
    [CollectionDefinition(nameof(ProgramStartTests), DisableParallelization = true)]
    public class ProgramStartTestsCollection { }

    /// <summary>
    /// Joining this named collection is what applies DisableParallelization from the definition
    /// above, so no other test class runs while these write App.config.
    /// </summary>
    [Collection(nameof(ProgramStartTests))]
    public class ProgramStartTests
    {
        /// <summary>Records the navigations asked of it (the WPF region manager can't run here).</summary>
        private class RecordingRegionManager : IRegionManager
        {
            /// <summary>
            /// Requests are kept in call order, with their parameters exactly as passed; an
            /// overload given no parameters records null, which the navigation test checks.
            /// </summary>
            public readonly List<(string Region, string View, NavigationParameters Parameters)> Calls = new();
            /// <summary>
            /// Regions is null, so only requests made through RequestNavigate can be seen on this
            /// object.
            /// </summary>
            public IRegionCollection Regions => null;
            /// <summary>
            /// Returns the same instance, so a scoped manager created from it records into the same
            /// Calls list.
            /// </summary>
            public IRegionManager CreateRegionManager() => this;
            /// <summary>
            /// Every shorter overload forwards to the four-argument one with nulls, so every
            /// request reaches Calls; the callback is never invoked.
            /// </summary>
            public void RequestNavigate(string regionName, string source) => RequestNavigate(regionName, source, null, null);
            public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback) => RequestNavigate(regionName, source, navigationCallback, null);
            public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters) => RequestNavigate(regionName, source, null, navigationParameters);
            public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
                => Calls.Add((regionName, source, navigationParameters));
        }

        /// <summary>Answers every question with OK and records the messages shown.</summary>
        private readonly RecordingRegionManager regionManager = new();
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own container as
        /// well as its own region manager.
        /// </summary>
        private readonly UnityContainerExtension container = new();

        public ProgramStartTests()
        {
            // As App starts: the database beside the program, what the Prism application registers
            // itself, then the program's own registrations.
            AppRegistration.MigrateDatabase();
            // Registering the container under both of its interfaces lets types that ask for the
            // container be built from it.
            container.RegisterInstance(typeof(IContainerExtension), container);
            container.RegisterInstance(typeof(IContainerProvider), container);
            // One EventAggregator instance serves the whole container, so a view model's
            // subscriptions and the test's Publish calls use the same events.
            container.RegisterInstance(typeof(IEventAggregator), new EventAggregator());
            // The view models' navigation requests arrive at the recording manager, whose Calls
            // the navigation test reads.
            container.RegisterInstance(typeof(IRegionManager), regionManager);
            AppRegistration.RegisterTypes(container);
        }

        /// <summary>
        /// The interfaces are found by reflection: exported, non-generic, and named "...Service" in
        /// the services' interface assembly or "...Repository" in the repository contract assembly,
        /// so a new interface is covered without changing the test.
        /// </summary>
        [Fact]
        public void Container_ResolvesEveryServiceRepositoryAndViewModel()
        {
            // GraphDataService has WPF types in its members' signatures, which the container reads.
            var interfaces = typeof(IAppSettingService).Assembly.GetExportedTypes()
                .Where(t => t.IsInterface && t.Name.EndsWith("Service") && !t.IsGenericType && t != typeof(IGraphDataService))
                .Concat(typeof(IAppSettingRepository).Assembly.GetExportedTypes()
                    .Where(t => t.IsInterface && t.Name.EndsWith("Repository") && !t.IsGenericType));
            // The view models of the modules whose construction touches no WPF type (the analyze
            // screens, calibration history, graph, paging grid, display and filter settings and the
            // working-history home do).
            var viewModels = new[]
            {
                typeof(MainWindowViewModel), typeof(PasswordChangeViewModel),
                typeof(ViewTorqueCheckHistoryViewModel),
                typeof(ViewDeviceSettingHomeViewModel),
                typeof(ViewHomeViewModel),
                typeof(ViewMaintenanceViewModel),
                typeof(ViewMaintSettingViewModel),
                typeof(ViewReceiverEditViewModel),
                typeof(ViewReceiverManagerViewModel),
                typeof(ViewSystemSettingViewModel),
                typeof(ViewVersionViewModel),
                typeof(TreeSideBarViewModel),
                typeof(ViewDataCollectViewModel),
                typeof(ViewDataManipulateViewModel),
                typeof(ViewErrorHistoryViewModel),
                typeof(ViewSelectCsvFormatViewModel),
                typeof(ViewTighteningHistoryViewModel),
                typeof(ViewWaveDataViewModel),
                typeof(ViewWorkingMonitorViewModel),
            };

            // Failures are collected instead of asserted one at a time, so one run lists every
            // type that does not resolve.
            var failures = new List<string>();
            // ILogger, AppInfoContainer and AppDataContainer are added by hand because neither
            // name filter above matches them.
            foreach (var type in interfaces.Concat(new[] { typeof(ILogger), typeof(AppInfoContainer), typeof(AppDataContainer) }).Concat(viewModels))
            {
                try
                {
                    Assert.IsAssignableFrom(type, container.Resolve(type));
                }
                catch (Exception ex)
                {
                    // GetBaseException takes the innermost exception, so the line shows the root
                    // error rather than an outer resolution wrapper.
                    failures.Add($"{type.Name}: {ex.GetBaseException().Message}");
                }
            }

            Assert.True(failures.Count == 0, string.Join("\n", failures));
            // Two resolutions must return the same object, so IDataCollectService has one instance
            // per container.
            Assert.Same(container.Resolve(typeof(IDataCollectService)), container.Resolve(typeof(IDataCollectService)));
        }

        [Fact]
        public void Navigation_EachSegmentGoesToItsRegion_OnlyAQueryGivesParameters()
        {
            var eventAggregator = (IEventAggregator)container.Resolve(typeof(IEventAggregator));
            // The view model is resolved only so that it subscribes to NavigateViewEvent; the test
            // does not keep the returned instance.
            container.Resolve(typeof(MainWindowViewModel));

            // The path splits at '/' into two segments, and each segment splits at ':' into region
            // and view. The first segment's query after '?' gives id=3 and name=a. The second
            // segment has no '?' and so gets null parameters, as the asserts below expect.
            eventAggregator.GetEvent<NavigateViewEvent>().Publish("MainRegion:Home?id=3&name=a/SubRegion:Detail");

            Assert.Equal(new[] { ("MainRegion", "Home"), ("SubRegion", "Detail") }, regionManager.Calls.Select(x => (x.Region, x.View)));
            Assert.Equal("3", regionManager.Calls[0].Parameters["id"]);
            Assert.Equal("a", regionManager.Calls[0].Parameters["name"]);
            Assert.Null(regionManager.Calls[1].Parameters);
        }

        /// <summary>
        /// "five" is not a number, and "1441" is a number outside the accepted range; both cases
        /// must end with the same default interval.
        /// </summary>
        [Theory]
        [InlineData("five")]
        [InlineData("1441")]
        public void TimedCollection_BadOrOutOfRangeSetting_FallsBackToFiveMinutes(string setting)
        {
            // ConfigService.Current is the shared program configuration, so the value is saved
            // here and restored in finally.
            var original = ConfigService.Current["DataCollect"];
            var viewModel = container.Resolve(typeof(MainWindowViewModel));
            // No public member exposes the timer, so it is read from the non-public instance field
            // DataCollectTimer.
            var timerField = typeof(MainWindowViewModel).GetField("DataCollectTimer", BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                // The setting is changed after the view model is built and before BeginTimerEvent
                // is published, the point at which the test expects the interval to be read.
                ConfigService.Current["DataCollect"] = setting;

                ((IEventAggregator)container.Resolve(typeof(IEventAggregator))).GetEvent<BeginTimerEvent>().Publish();

                // 5 * 60 * 1000 = 300000 ms, which is five minutes.
                Assert.Equal(5 * 60 * 1000, ((System.Timers.Timer)timerField.GetValue(viewModel)).Interval);
            }
            finally
            {
                ((System.Timers.Timer)timerField.GetValue(viewModel))?.Dispose();
                ConfigService.Current["DataCollect"] = original;
            }
        }

        [Fact]
        public void PasswordChange_RefusesWrongCurrentAndMismatchedRepeat_StoresSaltedHashOfAGoodOne()
        {
            // A GUID-named file in the temp folder gives this test its own database, apart from
            // the program's file and from other runs.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite");
            var original = ConfigService.Current["LoginPassword"];
            try
            {
                using (var ctx = new DataBaseContext("Data Source=" + file))
                {
                    // Migrate creates the schema before any repository opens the file.
                    ctx.Database.Migrate();
                }
                var logger = new Logger();
                var appSetting = new AppSettingService(new AppSettingRepository { ConnectionString = "Data Source=" + file }, logger);
                // Initialize runs before FasteningSalt is read; the stored hashes below all use
                // this salt.
                appSetting.Initialize();
                var salt = appSetting.FasteningSalt;
                // The stored login password is the Base64 form of the salted SHA-256 hash, so
                // seeding it with the hash of "Current#1" makes that the current password.
                ConfigService.Current["LoginPassword"] = Convert.ToBase64String(HashSHA256.GetHash("Current#1", salt));

                var dialogs = new ModuleScreens.ScriptedDialogService();
                var viewModel = new PasswordChangeViewModel(new EventAggregator(), appSetting, dialogs, logger);
                IDialogResult closed = null;
                // Capturing RequestClose shows whether the dialog asked to close, and with which
                // result.
                viewModel.RequestClose += x => closed = x;
                // OnDialogOpened is called first, as the dialog service does before the dialog is
                // used.
                viewModel.OnDialogOpened(new DialogParameters());

                // Fills the three fields and then runs ChangeCommand, as the dialog does when the
                // operator confirms.
                void Change(string old, string password, string verify)
                {
                    viewModel.OldPassword.Value = old;
                    viewModel.NewPassword.Value = password;
                    viewModel.VerifyPassword.Value = verify;
                    viewModel.ChangeCommand.Execute();
                }

                // A wrong current password is refused with PassChgDlgAuthNg. Next, the right
                // current password with a repeat that does not match is refused with
                // PassChgValidConfirmNg. Neither attempt changes the stored hash or closes the
                // dialog.
                Change("Wrong#11", "NewPass#1", "NewPass#1");
                Change("Current#1", "NewPass#1", "NewPass#2");
                Assert.Equal(new[] { Resources.PassChgDlgAuthNg, Resources.PassChgValidConfirmNg }, dialogs.Messages);
                Assert.Equal(Convert.ToBase64String(HashSHA256.GetHash("Current#1", salt)), ConfigService.Current["LoginPassword"]);
                Assert.Null(closed);

                // With the right current password and a matching repeat, the stored value becomes
                // the hash of the new password with the same salt, and the dialog closes with OK.
                Change("Current#1", "NewPass#1", "NewPass#1");
                Assert.Equal(Convert.ToBase64String(HashSHA256.GetHash("NewPass#1", salt)), ConfigService.Current["LoginPassword"]);
                Assert.Equal(ButtonResult.OK, closed.Result);
                viewModel.OnDialogClosed();
            }
            finally
            {
                ConfigService.Current["LoginPassword"] = original;
                // Pooled SQLite connections can keep the file open; clearing the pools lets
                // File.Delete remove it.
                SqliteConnection.ClearAllPools();
                File.Delete(file);
            }
        }
    }
}
