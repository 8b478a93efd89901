/*
 * Backs the maintenance-settings dialog. OnDialogOpened loads the stored setting from the
 * maintenance service into reactive properties that the view binds, and Apply copies them back
 * into a new MaintenanceInformation and saves it. Start asks for confirmation, writes a manual
 * maintenance request into the shared config and publishes a reboot event. Change picks the CSV
 * folder with a Windows Forms folder dialog. All four button handlers share the isClosing flag, so
 * a second press while one is running is logged and dropped. OnDialogOpened pushes a dialog host
 * entry that OnDialogClosed pops.
 */
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Windows.Forms;
using DialogResult = Prism.Services.Dialogs.DialogResult;
using Properties = FasteningManager.Resources.Properties;

namespace FasteningManager.Modules.Option.ViewModels
{
    public class ViewMaintSettingViewModel : RegionViewModelBase, IDialogAware
    {
        private readonly IMaintenanceService maintenanceService;
        /// <summary>
        /// Shared guard for all four button handlers. It is set on entry and cleared when a handler
        /// ends without closing the dialog, so presses that arrive meanwhile are ignored, including
        /// during an awaited message box.
        /// </summary>
        private bool isClosing = false;

        /// <summary>
        /// Prism reads this as the dialog's window title, and it is always empty.
        /// </summary>
        public string Title { get => string.Empty; }

        public event Action<IDialogResult> RequestClose;

        public ReactiveCommand StartCommand { get; }
        public ReactiveCommand ApplyCommand { get; }
        public ReactiveCommand CancelCommand { get; }
        public ReactiveCommand ChangeCommand { get; }

        public ReactivePropertySlim<bool> IsAuto { get; set; }
        public ReactivePropertySlim<MaintenanceFrequency> SelectedFreq { get; set; }

        public ReactivePropertySlim<MaintenanceDayOfWeek> SelectedWDayOfWeek { get; set; }
        public ReactivePropertySlim<MaintenanceOclock> SelectedWOclock { get; set; }

        public ReactivePropertySlim<MaintenanceWeekOfMonth> SelectedMWeekOfMonth { get; set; }
        public ReactivePropertySlim<MaintenanceDayOfWeek> SelectedMDayOfWeek { get; set; }
        public ReactivePropertySlim<MaintenanceOclock> SelectedMOclock { get; set; }

        public ReactiveProperty<CsvFormat> SelectedFormat { get; set; }
        public ReactiveProperty<string> SelectedCsvSaveFolder { get; set; }

        public ViewMaintSettingViewModel(
            IEventAggregator eventAggregator,
            IMaterialDesignDialogService dialogService,
            IMaintenanceService maintenanceService,
            ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            this.maintenanceService = maintenanceService;

            // Commands and properties are added to the inherited disposables collection, so their
            // subscriptions are tied to its disposal.
            StartCommand = new ReactiveCommand().WithSubscribe(Start).AddTo(disposables);
            ApplyCommand = new ReactiveCommand().WithSubscribe(Apply).AddTo(disposables);
            CancelCommand = new ReactiveCommand().WithSubscribe(Cancel).AddTo(disposables);
            ChangeCommand = new ReactiveCommand().WithSubscribe(Change).AddTo(disposables);

            // These defaults last only until OnDialogOpened overwrites every property from the
            // stored setting.
            IsAuto = new ReactivePropertySlim<bool>(false).AddTo(disposables);
            SelectedFreq = new ReactivePropertySlim<MaintenanceFrequency>().AddTo(disposables);
            SelectedWDayOfWeek = new ReactivePropertySlim<MaintenanceDayOfWeek>().AddTo(disposables);
            SelectedWOclock = new ReactivePropertySlim<MaintenanceOclock>().AddTo(disposables);
            SelectedMWeekOfMonth = new ReactivePropertySlim<MaintenanceWeekOfMonth>().AddTo(disposables);
            SelectedMDayOfWeek = new ReactivePropertySlim<MaintenanceDayOfWeek>().AddTo(disposables);
            SelectedMOclock = new ReactivePropertySlim<MaintenanceOclock>().AddTo(disposables);
            SelectedFormat = new ReactiveProperty<CsvFormat>().AddTo(disposables);
            SelectedCsvSaveFolder = new ReactiveProperty<string>().AddTo(disposables);
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo(message: "[画面]開始");

            // Pushed here and popped in OnDialogClosed, so the dialog host entry lasts as long as
            // the dialog is open.
            DialogHost.Current.Push("MaintenanceSetting");

            var maintSetting = maintenanceService.GetSetting();

            IsAuto.Value = maintSetting.IsAuto;
            SelectedFreq.Value = maintSetting.Frequency;

            SelectedWDayOfWeek.Value = maintSetting.Weekly.DayOfWeek;
            SelectedWOclock.Value = maintSetting.Weekly.Oclock;

            SelectedMWeekOfMonth.Value = maintSetting.Monthly.WeekOfMonth;
            SelectedMDayOfWeek.Value = maintSetting.Monthly.DayOfWeek;
            SelectedMOclock.Value = maintSetting.Monthly.Oclock;

            SelectedFormat.Value = maintSetting.CsvFormat;
            SelectedCsvSaveFolder.Value = maintSetting.CsvSaveFolder;
        }

