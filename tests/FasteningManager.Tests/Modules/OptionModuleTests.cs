/*
 * Drives three option dialogs against the temporary database. The system setting dialog must store
 * Japanese and ft-lb in the config, switch the language and torque unit services, close with OK
 * and raise RefreshLatestGraphEvent; the process-wide settings are put back afterwards. The
 * maintenance dialog must save a monthly schedule with its CSV format and show the completion
 * message. The version screen must show the version it was given and list the licences sorted by
 * module, including SQLite under a public-domain licence.
 */
using System.Linq;
using FasteningManager.Core.Events;
using FasteningManager.Core;
using FasteningManager.Core.Misc;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Modules.Option.ViewModels;
using FasteningManager.Repositories;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.Lang;
using FasteningManager.Services;
using Prism.Events;
using Prism.Services.Dialogs;
using Xunit;

namespace FasteningManager.Tests.ModuleScreens
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    [Collection(nameof(ModuleViewModels))]
    public class OptionModuleTests : ModuleTestBase
    {
        [Fact]
        public void SystemSetting_AppliesLanguageAndTorqueUnit()
        {
            // The config values and the resource culture are shared by the whole process, so they
            // are kept here for the finally block to restore.
            var (language, unit, culture) = (ConfigService.Current["Language"], ConfigService.Current["TorqueUnit"], Resources.Culture);
            try
            {
                var events = new EventAggregator();
                var refreshed = false;
                // The handler runs on the publishing thread, so the flag is already set by the
                // time Execute returns.
                events.GetEvent<RefreshLatestGraphEvent>().Subscribe(() => refreshed = true, ThreadOption.PublisherThread, true);
                var vm = new ViewSystemSettingViewModel(events, Dialogs, Logger);
                IDialogResult closed = null;
                vm.RequestClose += r => closed = r;

                // Opening loads the current settings; the next assertion expects the config to
                // start at N.m.
                vm.OnDialogOpened(new DialogParameters());
                Assert.Equal(TorqueUnitType.Nm, vm.TorqueUnit.Value);
                vm.Language.Value = LanguageType.Japanese;
                vm.TorqueUnit.Value = TorqueUnitType.FtLbs;
                // Apply is what closes the dialog and publishes the refresh checked below.
                vm.ApplyCommand.Execute();
                vm.OnDialogClosed();

                Assert.Equal(ButtonResult.OK, closed.Result);
                Assert.True(refreshed);
                Assert.Equal(("ja", "FtLbs"), (ConfigService.Current["Language"], ConfigService.Current["TorqueUnit"]));
                // The conversion below reads this current unit, so with ft-lb chosen, 1.356 N.m
                // converts to 1.0.
                Assert.Equal(TorqueUnitType.FtLbs, TorqueUnitService.Current.TorqueUnit);
                // 1.356 N.m is one ft-lb.
                Assert.Equal(1.0, 1.356.ConvTrqUnitFromNm(), 6);
                Assert.Equal("ja", LanguageService.Current.Culture.Name);
            }
            finally
            {
                LanguageService.Current.ChangeCulture(language);
                Resources.Culture = culture;
                // The unit was saved as the enum name from the config, so it is parsed back to
                // TorqueUnitType.
                TorqueUnitService.Current.ChangeTorqueUnit(System.Enum.Parse<TorqueUnitType>(unit));
            }
        }

        [Fact]
        public void MaintSetting_SavesTheSchedule()
        {
            var service = new MaintenanceService(new MaintenanceRepository { ConnectionString = Connection }, Logger);
            // The service is initialized before the screen is built, which is the order the screen
            // is given its service in.
            service.Initialize();
            var vm = new ViewMaintSettingViewModel(new EventAggregator(), Dialogs, service, Logger);
            IDialogResult closed = null;
            vm.RequestClose += r => closed = r;

            vm.OnDialogOpened(new DialogParameters());
            vm.IsAuto.Value = true;
            vm.SelectedFreq.Value = MaintenanceFrequency.Monthly;
            vm.SelectedMWeekOfMonth.Value = MaintenanceWeekOfMonth.Third;
            vm.SelectedMDayOfWeek.Value = MaintenanceDayOfWeek.Friday;
            vm.SelectedFormat.Value = CsvFormat.CommaAndSemiColon;
            vm.ApplyCommand.Execute();
            vm.OnDialogClosed();

            Assert.Equal(ButtonResult.OK, closed.Result);
            // The scripted dialog service records every message, and the completion text must be
            // the last one shown.
            Assert.Equal(Resources.MaintSettingDlgComplete, Dialogs.Messages.Last());
            // The schedule is read back through the service, so the assertion checks what Apply
            // stored, not the screen's own values.
            var saved = service.GetSetting();
            Assert.Equal((true, MaintenanceFrequency.Monthly, MaintenanceWeekOfMonth.Third, MaintenanceDayOfWeek.Friday, CsvFormat.CommaAndSemiColon),
                (saved.IsAuto, saved.Frequency, saved.Monthly.WeekOfMonth, saved.Monthly.DayOfWeek, saved.CsvFormat));
        }

        [Fact]
        public void Version_ListsTheLicencesByModule()
        {
            // Reads the program's Licenses.txt, copied beside the test's assemblies with the program.
            var vm = new ViewVersionViewModel(new EventAggregator(), Dialogs, Logger, new AppInfoContainer { Version = "1.2.0" });

            Assert.Equal("1.2.0", vm.Version.Value);
            // Names are trimmed at the end before comparing, so trailing padding doesn't affect
            // the sort check or the lookup.
            var modules = vm.Licenses.Select(x => x.Module.TrimEnd()).ToArray();
            // The list equals its own sorted copy only when the screen already shows the modules
            // in order.
            Assert.Equal(modules.OrderBy(x => x), modules);
            Assert.Contains("SQLite", modules);
            // Single also fails when SQLite is listed more than once.
            Assert.StartsWith("Public Domain", vm.Licenses.Single(x => x.Module.TrimEnd() == "SQLite").Detail);
        }
    }
}
