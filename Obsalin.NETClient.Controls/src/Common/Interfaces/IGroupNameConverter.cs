/*
 * Extends IValueConverter with three write-only properties, so the converter's configuration can
 * be set but never read back through this interface.
 */
using Obsalin.NETClient.Common.Interfaces.Business;

namespace Obsalin.NETClient.Controls.Common.Interfaces
{
    public interface IGroupNameConverter : System.Windows.Data.IValueConverter
    {
        IBusinessLayer BusinessLayer { set; }
        string GroupingForColumn { set; }
        string GroupingByProperty { set; }
    }
}
