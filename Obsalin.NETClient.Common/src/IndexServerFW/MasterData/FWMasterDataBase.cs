/*
 * Base for master data objects: it keeps the interface it was given, exposes that interface's
 * class factory and connection, and raises PropertyChanged, using the calling member's name by
 * default.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Obsalin.NETClient.Common.IndexServerFW.MasterData
{
	public class FWMasterDataBase : INotifyPropertyChanged
	{
		protected FWMasterDataInterface ifc;

		public FWMasterDataBase(FWMasterDataInterface ifc)
		{
			this.ifc = ifc;
		}

		#region INotifyPropertyChanged Implementation

		public event PropertyChangedEventHandler PropertyChanged;

		#region Properties

		public FWMasterDataClassFactory ClassFactory
		{
			get { return ifc.ClassFactory; }
		}

		public FWConnection Conn
		{
			get { return ifc.Conn; }
		}

		#endregion


		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Copying the handler first means a subscriber removed after the null check cannot
			// turn the call into a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
