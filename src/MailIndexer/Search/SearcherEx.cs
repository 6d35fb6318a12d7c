/*
 * Turns a search subject, an optional mail folder and a tree of user groups and clauses into one
 * Lucene BooleanQuery, runs it against a searcher borrowed from the shared SearcherCache, and maps
 * the hits to MailDescriptor objects. Query first resets its join state. It then requires both the
 * path and folder constraints from CreateConstantQuery and the query from CreateGroupQuery, which
 * recurses through nested groups and calls CreateQueryFromClause for each condition. A condition
 * on an attachment field is wrapped as a block join to its parent message and sets
 * m_UsesSubDocuments, which makes Query use a ToParentBlockJoinCollector instead of a plain search
 * sorted by file path. Once a searcher has been taken, it goes back to the cache in a finally
 * block.
 */
using Zaltenor.Toys;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Search.Grouping;
using Lucene.Net.Search.Join;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using MailIndexer.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MailIndexer.Search
{
    public class SearcherEx : IDisposable
    {
        /// <summary>
        /// Every SearcherEx gets the same process-wide cache, so a searcher opened for an index
        /// path here can be reused by any other instance.
        /// </summary>
        SearcherCache _Cachestorage;

        /// <summary>
        /// Caps the hits collected: it is the top-N of the plain search and also the number of
        /// parent groups and child hits per group read back in the join path.
        /// </summary>
        public int MaxMailsToReturn { get; set; }
        /// <summary>
        /// Collects every attachment join query built during the current Query call; only the first
        /// one is used to read groups back.
        /// </summary>
        private List<ToParentBlockJoinQuery> m_JoinQueries;
        /// <summary>
        /// CreateQueryFromClause sets this when any condition targets an attachment field. It and
        /// m_JoinQueries are instance state shared by all calls, which is why Query resets both
        /// before building anything.
        /// </summary>
        private bool m_UsesSubDocuments;

        public event EventHandler<LuceneQueryReadyEventArgs> LuceneQueryReady;


        public SearcherEx()

        {
            _Cachestorage = SearcherCache.Instance();
        }

        /// <summary>
        /// Returns at most MaxMailsToReturn descriptors for messages that match the search
        /// subject's path, the mailFolder argument and the clause tree under rootGroup. An index
        /// directory that does not exist yields an empty list without touching the cache.
        /// </summary>
        public List<MailDescriptor> Query(SearchSubject searchSubject, MailFolder mailFolder, UI.Group rootGroup, bool includeMailFolderSubfolders)
        {
            IndexSearcher searcher = null;
            try
            {
                // This must happen before CreateGroupQuery runs, because CreateQueryFromClause
                // appends to this list and sets the flag while the query tree is built.
                m_JoinQueries = new List<ToParentBlockJoinQuery>();
                m_UsesSubDocuments = false;

                if (!new DirectoryInfo(searchSubject.DbPath).Exists) return new List<MailDescriptor>();

                // Get removes the searcher from the cache, so this call has it to itself until
                // Release puts it back.
                searcher = _Cachestorage.Get(searchSubject.DbPath);

                var all = new BooleanQuery();

                // add the constants to the query ...
                var constantsQuery = CreateConstantQuery(searchSubject, mailFolder, includeMailFolderSubfolders);
                // An empty BooleanQuery matches no documents, so adding it as MUST would empty
                // every result; the constraints are only added when at least one was built.
                if (constantsQuery != null && constantsQuery.Clauses != null && constantsQuery.Clauses.Count > 0)
                {
                    all.Add(constantsQuery, Occur.MUST);
                }

                // When the root group put no entry into its own clause list, this can be the inner
                // run query that CreateGroupQuery returns in its place.
                var groupQuery = CreateGroupQuery(rootGroup);
                var groupBooleanQuery = groupQuery as BooleanQuery;
                if (groupQuery != null && (groupBooleanQuery == null || groupBooleanQuery.Clauses.Count > 0))
                {
                    all.Add(groupQuery, Occur.MUST);
                }
                var returnValue = new List<MailDescriptor>();

                // CreateGroupQuery sets this flag as a side effect, so this test must stay after
                // the query has been built.
                if (m_UsesSubDocuments)
                {
                    // The collector sorts parents by relevance and tracks scores and max score, so
                    // results in this path are not ordered by file path.
                    var c = new ToParentBlockJoinCollector(Sort.RELEVANCE, MaxMailsToReturn, true, true);
                    searcher.Search(all, c);

                    // Reads the groups of the first join query only, from offset 0, with up to
                    // MaxMailsToReturn children per parent in relevance order. When no group
                    // matched, the result is null, and the null check covers that.
                    var topGroups = c.GetTopGroups(m_JoinQueries[0], null, 0, MaxMailsToReturn, 0, true);

                    if (topGroups != null)
                    {
                        foreach (var group in topGroups.Groups)
                        {
                            foreach (var hit in group.ScoreDocs)
                            {
                                var doc = searcher.Doc(hit.Doc);
                            }
                            // GroupValue is the doc id of the parent document of the matched
                            // attachment block, and that parent is loaded whole.
                            var mail = searcher.Doc(group.GroupValue);

                            // Parents typed as attachments are skipped, so only message documents
                            // become descriptors.
                            if (mail.Get(IndexingFields.TYPE) == AttachmentIndexingFields.TYPE_ATT_VAL) continue;

                            // Dates are stored as DateTools strings; a missing field becomes a
                            // null DateTime instead of a parse error.
                            var from = mail.Get(MessageIndexingFields.SUBMITTIME);
                            var received = mail.Get(MessageIndexingFields.DELIVERYTIME);

                            returnValue.Add(new MailDescriptor
                            {
                                EntryID = mail.Get(MessageIndexingFields.ID),
                                FilePath = mail.Get(IndexingFields.FILEPATH),
                                DateSent = from != null ? DateTools.StringToDate(from) : (DateTime?)null,
                                DateReceived = received != null ? DateTools.StringToDate(received) : (DateTime?)null,
                                Recipients = mail.GetValues(MessageIndexingFields.RECIPIENTS),
                                Sender = mail.Get(MessageIndexingFields.SENDER),
                                CCRecipients = mail.GetValues(MessageIndexingFields.CCRECIPIENTS),
                                BCCRecipients = mail.GetValues(MessageIndexingFields.BCCRECIPIENTS)
                            });
                        }
                    }

                }
                else
                {
                    // Plain path: takes the top MaxMailsToReturn hits sorted by the file path
                    // string, with document scores and max score still computed.
                    var topDocs = searcher.Search(all, null, MaxMailsToReturn, new Sort(new SortField(IndexingFields.FILEPATH, SortFieldType.STRING)), true, true);

                    foreach (var sd in topDocs.ScoreDocs)
                    {
                        // Loads only the listed stored fields of each hit and skips every other
                        // stored field of the document.
                        var doc = searcher.Doc
                                (
                                    sd.Doc,
                                    new System.Collections.Generic.HashSet<string>
                                    (
                                        new[]
                                        {
                                            MessageIndexingFields.ID,
                                            IndexingFields.FILEPATH,
                                            MessageIndexingFields.SUBMITTIME,
                                            MessageIndexingFields.DELIVERYTIME,
                                            MessageIndexingFields.RECIPIENTS,
                                            MessageIndexingFields.SENDER,
                                            MessageIndexingFields.CCRECIPIENTS,
                                            MessageIndexingFields.BCCRECIPIENTS,
                                        }
                                    )
                                );

                        var from = doc.Get(MessageIndexingFields.SUBMITTIME);
                        var received = doc.Get(MessageIndexingFields.DELIVERYTIME);

                        returnValue.Add(new MailDescriptor
                        {
                            EntryID = doc.Get(MessageIndexingFields.ID),
                            FilePath = doc.Get(IndexingFields.FILEPATH),
                            DateSent = from != null ? DateTools.StringToDate(from) : (DateTime?)null,
                            DateReceived = received != null ? DateTools.StringToDate(received) : (DateTime?)null,
                            Recipients = doc.GetValues(MessageIndexingFields.RECIPIENTS),
                            Sender = doc.Get(MessageIndexingFields.SENDER),
                            CCRecipients = doc.GetValues(MessageIndexingFields.CCRECIPIENTS),
                            BCCRecipients = doc.GetValues(MessageIndexingFields.BCCRECIPIENTS)
                        });
                    }
                }

                return returnValue;
            }
            finally
            {
                // Returns the searcher even when building or running the query threw. Release uses
                // TryAdd, so if a searcher for this path is already back in the cache, this one is
                // not stored.
                if (searcher != null) _Cachestorage.Release(searchSubject.DbPath, searcher);
            }
        }



        #region PRIVATE

        /// <summary>
        /// Combines the entries of one group, where each entry's LogicalOperator decides how it
        /// joins the entry after it. An AND or AND_NOT entry opens a run in subGroup, and the next
        /// entry joins that run as MUST after AND or MUST_NOT after AND_NOT. An OR entry that
        /// follows a run closes it, and the finished run becomes one SHOULD clause of all. Example:
        /// A(AND), B(OR), C(OR) gives SHOULD(+A +B) and SHOULD(C); A(AND_NOT), B(OR) gives
        /// SHOULD(+A -B).
        /// </summary>
        private Query CreateGroupQuery(UI.Group group)
        {
            var all = new BooleanQuery();
            var subGroup = new BooleanQuery();
            // NONE before the first entry means the first entry can only start a run or go
            // straight into all.
            LogicalOperator prevLogOp = LogicalOperator.NONE;
            foreach (var gac in group.GroupsAndClauses)
            {
                if (gac as UI.Clause != null)
                {
                    var clause = gac as UI.Clause;

                    // check if current entry is the last in group
                    var isLastInGroup = group.GroupsAndClauses.Count - 1 == group.GroupsAndClauses.IndexOf(clause);

                    // AND and AND_NOT mark this entry as one that gets combined with the entry
                    // after it.
                    if (clause.LogicalOperator == LogicalOperator.AND ||
                        clause.LogicalOperator == LogicalOperator.AND_NOT)
                    {
                        // Continues an open run: the previous operator decides whether this entry
                        // is required or excluded within subGroup.
                        if (prevLogOp == LogicalOperator.AND || prevLogOp == LogicalOperator.AND_NOT)
                        {
                            subGroup.Add(new BooleanClause(CreateQueryFromClause(clause),
                                                          (prevLogOp == LogicalOperator.AND ? Occur.MUST : Occur.MUST_NOT)));

                        }
                        else if (isLastInGroup)
                        {
                            // A trailing AND or AND_NOT has nothing after it to pair with, so it
                            // becomes a plain optional clause of all.
                            all.Add(new BooleanClause(CreateQueryFromClause(clause), Occur.SHOULD));
                        }
                        else
                        {
                            // Starts a new run in which this entry is the required first member.
                            subGroup = new BooleanQuery();

                            subGroup.Add(new BooleanClause(CreateQueryFromClause(clause), Occur.MUST));
                        }
                    }
                    else // first or and
                    {
                        // An OR entry ends the run: it joins subGroup under the previous
                        // operator, and the whole run becomes one optional clause of all.
                        if (prevLogOp == LogicalOperator.AND || prevLogOp == LogicalOperator.AND_NOT)
                        {
                            subGroup.Add(new BooleanClause(CreateQueryFromClause(clause),
                                                          (prevLogOp == LogicalOperator.AND ? Occur.MUST : Occur.MUST_NOT)));

                            all.Add(new BooleanClause(subGroup, Occur.SHOULD));
                            subGroup = null;
                        }
                        else
                        {
                            // An OR entry that does not follow a run is simply one more optional
                            // clause of all.
                            all.Add(new BooleanClause(CreateQueryFromClause(clause), Occur.SHOULD));
                        }
                    }

                    // Stored so that the next entry knows whether it continues a run.
                    prevLogOp = clause.LogicalOperator;
                }
                else
                {
                    // A nested group follows the same run rules as a clause, and CreateGroupQuery
                    // recurses to build its query.
                    var _group = gac as UI.Group;
                    if (_group.GroupsAndClauses != null && _group.GroupsAndClauses.Count >= 0)
                    {
                        // check if current entry is the last in group
                        var isLastInGroup = group.GroupsAndClauses.Count - 1 == group.GroupsAndClauses.IndexOf(_group);

                        if (_group.LogicalOperator == LogicalOperator.AND ||
                            _group.LogicalOperator == LogicalOperator.AND_NOT)
                        {
                            if (prevLogOp == LogicalOperator.AND || prevLogOp == LogicalOperator.AND_NOT)
                            {
                                subGroup.Add(new BooleanClause(CreateGroupQuery(_group),
                                                              (prevLogOp == LogicalOperator.AND ? Occur.MUST : Occur.MUST_NOT)));

                            }
                            else if (isLastInGroup)
                            {
                                all.Add(new BooleanClause(CreateGroupQuery(_group), Occur.SHOULD));
                            }
                            else
                            {
                                subGroup = new BooleanQuery();

                                subGroup.Add(new BooleanClause(CreateGroupQuery(_group), Occur.MUST));
                            }
                        }
                        else // first or and
                        {
                            if (prevLogOp == LogicalOperator.AND || prevLogOp == LogicalOperator.AND_NOT)
                            {
                                subGroup.Add(new BooleanClause(CreateGroupQuery(_group),
                                                              (prevLogOp == LogicalOperator.AND ? Occur.MUST : Occur.MUST_NOT)));

                                all.Add(new BooleanClause(subGroup, Occur.SHOULD));
                                subGroup = null;
                            }
                            else
                            {
                                all.Add(new BooleanClause(CreateGroupQuery(_group), Occur.SHOULD));
                            }
                        }
                        prevLogOp = _group.LogicalOperator;
                    }
                }
            }

            // A run still open after the last entry is added as one more optional clause.
            if (all.Clauses.Count() > 0)
            {
                if (subGroup != null && subGroup.Clauses.Count() > 0) { all.Add(subGroup, Occur.SHOULD); }
            }
            else
            {
                // All is empty only when every entry went into subGroup, so subGroup holds that
                // run here, or for an empty group the empty query created at the start.
                all = subGroup;
            }
            return all;
        }

        /// <summary>
        /// Maps one user condition to a Lucene query by its comparison operator and field,
        /// lower-casing text values for every operator except GT and LT. A condition on the
        /// attachment file name or content is then wrapped so that it matches the message the
        /// attachment belongs to.
        /// </summary>
        private Query CreateQueryFromClause(UI.Clause clause)
        {
            Query q = null;
            if (clause.ComparisonOperator == UI.ComparisonOperator.EQ)
            {
                if (clause.Field == MessageIndexingFields.DELIVERYTIME || clause.Field == MessageIndexingFields.SUBMITTIME)
                {
                    // check if time included ...
                    bool timeIncluded;
                    DateTime? dt;
                    // Utils reports whether the user typed a time. A value it cannot parse aborts
                    // the whole search with an ArgumentException that names the field and the
                    // value.
                    if (!Utils.ParseDateTimeWithTimeDifferentiation(clause.Value, out timeIncluded, out dt))
                    {
                        throw new ArgumentException(string.Format("The field {0} requires a valid DATE as value e.g. 02.09.2012. Your value is: {1}", clause.Field, clause.Value));
                    }
                    else
                    {
                        var resolution = DateResolution.SECOND;

                        // With a time given, the second-resolution string must equal the stored
                        // term exactly.
                        if (timeIncluded)
                        {
                            string date = DateTools.DateToString(dt.Value, resolution);
                            q = new TermQuery(new Term(clause.Field, date));
                        }
                        else
                        {
                            // With only a date, the whole day matches: the range runs inclusively
                            // from the parsed value to one second before the next day, for example
                            // 00:00:00 to 23:59:59.
                            string from = DateTools.DateToString(dt.Value, resolution);
                            string to = DateTools.DateToString(dt.Value.AddDays(1).AddSeconds(-1d), resolution);

                            q = TermRangeQuery.NewStringRange(
                                clause.Field,
                                from,
                                to,
                                true,
                                true
                                );
                        }
                    }
                }
                else // OTHERS
                {
                    // A value with a space, @, dot or angle bracket after its first character is
                    // split on those characters and searched as an ordered phrase, so "x.y z"
                    // becomes the terms x, y, z in sequence. A separator found only at position 0
                    // keeps the single-term path.
                    if (clause.Value.IndexOfAny(new char[] { ' ', '@', '.', '<', '>', }) >= 1)
                    {
                        string[] tokens = clause.Value.ToLower().Split(new char[] { ' ', '@', '.', '<', '>', }, StringSplitOptions.RemoveEmptyEntries);
                        var phraseQuery = new PhraseQuery();
                        foreach (string token in tokens)
                        {
                            phraseQuery.Add(new Term(clause.Field, token));
                        }
                        q = phraseQuery;
                    }
                    else
                    {
                        // Otherwise the whole lower-cased value must equal a single indexed term.
                        q = new TermQuery(new Term(clause.Field, clause.Value.ToLower()));
                    }
                }
            }
            else if (clause.ComparisonOperator == UI.ComparisonOperator.SW)
            {
                // Starts-with adds a trailing * unless the value already ends with one; any * or ?
                // inside the value also acts as a wildcard.
                q = new WildcardQuery(
                    new Term
                        (
                            clause.Field,
                            clause.Value.EndsWith("*") ? clause.Value.ToLower() : (clause.Value + "*").ToLower()
                        )
                    );
            }
            else if (clause.ComparisonOperator == UI.ComparisonOperator.REG_EXP)
            {
                // The lower-cased value is read as a Lucene regular expression, which must match a
                // whole indexed term.
                q = new RegexpQuery(
                    new Term
                        (
                            clause.Field,
                            clause.Value.ToLower()
                        )
                    );
            }
            else if (clause.ComparisonOperator == UI.ComparisonOperator.GT)
            {
                // For date fields, DateTime.Parse throws FormatException on a bad value, and the
                // parsed date is cut to day resolution; other fields use the raw string without
                // lower-casing.
                string gtValue = null;
                if (clause.Field == MessageIndexingFields.DELIVERYTIME || clause.Field == MessageIndexingFields.SUBMITTIME)
                {
                    gtValue = DateTools.DateToString(DateTime.Parse(clause.Value), DateResolution.DAY);
                }
                else
                {
                    gtValue = clause.Value;
                }
                // Inclusive lower bound with an open upper end. The comparison is by string order,
                // so "10" sorts before "9".
                q = TermRangeQuery.NewStringRange(
                    clause.Field,
                    gtValue,
                    null,
                    true,
                    false
                    );
            }
            else if (clause.ComparisonOperator == UI.ComparisonOperator.LT)
            {
                string ltValue = null;
                if (clause.Field == MessageIndexingFields.DELIVERYTIME || clause.Field == MessageIndexingFields.SUBMITTIME)
                {
                    ltValue = DateTools.DateToString(DateTime.Parse(clause.Value), DateResolution.DAY);
                }
                else
                {
                    ltValue = clause.Value;
                }
                // Open lower end with an inclusive upper bound, again compared as strings.
                q = TermRangeQuery.NewStringRange(
                    clause.Field,
                    null,
                    ltValue,
                    false,
                    true
                    );
            }

            // The parent filter selects message documents by their TYPE value, child scores are
            // averaged onto the parent, and the join is recorded so Query switches to the join
            // collector.
            if (clause.Field == AttachmentIndexingFields.FILE_NAME || clause.Field == AttachmentIndexingFields.CONTENT)
            {
                m_UsesSubDocuments = true;

                // mail / message query, used, to query for the mails

                var parentQuery = new Lucene.Net.Search.Filter[] 
                { 
                    new QueryWrapperFilter
                        (
                            new TermQuery(new Term(IndexingFields.TYPE, MessageIndexingFields.TYPE_MSG_VAL))
                        ) 
                };

                // ToParentBlockJoinQuery needs the parent set as a FixedBitSet, which this caching
                // wrapper supplies.
                var toParentBlockJoinQuery =
                           new ToParentBlockJoinQuery(q, new FixedBitSetCachingWrapperFilter(parentQuery[0]), ScoreMode.Avg);

                m_JoinQueries.Add(toParentBlockJoinQuery);

                return toParentBlockJoinQuery;
            }
            else
            {
                return q;
            }
        }

        /// <summary>
        /// Builds the constraints that come from the search target, not from the user's conditions.
        /// The result may have no clauses, and Query checks for that before using it.
        /// </summary>
        protected static BooleanQuery CreateConstantQuery(SearchSubject searchSubject, MailFolder mailFolder, bool includeMailFolderSubfolders)
        {
            var query = new BooleanQuery();
            // For a directory, ResPath is a wildcard pattern, with backslashes doubled because
            // WildcardQuery reads a backslash as an escape. No trailing * is added, so the match
            // only widens if ResPath already holds * or ?.
            if (searchSubject.ResPath != null && searchSubject.IsDirectory)
            {
                Lucene.Net.Search.Query pathClause = new
                    WildcardQuery(new Term(IndexingFields.FILEPATH, searchSubject.ResPath.ToLower().Replace(@"\", @"\\")));
                query.Add(pathClause, Occur.MUST);
            }
            else if (searchSubject.ResPath != null && !searchSubject.IsDirectory)
            {
                // A single resource path must equal the lower-cased file path term exactly.
                Lucene.Net.Search.Query pathClause = new
                    TermQuery(new Term(IndexingFields.FILEPATH, searchSubject.ResPath.ToLower()));
                query.Add(pathClause, Occur.MUST);
            }

            if (mailFolder != null)
            {
                Lucene.Net.Search.Query folderSearch = null;
                // With subfolders, the pattern matches stored folder paths that start with this
                // path followed by a backslash. Without subfolders, the path must equal the stored
                // term exactly.
                if (includeMailFolderSubfolders)
                {
                    folderSearch = new WildcardQuery(new Term(MessageIndexingFields.MAILFOLDER, mailFolder.Path.Replace(@"\", @"\\") + @"\*"));
                }
                else
                {
                    folderSearch = new TermQuery(new Term(MessageIndexingFields.MAILFOLDER, mailFolder.Path));
                }
                query.Add(folderSearch, Occur.MUST);
            }

            return query;
        }

        #region IDispoasable

        private bool _isDisposed = false;

        /// <summary>
        /// Disposing reaches the process-wide SearcherCache and closes the readers of every
        /// searcher currently stored in it, which the other SearcherEx instances share.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _Cachestorage.Dispose();
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// The finalizer passes false, so the shared cache is left alone when an instance is
        /// collected without Dispose.
        /// </summary>
        ~SearcherEx()
        {
            Dispose(false);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Pairs a term's text with a frequency count.
    /// </summary>
    public class TopTermDTO
    {
        private string _Term;
        public string Term
        {
            get
            {
                return _Term;
            }
            set
            {
                _Term = value;
            }
        }
        private long _Freq;
        public long Freq
        {
            get
            {
                return _Freq;
            }
            set
            {
                _Freq = value;
            }
        }
    }

    /// <summary>
    /// Carries the text of a query for the LuceneQueryReady event.
    /// </summary>
    public class LuceneQueryReadyEventArgs
    {
        private string _Query;
        public string Query
        {
            get
            {
                return _Query;
            }
            set
            {
                _Query = value;
            }
        }
    }

}
