/*
 * Builds the wrapper objects of the content layer. Entry 1 and every entry whose type is below the
 * first document type are folders, all others documents.
 */
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public class FWContentClassFactory
    {
        /// <summary>
        /// Sord types from this number on are document types.
        /// </summary>
        public const int FIRST_DOCUMENT_TYPE = 254;

        private FWContentInterface ifc;

        public FWContentClassFactory(FWContentInterface ifc)
        {
            this.ifc = ifc;
        }

        public static bool IsFolder(Sord sord)
        {
            return sord.id == Helpers.SordIdSpecialValues.ROOT || sord.type < FIRST_DOCUMENT_TYPE;
        }

        public FWSord NewSord(Sord sord)
        {
            return NewSord(sord, null);
        }

        internal FWSord NewSord(Sord sord, Document document)
        {
            if (IsFolder(sord))
            {
                return NewFolder(sord);
            }
            FWDocument fwDocument = NewDocument(sord);
            fwDocument.SetDocument(document);
            return fwDocument;
        }

        public virtual FWFolder NewFolder(Sord sord)
        {
            return new FWFolder(ifc, sord);
        }

        public virtual FWDocument NewDocument(Sord sord)
        {
            return new FWDocument(ifc, sord);
        }

        public virtual FWDocVersion NewDocVersion(FWDocument document, DocVersion docVersion)
        {
            return new FWDocVersion(document, docVersion);
        }
    }
}
