/*
 * Holds compiled search regexes as case-sensitive and case-insensitive pairs, plus a fourth
 * pattern, two flags and search options. All are plain public fields with no logic.
 */
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Zaltenor.Mail;
using Zaltenor.Toys;
using Zaltenor.MailDex;
using Zaltenor.Forms;

namespace Licensing
{
	internal class SearchPatterns
	{
		public Regex FirstPattern;

		public Regex FirstPatternIgnoreCase;

		public Regex SecondPattern;

		public Regex SecondPatternIgnoreCase;

		public Regex ThirdPattern;

		public Regex ThirdPatternIgnoreCase;

		public Regex FourthPattern;

		public bool OptionOne;

		public bool OptionTwo;

		public Zaltenor.Mail.SearchOptions Options;

		/// <summary>
		/// Leaves every pattern and the options null and both flags false until a caller assigns
		/// them.
		/// </summary>
		public SearchPatterns()
		{
		}
	}
}
