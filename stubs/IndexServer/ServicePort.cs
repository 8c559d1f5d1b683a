// Stand-in for the index-server client's service port: each call runs against the in-process archive under the session's user.
using System;
using System.Threading.Tasks;
using byps;

namespace EloixClient.IndexServer
{
    public class IXServicePortIFAuth
    {
        internal IXServicePortIFAuth(IXSession session) { S = session; }

        internal IXSession S { get; }
        IndexServerArchive A => S.Archive;

        T Do<T>(Func<T> f) { lock (A.Sync) { A.CheckSession(S); return f(); } }
        void Do(System.Action f) => Do(() => { f(); return 0; });
        static void Async<T>(BAsyncResult<T> cb, Func<T> f) => Task.Run(() =>
        {
            T r; try { r = f(); } catch (Exception e) { cb(default(T), e); return; }
            cb(r, null);
        });

        public EditInfo checkoutSord(string objId, EditInfoZ editInfoZ, LockZ lockZ) => Do(() => A.CheckoutSord(S, objId, editInfoZ, lockZ, false));
        /// <summary>
        /// The sordZ argument is ignored and the whole Sord comes back, whereas the real index
        /// server fills only the members that the SordZ selects.
        /// </summary>
        public Sord checkoutSord(string objId, SordZ sordZ, LockZ lockZ) => Do(() => A.CheckoutSord(S, objId, null, lockZ, false).sord);
        public void checkoutSord(string objId, EditInfoZ editInfoZ, LockZ lockZ, BAsyncResult<EditInfo> asyncResult) => Async(asyncResult, () => checkoutSord(objId, editInfoZ, lockZ));
        public EditInfo checkoutDoc(string objId, string docId, EditInfoZ editInfoZ, LockZ lockZ) => Do(() => A.CheckoutSord(S, objId, editInfoZ, lockZ, true, docId));
        public EditInfo createSord(string parentId, string maskId, EditInfoZ editInfoZ) => Do(() => A.CreateSord(S, parentId, maskId, editInfoZ, false));
        public EditInfo createDoc(string parentId, string maskId, string docTemplate, EditInfoZ editInfoZ) => Do(() => A.CreateSord(S, parentId, maskId, editInfoZ, true));
        public int checkinSord(Sord sord, SordZ sordZ, LockZ unlockZ) => Do(() => A.CheckinSord(S, sord, unlockZ, false));
        public Document checkinDocBegin(Document document) => Do(() => A.CheckinDocBegin(S, document));
        public Document checkinDocEnd(Sord sord, SordZ sordZ, Document document, LockZ unlockZ) => Do(() => A.CheckinDocEnd(S, sord, document, unlockZ));
        public bool refSord(string oldParentId, string newParentId, string objId, int manSortIdx) => Do(() => A.RefSord(S, oldParentId, newParentId, objId));
        public bool deleteSord(string parentId, string objId, LockZ unlockZ, DeleteOptions deleteOptions) => Do(() => A.DeleteSord(S, parentId, objId, deleteOptions));
        public bool restoreSord(string objId, RestoreOptions restoreOptions) => Do(() => A.RestoreSord(S, objId, restoreOptions));
        public JobState processTrees(NavigationInfo navigationInfo, ProcessInfo processInfo) => Do(() => A.ProcessTrees(S, navigationInfo, processInfo));
        public JobState queryJobState(string jobGuid, bool waitForJob, bool fullInfo, bool deleteFinishedJob) => A.QueryJobState(S, jobGuid, waitForJob);
        public void provideCryptPassword(string encryptionSet, string encryptedPassword) => Do(() => A.ProvideCryptPassword(S, encryptionSet, encryptedPassword));
        public Any executeRegisteredFunction(string functionName, Any arg) => A.ExecuteRegisteredFunction(S, functionName, arg);
        public IXExceptionData parseException(string message) => IndexServerArchive.ParseException(message);

