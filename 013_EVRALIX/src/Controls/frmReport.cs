using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using Microsoft.Web.WebView2.Core;
using Sentry;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVRALIX.Controls
{
    public partial class frmReport : Form
    {
        protected Form m_parent;
        private string m_filename;
        
        protected string m_url = string.Empty;

        #region "ctor"

        public frmReport()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            Icons.Bind(this,
                (btnSaveAs, "save"),
                (btnPrint, "print"),
                (btnCopy, "copy"),
                (btnEdit, "edit-document")
            );

            Load += frm_Load;
        }
        /// <summary>
        /// Content only reaches the browser once WebView2 is up: at construction UpdatehtmlString
        /// returns early, and the initialization-completed handler renders whatever htmlString
        /// holds by then.
        /// </summary>
        public frmReport(string title, string contents, string filename = "") : this()
        {
            Text = title;
            Report.SettingUpWebBrowserPrintOption();

            htmlString = contents;
            UpdatehtmlString();

            m_filename = filename;
            wbReport.Refresh();

        }

        public frmReport(Form parent, string title, string contents) : this(title, contents, "")
        {
            m_parent = parent;
        }

        public void AddControls()
        {
            try
            {

                Graphics g = this.CreateGraphics();

                // The strip ends up exactly twice the font height: with FontHeight 15 and margins
                // of 1 and 1, icons are 28 px and the strip is 30 px.
                var size = this.FontHeight * 2 - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(size, size);
                toolStrip1.Height = size + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;

                // To refresh with higher quality Icons due to zoom View 
                Icons.Refresh(this);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Brings the WebView2 runtime online. A shared environment is created once so
        /// every report reuses it.
        /// Kicked off from the Load handler (not the ctor) so the form is already on screen
        /// while WebView2 spins up its runtime.
        /// </summary>
        private bool m_browserInitStarted;
        private async void InitializeBrowser()
        {
            // Load can run more than once, so this flag keeps a second call from starting another
            // initialization while one is pending.
            if (m_browserInitStarted)
            {
                return;
            }
            m_browserInitStarted = true;
            try
            {
                if (CommonLib.WebView2Environment == null)
                {
                    CommonLib.WebView2Environment = await CreateWebView2Environment();
                }

                await wbReport.EnsureCoreWebView2Async(CommonLib.WebView2Environment);
            }
            catch (Exception ex)
            {
                // Allow a retry (e.g. a later Load) if this attempt failed.
                m_browserInitStarted = false;
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Try a few user-data folder locations until the WebView2 environment can be created.
        /// A folder can be rejected on some machines, which would otherwise block report
        /// display entirely.
        /// </summary>
        private static async Task<CoreWebView2Environment> CreateWebView2Environment()
        {
            string[] candidates = new[]
            {
                AppDataPaths.WebView2Dir,
                //%TEMP%\EVRALIX\
                System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EVRALIX"),
                null // null = .../<exename>.WebView2, the Microsoft default
            };

            // Candidates are tried in order and the first environment created wins; a failure is
            // logged and the next one is tried.
            foreach (string userData in candidates)
            {
                try
                {
                    if (userData != null)
                    {
                        // CreateAsync won't create missing directories itself.
                        System.IO.Directory.CreateDirectory(userData);
                    }

                    return await CoreWebView2Environment.CreateAsync(userDataFolder: userData);
                }
                catch (Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                }
            }

            return null; // give up and let EnsureCoreWebView2Async use its own default
        }

        private string BuildHtmlDocument()
        {
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");

            // CSS file for report tables with Zooming issue
            sb.AppendLine("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\">");
            sb.AppendLine("<meta charset=\"utf-8\">");

            // CSS read every time a document is built and there is only a small number 
            // of reports per session, so the per-report IO cost isn't worth caching.
            var cssPath = AppFile("EFDC_Explorer.css");
            // A missing stylesheet yields an empty style block, and the report still shows
            // unstyled.
            var css = File.Exists(cssPath) ? File.ReadAllText(cssPath) : string.Empty;
            sb.AppendLine($"<style>{css}</style>");

            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            // htmlString goes in unescaped, so it must already be HTML markup.
            sb.Append(htmlString);
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");

            return sb.ToString();
        }

        private void UpdatehtmlString()
        {
            // Before initialization there is nothing to navigate; the initialization-completed
            // handler calls this again with the current htmlString.
            if (wbReport.CoreWebView2 == null)
                return;

            // NavigateToString caps out around 2 MB ("The content was too large to stream.").
            // Write to a temp file and navigate there instead.
            string tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString() + ".html");
            try
            {
                System.IO.File.WriteAllText(tempFilePath, BuildHtmlDocument(), Encoding.UTF8);
                wbReport.CoreWebView2.Navigate(new Uri(tempFilePath).AbsoluteUri);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

            // Clean up the temp file once we know the page has loaded from it.
            wbReport.CoreWebView2.NavigationCompleted += (s, args) =>
            {
                try
                {
                    // Handlers are never removed, so one from an earlier update fires again on
                    // later navigations; by then its file is gone and the check makes it do
                    // nothing.
                    if (System.IO.File.Exists(tempFilePath))
                        System.IO.File.Delete(tempFilePath);
                }
                catch (Exception ex)
                {
                    SentrySdk.CaptureException(ex);
                }
            };
        }

        // CoreWebView2 is null until WebView2's async init completes; anything that
        // runs before then can't safely touch CoreWebView2.
        private void wbReport_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                // Suppress the browser's default context menu (Back, Reload, Save as,
                // etc.).
                wbReport.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;

                // Links in the report open in the user's default browser instead of
                // navigating the report surface itself.
                wbReport.CoreWebView2.NewWindowRequested += (s, args) =>
                {
                    // Only absolute http and https links go to the shell; any other scheme is left
                    // unhandled, so WebView2 applies its own default for it.
                    if (!Uri.TryCreate(args.Uri, UriKind.Absolute, out var uri) ||
                        (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                        return;

                    args.Handled = true;
                    // UseShellExecute must be true for a URL to open in the default browser,
                    // because .NET defaults it to false.
                    try { Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true }); }
                    catch (Exception ex) { SentrySdk.CaptureException(ex); }
                };

                // Renders content assigned before the browser was ready, such as the text passed
                // to the constructor.
                UpdatehtmlString();
            }
        }

            

        private void wbReport_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }

        private void frm_Load(object sender, EventArgs e)
        {
            // MdiParent is set here rather than in the constructor, because m_parent is only
            // assigned after the chained constructors have run.
            if (m_parent is not null && m_parent.IsMdiContainer)
            {
                MdiParent = m_parent;
            }

            Report.SettingUpWebBrowserPrintOption();

            // Deferred init: the form paints now, the WebView2 runtime spins up behind it.
            InitializeBrowser();

            //toolStrip1
            AddControls();
            
        }

        public void LoadContents(string strTitle , System.IO.StringWriter sw)
        {
            htmlString = sw.ToString();
            UpdatehtmlString();
            wbReport.Refresh();
        }
        /// <summary>
        /// Create for Summary Report which may not print anything.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="title"></param>
        public frmReport(Form parent, string title) : this(title, "","")
        {
            m_parent = parent;
        }

        public frmReport (string Text) : this()
        {
            // this.Text is required because the Text parameter hides the form's property; the
            // title is always the fixed string.
            this.Text = "Enhanced Message Box";
        }

        #endregion

        #region "Events handler"

        private async void btnCopy_Click(object sender, EventArgs e)
        {
            bool copied = await HtmlClipboard.CopyDocumentAsync(wbReport);
            if (!copied)
            {
                MessageBox.Show(this,
                    "Nothing was copied - the report is still loading or the clipboard is unavailable.",
                    "Copy", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public void LoadFile(string fileName)
        {
            // An empty file name leaves the current content unchanged.
            if (wbReport != null && !string.IsNullOrEmpty(fileName))
            {
                htmlString = File.ReadAllText(fileName);

                UpdatehtmlString();

                wbReport.Refresh();
            }
        }

        public void Reload()
        {
            wbReport.Refresh();
        }
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            try
            {

                // Creating the folder before the dialog opens ensures InitialDirectory exists when
                // the dialog uses it.
                var analysisFolder = System.IO.Path.Combine(FolderSettings.ModelFolder, @"#analysis\");
                var sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "HTML File (*.html)|*.html|All Files (*.*)|*.*";
                sfd.Title = "Save Report File";
                sfd.DefaultExt = "html";

                CommonLib.CreateDirectory(analysisFolder);
                sfd.InitialDirectory = System.IO.Path.Combine(analysisFolder);
                // With an empty m_filename the dialog suggests no name.
                sfd.FileName = m_filename;
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(sfd.FileName));
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        // The saved file carries the current stylesheet inline, so it keeps its
                        // styling when opened outside the app.
                        System.IO.File.WriteAllText(sfd.FileName, BuildHtmlDocument(), Encoding.UTF8);
                    }
                    finally
                    {
                        Cursor = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in folder creation, the dialog or the write all end up here and are
                // shown to the user.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Before initialization completes CoreWebView2 is null, and printing does nothing.
            wbReport.CoreWebView2?.ShowPrintUI();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
        }

        public static string DocPath(string fileName = "")
        {
            string path = AppFile("Documents");
            if (!string.IsNullOrEmpty(fileName))
            {
                return System.IO.Path.Combine(path, fileName);
            }
            return path;

        }

        /// <summary>
        /// Path of a file or folder next to the running executable, or under the
        /// application base directory if it is not found there.
        /// </summary>
        private static string AppFile(string name)
        {
            // The executable's folder is preferred; the base directory is returned even if nothing
            // exists there.
            string appDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            if (!string.IsNullOrEmpty(appDir))
            {
                string path = System.IO.Path.Combine(appDir, name);
                if (File.Exists(path) || System.IO.Directory.Exists(path))
                    return path;
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        public static frmReport ShowShortcutKeys(Form form, string helpFile, string title = "Help")
        {
            bool hasMDI = form is not null && form.IsMdiContainer;
            frmReport existingForm = null;
            // A help window is reused when an MDI child or an owned form has a Tag equal to the
            // title; with a null form there are no candidates and a new window is made.
            Form[] children = hasMDI ? form.MdiChildren : form?.OwnedForms;
            foreach (var child in children ?? Enumerable.Empty<Form>())
            {
                if (child is frmReport reportForm && reportForm.Tag is string tag && tag == title)
                {
                    existingForm = reportForm;
                    break;
                }
            }
            existingForm = existingForm ?? new frmReport(form, title);


            existingForm.Tag = title; //Assign Tag beforehand so this form can be re-used next time
            // The MDI parent is set before the window is shown: Load setting it on a shown window
            // recreates the handle while it is being mapped, which hangs Mono's X11 driver.
            if (hasMDI)
            {
                existingForm.MdiParent = form;
            }

            // The help file is re-read each time, so a reused window shows the file's current
            // content.
            existingForm.LoadFile(DocPath(helpFile));
            existingForm.Width = 637;
            existingForm.Height = 651;

            Utilities.SetControlCenter(form, existingForm);
            // For an MDI parent, showing the window runs Load, which finds MdiParent already set.
            if (hasMDI)
                existingForm.Visible = true;


            // Show(form) makes the window owned by form, which is what lets the OwnedForms lookup
            // above find it next time.
            if (existingForm.MdiParent != null)
                existingForm.Show();
            else
            if (existingForm.Visible)
                existingForm.BringToFront();
            else
                existingForm.Show(form);

            return existingForm;

        }
        #endregion

        #region "Controls Method"

        private void Control_Click(object sender, EventArgs e)
        {
            this.Activate();
        }
        //===========================================
        #endregion
        private string htmlString = string.Empty;

    }
}
