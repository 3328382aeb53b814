/*
 * Stand-in for the host's browser (AxBrowser over WebView2, whose Edge runtime does not run here).
 * WebView shows the address and the page's text; it reads each address's page from a local folder
 * by the address's path (the setting OBSALIN_SITE, else the site/ folder beside this library) and
 * parses it with AngleSharp. Addresses that match a filter are refused and reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;
using Microsoft.Web.WebView2.Core;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public class ObsalinBrowserConfig
    {
        public bool IsDefaultImageDetection { get; set; }
        public string SessionFolder { get; set; }
        public string OpeningUrl { get; set; }
        public bool AutoInitBrowser { get; set; }
        public bool AutoInitDriver { get; set; }
        public bool AutoOpenDevTools { get; set; }
        public bool IsAllowImages { get; set; }
        public bool DeleteFolderBeforeStart { get; set; }
        public bool IsDebug { get; set; }
    }

    public class ObsalinEventArgs : EventArgs
    {
        public string Url { get; set; }
    }

    public class WebView : UserControl
    {
        public static string SiteFolder => Environment.GetEnvironmentVariable("OBSALIN_SITE")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
        private readonly TextBox address = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private Uri source;
        public IDocument Document { get; private set; }
        public List<Regex> Filters { get; } = new List<Regex>();
        public event EventHandler<ObsalinEventArgs> Filtered;
        public event EventHandler Navigated;

        public WebView()
        {
            Dock = DockStyle.Fill;
            Controls.Add(text);
            Controls.Add(address);
            address.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Navigate(address.Text); };
        }

        public WebView CoreWebView2 => this;

        public Uri Source
        {
            get => source;
            set => Navigate(value.ToString());
        }

        /// <summary>
        /// In this stub Stop does nothing, unlike WebView2, whose Stop halts pending navigations
        /// and resource loads.
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// This stub loads the page synchronously and raises Navigated before returning. WebView2's
        /// Navigate returns at once and reports completion later through its NavigationCompleted
        /// event.
        /// </summary>
        public void Navigate(string url)
        {
            var uri = source == null ? new Uri(url) : new Uri(source, url);
            if (Filters.Any(f => f.IsMatch(uri.ToString())))
            {
                Filtered?.Invoke(this, new ObsalinEventArgs { Url = uri.ToString() });
                return;
            }
            var path = Path.Combine(SiteFolder, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
            if (Directory.Exists(path)) path = Path.Combine(path, "index.html");
            var html = File.Exists(path) ? File.ReadAllText(path) : "<html><body><h1>404 Not found</h1></body></html>";
            source = uri;
            Document = new HtmlParser().ParseDocument(html);
            address.Text = uri.ToString();
            text.Text = Document.Body?.TextContent.Trim();
            Navigated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AxBrowser
    {
        public ObsalinBrowserConfig Cfg { get; }
        public WebView WebView { get; } = new WebView();
        public event Action BrowserInitiated;
        public event Action BrowserReady;
        public event Action<WebView2DevToolsContext> DriverInitiated;
        public event EventHandler<ObsalinEventArgs> ResponseFiltered;

        public AxBrowser(ObsalinBrowserConfig cfg)
        {
            Cfg = cfg;
            WebView.Filtered += (s, e) => ResponseFiltered?.Invoke(this, e);
            WebView.Navigated += (s, e) => { if (Directory.Exists(Cfg.SessionFolder)) File.AppendAllText(Path.Combine(Cfg.SessionFolder, "History"), WebView.Source + Environment.NewLine); };
        }

        public async Task InitBrowser()
        {
            if (Cfg.DeleteFolderBeforeStart && Directory.Exists(Cfg.SessionFolder))
                Directory.Delete(Cfg.SessionFolder, true);
            Directory.CreateDirectory(Cfg.SessionFolder);
            BrowserInitiated?.Invoke();
            await NavigateAndWaitAsync(Cfg.OpeningUrl, 30000);
            BrowserReady?.Invoke();
            if (Cfg.AutoInitDriver)
                await InitDriver("");
        }

        /// <summary>Starts the page driver; the argument is the browser's extra command line, which the stand-in has none of.</summary>
        public Task InitDriver(string arguments)
        {
            DriverInitiated?.Invoke(new WebView2DevToolsContext(WebView));
            return Task.CompletedTask;
        }

        public Task NavigateAndWaitAsync(string url, int timeout)
        {
            WebView.Navigate(url);
            return Task.Delay(1);
        }

        /// <summary>Refuses the addresses that match a filter ("*" stands for any text).</summary>
        public void InitFilterUrl(string[] filters, CoreWebView2WebResourceContext context)
        {
            WebView.Filters.Clear();
            WebView.Filters.AddRange(filters.Where(f => !string.IsNullOrWhiteSpace(f))
                .Select(f => new Regex("^" + Regex.Escape(f.Trim()).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase)));
        }

        public void DisposeBrowser() => WebView.Dispose();
    }

    public static class WebView2Helper
    {
        /// <summary>The first element that matches, or null; with ignoreError a bad selector also gives null.</summary>
        public static async Task<WebView2.DevTools.Dom.HtmlElement> FindElementSafe(this WebView2DevToolsContext driver, string selector, bool ignoreError)
        {
            try
            {
                return await driver.QuerySelectorAsync(selector);
            }
            catch when (ignoreError)
            {
                return null;
            }
        }
    }
}
