using Obsalin.NETClient.Common.Helpers.Attributes;
using Obsalin.NETClient.Common.Helpers.Generic;
using System.Configuration;
using System.Xml;

namespace Obsalin.NETClient.Common.Parser.XMLDocument.SectionHandler
{
  /// <summary>
  /// Handles the application configuration section which contains the values for the configuration settings of application definded.
  /// 
  /// Every child element of the section provides the attributes "property" (name of the setting) and "value" (value of the setting).
  /// </summary>
  [XmlSection(CONSIDERING_SECTION)]
  public class ApplicationSectionHandler : IConfigurationSectionHandler
  {
    /// <summary>
    /// Name of the section in the xml configuration file.
    /// </summary>
    public const string CONSIDERING_SECTION = "application";



    /// <summary>
    /// Default constructor.
    /// </summary>
    public ApplicationSectionHandler() { }



    /// <summary>
    /// Creates a configuration settings object by parsing the xmlNode and returns a generic collection containing
    /// namevaluepairs.
    /// </summary>
    /// <param name="parent">Represents a merge of configuration files.</param>
    /// <param name="configContext">Configuration context describing the current object.</param>
    /// <param name="section">XmlNode whose content needs to parsed.</param>
    /// <returns>Returns a generic dictionary containing section values.</returns>
    public object Create(object parent, object configContext, XmlNode section)
    {
      //Create generic dictionary of elements to return in this scope.
      Properties<object> returnValue = new Properties<object>();


      //Check first if the passed XML node parameter is not equal to null and the name of the section defined
      //in the xml section handler attribute equals the node name and the child nodes of the passed xml section node isn't equal to null.
      if (section != null && string.Compare(section.Name, CONSIDERING_SECTION, true, System.Globalization.CultureInfo.InvariantCulture) == 0 && section.ChildNodes != null)
      {
        //Iterate through all child nodes of element type.
        foreach (XmlNode childNode in section.ChildNodes)
        {
          //Check if type of node is valid.
          if (childNode.NodeType == XmlNodeType.Element)
          {
            //Retrieve the property name from attribute.
            string propertyName = childNode.Attributes["property"].Value;

            //Retrieve the corresponding value of the property element.
            string propertyValue = childNode.Attributes["value"].Value;

            //Add entry to dictionary.
            returnValue[propertyName] = propertyValue;
          }
        }
      }


      //Return dictionary with parsed values.
      return returnValue;
    }
  }
}
