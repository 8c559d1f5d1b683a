// Stand-in for Microsoft.Office.Core (the Office shared library): command bars, built-in document properties, and the file behind an open Office document.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Core
{
  public class CommandBars
  {
    // The stand-in host has no ribbon: an executed control is reported to whoever listens.
    public event Action<string> MsoExecuted;

    public void ExecuteMso(string idMso) => MsoExecuted?.Invoke(idMso);
  }

  public enum MsoSyncEventType { }

  public class DocumentProperty
  {
    internal DocumentProperty(string name, object value) { Name = name; Value = value; }

    public string Name { get; }
    public object Value { get; }
  }

  public class DocumentProperties
  {
    private readonly List<DocumentProperty> _items;

    internal DocumentProperties(IEnumerable<DocumentProperty> items) { _items = items.ToList(); }

    public int Count => _items.Count;

    public DocumentProperty this[object Index] => _items[Convert.ToInt32(Index) - 1];
  }

  // The file behind an open document, workbook or presentation: its bytes are read on open and written by Save/SaveAs.
  internal sealed class OfficeFile
  {
    private static readonly Dictionary<string, string> BuiltInNames = new Dictionary<string, string>
    {
      ["title"] = "Title", ["subject"] = "Subject", ["creator"] = "Author", ["keywords"] = "Keywords", ["description"] = "Comments",
      ["lastModifiedBy"] = "Last author", ["revision"] = "Revision number", ["lastPrinted"] = "Last print date", ["created"] = "Creation date",
      ["modified"] = "Last save time", ["category"] = "Category", ["contentStatus"] = "Content status", ["Template"] = "Template",
      ["Application"] = "Application name", ["TotalTime"] = "Total editing time", ["Pages"] = "Number of pages", ["Words"] = "Number of words",
      ["Characters"] = "Number of characters", ["Company"] = "Company", ["Manager"] = "Manager",
    };

    public OfficeFile(string path, bool readOnly)
    {
      FullName = System.IO.Path.GetFullPath(path);
      if (!File.Exists(FullName)) throw Error("Sorry, we couldn't find " + FullName + ".");
      Data = File.ReadAllBytes(FullName);
      ReadOnly = readOnly;
    }

    public string FullName { get; private set; }
    public string Name => System.IO.Path.GetFileName(FullName);
    public string Path => System.IO.Path.GetDirectoryName(FullName);
    public bool ReadOnly { get; private set; }
    public bool Saved { get; set; } = true;
    public byte[] Data { get; set; }

    private static int _lastHwnd = 0x10000;

    // Window handles of the stand-in host's windows.
    public static int NextHwnd() => System.Threading.Interlocked.Increment(ref _lastHwnd);

    public static COMException Error(string message) => new COMException(message, unchecked((int)0x800A03EC));

    public void Save()
    {
      if (ReadOnly) throw Error(Name + " is read-only.");
      File.WriteAllBytes(FullName, Data);
      Saved = true;
    }

    public void SaveAs(string path)
    {
      FullName = System.IO.Path.GetFullPath(path);
      ReadOnly = false;
      Save();
    }

    // The named part of an Office Open XML package, or null when the file is no such package or lacks the part.
    public XDocument Part(string name)
    {
      try
      {
        using (var zip = new ZipArchive(new MemoryStream(Data), ZipArchiveMode.Read))
        {
          var entry = zip.GetEntry(name);
          if (entry == null) return null;
          using (var s = entry.Open()) return XDocument.Load(s);
        }
      }
      catch (InvalidDataException) { return null; }
    }

    public List<string> PartNames()
    {
      try { using (var zip = new ZipArchive(new MemoryStream(Data), ZipArchiveMode.Read)) return zip.Entries.Select(e => e.FullName).ToList(); }
      catch (InvalidDataException) { return new List<string>(); }
    }

    public void SetPart(string name, XDocument part)
    {
      var ms = new MemoryStream();
      ms.Write(Data, 0, Data.Length);
      using (var zip = new ZipArchive(ms, ZipArchiveMode.Update, true))
      {
        zip.GetEntry(name)?.Delete();
        using (var s = zip.CreateEntry(name).Open()) part.Save(s);
      }
      Data = ms.ToArray();
    }

    // The built-in properties stored in docProps/core.xml and docProps/app.xml.
    public DocumentProperties BuiltInProperties()
    {
      var values = new[] { Part("docProps/core.xml"), Part("docProps/app.xml") }.Where(d => d != null)
        .SelectMany(d => d.Root.Elements()).Where(e => BuiltInNames.ContainsKey(e.Name.LocalName) && !e.HasElements)
        .Select(e => new DocumentProperty(BuiltInNames[e.Name.LocalName], e.Value));
      return new DocumentProperties(values);
    }
  }
}
