// Stand-in for FreshMvvm's IoC container, which no package registry serves. Written from the
// project's calls: Register<TInterface, TImplementation>() (one shared instance), named
// instances for the navigation containers, and Resolve, which builds unregistered classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FreshMvvm
{
    public interface IFreshIOC
    {
        void Register<TInterface, TImplementation>() where TImplementation : class, TInterface;
        void Register<TInterface>(TInterface instance, string name) where TInterface : class;
        T Resolve<T>() where T : class;
        T Resolve<T>(string name) where T : class;
        object Resolve(Type type);
    }

    public class FreshIOC : IFreshIOC
    {
        public static IFreshIOC Container { get; } = new FreshIOC();

        readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();
        readonly Dictionary<(Type, string), object> _instances = new Dictionary<(Type, string), object>();

        public void Register<TInterface, TImplementation>() where TImplementation : class, TInterface
        {
            lock (_instances)
            {
                _types[typeof(TInterface)] = typeof(TImplementation);
                _instances.Remove((typeof(TInterface), ""));
            }
        }

        public void Register<TInterface>(TInterface instance, string name) where TInterface : class
        {
            lock (_instances)
                _instances[(typeof(TInterface), name ?? "")] = instance;
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public T Resolve<T>(string name) where T : class
        {
            lock (_instances)
            {
                if (_instances.TryGetValue((typeof(T), name ?? ""), out var instance))
                    return (T)instance;
            }
            throw new InvalidOperationException($"Nothing is registered as {typeof(T).Name} named '{name}'.");
        }

        public object Resolve(Type type)
        {
            lock (_instances)
            {
                if (_instances.TryGetValue((type, ""), out var instance))
                    return instance;
                if (_types.TryGetValue(type, out var implementation))
                    return _instances[(type, "")] = Build(implementation);
            }
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException($"Nothing is registered as {type.Name}.");
            return Build(type);
        }

        object Build(Type type)
        {
            // Takes the constructor with the most parameters and fails if any of them cannot be
            // resolved. The container behind FreshMvvm instead falls back to a constructor whose
            // parameters it can all resolve.
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
