using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Common.Converter;
using Obsalin.NETClient.StaticData;
using System;
using System.Windows.Controls;

namespace Obsalin.NETClient.Options.MetaData
{
    /// <summary>
    /// Describes meta data of the "MainTaskPaneLocation" options key.
    /// </summary>
    [OptionRegistration(new[] { DmsDesktopClient.AMP, DmsDesktopClient.SAP, DmsDesktopClient.Test }, ObsalinOptions.MainTaskPaneLocation)]
    public class MainTaskPaneLocationOptionDescriptor : OptionDescriptorBase, IPredefinedOptionDescriptor
    {
        /// <summary>
        /// Initializes an instance of type <see cref="MainTaskPaneLocationOptionDescriptor"/>.
        /// </summary>
        public MainTaskPaneLocationOptionDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Initializes the given IBusinessLayer as required. This depends on the option type and should be used to set MetaData.
        /// </summary>
        /// <param name="businessLayer">
        /// Reference to business layer.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Throws if the given argument is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Throws if database-layer is null.
        /// </exception>
        public override void Initialize(IBusinessLayer businessLayer)
        {
            if (businessLayer == null)
            {
                throw new ArgumentNullException("businessLayer");
            }

            if (businessLayer.DataBase == null)
            {
                throw new ArgumentException("Reference to database layer in business layer is null.");
            }

            IsInitialized = false;

            StorageDestinationOfOptionValue = OptionValueStorageDestination.ObsalinCommonEnvironment;
            OptionKey = @"Software\OBSALIN Digital\ELOoutl\Options\OfficeUI\MainTaskPaneLocation";
            OptionName = Messages.OBSALINSection;
            OptionDescription = Messages.ConfigureIfOBSALINSectionShouldBeShownOnTheRightOrOnTheLeftSide;
            OptionTitle = Messages.OBSALINSection;
            OptionLabel = string.Empty;
            DefaultValue = Enum.GetName(typeof(Dock), Dock.Right);

            ObsalinOption = ObsalinOptions.MainTaskPaneLocation;

            CanBeExported = false;

            OptionValuesConverter = new StringToEnumValueConverter(typeof(Dock));

            IsInitialized = true;
        }
    }
}
