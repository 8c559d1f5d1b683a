// Stand-in for Microsoft.Office.Interop.Outlook: an Outlook host holding its stores, folders, storage items and explorers in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
  // The two delegates, _Application and Selection are the types of Outlook2016's OlkInteropStubs.cs, which stays out of the build.
  public delegate void ApplicationEvents_11_QuitEventHandler();

  public delegate void ItemEvents_10_BeforeAttachmentReadEventHandler(Attachment Attachment, ref bool Cancel);

  public delegate void ExplorerEvents_10_FolderSwitchEventHandler();

  public interface ApplicationEvents_11_Event
  {
    event ApplicationEvents_11_QuitEventHandler Quit;
  }

  public interface _Application
  {
    Application Application { get; }
    Explorers Explorers { get; }
    Explorer ActiveExplorer();
    NameSpace GetNamespace(string Type);
  }

  public class Application : _Application, ApplicationEvents_11_Event
  {
    public Application()
    {
      Session = new NameSpace(this);
      Explorers.Items.Add(new Explorer());
    }

    private event ApplicationEvents_11_QuitEventHandler QuitEvent;

    event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit { add => QuitEvent += value; remove => QuitEvent -= value; }

    // What the host does when the user closes Outlook: it tells its add-ins before it goes.
    public void Quit() => QuitEvent?.Invoke();

    Application _Application.Application => this;
    public NameSpace Session { get; }
    public Explorers Explorers { get; } = new Explorers();
    internal Inspector ActiveInspector { get; set; }

    /// <summary>
    /// In this stub, the window added last counts as active, whereas Outlook returns the explorer
    /// that is topmost on the desktop.
    /// </summary>
    public Explorer ActiveExplorer() => Explorers.Items.LastOrDefault();

    public NameSpace GetNamespace(string Type) => string.Equals(Type, "MAPI", StringComparison.OrdinalIgnoreCase) ? Session : throw new COMException("Unknown namespace " + Type + ".");

    // The window in front: the inspector of the item displayed last, else the explorer.
    public dynamic ActiveWindow() => (object)ActiveInspector ?? ActiveExplorer();

    // Creates the item stored in an item file (.msg) in the given folder, or in the drafts folder.
    public dynamic CreateItemFromTemplate(string TemplatePath, object InFolder = null)
    {
      var item = ItemBase.Load(this, TemplatePath);
      (InFolder as Folder ?? (Folder)Session.GetDefaultFolder(OlDefaultFolders.olFolderDrafts)).Add(item);
      return item;
    }
  }

  public class NameSpace
  {
    internal NameSpace(Application application)
    {
      Application = application;
      Stores.Items.Add(new Store(application, Environment.UserName, OlExchangeStoreType.olNotExchange));
      CurrentUser = new RecipientEntry(Environment.UserName, "", 1);
    }

    internal Application Application { get; }
    public Stores Stores { get; } = new Stores();
    public Store DefaultStore => Stores.Items[0];
    /// <summary>
    /// The constructor adds no account, so Accounts stays empty unless code fills it, whereas
    /// Outlook lists the accounts of its profile.
    /// </summary>
    public Accounts Accounts { get; } = new Accounts();
    public Recipient CurrentUser { get; }

    private IEnumerable<Folder> AllFolders => Stores.Items.SelectMany(s => s.Root.AllFolders);

    internal static COMException NotFound(string what) => new COMException("The " + what + " could not be found.", unchecked((int)0x8004010F));

    // A default folder is created in the default store the first time it is asked for.
    public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
    {
      var root = Stores.Items[0].Root;
      // Folder names come from the enum, such as "Inbox", "SentMail" or "DeletedItems", where
      // English Outlook names them "Sent Items" and "Deleted Items".
      var name = FolderType.ToString().Replace("olFolder", "").Replace("olPublicFolders", "");
      var type = FolderType == OlDefaultFolders.olFolderCalendar ? OlItemType.olAppointmentItem : FolderType == OlDefaultFolders.olFolderContacts ? OlItemType.olContactItem
        : FolderType == OlDefaultFolders.olFolderTasks ? OlItemType.olTaskItem : FolderType == OlDefaultFolders.olFolderJournal ? OlItemType.olJournalItem
        : FolderType == OlDefaultFolders.olFolderNotes ? OlItemType.olNoteItem : OlItemType.olMailItem;
      return root.Folders.Items.FirstOrDefault(f => f.Name == name) ?? root.Folders.Add(name, type);
    }

    public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null) => AllFolders.FirstOrDefault(f => f.EntryID == EntryIDFolder) ?? throw NotFound("folder");

    public dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null) => AllFolders.SelectMany(f => f.Contents).FirstOrDefault(i => i.EntryID == EntryIDItem) ?? throw NotFound("item");

    public dynamic OpenSharedItem(string Path) => ItemBase.Load(Application, Path);
  }

  public class Store
  {
    internal Store(Application application, string name, OlExchangeStoreType type)
    {
      ExchangeStoreType = type;
      Root = new Folder(application, this, null, name, OlItemType.olMailItem);
    }

    internal Folder Root { get; }
    public OlExchangeStoreType ExchangeStoreType { get; }
    public string DisplayName => Root.Name;

    public MAPIFolder GetRootFolder() => Root;
  }

  public class Stores : IEnumerable
  {
    internal readonly List<Store> Items = new List<Store>();

    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
  }

  public class Folder : MAPIFolder
  {
    private readonly Folder _parent;
    internal readonly List<ItemBase> Contents = new List<ItemBase>();
    internal readonly List<StorageItem> StorageItems = new List<StorageItem>();

    internal Folder(Application application, Store store, Folder parent, string name, OlItemType type)
    {
      Application = application;
      Store = store;
      _parent = parent;
      Name = name;
      DefaultItemType = type;
      Folders = new Folders(this);
    }

    public Application Application { get; }
    public Store Store { get; }
    public OlItemType DefaultItemType { get; }
    public string EntryID { get; } = NewEntryID();
    public string Name { get; set; }
    public Folders Folders { get; }
    public Items Items => new Items(Contents);
    public string FullFolderPath => (_parent == null ? "\\\\" : _parent.FullFolderPath + "\\") + Name;
    internal IEnumerable<Folder> AllFolders => new[] { this }.Concat(Folders.Items.SelectMany(f => f.AllFolders));

    internal static string NewEntryID() => Guid.NewGuid().ToString("N").ToUpperInvariant();

    // Deletes the folder with its subfolders and items.
    public void Delete() => _parent?.Folders.Items.Remove(this);

    internal void Add(ItemBase item)
    {
      item.Folder?.Contents.Remove(item);
      item.Folder = this;
      Contents.Add(item);
    }

    // The storage item with the given subject, entry id or message class; one asked for by subject or class is created if there is none.
    public StorageItem GetStorage(string StorageIdentifier, OlStorageIdentifierType StorageIdentifierType)
    {
      var found = StorageItems.FirstOrDefault(s => StorageIdentifier == (StorageIdentifierType == OlStorageIdentifierType.olIdentifyBySubject ? s.Subject
        : StorageIdentifierType == OlStorageIdentifierType.olIdentifyByEntryID ? s.EntryID : s.MessageClass));
      if (found != null) return found;
      if (StorageIdentifierType == OlStorageIdentifierType.olIdentifyByEntryID) throw NameSpace.NotFound("storage item");
      return StorageIdentifierType == OlStorageIdentifierType.olIdentifyBySubject ? new StorageItem(this, StorageIdentifier, "IPM.Storage") : new StorageItem(this, "", StorageIdentifier);
    }
  }

  public class Folders : IEnumerable
  {
    private readonly Folder _owner;
    internal readonly List<Folder> Items = new List<Folder>();

    internal Folders(Folder owner) { _owner = owner; }

    public int Count => Items.Count;
    public MAPIFolder this[object Index] => Index is string name ? Items.FirstOrDefault(f => f.Name == name) ?? throw NameSpace.NotFound("folder") : Items[Convert.ToInt32(Index) - 1];
    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

    public MAPIFolder Add(string Name, object Type = null)
    {
      if (Items.Any(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase))) throw new COMException("A folder named " + Name + " already exists.");
      var folder = new Folder(_owner.Application, _owner.Store, _owner, Name, Type is OlItemType t ? t : _owner.DefaultItemType);
      Items.Add(folder);
      return folder;
    }
  }

  public class Items
  {
    private readonly List<ItemBase> _items;

    internal Items(List<ItemBase> items) { _items = items; }

    public int Count => _items.Count;
    public object this[object Index] => _items[Convert.ToInt32(Index) - 1];

    // Filter: conditions "[Property] op 'value'" joined by AND/OR, e.g. "[ReceivedTime] >= '01.02.2024 10:00' OR [Subject] = 'x'".
    public Items Restrict(string Filter) =>
      new Items(_items.Where(i => Regex.Split(Filter, @"\s+OR\s+", RegexOptions.IgnoreCase).Any(any => Regex.Split(any, @"\s+AND\s+", RegexOptions.IgnoreCase).All(c => Test(i, c)))).ToList());

    private static bool Test(object item, string condition)
    {
      var m = Regex.Match(condition.Trim(), @"^\[(?<p>[^\]]+)\]\s*(?<op><>|>=|<=|=|>|<)\s*'(?<v>[^']*)'$");
      if (!m.Success) throw new COMException("Cannot parse condition. Error at \"" + condition + "\".");
      var value = item.GetType().GetProperty(m.Groups["p"].Value)?.GetValue(item);
      if (value == null) return false;
      // Values other than dates compare as case-insensitive text, so 10 sorts before 9 here, while
      // Outlook's Restrict compares numeric properties as numbers.
      var cmp = value is DateTime time ? time.CompareTo(DateTime.Parse(m.Groups["v"].Value, CultureInfo.CurrentCulture))
        : string.Compare(value.ToString(), m.Groups["v"].Value, StringComparison.OrdinalIgnoreCase);
      switch (m.Groups["op"].Value)
      {
        case "=": return cmp == 0;
        case "<>": return cmp != 0;
        case ">=": return cmp >= 0;
        case "<=": return cmp <= 0;
        case ">": return cmp > 0;
        default: return cmp < 0;
      }
    }
  }

  public class StorageItem
  {
    private readonly Folder _folder;

    internal StorageItem(Folder folder, string subject, string messageClass) { _folder = folder; Subject = subject; MessageClass = messageClass; }

    internal string Subject { get; }
    internal string MessageClass { get; }
    internal string EntryID { get; } = Folder.NewEntryID();
    public UserProperties UserProperties { get; } = new UserPropertyList();

    public void Save() { if (!_folder.StorageItems.Contains(this)) _folder.StorageItems.Add(this); }

    public void Delete() => _folder.StorageItems.Remove(this);
  }

  internal sealed class UserPropertyList : UserProperties
  {
    private readonly List<Property> _items = new List<Property>();

    public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields, object DisplayFormat)
    {
      var property = (Property)Find(Name, null);
      if (property == null) _items.Add(property = new Property(this, Name));
      return property;
    }

    public UserProperty Find(string Name, object Custom) => _items.FirstOrDefault(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase));

    public UserProperty this[object Index] => Index is string name ? Find(name, null) : _items[Convert.ToInt32(Index) - 1];

    public IEnumerator GetEnumerator() => _items.ToList().GetEnumerator();

    private sealed class Property : UserProperty
    {
      private readonly UserPropertyList _owner;

      public Property(UserPropertyList owner, string name) { _owner = owner; Name = name; }

      public object Value { get; set; }
      public string Name { get; }

      public void Delete() => _owner._items.Remove(this);
    }
  }

  public class Explorer
  {
    private MAPIFolder _currentFolder;

    public Selection Selection { get; } = new Selection();
    public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;

    // Showing another folder in the window raises FolderSwitch, as the user's click on it does.
    public MAPIFolder CurrentFolder
    {
      get => _currentFolder;
      set { _currentFolder = value; FolderSwitch?.Invoke(); }
    }

    public CommandBars CommandBars { get; } = new CommandBars();

    // The items the window lists after its last instant search.
    public IReadOnlyList<object> SearchResults { get; private set; } = new object[0];

    // Outlook's instant search over all folders: the items of every folder of the shown folder's store that match the
    // query's terms. A term is a word of the subject or text, or "from:(...)" / "to:(...)" matching the sender's
    // or a recipient's name or address; terms joined by OR match if one does, the others must all match.
    public void Search(string Query, OlSearchScope SearchScope)
    {
      var folder = _currentFolder as Folder;
      if (folder == null) { SearchResults = new object[0]; return; }
      var folders = folder.Store.Root.AllFolders;
      var groups = new List<List<string>>();
      var previousWasOr = false;
      foreach (Match term in Regex.Matches(Query ?? "", @"\w+:\([^)]*\)|\S+"))
      {
        if (term.Value == "OR") { previousWasOr = true; continue; }
        if (previousWasOr && groups.Count > 0) groups[groups.Count - 1].Add(term.Value); else groups.Add(new List<string> { term.Value });
        previousWasOr = false;
      }
      SearchResults = folders.SelectMany(f => f.Contents).Where(item => groups.All(g => g.Any(t => Matches(item, t)))).ToList<object>();
    }

    private static bool Matches(ItemBase item, string term)
    {
      var keyed = Regex.Match(term, @"^(\w+):\((.*)\)$");
      var text = keyed.Success ? keyed.Groups[2].Value.Trim() : term;
      bool Contains(string value) => value != null && value.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
      var mail = item as MailItem;
      switch (keyed.Success ? keyed.Groups[1].Value.ToLowerInvariant() : null)
      {
        case null: return Contains(item.Subject) || Contains(item.Body);
        case "from": return mail != null && (Contains(mail.SenderName) || Contains(mail.SenderEmailAddress));
        case "to": return mail != null && mail.Recipients.Items.Any(r => Contains(r.Name) || Contains(r.Address));
        default: return false;
      }
    }
  }

  public enum OlSearchScope
  {
    olSearchScopeAllFolders = 1,
  }

  public class Explorers : IEnumerable
  {
    internal readonly List<Explorer> Items = new List<Explorer>();

    public int Count => Items.Count;
    public Explorer this[object Index] => Items[Convert.ToInt32(Index) - 1];
    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
    public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

    // Opens another window on the folder.
    public Explorer Add(object Folder, object DisplayMode = null)
    {
      var explorer = new Explorer { CurrentFolder = Folder as MAPIFolder };
      Items.Add(explorer);
      NewExplorer?.Invoke(explorer);
      return explorer;
    }
  }

  public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);

  public class Selection : IEnumerable
  {
    internal readonly List<object> Items = new List<object>();

    public int Count => Items.Count;
    public object this[object Index] => Items[Convert.ToInt32(Index) - 1];
    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
  }

  public class Inspector
  {
    public CommandBars CommandBars { get; } = new CommandBars();
    public object CurrentItem { get; internal set; }
  }

  public class Accounts : IEnumerable
  {
    internal readonly List<Account> Items = new List<Account>();

    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();
  }

  public class Account
  {
    public string SmtpAddress { get; internal set; }
  }
}
