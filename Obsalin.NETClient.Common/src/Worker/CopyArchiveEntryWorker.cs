using System;
using System.Threading;
using EloixClient.IndexServer;
using Obsalin.NETClient.Common.Extensions;
using Obsalin.NETClient.Common.Helpers;
using Obsalin.NETClient.Common.IndexServerFW;
using Obsalin.NETClient.Common.IndexServerFW.Content;
using System.Windows;

namespace Obsalin.NETClient.Common.Worker
{
  /// <summary>
  /// Represents an asynchronous worker for copy of passed archive entries or document trees to the
  /// archive.
  /// </summary>
  public class CopyArchiveEntryWorker : DependencyObject
  {
    /// <summary>
    /// Destination Folder.
    /// </summary>
    protected FWFolder destinationFolder;

    /// <summary>
    /// Archive entry that should be copied.
    /// </summary>
    protected FWSord archiveEntryToCopy;

    /// <summary>
    /// Navigation Information.
    /// </summary>
    protected NavigationInfo navigationInfo;

    /// <summary>
    /// Process Information.
    /// </summary>
    protected ProcessInfo processInfo;

    /// <summary>
    /// Connection to the IndexServer.
    /// </summary>
    protected FWConnection ixConn;

    /// <summary>
    /// Thread for copy.
    /// </summary>
    protected Thread copyArchiveEntriesThread;

    /// <summary>
    /// Locker.
    /// </summary>
    protected object locker = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="CopyArchiveEntryWorker" /> class.
    /// </summary>
    /// <param name="destinationFolder">Destination Folder.</param>
    /// <param name="archiveEntryToCopy">Archive entry that should be copied.</param>
    /// <param name="ixConn">Connection to the IndexServer.</param>
    /// <param name="navigationInfo">Navigation Information.</param>
    /// <param name="processInfo">Process Information.</param>
    /// <exception cref="ArgumentNullException">
    /// If <paramref name="destinationFolder"/>,<paramref name="archiveEntryToCopy"/>,
    /// <paramref name="ixConn"/>, <paramref name="navigationInfo"/> or <paramref name="processInfo"/> is null.
    /// </exception>
    public CopyArchiveEntryWorker(FWFolder destinationFolder,
                                  FWSord archiveEntryToCopy,
                                  FWConnection ixConn,
                                  NavigationInfo navigationInfo,
                                  ProcessInfo processInfo)
    {
      if (destinationFolder == null)
      {
        throw new ArgumentNullException("destinationFolder");
      }

      if (archiveEntryToCopy == null)
      {
        throw new ArgumentNullException("archiveEntryToCopy");
      }

      if (ixConn == null)
      {
        throw new ArgumentNullException("ixConn");
      }

      if (navigationInfo == null)
      {
        throw new ArgumentNullException("navigationInfo");
      }

      if (processInfo == null)
      {
        throw new ArgumentNullException("processInfo");
      }

      this.destinationFolder = destinationFolder;
      this.archiveEntryToCopy = archiveEntryToCopy;
      this.navigationInfo = navigationInfo;
      this.processInfo = processInfo;
      this.ixConn = ixConn;
    }

    /// <summary>
    /// Occurs then copying finished.
    /// </summary>
    public event EventHandler Finished;

    /// <summary>
    /// Indicates, if the Copy operation has finished.
    /// </summary>
    public bool IsFinished { get; protected set; }

    /// <summary>
    /// Indicates, if the Copy operation has success.
    /// </summary>
    public bool IsSuccessFully { get; protected set; }

    /// <summary>
    /// Exception message, if an error has occured, while Copy.
    /// </summary>
    public string ExceptionMessage { get; protected set; }

    /// <summary>
    /// Starts copy.
    /// </summary>
    public virtual void Start()
    {
      if (this.copyArchiveEntriesThread == null)
      {
        this.copyArchiveEntriesThread = new Thread(this.Copy);
        this.copyArchiveEntriesThread.Name = "Copy Obsalin Archive Entries Thread";
        this.copyArchiveEntriesThread.Start();
      }
    }

    /// <summary>
    /// Copy archive entry in archive and all depending tasks.
    /// </summary>
    protected virtual void Copy()
    {
      JobState copyJobState = null;
      try
      {
        copyJobState = this.ixConn.Ix.processTrees(this.navigationInfo,
                                                   this.processInfo);
        bool jobRunning = copyJobState.jobRunning;
        if (jobRunning)
        {
          do
          {
            System.Windows.Forms.Application.DoEvents();
            Thread.Sleep(1000);
            copyJobState = this.ixConn.Ix.queryJobState(copyJobState.jobGuid,
                                                        true,
                                                        true,
                                                        false);
          } while (copyJobState.jobRunning);

          try
          {
            DispatcherHelper.CheckInvokeOnUI(() =>
            {
              try
              {
                if (copyJobState.countErrors > 0)
                {
                  this.IsSuccessFully = false;
                }
                else
                {
                  this.IsSuccessFully = true;
                }

                this.IsFinished = true;
                this.OnFinished(new EventArgs());
              }
              catch (Exception ex)
              {
                this.LogError("An unexpected error has occured, while copy of archive entries.", ex);
                this.IsSuccessFully = false;
                this.ExceptionMessage = ex.Message;
                this.IsFinished = true;
                this.OnFinished(new EventArgs());
              }
            });
          }
          catch
          {
          }
          ;
        }
        else
        {
          DispatcherHelper.CheckInvokeOnUI(() =>
          {
            this.IsSuccessFully = copyJobState.countErrors <= 0;
            this.IsFinished = true;
            this.OnFinished(new EventArgs());
          });
        }
      }
      catch (Exception ex)
      {
        this.LogError("While copy of archive entry in archive an error has occured.", ex);
        DispatcherHelper.CheckInvokeOnUI(() =>
        {
          this.IsSuccessFully = false;
          this.ExceptionMessage = ex.Message;
          this.IsFinished = true;
          this.OnFinished(new EventArgs());
        });
      }
    }

    /// <summary>
    /// Issue the Finished event.
    /// </summary>
    /// <param name="e">Event Args.</param>
    protected virtual void OnFinished(EventArgs e)
    {
      try
      {
        if (this.Finished != null)
        {
          this.Finished(this, e);
        }
      }
      catch (Exception ex)
      {
        this.LogError("While issue of Finished event an error has occured.", ex);
      }
    }
  }
}
