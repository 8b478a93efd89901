/*
 * Shows one tightening record's torque figures and its waveform chart in a dialog, and exports
 * both to CSV. OnDialogOpened takes the record from the dialog parameters, stores it in the row
 * field and draws the chart. After that, the axis selectors and the reset command each call
 * Refresh, which reloads the service's wave data and publishes RefreshGraphEvent with that list
 * and the chosen axes. Output runs a fixed chain of confirmation, format choice and save dialog
 * before writing the record and then its waves to the chosen file.
 */
using FasteningManager.Core;
using FasteningManager.Core.Exceptions;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Reactive.Linq;
using DialogResult = System.Windows.Forms.DialogResult;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    public class ViewWaveDataViewModel : SubDialogViewModelBase
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IWaveDataService waveDataService;
        private readonly ITtngHistoryService ttngHistoryService;

        /// <summary>
        /// Record shown in the dialog; it is null until OnDialogOpened receives one, and Refresh
        /// does nothing while it is null.
        /// </summary>
        private TtngDispInfo row;

        public ReactiveCommand CloseCommand { get; }
        public ReactiveCommand ResetCommand { get; }
        public ReactiveCommand OutputCommand { get; set; }

        public ReactiveProperty<string> OkNok { get; }
        public ReactiveProperty<double> ResultTorque { get; }
        public ReactiveProperty<double> ShutoffTorque { get; }
        public ReadOnlyReactiveProperty<double> GoalTorque { get; }
        public ReactiveProperty<WaveDataXAxes> XAxes { get; set; }
        public ReactiveProperty<WaveDataYAxes> YAxes { get; set; }
        public ReadOnlyReactiveCollection<WaveDispInfo> Waves { get; }

        public ViewWaveDataViewModel(
            IEventAggregator eventAggregator,
            IWaveDataService waveDataService,
            ITtngHistoryService ttngHistoryService,
            IMaterialDesignDialogService dialogService,
            ILogger logger)
            : base(dialogService, logger)
        {
            this.eventAggregator = eventAggregator;
            this.waveDataService = waveDataService;
            this.ttngHistoryService = ttngHistoryService;

            OkNok = new ReactiveProperty<string>().AddTo(disposables);
            ResultTorque = new ReactiveProperty<double>().AddTo(disposables);
            ShutoffTorque = new ReactiveProperty<double>().AddTo(disposables);

            // Ratio of result torque to shutoff torque, recalculated whenever either changes; for
            // example 8.0 and 10.0 give 0.8. Under double arithmetic a shutoff of 0 gives
            // Infinity, or NaN when both are 0.
            GoalTorque = ResultTorque
                .CombineLatest(ShutoffTorque, (result, shutoff) => { return result / shutoff; })
                .ToReadOnlyReactiveProperty().AddTo(disposables);

            // Kept in step with the service's WaveDataList, so the view reflects what
            // RefreshWaveData loads into it.
            Waves = waveDataService.WaveDataList.ToReadOnlyReactiveCollection().AddTo(disposables);

            // 波形データ折れ線グラフ表示条件初期化
            XAxes = new ReactiveProperty<WaveDataXAxes>(WaveDataXAxes.Time).AddTo(disposables);
            // Changing either axis reruns Refresh through the CombineLatest subscription at the
            // end of the constructor. Because ReactiveProperty emits its current value on
            // subscribe, that subscription fires once during construction, while row is still
            // null, so nothing is loaded yet.
            YAxes = new ReactiveProperty<WaveDataYAxes>(WaveDataYAxes.Torque).AddTo(disposables);

            // コマンドバインド定義
            ResetCommand = new ReactiveCommand().WithSubscribe(() =>
            {
                // Reloads with the stored record and the currently selected axes.
                Refresh(row, XAxes.Value, YAxes.Value);
            }).AddTo(disposables);

            CloseCommand = new ReactiveCommand().WithSubscribe(() => Close(ButtonResult.OK)).AddTo(disposables);

            // Output is async void, so the command returns before the dialogs inside it finish.
            OutputCommand = new ReactiveCommand().WithSubscribe(Output).AddTo(disposables);

            // プロパティ変更時のイベントを定義
            XAxes.CombineLatest(YAxes)
                .Subscribe(x => Refresh(row, x.Item1, x.Item2))
                .AddTo(disposables);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]表示", nameof(OnDialogOpened));
            base.OnDialogOpened(parameters);
            // Pushed here and popped in OnDialogClosed so the two calls pair up.
            DialogHost.Current.Push("WaveData");

            try
            {
                // The out variable declared here is also the row passed to Refresh below. When
                // "param0" is absent it stays null, so the graph region is still shown but no data
                // is loaded.
                if (parameters.TryGetValue("param0", out TtngDispInfo row))
                {
                    // ダイアログ呼び出し元からのパラメータをセット
                    this.row = row;
                    OkNok.Value = row.OkNok;
                    // A missing torque value throws here and is caught below, which logs it and
                    // closes the dialog with Abort; the row field is already set by then.
                    ResultTorque.Value = row.ResultTrq ?? throw new NotApplicableDataException(nameof(row.ResultTrq));
                    ShutoffTorque.Value = row.ShutoffTrq ?? throw new NotApplicableDataException(nameof(row.ShutoffTrq));
                }

                // 波形詳細グラフ表示
                NavigateViewOnSubRegion($"{RegionNames.WaveDataGraphRegion}:GraphPlot?{RegionParameterKeys.GraphKind}={GraphKind.WaveDataLine}");
                // Draws with the axes' current values, Time and Torque unless they were changed.
                Refresh(row, XAxes.Value, YAxes.Value);
            }
            catch (Exception ex)
            {
                LogError("[画面]表示失敗", ex, nameof(OnDialogOpened));
                Close(ButtonResult.Abort);
            }
        }

        public override void OnDialogClosed()
        {
            LogInfo("[画面]終了", nameof(OnDialogClosed));
            DialogHost.Current.Pop();
            base.OnDialogClosed();
        }

        #region プライベートメソッド

        /// <summary>
        /// 波形データ再検索の実行
        /// </summary>
        /// <param name="row">締結履歴データ</param>
        /// <param name="xAxis">視点(横軸)</param>
        /// <param name="yAxis">視点(縦軸)</param>
        private async void Refresh(TtngDispInfo row, WaveDataXAxes xAxis, WaveDataYAxes yAxis)
        {
            // Reloads the record's waves into the service, then publishes RefreshGraphEvent with
            // an object array holding the wave list, the x axis and the y axis in that order. A
            // failure in either step is logged and reported with the WaveDetailShowNg message.
            try
            {
                // Covers the first emission from the axis subscription during construction and a
                // dialog opened without a record.
                if (row == null)
                {
                    return;
                }

                // 波形データ再取得
                waveDataService.RefreshWaveData(row);

                // 折れ線グラフ再描画
                eventAggregator.GetEvent<RefreshGraphEvent>().Publish(new object[]
                    {
                        waveDataService.WaveDataList,
                        xAxis,
                        yAxis,
                    });
            }
            catch (Exception ex)
            {
                LogError("[表示]失敗", ex, nameof(Refresh));
                // Refresh is async void, so this awaited message does not hold up the caller.
                await ShowInfo(string.Empty, Resources.WaveDetailShowNg);
            }
        }

        /// <summary>
        /// CSV出力 
        /// </summary>
        private async void Output()
        {
            // Three steps must each end in OK before anything is written: the confirmation
            // question, the ViewSelectCsvFormat sub-dialog and the save dialog. Any other answer
            // logs a cancel and returns.
            LogInfo("[押下]CSV出力ボタン", nameof(Output));

            // ConfirmationDialogをオープン
            var confirmResult = await ShowQuestion(string.Empty, Resources.WaveDetailCsvExecQuestion);

            if (ButtonResult.OK != confirmResult)
            {
                LogInfo("[出力]キャンセル", nameof(Output));
                return;
            }

            // ダイアログ呼び出し元画面へのフォーマット選択依頼
            var result = await ShowSubDialog("ViewSelectCsvFormat");

            if (result.Result != ButtonResult.OK)
            {
                LogInfo("[出力]キャンセル(フォーマット選択)", nameof(Output));
                return;
            }

            // The format sub-dialog must also return a CsvFormat under "format"; without it the
            // export stops with a warning.
            if (!result.Parameters.TryGetValue("format", out CsvFormat format))
            {
                LogWarn("[出力]フォーマット選択不正", nameof(Output));
                return;
            }

            using (var fileDlg = new SaveFileDialog())
            {
                fileDlg.Title = Resources.WaveDetailCsvFileDlgTitle;
                fileDlg.Filter = "CSV files|*.csv";
                // Lets the dialog append .csv when a name is typed without an extension.
                fileDlg.AddExtension = true;

                if (DialogResult.OK != fileDlg.ShowDialog())
                {
                    LogInfo("[出力]キャンセル", nameof(Output));
                    return;
                }

                // Turns true only after both service calls return, so the closing message shows
                // either completion or failure.
                var completed = false;
                try
                {
                    // Both services receive the same file name and chosen format, the history
                    // record by row.Id first and then the wave data. Any exception from either
                    // call is logged and leads to the failure message.
                    LogInfo("[出力]開始 File=" + fileDlg.FileName, nameof(Output));

                    // 締結履歴データ出力
                    ttngHistoryService.Output(fileDlg.FileName, row.Id, format);

                    // 波形データ出力
                    waveDataService.Output(fileDlg.FileName, format);

                    completed = true;
                }
                catch (Exception ex)
                {
                    LogError("[出力]失敗", ex, nameof(Output));
                }

                // Logged whether the export succeeded or not.
                LogInfo("[出力]終了", nameof(Output));

                if (completed)
                {
                    await ShowInfo(string.Empty, Resources.WaveDetailCsvExecComplete);
                }
                else
                {
                    await ShowInfo(string.Empty, Resources.WaveDetailCsvExecNg);
                }
            }
        }

        #endregion
    }
}
