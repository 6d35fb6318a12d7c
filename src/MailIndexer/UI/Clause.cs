/*
 * Represents one field, operator and value condition inside a search expression group, and renders
 * it as text. It appends its logical operator only when more entries follow it.
 */
using MailIndexer.Indexing;
using System;

namespace MailIndexer.UI
{
 [Serializable]
 public class Clause : ExpressionEntry
 {
  /// <summary>
  ///Indicates if the clause corresponds to attachment or not
  /// </summary>
  public bool IsAttachment
  {
   // True only for the two attachment field names, so every other field is treated as a message
   // field.
   get => Field == AttachmentIndexingFields.FILE_NAME || Field == AttachmentIndexingFields.CONTENT;
  }

  public string Field { get; set; }

  public string Value { get; set; }

  public ComparisonOperator ComparisonOperator { get; set; }

  public Clause(Group parent) : base(parent) { }

  public Clause() : this(null) { }

  public override string ToString(bool last)
  {
   // SW is rendered as Field=Value*, with a trailing star, instead of going through
   // ComparisonOperatorToString. For example, Subject with the value inv renders as
   // "Subject=inv*".
   if (ComparisonOperator == MailIndexer.UI.ComparisonOperator.SW)
   {
    if (!last)
    {
     return string.Format("{0}={1}* {2}", Field, Value, LogicalOperatorToString(LogicalOperator));
    }
    return string.Format("{0}={1}*", Field, Value);
   }
   else
   {
    if (!last)
    {
     return string.Format("{0}{1}{2} {3}", Field, ComparisonOperatorToString(ComparisonOperator), Value, LogicalOperatorToString(LogicalOperator));
    }

    return string.Format("{0}{1}{2}", Field, ComparisonOperatorToString(ComparisonOperator), Value);
   }
  }
 }
}
