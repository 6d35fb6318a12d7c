/*
 * Describes what a cancellation applied to: one project, one resource, or everything. Each case
 * carries the reason in the shared base class.
 */
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;

namespace MailIndexer
{
  /// <summary>
  /// An instance of object of this class is returned by indexing queue thread 
  /// when indexing operation is cancelled. The object contains cancelled 
  /// operation argument object (IndexingOperation in this case).
  /// </summary>
  public abstract class CancelOperation
  {
    /// <summary>
    /// Cancel operation reason: delete project or shutdown
    /// </summary>
    private CancelOperationReason cancelOperationReason;

    /// <summary>
    /// Cancel operation reason: delete project or shutdown
    /// </summary>
    public CancelOperationReason CancelOperationReason
    {
      get => cancelOperationReason;
      set => cancelOperationReason = value;
    }

    /// <summary>
    /// Protected, so a reason can only be attached through one of the concrete subclasses below.
    /// The reason can still be changed later through the public setter.
    /// </summary>
    protected CancelOperation(CancelOperationReason cancelOperationReason)
    {
      this.CancelOperationReason = cancelOperationReason;
    }
  }

  /// <summary>
  /// Identifies a cancellation by the project object it targets.
  /// </summary>
  public class CancelProjectOperation : CancelOperation
  {
    /// <summary>
    /// Project that has been cancelled
    /// </summary>
    private Project project;

    /// <summary>
    /// Project that has been cancelled
    /// </summary>
    public Project Project
    {
      get => project;
      set => project = value;
    }

    public CancelProjectOperation(Project project, CancelOperationReason cancelOperationReason) : base(cancelOperationReason)
    {
      this.Project = project;
    }
  }

  /// <summary>
  /// Holds a general Resource rather than a FileResource, so it can refer to any resource type.
  /// </summary>
  public class CancelResourceOperation : CancelOperation
  {
    /// <summary>
    /// Resource that has been cancelled
    /// </summary>
    private Resource resource;

    /// <summary>
    /// Resource that has been cancelled
    /// </summary>
    public Resource Resource
    {
      get => resource;
      set => resource = value;
    }

    public CancelResourceOperation(Resource resource, CancelOperationReason cancelOperationReason) : base(cancelOperationReason)
    {
      this.Resource = resource;
    }
  }

  public class CancelAllOperations : CancelOperation
  {
    /// <summary>
    /// Carries no target, meaning the cancellation applies to all work. Only the reason is stored.
    /// </summary>
    public CancelAllOperations(CancelOperationReason cancelOperationReason) : base(cancelOperationReason)
    {
    }
  }
}
