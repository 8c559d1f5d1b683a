using Obsalin.NETClient.Common.Interfaces.DataBase;

namespace Obsalin.NETClient.Business.Services
{
    public partial class UserRightsServices
    {
        /// <summary>
        /// The data base whose index-server connection the rights are read from; the business layer
        /// sets it on every read of its UserRightServices.
        /// </summary>
        public IDataBase DataBase { get; set; }
    }
}
