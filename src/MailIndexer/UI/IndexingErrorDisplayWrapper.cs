/*
 * Flattens one indexing error into string properties so the error report grid can bind to it by
 * property name. It keeps a reference to the original error for handlers that need more detail.
 */
using MailIndexer.Indexing.Resources;

namespace MailIndexer.UI
{
 /// <summary>
 /// Wrapper class for indexing errors to be displayed
 /// in error report controls
 /// </summary>
 public class IndexingErrorDisplayWrapper
 {
  private string messageID;
  /// <summary>
  /// The property names here are the binding targets for the grid columns' FieldName values.
  /// Renaming one breaks the column bound to it.
  /// </summary>
  public string MessageID
  {
   get => messageID;
   set => messageID = value;
  }

  private string subject;
  public string Subject
  {
   get => subject;
   set => subject = value;
  }

  private string originalException;
  /// <summary>
  /// Holds the message text of the original exception, not the exception object. This property has
  /// no grid column.
  /// </summary>
  public string OriginalException
  {
   get => originalException;
   set => originalException = value;
  }

  private string errorMessage;
  public string ErrorMessage
  {
   get => errorMessage;
   set => errorMessage = value;
  }

  private string attachmentName;
  public string AttachmentName
  {
   get => attachmentName;
   set => attachmentName = value;
  }

  private string file;
  public string File
  {
   get => file;
   set => file = value;
  }

  private string project;
  public string Project
  {
   get => project;
   set => project = value;
  }

  private IndexingError indexingError;
  /// <summary>
  /// A reference to the source error, not a copy, so changes made through it are seen by anyone
  /// else holding the same error.
  /// </summary>
  public IndexingError IndexingError
  {
   get => indexingError;
   set => indexingError = value;
  }

  private string fileFullPath;
  /// <summary>
  /// FileFullPath and IsMailItemReadError are carried for click handlers only. No grid column
  /// displays them.
  /// </summary>
  public string FileFullPath
  {
   get => fileFullPath;
   set => fileFullPath = value;
  }

  private bool isMailItemReadError;
  public bool IsMailItemReadError
  {
   get => isMailItemReadError;
   set => isMailItemReadError = value;
  }
 }
}
