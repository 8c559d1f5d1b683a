/*
 * Gives indexer access to the values held by an FWObjKeys3. FWObjKeyValues3 reads and writes one
 * string per keyword, by id or by name, and FWObjKeyDatas3 reads and writes the whole list for an
 * id. Both write straight into the wrapped object's mapValues, so any other wrapper over the same
 * object sees the changes at once.
 */
using System;
using System.Collections.Generic;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Content
{
    /// <summary>
    /// Defines an array-like object for reading document index values based on indexServer FWObjKey objects.
    /// </summary>
    public class FWObjKeyValues3
    {
        protected FWObjKeys3 xokey;
        public FWObjKeyValues3(FWObjKeys3 xokey)
        {
            this.xokey = xokey;
        }

        public String this[int id]
        {
            get
            {
                return xokey.FindValue(id, null);
            }
            set
            {
                // Setting by id replaces the whole list for that id with a one-item list, so any
                // further values stored earlier are dropped.
                List<String> valueArray = new List<String>(1);
                valueArray.Add(value);
                xokey.mapValues[id] = valueArray;
            }
        }

        public String this[String name]
        {
            get
            {
                return xokey.FindValue(-1, name);
            }
            set
            {
                // Names match without regard to case. Every key with a matching name is set, and
                // if none matches nothing is written.
                String lname = name.ToLower();
                foreach (ObjKey xok in xokey.mapObjKeys.Values)
                {
                    if (xok.name.ToLower().Equals(lname))
                    {
                        this[xok.id] = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Defines an array-like object for reading/writing document index data based on indexServer FWObjKey objects.
    /// </summary>
    public class FWObjKeyDatas3
    {
        protected FWObjKeys3 xokey;
        public FWObjKeyDatas3(FWObjKeys3 xokey)
        {
            this.xokey = xokey;
        }

        public List<String> this[int id]
        {
            get
            {
                List<String> valueArray = null;
                // TryGetValue leaves valueArray null when the id has no entry, so callers get null
                // rather than an empty list.
                xokey.mapValues.TryGetValue(id, out valueArray);
                return valueArray;
            }
            set
            {
                // The given list itself is stored, so later changes to that list change the
                // keyword's values.
                xokey.mapValues[id] = value;
            }
        }
    }

    class NamespaceDoc
    {
    }
}
