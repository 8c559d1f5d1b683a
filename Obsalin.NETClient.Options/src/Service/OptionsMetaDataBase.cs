/*
 * Builds a map from option key to option descriptor by scanning this assembly for non-abstract
 * types that carry OptionRegistrationAttribute, creating each one with Activator and initializing
 * it with the business layer. The client is parsed from the database's application type name: when
 * it parses, only types whose SupportedClients contain it are taken, and when it does not, every
 * registered type is taken. The query methods only read the map, so they return nothing until
 * Initialize has run and nothing again after Dispose has emptied it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.MetaData;

namespace Obsalin.NETClient.Options.Service
{
    /// <summary>
    /// Holds the descriptors of the options, found through their <see cref="OptionRegistrationAttribute"/>.
    /// When the application type names a <see cref="DmsDesktopClient"/>, only the options registered for that client are taken.
    /// </summary>
    public class OptionsMetaDataBase : IOptionsMetaDataBase
    {
        #region Fields

        /// <summary>
        /// One descriptor per option: a later registration with the same key replaces the earlier
        /// one (see the indexer assignment in Initialize).
        /// </summary>
        private readonly Dictionary<ObsalinOptions, IPredefinedOptionDescriptor> _descriptors = new Dictionary<ObsalinOptions, IPredefinedOptionDescriptor>();

        #endregion

        #region Properties

        public bool IsDisposed { get; private set; }

        public bool IsInitialized { get; private set; }

        public DmsDesktopClient CurrentDmsDesktopClient { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates and initializes the descriptors of all options registered for the current client.
        /// </summary>
        public void Initialize(IBusinessLayer businessLayer)
        {
            if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));

            // Clearing first lets Initialize be called again to rebuild the map, for example after
            // the client has changed.
            IsInitialized = false;
            _descriptors.Clear();

            DmsDesktopClient currentClient;
            // Enum.TryParse returns false for a null or unknown name, and then no client filter
            // applies; CurrentDmsDesktopClient still receives the enum's default value in that
            // case. A numeric string parses even when it names no defined member.
            var isClientKnown = Enum.TryParse(businessLayer.DataBase?.ApplicationTypeName, out currentClient);
            CurrentDmsDesktopClient = currentClient;

            foreach (var type in GetTypes(typeof(OptionsMetaDataBase).Assembly))
            {
                try
                {
                    // With inherit set to false, the attribute must be declared on the type
                    // itself; a subclass of a registered type is not picked up.
                    var registration = type.GetCustomAttribute<OptionRegistrationAttribute>(false);
                    if (registration == null || type.IsAbstract)
                    {
                        continue;
                    }
                    // A null SupportedClients counts as empty, so when the client is known such an
                    // option is left out.
                    if (isClientKnown && !(registration.SupportedClients ?? new DmsDesktopClient[0]).Contains(currentClient))
                    {
                        continue;
                    }

                    // Assigning by indexer means that on a duplicate key the last type scanned
                    // wins.
                    _descriptors[registration.ObsalinOption] = CreateDescriptor(type, businessLayer);
                }
                catch (Exception e)
                {
                    // A failing descriptor is logged and skipped, so the other options still load
                    // and the map simply lacks this one.
                    this.LogError($"Initializing the option descriptor {type.FullName} failed.", e);
                }
            }

            // This is set even when some descriptors failed, so IsInitialized does not mean that
            // every option is present.
            IsInitialized = true;
        }

        public IReadOnlyList<Option> GetOptionsFromMetaData()
        {
            // Calls GetOption on every descriptor each time and returns a fresh list in the
            // dictionary's enumeration order.
            return _descriptors.Values.Select(d => d.GetOption()).ToList();
        }

        public IPredefinedOptionDescriptor GetMetaDataOfOption(ObsalinOptions optionKey)
        {
            IPredefinedOptionDescriptor descriptor;
            // Returns null for an option that is unknown or was filtered out for the current
            // client.
            return _descriptors.TryGetValue(optionKey, out descriptor) ? descriptor : null;
        }

        public HashSet<ObsalinOptions> GetExportableOptions()
        {
            return new HashSet<ObsalinOptions>(_descriptors.Values.Where(d => d.CanBeExported).Select(d => d.ObsalinOption));
        }

        public void Dispose()
        {
            // Only the map is emptied; IsInitialized stays as it was.
            _descriptors.Clear();
            IsDisposed = true;
        }

        private static IPredefinedOptionDescriptor CreateDescriptor(Type type, IBusinessLayer businessLayer)
        {
            // The type needs a parameterless constructor and must derive from
            // OptionDescriptorBase, otherwise this throws; Initialize catches and logs the
            // exception.
            var descriptor = (OptionDescriptorBase)Activator.CreateInstance(type);
            descriptor.Initialize(businessLayer);
            // The descriptor must also implement IPredefinedOptionDescriptor, or this cast throws
            // as well.
            return (IPredefinedOptionDescriptor)descriptor;
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types that failed to load show up as null entries in Types; dropping them lets
                // the scan go on with the types that did load.
                return e.Types.Where(t => t != null);
            }
        }

        #endregion
    }
}
