/*
 * Builds a question dialog on the shared task options window that asks whether dragged archive
 * entries should be moved, referenced or copied. The constructor fills the title, the instruction
 * and the detail text with the entry name or a comma-separated list of names, turns on a "don't
 * show again" verification box and adds three command buttons with ids 1, 2 and 3. After the
 * dialog returns, ResultDragAndDropArchiveEntryAction maps the chosen button id back to a
 * drag-and-drop action, and IsSaveInOptionsChecked reports the verification box.
 */
using System.Collections.Generic;
using System.Linq;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Controls.Common;
using Obsalin.NETClient.Controls.Windows.TaskOptionsWindow;
using Obsalin.NETClient.StaticData;
using System;

namespace Obsalin.NETClient.Controls.Windows
{
    public class MoveReferenceOrCopyDocumentTaskOptionsWindow : TaskOptionsWindow.TaskOptionsWindow
    {
        #region Constructor

        /// <summary>
        /// Convenience overload that wraps a single entry in a list, so it gets the singular
        /// message below.
        /// </summary>
        public MoveReferenceOrCopyDocumentTaskOptionsWindow(IBusinessLayer businessLayer, FWSord questionableSord)
            : this(businessLayer, new List<FWSord> { questionableSord })
        {
        }

        /// <summary>
        /// Creates a new window asking whether the given entries are moved, referenced or copied.
        /// </summary>
        public MoveReferenceOrCopyDocumentTaskOptionsWindow(IBusinessLayer businessLayer, ICollection<FWSord> questionableSords)
        {
            // Only the business layer is checked here; the collection is used directly below.
            if (businessLayer == null)
                throw new ArgumentNullException("businessLayer");

            BusinessLayer = businessLayer;
            WindowTitle = Messages.MoveOrCreateReference;

            MainIconType = DialogIconType.Question;
            MainInstruction = Messages.MoveOrCreateReferenceToElements;

            // With an empty collection neither branch runs, and MainInstructionDetails stays
            // unset.
            if (questionableSords.Count == 1)
            {
                MainInstructionDetails = string.Format(Messages.YouMovedTheEntry, questionableSords.First().Name);
            }
            else if (questionableSords.Count > 1)
            {
                // Names are joined with ", ": for "A" and "B" the loop gives "A, B, " and TrimEnd
                // leaves "A, B". TrimEnd also strips trailing commas or spaces that are part of
                // the last name.
                string itemNames = string.Empty;

                foreach (FWSord questionableSord in questionableSords)
                    itemNames += questionableSord.Name + ", ";

                itemNames = itemNames.TrimEnd(' ', ',');
                MainInstructionDetails = string.Format(Messages.YouMovedTheEntries, itemNames);
            }

            #region Verification

            // Turns on the "don't show again" checkbox that IsSaveInOptionsChecked reads
            // afterwards.
            ShowVerification = true;
            VerificationHeader = Messages.SaveAndDontShowDialogAgain;
            // Tells the user where the dialog can be turned back on, by building a menu path from
            // two message strings.
            VerificationDetails = string.Format(Messages.YouCanActivateThisDialogInConfigurationAt, Messages.Archive + " -> " + Messages.Options_Title_DragAndDropInArchive);

            #endregion

            // set images
            var moveCommandImage = Images.CmdMove32;
            // Ids 1, 2 and 3 must match the switch in ResultDragAndDropArchiveEntryAction;
            // changing one requires changing the other.
            CommandButtons.Add(new TaskOptionsWindowButton(1, Messages.Move, Messages.Help_Text_MoveDocument, moveCommandImage));

            var referenceCommandImage = Images.CmdCreateReference32;
            CommandButtons.Add(new TaskOptionsWindowButton(2, Messages.Reference, Messages.Help_Text_CreateDocumentReference, referenceCommandImage));

            var copyCommandImage = Images.CmdCopy32;
            CommandButtons.Add(new TaskOptionsWindowButton(3, Messages.Copy, Messages.Help_Text_CreateDocumentCopy, copyCommandImage));
        }
        #endregion

        #region Properties

        public DragAndDropArchiveEntryAction ResultDragAndDropArchiveEntryAction
        {
            get
            {
                // When the dialog closes without a command button, the result is Cancel.
                if (Result.CommandButton != null)
                {
                    // Any id other than 1, 2 or 3 falls through to Cancel as well.
                    switch (Result.CommandButton.Id)
                    {
                        case 1:
                            return DragAndDropArchiveEntryAction.MoveSord;
                        case 2:
                            return DragAndDropArchiveEntryAction.CreateReference;
                        case 3:
                            return DragAndDropArchiveEntryAction.Copy;
                    }
                }

                return DragAndDropArchiveEntryAction.Cancel;
            }
        }

        public bool IsSaveInOptionsChecked
        {
            get
            {
                // IsVerificationChecked is nullable; null counts as unchecked.
                return IsVerificationChecked != null && (bool)IsVerificationChecked;
            }
        }

        #endregion
    }

}
