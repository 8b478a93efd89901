/*
 * Base for Prism dialog view models that host their own navigable regions and guard against being
 * closed twice. When the dialog opens, it takes a region manager passed in the dialog parameters
 * and keeps it in subRegionManager, which NavigateViewOnSubRegion then uses. OnDialogOpened must
 * run before any navigation; otherwise the field is null and navigation quietly does nothing. The
 * three Close overloads share the isClosing flag, so only the first close raises RequestClose.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Services.Interfaces;
using Prism.Commands;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Linq;

namespace FasteningManager.Core.Mvvm
{
    /// <summary>
    /// サブダイアログのViewModel基底クラス
    /// </summary>
    public class SubDialogViewModelBase : DialogHostViewModelBase, IDialogAware
    {
        #region Fields
        /// <summary>
        /// サブ領域のRegionManager
        /// </summary>
        protected IRegionManager subRegionManager;

        /// <summary>
        /// 繰り返し領域を閉じることを防ぐためのフラグ
        /// </summary>
        protected bool isClosing = false;
        #endregion

        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dialogService">MaterialDesignダイアログのサービス</param>
        /// <param name="logger">ロガー</param>
        public SubDialogViewModelBase(IMaterialDesignDialogService dialogService, ILogger logger) : base(dialogService, logger) { }
        #endregion

        #region Implementing IDialogAware
        /// <summary>
        /// ダイアログのタイトル
        /// </summary>
        public virtual string Title { get => string.Empty; }

        /// <summary>
        /// ダイアログを閉じる際に呼ばれるイベント
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// ダイアログが閉じられるかを判定する
        /// </summary>
        /// <returns>ダイアログが閉じられる際はtrue</returns>
        public virtual bool CanCloseDialog()
        {
            // Subclasses override this to refuse closing; the base class always allows it.
            return true;
        }

        /// <summary>
        /// ダイアログが閉じた際の処理
        /// </summary>
        public virtual void OnDialogClosed() { }

        /// <summary>
        /// ダイアログが開いた際の処理
        /// </summary>
        /// <param name="parameters">ダイアログパラメータ</param>
        public virtual void OnDialogOpened(IDialogParameters parameters)
        {
            // If the key is missing or holds another type, the field becomes null, and later
            // sub-region navigation does nothing.
            subRegionManager = parameters.TryGetValue("SubRegionManager", out IRegionManager regionManager) ? regionManager : null;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        protected virtual void Close()
        {
            // The flag is shared by all three Close overloads and is never cleared here. Only the
            // first call on an instance raises RequestClose; any later call only logs a warning.
            if(isClosing)
            {
                LogWarn("2重Closeにつきキャンセル");
                return;
            }
            isClosing = true;
            // The flag stays set even when there is no subscriber and the null-conditional skips
            // the call.
            RequestClose?.Invoke(new DialogResult());
        }

        /// <summary>
        /// ダイアログを処理結果と共に閉じる
        /// </summary>
        /// <param name="result">処理結果</param>
        protected virtual void Close(ButtonResult result)
        {
            if(isClosing)
            {
                LogWarn("2重Closeにつきキャンセル");
                return;
            }
            isClosing = true;
            RequestClose?.Invoke(new DialogResult(result));
        }

        /// <summary>
        /// ダイアログを処理結果と共に、ダイアログパラメータを渡して閉じる
        /// </summary>
        /// <param name="result">処理結果</param>
        /// <param name="param">ダイアログパラメータ</param>
        protected virtual void Close(ButtonResult result, DialogParameters param)
        {
            if (isClosing)
            {
                LogWarn("2重Closeにつきキャンセル");
                return;
            }
            isClosing = true;
            // The result carries both the button and the parameters back through RequestClose.
            RequestClose?.Invoke(new DialogResult(result, param));
        }

        /// <summary>
        /// 指定のビューをサブ領域に表示する
        /// </summary>
        /// <param name="navigatePath">ナビゲート情報</param>
        protected void NavigateViewOnSubRegion(string navigatePath)
        {
            // Null or empty input navigates nothing.
            if (string.IsNullOrEmpty(navigatePath))
                return;

            // '/'で各ナビゲートに分割
            var navigatePathSplited = navigatePath.Split('/');
            // Each '/'-separated segment becomes its own RequestNavigate call, issued in order
            // from left to right.
            foreach (var path in navigatePathSplited)
            {
                // 分割後の各パス
                var split = path.Split(new[] { ':', '?' });
                // For example, "Main:ViewA?id=3" splits into ["Main","ViewA","id=3"], so the else
                // branch passes "id=3" as NavigationParameters. "Side:ViewB" gives two parts and
                // navigates without parameters. Parts beyond the third are ignored.
                if (split.Count() <= 2)// リージョン名:ビュー名
                {
                    // ナビゲーション実行(リージョン,ビュー)
                    subRegionManager?.RequestNavigate(split[0], split[1]);
                }
                else// リージョン名:ビュー名?ナビゲートパラメータ
                {
                    // ナビゲーション実行(リージョン,ビュー,パラメータ)
                    subRegionManager?.RequestNavigate(split[0], split[1], new NavigationParameters(split[2]));
                }
            }
        }
        #endregion
    }
}
