/*
 * Holds two generic helpers. The first is a result holder that pairs a success flag with a value
 * or an exception. The second is a string-keyed property store in which every read and write locks
 * the inner dictionary, so concurrent callers are serialized.
 */
using System;
using System.Collections.Generic;

namespace Obsalin.NETClient.Common.Helpers.Generic
{
    #region Functions

    /// <summary>
    /// Nothing ties the three properties together, so callers must set IsSuccessfullyExecuted
    /// themselves and check it before trusting Result or Exception.
    /// </summary>
    public class FunctionResult<TResult, TException>
    {
        public bool IsSuccessfullyExecuted { get; set; }
        public TResult Result { get; set; }
        public TException Exception { get; set; }
    }
        
    #endregion
    public class Properties<T>
    {
        /// <summary>
        /// Also serves as the lock object for every member.
        /// </summary>
        private Dictionary<string, T> _properties;

        public Properties()
        {
            _properties = new Dictionary<string, T>();
        }

        public T this[string property]
        {
            get { return Get(property); }
            set { Set(property, value); }
        }

        /// <summary>
        /// Returns a copy of the keys taken under the lock, so later Set calls do not change an
        /// array already returned.
        /// </summary>
        public string[] Elements
        {
            get
            {
                lock (_properties)
                {
                    List<String> keys = new List<String>();

                    foreach (KeyValuePair<string, T> item in _properties)
                    {
                        keys.Add(item.Key);
                    }

                    return keys.ToArray();
                }
            }
        }

        /// <summary>
        /// A missing key yields default(T) rather than an exception, so a stored default value and
        /// an absent key look the same; use Contains to tell them apart.
        /// </summary>
        public T Get(string property)
        {
            if (property == null) throw new ArgumentNullException("property");

            lock (_properties)
            {
                T propertyValue;
                _properties.TryGetValue(property, out propertyValue);
                return propertyValue;
            }
        }

        /// <summary>
        /// Adds a new key or overwrites an existing one, which is the same behaviour as the indexer
        /// setter.
        /// </summary>
        public void Set(string property, T propertyValue)
        {
            if (property == null) throw new ArgumentNullException("property");

            lock (_properties)
            {
                if (_properties.ContainsKey(property))
                {
                    _properties[property] = propertyValue;
                }
                else
                {
                    _properties.Add(property, propertyValue);
                }
            }
        }

        public bool Contains(string property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            lock (_properties)
            {
                return _properties.ContainsKey(property);
            }
        }
    }
}
