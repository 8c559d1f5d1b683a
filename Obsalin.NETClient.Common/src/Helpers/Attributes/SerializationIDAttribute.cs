/*
 * Attaches one string identifier to a class, exposed read-only through ID; the attribute is not
 * inherited by derived classes.
 */
using System;

namespace Obsalin.NETClient.Common.Helpers.Attributes
{
    /**
     * <summary>Serialization ID.</summary>
     */

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class SerializationIDAttribute : Attribute
    {
        public SerializationIDAttribute(string id)
        {
            this.ID = id;
        }

        public string ID
        {
            get;
            private set;
        }
    }
}
