/*
 * Starts the Outlook client from the add-in module's host application object and hands the Outlook
 * wrapper to its presentation layer. It then registers each form item class found in the add-in's
 * assembly with the forms manager. When both a business solution manager and a ribbon manager
 * exist, definition updates reach the ribbon, and each new archive connection asks the server for
 * fresh definitions. Dispose unhooks the data base handler and disposes the client.
 */
using AddinExpress.OL;
using Obsalin.NETClient.BusinessSolutions.Managers;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Configuration;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXAddIn;
using Obsalin.NETClient.OfficeClients.Interfaces.ADXCollectionItem;
using Obsalin.NETClient.OfficeClients.Interfaces.MicrosoftOffice.Application;
using Obsalin.NETClient.Common.Interfaces.DataBase;
using System;
using System.ComponentModel;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obsalin.NETClient.OfficeClients.Application.AddInModules
{
    /// <summary>
    ///   Starts the OBSALIN client in outlook: creates the client over the outlook host and registers the add-in's
    ///   outlook forms (the <see cref="IADXOlFormCollectionItem"/> classes of its assembly) with its forms manager,
    ///   so that outlook shows them.
    /// </summary>
    public class ObsalinClientForMicrosoftOutlookAddInModule : IDisposable
    {
        public ObsalinClientForMicrosoftOutlookAddInModule(IMicrosoftOutlook microsoftOutlook, IADXOutlookAddin outlookAddin, ApplicationConfiguration appConfiguration, BusinessSolutionActionDefinitionManager businessSolutionManager)
        {
            // The host application object must be Outlook's; any other host makes this cast throw.
            ObsalinClientForMicrosoftOutlook = new ObsalinClientForMicrosoftOutlook(((Outlook._Application)outlookAddin.AddInModule.HostApplication).Application);
            ObsalinClientForMicrosoftOutlook.PresentationLayer.MicrosoftOutlook = microsoftOutlook;

            // A form that fails is logged and skipped, but an exception from the assembly scan
            // itself leaves the constructor.
            RegisterOutlookForms(outlookAddin);

            // the business-solution tabs follow the action definitions, which are updated from the archive once connected
            _businessSolutionManager = businessSolutionManager;
            // Without both, no handler is attached, so DataBase_PropertyChanged only runs when
            // _businessSolutionManager is set.
            if (_businessSolutionManager != null && outlookAddin.BusinessSolutionRibbonManager != null)
            {
                _businessSolutionManager.ActionDefinitionsUpdated += outlookAddin.BusinessSolutionRibbonManager.OnActionDefinitionsUpdated;
                ObsalinClientForMicrosoftOutlook.CommonDataLayer.BusinessLayer.DataBase.PropertyChanged += DataBase_PropertyChanged;
            }
        }

        private readonly BusinessSolutionActionDefinitionManager _businessSolutionManager;

        private void DataBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var businessLayer = ObsalinClientForMicrosoftOutlook?.CommonDataLayer?.BusinessLayer;
            // Only a change to a non-null connection counts; losing the connection (null) triggers
            // nothing.
            if (e.PropertyName == nameof(IDataBase.IXConnection) && businessLayer?.DataBase.IXConnection != null)
            {
                _businessSolutionManager.UpdateActionDefinitionsAsyncFromServer(businessLayer);
            }
        }

        public ObsalinClientForMicrosoftOutlook ObsalinClientForMicrosoftOutlook { get; private set; }

        private static void RegisterOutlookForms(IADXOutlookAddin outlookAddin)
        {
            // Interfaces are abstract and so excluded. Only types with a public parameterless
            // constructor remain, which Activator needs.
            var itemTypes = outlookAddin.GetType().Assembly.GetTypes()
              .Where(type => typeof(IADXOlFormCollectionItem).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);

            foreach (var itemType in itemTypes)
            {
                try
                {
                    var item = (IADXOlFormCollectionItem)Activator.CreateInstance(itemType);
                    // A form whose Item is not an ADXOlFormsCollectionItem throws here and is
                    // logged below.
                    outlookAddin.ADXOlFormsManager.Items.Add((ADXOlFormsCollectionItem)item.Item);
                }
                catch (Exception exp)
                {
                    typeof(ObsalinClientForMicrosoftOutlookAddInModule).LogError($"While registering the outlook form item {itemType} an error has occured.", exp);
                }
            }
        }

        public void Dispose()
        {
            // The handler is unhooked only if the chain still exists. After the first Dispose the
            // client is null, so a second call does nothing.
            if (ObsalinClientForMicrosoftOutlook?.CommonDataLayer?.BusinessLayer?.DataBase != null)
            {
                ObsalinClientForMicrosoftOutlook.CommonDataLayer.BusinessLayer.DataBase.PropertyChanged -= DataBase_PropertyChanged;
            }

            ObsalinClientForMicrosoftOutlook?.Dispose();
            ObsalinClientForMicrosoftOutlook = null;
        }
    }
}
