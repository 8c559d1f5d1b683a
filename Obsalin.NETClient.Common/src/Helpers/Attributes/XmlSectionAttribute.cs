/*
 * Attaches an xml section name to a class, at most once; since Inherited is left at its default,
 * derived classes also carry it.
 */
using System;

namespace Obsalin.NETClient.Common.Helpers.Attributes
{
    /**
     * <summary>Associated xml serialization section.</summary>
     */

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class XmlSectionAttribute : Attribute
    {
        public XmlSectionAttribute(string section)
        {
            // Rejects a null or empty name when the attribute is built.
            if (string.IsNullOrEmpty(section))
            {
                throw new ArgumentException("Xml section name can not be null or empty.");
            }
            this.Section = section;
        }

        public string Section
        {
            get;
            protected set;
        }
    }
}
