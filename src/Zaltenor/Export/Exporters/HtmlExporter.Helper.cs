/*
 * Loads an MHT file into a hidden WebBrowser control. It then either extracts the text of the
 * loaded DOM or saves the rendered document as HTML through the document's COM IPersistFile
 * interface. Both methods block until DocumentCompleted fires, calling Context.Yield on each pass
 * of the wait loop.
 */
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;

using Zaltenor.Mail;

using Zaltenor.Toys;
using System.Windows.Forms;

namespace Zaltenor.Export.Exporters {
	public class HtmlExporterHelper {

		public string MHT2TXT(string file) {
			string res= string.Empty;
			WebBrowser webBrowser=new WebBrowser();
			bool isComplete=false;
			webBrowser.DocumentCompleted+=(sender, e) => {
				string url=e.Url.ToString();
				isComplete=true;
				};
			webBrowser.ScriptErrorsSuppressed=true;
			webBrowser.Navigate(file);
			// The flag is set only by the DocumentCompleted handler, and this loop has no timeout.
			while(! isComplete) {
				Context.Yield();
			}
			object domDocument=webBrowser.Document.DomDocument;
			Html2Txt html2Txt=new Html2Txt();
			res=html2Txt.ExtractTextFromObject(domDocument);
			webBrowser.Dispose();
			return res;
		}

		public void MHT2HTML(string from, string to) {
			WebBrowser webBrowser=new WebBrowser();
			bool isComplete=false;
			webBrowser.DocumentCompleted+= (sender, e) => {
				string url=e.Url.ToString();
				isComplete=true;
				};
			webBrowser.ScriptErrorsSuppressed=true;
			webBrowser.Navigate(from);
			while(! isComplete) {
				Context.Yield();
			}
			object domDocument=webBrowser.Document.DomDocument;
			IPersistFile obj=((IPersistFile)domDocument);
			// Passing false leaves the document's current file unchanged instead of making the
			// saved copy its working file.
			obj.Save(to, false);
			webBrowser.Dispose();
		}
	}
}
