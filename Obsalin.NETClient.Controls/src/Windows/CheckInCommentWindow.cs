using System.Windows;
using System.Windows.Controls;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Controls.Windows
{
    /// <summary>
    /// Asks for version and comment of a document version that is checked in.
    /// </summary>
    public class CheckInCommentWindow : Window
    {
        /// <param name="documentName">Name of the document.</param>
        /// <param name="lastVersion">The version label of the current version in the archive (may be null).</param>
        /// <param name="version">The proposed label of the new version.</param>
        /// <param name="adjustDocDateToToday">Whether the document date is set to today.</param>
        /// <param name="businessLayer">Gives the lengths the index server allows for version and comment.</param>
        /// <param name="isShowDialogAgainVisible">Whether the user can switch the dialog off ("show again").</param>
        public CheckInCommentWindow(string documentName, string lastVersion, string version, bool adjustDocDateToToday, IBusinessLayer businessLayer, bool isShowDialogAgainVisible)
        {
            BusinessLayer = businessLayer;
            Title = Messages.CheckIn + " - " + documentName;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            int maxVersionLength = 0;
            int maxCommentLength = 0;
            var connection = businessLayer != null && businessLayer.DataBase != null ? businessLayer.DataBase.IXConnection : null;
            if (connection != null)
            {
                maxVersionLength = connection.CONST.DOC_VERSION.lnVersion;
                maxCommentLength = connection.CONST.DOC_VERSION.lnComment;
            }

            CheckInDocCommentUCtrl = new CheckInDocCommentControl(lastVersion, version, adjustDocDateToToday, maxVersionLength, maxCommentLength, isShowDialogAgainVisible);
            var header = new TextBlock { Text = documentName, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 8) };
            Content = DialogContent.CreateLayout(header, CheckInDocCommentUCtrl, DialogContent.CreateOkCancelButtons(this));
        }

        public IBusinessLayer BusinessLayer { get; private set; }

        public CheckInDocCommentControl CheckInDocCommentUCtrl { get; private set; }
    }
}
