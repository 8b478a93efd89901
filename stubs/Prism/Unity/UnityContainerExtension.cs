// Stand-in for Prism's Prism.Unity.UnityContainerExtension (Prism is not served here): hands every call on to Unity.
using System;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerExtension
    {
        public IUnityContainer Instance { get; }

        public UnityContainerExtension() : this(new UnityContainer()) { }

        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            Instance.RegisterType(from, to, null, null);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            Instance.RegisterType(from, to, name, null);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.RegisterType(from, to, null, new ContainerControlledLifetimeManager());
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, null, instance, new ContainerControlledLifetimeManager());
            return this;
        }

        /// <summary>
        /// Unity's resolution failures pass through unchanged here, where Prism's extension wraps
        /// them in a ContainerResolutionException.
        /// </summary>
        public object Resolve(Type type) => Instance.Resolve(type, null);

        public object Resolve(Type type, string name) => Instance.Resolve(type, name);
    }
}
