namespace Obsalin.NETClient.Common.IX
{
    using System;

    using Annotations;

    using EloixClient.IndexServer;
    using EloixClient.IndexServer.feed;

    /// <summary>
    /// Points at one item of a FindResult block by its index and gives typed access to whichever
    /// result array the search filled. Each property reads its own array at that same index and
    /// returns null when the server left that array null. The block is held by reference, so all
    /// results from one block share it.
    /// </summary>
    public class SearchResult
    {
        private readonly int _index;
        [NotNull]
        private readonly FindResult _result;

        public SearchResult([NotNull] FindResult result, int index)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            this._result = result;
            this._index = index;
        }

        /// <summary>
        /// An index beyond the length of a filled array throws IndexOutOfRangeException when the
        /// property is read.
        /// </summary>
        public EloixClient.IndexServer.feed.Action Action => this._result.actions?[this._index];

        public ConfigFile ConfigFile => this._result.configFiles?[this._index];

        public FindByFulltextCtrlResultItem FulltextCtrlResultItem => this._result.fulltextCtrlResultItems?[this._index];

        public FindByFulltextResultItem FulltextResultItem => this._result.fulltextResultItems?[this._index];

        public string Id => this._result.ids?[this._index];

        public JobState JobState => this._result.jobStates?[this._index];

        public Note Note => this._result.notes?[this._index];

        public ReportInfo ReportInfo => this._result.reportInfos?[this._index];

        public Sord Sord => this._result.sords?[this._index];

        public UserTask Task => this._result.tasks?[this._index];

        public TranslateTerm TranslateTerm => this._result.translateTerms?[this._index];

        public WFDiagram Workflow => this._result.workflows?[this._index];
    }
}
