// Stand-in for the index-server client's data classes (entries, documents, masks, users, master data, workflows, jobs), Java-style members.
namespace EloixClient.IndexServer
{
    public class IdName { public int id { get; set; } public string name { get; set; } public string guid { get; set; } }
    public class ArcPath { public IdName[] path { get; set; } public string pathAsString { get; set; } }
    public class ObjKey { public int id { get; set; } public string name { get; set; } public string[] data { get; set; } }

    public class AclItem
    {
        public AclItem() { }
        public AclItem(AclItem o) { id = o.id; name = o.name; type = o.type; access = o.access; andGroups = o.andGroups == null ? null : IndexServerArchive.Copy(o.andGroups); }
        public int id { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int access { get; set; }
        public IdName[] andGroups { get; set; }
    }

    public class SordDetails { public int archivingMode { get; set; } public int encryptionSet { get; set; } public int sortOrder { get; set; } public bool linked { get; set; } }

    public class Sord
    {
        public int id { get; set; } = -1;
        public string guid { get; set; }
        public string name { get; set; }
        public string desc { get; set; }
        public int parentId { get; set; }
        public int mask { get; set; }
        public string maskName { get; set; }
        public int type { get; set; }
        public ObjKey[] objKeys { get; set; }
        public AclItem[] aclItems { get; set; }
        public int access { get; set; }
        public SordLink[] linksGoOut { get; set; }
        public bool deleted { get; set; }
        public int lockId { get; set; } = -1;
        public string lockName { get; set; }
        public int ownerId { get; set; }
        public string ownerName { get; set; }
        public string IDateIso { get; set; }
        public string XDateIso { get; set; }
        public SordDetails details { get; set; } = new SordDetails();
        public ArcPath[] refPaths { get; set; }
    }

    public class DocVersion
    {
        public int id { get; set; } = -1;
        public int objId { get; set; }
        public string version { get; set; }
        public string comment { get; set; }
        public string ext { get; set; }
        public string url { get; set; }
        public bool deleted { get; set; }
        public bool milestone { get; set; }
        public bool workVersion { get; set; }
        public long size { get; set; }
        public string md5 { get; set; }
        public string createDateIso { get; set; }
        public int ownerId { get; set; }
        public string ownerName { get; set; }
        public int encryptionSet { get; set; }
        public string uploadResult { get; set; }
    }

    public class Document { public string objId { get; set; } public DocVersion[] docs { get; set; } }
    public class SordType { public int id { get; set; } public string name { get; set; } public string[] extensions { get; set; } }
    public class EditInfo { public Sord sord { get; set; } public Document document { get; set; } public MaskName[] maskNames { get; set; } public SordType[] sordTypes { get; set; } }

    public class DocMaskDetails { public bool documentMask { get; set; } = true; public bool folderMask { get; set; } = true; public bool searchMask { get; set; } = true; }

    public class DocMaskLine
    {
        public int id { get; set; }
        public string key { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int min { get; set; }
        public int max { get; set; }
        public bool required { get; set; }
        public bool hidden { get; set; }
        public bool important { get; set; }
        public bool notTokenized { get; set; }
        public bool onlyBuzzwords { get; set; }
        public bool canEdit { get; set; } = true;
        public string serverScriptName { get; set; }
        public string validateExpression { get; set; }
    }

    public class DocMask
    {
        public int id { get; set; } = -1;
        public string guid { get; set; }
        public string name { get; set; }
        public string nameTranslationKey { get; set; }
        public string barcode { get; set; }
        public DocMaskLine[] lines { get; set; }
        public DocMaskDetails details { get; set; } = new DocMaskDetails();
    }

    public class MaskName
    {
        public MaskName() { }
        public MaskName(bool documentMask, int id, string name, bool searchMask, bool folderMask, string guid, int access, bool barcode, string nameTranslationKey)
        {
            this.documentMask = documentMask; this.id = id; this.name = name; this.searchMask = searchMask; this.folderMask = folderMask;
            this.guid = guid; this.access = access; this.barcode = barcode; this.nameTranslationKey = nameTranslationKey;
        }
        public int id { get; set; }
        public string name { get; set; }
        public string guid { get; set; }
        public bool documentMask { get; set; }
        public bool searchMask { get; set; }
        public bool folderMask { get; set; }
        public int access { get; set; }
        public bool barcode { get; set; }
        public string nameTranslationKey { get; set; }
        public override string ToString() => name;
    }

