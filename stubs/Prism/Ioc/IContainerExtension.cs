// Stand-in for Prism's Prism.Ioc IContainerRegistry/IContainerProvider/IContainerExtension (Prism is not served here).
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry Register(Type from, Type to, string name);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry RegisterInstance(Type type, object instance);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }

    /// <summary>The container the application built, for the view model locator and region navigation.</summary>
    internal static class ContainerLocator
    {
        internal static IContainerExtension Container { get; set; }
    }
}
