/*
 * Declares read-only login data with property-change notification: a user name, a password held as
 * a SecureString rather than a string, a target IXServer and a save flag.
 */
using Obsalin.NETClient.Common.Helpers;
using System.ComponentModel;
using System.Security;

namespace Obsalin.NETClient.Controls.Common.Interfaces.Provider
{
    public interface ILogInDataProvider : INotifyPropertyChanged
    {
        string UserName { get; }
        SecureString Password { get; }
        IXServer IXServerToConnect { get; }
        bool SavePassword { get; }
    }
}
