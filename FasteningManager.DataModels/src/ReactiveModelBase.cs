/*
 * Gives models Prism change notification plus one CompositeDisposable that derived classes fill;
 * Destroy disposes everything registered there.
 */
using System.Reactive.Disposables;
using Prism.Mvvm;
using Prism.Navigation;

namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// リアクティブプロパティモデル基底クラス
    /// </summary>
    public class ReactiveModelBase : BindableBase, IDestructible
    {
        /// <summary>
        /// Disposable管理クラス
        /// </summary>
        protected CompositeDisposable disposables = new CompositeDisposable();

        /// <summary>
        /// コレクションのDispose処理
        /// </summary>
        public virtual void Destroy()
        {
            // After this call the collection stays disposed, and any item added later is disposed
            // at once.
            disposables.Dispose();
        }
    }
}
