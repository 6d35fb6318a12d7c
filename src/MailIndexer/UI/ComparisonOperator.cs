/*
 * Comparison operators for search conditions; NONE is set to 10000, apart from the others.
 */
namespace MailIndexer.UI
{
	public enum ComparisonOperator
	{
		EQ, SW, GT, LT, REG_EXP, NONE = 10000
	}
}
