/*
 * Scans the Options assembly for concrete types carrying OptionRegistrationAttribute. It checks
 * that no option is registered twice, and that each option in a fixed list of options the jobs
 * read is among the registered ones.
 */
using System;
using System.Linq;
using System.Reflection;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Attributes;
using Obsalin.NETClient.Options.Service;
using Xunit;

namespace Obsalin.Tests.Options
{
    // The keys that the jobs read meet the descriptors that the Options assembly registers (OptionsMetaDataBase keys them by [OptionRegistration]).
    public class OptionRegistrationTests
    {
        [Fact]
        public void OptionsReadByTheJobsHaveADescriptorUnderTheirKey()
        {
            var assembly = typeof(OptionsMetaDataBase).Assembly;
            Type[] types;
            // If some types fail to load, the loadable ones are taken from the exception, whose
            // Types array holds null for each type that failed.
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            var registered = types.Where(t => !t.IsAbstract)
                .Select(t => t.GetCustomAttribute<OptionRegistrationAttribute>(false))
                .Where(a => a != null).Select(a => a.ObsalinOption).ToList();

            // Equal counts before and after Distinct mean that no option has two descriptors.
            Assert.Equal(registered.Count, registered.Distinct().Count());
            var read = new[]
            {
                ObsalinOptions.MaximumNumberOfSearchResults, ObsalinOptions.DuplicateFileSavingMode, ObsalinOptions.DefaultStructureDocMask,
                ObsalinOptions.MESSAGE_DOCUMENT_OPENED_REMARKS_NOT_VALID, ObsalinOptions.MapiFolderAutomaticallyMailsArchivingSettings,
                ObsalinOptions.ShowCommentDlgOnCheckInOfCheckedOutDocument, ObsalinOptions.EnabledFunctions, ObsalinOptions.AjustDocDateOnCheckIn,
                ObsalinOptions.ShowWarningMsgIfExpiryDateIsSetInIndexData, ObsalinOptions.MailArchivingModeType, ObsalinOptions.TransferIndexDataOfArchiveToDocument
            };
            // Asserting that the missing ones are empty lists any unregistered option in the
            // failure message.
            Assert.Empty(read.Where(o => !registered.Contains(o)));
        }
    }
}
