/*
 * Indexing states of a resource; explicit values place Queued at 10, outside the 0–3 run.
 */
namespace MailIndexer.Indexing
{
	public enum IndexingStatus
	{
		NotIndexed = 0,
		Queued = 10,
		Indexed = 1,
		IndexingInProgress = 2,
		INDEXING = IndexingInProgress,
		IndexingError = 3,
	}
}
