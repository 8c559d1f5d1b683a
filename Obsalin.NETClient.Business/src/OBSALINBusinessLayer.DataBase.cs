using Obsalin.NETClient.Common.Interfaces.DataBase;

namespace Obsalin.NETClient.Business
{
    public partial class OBSALINBusinessLayer
    {
        /// <summary>
        /// The data base of the running client (paths, registry keys, index-server connection), set
        /// by the host before the services are read.
        /// </summary>
        public IDataBase DataBase { get; set; }
    }
}
