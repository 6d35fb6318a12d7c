// Stand-in for Microsoft.Web.WebView2 (WinForms control and Core types; the real control needs the
// Windows-only Edge WebView2 runtime). The control loads the page it is given (a local file or
// file: URI; other addresses are not fetched), shows the page's text plainly in a read-only text
// box, scales it with ZoomFactor and raises CoreWebView2InitializationCompleted, NavigationCompleted
// and ZoomFactorChanged. No script runs; a right click on a link's text posts the message the page's
// context-menu script posts ({Key:'click', Value:{X, Y, Href}}) through WebMessageReceived.
// Ctrl+F opens a find box over the page that selects the next match of its text (Enter: again),
// Esc closes it. Each of the page's images whose address matches a resource filter is announced
// through WebResourceRequested (images are not drawn, so the handler's response goes unused).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2WebResourceContext
    {
        All,
        Document,
        Stylesheet,
        Image,
        Media,
        Font,
        Script
    }

    public class CoreWebView2EnvironmentOptions
    {
    }

    public class CoreWebView2Environment
    {
        private CoreWebView2Environment(string browserExecutableFolder, string userDataFolder)
        {
            BrowserExecutableFolder = browserExecutableFolder;
            UserDataFolder = userDataFolder;
        }

        public string BrowserExecutableFolder { get; private set; }

        public string UserDataFolder { get; private set; }

        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null, CoreWebView2EnvironmentOptions options = null)
        {
            // This always succeeds at once and ignores the options; the real CreateAsync looks for
            // the installed WebView2 runtime and fails when none is found.
            return Task.FromResult(new CoreWebView2Environment(browserExecutableFolder, userDataFolder));
        }

        public CoreWebView2WebResourceResponse CreateWebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            return new CoreWebView2WebResourceResponse(content, statusCode, reasonPhrase, headers);
        }
    }

    public class CoreWebView2WebResourceResponse
    {
        internal CoreWebView2WebResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            Content = content;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            Headers = headers;
        }

        public Stream Content { get; private set; }
        public int StatusCode { get; private set; }
        public string ReasonPhrase { get; private set; }
        public string Headers { get; private set; }
    }

    public class CoreWebView2WebResourceRequest
    {
        internal CoreWebView2WebResourceRequest(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; private set; }
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        internal CoreWebView2WebResourceRequestedEventArgs(string uri, CoreWebView2WebResourceContext context)
        {
            Request = new CoreWebView2WebResourceRequest(uri);
            ResourceContext = context;
        }

        public CoreWebView2WebResourceRequest Request { get; private set; }
        public CoreWebView2WebResourceContext ResourceContext { get; private set; }
        public CoreWebView2WebResourceResponse Response { get; set; }
    }

    public class CoreWebView2Settings
    {
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public bool AreDevToolsEnabled { get; set; } = true;
        public bool IsScriptEnabled { get; set; } = true;
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2NavigationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; private set; }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        internal CoreWebView2InitializationCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; private set; }
        /// <summary>
        /// Always null here, since initialization cannot fail in this stub; the real control sets
        /// it when IsSuccess is false.
        /// </summary>
        public Exception InitializationException { get; private set; }
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        internal CoreWebView2WebMessageReceivedEventArgs(string json)
        {
            WebMessageAsJson = json;
        }

        public string WebMessageAsJson { get; private set; }

        /// <summary>The message when it is a JSON string; otherwise an ArgumentException.</summary>
        public string TryGetWebMessageAsString()
        {
            string json = WebMessageAsJson ?? string.Empty;
            if (json.Length >= 2 && json[0] == '"' && json[json.Length - 1] == '"')
            {
                return Regex.Unescape(json.Substring(1, json.Length - 2));
            }
            throw new ArgumentException("The web message is not a string.");
        }
    }

    /// <summary>The browser of a WebView2 control: navigation, settings and resource filters.</summary>
    public class CoreWebView2
    {
        private readonly Microsoft.Web.WebView2.WinForms.WebView2 owner;
        private readonly List<KeyValuePair<string, CoreWebView2WebResourceContext>> filters = new List<KeyValuePair<string, CoreWebView2WebResourceContext>>();

        internal CoreWebView2(Microsoft.Web.WebView2.WinForms.WebView2 owner, CoreWebView2Environment environment)
        {
            this.owner = owner;
            Environment = environment;
            Settings = new CoreWebView2Settings();
        }

        public CoreWebView2Environment Environment { get; private set; }

        public CoreWebView2Settings Settings { get; private set; }

        public string Source { get; internal set; } = "about:blank";

        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext resourceContext)
        {
            filters.Add(new KeyValuePair<string, CoreWebView2WebResourceContext>(uri, resourceContext));
        }

        /// <summary>Raises WebResourceRequested for an address that matches a filter ('*' matches any text).</summary>
        internal void Request(string uri, CoreWebView2WebResourceContext context)
        {
            // Only the first matching filter raises the event, and the handler's Response is never
            // read; in the real browser a Response set by the handler is served to the page in
            // place of the network result.
            foreach (KeyValuePair<string, CoreWebView2WebResourceContext> filter in filters)
            {
                if ((filter.Value == context || filter.Value == CoreWebView2WebResourceContext.All)
                    && Regex.IsMatch(uri, "^" + Regex.Escape(filter.Key).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase))
                {
                    CoreWebView2WebResourceRequestedEventArgs e = new CoreWebView2WebResourceRequestedEventArgs(uri, context);
                    WebResourceRequested?.Invoke(this, e);
                    return;
                }
            }
        }

        public void Navigate(string uri)
        {
            // The page is loaded and NavigationCompleted is raised before this returns; the real
            // Navigate returns at once and raises the navigation events later.
            owner.Load(uri);
        }

        public void NavigateToString(string htmlContent)
        {
            // Unlike the real NavigateToString, this raises no NavigationCompleted, because Show
            // is called directly rather than through Load.
            owner.Show("about:blank", htmlContent);
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
        public string BrowserExecutableFolder { get; set; }
    }

    /// <summary>The WebView2 control: shows the text of the page it loads.</summary>
    public class WebView2 : Control, ISupportInitialize, IMessageFilter
    {
        private readonly TextBox view;
        private double zoomFactor = 1d;
        private Uri source;

        public WebView2()
        {
            view = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                BackColor = Color.White
            };
            view.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                {
                    PostClickMessage(e.Location);
                }
            };
            Controls.Add(view);
            find = new TextBox { Dock = DockStyle.Top, Visible = false };
            find.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    FindNext(view.SelectionStart + view.SelectionLength);
                    e.SuppressKeyPress = true;
                }
            };
            find.TextChanged += (s, e) => FindNext(view.SelectionStart);
            Controls.Add(find);
        }

        private readonly TextBox find;

        private bool controlDown;

        /// <summary>
        /// Ctrl+F opens the find box, Esc closes it, while the page has the focus. A message filter,
        /// as the keys may be sent to the window's active container rather than to the page itself.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101;
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_KEYUP || !ContainsFocus)
            {
                return false;
            }
            Keys key = (Keys)(m.WParam.ToInt64() & 0xFFFF);
            if (key == Keys.ControlKey)
            {
                controlDown = m.Msg == WM_KEYDOWN;
                return false;
            }
            if (m.Msg == WM_KEYUP || !(key == Keys.F && (controlDown || ModifierKeys == Keys.Control) || key == Keys.Escape && find.Visible))
            {
                return false;
            }
            find.Visible = key == Keys.F;
            if (find.Visible)
            {
                find.Focus();
                find.SelectAll();
            }
            else
            {
                view.Focus();
            }
            return true;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Application.AddMessageFilter(this);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Application.RemoveMessageFilter(this);
            base.OnHandleDestroyed(e);
        }

        /// <summary>Selects the next match of the find box's text from the index on, wrapping to the start.</summary>
        private void FindNext(int from)
        {
            if (find.Text.Length == 0)
            {
                return;
            }
            int at = from < view.TextLength ? view.Text.IndexOf(find.Text, from, StringComparison.CurrentCultureIgnoreCase) : -1;
            if (at < 0)
            {
                at = view.Text.IndexOf(find.Text, StringComparison.CurrentCultureIgnoreCase);
            }
            if (at >= 0)
            {
                view.Select(at, find.Text.Length);
                view.ScrollToCaret();
            }
        }

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public Color DefaultBackgroundColor
        {
            get { return view.BackColor; }
            set { view.BackColor = value; }
        }

        /// <summary>The browser; null until EnsureCoreWebView2Async or the first Source.</summary>
        public CoreWebView2 CoreWebView2 { get; private set; }

        /// <summary>The text shown, as read from the page.</summary>
        public string DisplayedText
        {
            // DisplayedText exists only in this stub; the real control exposes no text of the
            // page.
            get { return view.Text; }
        }

        public double ZoomFactor
        {
            get { return zoomFactor; }
            set
            {
                if (value <= 0 || value == zoomFactor)
                {
                    return;
                }
                zoomFactor = value;
                // Instead of scaling the rendered page, the text box font is set to the control's
                // font size times the factor, so a 9 pt font at 1.5 shows at 13.5 pt.
                view.Font = new Font(Font.FontFamily, (float)(Font.Size * zoomFactor));
                ZoomFactorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Setting it creates the browser when needed and loads the page.</summary>
        public Uri Source
        {
            get { return source; }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (CoreWebView2 == null)
                {
                    Initialize(null);
                }
                Load(value.OriginalString);
            }
        }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs> WebMessageReceived;

        public event EventHandler<EventArgs> ZoomFactorChanged;

        /// <summary>
        /// Initialization runs synchronously and raises CoreWebView2InitializationCompleted before
        /// the already-completed task is returned, whereas the real control initializes
        /// asynchronously.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                Initialize(environment);
            }
            return Task.FromResult(0);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private void Initialize(CoreWebView2Environment environment)
        {
            CoreWebView2 = new CoreWebView2(this, environment ?? CoreWebView2Environment.CreateAsync().Result);
            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(true));
        }

        /// <summary>Loads a local page (path or file: URI) and raises NavigationCompleted.</summary>
        internal void Load(string uri)
        {
            string path = null;
            Uri parsed;
            if (Uri.TryCreate(uri, UriKind.Absolute, out parsed) && parsed.IsFile)
            {
                path = parsed.LocalPath;
            }
            else if (!Uri.TryCreate(uri, UriKind.Absolute, out parsed) || parsed.Scheme.Length == 1)
            {
                path = uri;
            }

            bool success = false;
            string html = string.Empty;
            if (path != null && File.Exists(path))
            {
                html = File.ReadAllText(path);
                success = true;
            }
            else if (parsed != null && parsed.Scheme == "about")
            {
                success = true;
            }
            Show(uri, html);
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs(success));
        }

        internal void Show(string uri, string html)
        {
            Uri parsed;
            source = Uri.TryCreate(uri, UriKind.Absolute, out parsed) ? parsed : null;
            if (CoreWebView2 != null)
            {
                CoreWebView2.Source = uri;
                // Images are not drawn; each is only requested.
                foreach (Match img in Regex.Matches(html ?? string.Empty, @"<img\b[^>]*?\bsrc\s*=\s*[""']([^""']*)[""']", RegexOptions.IgnoreCase))
                {
                    string src = WebUtility.HtmlDecode(img.Groups[1].Value);
                    CoreWebView2.Request(src, CoreWebView2WebResourceContext.Image);
                }
            }
            // Links are marked before the tags go, so their spans in the shown text are known.
            List<string> hrefs = new List<string>();
            // Instead of rendering, each link's opening tag becomes U+0001, its index in hrefs and
            // U+0002, and each closing tag becomes U+0003. The loop below drops these marks and
            // records where each link starts and ends in the shown text. For example, "a <a
            // href='x'>b</a>" shows "a b" with the marks (2, x) and (3, null).
            string marked = Regex.Replace(html ?? string.Empty, @"<a\b[^>]*?\bhref\s*=\s*[""']([^""']*)[""'][^>]*>", m =>
            {
                hrefs.Add(WebUtility.HtmlDecode(m.Groups[1].Value));
                return "\u0001" + (hrefs.Count - 1) + "\u0002";
            }, RegexOptions.IgnoreCase);
            string text = ToPlainText(Regex.Replace(marked, @"</a\s*>", "\u0003", RegexOptions.IgnoreCase));
            links.Clear();
            System.Text.StringBuilder shown = new System.Text.StringBuilder();
            int open = -1, start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\u0001' && text.IndexOf('\u0002', i) > i)
                {
                    int end = text.IndexOf('\u0002', i);
                    open = int.Parse(text.Substring(i + 1, end - i - 1));
                    start = shown.Length;
                    i = end;
                }
                else if (text[i] == '\u0003')
                {
                    if (open >= 0)
                    {
                        links.Add(new KeyValuePair<int, string>(start, hrefs[open]));
                        links.Add(new KeyValuePair<int, string>(shown.Length, null));
                    }
                    open = -1;
                }
                else
                {
                    shown.Append(text[i]);
                }
            }
            view.Text = shown.ToString();
        }

        /// <summary>Link starts (with the href) and ends (null), in the order of the shown text.</summary>
        private readonly List<KeyValuePair<int, string>> links = new List<KeyValuePair<int, string>>();

        /// <summary>What the page's context-menu script posts for a right click at the point.</summary>
        internal void PostClickMessage(Point point)
        {
            // The click point is mapped to a character index, and the last link mark at or before
            // it is taken. In the example above, index 2 gives x, while index 3, at the end mark,
            // gives null.
            int index = view.GetCharIndexFromPosition(point);
            string href = null;
            foreach (KeyValuePair<int, string> mark in links)
            {
                if (mark.Key > index)
                {
                    break;
                }
                href = mark.Value;
            }
            string json = "{\"Key\":\"click\",\"Value\":{\"X\":" + point.X + ",\"Y\":" + point.Y + ",\"Href\":"
                + (href == null ? "null" : "\"" + href.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"") + "}}";
            WebMessageReceived?.Invoke(this, new CoreWebView2WebMessageReceivedEventArgs(json));
        }

        /// <summary>The text of an HTML page: no scripts, styles or tags; blocks on their own lines.</summary>
        internal static string ToPlainText(string html)
        {
            // This stands in for rendering: scripts, styles, head and comments are dropped,
            // line-ending tags become line breaks and table cells become tabs, and runs of blank
            // lines shrink to one empty line.
            string text = Regex.Replace(html ?? string.Empty, @"<(script|style|head)\b[^>]*>.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"<!--.*?-->", string.Empty, RegexOptions.Singleline);
            text = Regex.Replace(text, @"<(br|/p|/div|/tr|/h[1-6]|/li|/table)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<(td|th)\b[^>]*>", "\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]+>", string.Empty);
            text = WebUtility.HtmlDecode(text);
            text = Regex.Replace(text, @"[ \t\r\f\v]*\n[ \t\r\f\v]*", "\n");
            text = Regex.Replace(text, @"\n{3,}", "\n\n");
            return text.Trim().Replace("\n", Environment.NewLine);
        }
    }
}
