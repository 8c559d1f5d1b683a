/*
 * Carries the choices for checking a document back in: version text and comment, date and
 * milestone flags, what changed, index line data as string arrays keyed by string, and encryption
 * settings.
 */
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.Helpers
{
    public class CheckInProperties
    {
        public string Version { get; set; }
        public string Comment { get; set; }
        public bool AdjustDocDate { get; set; }
        public bool IsMileStone { get; set; }
        public bool IsDocumentFileModified { get; set; }
        public bool OnlyIndexDataCheckIn { get; set; }
        public bool IsAutomaticallyCheckIn { get; set; }
        public Dictionary<string, string[]> ObjKeyData { get; set; }
        public string EncryptionPassword { get; set; }
        public int? EncryptionSet { get; set; }
    }
}
