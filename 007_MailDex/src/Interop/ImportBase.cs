/*
 * Declares an empty internal class in the Interop namespace, with no members.
 */
namespace Interop
{
    internal class ImportBase
    {
    }
}
