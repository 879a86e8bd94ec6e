/*
 * Accumulates an HTML report in a StringWriter and exposes it through Content. The constructor
 * writes the header at once: a separated table gets a full page with title, stylesheet, heading
 * and an opening <table>. A non-separated table starts with only a category row, so InsertSubTable
 * can nest it inside another table. Rows are appended in call order, and the footer methods close
 * the page only for separated tables. Settings keeps static precision values and derives numeric
 * format strings from them.
 */
using System;
using EVRALIX.Common;

namespace EVRALIX.EFDC;

    public class ReportTable
    {
        private System.IO.StringWriter m_sw = null;
        private string m_title = "";
        
        private bool m_isSeparated { get; set; } = true;

        /// <summary>
        /// Each read appends the footer when CommonLib.ShowReportFooter is set, so a second read
        /// adds it again; read Content once, after the last row.
        /// </summary>
        public string Content 
        {
            get
            {
                if(CommonLib.ShowReportFooter)WriteReportFooter();

                return m_sw.ToString();
            }
        }

        /// <summary>
        /// Closes the table with a plain rule and no logo. Like Content, every read appends again.
        /// </summary>
        public string ContentWithoutFooterLogo
        {
            get
            {
                WriteReportFooterNoLogo();
                return m_sw.ToString();
            }
        }

        public ReportTable(string title,bool isSeparated = true)
        {
            m_title = title;
            m_isSeparated = isSeparated;
            m_sw = new System.IO.StringWriter();
            WriteReportHeader();
        }

        public void WriteReportHeader()
        {
            if(m_isSeparated)
            {
                m_sw.WriteLine($"<html style={EVRALIX.EFDC.Report.FontSizeStyle()}>");
                m_sw.WriteLine("<header>");
                m_sw.WriteLine("<meta name =\"viewport\" content=\"width=device-width, initial-scale=1.0\">");
                m_sw.WriteLine("<title>{0}</title>", m_title);
                m_sw.WriteLine("<meta charset=\"utf-8\">");
                string css = "";
                // Only the exact title "Change Log" selects runlog.css; every other title uses the
                // default stylesheet.
                if (m_title == "Change Log")
                {
                    css = EVRALIX.EFDC.Report.ReadCss("runlog.css");
                    m_sw.WriteLine("<style>{0}</style>", css);
                } 
                else
                {
                    css = EVRALIX.EFDC.Report.ReadCss("EFDC_Explorer.css");
                    m_sw.WriteLine("<style>{0}</style>", css);
                }
                m_sw.WriteLine("</header>");
                m_sw.WriteLine("<body>");
                m_sw.WriteLine("<h1>{0}</h1>", m_title);
                m_sw.WriteLine("<hr/>");
                // This table stays open for the rows and is closed by either footer method.
                m_sw.WriteLine($"<table>");
            }
            else
            {
                WriteTableCategoryRow(m_title);
            }
        }

        
        /// <summary>
        /// Writes a two-column row with a colon after the caption; bold wraps only the value in
        /// &lt;b&gt; tags.
        /// </summary>
        public void WriteTableRow(string caption, string value, bool bold = false)
        {
            m_sw.WriteLine("<tr><td class=\"lbl\">{0}:</td><td class=\"val\">{2}{1}{3}</td></tr>", caption, value, bold ? "<b>" : "", bold ? "</b>" : "");
        }

        public void WriteTableCategoryRow(string caption)
        {
            m_sw.WriteLine("<tr><td colspan=2 class=\"table-category\"><h2><b>{0}</b></h2></td></tr>", caption);
        }

        public void Append(string data)
        {
            m_sw.Write(data);
        }

        public void InsertSubTable(string table)
        {
            // The sub-table's rows are placed in their own table, in a single row spanning both
            // columns of the outer table.
            m_sw.WriteLine("<tr><td colspan=2><table>{0}</table></td></tr>", table);
        }

        /// <summary>
        /// Writes nothing for non-separated tables, because their enclosing table belongs to the
        /// page they are inserted into.
        /// </summary>
        public void WriteReportFooter()
        {
            if (m_isSeparated)
            {
                m_sw.WriteLine($"</table>");
                m_sw.WriteLine("<hr/>");
                m_sw.WriteLine("<table width=\"100%\" class=\"footer\">");
                m_sw.WriteLine("<tr>");
                m_sw.WriteLine("<td align=\"left\" width=\"42\"><a href=\"http://www.maker.example/\" target=\"http://www.maker.example/\"><img src=\"https://product.example/wp-content/uploads/logo-40.svg\"></a></td>");
                m_sw.WriteLine("<td align=\"left\">");
                m_sw.WriteLine("<a href=\"https://www.product.example\" target=\"https://product.example\"><b>{0}</b></a><br>", Report.ProdRelease);
                m_sw.WriteLine("</td>");
                m_sw.WriteLine("<td align=\"right\" style=\"padding-right:20px;\">");
                // The timestamp is local time at the moment the footer is written, that is, when
                // Content is read.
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
            if(m_isSeparated)
            {
                m_sw.WriteLine($"</table>");
                m_sw.WriteLine("<hr>");
            }
        }
    }

    public class Settings
    {
        public Settings() { }

        public static int TimePrec = 4;
        public static int HeightPrec = 4;
        public static int LengthPrec = 4;
        public static int ValueLength = 8;
        public static bool DockModelAndLogForms = false;
        /// <summary>
        /// Each format string follows its static precision: TimePrec 4 gives "F4", and
        /// FormatTime(1.23456) returns 1.2346 with the current culture's decimal separator.
        /// </summary>
        public static string TimeFormat { get { return "F" + TimePrec.ToString(); } }
        public static string HeightFormat { get { return "F" + HeightPrec.ToString(); } }
        public static string LengthFormat { get { return "F" + LengthPrec.ToString(); } }
        public static string FormatTime(double value) { return value.ToString(TimeFormat); }
        public static string FormatHeight(double value) { return value.ToString(HeightFormat); }
        public static string FormatLength(double value) { return value.ToString(LengthFormat); }
    }
