/*
 * Contract for looking up a control's default metadata, in Try-pattern form.
 */
using System;

namespace Obsalin.NETClient.Common.Controls.MetaData
{
    public interface IControlDefaultMetaDataProvider
    {
        Boolean TryGetDefaultMetaDataForControl(Object control, out ControlMetaData controlMetaData);
    }
}
