/*
 * Builds a Word control definition module, integrates its components into a new ADXAddinModule,
 * and collects the buttons of every group on the archive ribbon tab.
 */
using System.Linq;
using AddinExpress.MSO;
using Obsalin.NETClient.OfficeClients.Application;
using Obsalin.NETClient.OfficeClients.Application.AddInModules;
using Obsalin.NETClient.OfficeClients.Controls;
using Obsalin.NETClient.StaticData;
using Xunit;
using Functions = Obsalin.NETClient.Common.Helpers.Functions;

namespace Obsalin.Tests.OfficeClients
{
    // The archive tab opens the options window (function 35) under its caption; the help (32) has no button.
    public class ArchiveTabOptionsWindowTests
    {
        [Fact]
        public void TheArchiveTabHoldsTheOptionsWindowAndNoHelp()
        {
            var word = new ControlDefinitionAddInModule { OfficeApplicationType = OfficeApplicationType.Word, TabLetterStyle = TabLetterStyle.None };
            ObsalinClientForMicrosoftOfficeAddInModule.IntegrateComponents(new ADXAddinModule(), word);
            // Each button's Tag holds its Functions value, which is how the buttons are identified
            // below.
            var buttons = word.archiveRibbonTab.Controls.SelectMany(g => g.Controls).ToList();

            // Single() also proves that the options function has exactly one button on the tab.
            Assert.Equal(Messages.OfficeConfiguration, buttons.Single(b => (Functions)b.Tag == Functions.ShowApplicationConfiguration).Caption);
            Assert.DoesNotContain(buttons, b => (Functions)b.Tag == Functions.ShowApplicationHelp);
        }
    }
}
