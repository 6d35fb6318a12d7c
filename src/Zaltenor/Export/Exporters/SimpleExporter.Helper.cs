/*
 * Rejects a path longer than 260 characters, or one whose directory part exceeds 248, by throwing
 * ExportItemException with the localized message and the path. A PathTooLongException raised while
 * measuring is rewrapped the same way.
 */
using System;
using System.IO;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

using Zaltenor.Mail;

using Zaltenor.Toys;
using System.Windows.Forms;

namespace Zaltenor.Export.Exporters {
	public class SimpleExporterHelper {
		public void assertLongPath( string path ){
			try {
				if( path.Length>260 ) {
					throw new ExportItemException(Localizer.Exception_PathTooLong+Environment.NewLine+path);
				}
				if( Path.GetDirectoryName(path).Length>248 ) {
					throw new ExportItemException(Localizer.Exception_PathTooLong+Environment.NewLine+path);
				}
			}
			catch( PathTooLongException ptlx ) {
				throw new ExportItemException(Localizer.Exception_PathTooLong+Environment.NewLine+path, ptlx);
			}
		}
	}
}
