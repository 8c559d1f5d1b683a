/*
 * Checks the factory that gives the options window a view model for each option and user. The
 * factory is built with user 7 as the current user. RegisterDefaults runs in the constructor,
 * which xUnit calls again for each test, so the Remove in one test doesn't affect the other.
 */
using System;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.ViewModels.OptionControls;
using Xunit;

namespace Obsalin.Tests.Options
{
    // The options window gets the view model of each option from the factory, for the edited user.
    public class OptionViewModelFactoryTests
    {
        const int CurrentUser = 7, OtherUser = 8;
        readonly OptionViewModelFactory factory = new OptionViewModelFactory(CurrentUser);

        public OptionViewModelFactoryTests()
        {
            factory.RegisterDefaults();
        }

        [Fact]
        public void ViewModelsAreMadeByOptionOrTypeAndSomeOnlyForTheCurrentUser()
        {
            var deleteMail = Assert.IsType<BoolOptionViewModel>(factory.Create(ObsalinOptions.DeleteEMailAfterArchivingInOutlook, OtherUser));
            Assert.Equal(ObsalinOptions.DeleteEMailAfterArchivingInOutlook, deleteMail.OptionIdentifier);
            Assert.IsType<DuplicateFileSavingModeOptionViewModel>(factory.Create<DuplicateFileSavingModeOptionViewModel>(OtherUser));

            Assert.IsType<LoggingOptionViewModel>(factory.Create<LoggingOptionViewModel>(CurrentUser));
            // The logging view model is made only for the current user; for any other user, Create
            // returns null.
            Assert.Null(factory.Create<LoggingOptionViewModel>(OtherUser));
        }

        [Fact]
        public void RemovedOptionGivesNoViewModelAndUnknownOptionFails()
        {
            factory.Remove(ObsalinOptions.DeleteEMailAfterArchivingInOutlook);

            Assert.Null(factory.Create(ObsalinOptions.DeleteEMailAfterArchivingInOutlook, CurrentUser));
            // ObsalinOptions.None has no registration, so Create throws, whereas a removed option
            // gives null.
            Assert.Throws<InvalidOperationException>(() => factory.Create(ObsalinOptions.None, CurrentUser));
        }
    }
}
