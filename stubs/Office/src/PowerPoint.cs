// Stand-in for Microsoft.Office.Interop.PowerPoint: a PowerPoint host holding the presentations opened from files, with their slides counted from the .pptx package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
  public interface _Application
  {
    MsoTriState Visible { get; set; }
    ProtectedViewWindow ActiveProtectedViewWindow { get; }
    DocumentWindows Windows { get; }
    DocumentWindow ActiveWindow { get; }
    Presentations Presentations { get; }
  }

  public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);

  public interface EApplication_Event
  {
    event EApplication_PresentationCloseEventHandler PresentationClose;
  }

  public class Application : _Application, EApplication_Event
  {
    public Application() { Presentations = new Presentations(this); }

    public event EApplication_PresentationCloseEventHandler PresentationClose;

    internal void Closing(Presentation presentation) => PresentationClose?.Invoke(presentation);

    public CommandBars CommandBars { get; } = new CommandBars();

    public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
    // The stand-in opens no file in protected view.
    public ProtectedViewWindow ActiveProtectedViewWindow => null;
    public DocumentWindows Windows => new DocumentWindows(Presentations.Items.Where(p => p.Window != null).Select(p => p.Window));
    internal DocumentWindow Active { get; set; }
    public DocumentWindow ActiveWindow => Active ?? throw OfficeFile.Error("No window is open.");
    public Presentations Presentations { get; }

    public void Quit()
    {
      foreach (var presentation in Presentations.Items.ToArray()) presentation.Close();
    }
  }

  public class Presentations : System.Collections.IEnumerable
  {
    private readonly Application _app;
    internal readonly List<Presentation> Items = new List<Presentation>();

    internal Presentations(Application app) { _app = app; }

    public int Count => Items.Count;
    public System.Collections.IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

    public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
    {
      var presentation = new Presentation(_app, new OfficeFile(FileName, ReadOnly == MsoTriState.msoTrue), Untitled == MsoTriState.msoTrue);
      if (WithWindow == MsoTriState.msoTrue) _app.Active = presentation.Window = new DocumentWindow(presentation);
      Items.Add(presentation);
      return presentation;
    }
  }

  public class Presentation
  {
    private readonly Application _app;
    private readonly OfficeFile _file;
    private readonly bool _untitled;

    internal Presentation(Application app, OfficeFile file, bool untitled)
    {
      _app = app;
      _file = file;
      _untitled = untitled;
      Slides = new Slides(this);
      Slides.Items.AddRange(Enumerable.Range(0, SlideCount(file)).Select(i => new Slide(Slides)));
    }

    internal DocumentWindow Window { get; set; }
    internal Application App => _app;
    internal SlideRange Selection { get; set; }
    internal void Changed() => _file.Saved = false;
    public string Name => _untitled ? "Presentation" : _file.Name;
    public string FullName => _untitled ? Name : _file.FullName;
    public string Path => _untitled ? "" : _file.Path;
    public MsoTriState Saved { get => _file.Saved ? MsoTriState.msoTrue : MsoTriState.msoFalse; set => _file.Saved = value == MsoTriState.msoTrue; }
    public Slides Slides { get; }
    public object BuiltInDocumentProperties => _file.BuiltInProperties();

    internal static int SlideCount(OfficeFile file) => file.PartNames().Count(n => Regex.IsMatch(n, @"^ppt/slides/slide\d+\.xml$"));

    public void Save() => _file.Save();

    /// <summary>
    /// Only ppSaveAsPDF is handled differently here: any other FileFormat copies the package as it
    /// is, and EmbedTrueTypeFonts is ignored, whereas PowerPoint converts to the requested format
    /// and embeds fonts on msoTrue.
    /// </summary>
    public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
    {
      if (FileFormat == PpSaveAsFileType.ppSaveAsPDF) File.WriteAllBytes(FileName, Pdf(Math.Max(1, Slides.Count)));
      else _file.SaveAs(FileName);
    }

    public void Close()
    {
      _app.Closing(this);
      _app.Presentations.Items.Remove(this);
      if (_app.Active == Window) _app.Active = _app.Presentations.Items.LastOrDefault(p => p.Window != null)?.Window;
    }

    // A PDF with one blank page per slide: the stand-in does not render slides.
    private static byte[] Pdf(int pages)
    {
      var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>",
        "<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(3, pages).Select(i => i + " 0 R")) + "] /Count " + pages + " >>" };
      objects.AddRange(Enumerable.Repeat("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 720 540] >>", pages));
      var pdf = new StringBuilder("%PDF-1.4\n");
      var offsets = new List<int>();
      for (var i = 0; i < objects.Count; i++) { offsets.Add(pdf.Length); pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n"); }
      var xref = pdf.Length;
      pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
      offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
      pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
      return Encoding.ASCII.GetBytes(pdf.ToString());
    }
  }

  public class Slides
  {
    internal readonly List<Slide> Items = new List<Slide>();

    internal Slides(Presentation presentation) { Presentation = presentation; }

    internal Presentation Presentation { get; }
    public int Count => Items.Count;
    /// <summary>
    /// Only a number works as Index here; PowerPoint also accepts a slide's name.
    /// </summary>
    public Slide this[object Index] => Items[Convert.ToInt32(Index) - 1];

    /// <summary>
    /// Takes one index, or none for all slides; PowerPoint also accepts an array of indexes or
    /// names.
    /// </summary>
    public SlideRange Range(object Index = null) => new SlideRange(this, Index == null ? Items : new[] { this[Index] });

    // Inserts the slides SlideStart..SlideEnd (-1: the last) of a presentation file after the slide at Index (0: at the start).
    public int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1)
    {
      var count = Presentation.SlideCount(new OfficeFile(FileName, true));
      var end = SlideEnd == -1 ? count : Math.Min(SlideEnd, count);
      var inserted = Math.Max(0, end - SlideStart + 1);
      // Adds empty Slide objects, one per counted slide, and copies no content, whereas PowerPoint
      // copies the slides themselves; a SlideStart past the last slide inserts none and returns 0.
      Items.InsertRange(Math.Min(Index, Items.Count), Enumerable.Range(0, inserted).Select(i => new Slide(this)));
      Presentation.Changed();
      return inserted;
    }
  }

  public class Slide
  {
    private readonly Slides _slides;

    internal Slide(Slides slides) { _slides = slides; }

    public void Select() => _slides.Range(_slides.Items.IndexOf(this) + 1).Select();
  }

  public class SlideRange
  {
    private readonly Slides _slides;
    private readonly List<Slide> _items;

    internal SlideRange(Slides slides, IEnumerable<Slide> items) { _slides = slides; _items = items.ToList(); }

    public void Select() => _slides.Presentation.Selection = this;

    public void Delete()
    {
      _items.ForEach(s => _slides.Items.Remove(s));
      _slides.Presentation.Changed();
    }
  }

  public class DocumentWindows
  {
    private readonly List<DocumentWindow> _items;

    internal DocumentWindows(IEnumerable<DocumentWindow> items) { _items = items.ToList(); }

    public int Count => _items.Count;
  }

  public class DocumentWindow
  {
    internal DocumentWindow(Presentation presentation) { Presentation = presentation; }

    public Presentation Presentation { get; }
    public int HWND { get; } = OfficeFile.NextHwnd();

    public void Activate() => Presentation.App.Active = this;
  }

  public class ProtectedViewWindow
  {
    public Presentation Presentation { get; }
  }

  public enum PpSaveAsFileType
  {
    ppSaveAsDefault = 11,
    ppSaveAsPDF = 32,
  }
}
