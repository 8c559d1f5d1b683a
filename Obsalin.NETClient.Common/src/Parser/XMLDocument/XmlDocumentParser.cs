using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers.Attributes;
using Obsalin.NETClient.Common.Helpers.Generic;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Obsalin.NETClient.Common.Parser.XMLDocument
{
  /// <summary>
  /// Parses an XML document stream to an object of type (generic collection of type) Obsalin.NETClient.Common.Helpers.Generic.Properties 
  /// for provided sections so the properties of the document can be easily read.
  /// Every section is defined in the XMLDocument namespace and its sub namespace Obsalin.NETClient.Common.Parser.XMLDocument.SectionHandler;
  /// every section handler should have the attribute Obsalin.NETClient.Common.Helpers.Attributes.XmlSection to determine which section
  /// is handled in this class, a class with this above mentioned attribute must also implement the interface
  /// System.Configuration.IConfigurationSectionHandler.
  /// </summary>
  public class XmlDocumentParser
  {
    /// <summary>
    /// Namespace for all the section handlers of this class.
    /// </summary>
    public const string XML_DOCUMENT_CUSTOM_SECTION_HANDLER_NAMESPACE = "Obsalin.NETClient.Common.Parser.XMLDocument.SectionHandler";

    /// <summary>
    /// List of supported xml document handlers for each supported section; key is section name.
    /// </summary>
    protected Dictionary<string, IConfigurationSectionHandler> xmlDocumentSectionHandlers;



    /// <summary>
    /// Default constructor (searches for relevant section handlers in executing assembly).
    /// </summary>
    public XmlDocumentParser()
    {
      //Initialize field.
      xmlDocumentSectionHandlers = new Dictionary<string, IConfigurationSectionHandler>();


      //Get the assembly where this class can be found.
      Assembly assemblyToLoadXmlDocumentSectionHandlersFrom = Assembly.GetExecutingAssembly();


      //Get all loadable types from the section hander assembly by extension method of assembly.
      Type[] availableTypesInSectionHandlerAssembly = assemblyToLoadXmlDocumentSectionHandlersFrom.GetLoadableTypes();


      //Check whether the above array is not null.
      if (availableTypesInSectionHandlerAssembly != null)
      {
        //Enumerate through all loaded types in the assembly.
        foreach (Type loadedType in availableTypesInSectionHandlerAssembly)
        {
          //Check whether the loaded type is in the namespace of the xml section handler classes and is derived from the
          //System.Configuration.IConfigurationSectionHandler interface; if yes then create an instance of it.
          if (loadedType.Namespace == XML_DOCUMENT_CUSTOM_SECTION_HANDLER_NAMESPACE && typeof(IConfigurationSectionHandler).IsAssignableFrom(loadedType))
          {
            //Retrieve the custom attributes that are specified for section of the loaded type and store them into an array of objects.
            object[] sectionHandlerCustomAttributes = loadedType.GetCustomAttributes(typeof(XmlSectionAttribute), false);

            //If the count of specified xml section attributes for found xml section handler type is equal to 1 then add the type
            //into the dictionary of supported xml section handlers.
            if (sectionHandlerCustomAttributes != null && sectionHandlerCustomAttributes.Length == 1)
            {
              //Typecast first entry in array to xml section attribute of type Obsalin.NETClient.Common.Helpers.Attributes.XmlSectionAttribute.
              XmlSectionAttribute sectionNameHandlerCalledFor = (XmlSectionAttribute)sectionHandlerCustomAttributes[0];


              //If the set section name from specified xml section attribute for found xml section handler type is not already contained
              //in the dictionary of section handler then proceed with following code.
              if (xmlDocumentSectionHandlers.ContainsKey(sectionNameHandlerCalledFor.Section) == false)
              {
                //Catch analyze and log arised errors.
                try
                {
                  //Create an instance of type IConfigurationSectionHandler from current loaded section handler type.
                  IConfigurationSectionHandler sectionHandler = Activator.CreateInstance(loadedType) as IConfigurationSectionHandler;

                  //Add the new custom configuration section handler object into the dictionary of xml document section handlers.
                  xmlDocumentSectionHandlers.Add(sectionNameHandlerCalledFor.Section, sectionHandler);
                }
                catch (Exception ex)
                {
                  //Log the error that arised while trying to create section handler type.
                  this.LogError("While creating an instance of xml document section handler an error has occured.", ex);
                }
              }
            }
          }
        }
      }
    }



    /// <summary>
    /// Parses the provided XML document of type System.IO.Stream into an generic collection of type Obsalin.NETClient.Common.Helpers.Generic.Properties
    /// for the supported sections the document contains..
    /// </summary>
    /// <param name="xmlDocumentStream">XML document to parse into generic collection of values.</param>
    /// <returns>Generic collection of type Obsalin.NETClient.Common.Helpers.Generic.Properties containing the supported sections with
    /// values specified in section of the parsed XML document.</returns>
    public virtual Properties<object> ParseXMLDocument(Stream xmlDocumentStream)
    {
      //Declare a generic collection object with elements of type object which serves as the dictionary of elements defined in the
      //loaded xml document.
      Properties<object> xmlDocumentValues = new Properties<object>();


      //If the provided stream is equal to null throw an exception with appropriate error message.
      if (xmlDocumentStream == null) { throw new ArgumentNullException("xmlDocumentStream"); }


      //Try to read the provided xml document stream.
      //Create and xml document to load and read the xml document from the provided stream.
      XmlDocument xmlDocument = new XmlDocument();
      xmlDocument.Load(xmlDocumentStream);


      //Retrieve all xml nodes of type element that are children of document element.
      XmlNodeList xmlChildNodes = xmlDocument.SelectNodes("/*/*");


      //If the retrieved list of child nodes isn't equal to null proceed with following code.
      if (xmlChildNodes != null)
      {
        //Iterate through all the child nodes of type element for document element.
        foreach (XmlNode xmlChildNode in xmlChildNodes)
        {
          //Check whether the name of current child node isn't equal to null and the parent element name of the custom config section
          //list contains the node's name as key; if yes then continue with following code.
          if (xmlChildNode.Name != null && xmlDocumentSectionHandlers.ContainsKey(xmlChildNode.Name))
          {
            //Convert the object reference to type IConfigurationSectionHandler.
            IConfigurationSectionHandler sectionHandler = xmlDocumentSectionHandlers[xmlChildNode.Name];

            //Assign parsed section xml with section handler to dictionary of elements defined in the parsed xml document.
            xmlDocumentValues[xmlChildNode.Name] = sectionHandler.Create(null, null, xmlChildNode);
          }
        }
      }


      //Return elements defined in the parsed xml document.
      return xmlDocumentValues;
    }
  }
}
