/*
 * Computes a 32-bit FNV-1a hash over each UTF-16 char of a string, returning 0 for null.
 */
namespace Licensing
{
	internal sealed class Fnv1aHasher
	{
		internal static uint ComputeHash(string value)
		{
			uint result = 0u;
			if (value != null)
			{
				uint hash = 2166136261u;
				for (int i = 0; i < value.Length; i++)
				{
					hash = (value[i] ^ hash) * 16777619u;
				}
				result = hash;
			}
			return result;
		}
	}
}