    public class UserInfo
    {
        public int id { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public int flags { get; set; }
        public int flags2 { get; set; }
        public int[] groupList { get; set; }
    }

    public class UserName { public int id { get; set; } public string name { get; set; } public int type { get; set; } public int flags { get; set; } }

    public class Keyword
    {
        public string id { get; set; }
        public string text { get; set; }
        public bool raw { get; set; }
        public bool enabled { get; set; } = true;
        public bool add { get; set; }
        public Keyword[] children { get; set; }
    }

    public class ColorData
    {
        public ColorData() { }
        public ColorData(ColorData o) { id = o.id; name = o.name; guid = o.guid; RGB = o.RGB; }
        public int id { get; set; } = -1;
        public string name { get; set; }
        public string guid { get; set; }
        public int RGB { get; set; }
    }

    public class CounterInfo { public string name { get; set; } public long value { get; set; } }
    public class KeyValue { public string key { get; set; } public string value { get; set; } }
    public class MapDomainData { public string domainName { get; set; } public string id { get; set; } public KeyValue[] items { get; set; } }

    public class Reminder
    {
        public int id { get; set; } = -1;
        public string name { get; set; }
        public string desc { get; set; }
        public int objId { get; set; }
        public int receiverId { get; set; } = -1;
        public string receiverName { get; set; }
        public int senderId { get; set; }
        public string senderName { get; set; }
        public int prio { get; set; }
        public string createDateIso { get; set; }
        public string dueDateIso { get; set; }
        public bool deleted { get; set; }
    }

    public class WFNode
    {
        public int id { get; set; }
        public string name { get; set; }
        public string comment { get; set; }
        public string formSpec { get; set; }
        public int userId { get; set; } = -1;
        public string userName { get; set; }
        public int prio { get; set; }
        public string enterDateIso { get; set; }
        public string exitDateIso { get; set; }
    }

    public class WFDiagram
    {
        public int id { get; set; } = -1;
        public string name { get; set; }
        public string objId { get; set; }
        public int ownerId { get; set; }
        public string ownerName { get; set; }
        public bool finished { get; set; }
        public WFNode[] nodes { get; set; }
    }

    public class WFCollectNode
    {
        public int flowId { get; set; }
        public string flowName { get; set; }
        public int nodeId { get; set; }
        public string nodeName { get; set; }
        public string comment { get; set; }
        public int objId { get; set; }
        public int userId { get; set; }
        public string userName { get; set; }
        public int prio { get; set; }
        public string enterDateIso { get; set; }
    }

    public class UserTask { public WFCollectNode wfNode { get; set; } public Reminder reminder { get; set; } public Sord sord { get; set; } }

    public class ReportInfo
    {
        public int objId { get; set; }
        public int userId { get; set; }
        public string userName { get; set; }
        public string action { get; set; }
        public int actionNo { get; set; }
        public string comment { get; set; }
        public string actTimeISO { get; set; }
    }

    public class ClientInfo { public string ticket { get; set; } public string language { get; set; } = "en"; public string country { get; set; } }
    public class LoginResult { public ClientInfo clientInfo { get; set; } public UserInfo user { get; set; } }
    public class IXExceptionData { public int exceptionType { get; set; } public string message { get; set; } public string details { get; set; } }
    public class Any { public int type { get; set; } public string stringValue { get; set; } }
    public class RestoreOptions { public bool singleObject { get; set; } }
    public class DeleteOptions { public bool deleteFinally { get; set; } }
    public class JobState { public string jobGuid { get; set; } public bool jobRunning { get; set; } public int countErrors { get; set; } public int countProcessed { get; set; } }
    public class NavigationInfo { public string[] startIDs { get; set; } }
    public class PreviewImageInfo
    {
        public string objectId { get; set; }
        public string documentId { get; set; }
        public int startPage { get; set; }
        public int endPage { get; set; }
        public int previewSize { get; set; }
        public bool processDocument { get; set; }
        public bool renderAnnotations { get; set; }
        public bool renderAnnotationsData { get; set; }
        public bool renderAnnotationsOnly { get; set; }
    }
    public class ProcessCopyElements { public string targetParentId { get; set; } public bool copyOnlyBaseElement { get; set; } }
    public class ProcessInfo { public string desc { get; set; } public ProcessCopyElements procCopyElements { get; set; } }
}
