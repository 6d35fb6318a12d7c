/*
 * Describes one unit of indexing work: a file resource, what to do with it, and whether to include
 * attachments. Objects are created, inspected and then handed to the indexing thread through a
 * queue. The Cancel and DeletingProject flags are plain mutable fields, so whoever still holds the
 * object can change them after it has been queued. The constructor copies the attachment setting
 * from the resource's project when the operation is created.
 */
using MailIndexer.Indexing.Resources;

namespace MailIndexer
{
 /// <summary>
 /// Encapsulates indexing operation to be performed. The actual targets of the
 /// operation are defined by file resource that has corresponding project
 /// as well as the operation kind and indexing attachments flag.  Note that
 /// the typical usage of the indexing operation object is to inspect the action
 /// that needs to be performed, and then perform the operation by passing the
 /// indexing operation object to the asynchronous indexing thread via a
 /// queue.  The indexing thread inspects the indexing operation object to determine
 /// what action needs to be taken.
 /// </summary>
 public class Operation
 {

  /// <summary>
  /// The kind of operation used to add messages to the index
  /// </summary>
  public const int ADD_TO_INDEX = 0;

  /// <summary>
  /// The kind of operation used to remove messages from the index
  /// </summary>
  public const int REMOVE_FROM_INDEX = 1;

  /// <summary>
  /// The kind of operation used to refresh the index in case the mail file changes
  /// </summary>
  public const int REINDEX = 2;

  /// <summary>
  /// Flag to indicate if attachments should be indexed
  /// </summary>
  private bool indexAttachments;

  /// <summary>
  /// Flag to indicate if the indexing operation should be cancelled
  /// </summary>
  private bool cancel;

  /// <summary>
  /// Indexing operation kind: add to index/remove from index
  /// </summary>
  private int kind;

  /// <summary>
  /// A flag to indicate if indexing operation is the result of the project deletion
  /// </summary>
  private bool deletingProject;

  /// <summary>
  /// File resource to perform indexing operation on
  /// (We're supporting only file resources/file paths, no resources that are
  /// not files, like directories, or web site addresses. There is no actual
  /// indexing of the resource itself - only mail items.)
  /// </summary>
  private FileResource resource;

  /// <summary>
  /// Indicates if the attachments should be indexed in the resource
  /// </summary>
  public bool IndexAttachments
  {
   get => indexAttachments;
   set => indexAttachments = value;
  }

  /// <summary>
  /// Flag to indicate if the indexing operation should be cancelled
  /// </summary>
  public bool Cancel
  {
   get => cancel;
   set => cancel = value;
  }

  /// <summary>
  /// Indexing operation kind: 
  /// ADD_TO_INDEX = 0 -> Add messges from the file resource to index 
  /// REMOVE_FROM_INDEX  = 1 -> Remove messages from the file resource 
  ///                           from the index
  /// </summary>
  public int Kind
  {
   // Kind is a plain int with no validation. Values other than the three constants above are
   // stored as given, and the code that consumes the operation decides what to do with them.
   get => kind;
   set => kind = value;
  }

  /// <summary>
  /// Flag used to indicate if messages should be removed from the index 
  /// because the ONLY resource in the project is being deleted so 
  /// the whole project is being deleted as well. This is a special
  /// case where we want to clean up as fast as we can, and we don't
  /// need to spend time on updating the UI because the project
  /// is deleted anyway.
  /// </summary>
  public bool DeletingProject
  {
   get => deletingProject;
   // Only a flag. What gets skipped when it is true is decided by whatever code processes the
   // queued operation.
   set => deletingProject = value;
  }

  /// <summary>
  /// File resource to perform indexing operation on
  /// (We're supporting only file resources/file paths, no resources that are 
  /// not files, like directories, or web site addresses. There is no actual 
  /// indexing of the resource itself - only mail items.)
  /// </summary>
  public FileResource Resource
  {
   get => resource;
   set => resource = value;
  }

  /// <summary> 
  ///A small initializing helper constructor.
  /// </summary> 
  public Operation(FileResource resource, int kind)
  {
   // Resource must be assigned before the next lines, because IndexAttachments is read through the
   // Resource property. The resource and its Project must be non-null, or construction throws a
   // NullReferenceException.
   this.Resource = resource;
   this.Kind = kind;
   // This is a snapshot taken at construction time. If the project's IndexAttachments changes
   // later, an already-created operation keeps the old value unless someone sets this property
   // again.
   this.IndexAttachments = Resource.Project.IndexAttachments;
  }
 }
}
