/*
 * Holds one row of cells in the order they are added, each cell keeping a display value, a key and
 * a property dictionary. A column number is simply the cell's position, so the indexer, GetKey and
 * GetProperties all read the same entry.
 */
using System.Collections.Generic;

namespace Obsalin.NETClient.Controls.Common.Helpers {
    public class DynamicKeywordListRow {
        public DynamicKeywordListRow() {
        }

        public int Count {
            get { return _items.Count; }
        }

        public string this[int column] {
            get { return _items[column].Value; }
        }

        /// <summary>
        /// Appends a cell at the next column index. The properties dictionary is stored as passed,
        /// so later changes by the caller show through GetProperties.
        /// </summary>
        public void Add(string value, string key, IDictionary<string, string> properties) {
            _items.Add(new RowItem {
                Value = value,
                Key = key,
                Properties = properties,
            });
        }

        public string GetKey(int column) {
            return _items[column].Key;
        }

        public IDictionary<string, string> GetProperties(int column) {
            return _items[column].Properties;
        }

        private readonly IList<RowItem> _items = new List<RowItem>();

        private class RowItem {
            public string Key {
                get;
                set;
            }

            public IDictionary<string, string> Properties {
                get;
                set;
            }

            public string Value {
                get;
                set;
            }
        }
    }
}
