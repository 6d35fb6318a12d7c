/*
 * Keeps one IndexSearcher per index path in a process-wide singleton, so readers are not reopened
 * for every search. A caller takes a searcher with Get, which removes it from the dictionary, and
 * hands it back with Release. On a hit, Get first reopens the reader if the index changed since it
 * was opened; on a miss, it creates a new searcher.
 */
using Zaltenor.Toys;
using log4net;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using MailIndexer.Indexing;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace MailIndexer.Search
{
    /* The purpose of this cacheStorage is to avoid probably costly consecutive creations of IndexReader instances (same goes for searchers) */
    internal class SearcherCache : IDisposable
    {
        private static int _instances = 0;

        private static readonly object __synpointSyncRoot = new object();
        private static SearcherCache __synpointSyncInstance = null;
        /// <summary>
        /// Keyed by the index path exactly as passed in; it holds only the searchers that are not
        /// checked out.
        /// </summary>
        private readonly ConcurrentDictionary<string, IndexSearcher> _cache;
        private readonly Func<string, IndexSearcher> _orFunc;
        private bool _disposed;

        /* not to be used directly */
        public SearcherCache(Func<string, IndexSearcher> orFunc)
        {
        }

        private SearcherCache()
        {
            _orFunc = CreateSearcher;
            _cache = new ConcurrentDictionary<string, IndexSearcher>();
            _instances++;
        }

        public bool Contains(string key)
        {
            return this._cache.Any(_ => _.Key == key);
        }

        public IndexSearcher Get(string key)
        {
            IndexSearcher searcher;
            // TryRemove gives the caller sole use of the searcher until Release. A second caller
            // for the same path meanwhile misses and gets a separate searcher.
            if (_cache.TryRemove(key, out searcher))
            {
                var currentReader = searcher.IndexReader as DirectoryReader;
                // OpenIfChanged returns null when nothing changed. Otherwise the old reader is
                // closed and a searcher over the new reader is returned.
                var newReader = DirectoryReader.OpenIfChanged(currentReader);
                if (newReader == null)
                {
                    return searcher;
                }
                else
                {
                    searcher.IndexReader.Dispose();
                    return new IndexSearcher(newReader);
                }
            }
            else
            {
                return _orFunc(key);
            }
        }

        public void Release(string key, IndexSearcher val)
        {
            // TryAdd keeps the first searcher returned for a key; a later one for the same key is
            // not stored.
            if (!_cache.TryAdd(key, val))
            {
                val.IndexReader.Dispose();
            }
        }

        internal static IndexSearcher CreateSearcher(string path)
        {
            var idxReader = LuceneHelperEMailLibrary.CreateReader(path);
            var searcher = new IndexSearcher(idxReader);

            return searcher;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    // Only the readers of searchers currently held in the dictionary are closed
                    // here.
                    foreach (var reader in _cache.Keys)
                    {
                        _cache[reader].IndexReader.Dispose();
                    }
                    // The closed searchers leave the cache, so the next Get opens a new one.
                    _cache.Clear();
                }
                this._disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public static SearcherCache Instance()
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads from both creating it.
            if (__synpointSyncInstance == null)
            {
                lock (__synpointSyncRoot)
                {
                    if (__synpointSyncInstance == null)
                        __synpointSyncInstance = new SearcherCache();
                }
            }

            return __synpointSyncInstance;
        }
    }
}
