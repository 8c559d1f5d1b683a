/*
 * Resolves services by their interface type and keeps each created instance for as long as the
 * manager lives. GetService looks in its cache first, then in the fixed table of this assembly's
 * services, and last searches the loaded assemblies named "Obsalin." for a matching public class.
 * A lookup that finds nothing returns null and is not cached, so the search runs again on the next
 * request. Dispose disposes each cached service that implements IDisposable and empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Common.Services;
using Obsalin.NETClient.Common.Services.HelpServices;
using Obsalin.NETClient.Common.Services.LoggingServices;

namespace Obsalin.NETClient.Common.Services
{
    /// <summary>
    /// Creates each service on first request and keeps it. The services of this assembly are created directly;
    /// for any other service interface the first public class with a parameterless constructor implementing it
    /// in the loaded Obsalin assemblies is used (e.g. the message box service of the controls).
    /// </summary>
    public class DefaultServiceManager : CommonServiceManager
    {
        /// <summary>
        /// The table holds factories rather than instances, so a service listed here is only
        /// created when it is first requested, and each manager gets its own instance.
        /// </summary>
        private static readonly Dictionary<Type, Func<object>> OwnServices = new Dictionary<Type, Func<object>>
        {
            { typeof(ILoggingService), () => new LoggingService() },
            { typeof(IHelpServices), () => new ApplicationHelpServices() },
            { typeof(IInteropWindowServices), () => new InteropWindowServices() },
            { typeof(INotificationService), () => new NotificationService() },
            { typeof(IArchiveDocumentDownloadLimitationService), () => new ArchiveDocumentDownloadLimitationService() },
        };

        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public override object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException(nameof(serviceType));
            }
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            // The lock covers lookup, creation and storing together, so two threads asking for the
            // same type get the same instance; a service constructor therefore runs while the lock
            // is held.
            lock (_services)
            {
                object service;
                if (!_services.TryGetValue(serviceType, out service))
                {
                    Func<object> create;
                    service = OwnServices.TryGetValue(serviceType, out create) ? create() : CreateFromLoadedAssemblies(serviceType);
                    if (service != null)
                    {
                        _services[serviceType] = service;
                    }
                }
                return service;
            }
        }

        public override void Dispose(bool isDisposing)
        {
            if (isDisposing && !IsDisposed)
            {
                lock (_services)
                {
                    foreach (var disposable in _services.Values.OfType<IDisposable>())
                    {
                        disposable.Dispose();
                    }
                    _services.Clear();
                }
            }
            // IsDisposed is set even when isDisposing is false, so from then on GetService throws
            // ObjectDisposedException; if this manager is the shared instance, that instance is
            // reset to null.
            IsDisposed = true;
            if (instance == this)
            {
                instance = null;
            }
        }

        private static object CreateFromLoadedAssemblies(Type serviceType)
        {
            // Assemblies are taken in AppDomain order and the name prefix is compared ordinally,
            // so case matters; within an assembly only the first matching type is used, and the
            // first assembly that has one ends the search.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name.StartsWith("Obsalin.", StringComparison.Ordinal)))
            {
                Type implementation = assembly.GetLoadableTypes().FirstOrDefault(t => t.IsPublic && t.IsClass && !t.IsAbstract && serviceType.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null);
                if (implementation != null)
                {
                    return Activator.CreateInstance(implementation);
                }
            }
            return null;
        }
    }
}