        public void OnDialogClosed()
        {
            DialogHost.Current.Pop();

            LogInfo(message: "[画面]終了");
        }

        /// <summary>
        /// This runs as async void from the command, so only isClosing keeps a second press out
        /// while the question dialog is awaited.
        /// </summary>
        private async void Start()
        {
            LogInfo("[押下]開始ボタン");

            if (isClosing)
            {
                LogWarn("[押下]開始ボタン：2重押下につきキャンセル");
                return;
            }
            isClosing = true;

            var dialogResult = await ShowQuestion(
                string.Empty, Properties.Resources.MaintSettingBtnManualStartConfirm);

            // Any answer other than OK clears the flag so the buttons work again.
            if (dialogResult != ButtonResult.OK)
            {
                LogInfo("[登録]開始キャンセル");
                isClosing = false;
                return;
            }

            // These values are written before the event below is published, so its handlers see
            // them: maintenance launch mode, manual type, and the current local time in the
            // current culture's default format.
            ConfigService.Current["LaunchMode"] = AppLaunchMode.Maintenance.ToString();
            ConfigService.Current["MaintenanceType"] = MaintenanceType.Manual.ToString();
            ConfigService.Current["MaintenanceDate"] = DateTime.Now.ToString();

            eventAggregator.GetEvent<RebootAppEvent>().Publish();

            // The flag is cleared after publishing, and the dialog itself is not closed here.
            isClosing = false;
            return;
        }

        private async void Apply()
        {
            LogInfo("[押下]登録ボタン");

            if (isClosing)
            {
                LogWarn("[押下]登録ボタン：2重押下につきキャンセル");
                return;
            }
            isClosing = true;

            try
            {
                // A fresh object is filled from every property, including both the weekly and
                // monthly schedules whatever frequency is selected, so SaveSetting receives the
                // whole form.
                var maintenanceInformation = new MaintenanceInformation();
                maintenanceInformation.IsAuto = IsAuto.Value;
                maintenanceInformation.Frequency = SelectedFreq.Value;
                maintenanceInformation.Weekly.DayOfWeek = SelectedWDayOfWeek.Value;
                maintenanceInformation.Weekly.Oclock = SelectedWOclock.Value;
                maintenanceInformation.Monthly.WeekOfMonth = SelectedMWeekOfMonth.Value;
                maintenanceInformation.Monthly.DayOfWeek = SelectedMDayOfWeek.Value;
                maintenanceInformation.Monthly.Oclock = SelectedMOclock.Value;
                maintenanceInformation.CsvFormat = SelectedFormat.Value;
                maintenanceInformation.CsvSaveFolder = SelectedCsvSaveFolder.Value;

                maintenanceService.SaveSetting(maintenanceInformation);

                await ShowInfo(string.Empty, Properties.Resources.MaintSettingDlgComplete);

                // On success isClosing is left set, so presses arriving while the dialog closes
                // are ignored.
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }
            catch (Exception ex)
            {
                // Any failure while building, saving or showing the completion message lands here.
                // The dialog stays open and the flag is cleared so the user can retry.
                LogError("[登録]メンテナンス設定更新失敗", ex);

                await ShowInfo(string.Empty, Properties.Resources.MaintSettingDlgNg);

                isClosing = false;
                return;
            }
        }

        /// <summary>
        /// Closes with Cancel without saving. The flag is not cleared because the dialog is
        /// closing.
        /// </summary>
        private void Cancel()
        {
            LogInfo("[押下]キャンセルボタン");

            if (isClosing)
            {
                LogWarn("[押下]キャンセルボタン：2重押下につきキャンセル");
                return;
            }
            isClosing = true;

            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void Change()
        {
            LogInfo("[押下]変更ボタン");

            if (isClosing)
            {
                LogWarn("[押下]変更ボタン：2重押下につきキャンセル");
                return;
            }
            isClosing = true;

            // using var disposes the folder dialog when Change returns, on either path.
            using var folderDlg = new FolderBrowserDialog();
            folderDlg.Description = Properties.Resources.MaintSettingCsvSaveFolderDlgTitle;
            folderDlg.UseDescriptionForTitle = true;
            // The dialog starts from the current folder, and on any result other than OK the
            // property is left unchanged.
            folderDlg.SelectedPath = SelectedCsvSaveFolder.Value;
            if (folderDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                LogInfo("[押下]変更ボタン：フォルダ選択キャンセル");
                isClosing = false;
                return;
            }
            // Only an OK result updates the folder, which Apply later saves.
            SelectedCsvSaveFolder.Value = folderDlg.SelectedPath;
            isClosing = false;

            isClosing = false;
        }
    }
}
