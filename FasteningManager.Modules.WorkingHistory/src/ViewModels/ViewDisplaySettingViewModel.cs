/*
 * Lets the user pick which tightening-history columns are shown. The constructor reads the
 * comma-separated hidden-column names from the TighteningItem config value. It lists every
 * TtngDispInfo property that carries a DisplayNameToHeaderAttribute, except IsSelected, as a
 * checkbox that starts checked unless its name is hidden. Toggling a checkbox only edits the
 * in-memory hideColumns list; OK writes that list back to the config, and Cancel closes without
 * writing. The isClosing flag lets only the first OK or Cancel press take effect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Misc;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    /// <summary>カラム選択情報クラス</summary>
    public class ColumnSelectInfo
    {
        /// <summary>表示チェック状態</summary>
        public ReactiveProperty<bool> IsShow { get; set; }
        /// <summary>カラム名</summary>
        public string ColumnName { get; set; }
        /// <summary>表示ヘッダ名</summary>
        public string DispName { get; set; }
    }

    /// <summary>
    /// 表示項目設定ダイアログモデルクラス
    /// </summary>
    public class ViewDisplaySettingViewModel : RegionViewModelBase, IDialogAware
    {
        public string Title => string.Empty;

        public event Action<IDialogResult> RequestClose;

        /// <summary>OKコマンド</summary>
        public ReactiveCommand ApplyCommand { get; set; }
        /// <summary>キャンセルコマンド</summary>
        public ReactiveCommand CancelCommand { get; set; }
        /// <summary>表示カラム候補</summary>
        public ReadOnlyReactiveCollection<ColumnSelectInfo> ColumnSelectList { get; }

        /// <summary>非表示カラム名称リスト</summary>
        private readonly List<string> hideColumns;

        /// <summary>
        /// Set by the first OK or Cancel press and never cleared, so later presses of either button
        /// return early.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="dialogService"></param>
        /// <param name="logger"></param>
        public ViewDisplaySettingViewModel(
            IEventAggregator eventAggregator,
            IMaterialDesignDialogService dialogService,
            ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            // 非表示設定カラム名
            hideColumns = ConfigService.Current["TighteningItem"]?.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();

            // 表示/非表示カラム候補作成
            var columnNames = new ObservableCollection<System.Reflection.PropertyInfo>(
                typeof(TtngDispInfo).GetProperties().Where(x => x.GetCustomAttribute<DisplayNameToHeaderAttribute>() != null && x.Name != "IsSelected"));
            // Each column's IsShow is true unless its name appears in hideColumns; with a config
            // value of "A,,B" the empty entry is dropped, so columns A and B start unchecked.
            ColumnSelectList = columnNames.ToReadOnlyReactiveCollection(x => new ColumnSelectInfo
            {
                IsShow = new ReactiveProperty<bool>(!hideColumns.Any(y => x.Name == y)).AddTo(disposables),
                ColumnName = x.Name,
                DispName = GetDispHeader(x)
            }).AddTo(disposables);

            // 表示チェック変化時に非表示カラム名称リストを更新する
            ColumnSelectList.ObserveElementObservableProperty(x => x.IsShow)
                .Subscribe(x => UpdateConfigDisplaySetting(x.Instance.ColumnName, x.Value))
                .AddTo(disposables);

            ApplyCommand = new ReactiveCommand().WithSubscribe(ApplyDisplaySetting).AddTo(disposables);
            CancelCommand = new ReactiveCommand().WithSubscribe(CancelDisplaySetting).AddTo(disposables);
        }

        public bool CanCloseDialog() => true;

        ///<summary>ダイアログを閉じる際に呼ばれる</summary>
        public void OnDialogClosed()
        {
            // Pops the name pushed in OnDialogOpened.
            DialogHost.Current.Pop();
            LogInfo($"[画面]終了");
        }

        ///<summary>ダイアログを開く際に呼ばれる</summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo($"[画面]開始");

            DialogHost.Current.Push("DisplaySetting");
        }

        /// <summary>
        /// 表示ヘッダ名取得
        /// </summary>
        /// <returns></returns>
        private string GetDispHeader(System.Reflection.PropertyInfo pi)
        {
            // A property without the attribute gets an empty header, although the constructor only
            // passes attributed properties.
            var info = pi.GetCustomAttribute<DisplayNameToHeaderAttribute>();
            if (info == null)
            {
                return string.Empty;
            }

            var value = info.Description;
            // With no converter name, the description is used as the header; otherwise a new
            // instance of the type found by Utilities.GetConverterType converts the description,
            // and the result is cast to string.
            return string.IsNullOrEmpty(info.Converter) ? value : (string)((IValueConverter)Activator.CreateInstance(Utilities.GetConverterType(info.Converter))).Convert(value, typeof(string), null, null);
        }

        /// <summary>
        /// 表示項目設定確定処理
        /// </summary>
        private void ApplyDisplaySetting()
        {
            LogInfo("[押下]OKボタン");

            if (isClosing)
            {
                LogWarn("[押下]OKボタン：2重押下につきキャンセル");
                return;
            }

            // Set before saving, so a failed save also blocks further presses.
            isClosing = true;

            // 表示項目設定情報をコンフィグに保存
            try
            {
                // Joins hidden names with commas, so [A, B] gives "A,B"; the Any check is needed
                // because Aggregate throws on an empty list, which is written as an empty string
                // instead.
                ConfigService.Current["TighteningItem"] = hideColumns.Any() ? hideColumns.Aggregate((a, b) => a + "," + b) : string.Empty;
            }
            catch (Exception e)
            {
                LogWarn("[変更]表示項目設定失敗…" + e.Message);

                var parameters = new DialogParameters
                {
                    { "Exception", e }
                };
                // A failed save closes with No and hands the exception to the caller under the key
                // Exception.
                RequestClose?.Invoke(new DialogResult(Prism.Services.Dialogs.ButtonResult.No, parameters));
                return;
            }

            RequestClose?.Invoke(new DialogResult(Prism.Services.Dialogs.ButtonResult.OK));
        }

        /// <summary>
        /// 表示項目設定キャンセル処理
        /// </summary>
        private void CancelDisplaySetting()
        {
            LogInfo("[押下]キャンセルボタン");

            if (isClosing)
            {
                LogWarn("[押下]キャンセルボタン：2重押下につきキャンセル");
                return;
            }

            isClosing = true;

            // Cancel closes without writing hideColumns to the config, so checkbox changes are not
            // saved.
            RequestClose?.Invoke(new DialogResult(Prism.Services.Dialogs.ButtonResult.Cancel));
        }

        /// <summary>
        /// Keeps hideColumns free of new duplicates: showing a column removes its name if present,
        /// and hiding adds the name only if it is absent. For example, unchecking C with [A] gives
        /// [A, C], and checking C again gives [A].
        /// </summary>
        private void UpdateConfigDisplaySetting(string columnName, bool isShow)
        {
            if (isShow)
            {
                if (hideColumns.Any(x => x == columnName))
                {
                    hideColumns.Remove(columnName);
                }
            }
            if (!isShow)
            {
                if (hideColumns.All(x => x != columnName))
                {
                    hideColumns.Add(columnName);
                }
            }
        }
    }
}
