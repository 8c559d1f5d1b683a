/*
 * Index data of an entry. FWObjKeys is the base whose subclasses say where the ObjKey array lives.
 * FWObjKeys3 keeps index lines by id and their values as lists, for the indexers of
 * FWObjKeyValues3 and FWObjKeyDatas3.
 */
using System;
using System.Collections.Generic;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    public abstract class FWObjKeys
    {
        protected FWObjKeys(FWConnection conn, string maskId)
        {
            Conn = conn;
            MaskId = maskId;
        }

        public FWConnection Conn { get; }

        public string MaskId { get; }

        public abstract ObjKey[] Items { get; set; }
    }

    public class FWObjKeys3
    {
        public Dictionary<int, ObjKey> mapObjKeys = new Dictionary<int, ObjKey>();
        public Dictionary<int, List<String>> mapValues = new Dictionary<int, List<String>>();

        public FWObjKeys3(ObjKey[] objKeys)
        {
            foreach (ObjKey objKey in objKeys ?? new ObjKey[0])
            {
                mapObjKeys[objKey.id] = objKey;
                mapValues[objKey.id] = new List<String>(objKey.data ?? new String[0]);
            }
        }

        /// <summary>
        /// The first value of the line with the given id, or with the given name (ignoring case)
        /// when the id is negative; null when there is none.
        /// </summary>
        public String FindValue(int id, String name)
        {
            if (id < 0)
            {
                foreach (ObjKey objKey in mapObjKeys.Values)
                {
                    if (String.Equals(objKey.name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        id = objKey.id;
                        break;
                    }
                }
            }
            List<String> values;
            return mapValues.TryGetValue(id, out values) && values != null && values.Count > 0 ? values[0] : null;
        }
    }
}
