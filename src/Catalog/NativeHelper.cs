/*
 * Declares an empty internal class with no members or behaviour.
 */
namespace Catalog
{
	internal class NativeHelper
	{}
}
