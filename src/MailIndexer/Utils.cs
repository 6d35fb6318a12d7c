/*
 * Provides two standalone helpers: a deep copy that round-trips an object through binary
 * serialization, and a date parser that also reports whether the matched text carried a time part.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MailIndexer
{
 public class Utils
 {
  public static T DeepCopy<T>(T obj)
  {
   // This checks the static type T, not the runtime type of obj. Members of obj that are not
   // serializable still make Serialize throw.
   if (!typeof(T).IsSerializable)
   {
    throw new Exception("The source object must be serializable");
   }

   if ((object)obj == null)
   {
    throw new Exception("The source object must not be null");
   }

   T result = default(T);

   using (var memoryStream = new MemoryStream())
   {
    var binaryFormatter = new BinaryFormatter();
    binaryFormatter.Serialize(memoryStream, obj);
    // The stream has to be rewound to the start, or Deserialize would read from the end of the
    // data just written.
    memoryStream.Seek(0, SeekOrigin.Begin);
    result = (T)binaryFormatter.Deserialize(memoryStream);
    memoryStream.Close();
   }

   return result;
  }

  /// <summary> 
  ///Returns True if date is properly parsed, along with a bool indicating if the original string
  /// contains time information (TimeSpecified would have been a better parameter name...)
  /// </summary> 

  public static bool ParseDateTimeWithTimeDifferentiation(string str, out bool bOutTimePresent, out DateTime? dateTime)
  {
		var cur = System.Globalization.CultureInfo.CurrentUICulture;
		var fmt = cur.DateTimeFormat;
		DateTime outDateTime;
		const DateTimeStyles dts = DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite
				| DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal;

		// Tries every pattern of the current UI culture in turn and returns on the first exact
		// match. Parsing uses the invariant culture, so month and day names in the input must be
		// the invariant ones.
		foreach (var pattern in fmt.GetAllDateTimePatterns())
		{
			if (DateTime.TryParseExact(str, pattern, CultureInfo.InvariantCulture, dts, out outDateTime))
			{
				// A time counts as present when the matched pattern contains any time letter. For
				// example, "M/d/yyyy" gives false, while "M/d/yyyy h:mm tt" gives true.
				bOutTimePresent = pattern.IndexOfAny(new[] { 'H', 'h', 'm', 's', 'f', 'F', 't', 'z' }) != -1;
				dateTime = outDateTime;
				return true;
			}
		}

		// This fallback uses the general current-culture parse. It always reports a time as
		// present, whatever the input text contained.
		if (DateTime.TryParse(str, out outDateTime))
		{
			bOutTimePresent = true;
			dateTime = outDateTime;
			return true;
		}

    bOutTimePresent = false;
    dateTime = null;
    return false;
  }
 } 
}
