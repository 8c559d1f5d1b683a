// Stand-in for the index-server client's connection factory and connection; a URL registered by IndexServerArchive.Create reaches that in-process archive.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EloixClient.IndexServer
{
    public class IXProperties : Dictionary<string, string>
    {
        public new string this[string key] { get => TryGetValue(key, out var v) ? v : null; set => base[key] = value; }
    }

    public class IXConnFactory
    {
        public IXConnFactory(string url, string appName, string appVersion) { Url = url; }
        public string Url { get; }

        public IXConnection Create(string user, string password, string computerName, string runAsUser) =>
            new IXConnection(this, IndexServerArchive.Find(Url).Login(user, password, runAsUser, computerName));

        public IXConnection CreateFromTicket(ClientInfo clientInfo) =>
            new IXConnection(this, IndexServerArchive.Find(Url).Resume(clientInfo?.ticket));
    }

    public class IXConnection : IDisposable
    {
        internal IXConnection(IXConnFactory factory, IXSession session)
        {
            Url = factory.Url;
            Session = session;
            Ix = new IXConnIXServicePortIF_2(session);
        }

        internal IXSession Session { get; }
        public string Url { get; }
        public IXConnIXServicePortIF_2 Ix { get; }
        public LoginResult LoginResult => Session.LoginResult;
        public IXServicePortC CONST { get; } = new IXServicePortC();

        public void Logout() => Session.Archive.Logout(Session);
        public void Dispose() => Logout();

        // Copies a local file to an upload URL from checkinDocBegin; returns the value for DocVersion.uploadResult.
        public string Upload(string url, string file) => Session.Archive.Upload(Session, url, file);

        // Copies the file behind a DocVersion.url to a local file.
        public void Download(string url, string file) => Session.Archive.Download(Session, url, file);

        // Stand-in encoding for passwords handed to provideCryptPassword (not a cipher).
        public string EncryptPassword(string password) => IndexServerArchive.EncodePassword(password);

        public static string StaticDateToIso(DateTime date) => date.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

        public static DateTime StaticIsoToDate(string iso, bool asLocalTime)
        {
            if (string.IsNullOrEmpty(iso)) throw new FormatException("Empty ISO date.");
            var s = iso.Replace("-", "").Replace(":", "").Replace("T", "").Replace(" ", "").Replace(".", "");
            s = s.Length >= 14 ? s.Substring(0, 14) : s.Length >= 12 ? s.Substring(0, 12) + "00" : s.Length >= 8 ? s.Substring(0, 8) + "000000" : throw new FormatException("Invalid ISO date: " + iso);
            var d = DateTime.ParseExact(s, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            return asLocalTime ? DateTime.SpecifyKind(d, DateTimeKind.Local) : d;
        }
    }
}
