using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json.Linq;

namespace EVRALIX.Controls
{
    /// <summary>
    /// The HTML of a page and its visible text.
    /// </summary>
    public class HtmlDocumentContent
    {
        public string Html { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Reads the document shown in a WebView2 report and puts it on the clipboard as HTML
    /// ("HTML Format") with its plain text beside it.
    /// </summary>
    public static class HtmlClipboard
    {
        /// <summary>
        /// The whole document, or null while the page is not loaded or the script fails.
        /// </summary>
        public static async Task<HtmlDocumentContent> GetDocumentAsync(WebView2 webView)
        {
            if (webView?.CoreWebView2 == null) return null;
            try
            {
                // ExecuteScriptAsync returns the value JSON-encoded; "null" when there is no page.
                string json = await webView.CoreWebView2.ExecuteScriptAsync(
                    "(function() { if (!document.body) return null; " +
                    "return { html: document.body.innerHTML, text: document.body.innerText }; })();");
                if (string.IsNullOrEmpty(json) || json == "null") return null;
                JObject result = JObject.Parse(json);
                return new HtmlDocumentContent { Html = (string)result["html"], Text = (string)result["text"] };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the whole document. False when there is nothing to copy or the clipboard is busy.
        /// </summary>
        public static async Task<bool> CopyDocumentAsync(WebView2 webView)
        {
            HtmlDocumentContent content = await GetDocumentAsync(webView);
            if (content == null || string.IsNullOrWhiteSpace(content.Html)) return false;
            try
            {
                DataObject data = new DataObject();
                data.SetData(DataFormats.Html, ToClipboardHtml(content.Html.Trim()));
                data.SetData(DataFormats.UnicodeText, content.Text ?? string.Empty);
                Clipboard.SetDataObject(data, true);
                return true;
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps a fragment in the clipboard's HTML format: a header giving the UTF-8 byte offsets
        /// of the document and of the fragment, each written as ten digits.
        /// </summary>
        static string ToClipboardHtml(string fragment)
        {
            const string header = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
            const string before = "<html><body>\r\n<!--StartFragment-->";
            const string after = "<!--EndFragment-->\r\n</body></html>";

            int startHtml = string.Format(header, 0, 0, 0, 0).Length;
            int startFragment = startHtml + Encoding.UTF8.GetByteCount(before);
            int endFragment = startFragment + Encoding.UTF8.GetByteCount(fragment);
            int endHtml = endFragment + Encoding.UTF8.GetByteCount(after);
            return string.Format(header, startHtml, endHtml, startFragment, endFragment) + before + fragment + after;
        }
    }
}
