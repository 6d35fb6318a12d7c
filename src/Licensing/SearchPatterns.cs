/*
 * Holds a set of compiled regular expressions with search options and case and whole-word flags,
 * as public fields for callers to fill.
 */
using System.Text.RegularExpressions;
using Zaltenor.Mail;

namespace Licensing
{
	internal class SearchPatterns
	{
		public SearchPatterns()
		{
		}

		public Regex PatternOne;
		public Regex PatternOneAlt;
		public Regex PatternTwo;
		public Regex PatternTwoAlt;
		public Regex PatternThree;
		public Regex PatternThreeAlt;
		public Regex PatternFour;

		public SearchOptions Options;

		public bool IgnoreCase;
		public bool WholeWord;
	}
}
