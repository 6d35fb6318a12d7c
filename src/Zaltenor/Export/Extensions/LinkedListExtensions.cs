/*
 * Lazily yields each node of a linked list from First onward by following Next, giving callers
 * nodes rather than values.
 */
using System.Collections.Generic;



namespace Zaltenor.Export.Extensions
{
    public static class LinkedListExtensions
    {
        public static IEnumerable<LinkedListNode<T>> EnumerateNodes<T>(this LinkedList<T> list)
        {
            LinkedListNode<T> node = list.First;
            while (node != null)
            {
                yield return node;
                node = node.Next;
            }
        }
    }
}
