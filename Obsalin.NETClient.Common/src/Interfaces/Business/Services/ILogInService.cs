using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Threading;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;

namespace Obsalin.NETClient.Common.Interfaces.Business.Services
{
   /// <summary>
   /// Service responsible the dialog sequence and all actions and dependent services in order to log in
   /// </summary>
   public interface ILogInService : IDisposable, INotifyPropertyChanged
   {
      /// <summary>
      /// Gets a value indicating whether this instance is disposed.
      /// </summary>
      /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
      bool IsDisposed { get; }


      /// <summary>
      /// Logs in to the OBSALIN-Server using single-sign-on.
      /// </summary>
      /// <param name="ixServerToConnect">The IX server to connect a new connection with.</param>
      /// <returns>Null if no connection could be established, otherwise datastructure containing information about
      /// connection to the OBSALIN-Server</returns>
      FWConnection SSOLogIn(IXServer ixServerToConnect);


      /// <summary>
      /// Logs in.
      /// </summary>
      /// <param name="ixServerToConnect">The ix server to connect.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>FWConnection.</returns>
      /// <exception cref="System.Exception">No IX-Server found to log in</exception>
      Task<FWConnection> SSOLogInAsync(IXServer ixServerToConnect, CancellationToken cancellationToken);


      /// <summary>
      /// Logs in to the OBSALIN-Server with username / password check first.
      /// </summary>
      /// <param name="ixServer">The ix server to login on.</param>
      /// <param name="userName">Name of the user.</param>
      /// <param name="password">The un hashed password.</param>
      /// <returns>FWConnection.</returns>
      FWConnection LogIn(IXServer ixServer, string userName, string password);


      /// <summary>
      /// Logs in to the OBSALIN-Server with username / password check first.
      /// </summary>
      /// <param name="ixServerToConnect">The ix server to connect.</param>
      /// <param name="userName">Name of the user.</param>
      /// <param name="password">The password.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns>FWConnection.</returns>
      Task<FWConnection> LogInAsync(IXServer ixServerToConnect, string userName, string password, CancellationToken cancellationToken);


      /// <summary>
      /// Disconnects the ix connection.
      /// </summary>
      /// <param name="ixConnection">The ix connection.</param>
      bool DisConnect(FWConnection ixConnection);


      /// <summary>
      /// Determines whether a IX server is reachable or not..
      /// </summary>
      /// <param name="ixServer">The ix server.</param>
      /// <returns><c>true</c> if [is reachable] [the specified ix server]; otherwise, <c>false</c>.</returns>
      bool IsReachable(IXServer ixServer);


      /// <summary>
      /// Determines whether a IX server is reachable or not..
      /// </summary>
      /// <param name="ixServer">The ix server.</param>
      /// <param name="cancellationToken">The cancellation token.</param>
      /// <returns><c>true</c> if [is reachable] [the specified ix server]; otherwise, <c>false</c>.</returns>
      Task<bool> IsReachableAsync(IXServer ixServer, CancellationToken cancellationToken);


      /// <summary>
      /// Gets the last user which has been logged in.
      /// </summary>
      /// <returns>System.String.</returns>
      string GetLastLoggedUser();


      /// <summary>
      /// Saves the last logged user data.
      /// </summary>
      /// <param name="userName">Name of the user.</param>
      void SaveLastLoggedUserData(string userName);
   }
}
