/*
 * Registration helpers that key navigation views and dialogs by their type name. containerRegistry
 * must be assigned before either helper runs.
 */
using Prism.Ioc;
using Prism.Modularity;

namespace FasteningManager.Core.Mvvm
{
    /// <summary>
    /// Prism初期設定を行うModuleBaseの簡易版
    /// </summary>
    public class SimpleRegistModuleBase
    {
        protected IContainerRegistry containerRegistry;

        protected void RegisterForNavigation(System.Type viewType)
        {
            // Views are later navigated to by their plain class name.
            containerRegistry.RegisterForNavigation(viewType, viewType.Name);
        }

        protected void RegisterDialog<T>() where T : class
        {
            // Dialogs are registered under the class name of T.
            containerRegistry.RegisterDialog<T>(typeof(T).Name);
        }
    }
}
