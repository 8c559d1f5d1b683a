/*
 * Adds to the index-server provider a private field for the client's data base.
 */
using Obsalin.NETClient.Common.Interfaces.DataBase;

namespace Obsalin.NETClient.Business.Provider
{
    public partial class IXServerProvider
    {
        private IDataBase _dataBaseLayer;
    }
}
