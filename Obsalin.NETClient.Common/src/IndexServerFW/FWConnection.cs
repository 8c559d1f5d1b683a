/*
 * Wraps one logged-in index-server connection. It gives the service port (Ix), the session data,
 * the content functions (entries, documents, downloads, searches) and the master data, plus the
 * helpers for ISO dates, length limits and server exceptions. The session options name the profile
 * folder; the directories manager derives the checkout and temp folders from it.
 */
using System;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.IndexServerFW.MasterData;
using Obsalin.NETClient.Common.IndexServerFW.Session;

namespace Obsalin.NETClient.Common.IndexServerFW
{
    public class FWConnection : IDisposable
    {
        internal readonly FWInternalConnection internalConnection;
        private bool _loggedOut;

        public FWConnection(IXConnection ixConnection, IXProperties sessionOptions)
        {
            if (ixConnection == null)
            {
                throw new ArgumentNullException("ixConnection");
            }
            internalConnection = new FWInternalConnection(ixConnection);
            SessionOptions = sessionOptions ?? new IXProperties();
            Session = new FWSession(ixConnection.LoginResult);
            Content = new FWContentInterface(this);
            MasterData = new FWMasterDataInterface(this);
            // Without a profile folder there are no checkout and temp folders to derive.
            if (!string.IsNullOrEmpty(SessionOptions[FWDirectoriesManager.IX_CLIENT_PROFILES_DIRECTORY_PATH]))
            {
                FWDirectoriesManager.Instance.Initialize(SessionOptions);
            }
        }

        #region Properties

        public IXConnIXServicePortIF_2 Ix => internalConnection.IxConnection.Ix;

        public IXServicePortC CONST => internalConnection.IxConnection.CONST;

        public FWSession Session { get; }

        public FWContentInterface Content { get; }

        public FWMasterDataInterface MasterData { get; }

        public FWEvents Events { get; } = new FWEvents();

        public IXProperties SessionOptions { get; }

        public string IxUrl => internalConnection.IxConnection.Url;

        /// <summary>
        /// The archive is named after its root folder.
        /// </summary>
        public string ArcName => Content.RootFolder.Name;

        #endregion

        #region Methods

        public string Truncate(string value, int maxLength)
        {
            return value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        public string DateToIso(DateTime date)
        {
            return IXConnection.StaticDateToIso(date);
        }

        /// <summary>
        /// An empty ISO text gives null.
        /// </summary>
        public DateTime? IsoToDate(string iso)
        {
            return string.IsNullOrEmpty(iso) ? (DateTime?)null : IXConnection.StaticIsoToDate(iso, true);
        }

        public string EncryptPassword(string password)
        {
            return internalConnection.IxConnection.EncryptPassword(password);
        }

        /// <summary>
        /// True when the server's exception data parsed from the message carry the given type.
        /// </summary>
        public bool IsException(Exception ex, int exceptionType)
        {
            IXExceptionData data = ex == null ? null : Ix.parseException(ex.Message);
            return data != null && data.exceptionType == exceptionType;
        }

        /// <summary>
        /// Ends the session once; later calls do nothing.
        /// </summary>
        public void Logout()
        {
            if (!_loggedOut)
            {
                _loggedOut = true;
                internalConnection.IxConnection.Logout();
            }
        }

        public void Dispose()
        {
            Logout();
        }

        #endregion
    }

    /// <summary>
    /// The client connection behind an FWConnection and the caches the master data share.
    /// </summary>
    internal class FWInternalConnection
    {
        internal FWInternalConnection(IXConnection ixConnection)
        {
            IxConnection = ixConnection;
            ColorDataCache = new FWColorDataCache(ixConnection);
        }

        internal IXConnection IxConnection { get; }

        internal FWColorDataCache ColorDataCache { get; }
    }

    /// <summary>
    /// The server's colour list, read once on first use and again after Invalidate. Keys match a
    /// colour's name, guid or id.
    /// </summary>
    internal class FWColorDataCache
    {
        private readonly IXConnection _ixConnection;
        private ColorData[] _items;

        internal FWColorDataCache(IXConnection ixConnection)
        {
            _ixConnection = ixConnection;
        }

        internal ColorData[] Items
        {
            get
            {
                ColorData[] items = _items;
                if (items == null)
                {
                    _items = items = _ixConnection.Ix.checkoutColors(LockC.NO) ?? new ColorData[0];
                }
                return items;
            }
        }

        internal bool TryGetValue(string key, out ColorData value)
        {
            value = Array.Find(Items, c => c.name == key || c.guid == key || c.id.ToString() == key);
            return value != null;
        }

        internal void Invalidate()
        {
            _items = null;
        }
    }
}
