/*
 * Wraps a server reminder and writes its state back. A check-in either saves the reminder or, when
 * it is marked deleted, deletes it by id.
 */
using System;
using EloixClient.IndexServer;

namespace Obsalin.NETClient.Common.IndexServerFW.Workflow
{
  public class FWReminder : FWWorkflowBase
  {
    [CLSCompliant(false)]
    protected Reminder _reminder;

    public FWReminder(FWWorkflowInterface ifc, Reminder reminder)
      : base(ifc)
    {
      _reminder = reminder;
    }

    public Reminder Core
    {
      get { return _reminder; }
      set { _reminder = value; }
    }

    public virtual void Checkin()
    {
      if (_reminder.deleted)
      {
        Conn.Ix.deleteReminders(new int[] { _reminder.id }, LockC.YES);
      }
      else
      {
        Conn.Ix.checkinReminder(_reminder, null, false, LockC.YES);
      }
    }

    public virtual void Delete()
    {
      // Delete only sets the flag; Checkin then sends the deletion to the server.
      _reminder.deleted = true;
      Checkin();
    }

    public virtual void Unlock()
    {
    }

    public int Id
    {
      get { return _reminder.id; }
      // Writes straight into the wrapped Reminder, which Core also exposes.
      internal set { _reminder.id = value; }
    }

    public string Guid
    {
      get { return string.Empty; }
    }
  }
}
