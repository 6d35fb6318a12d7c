/*
 * Carries one mail item from a mail reader to whoever handles its read event. It holds the
 * message, its running position, the containing file and optional folder, and any read failure.
 * The reader fills these values in, and a handler can set Cancel to record a request to stop
 * reading. Every property is a plain get/set over its backing field, with no validation or side
 * effects.
 */
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using System;

namespace MailIndexer
{
  /// <summary>
  /// Contains event arguments that are passed to mail reader
  /// </summary>
  public class MailReadEventArgs : EventArgs
  {
    /// <summary>
    /// Defines full path to file that contains mail items. For Outlook PST files
    /// it is the same as the MailFilePath path - there is only one PST file
    /// per resource. That is not the case with other email file formats that
    /// allow only one email per file
    /// </summary>
    private string mailPath;

    /// <summary>
    /// Used to cancel mail reader operation
    /// </summary>
    private bool cancel;

    /// <summary>
    /// Contains folder object is the mail format supports it (PST for example).
    /// Null value indicates that mail format doesn't support separate folders
    /// (file per message mail format for example).
    /// </summary>
    private Folder mailFolder;

    /// <summary>
    /// Mail message item
    /// </summary>
    private Message mailItem;

    /// <summary>
    /// Current mail index out of total
    /// </summary>
    private long currentMailIndex;

    /// <summary>
    /// Indicates that there is an error attempting to read the mail item
    /// </summary>
    private bool isReadItemError;

    /// <summary>
    /// exception thrown when read
    /// </summary>
    private Exception readItemException;

    /// <summary>
    /// Full path to file that contains mail items
    /// </summary>
    public string MailFilePath
    {
      // The setter accepts any string, including null. Nothing here checks that the path exists.
      get => mailPath;
      set => mailPath = value;
    }

    /// <summary>
    /// Used to cancel mail reader operation
    /// </summary>
    public bool Cancel
    {
      get => cancel;
      // Setting this only records the request. Stopping is up to the code that raised the event,
      // which must read the flag back after its handlers return.
      set => cancel = value;
    }

    /// <summary>
    /// Contains folder object is the mail format supports it (PST for example).
    /// Null value indicates that mail format doesn't support separate folders
    /// (file per message mail format for example).
    /// </summary>
    public Folder MailFolder
    {
      get => mailFolder;
      // A null folder is allowed and has meaning: the mail format has no folder level.
      set => mailFolder = value;
    }

    /// <summary>
    /// Mail message item
    /// </summary>
    public Message MailItem
    {
      get => mailItem;
      set => mailItem = value;
    }

    /// <summary>
    /// Current mail index out of total.  Note that this is currently only used for PST retrieval messages.  Since
    /// files can have multiple folders, this tracks the total number of all messages processed.
    /// </summary>
    public long CurrentMailIndex
    {
      get => currentMailIndex;
      // This is a 64-bit count across all folders, so it keeps rising as the reader moves from
      // folder to folder rather than restarting at zero.
      set => currentMailIndex = value;
    }

    /// <summary>
    /// Indicates that there is an error attempting to read the mail item
    /// </summary>
    public bool IsReadItemError
    {
      get => isReadItemError;
      // IsReadItemError and ReadItemException are set independently. Nothing here keeps the flag
      // and the exception in step with each other.
      set => isReadItemError = value;
    }

    /// <summary>
    /// Exception thrown when read; useful for logging error details
    /// </summary>
    public Exception ReadItemException
    {
      get => readItemException;
      set => readItemException = value;
    }

    /// <summary> 
    ///A small initializing helper constructor.
    /// </summary> 
    /// <param name="mailItem">Mail message item</param>
    /// <param name="currentMailIndex">Current mail item position in the file</param>
    public MailReadEventArgs(Message mailItem, long currentMailIndex)
    {
      // Only the message and index are set here. MailFilePath, MailFolder and ReadItemException
      // stay null, and Cancel and IsReadItemError stay false, until the caller assigns them.
      this.MailItem = mailItem;
      this.CurrentMailIndex = currentMailIndex;
    }
  }
}
