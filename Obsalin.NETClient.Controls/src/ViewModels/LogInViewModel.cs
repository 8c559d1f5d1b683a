using System.ComponentModel;
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.ViewModels
{
    /// <summary>
    /// Connection state of the log-in control: disconnecting stops the automatic check-in and logs the session out of the archive.
    /// </summary>
    public class LogInViewModel : INotifyPropertyChanged
    {
        public LogInViewModel(IBusinessLayer businessLayer)
        {
            BusinessLayer = businessLayer;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IBusinessLayer BusinessLayer { get; }

        public bool IsConnected => BusinessLayer?.DataBase?.IXConnection != null;

        /// <summary>
        /// Logs out of the archive and drops the connection.
        /// </summary>
        public void Disconnect()
        {
            var dataBase = BusinessLayer?.DataBase;
            var connection = dataBase?.IXConnection;
            if (connection == null)
            {
                return;
            }
            BusinessLayer.AutomaticallyCheckInService?.Stop();
            dataBase.IXConnection = null;
            connection.Dispose();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsConnected)));
        }
    }
}
