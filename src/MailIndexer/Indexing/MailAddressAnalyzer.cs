using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Util;

namespace MailIndexer.Indexing
{
    /// <summary>
    /// The class uses custom tokenization for e-mails
    /// </summary>
    public class MailAddressAnalyzer : Analyzer
    {
        protected override TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
        {
            Tokenizer tokenizer = new EmailAddressTokenizer(LuceneVersion.LUCENE_48, reader);
            var tokenFilter = new LowerCaseFilter(LuceneVersion.LUCENE_48, tokenizer);
            // The tokenizer is passed as the source so Lucene can give it a new reader when the
            // components are reused.
            return new TokenStreamComponents(tokenizer, tokenFilter);
        }
    }
}
