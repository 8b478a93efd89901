/*
 * Backs the version dialog. The constructor reads a license list from Licenses.txt next to the
 * executing assembly, sorts it by module name and exposes it together with the application
 * version. The single ApplyCommand requests close with OK once, guarded by isClosing, and the
 * dialog callbacks add nothing beyond allowing the close.
 */
using Reactive.Bindings;
using System;
using System.IO;
using System.Linq;
using FasteningManager.Core.Mvvm;
using Prism.Services.Dialogs;
using Reactive.Bindings.Extensions;
using FasteningManager.Core.Logger;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using FasteningManager.Resources.DialogHost;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Modules.Option.ViewDatas;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Reactive.Linq;

namespace FasteningManager.Modules.Option.ViewModels
{
    /// <summary>
    /// バージョン情報 :: MVVM
    /// </summary>
    public class ViewVersionViewModel : RegionViewModelBase, IDialogAware
    {
        /// <summary>
        /// Filled once in the constructor; nothing adds to or removes from it afterwards.
        /// </summary>
        public Reactive.Bindings.ReadOnlyReactiveCollection<FasteningManager.Modules.Option.ViewDatas.LicenseInfo> Licenses { get; }

        // タイトル
        public string Title => string.Empty;

        public event Action<IDialogResult> RequestClose;

        // 情報コンテナー
        public ReactivePropertySlim<string> Version { get; }

        // 閉じる状態フラグ
        bool isClosing;

        // コマンド
        public ReactiveCommand ApplyCommand { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="eventAggregator">PrismのEvent</param>
        /// <param name="dialogService">汎用ダイアログサービス</param>
        /// <param name="logger">ロガー</param>
        public ViewVersionViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger, AppInfoContainer container) : base(eventAggregator, dialogService, logger)
        {
            // GetLicenseTexts is a lazy iterator, so Licenses.txt is read only when this pipeline
            // enumerates it, and OrderBy consumes every block before emitting the first item.
            Licenses = GetLicenseTexts().OrderBy(x => x.Module).ToObservable().ToReadOnlyReactiveCollection().AddTo(disposables);
            Version = new ReactivePropertySlim<string>(container.GetViewVersion() ?? "", mode: ReactivePropertyMode.Default).AddTo(disposables);
            ApplyCommand = new ReactiveCommand().WithSubscribe(() =>
            {

                // Presses after the first are ignored, and the flag is never reset because the
                // dialog is closing.
                if (isClosing)
                {
                    return;
                }
                isClosing = true;

                // ダイアログを閉じる
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }).AddTo(disposables);
        }

        /// <summary>
        /// ダイアログを閉じれるかどうかを実装します
        /// </summary>
        /// <returns>ダイアログを閉じてよい場合は true、そうでない場合は false。</returns>
        /// <remarks>
        /// ユーザーがダイアログを閉じようとするとダイアログ サービスはこのメソッドを呼び出し、ダイアログ インスタンスによって提供された <paramref name="parameters"/> を渡します。
        /// ダイアログを閉じるべきではないルールや状態を実装したい場合は、このメソッドはロジックを追加する必要が発生します。
        /// </remarks>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// ダイアログを閉じます。
        /// ダイアログが閉じた直後に発生する処理を実装します
        /// </summary>
        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// ダイアログを開きます。
        /// ダイアログが開かれるときに発生する処理を実装します
        /// </summary>
        /// <param name="parameters">ダイアログに渡した引数</param>
        /// <remarks>
        /// パラメーターは、ダイアログの呼び出し方法に基づいて、オーサリングされたグローバル変数で配列され、アクセスされます。
        /// ダイアログを開くときに <see cref="ViewModel"/> は情報を受け取ります。
        /// </remarks>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        /// <summary>
        /// Splits the file into blocks, each ended by a line exactly equal to "---", and turns each
        /// block into one entry; lines after the final separator are never yielded. For the lines
        /// "Foo", "MIT", "---", the block text is "Foo" NewLine "MIT" NewLine, so Detail becomes
        /// "MIT" plus NewLine and Module keeps everything before the first \n.
        /// </summary>
        private IEnumerable<LicenseInfo> GetLicenseTexts()
        {
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // File.ReadAllLines throws if the file is missing, and because this method is an
            // iterator, that happens at enumeration rather than at the call.
            var texts = File.ReadAllLines(Path.Combine(path, "Licenses.txt"));
            var text = string.Empty;
            foreach (var file in texts)
            {
                // The match is exact, so "--- " with a trailing space stays block content.
                if (file.Equals("---"))
                {
                    // A one-line block has nothing after its line break for the lookahead to
                    // match, so Detail keeps the whole text, module line included; two adjacent
                    // separators yield an entry with empty fields.
                    yield return new LicenseInfo()
                    {
                        Module = Regex.Replace(text, @"(?<=.+)\n(.|\n)*", ""), // 1行目を取る
                        Detail = Regex.Replace(text, @"^.+\n(?=(.|\n))", ""), // 残りを消す
                    };
                    text = string.Empty;
                    continue;
                }
                text += file + Environment.NewLine;
            }
        }
    }
}
