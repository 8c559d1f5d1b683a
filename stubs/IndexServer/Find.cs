// Stand-in for the index-server client's search requests and the paged FindResult.
namespace EloixClient.IndexServer
{
    public class FindByIndex { public string name { get; set; } public string maskId { get; set; } public ObjKey[] objKeys { get; set; } }
    public class FindChildren { public string parentId { get; set; } public int endLevel { get; set; } = 1; public bool mainParent { get; set; } }
    public class FindDirect { public string query { get; set; } public ContextTerm[] contextTerms { get; set; } }
    public class ContextTerm { public string term { get; set; } public int max { get; set; } }
    public class FindOptions { public bool inclDeleted { get; set; } }

    public class FindInfo
    {
        public FindByIndex findByIndex { get; set; }
        public FindChildren findChildren { get; set; }
        public FindDirect findDirect { get; set; }
        public FindOptions findOptions { get; set; }
    }

    public class FindUserInfo { public string userName { get; set; } public bool inclUsers { get; set; } public bool inclGroups { get; set; } }
    public class FindTasksInfo { public bool inclWorkflows { get; set; } public bool inclReminders { get; set; } public int[] userIds { get; set; } }
    public class FindReportInfo { public string objId { get; set; } public int userId { get; set; } = -1; }

    /// <summary>
    /// ConfigFile, Note, TranslateTerm, both fulltext result item classes and feed.Action have no
    /// members in this stub, while the client library's classes of these names carry the data of
    /// their objects.
    /// </summary>
    public class ConfigFile { }
    public class Note { }
    public class TranslateTerm { }
    public class FindByFulltextResultItem { }
    public class FindByFulltextCtrlResultItem { }

    public class FindResult
    {
        public string searchId { get; set; }
        public bool moreResults { get; set; }
        public int count { get; set; }
        public int estimatedCount { get; set; }
        public bool breakTimeout { get; set; }
        public string[] ids { get; set; }
        public Sord[] sords { get; set; }
        public UserTask[] tasks { get; set; }
        public UserName[] userNames { get; set; }
        public JobState[] jobStates { get; set; }
        public Note[] notes { get; set; }
        public ReportInfo[] reportInfos { get; set; }
        public TranslateTerm[] translateTerms { get; set; }
        public WFDiagram[] workflows { get; set; }
        public ConfigFile[] configFiles { get; set; }
        public FindByFulltextResultItem[] fulltextResultItems { get; set; }
        public FindByFulltextCtrlResultItem[] fulltextCtrlResultItems { get; set; }
        public feed.Action[] actions { get; set; }
    }
}

namespace EloixClient.IndexServer.feed
{
    public class Action { }
}
