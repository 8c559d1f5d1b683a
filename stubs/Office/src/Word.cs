// Stand-in for Microsoft.Office.Interop.Word: a Word host holding the documents opened from files; a .docx body is read into text with its content controls, legacy form fields and ActiveX controls, whose values Save writes back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
  public interface _Application
  {
    bool Visible { get; set; }
    ProtectedViewWindow ActiveProtectedViewWindow { get; }
    Windows Windows { get; }
    Window ActiveWindow { get; }
    Documents Documents { get; }
    Document ActiveDocument { get; }
    Selection Selection { get; }
    void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null);
  }

  public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);

  public interface ApplicationEvents4_Event
  {
    event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
  }

  public class Application : _Application, ApplicationEvents4_Event
  {
    public Application() { Documents = new Documents(this); }

    public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;

    public CommandBars CommandBars { get; } = new CommandBars();
    public bool Visible { get; set; }
    // The stand-in opens no file in protected view.
    public ProtectedViewWindow ActiveProtectedViewWindow => null;
    public Windows Windows => new Windows(Documents.Items.Where(d => d.Visible).Select(d => d.Window));
    public Window ActiveWindow => ActiveDocument.Window;
    public Documents Documents { get; }
    internal Document Active { get; set; }
    public Document ActiveDocument => Active ?? throw OfficeFile.Error("This command is not available because no document is open.");
    public Selection Selection => new Selection(ActiveDocument);

    public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
    {
      foreach (var document in Documents.Items.ToArray()) document.Close(SaveChanges);
    }

    // Raises DocumentBeforeClose; true when a handler cancels the close.
    internal bool BeforeClose(Document document)
    {
      var cancel = false;
      DocumentBeforeClose?.Invoke(document, ref cancel);
      return cancel;
    }
  }

  public class Documents : IEnumerable
  {
    private readonly Application _app;
    internal readonly List<Document> Items = new List<Document>();

    internal Documents(Application app) { _app = app; }

    public int Count => Items.Count;
    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

    public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null, object PasswordDocument = null,
      object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null, object WritePasswordTemplate = null, object Format = null,
      object Encoding = null, object Visible = null)
    {
      var path = Path.GetFullPath((string)FileName);
      var document = Items.FirstOrDefault(d => string.Equals(d.FullName, path, StringComparison.OrdinalIgnoreCase));
      if (document == null) Items.Add(document = new Document(_app, new OfficeFile(path, ReadOnly is bool ro && ro)) { Visible = !(Visible is bool v) || v });
      return _app.Active = document;
    }
  }

  public class Document
  {
    private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
    private static readonly XNamespace W14 = "http://schemas.microsoft.com/office/word/2010/wordml";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    private static readonly Dictionary<string, string> ActiveXClasses = new Dictionary<string, string>
    {
      ["{8BD21D10-EC42-11CE-9E0D-00AA006002F3}"] = "Forms.TextBox.1", ["{8BD21D20-EC42-11CE-9E0D-00AA006002F3}"] = "Forms.ListBox.1",
      ["{8BD21D30-EC42-11CE-9E0D-00AA006002F3}"] = "Forms.ComboBox.1", ["{8BD21D40-EC42-11CE-9E0D-00AA006002F3}"] = "Forms.CheckBox.1",
      ["{8BD21D50-EC42-11CE-9E0D-00AA006002F3}"] = "Forms.OptionButton.1", ["{8BD21D60-EC42-11CE-9E0D-00AA006002F3}"] = "Forms.ToggleButton.1",
    };

    private readonly Application _app;
    private readonly OfficeFile _file;
    private XDocument _body;
    private readonly List<Range> _anchors = new List<Range>();
    internal string Text = "";
    internal Range SelectionRange;

    internal Document(Application app, OfficeFile file)
    {
      _app = app;
      _file = file;
      Window = new Window(this);
      SelectionRange = Anchor(0, 0);
      _body = file.Part("word/document.xml");
      if (_body != null) Read(_body, file, 0);
      else if (string.Equals(System.IO.Path.GetExtension(file.Name), ".txt", StringComparison.OrdinalIgnoreCase)) Text = File.ReadAllText(file.FullName).Replace("\r\n", "\r").Replace('\n', '\r');
      if (!Text.EndsWith("\r")) Text += "\r";
      file.Saved = true;
    }

    internal Application App => _app;
    internal Window Window { get; }
    internal bool Visible { get; set; } = true;
    public string Name => _file.Name;
    public string FullName => _file.FullName;
    public string Path => _file.Path;
    public bool Saved { get => _file.Saved; set => _file.Saved = value; }
    public object BuiltInDocumentProperties => _file.BuiltInProperties();
    public Range Content => new Range(this, 0, Text.Length);
    public InlineShapes InlineShapes { get; } = new InlineShapes();
    public FormFields FormFields => new FormFields(this);
    public ContentControls ContentControls { get; } = new ContentControls();
    internal List<FormField> Fields { get; } = new List<FormField>();

    public Range Range(ref object Start, ref object End) => new Range(this, Start == null ? 0 : Convert.ToInt32(Start), End == null ? Text.Length : Convert.ToInt32(End));

    public void Activate() => _app.Active = this;

    public void Save()
    {
      if (_body != null)
      {
        foreach (var control in ContentControls.Items) control.Write();
        foreach (var field in Fields) field.Write();
        _file.SetPart("word/document.xml", _body);
      }
      _file.Save();
    }

    public void SaveAs(object FileName = null)
    {
      _file.SaveAs((string)FileName ?? FullName);
      Save();
    }

    public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
    {
      if (_app.BeforeClose(this)) return;
      if (SaveChanges is bool save && save || SaveChanges is int mode && mode == -1) Save();
      _app.Documents.Items.Remove(this);
      if (_app.Active == this) _app.Active = _app.Documents.Items.LastOrDefault();
    }

    // A range that moves with edits of the text, as the ranges of controls, fields and shapes do.
    internal Range Anchor(int start, int end)
    {
      var range = new Range(this, start, end);
      _anchors.Add(range);
      return range;
    }

    internal void Replace(int start, int end, string text)
    {
      Text = Text.Substring(0, start) + text + Text.Substring(end);
      var delta = text.Length - (end - start);
      var removed = new HashSet<Range>();
      foreach (var a in _anchors)
      {
        if (a.Start >= end && a.Start > start) { a.Start += delta; a.End += delta; }
        else if (a.Start <= start && a.End >= end) a.End += delta;
        else if (a.Start >= start && a.End <= end) { a.End = a.Start = start; removed.Add(a); }
      }
      ContentControls.Items.RemoveAll(c => removed.Contains(c.Range));
      Fields.RemoveAll(f => removed.Contains(f.Range));
      InlineShapes.Items.RemoveAll(i => removed.Contains(i.Range));
      _file.Saved = false;
    }

    // Reads the text of a document body and the controls in it, placed at offset in this document's text.
    internal void Read(XDocument body, OfficeFile file, int offset)
    {
      var sb = new StringBuilder();
      var fields = new Stack<(XElement ffData, XElement begin, int start, XElement separate)>();
      var rels = file.Part("word/_rels/document.xml.rels")?.Root.Elements().ToDictionary(e => (string)e.Attribute("Id"), e => (string)e.Attribute("Target"));

      void Walk(XElement e)
      {
        if (e.Name == W + "t") { sb.Append(e.Value); return; }
        if (e.Name == W + "tab") { sb.Append('\t'); return; }
        if (e.Name == W + "br" || e.Name == W + "cr") { sb.Append('\v'); return; }
        if (e.Name == W + "sdtPr" || e.Name == W + "sdtEndPr" || e.Name == W + "instrText" || e.Name == W + "delText") return;
        if (e.Name == W + "fldChar")
        {
          var kind = (string)e.Attribute(W + "fldCharType");
          if (kind == "begin") fields.Push((e.Element(W + "ffData"), e.Parent, offset + sb.Length, null));
          else if (kind == "separate" && fields.Count > 0) { var f = fields.Pop(); fields.Push((f.ffData, f.begin, offset + sb.Length, e.Parent)); }
          else if (kind == "end" && fields.Count > 0)
          {
            var f = fields.Pop();
            if (f.ffData != null) Fields.Add(new FormField(this, f.ffData, Anchor(f.separate != null ? f.start : offset + sb.Length, offset + sb.Length), f.separate, e.Parent));
          }
          return;
        }
        if (e.Name == W + "control")
        {
          string target = null, classId = null;
          rels?.TryGetValue((string)e.Attribute(R + "id") ?? "", out target);
          if (target != null) classId = (string)file.Part(target.StartsWith("/") ? target.Substring(1) : "word/" + target)?.Root.Attributes().FirstOrDefault(a => a.Name.LocalName == "classid");
          if (classId != null && ActiveXClasses.TryGetValue(classId.ToUpperInvariant(), out var classType))
          {
            dynamic control = new ExpandoObject();
            control.Name = (string)e.Attribute(W + "name");
            control.Value = classType.Contains("Box.1") && !classType.Contains("Check") ? (object)"" : false;
            InlineShapes.Items.Add(new InlineShape(this, Anchor(offset + sb.Length, offset + sb.Length + 1), new OLEFormat(classType, control)));
            sb.Append('\u0001');
          }
          return;
        }
        var start = offset + sb.Length;
        foreach (var child in e.Elements()) Walk(child);
        if (e.Name == W + "p") sb.Append('\r');
        if (e.Name == W + "sdt")
        {
          var end = offset + sb.Length;
          if (e.Element(W + "sdtContent")?.Element(W + "p") != null && end > start) end--;
          ContentControls.Items.Add(new ContentControl(this, e, Anchor(start, end)));
        }
      }

      var known = _anchors.Count;
      foreach (var e in body.Root.Element(W + "body")?.Elements() ?? Enumerable.Empty<XElement>()) Walk(e);
      var added = _anchors.Skip(known).ToList();
      _anchors.RemoveRange(known, added.Count);
      Replace(offset, offset, sb.ToString());
      _anchors.AddRange(added);
      ContentControls.Items.Sort((a, b) => a.Range.Start.CompareTo(b.Range.Start));
      Fields.Sort((a, b) => a.Range.Start.CompareTo(b.Range.Start));
      InlineShapes.Items.Sort((a, b) => a.Range.Start.CompareTo(b.Range.Start));
    }

    internal static XName Wn(string name) => W + name;
    internal static XName W14n(string name) => W14 + name;

    // Writes text into the runs of a container element, or after the run anchor when one is given (the runs up to stop are replaced).
    internal static void SetRunsText(XElement container, string text, XElement anchor = null, XElement stop = null)
    {
      var run = new XElement(W + "r", new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text.Replace("\r", "").Replace("\v", "")));
      if (anchor != null)
      {
        while (anchor.NextNode is XElement next && next != stop) next.Remove();
        anchor.AddAfterSelf(run);
        return;
      }
      var texts = container.Descendants(W + "t").ToList();
      if (texts.Count > 0)
      {
        texts[0].Value = run.Value;
        texts[0].SetAttributeValue(XNamespace.Xml + "space", "preserve");
        texts.Skip(1).ToList().ForEach(t => t.Remove());
      }
      else (container.Descendants(W + "p").FirstOrDefault() ?? container).Add(run);
    }
  }

  public class Range
  {
    internal Range(Document document, int start, int end) { Document = document; Start = start; End = end; }

    internal Document Document { get; }
    public int Start { get; internal set; }
    public int End { get; internal set; }

    public string Text
    {
      get => Document.Text.Substring(Start, End - Start);
      set
      {
        Document.Replace(Start, End, value ?? "");
        End = Start + (value ?? "").Length;
      }
    }

    public void Select() => Document.SelectionRange = Document.Anchor(Start, End);

    // Inserts the text (and the controls, for a .docx) of a file in place of the range.
    public void InsertFile(string FileName, object Range = null, object ConfirmConversions = null, object Link = null, object Attachment = null)
    {
      var file = new OfficeFile(FileName, true);
      var body = file.Part("word/document.xml");
      Text = "";
      if (body != null) Document.Read(body, file, Start);
      else Text = File.ReadAllText(file.FullName).Replace("\r\n", "\r").Replace('\n', '\r');
    }

    public Range GoTo(object What = null, object Which = null, object Count = null, object Name = null) => new Range(Document, Start, Start);
  }

  public class Selection
  {
    private readonly Document _document;

    internal Selection(Document document) { _document = document; }

    public Range Range => new Range(_document, _document.SelectionRange.Start, _document.SelectionRange.End);

    public InlineShapes InlineShapes
    {
      get
      {
        var (start, end) = (_document.SelectionRange.Start, _document.SelectionRange.End);
        return new InlineShapes(_document.InlineShapes.Items.Where(s => s.Range.Start >= start && s.Range.End <= Math.Max(end, start + 1)));
      }
    }
  }

  public class Windows
  {
    private readonly List<Window> _items;

    internal Windows(IEnumerable<Window> items) { _items = items.ToList(); }

    public int Count => _items.Count;
  }

  public class Window
  {
    private readonly Document _document;

    internal Window(Document document) { _document = document; }

    public Document Document => _document;
    public int Hwnd { get; } = OfficeFile.NextHwnd();

    public void Activate() => _document.Activate();
  }

  public class ProtectedViewWindow
  {
    public Document Document { get; }
  }

  public class InlineShapes
  {
    internal readonly List<InlineShape> Items;

    internal InlineShapes(IEnumerable<InlineShape> items = null) { Items = items?.ToList() ?? new List<InlineShape>(); }

    public int Count => Items.Count;
    public InlineShape this[int Index] => Items[Index - 1];
  }

  public class InlineShape
  {
    private readonly Document _document;

    internal InlineShape(Document document, Range range, OLEFormat oleFormat) { _document = document; Range = range; OLEFormat = oleFormat; }

    public Range Range { get; }
    public OLEFormat OLEFormat { get; }

    public void Select() => Range.Select();
  }

  public class OLEFormat
  {
    internal OLEFormat(string classType, object control) { ClassType = classType; Object = control; }

    public string ClassType { get; }
    public dynamic Object { get; }
  }

  public class ContentControls : IEnumerable
  {
    internal readonly List<ContentControl> Items = new List<ContentControl>();

    public int Count => Items.Count;
    public ContentControl this[object Index] => Items[Convert.ToInt32(Index) - 1];
    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
  }

  public class ContentControl
  {
    private readonly XElement _element;
    private readonly XElement _properties;

    internal ContentControl(Document document, XElement sdt, Range range)
    {
      _element = sdt;
      _properties = sdt.Element(Document.Wn("sdtPr")) ?? new XElement(Document.Wn("sdtPr"));
      Range = range;
      string Val(XElement e) => (string)e?.Attribute(Document.Wn("val"));
      Tag = Val(_properties.Element(Document.Wn("tag")));
      Title = Val(_properties.Element(Document.Wn("alias")));
      ShowingPlaceholderText = _properties.Element(Document.Wn("showingPlcHdr")) != null;
      var kinds = new Dictionary<string, WdContentControlType>
      {
        ["text"] = WdContentControlType.wdContentControlText, ["picture"] = WdContentControlType.wdContentControlPicture,
        ["comboBox"] = WdContentControlType.wdContentControlComboBox, ["dropDownList"] = WdContentControlType.wdContentControlDropdownList,
        ["docPartList"] = WdContentControlType.wdContentControlBuildingBlockGallery, ["date"] = WdContentControlType.wdContentControlDate,
        ["group"] = WdContentControlType.wdContentControlGroup, ["checkbox"] = WdContentControlType.wdContentControlCheckBox,
      };
      var kind = _properties.Elements().FirstOrDefault(e => kinds.ContainsKey(e.Name.LocalName));
      Type = kind == null ? WdContentControlType.wdContentControlRichText : kinds[kind.Name.LocalName];
      DateDisplayFormat = Val(kind?.Element(Document.Wn("dateFormat")));
      DropdownListEntries = new ContentControlListEntries(this, kind?.Elements(Document.Wn("listItem")).Select(e => ((string)e.Attribute(Document.Wn("displayText")) ?? (string)e.Attribute(Document.Wn("value")), (string)e.Attribute(Document.Wn("value")))));
    }

    public string Tag { get; set; }
    public string Title { get; set; }
    public WdContentControlType Type { get; }
    public Range Range { get; }
    public bool ShowingPlaceholderText { get; private set; }
    public string DateDisplayFormat { get; set; }
    public ContentControlListEntries DropdownListEntries { get; }

    public bool Checked
    {
      get => Range.Text.Contains("\u2612");
      set { Range.Text = value ? "\u2612" : "\u2610"; ShowingPlaceholderText = false; }
    }

    internal void Write()
    {
      void Set(string name, string value) { if (value != null) { _properties.Element(Document.Wn(name))?.Remove(); _properties.Add(new XElement(Document.Wn(name), new XAttribute(Document.Wn("val"), value))); } }
      Set("tag", Tag);
      Set("alias", Title);
      _properties.Descendants(Document.W14n("checked")).ToList().ForEach(e => e.SetAttributeValue(Document.W14n("val"), Checked ? "1" : "0"));
      if (!ShowingPlaceholderText) _properties.Element(Document.Wn("showingPlcHdr"))?.Remove();
      var content = _element.Element(Document.Wn("sdtContent"));
      if (content != null && Type != WdContentControlType.wdContentControlPicture && Type != WdContentControlType.wdContentControlGroup) Document.SetRunsText(content, Range.Text);
    }
  }

  public class ContentControlListEntries
  {
    private readonly List<ContentControlListEntry> _items;

    internal ContentControlListEntries(ContentControl control, IEnumerable<(string text, string value)> entries)
    {
      _items = (entries ?? Enumerable.Empty<(string, string)>()).Select(e => new ContentControlListEntry(control, e.text, e.value)).ToList();
    }

    public int Count => _items.Count;
    public ContentControlListEntry this[int Index] => _items[Index - 1];
  }

  public class ContentControlListEntry
  {
    private readonly ContentControl _control;

    internal ContentControlListEntry(ContentControl control, string text, string value) { _control = control; Text = text; Value = value; }

    public string Text { get; }
    public string Value { get; }

    public void Select() => _control.Range.Text = Text;
  }

  public class FormFields : IEnumerable
  {
    private readonly Document _document;

    internal FormFields(Document document) { _document = document; }

    public int Count => _document.Fields.Count;
    public FormField this[object Index] => Index is string name ? _document.Fields.First(f => f.Name == name) : _document.Fields[Convert.ToInt32(Index) - 1];
    public IEnumerator GetEnumerator() => _document.Fields.ToList().GetEnumerator();

    // A new field takes the place of the range; it is named like Word names new fields ("Text1", "Check1").
    public FormField Add(Range Range, WdFieldType Type)
    {
      var prefix = Type == WdFieldType.wdFieldFormCheckBox ? "Check" : Type == WdFieldType.wdFieldFormDropDown ? "Dropdown" : "Text";
      var n = 1;
      while (_document.Fields.Any(f => f.Name == prefix + n)) n++;
      Range.Text = "";
      var ffData = new XElement(Document.Wn("ffData"), new XElement(Document.Wn("name"), new XAttribute(Document.Wn("val"), prefix + n)),
        Type == WdFieldType.wdFieldFormCheckBox ? new XElement(Document.Wn("checkBox")) : new XElement(Document.Wn("textInput")));
      var field = new FormField(_document, ffData, _document.Anchor(Range.Start, Range.Start), null, null);
      _document.Fields.Add(field);
      _document.Fields.Sort((a, b) => a.Range.Start.CompareTo(b.Range.Start));
      return field;
    }
  }

  public class FormField
  {
    private readonly XElement _ffData;
    private readonly XElement _separate;
    private readonly XElement _end;
    private string _name;

    internal FormField(Document document, XElement ffData, Range range, XElement separate, XElement end)
    {
      _ffData = ffData;
      _separate = separate;
      _end = end;
      Range = range;
      XElement E(XElement parent, string name) => parent?.Element(Document.Wn(name));
      string Val(XElement e) => (string)e?.Attribute(Document.Wn("val"));
      bool On(XElement e) => e != null && Val(e) != "0" && Val(e) != "false";
      _name = Val(E(ffData, "name"));
      Enabled = E(ffData, "enabled") == null || On(E(ffData, "enabled"));
      var checkBox = E(ffData, "checkBox");
      var textInput = E(ffData, "textInput");
      Type = checkBox != null ? WdFieldType.wdFieldFormCheckBox : E(ffData, "ddList") != null ? WdFieldType.wdFieldFormDropDown : WdFieldType.wdFieldFormTextInput;
      if (checkBox != null)
        CheckBox = new CheckBox { Default = On(E(checkBox, "default")), Value = E(checkBox, "checked") != null ? On(E(checkBox, "checked")) : On(E(checkBox, "default")),
          AutoSize = E(checkBox, "sizeAuto") != null, Size = float.TryParse(Val(E(checkBox, "size")), out var size) ? size / 2 : 10 };
      TextInput = new TextInput { Default = Val(E(textInput, "default")) ?? "", Format = Val(E(textInput, "format")) ?? "",
        Width = int.TryParse(Val(E(textInput, "maxLength")), out var width) ? width : 0,
        Type = (WdTextFormFieldType)Array.IndexOf(new[] { "regular", "number", "date", "currentDate", "currentTime", "calculated" }, Val(E(textInput, "type")) ?? "regular") };
    }

    public string Name { get => _name; set => _name = value; }
    public Range Range { get; }
    public WdFieldType Type { get; }
    public bool Enabled { get; set; }
    public CheckBox CheckBox { get; }
    public TextInput TextInput { get; }

    public string Result
    {
      get => CheckBox != null ? (CheckBox.Value ? "1" : "0") : Range.Text;
      set { if (CheckBox != null) CheckBox.Value = value == "1"; else Range.Text = value; }
    }

    public void Select() => Range.Select();

    internal void Write()
    {
      _ffData.Element(Document.Wn("name"))?.SetAttributeValue(Document.Wn("val"), _name);
      var checkBox = _ffData.Element(Document.Wn("checkBox"));
      if (checkBox != null)
      {
        checkBox.Element(Document.Wn("checked"))?.Remove();
        checkBox.Add(new XElement(Document.Wn("checked"), new XAttribute(Document.Wn("val"), CheckBox.Value ? "1" : "0")));
      }
      else if (_separate != null) Document.SetRunsText(_separate.Parent, Range.Text, _separate, _end);
    }
  }

  public class CheckBox
  {
    public bool AutoSize { get; set; }
    public bool Default { get; set; }
    public float Size { get; set; }
    public bool Value { get; set; }
  }

  public class TextInput
  {
    public string Default { get; set; }
    public string Format { get; internal set; }
    public WdTextFormFieldType Type { get; internal set; }
    public int Width { get; set; }

    public void EditType(WdTextFormFieldType Type, object Default = null, object Format = null, object Enabled = null)
    {
      this.Type = Type;
      if (Default is string d) this.Default = d;
      if (Format is string f) this.Format = f;
    }
  }

  public enum WdContentControlType
  {
    wdContentControlRichText = 0,
    wdContentControlText = 1,
    wdContentControlPicture = 2,
    wdContentControlComboBox = 3,
    wdContentControlDropdownList = 4,
    wdContentControlBuildingBlockGallery = 5,
    wdContentControlDate = 6,
    wdContentControlGroup = 7,
    wdContentControlCheckBox = 8,
  }

  public enum WdFieldType
  {
    wdFieldFormTextInput = 70,
    wdFieldFormCheckBox = 71,
    wdFieldFormDropDown = 83,
  }

  public enum WdTextFormFieldType
  {
    wdRegularText = 0,
    wdNumberText = 1,
    wdDateText = 2,
    wdCurrentDateText = 3,
    wdCurrentTimeText = 4,
    wdCalculationText = 5,
  }
}
