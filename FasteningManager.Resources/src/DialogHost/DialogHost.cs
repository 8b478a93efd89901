using System.Collections.Generic;
using Prism.Mvvm;

namespace FasteningManager.Resources.DialogHost
{
    /// <summary>
    ///ダイアログホストスタック
    /// </summary>
    /// <remarks>
    ///ダイアログを重ねて表示した際に透過させる為のスタック
    ///ダイアログホストが複数かぶる場合、ダイアログホストを指定しないと重なり順が分からず不具合になります
    ///その為ダイアログが追加別される際と削除される際にスタックを行う事で
    ///不具合を解消しました
    /// MainDialogHost→ホストなし : 追加(MainDialogHost)
    /// MsgDialogHost→ホストあり : 参照(MainDialogHost)
    /// SettingDialogHost→ホストあり : 参照(MsgDialogHost)
    /// MsgDialogHost→ホストなし : 削除(SettingDialogHost)
    /// MainDialogHost→ホストなし : 削除(MsgDialogHost)
    /// 使用例
    /// 表示先のDialogHostプロパティに以下を追加
    /// DialogHost.HostName="MainDialogHost"
    /// 呼び出されるVM内にて使用
    /// 開くスタック:DialogHost.Current.Push("MainDialogHost");
    /// 閉じるスタック:DialogHost.Current.Pop();
    /// 呼び出される元のVM内にて使用
    /// 透過時:DialogHost.Current.Peek()
    /// </remarks>
    public class DialogHost : BindableBase
    {
        /// <summary>
        /// DialogHostName初期化
        /// </summary>
        static Stack<string> DialogHostName;
        /// <summary>
        /// DialogHostインスタンスのセット
        /// </summary>
        private static readonly DialogHost _current = new DialogHost();
        /// <summary>
        /// DialogHostStackカウント数
        /// </summary>
        public int Count => DialogHostName.Count;
        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static DialogHost Current => _current;
        /// <summary>
        /// ストップ出力フラグ
        /// </summary>
        public static bool isAbort = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DialogHost()
        {
            // The stack is static, so every new DialogHost replaces it for all instances; the one
            // created for Current runs during type initialization and empties whatever stack
            // existed.
            DialogHostName = new Stack<string>();
        }
        /// <summary>
        /// スタック追加
        /// </summary>
        /// <param name="name"></param>
        public void Push(string name)
        {
            // The name pushed last is the one Peek returns, so callers must push each host as its
            // dialog opens and pop in the reverse order.
            DialogHostName.Push(name);
        }
        /// <summary>
        /// スタック削除
        /// </summary>
        public void Pop()
        {
            // Stack.Pop throws InvalidOperationException when nothing is pushed, so every Pop
            // needs an earlier Push that has not been popped yet.
            DialogHostName.Pop();
        }

        /// <summary>
        /// スタック表示
        /// </summary>
        /// <returns></returns>
        public string Peek()
        {
            // Peek also throws on an empty stack; callers can check Count first when no dialog may
            // be open.
            return DialogHostName.Peek();
        }
    }
}
