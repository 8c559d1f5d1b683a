/*
 * Wraps a Windows Forms IDataObject so that code written against the WPF IDataObject interface can
 * read and write it. Every member forwards to the matching member of the wrapped object, passing
 * format strings and types through unchanged. The constructor rejects null, so AdaptedDataObject
 * is set for the adapter's whole lifetime.
 */
using System;

namespace Obsalin.NETClient.Common.Helpers
{
    /// <summary>
    /// Lets a Windows Forms data object be read as a WPF data object (e.g. by WPFOutlookDataObject).
    /// </summary>
    public class DataObjectAdapter : System.Windows.IDataObject
    {
        public DataObjectAdapter(System.Windows.Forms.IDataObject dataObject)
        {
            // A null argument throws ArgumentNullException here, so every forwarding member can
            // rely on a wrapped object.
            AdaptedDataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
        }

        /// <summary>
        /// The Windows Forms data object read through this adapter.
        /// </summary>
        public System.Windows.Forms.IDataObject AdaptedDataObject { get; private set; }

        public object GetData(string format)
        {
            return AdaptedDataObject.GetData(format);
        }

        public object GetData(Type format)
        {
            return AdaptedDataObject.GetData(format);
        }

        public object GetData(string format, bool autoConvert)
        {
            return AdaptedDataObject.GetData(format, autoConvert);
        }

        public bool GetDataPresent(string format)
        {
            return AdaptedDataObject.GetDataPresent(format);
        }

        public bool GetDataPresent(Type format)
        {
            return AdaptedDataObject.GetDataPresent(format);
        }

        public bool GetDataPresent(string format, bool autoConvert)
        {
            return AdaptedDataObject.GetDataPresent(format, autoConvert);
        }

        public string[] GetFormats()
        {
            return AdaptedDataObject.GetFormats();
        }

        public string[] GetFormats(bool autoConvert)
        {
            return AdaptedDataObject.GetFormats(autoConvert);
        }

        public void SetData(object data)
        {
            AdaptedDataObject.SetData(data);
        }

        public void SetData(string format, object data)
        {
            AdaptedDataObject.SetData(format, data);
        }

        public void SetData(Type format, object data)
        {
            AdaptedDataObject.SetData(format, data);
        }

        public void SetData(string format, object data, bool autoConvert)
        {
            // The Windows Forms overload takes autoConvert before data, so the arguments are
            // reordered here rather than passed in WPF order.
            AdaptedDataObject.SetData(format, autoConvert, data);
        }
    }
}
