// Stand-in for Microsoft.Office.Interop.Excel: an Excel host holding the workbooks opened from files; its application events go through a connection point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
  public partial interface _Application
  {
    bool EnableCheckFileExtensions { get; set; }
    bool DisplayAlerts { get; set; }
    ProtectedViewWindow ActiveProtectedViewWindow { get; }
    Windows Windows { get; }
    Window ActiveWindow { get; }
  }

  public class Application : _Application, IConnectionPointContainer
  {
    private readonly WorkbookList _workbooks;
    private readonly ConnectionPoint _appEvents;

    public Application()
    {
      _workbooks = new WorkbookList(this);
      _appEvents = new ConnectionPoint(this, new Guid("00024413-0000-0000-C000-000000000046"));
    }

    public CommandBars CommandBars { get; } = new CommandBars();
    public Workbooks Workbooks => _workbooks;
    public string _Default => "Microsoft Excel";
    public bool Visible { get; set; }
    public int Hwnd { get; } = OfficeFile.NextHwnd();
    public bool EnableCheckFileExtensions { get; set; } = true;
    public bool DisplayAlerts { get; set; } = true;
    // The stand-in opens no file in protected view.
    public ProtectedViewWindow ActiveProtectedViewWindow => null;
    public Windows Windows => new Windows(_workbooks.Items.SelectMany(w => w.Windows.Items));
    // The window last activated or opened, while its workbook is open; else that of the last workbook opened, or null.
    public Window ActiveWindow => _workbooks.Items.Contains(_activeWindow?.Workbook) ? _activeWindow : _workbooks.Items.LastOrDefault()?.Windows[1];
    internal Window _activeWindow;

    public void Quit()
    {
      // Every workbook is closed without saving, and the host itself stays alive. In real Excel,
      // unsaved workbooks make Quit prompt the user when DisplayAlerts is on, and the application
      // then ends.
      foreach (var workbook in _workbooks.Items.ToArray()) workbook.Close(false);
    }

    // Raises an AppEvents event (e.g. "ProtectedViewWindowActivate") on every advised sink; by-ref arguments come back in the array.
    public object[] RaiseEvent(string eventName, params object[] args) => _appEvents.Raise(eventName, args);

    void IConnectionPointContainer.EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => ppEnum = null;

    void IConnectionPointContainer.FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) => ppCP = riid == _appEvents.Iid ? _appEvents : null;

    internal sealed class WorkbookList : Workbooks
    {
      private readonly Application _app;
      internal readonly List<Workbook> Items = new List<Workbook>();

      public WorkbookList(Application app) { _app = app; }

      public int Count => Items.Count;

      public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended,
        object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
      {
        var existing = Items.FirstOrDefault(w => string.Equals(w.FullName, Path.GetFullPath(Filename), StringComparison.OrdinalIgnoreCase));
        if (existing != null) return existing;
        var workbook = new Workbook(_app, new OfficeFile(Filename, ReadOnly is bool ro && ro));
        Items.Add(workbook);
        _app._activeWindow = workbook.Windows[1];
        _app.RaiseEvent("WorkbookOpen", workbook);
        return workbook;
      }

      internal void Remove(Workbook workbook) => Items.Remove(workbook);

      public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    }
  }

  // Keeps the sinks advised by callers and calls the event methods of their event interface.
  internal sealed class ConnectionPoint : IConnectionPoint
  {
    private readonly IConnectionPointContainer _owner;
    private readonly Dictionary<int, object> _sinks = new Dictionary<int, object>();
    private int _lastCookie;

    public ConnectionPoint(IConnectionPointContainer owner, Guid iid) { _owner = owner; Iid = iid; }

    public Guid Iid { get; }

    public object[] Raise(string eventName, object[] args)
    {
      foreach (var sink in _sinks.Values.ToArray())
      {
        var eventInterface = sink.GetType().GetInterfaces().FirstOrDefault(i => i.GUID == Iid);
        eventInterface?.GetMethod(eventName)?.Invoke(sink, args);
      }
      return args;
    }

    public void GetConnectionInterface(out Guid pIID) => pIID = Iid;
    public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => ppCPC = _owner;
    public void Advise(object pUnkSink, out int pdwCookie) => _sinks[pdwCookie = ++_lastCookie] = pUnkSink;
    public void Unadvise(int dwCookie) => _sinks.Remove(dwCookie);
    public void EnumConnections(out IEnumConnections ppEnum) => ppEnum = null;
  }

  public interface _Workbook
  {
    string Name { get; }
    string FullName { get; }
    string Path { get; }
    bool Saved { get; set; }
    Sheets Sheets { get; }
    void Save();
    void SaveAs(object Filename = null);
    void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    void ExclusiveAccess();
  }

  public class Workbook : _Workbook
  {
    private readonly Application _app;
    private readonly OfficeFile _file;

    internal Workbook(Application app, OfficeFile file)
    {
      _app = app;
      _file = file;
      Windows = new Windows(new[] { new Window(this) });
      var names = file.Part("xl/workbook.xml")?.Descendants().Where(e => e.Name.LocalName == "sheet").Select(e => (string)e.Attribute("name")).ToList();
      Sheets = new Sheets(this, names != null && names.Count > 0 ? names : new List<string> { System.IO.Path.GetFileNameWithoutExtension(file.Name) });
    }

    internal Application App => _app;
    public string Name => _file.Name;
    public string FullName => _file.FullName;
    public string Path => _file.Path;
    public bool Saved { get => _file.Saved; set => _file.Saved = value; }
    public bool ReadOnly => _file.ReadOnly;
    public Sheets Sheets { get; }
    public Windows Windows { get; }
    public object BuiltinDocumentProperties => _file.BuiltInProperties();

    public void Save()
    {
      // The bytes read on open are written back unchanged, so sheet renames, copies and deletions
      // never reach the file, whereas real Excel saves them.
      _file.Save();
      _app.RaiseEvent("WorkbookAfterSave", this, true);
    }

    public void SaveAs(object Filename = null)
    {
      _file.SaveAs(Filename as string ?? FullName);
      _app.RaiseEvent("WorkbookAfterSave", this, true);
    }

    public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
    {
      if ((bool)_app.RaiseEvent("WorkbookBeforeClose", this, false)[1]) return;
      // With SaveChanges omitted, an unsaved workbook closes silently here, whereas real Excel
      // asks the user whether to save.
      if (SaveChanges is bool save && save) { if (Filename is string path) SaveAs(path); else Save(); }
      ((Application.WorkbookList)_app.Workbooks).Remove(this);
    }

    // Only this stand-in host has the workbook open, so it already has exclusive access.
    public void ExclusiveAccess() { }
  }

  public class Windows
  {
    internal readonly List<Window> Items;

    internal Windows(IEnumerable<Window> items) { Items = items.ToList(); }

    public int Count => Items.Count;
    public Window this[object Index] => Items[Convert.ToInt32(Index) - 1];
  }

  public class Window
  {
    internal Window(Workbook workbook) { Workbook = workbook; }

    internal Workbook Workbook { get; }
    public object Parent => Workbook;
    public int Hwnd { get; } = OfficeFile.NextHwnd();
    public bool Visible { get; set; } = true;

    public void Activate()
    {
      Workbook.App._activeWindow = this;
      Workbook.App.RaiseEvent("WindowActivate", Workbook, this);
    }
  }

  public class ProtectedViewWindow
  {
    public Workbook Workbook { get; }
  }

  public class Sheets
  {
    internal readonly List<Worksheet> Items = new List<Worksheet>();

    internal Sheets(Workbook workbook, IEnumerable<string> names)
    {
      Workbook = workbook;
      foreach (var name in names) Items.Add(new Worksheet(this, name));
    }

    internal Workbook Workbook { get; }
    public int Count => Items.Count;
    /// <summary>
    /// Only a 1-based number works, because a sheet name fails in Convert.ToInt32, whereas real
    /// Excel also accepts the sheet's name as Index.
    /// </summary>
    public dynamic this[object Index] => Items[Convert.ToInt32(Index) - 1];
  }

  public class Worksheet
  {
    private string _name;

    internal Worksheet(Sheets sheets, string name) { Parent = sheets; _name = name; }

    internal Sheets Parent { get; private set; }
    public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;

    public string Name
    {
      get => _name;
      set
      {
        // Only duplicate names are rejected here. Real Excel also rejects empty names, names
        // longer than 31 characters and names with characters such as / \ ? * [ ].
        if (Parent.Items.Any(s => s != this && string.Equals(s.Name, value, StringComparison.OrdinalIgnoreCase)))
          throw OfficeFile.Error("That name is already taken. Try a different one.");
        _name = value;
      }
    }

    // Copies the sheet before or after the given sheet, which may belong to another workbook.
    public void Copy(object Before = null, object After = null)
    {
      // Leaving out both Before and After throws here, whereas real Excel copies the sheet into a
      // new workbook.
      var target = Before as Worksheet ?? After as Worksheet ?? throw OfficeFile.Error("Copy needs a sheet to place the copy at.");
      var sheets = target.Parent;
      var name = Name;
      for (var n = 2; sheets.Items.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); n++) name = $"{Name} ({n})";
      sheets.Items.Insert(sheets.Items.IndexOf(target) + (Before is Worksheet ? 0 : 1), new Worksheet(sheets, name) { Visible = Visible });
      sheets.Workbook.Saved = false;
    }

    public void Delete()
    {
      // The sheet is removed without asking, whereas real Excel asks the user to confirm the
      // deletion while DisplayAlerts is on.
      if (Parent.Items.Count(s => s.Visible == XlSheetVisibility.xlSheetVisible && s != this) == 0 && Visible == XlSheetVisibility.xlSheetVisible)
        throw OfficeFile.Error("A workbook must contain at least one visible worksheet.");
      Parent.Items.Remove(this);
      Parent.Workbook.Saved = false;
    }

    /// <summary>
    /// Only the workbook's first window is activated; unlike real Excel, the sheet itself does not
    /// become the active or selected sheet.
    /// </summary>
    public void Select(object Replace = null) => Parent.Workbook.Windows[1].Activate();
  }

  /// <summary>
  /// The enum lacks xlSheetVeryHidden (value 2), which real Excel also has.
  /// </summary>
  public enum XlSheetVisibility
  {
    xlSheetVisible = -1,
    xlSheetHidden = 0,
  }

  public enum XlProtectedViewCloseReason { }
  public enum XlXmlImportResult { }
  public enum XlXmlExportResult { }
  public interface Range { }
  public interface Hyperlink { }
  public interface PivotTable { }
  public interface XmlMap { }
  public interface _Chart { }
  public interface TableObject { }
  public interface ModelChanges { }
}
