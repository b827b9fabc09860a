// Replacement of MvvmCross's IoC container (package MvvmCross, not served here): singletons, lazy
// singletons and constructor injection, with the registration helpers that MvxApplication uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; } = new MvxIoCContainer();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool CanResolve(Type type);
        void RegisterSingleton<T>(T instance) where T : class;
        void RegisterSingleton(Type type, object instance);
        void LazyConstructAndRegisterSingleton(Type type, Func<object> constructor);
        object IoCConstruct(Type type);
    }

    public class MvxIoCContainer : IMvxIoCProvider
    {
        readonly Dictionary<Type, Lazy<object>> _singletons = new Dictionary<Type, Lazy<object>>();

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_singletons) return _singletons.ContainsKey(type);
        }

        public object Resolve(Type type)
        {
            Lazy<object> entry;
            lock (_singletons) _singletons.TryGetValue(type, out entry);
            if (entry != null) return entry.Value;
            // An unregistered concrete type is built anew on each call here; MvvmCross's Resolve
            // throws for any type that has no registration.
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException("Nothing is registered for " + type.FullName);
            return IoCConstruct(type);
        }

        public void RegisterSingleton<T>(T instance) where T : class => RegisterSingleton(typeof(T), instance);

        public void RegisterSingleton(Type type, object instance)
        {
            lock (_singletons) _singletons[type] = new Lazy<object>(() => instance);
        }

        public void LazyConstructAndRegisterSingleton(Type type, Func<object> constructor)
        {
            lock (_singletons) _singletons[type] = new Lazy<object>(constructor);
        }

        /// <summary>Builds the type through its public constructor with the most parameters, each resolved here.</summary>
        public object IoCConstruct(Type type)
        {
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType) || !(p.ParameterType.IsInterface || p.ParameterType.IsAbstract)))
                ?? throw new InvalidOperationException("No constructor of " + type.FullName + " can be satisfied");
            return ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }

    public class MvxTypeExtensionsServiceTypeAndImplementationTypePair
    {
        public MvxTypeExtensionsServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        /// <summary>
        /// GetTypes throws when any type of the assembly fails to load; MvvmCross's CreatableTypes
        /// skips such types instead.
        /// </summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly) =>
            assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                && t.GetConstructors().Any());

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix) =>
            types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));

        public static IEnumerable<MvxTypeExtensionsServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types) =>
            types.Select(t => new MvxTypeExtensionsServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        /// <summary>One instance per implementation, built on the first resolve of any of its interfaces.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<MvxTypeExtensionsServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                if (pair.ServiceTypes.Count == 0) continue;
                var implementation = pair.ImplementationType;
                var shared = new Lazy<object>(() => Mvx.IoCProvider.IoCConstruct(implementation));
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.IoCProvider.LazyConstructAndRegisterSingleton(serviceType, () => shared.Value);
            }
        }
    }
}
