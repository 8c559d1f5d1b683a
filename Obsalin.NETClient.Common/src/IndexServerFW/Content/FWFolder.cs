/*
 * An archive folder. Its direct children are searched on first use and kept until ResetChildren,
 * e.g. after the folder's sort order changed.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWFolder : FWSord
    {
        private FWFindSordsCache<FWSord> _children;

        public FWFolder(FWContentInterface ifc, Sord sord)
            : base(ifc, sord)
        {
        }

        public FWFindSordsCache<FWSord> Children =>
            _children ?? (_children = ifc.FindSords(new FindInfo { findChildren = new FindChildren { parentId = Id.ToString(), endLevel = 1 } }));

        public void ResetChildren()
        {
            _children?.Dispose();
            _children = null;
        }

        public override void Refresh()
        {
            base.Refresh();
            ResetChildren();
        }
    }
}
