// Stand-in for Prism's Prism.Modularity IModule/IModuleCatalog/ModuleCatalog (Prism is not served here).
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        /// <summary>Module types in the order they were added; the application initialises them in this order.</summary>
        IEnumerable<Type> Modules { get; }

        IModuleCatalog AddModule(Type moduleType);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<Type> modules = new List<Type>();

        public IEnumerable<Type> Modules => modules;

        public IModuleCatalog AddModule(Type moduleType)
        {
            modules.Add(moduleType);
            return this;
        }
    }

    public static class ModuleCatalogExtensions
    {
        public static IModuleCatalog AddModule<T>(this IModuleCatalog catalog) where T : IModule
            => catalog.AddModule(typeof(T));
    }
}
