/*
 * The kinds of indexing operation, as the ints that Operation.Kind holds: the same values as the
 * Operation constants ADD_TO_INDEX, REMOVE_FROM_INDEX and REINDEX.
 */
namespace MailIndexer
{
    public static class OperationKind
    {
        public const int Index = Operation.ADD_TO_INDEX;
        public const int Remove = Operation.REMOVE_FROM_INDEX;
        public const int Reindex = Operation.REINDEX;
    }
}
