using System;
using System.IO;
using EVRALIX.Common;

namespace EVRALIX.EFDC
{
    public static class ReportGenerator
    {
        static public string ProdRelease = "EEMS10.3.0";
        /// <summary>
        /// Opens html, header and body but closes none of them. WriteReportFooter closes body and
        /// html, but only when ShowReportFooter is set.
        /// </summary>
        public static string WriteReportHeader(string title, bool isSeparated = false)
        {
            // CSS is read from disk only for standalone pages. Embedded fragments rely on the page
            // that holds them.
            string cssContent = isSeparated ? ReadCssFile(title) : string.Empty;

            // Create the meta and title sections dynamically with embedded CSS
            string headerContent = $@"
<header>
<meta name=""viewport"" content=""width=device-width, initial-scale=1.0"">
<title>{title}</title>
<meta charset=""utf-8"">
{(isSeparated ? "<style>" + cssContent + "</style>" : string.Empty)}
</header>";

            // Dynamic body content with title inside the body
            string bodyContent = @"
<body>
<h1>" + title + @"</h1>
<hr/>";

            // Combine header and body content with the dynamic title
            return $@"
<html style={GetFontSizeStyle()}>
{headerContent}
{bodyContent}";
        }


        // Helper method to read the CSS file
        private static string ReadCssFile(string title)
        {
            // Determine the file based on the title
            string fileName = title == "Run Logs" ? "runlog.css" : "EFDC_Explorer.css";

            // Combine the path with the determined file name
            var filepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);

            // Check if the file exists and read its content
            return File.Exists(filepath) ? File.ReadAllText(filepath) : string.Empty;
        }


        // Method to generate the HTML footer with dynamic content
        public static string WriteReportFooter()
        {
            // Return early if footer should not be shown
            if (!CommonLib.ShowReportFooter)
                return string.Empty;

            // Retrieve and normalize the base directory
            var filepath = AppDomain.CurrentDomain.BaseDirectory.Replace("\\", "/");

            // Get the current timestamp formatted as 'yyyy-MM-dd HH:mm:ss'
            var generatedAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            // Construct the footer HTML with variables
            return $@"
<hr/>
<table width=""100%"" class=""footer"">
<tr>
<td align=""left"" width=""36""><a href=""http://www.vendor.example/"" target=""_blank""><img src=""https://www.product.example/images/logo-32.png""></a></td>
<td align=""left"">
<a href=""https://www.product.example"" target=""_blank""><b>{ProdRelease}</b></a><br>
</td>
<td align=""right"" style=""padding-right:20px;"">
Report generated at<br>{generatedAt}
</td>
</tr>
</table>
</body>
</html>";
        }

        /// <summary>
        /// The caption always gets a trailing colon. Bold tags wrap only the value.
        /// </summary>
        public static string CreateTableRow(string caption, string value, bool bold = false)
        {
            // Define the tags for bold styling if needed
            string boldStart = bold ? "<b>" : "";
            string boldEnd = bold ? "</b>" : "";

            // Construct and return the HTML row
            return $@"
<tr>
    <td class=""lbl"">{caption}:</td>
    <td class=""val"">{boldStart}{value}{boldEnd}</td>
</tr>";
        }

        /// <summary>
        /// colspan 2 spans both the label and value columns of the rows above.
        /// </summary>
        public static string WriteCategoryRow(string caption)
        {
            // Create a full table row for the category row
            return $@"
<tr>
    <td colspan=""2""><h2><b>{caption}</b></h2></td>
</tr>";
        }

        /// <summary>
        /// FontHeight up to 13 gives 10px, above 13 and below 23 gives 14px, and 23 or more gives
        /// 16px.
        /// </summary>
        public static string GetFontSizeStyle()
        {
            // Render report font based on user settings
            if (Constants.FontHeight <= 13)
            {
                // The quotes are part of the result because callers place it directly after style=
                // with no quotes of their own.
                return "\"font-size:10px !important;\"";
            }
            else if (Constants.FontHeight > 13 && Constants.FontHeight < 23)
            {
                return "\"font-size:14px !important;\"";
            }
            else
            {
                return "\"font-size:16px !important;\"";
            }
        }
    }
}
