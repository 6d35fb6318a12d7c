/*
 * Prepares WebView2 controls for mail display using one shared browser environment whose data
 * folder sits in the projects directory. Initialize subscribes to the completion event before it
 * creates the environment and awaits the core, so StartUp runs on success. StartUp turns off
 * context menus and dev tools and filters image requests that match a table pattern. When the
 * setting forbids remote images, requests starting with either of two table prefixes are answered
 * from an embedded resource.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

using MailIndexer.ProjectManagement;

using App.Localization;

namespace Zaltenor.MV.Ribbon
{
	public static class WebViewSettingsProvider
	{
		/// <summary>
		/// Replaced by every Initialize call; the resource handler builds its responses from the
		/// latest one.
		/// </summary>
		private static CoreWebView2Environment _webView2Env;

		public static string EdgeDataDir => Path.Combine(Projects.ProjectsDirectoryPath, StringTable.CachedString660());

		static void StartUp(WebView2 webView2)
		{
			webView2.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
			webView2.CoreWebView2.Settings.AreDevToolsEnabled = false;
			webView2.CoreWebView2.AddWebResourceRequestedFilter(StringTable.CachedString661(), CoreWebView2WebResourceContext.Image);
			webView2.CoreWebView2.WebResourceRequested += OnResourceRequested;
		}

		private static void OnResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
		{
			if (!AppContext.Settings.DisplayRemoteImages)
			{
				if (e.Request.Uri.StartsWith(StringTable.CachedString662()) || e.Request.Uri.StartsWith(StringTable.CachedString663()))
				{
					var memoryStream = new MemoryStream();
					using (var input = typeof(WebViewSettingsProvider).Assembly.GetManifestResourceStream(StringTable.CachedString664()))
					{
						input.CopyTo(memoryStream);
						input.Flush();
						input.Close();
					}
					// Rewinds the copied stream so the response is read from its start.
					memoryStream.Position = 0;
					e.Response = _webView2Env.CreateWebResourceResponse(memoryStream, 200, StringTable.GetText183(), StringTable.CachedString665());
				}
			}
		}

		public static async Task Initialize(WebView2 webView2)
		{
			// initialization
			try
			{
				webView2.CoreWebView2InitializationCompleted += OnWebView2Initialized;
				_webView2Env = await CoreWebView2Environment.CreateAsync(null, EdgeDataDir, null);
				await webView2.EnsureCoreWebView2Async(_webView2Env);
			}
			catch (Exception)
			{
				Console.WriteLine(StringTable.CachedString666());
			}
		}

		private static void OnWebView2Initialized(object sender, CoreWebView2InitializationCompletedEventArgs e)
		{
			if (e.IsSuccess)
			{
				StartUp(sender as WebView2);
				return;
			}
			Console.WriteLine(StringTable.CachedString666());
		}
	}
}
