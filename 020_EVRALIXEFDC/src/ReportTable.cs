/*
 * Accumulates one HTML report or report fragment in a StringWriter. The constructor writes the
 * header at once: in separated mode, a document head with CSS read from the application folder, a
 * title, a rule and an open table; otherwise, only a category row with the title, so the text can
 * be nested in another report through InsertSubTable. Callers then add rows, raw text or
 * sub-tables in display order and read Content or ContentWithoutFooterLogo last, because reading
 * either property appends footer markup that, in separated mode, closes the open table.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.Fields;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC
{
    public class ReportTable
    {
        #region Attributes and Properties
        // There doesn't seem to be a MemoryStream implementation
        // for the TextWriter class or a viable solution here.
        private StringWriter m_sw;
        /// <summary>
        /// The title appears in the HTML title and h1 in separated mode, or as the category row
        /// otherwise; it also selects the CSS file.
        /// </summary>
        private string m_title;
        /// <summary>
        /// Fixed at construction and checked by the header writer and both footer writers.
        /// </summary>
        private bool m_isSeparated { get; set; }
        // Simple wrapper - makes report footer "trappable",
        // i.e. only when generating full report, not partials.
        public string Content
        {
            get
            {
                // Each read appends the footer again, so read this once; when ShowReportFooter is
                // false, the text is returned without a footer.
                if (CommonLib.ShowReportFooter) WriteReportFooter();
                return m_sw.ToString();
            }
        }
        public string ContentWithoutFooterLogo
        {
            get
            {
                // Unlike Content, this ignores ShowReportFooter, and in separated mode it only
                // closes the table and adds a rule, with no logo or timestamp.
                WriteReportFooterNoLogo();
                return m_sw.ToString();
            }
        }
        #endregion

        #region Constructor
        public ReportTable(string title, bool isSeparated = true)
        {
            // Default to complete report
            m_title = title;
            m_isSeparated = isSeparated;
            m_sw = new StringWriter();
            // The header is written before any caller can add rows, so every later write lands
            // after it.
            WriteReportHeader();
        }

        #endregion

        #region Report Helper Methods
        public void WriteReportHeader()
        {
            if (m_isSeparated)
            {
                var filepath = AppDomain.CurrentDomain.BaseDirectory;

                // Write html header and embedded style to check.
                m_sw.WriteLine("<html style=" + Report.FontSizeStyle() + ">");
                m_sw.WriteLine("<header>");
                m_sw.WriteLine(@"<meta name =""viewport"" content=""width=device-width, initial-scale=1.0"">");
                m_sw.WriteLine("<title>{0}</title>", m_title);
                m_sw.WriteLine("<meta charset=\"utf-8\">");

                // Read existing CSS file and embed directly in html
                string cssContent = "";
                // Determine the CSS file name based on the title
                string fileName = m_title == "Change Log" ? "runlog.css" : "EFDC_Explorer.css";

                // Combine the path with the determined file name
                var cssFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);

                // Check if the file exists and read its content
                if (File.Exists(cssFilePath))
                {
                    cssContent = File.ReadAllText(cssFilePath);
                }

                // If no CSS file is found, an empty style element is still written; the title
                // Change Log selects runlog.css, and every other title selects EFDC_Explorer.css.
                m_sw.WriteLine("<style>{0}</style>", cssContent);
                m_sw.WriteLine("</header>");
                m_sw.WriteLine("<body>");
                m_sw.WriteLine("<h1>{0}</h1>", m_title);
                m_sw.WriteLine("<hr/>");
                // This table stays open for the rows callers add and is closed by either footer
                // method.
                m_sw.WriteLine("<table>");
            }
            else
            {
                // Fragment mode writes no html, head or table tags, only the title row, so the
                // text belongs inside another table, as InsertSubTable provides.
                WriteTableCategoryRow(m_title);
            }
        }

        public void WriteTableRow(string caption, string value, bool bold = false)
        {
            // The placeholders wrap the value in bold tags only when bold is set, so ("Status",
            // "Enabled", true) writes a lbl cell "Status:" and a val cell "<b>Enabled</b>".
            m_sw.WriteLine("<tr><td class=\"lbl\">{0}:</td><td class=\"val\">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
        }

        public void WriteTableCategoryRow(string caption)
        {
            m_sw.WriteLine("<tr><td colspan=2 class=\"table-category\"><h2><b>{0}</b></h2></td></tr>", caption);
        }

        public void Append(string data)
        {
            // The text is written as given, with no row wrapping, so it must already fit inside
            // the open table.
            m_sw.Write(data);
        }

        public void InsertSubTable(string table)
        {
            // Wraps a fragment, such as the Content of a non-separated ReportTable, in a
            // two-column row with its own table element.
            m_sw.WriteLine("<tr><td colspan=2><table>{0}</table></td></tr>", table);
        }

        public void WriteReportFooter()
        {
            if (m_isSeparated)
            {
                m_sw.WriteLine("</table>");
                m_sw.WriteLine("<hr/>");
                m_sw.WriteLine(@"<table width=""100%"" class=""footer"">");
                m_sw.WriteLine("<tr>");
                m_sw.WriteLine(@"<td align=""left"" width=""36""><a href=""http://www.vendor.example/"" target=""http://www.vendor.example/""><img src=""https://www.product.example/images/logo-32.png""></a></td>");
                m_sw.WriteLine("<td align=\"left\">");
                m_sw.WriteLine(@"<a href=""https://www.product.example"" target=""https://www.product.example""><b>{0}</b></a><br>", Report.ProdRelease);
                m_sw.WriteLine("</td>");
                m_sw.WriteLine("<td align=\"right\" style=\"padding-right:20px;\">");
                // The timestamp is local time, taken when the footer is written.
                m_sw.WriteLine("Report generated at<br> {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                m_sw.WriteLine("</td>");
                m_sw.WriteLine("</tr>");
                m_sw.WriteLine("</table>");
                m_sw.WriteLine("</body>");
                m_sw.WriteLine("</html>");
            }

        }

        public void WriteReportFooterNoLogo()
        {
            if (m_isSeparated)
            {
                m_sw.WriteLine("</table>");
                m_sw.WriteLine("<hr>");
            }

        }
        #endregion
    }
}
