// Stand-in for FreshMvvm's FreshIOC container (FreshMvvm is not served here): registrations by type
// or by name, and constructor injection for the types it is asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FreshMvvm
{
    public static class FreshIOC
    {
        public static FreshContainer Container { get; } = new FreshContainer();
    }

    public class FreshContainer
    {
        private readonly Dictionary<(Type, string), Func<object>> _registrations = new Dictionary<(Type, string), Func<object>>();

        /// <summary>
        /// The implementation is made once, on first use, with its constructor's arguments resolved.
        /// </summary>
        public void Register<TInterface, TImplementation>() where TImplementation : TInterface
        {
            var instance = new Lazy<object>(() => Resolve(typeof(TImplementation)));
            lock (_registrations)
                _registrations[(typeof(TInterface), "")] = () => instance.Value;
        }

        public void Register<T>(T instance, string name = "")
        {
            lock (_registrations)
                _registrations[(typeof(T), name)] = () => instance;
        }

        public T Resolve<T>(string name = "")
        {
            return (T)Resolve(typeof(T), name);
        }

        /// <summary>
        /// A registered type gives its registration; any other class is made anew, its constructor
        /// with the most parameters filled from the container.
        /// </summary>
        public object Resolve(Type type, string name = "")
        {
            Func<object> registration;
            lock (_registrations)
                _registrations.TryGetValue((type, name), out registration);
            if (registration != null)
                return registration();
            if (type.IsAbstract || name != "")
                throw new InvalidOperationException($"Nothing is registered for {type.Name} {name}");

            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}
