/*
 * Holds the compiled patterns and flags for one search: one regex per searched field, plus the
 * search options and mode flags.
 */
using Zaltenor.Mail;
using System.Text.RegularExpressions;

namespace Zaltenor.MV.Detail
{
	class SearchParams
	{
		#region Data Members

		public Regex bodyRegex;
		public Regex fromRegex;
		public Regex toRegex;
		public Regex ccRegex;
		public Regex subjectRegex;
		public Regex headerRegex;
		public Regex maskRegex;
		public Zaltenor.Mail.SearchOptions options;
		public bool isAdvancedSearch;
		public bool isExtendedSearch;

		#endregion // Data Members
	}
}