        public MapDomainData checkoutMap(string domainName, string objId, string[] keyNames, LockZ lockZ) => Do(() => A.CheckoutMap(S, domainName, objId, keyNames));
        public void checkinMap(string domainName, string id, string objId, KeyValue[] items, LockZ unlockZ) => Do(() => A.CheckinMap(S, domainName, objId, items));
        public Keyword[] checkoutKeywords(string[] ids, KeywordZ keywordZ, int max, LockZ lockZ) => Do(() => A.CheckoutKeywords(S, ids, max, lockZ));
        public void checkinKeywords(Keyword[] keywords, LockZ unlockZ) => Do(() => A.CheckinKeywords(S, keywords, unlockZ));
        public ColorData[] checkoutColors(LockZ lockZ) => Do(() => A.CheckoutColors(S, lockZ));
        public void checkinColors(ColorData[] colors, LockZ unlockZ) => Do(() => A.CheckinColors(S, colors, unlockZ));
        public DocMask checkoutDocMask(string maskId, DocMaskZ docMaskZ, LockZ lockZ) => Do(() => A.CheckoutDocMask(S, maskId, lockZ));
        public int checkinDocMask(DocMask docMask, DocMaskZ docMaskZ, LockZ unlockZ) => Do(() => A.CheckinDocMask(S, docMask, unlockZ));
        public CounterInfo[] checkoutCounters(string[] names, bool increment, LockZ lockZ) => Do(() => A.CheckoutCounters(S, names, increment));
        public void checkinCounters(CounterInfo[] counters, LockZ unlockZ) => Do(() => A.CheckinCounters(S, counters));
        public SordType[] checkoutSordTypes(SordTypeZ sordTypeZ, LockZ lockZ) => Do(() => A.CheckoutSordTypes());
        public UserInfo[] checkoutUsers(string[] ids, CheckoutUsersZ checkoutUsersZ, LockZ lockZ) => Do(() => A.CheckoutUsers(S, ids, checkoutUsersZ));
        public UserProfile checkoutUserProfile(UserProfile userProfile, LockZ lockZ) => Do(() => A.CheckoutUserProfile(S, userProfile));
        public void checkinUserProfile(UserProfile userProfile, LockZ unlockZ) => Do(() => A.CheckinUserProfile(S, userProfile));

        public int[] checkinReminder(Reminder reminder, UserName[] receivers, bool inclGroupMembers, LockZ unlockZ) => Do(() => A.CheckinReminder(S, reminder, receivers, inclGroupMembers));
        public void deleteReminders(int[] reminderIds, LockZ unlockZ) => Do(() => A.DeleteReminders(S, reminderIds));
        public WFDiagram checkoutWorkFlow(string flowId, WFTypeZ wfTypeZ, WFDiagramZ wfDiagramZ, LockZ lockZ) => Do(() => A.CheckoutWorkFlow(S, flowId));

        /// <summary>
        /// The sordZ argument is ignored here too, so each found Sord carries all its members
        /// rather than only those the real server's SordZ would select.
        /// </summary>
        public FindResult findFirstSords(FindInfo findInfo, int max, SordZ sordZ) => Do(() => A.FindFirst(S, A.FindSords(S, findInfo), max));
        public FindResult findNextSords(string searchId, int idx, int max, SordZ sordZ) => Do(() => A.FindNext(S, searchId, idx, max));
        public void findNextSords(string searchId, int idx, int max, SordZ sordZ, BAsyncResult<FindResult> asyncResult) => Async(asyncResult, () => findNextSords(searchId, idx, max, sordZ));
        public FindResult findFirstTasks(FindTasksInfo findTasksInfo, int max) => Do(() => A.FindFirst(S, A.FindTasks(S, findTasksInfo), max));
        public FindResult findNextTasks(string searchId, int idx, int max) => Do(() => A.FindNext(S, searchId, idx, max));
        public FindResult findFirstUsers(FindUserInfo findUserInfo, int max) => Do(() => A.FindFirst(S, A.FindUsers(findUserInfo), max));
        public void findFirstUsers(FindUserInfo findUserInfo, int max, BAsyncResult<FindResult> asyncResult) => Async(asyncResult, () => findFirstUsers(findUserInfo, max));
        public FindResult findNextUsers(string searchId, int idx, int max) => Do(() => A.FindNext(S, searchId, idx, max));
        public void findNextUsers(string searchId, int idx, int max, BAsyncResult<FindResult> asyncResult) => Async(asyncResult, () => findNextUsers(searchId, idx, max));
        public FindResult findFirstReportInfos(FindReportInfo findReportInfo, int max) => Do(() => A.FindFirst(S, A.FindReports(S, findReportInfo), max));
        public FindResult findNextReportInfos(string searchId, int idx, int max) => Do(() => A.FindNext(S, searchId, idx, max));
        public void findClose(string searchId) => Do(() => { S.Searches.Remove(searchId ?? ""); });
        public void findClose(string searchId, BAsyncResult<object> asyncResult) => Async(asyncResult, () => { findClose(searchId); return (object)null; });
    }

    public class IXConnIXServicePortIF_2 : IXServicePortIFAuth
    {
        internal IXConnIXServicePortIF_2(IXSession session) : base(session) { }
    }
}
