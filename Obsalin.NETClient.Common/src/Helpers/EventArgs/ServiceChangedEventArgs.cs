/*
 * Event data for a replaced service: the service before and after the change and the service's
 * name, all set once at construction and not checked for null.
 */
namespace Obsalin.NETClient.Common.Helpers.EventArgs
{
    using System;

    public class ServiceChangedEventArgs : EventArgs
    {
        public ServiceChangedEventArgs(object oldService, object newService, string serviceName)
        {
            OldService = oldService;
            NewService = newService;
            ServiceName = serviceName;
        }

        public object OldService { get; private set; }
        public object NewService { get; private set; }
        public string ServiceName { get; private set; }
    }
}
