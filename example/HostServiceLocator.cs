/*
 * Maps each service type to one object for CommonServiceLocator. Register stores the object under
 * typeof(T), so it is found by the type argument given, and the base class calls the two lookups
 * below.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace CatalogExample
{
    /// <summary>
    /// The host's service locator: one registered instance per service type.
    /// </summary>
    public class HostServiceLocator : ServiceLocatorImplBase
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public void Register<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            // The key is ignored, and a type that was never registered makes the dictionary throw
            // KeyNotFoundException.
            return _services[serviceType];
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            object service;
            return _services.TryGetValue(serviceType, out service) ? new[] { service } : new object[0];
        }
    }
}
