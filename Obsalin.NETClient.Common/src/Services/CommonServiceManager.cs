/*
 * Acts as the process-wide service lookup. Instance creates a DefaultServiceManager on first
 * access unless a subclass has already assigned the protected static field. The typed properties
 * resolve each service through GetService<T>. Subclasses supply both the lookup and the disposal.
 */
using System;

using Obsalin.NETClient.Common.Helpers.Exceptions;
using Obsalin.NETClient.Common.Interfaces.Common.Services;

namespace Obsalin.NETClient.Common.Services
{
    public abstract class CommonServiceManager : IServiceProvider, IDisposable
    {
        protected static CommonServiceManager instance;

        public abstract object GetService(Type serviceType);

        public abstract void Dispose(bool isDisposing);

        /// <summary>
        /// Calls the subclass's Dispose(true); setting IsDisposed is left to the subclass.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; protected set; }

        public static CommonServiceManager Instance
        {
            get
            {
                // The default manager is created only on first access and only when no instance
                // has been set.
                if (instance == null)
                {
                    instance = new DefaultServiceManager();
                }
                return instance;
            }
        }

        public virtual ILoggingService LoggingService
        {
            get { return GetService<ILoggingService>(); }
        }

        public virtual IHelpServices HelpServices
        {
            get { return GetService<IHelpServices>(); }
        }

        public virtual IInteropWindowServices InteropWindowServices
        {
            get { return GetService<IInteropWindowServices>(); }
        }

        public virtual IMessageService MessageBoxService
        {
            get { return GetService<IMessageService>(); }
        }

        public virtual IArchiveDocumentDownloadLimitationService ArchiveDocumentDownloadLimitationService
        {
            get { return GetService<IArchiveDocumentDownloadLimitationService>(); }
        }

        public virtual INotificationService NotificationService
        {
            get { return GetService<INotificationService>(); }
        }

        public T GetService<T>() where T : class
        {
            // Because of the as-cast, a missing service and a service of the wrong type both end
            // in ServiceNotFoundException, so callers never receive null.
            var requestedService = GetService(typeof(T)) as T;
            if (requestedService == null)
            {
                throw new ServiceNotFoundException();
            }

            return requestedService;
        }
    }
}
