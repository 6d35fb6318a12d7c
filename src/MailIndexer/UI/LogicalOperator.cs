/*
 * Logical operators for combining search conditions; NONE is 1000, apart from the others.
 */
namespace MailIndexer.UI
{
	public enum LogicalOperator
	{
		AND, OR, AND_NOT, OR_NOT, NONE = 1000
	}
}
