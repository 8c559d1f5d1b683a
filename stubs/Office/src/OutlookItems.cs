// Stand-in for the Outlook interop item types: mail and other items with their recipients, attachments and MAPI properties; an item file (.msg) is written and read as a MIME message.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using MimeKit;

namespace Microsoft.Office.Interop.Outlook
{
  // What the stand-in's Outlook items share.
  public abstract class ItemBase
  {
    internal static readonly DateTime NoDate = new DateTime(4501, 1, 1);
    private readonly AttachmentList _attachments;

    protected ItemBase() { _attachments = new AttachmentList(); }

    internal Folder Folder { get; set; }
    internal Application Application { get; set; }
    public string EntryID { get; } = Folder.NewEntryID();
    public string Subject { get; internal set; }
    internal string Body { get; set; }
    public DateTime CreationTime { get; } = DateTime.Now;
    public Attachments Attachments => _attachments;
    public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessor();

    /// <summary>
    /// No window opens and Modal is ignored: the stub only records an inspector for ActiveWindow to
    /// return, where Outlook shows the item in an inspector window.
    /// </summary>
    public void Display(object Modal = null) { if (Application != null) Application.ActiveInspector = new Inspector { CurrentItem = this }; }

    /// <summary>
    /// The item only leaves its folder here, whereas Outlook moves a deleted item into the Deleted
    /// Items folder.
    /// </summary>
    public void Delete()
    {
      Folder?.Contents.Remove(this);
      Folder = null;
    }

    public void SaveAs(string Path, object Type = null)
    {
      // Any other type, such as olRTF or olVCard, is written as a MIME message in this stub,
      // whereas Outlook writes the format asked for.
      if (Type is OlSaveAsType t && (t == OlSaveAsType.olTXT || t == OlSaveAsType.olHTML))
      {
        File.WriteAllText(Path, t == OlSaveAsType.olTXT ? Body ?? "" : (this as MailItem)?.HTMLBody ?? Body ?? "");
        return;
      }
      var message = new MimeMessage { Subject = Subject ?? "" };
      if (this is MailItem mail)
      {
        if (!string.IsNullOrEmpty(mail.SenderEmailAddress)) message.From.Add(new MailboxAddress(mail.SenderName ?? "", mail.SenderEmailAddress));
        foreach (var r in mail.Recipients.Items)
          if (!string.IsNullOrEmpty(r.Address)) (r.Type == 2 ? message.Cc : r.Type == 3 ? message.Bcc : message.To).Add(new MailboxAddress(r.Name ?? "", r.Address));
        if (mail.ReceivedTime != NoDate) message.Date = mail.ReceivedTime;
      }
      if (PropertyAccessor.Values.TryGetValue(PropertyAccessor.MessageId, out var id)) message.MessageId = id.ToString().Trim('<', '>');
      var body = new BodyBuilder { TextBody = Body, HtmlBody = (this as MailItem)?.HTMLBody };
      foreach (AttachmentEntry a in _attachments)
      {
        var part = body.Attachments.Add(a.FileName, a.Data);
        if (!string.IsNullOrEmpty(a.ContentId)) part.ContentId = a.ContentId;
      }
      message.Body = body.ToMessageBody();
      message.WriteTo(Path);
    }

    // Reads an item file: a contact (.vcf), an appointment (.ics, .vcs) or a mail (MIME).
    internal static ItemBase Load(Application application, string path)
    {
      if (!File.Exists(path)) throw new COMException("Cannot open file: " + path + ". The file does not exist.");
      var extension = System.IO.Path.GetExtension(path).ToLowerInvariant();
      var name = System.IO.Path.GetFileNameWithoutExtension(path);
      // Contact and calendar files are not parsed here: the item gets only the file name as its
      // subject, whereas Outlook fills the item from the file's contents.
      if (extension == ".vcf") return new ContactItem { Application = application, Subject = name };
      if (extension == ".ics" || extension == ".vcs") return new AppointmentItem { Application = application, Subject = name };
      MimeMessage message;
      try { message = MimeMessage.Load(path); }
      catch (FormatException ex) { throw new COMException("Cannot open file: " + path + ". " + ex.Message); }
      var from = message.From.Mailboxes.FirstOrDefault();
      var mail = new MailItem
      {
        Application = application, Subject = message.Subject, Body = message.TextBody, HTMLBody = message.HtmlBody,
        ReceivedTime = message.Headers.Contains(HeaderId.Date) ? message.Date.LocalDateTime : NoDate,
        SenderName = from?.Name, SenderEmailAddress = from?.Address, SenderEmailType = from == null ? null : "SMTP",
      };
      foreach (var (list, type) in new[] { (message.To, 1), (message.Cc, 2), (message.Bcc, 3) })
        foreach (var mailbox in list.Mailboxes) mail.Recipients.Items.Add(new RecipientEntry(mailbox.Name, mailbox.Address, type));
      if (message.MessageId != null) mail.PropertyAccessor.Values[PropertyAccessor.MessageId] = "<" + message.MessageId + ">";
      foreach (var part in message.BodyParts)
      {
        var data = new MemoryStream();
        if (part is MessagePart attached)
        {
          attached.Message.WriteTo(data);
          mail._attachments.Add(part.ContentDisposition?.FileName ?? attached.Message.Subject + ".msg", data.ToArray(), null);
        }
        else if (part is MimePart mime && (mime.IsAttachment || mime.ContentId != null && !(mime is TextPart)))
        {
          mime.Content.DecodeTo(data);
          mail._attachments.Add(mime.FileName ?? mime.ContentId, data.ToArray(), mime.ContentId);
        }
      }
      return mail;
    }
  }

