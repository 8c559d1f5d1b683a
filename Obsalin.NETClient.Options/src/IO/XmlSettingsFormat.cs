/*
 * Writes selected option values to an XML stream and reads them back, acting as both exporter and
 * importer of settings. Export walks a chain of option value tables from the given one upward and
 * writes each selected option key once, under a root element that carries the application version
 * and type. Import validates the stream against an embedded schema, collects the root attributes,
 * and maps each option key to its value when that option may be imported. Both methods report
 * stream and XML failures as IOException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Interfaces.Options;
using Obsalin.NETClient.Common.Interfaces.Business;
using Obsalin.NETClient.Options.Common;
using Obsalin.NETClient.Options.Interfaces;
using Obsalin.NETClient.Common.Annotations;
using Obsalin.NETClient.StaticData;

namespace Obsalin.NETClient.Options.IO
{
  public class XmlSettingsFormat : IOptionExporter, IOptionImporter
  {
    /// <summary>
    /// Namespace of every element that export writes and import looks for; the schema is registered
    /// under it too.
    /// </summary>
    public static readonly string SettingsNs = "http://www.vendor.example/xml/appsettings.xsd";

    public XmlSettingsFormat() : this(Encoding.UTF8)
    {
    }

    /// <summary>
    /// Takes the format's display name from the Messages resources.
    /// </summary>
    public XmlSettingsFormat(Encoding encoding) : this(Messages.XmlConfigurationFile, encoding)
    {
    }

    public XmlSettingsFormat(string name, Encoding encoding)
    {
      Name = name;
      Encoding = encoding;
    }

    /// <summary>
    /// A new one-element array is built on every read.
    /// </summary>
    public IList<string> FileExtensions
    {
      get { return new[] {".xml"}; }
    }

    public string Name { get; protected set; }

    public void ExportOptions(Stream stream, ISet<ObsalinOptions> optionsToExport, IOptionValuesTable table,
      IBusinessLayer businessLayer)
    {
      if (stream == null) throw new ArgumentNullException(nameof(stream));
      if (optionsToExport == null) throw new ArgumentNullException(nameof(optionsToExport));
      if (table == null) throw new ArgumentNullException(nameof(table));
      if (businessLayer == null) throw new ArgumentNullException(nameof(businessLayer));
      if (businessLayer.DataBase == null) throw new ArgumentException("DataBase in businessLayer is not set.", nameof(businessLayer));
      // An application version is required because the root element always carries appVersion;
      // appType is written only when it is present.
      if (string.IsNullOrEmpty(businessLayer.DataBase.ApplicationVersion)) throw new ArgumentException("ApplicationVersion is not set.", nameof(businessLayer));

      try
      {
        // The writer is flushed but not disposed, so the stream is left open for the caller.
        var writer = new XmlTextWriter(stream, Encoding ?? Encoding.UTF8) {Formatting = Formatting.Indented};
        
        writer.WriteStartDocument();
        writer.WriteStartElement("obsalin", SettingsNs);
        writer.WriteAttributeString("appVersion", businessLayer.DataBase.ApplicationVersion);

        if (!string.IsNullOrEmpty(businessLayer.DataBase.ApplicationTypeName))
          writer.WriteAttributeString("appType", businessLayer.DataBase.ApplicationTypeName);

        writer.WriteStartElement("settings", SettingsNs); // settings

        // Walk up in the hierarchy of option values tables
        var currentOptionValuesTable = table;
        // Holds keys already written. Because the walk starts at the given table and moves to
        // higher ones, the first table holding a key wins. Example: with key A set to "1" in the
        // given table and "2" in its higher table, only "1" is written.
        var exportedOptionKeys = new HashSet<string>();

        while (currentOptionValuesTable != null)
        {
          var options = currentOptionValuesTable.GetOptions();
          if (options != null)
            foreach (var option in options)
            {
              // Filtering uses the option's Key string, while the written key element is the enum
              // name of its OBSALINOption.
              if (option != null && !string.IsNullOrEmpty(option.Key) && optionsToExport.Contains(option.OBSALINOption) && !exportedOptionKeys.Contains(option.Key))
              {
                writer.WriteStartElement("option", SettingsNs);

                if (option.Name != null)
                  writer.WriteElementString("name", SettingsNs, option.Name);

                writer.WriteElementString("key", SettingsNs, option.OBSALINOption.ToString());
                writer.WriteElementString("value", SettingsNs, option.Value);

                writer.WriteEndElement();

                exportedOptionKeys.Add(option.Key);
              }
            }
          currentOptionValuesTable = currentOptionValuesTable.HigherLevelOptionValuesTable;
        }
        // The settings and root elements are never closed explicitly; WriteEndDocument closes all
        // elements still open.
        writer.WriteEndDocument();
        writer.Flush();
      }
      catch (EncoderFallbackException e)
      {
        throw new IOException("An exception has been thrown while writing to the stream.", e);
      }
      catch (InvalidOperationException e)
      {
        throw new IOException("An exception has been thrown while writing to the stream.", e);
      }
    }

    public OptionImportResult ImportOptions([NotNull] Stream stream, [NotNull] ISet<ObsalinOptions> importableOptions)
    {
      if (stream == null) throw new ArgumentNullException(nameof(stream));
      if (importableOptions == null) throw new ArgumentNullException(nameof(importableOptions));
      
      // The schema text comes from an embedded resource string and is loaded under the settings
      // namespace.
      var xsSet = new XmlSchemaSet();
      xsSet.Add(XmlSettingsFormat.SettingsNs, XmlReader.Create(new StringReader(Files.ObsalinSettings)));

      var hasInvalidXml = false;
      var xmlReaderSettings = new XmlReaderSettings
      {
        ValidationType = ValidationType.Schema,
        Schemas = xsSet
      };
      // Only errors mark the input as invalid; warnings are ignored. The flag is checked after
      // each Read returns, so the IOException is thrown on the read that follows the failing node.
      xmlReaderSettings.ValidationEventHandler += (sender, args) =>
      {
        if (args.Severity == XmlSeverityType.Error)
          hasInvalidXml = true;
      };

      var reader = XmlReader.Create(stream, xmlReaderSettings);
      if (reader == null)
        throw new IOException("Couldn't open the stream for reading xml.");

      var dict = new Dictionary<ObsalinOptions, string>();

      // Attributes
      string appVersion = null;
      string appType = null;
      string officeVersion = null;

      try
      {
        while (reader.Read())
        {
          if (hasInvalidXml)
            throw new IOException("The contents don't match the required format.");

          // Root attributes are taken in whatever order they appear; unknown ones are ignored, and
          // absent ones stay null in the result.
          if (reader.IsStartElement("obsalin", XmlSettingsFormat.SettingsNs))
          {
            // retrieve all attributes from the root element
            if (reader.HasAttributes)
            {
              while (reader.MoveToNextAttribute())
              {
                // evaluate attribute
                switch (reader.Name)
                {
                  case "appVersion":
                    appVersion = reader.Value;
                    break;

                  case "appType":
                    appType = reader.Value;
                    break;

                  case "officeVersion":
                    officeVersion = reader.Value;
                    break;
                }
              }
              // return to element
              reader.MoveToElement();
            }
          }
          else if (reader.IsStartElement("option", XmlSettingsFormat.SettingsNs))
          {
            // landed in a option element.
            reader.Read();

            // After stepping into the option element, the children are expected in the order name,
            // key, value. IsStartElement skips whitespace first, and a missing child leaves its
            // variable null.
            string key = null;
            string value = null;

            // skip the name
            if (reader.IsStartElement("name", XmlSettingsFormat.SettingsNs))
              reader.ReadElementContentAsString();

            // get the key
            if (reader.IsStartElement("key", XmlSettingsFormat.SettingsNs))
              key = reader.ReadElementContentAsString();

            // get the value
            if (reader.IsStartElement("value", XmlSettingsFormat.SettingsNs))
              value = reader.ReadElementContentAsString();

            ObsalinOptions settingOption;
            // A null or unknown key fails to parse and is only logged; a key repeated in the file
            // overwrites the earlier value in the dictionary.
            if (Enum.TryParse(key, out settingOption))
            {
              if (importableOptions.Contains(settingOption))
              {
                dict[settingOption] = value;
              }
              else
              {
                this.LogInfo($"The option {settingOption} is not allowed to be imported.");
              }
            }
            else
            {
              this.LogInfo($"Received an invalid option key {key}");
            }
          }
        }
      }
      catch (XmlException e)
      {
        throw new IOException("An xml error has occured while reading the settings.", e);
      }
      catch (InvalidOperationException e)
      {
        throw new IOException("An error has occured while reading the settings.", e);
      }

      return new OptionImportResult(appType, appVersion, dict, officeVersion);
    }

    /// <summary>
    /// When null, export falls back to UTF-8.
    /// </summary>
    public Encoding Encoding { get; set; }
  }
}
