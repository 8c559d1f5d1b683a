// Stand-in for the index-server client's member selectors (*Z), their constant holders (*C) and the connection's constants (CONST).
namespace EloixClient.IndexServer
{
    public class LockZ { public long bset { get; set; } public LockZ() { } public LockZ(long bset) { this.bset = bset; } }
    public class SordZ { public long bset { get; set; } public SordZ() { } public SordZ(long bset) { this.bset = bset; } }
    public class DocMaskZ { public long bset { get; set; } public DocMaskZ() { } public DocMaskZ(long bset) { this.bset = bset; } }
    public class KeywordZ { public long bset { get; set; } public KeywordZ() { } public KeywordZ(long bset) { this.bset = bset; } }
    public class WFTypeZ { public long bset { get; set; } public WFTypeZ() { } public WFTypeZ(long bset) { this.bset = bset; } }
    public class WFDiagramZ { public long bset { get; set; } public WFDiagramZ() { } public WFDiagramZ(long bset) { this.bset = bset; } }
    public class CheckoutUsersZ { public long bset { get; set; } public CheckoutUsersZ() { } public CheckoutUsersZ(long bset) { this.bset = bset; } }
    public class SordTypeZ { public long bset { get; set; } public SordTypeZ() { } public SordTypeZ(long bset) { this.bset = bset; } }

    public class EditInfoZ
    {
        public long bset { get; set; }
        public SordZ sordZ { get; set; }
        public EditInfoZ() { }
        public EditInfoZ(long bset, SordZ sordZ) { this.bset = bset; this.sordZ = sordZ; }
    }

    public static class LockC
    {
        public static readonly LockZ NO = new LockZ(0), YES = new LockZ(1), IF_FREE = new LockZ(2), FORCE = new LockZ(3);
    }

    public static class SordC
    {
        public static readonly SordZ mbAll = new SordZ(-1L), mbLean = new SordZ(0xFFFFL), mbOnlyId = new SordZ(1L);
    }

    // EditInfoZ bits of this stand-in: 1 = mask names, 2 = document with its versions, 4 = sord types.
    public static class EditInfoC
    {
        public const long mbMaskNames = 1L, mbDocument = 2L, mbSordTypes = 4L;
        public static readonly EditInfoZ mbSord = new EditInfoZ(0, SordC.mbAll), mbSordLean = new EditInfoZ(0, SordC.mbLean),
            mbOnlyId = new EditInfoZ(0, SordC.mbOnlyId), mbSordDocAtt = new EditInfoZ(mbDocument, SordC.mbAll);
    }

    public static class DocMaskC { public static readonly DocMaskZ mbAll = new DocMaskZ(-1L), mbOnlyLock = new DocMaskZ(0L); }
    public static class KeywordC { public static readonly KeywordZ mbView = new KeywordZ(1L); }
    public static class WFTypeC { public static readonly WFTypeZ ACTIVE = new WFTypeZ(1L); }
    public static class CheckoutUsersC { public static readonly CheckoutUsersZ ALL_USERS = new CheckoutUsersZ(1L), ALL_GROUPS = new CheckoutUsersZ(2L); }
    public static class SordTypeC { public static readonly SordTypeZ mbAll = new SordTypeZ(-1L); }

    public class IXServicePortC
    {
        public class SordConst { public int lnName => 127; }
        public class DocVersionConst { public int lnVersion => 10; public int lnComment => 255; }
        public class DocMaskConst { public string GUID_EMAIL => "(C0DE0000-0000-0000-0000-00000000E3A1)"; }
        public class FindDirectConst
        {
            public string FIELD_NAME => "sord.name";
            public string FIELD_DESC => "sord.desc";
            public string FIELD_VERSION_COMMENT => "doc.comment";
            public string FIELD_FILE_NAME => "doc.filename";
            public string FIELD_FULLTEXT => "doc.fulltext";
            public string FIELD_NOTE => "note.";
            public string FIELD_IDATE => "sord.idate";
            public string FIELD_XDATE => "sord.xdate";
            public string FIELD_TYPE => "sord.type";
            public string FIELD_MASK_ID => "sord.mask";
            public string FIELD_OBJ_KEY => "okey.";
            public string FIELD_OBJ_KEY_TOKENIZED => "okeytok.";
            public string FIELD_OBJ_KEY_DATE => "okeydate.";
            public string FIELD_OBJ_KEY_NUMERIC => "okeynum.";
        }

        public SordConst SORD { get; } = new SordConst();
        public DocVersionConst DOC_VERSION { get; } = new DocVersionConst();
        public DocMaskConst DOC_MASK { get; } = new DocMaskConst();
        public FindDirectConst FIND_DIRECT { get; } = new FindDirectConst();
    }
}
