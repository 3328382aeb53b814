/*
 * Stand-in for WebView2.DevTools.Dom, which is not served here: it works on the page that the
 * WebView stand-in holds. Clicking follows a link or submits a form; no script engine runs, so a
 * script evaluated on an element answers with the element's outer HTML.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Dom;
using Obsalin;

namespace WebView2.DevTools.Dom
{
    public class WebView2DevToolsContext
    {
        public readonly WebView WebView;

        public WebView2DevToolsContext(WebView webView) => WebView = webView;

        public Task<HtmlElement> QuerySelectorAsync(string selector)
        {
            var element = WebView.Document?.QuerySelector(selector);
            return Task.FromResult(element == null ? null : new HtmlElement(this, element));
        }

        public Task<HtmlElement[]> QuerySelectorAllAsync(string selector)
            => Task.FromResult((WebView.Document?.QuerySelectorAll(selector).ToArray() ?? new IElement[0]).Select(e => new HtmlElement(this, e)).ToArray());

        /// <summary>
        /// This stub always throws NotSupportedException, unlike WebView2.DevTools.Dom, which waits
        /// for an element matching the XPath.
        /// </summary>
        public Task<HtmlElement> WaitForXPathAsync(string xpath, object options)
            => throw new NotSupportedException("The page stand-in has no XPath engine.");

        public Task DisposeAsync() => Task.CompletedTask;
    }

    public class HtmlElement
    {
        private readonly WebView2DevToolsContext context;
        public readonly IElement Element;

        public HtmlElement(WebView2DevToolsContext context, IElement element)
        {
            this.context = context;
            Element = element;
        }

        public Task<string> GetAttributeAsync(string name) => Task.FromResult(Element.GetAttribute(name));

        public Task<string> GetInnerTextAsync() => Task.FromResult(Element.TextContent.Trim());

        public Task TypeAsync(string text)
        {
            Element.SetAttribute("value", (Element.GetAttribute("value") ?? "") + text);
            return Task.CompletedTask;
        }

        public Task ScrollIntoViewIfNeededAsync(object options = null) => Task.CompletedTask;

        /// <summary>
        /// The script and arguments are ignored here and the element's outer HTML is returned. The
        /// library runs the function in the page.
        /// </summary>
        public Task<T> EvaluateFunctionAsync<T>(string script, params object[] args)
            => Task.FromResult((T)Convert.ChangeType(Element.OuterHtml, typeof(T)));

        public Task ClickAsync(object options = null)
        {
            var link = Element.Closest("a[href]");
            var form = Element.Closest("form");
            if (link != null)
                context.WebView.Navigate(link.GetAttribute("href"));
            else if (form != null && (Element.GetAttribute("type") ?? "submit") == "submit" && (Element.LocalName == "button" || Element.LocalName == "input"))
            {
                var fields = form.QuerySelectorAll("input[name]").Select(i => i.GetAttribute("name") + "=" + Uri.EscapeDataString(i.GetAttribute("value") ?? ""));
                context.WebView.Navigate((form.GetAttribute("action") ?? "") + "?" + string.Join("&", fields));
            }
            return Task.CompletedTask;
        }
    }
}