  public interface _MailItem { void Display(object Modal = null); }
  public interface _ContactItem { void Display(object Modal = null); }
  public interface _AppointmentItem { void Display(object Modal = null); }
  public interface _TaskItem { void Display(object Modal = null); }
  public interface _DistListItem { void Display(object Modal = null); }
  public interface _JournalItem { void Display(object Modal = null); }
  public interface _NoteItem { void Display(object Modal = null); }
  public interface _PostItem { void Display(object Modal = null); }

  public class MailItem : ItemBase, _MailItem
  {
    public string HTMLBody { get; internal set; }
    public Recipients Recipients { get; } = new Recipients();
    internal string SenderName { get; set; }
    public string SenderEmailAddress { get; internal set; }
    public string SenderEmailType { get; internal set; }
    public AddressEntry Sender => SenderEmailAddress == null ? null : new AddressEntryData(SenderEmailAddress);
    public DateTime ReceivedTime { get; internal set; } = NoDate;
    // The stand-in keeps its items in memory: a change is kept as soon as it is made.
    public void Save() { }
  }

  public class ContactItem : ItemBase, _ContactItem { }
  public class AppointmentItem : ItemBase, _AppointmentItem { }
  public class TaskItem : ItemBase, _TaskItem { }
  public class DistListItem : ItemBase, _DistListItem { }
  public class JournalItem : ItemBase, _JournalItem { }
  public class NoteItem : ItemBase, _NoteItem { }
  public class PostItem : ItemBase, _PostItem { }
  public class DocumentItem : ItemBase { }

  public interface Results { }

  public class PropertyAccessor
  {
    internal const string SmtpAddress = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";
    internal const string ContentId = "http://schemas.microsoft.com/mapi/proptag/0x3712001E";
    internal const string MessageId = "http://schemas.microsoft.com/mapi/proptag/0x1035001E";
    internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    public dynamic GetProperty(string SchemaName) =>
      Values.TryGetValue(SchemaName, out var value) ? value : throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.", unchecked((int)0x8004010F));

    public void SetProperty(string SchemaName, object Value) => Values[SchemaName] = Value;
  }

  public partial interface Recipient
  {
    AddressEntry AddressEntry { get; set; }
    PropertyAccessor PropertyAccessor { get; }
  }

  public partial interface AddressEntry
  {
    PropertyAccessor PropertyAccessor { get; }
  }

  public class ExchangeUser
  {
    public string PrimarySmtpAddress { get; internal set; }
  }

  public class Recipients
  {
    internal readonly List<Recipient> Items = new List<Recipient>();

    public int Count => Items.Count;
    public Recipient this[object Index] => Items[Convert.ToInt32(Index) - 1];
  }

  internal sealed class RecipientEntry : Recipient
  {
    public RecipientEntry(string name, string address, int type)
    {
      Name = string.IsNullOrEmpty(name) ? address : name;
      Address = address;
      Type = type;
      AddressEntry = new AddressEntryData(address);
      PropertyAccessor.Values[PropertyAccessor.SmtpAddress] = address;
    }

    public string Address { get; }
    public string Name { get; }
    public int Type { get; set; }
    public AddressEntry AddressEntry { get; set; }
    public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessor();
  }

  // An address entry of an SMTP address; the stand-in knows no Exchange users.
  internal sealed class AddressEntryData : AddressEntry
  {
    public AddressEntryData(string address) { PropertyAccessor.Values[PropertyAccessor.SmtpAddress] = address; }

    public OlAddressEntryUserType AddressEntryUserType => OlAddressEntryUserType.olSmtpAddressEntry;
    public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessor();

    public ExchangeUser GetExchangeUser() => null;
  }

  internal sealed class AttachmentList : Attachments
  {
    internal readonly List<AttachmentEntry> Items = new List<AttachmentEntry>();

    public int Count => Items.Count;
    public Attachment this[object Index] => Index is string name ? Items.FirstOrDefault(a => a.DisplayName == name) : Items[Convert.ToInt32(Index) - 1];
    public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

    /// <summary>
    /// Type and Position are ignored and Source must be a file path here, whereas Outlook also
    /// accepts an Outlook item as Source and honours the attachment type.
    /// </summary>
    public Attachment Add(object Source, object Type, object Position, object DisplayName)
    {
      var path = (string)Source;
      var attachment = Add(System.IO.Path.GetFileName(path), File.ReadAllBytes(path), null);
      if (DisplayName is string name) attachment.DisplayName = name;
      return attachment;
    }

    internal AttachmentEntry Add(string fileName, byte[] data, string contentId)
    {
      var attachment = new AttachmentEntry(this, fileName, data, contentId);
      Items.Add(attachment);
      return attachment;
    }
  }

  internal sealed class AttachmentEntry : Attachment
  {
    private readonly AttachmentList _owner;

    public AttachmentEntry(AttachmentList owner, string fileName, byte[] data, string contentId)
    {
      _owner = owner;
      FileName = DisplayName = fileName;
      Data = data;
      ContentId = contentId;
      PropertyAccessor.Values[PropertyAccessor.ContentId] = contentId ?? "";
    }

    internal byte[] Data { get; }
    internal string ContentId { get; }
    public string DisplayName { get; set; }
    public string FileName { get; }
    public int Index => _owner.Items.IndexOf(this) + 1;
    public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessor();

    public void Delete() => _owner.Items.Remove(this);

    public void SaveAsFile(string Path) => File.WriteAllBytes(Path, Data);
  }
}
