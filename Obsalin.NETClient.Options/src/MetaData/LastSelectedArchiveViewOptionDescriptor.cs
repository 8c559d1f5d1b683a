/*
 * Describes the option holding the id of the last selected archive view, for six desktop clients.
 * Initialize builds a database key from the application identifier and the name
 * LastSelectedArchiveView, with an empty default string. StringToNullableIntOptionConverter
 * converts the stored text into an int value that may be absent.
 */
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.MetaData
{
    [OptionRegistration(
       usedObsalinClients: new[] { DmsDesktopClient.Generic, DmsDesktopClient.HotfolderService, DmsDesktopClient.LinkDms, DmsDesktopClient.MacDms, DmsDesktopClient.WebDms, DmsDesktopClient.PadDms },
       obsalinOption: ObsalinOptions.LastSelectedArchiveViewId
  )]
public class LastSelectedArchiveViewOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        // No argument checks are made here: a null business layer or database layer raises
        // NullReferenceException when ApplicationIdentifier is read, after IsInitialized has
        // already been set to false.
        public override void Initialize(IBusinessLayer businessLayer)
        {
            this.IsInitialized = false;

            string appIdentifier = businessLayer.DataBase.ApplicationIdentifier;

            this.StorageDestinationOfOptionValue = OptionValueStorageDestination.Database;
            this.OptionKey = CreateOptionKey(StorageDestinationOfOptionValue, appIdentifier, "LastSelectedArchiveView");
            this.OptionName = Messages.LastSelectedArchiveView;
            this.OptionDescription = "";
            this.OptionTitle = Messages.LastSelectedArchiveView;
            this.OptionLabel = "";
            this.DefaultValue = "";
            this.ObsalinOption = ObsalinOptions.LastSelectedArchiveViewId;
            this.CanBeExported = true;

            this.OptionValuesConverter = new StringToNullableIntOptionConverter();

            this.IsInitialized = true;
        }

    }
}
