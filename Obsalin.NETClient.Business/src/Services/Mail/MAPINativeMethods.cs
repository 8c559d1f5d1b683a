/*
 * Simple MAPI of the mail client registered on the machine (MAPI32.DLL). SendMail hands a message
 * with its recipients and attached files to MAPISendMail; a result other than success or the
 * user's abort comes back as a MAPIException with the MAPI error code, and a machine without a
 * Simple MAPI library as MAPI_E_NO_LIBRARY.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Helpers.Mail;

namespace Obsalin.NETClient.Business.Services.Mail
{
    /// <summary>
    /// MAPI_ORIG and MAPI_TO are the recipient classes that MailServices puts into
    /// MAPIRecipDesc.recipClass.
    /// </summary>
    public static class MAPINativeMethods
    {
        public const int MAPI_ORIG = 0;
        public const int MAPI_TO = 1;
        public const int SUCCESS_SUCCESS = 0;

        /// <summary>
        /// CharSet.Ansi marshals the message strings as ANSI, the form MAPISendMail takes.
        /// </summary>
        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, ref MAPIMessage message, int flags, int reserved);

        public static void SendMail(string subject, string body, MAPIRecipDesc? originator, IList<MAPIRecipDesc> recipients, IList<string> attachmentFiles, int flags)
        {
            // Every unmanaged block is recorded here, so the finally block frees all of them even
            // if building the message or sending it throws.
            var allocated = new List<IntPtr>();
            try
            {
                var message = new MAPIMessage { Subject = subject, NoteText = body };

                if (originator.HasValue)
                {
                    message.Originator = Allocate(new[] { originator.Value }, allocated);
                }

                // With no recipients the count stays 0 and the pointer stays zero.
                if (recipients != null && recipients.Count > 0)
                {
                    message.RecipientCount = recipients.Count;
                    message.Recipients = Allocate(recipients, allocated);
                }

                if (attachmentFiles != null && attachmentFiles.Count > 0)
                {
                    var files = new List<MAPIFileDescriptor>();
                    foreach (var file in attachmentFiles)
                    {
                        // A position of -1 tells Simple MAPI not to place the attachment inside
                        // the body text. The display name is the file name alone, for example
                        // "C:\Temp\a.pdf" becomes "a.pdf".
                        files.Add(new MAPIFileDescriptor { position = -1, path = file, name = Path.GetFileName(file) });
                    }
                    message.FileCount = files.Count;
                    message.Files = Allocate(files, allocated);
                }

                int result;
                try
                {
                    result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, ref message, flags, 0);
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException || ex is BadImageFormatException)
                {
                    throw new MAPIException(MapiErrorCode.MAPI_E_NO_LIBRARY, ex.Message);
                }

                // A user's abort of the dialog is not treated as an error. A code not defined in
                // MapiErrorCode is reported as MAPI_E_UNKNOWN.
                if (result != SUCCESS_SUCCESS && result != (int)MapiErrorCode.MAPI_USER_ABORT)
                {
                    var errorCode = Enum.IsDefined(typeof(MapiErrorCode), result) ? (MapiErrorCode)result : MapiErrorCode.MAPI_E_UNKNOWN;
                    throw new MAPIException(errorCode, errorCode.ToString());
                }
            }
            finally
            {
                // The blocks are freed only after MAPISendMail has returned.
                foreach (var block in allocated)
                {
                    Marshal.FreeHGlobal(block);
                }
            }
        }

        /// <summary>
        /// Packs all items into one contiguous block, one after another. With a structure size of
        /// 24, for example, three items sit at offsets 0, 24 and 48. Callers pass only non-empty
        /// lists. The fDeleteOld flag is false because the memory is freshly allocated.
        /// </summary>
        private static IntPtr Allocate<T>(IList<T> items, List<IntPtr> allocated) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Count);
            allocated.Add(block);
            for (int i = 0; i < items.Count; i++)
            {
                Marshal.StructureToPtr(items[i], new IntPtr(block.ToInt64() + i * size), false);
            }
            return block;
        }
    }
}
