/*
 * Backs the password-change dialog: the three password fields share one complexity pattern, and
 * Change is enabled only while all three are non-empty and error-free. On change, the old password
 * is hashed by HashSHA256.GetHash with the app salt and compared as Base64 with the LoginPassword
 * config entry. An empty entry is first seeded with a fixed initial password's hash. Once the new
 * and repeated passwords match and the user confirms, the new hash replaces the entry. A shared
 * isClosing flag blocks double presses of Change and Cancel.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using FasteningManager.Core.Cryptography;
using FasteningManager.Core.Exceptions;
using FasteningManager.Core.Mvvm;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Ioc;
using FasteningManager.Core.Logger;

namespace FasteningManager.ViewModels
{
	using Resources = FasteningManager.Resources.Properties.Resources;

	/// <summary>
	/// パスワード変更画面ViewModelクラス
	/// </summary>
	public class PasswordChangeViewModel : RegionViewModelBase, IDialogAware
	{
		#region IDialogAware
		public string Title { get { return string.Empty; } }
		public event Action<IDialogResult> RequestClose;
		#endregion

		#region コマンド

		public ReactiveCommand ChangeCommand { get; set; }
		public ReactiveCommand CancelCommand { get; set; }

		#endregion

		#region バインドプロパティ

		/// <summary>
		/// Requires at least 8 characters, drawn only from letters, digits or the listed symbols,
		/// and covering at least three of the four classes lowercase, uppercase, digit and symbol.
		/// For example, "abcDEF12" passes, but "abcdefg1" fails with only two classes.
		/// RegularExpressionAttribute accepts null and empty values, which is why the command also
		/// checks that each field is non-empty.
		/// </summary>
		[RegularExpression(@"^((?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])|(?=.*[a-z])(?=.*[A-Z])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`])|(?=.*[a-z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`])|(?=.*[A-Z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`]))([a-zA-Z0-9~!@#$%\^&*()_+\\|}{\][<>.,/?`]){8,}$", ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = nameof(Resources.PassChgValidFmtNg))]
		public ReactiveProperty<string> OldPassword { get; set; }

		[RegularExpression(@"^((?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])|(?=.*[a-z])(?=.*[A-Z])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`])|(?=.*[a-z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`])|(?=.*[A-Z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`]))([a-zA-Z0-9~!@#$%\^&*()_+\\|}{\][<>.,/?`]){8,}$", ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = nameof(Resources.PassChgValidFmtNg))]
		public ReactiveProperty<string> NewPassword { get; set; }

		[RegularExpression(@"^((?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])|(?=.*[a-z])(?=.*[A-Z])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`])|(?=.*[a-z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`])|(?=.*[A-Z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\][<>.,/?`]))([a-zA-Z0-9~!@#$%\^&*()_+\\|}{\][<>.,/?`]){8,}$", ErrorMessageResourceType = typeof(Resources), ErrorMessageResourceName = nameof(Resources.PassChgValidFmtNg))]
		public ReactiveProperty<string> VerifyPassword { get; set; }

		#endregion

		#region フィールド
		private readonly IAppSettingService appSetService;
		/// <summary>
		/// Set when Change or Cancel starts closing. It is reset only after a failed check or a
		/// declined confirmation, so the user can retry.
		/// </summary>
		private bool isClosing = false;
		#endregion

		public PasswordChangeViewModel(IEventAggregator eventAggregator
			, IAppSettingService appSetService
			, IMaterialDesignDialogService dialogService
			, ILogger logger) 
			: base(eventAggregator, dialogService, logger)
		{
			this.appSetService = appSetService;

			// リアクティブプロパティ
			OldPassword = new ReactiveProperty<string>()
				.SetValidateAttribute(() => OldPassword)
				.AddTo(disposables);
			NewPassword = new ReactiveProperty<string>()
				.SetValidateAttribute(() => NewPassword)
				.AddTo(disposables);
			VerifyPassword = new ReactiveProperty<string>()
				.SetValidateAttribute(() => VerifyPassword)
				.AddTo(disposables);

			#region コマンド

			// 変更
			ChangeCommand =
				new[]
				{
					OldPassword.Select(x => !string.IsNullOrEmpty(x)),
					OldPassword.ObserveHasErrors.Select(x => !x),
					NewPassword.Select(x => !string.IsNullOrEmpty(x)),
					NewPassword.ObserveHasErrors.Select(x => !x),
					VerifyPassword.Select(x => !string.IsNullOrEmpty(x)),
					VerifyPassword.ObserveHasErrors.Select(x => !x)
				}
				.CombineLatestValuesAreAllTrue()
				.ToReactiveCommand(true)
				.WithSubscribe(() => ChangePassword())
				.AddTo(disposables);

			// キャンセル
			CancelCommand =
				new ReactiveCommand()
					.WithSubscribe(() =>
					{
						// Ignored while a change is in progress or the dialog is already closing.
						if (isClosing)
						{
							LogWarn("[押下]OKボタン：2重押下につきキャンセル", ".ctor");
							return;
						}

						isClosing = true;
						RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
					})
					.AddTo(disposables);

			#endregion
		}

		#region DialogHost

		/// <summary>
		/// ダイアログを閉じることができるかどうか
		/// </summary>
		/// <returns>true:ダイアログを閉じることができる</returns>
		public bool CanCloseDialog() { return true; }

		/// <summary>
		/// ダイアログを閉じたときにコールバック処理
		/// </summary>
		public void OnDialogClosed()
		{
			LogInfo("[画面]終了", "OnDialogClosed");
			DialogHost.Current.Pop();
		}

		/// <summary>
		/// ダイアログを開いたときにコールバック処理
		/// </summary>
		/// <param name="parameters">画面間の引渡しパラメータ</param>
		public void OnDialogOpened(IDialogParameters parameters)
		{
			LogInfo("[画面]表示", "OnDialogOpened");
			// Paired with the Pop in OnDialogClosed.
			DialogHost.Current.Push("ChangePasswordHost");
		}

		#endregion

		#region 独自メソッド

		/// <summary>
		/// Runs the checks in order: double-press guard, seeding of an empty stored password,
		/// old-password match, new/repeat match, then confirmation. Each failed match clears all
		/// three fields and shows a message before allowing another attempt.
		/// </summary>
		private async void ChangePassword()
		{
			LogInfo("[押下]変更ボタン", "ChangePassword");

			if (isClosing)
			{
				LogWarn("[押下]変更ボタン：2重押下につきキャンセル", "ChangePassword");
				return;
			}

			isClosing = true;

			var salt = appSetService.FasteningSalt;

			// パスワードが未設定なら初期パスワードを設定
			if (string.IsNullOrEmpty(ConfigService.Current["LoginPassword"]))
			{
				// Seeds the entry with the same hash, salt and Base64 form as stored passwords, so
				// the initial password passes the comparison below; a failed save is only logged.
				var pwd = HashSHA256.GetHash("<initial-password>", salt);
				try
				{
					ConfigService.Current["LoginPassword"] = Convert.ToBase64String(pwd);
				}
				catch (Exception ex)
				{
					LogWarn("[変更]初期パスワード設定失敗…" + ex.Message, "ChangePassword");
				}
			}

			// 現在PWを検査
			var old = HashSHA256.GetHash(OldPassword.Value, salt);
			// Compares Base64 text, so the stored entry must have the form written below.
			if (!ConfigService.Current["LoginPassword"].Equals(Convert.ToBase64String(old)))
			{
				LogWarn("[変更]現在PW不一致", "ChangePassword");
				OldPassword.Value = string.Empty;
				NewPassword.Value = string.Empty;
				VerifyPassword.Value = string.Empty;

				await ShowInfo(string.Empty, Resources.PassChgDlgAuthNg);
				isClosing = false;
				return;
			}

			// 新規PWと再入力が一致するか検査
			if (NewPassword.Value != VerifyPassword.Value)
			{
				LogWarn("[変更]新規パスワード(再入力)不一致…", "ChangePassword");
				OldPassword.Value = string.Empty;
				NewPassword.Value = string.Empty;
				VerifyPassword.Value = string.Empty;

				await ShowInfo(string.Empty, Resources.PassChgValidConfirmNg);
				isClosing = false;
				return;
			}

			var ret = await ShowQuestion(string.Empty, Resources.PassChgDlgQuestion);

			// After a confirmed change, the dialog closes with OK even when saving failed, once
			// the failure message has been shown.
			if (ButtonResult.OK == ret)
			{
				var pwd = HashSHA256.GetHash(NewPassword.Value, salt);
				try
				{
					ConfigService.Current["LoginPassword"] = Convert.ToBase64String(pwd);
					LogInfo("[変更]成功", "ChangePassword");
					await ShowInfo(string.Empty, Resources.PassChgDlgComplete);
				}
				catch (Exception ex)
				{
					LogWarn("[変更]失敗…" + ex.Message, "ChangePassword");
					await ShowInfo(string.Empty, Resources.PassChgDlgNg);
				}

				RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
			}
			else
			{
				// A declined confirmation keeps the dialog open with the entered values.
				isClosing = false;
			}
		}

		#endregion
	}
}
