/*
 * Splits text into tokens at whitespace, angle brackets, semicolons, '@' and '.', so that each
 * part of an e-mail address, such as the user name or a domain label, becomes a separate
 * searchable term.
 */
using System.IO;
using Lucene.Net.Analysis.Util;
using Lucene.Net.Util;

namespace MailIndexer.Indexing
{
    /// <summary>
    /// Tokenize email string to get better results with searching
    /// </summary>
    public sealed class EmailAddressTokenizer : CharTokenizer
    {
        public EmailAddressTokenizer(LuceneVersion version, TextReader input)
            : base(version, input)
        {
        }

        /// <summary>
        /// Token characters
        /// </summary>
        /// <param name="c">Character code</param>
        /// <returns></returns>
        protected override bool IsTokenChar(int c)
        {
            return !char.IsWhiteSpace((char) c) // whitespace
                   && c != '<' && c != '>' && c != ';' // address list separators
                   && c != '@' // Email address symbol
                   && c != '.';
        }
    }
}
