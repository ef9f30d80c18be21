/*
 * Turns a DataTable into HTML and shows it in a Xamarin.Forms WebView, and also offers a helper
 * that transposes a table. Each Show method walks the columns once for a header row, then walks
 * every row and column for the body. Every header and cell passes through HtmlText, so values
 * appear as encoded text and are not read as markup. The variants differ only in styling and
 * scripting: a plain coloured grid, a grid with a live search box, a paged and sortable DataTables
 * grid, and a jQuery Mobile reflow grid. Each one assigns an HtmlWebViewSource to the given
 * WebView and returns that same WebView.
 */
using System;
using System.Data;
using System.Net;
using System.Text;
using Xamarin.Forms;

namespace DORVILIX
{
    class TableFormatDisplay
    {
        /// <summary>
        /// Convert.ToString gives an empty string for null and DBNull, so empty values render as
        /// empty cells. HtmlEncode then turns characters such as &lt;, &gt; and &amp; into
        /// entities, so a cell holding "&lt;b&gt;" shows those characters instead of bold text.
        /// </summary>
        private static string HtmlText(object value)
        {
            return WebUtility.HtmlEncode(System.Convert.ToString(value));
        }
        /// <summary>
        /// Swaps rows and columns. Each source column becomes a row whose first cell is the column
        /// name and whose other cells are that column's values, all as strings. For example, a
        /// 2-row, 3-column input gives columns Value0..Value2 and 3 rows.
        /// </summary>
        public static DataTable TableTraspose(DataTable dt)
        {
            DataTable dt1 = new DataTable();
            // The <= gives one column per source row plus Value0 for the names, so an empty source
            // still yields a single Value0 column.
            for (int i = 0; i <= dt.Rows.Count; i++)
            {
                dt1.Columns.Add("Value" + i);
            }
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataRow row = dt1.NewRow();
                row[0] = dt.Columns[i].ColumnName;
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    // ToString on DBNull gives an empty string, so missing values become empty
                    // text rather than null.
                    row[j + 1] = dt.Rows[j][i].ToString();
                }
                dt1.Rows.Add(row);
            }
            return dt1;
        }

        /// <summary>
        /// Builds a plain bordered table with a bold blue header row made of td cells. It loads no
        /// script or external resource.
        /// </summary>
        public static WebView ShowTableColoured(DataTable dt, WebView webview)
        {
            try
            {
                StringBuilder strHTMLBuilder = new StringBuilder();
                strHTMLBuilder.Append("<table  width='100%' border='1' cellpadding='0' cellspacing='0' bordercolor='#000000'>");
                strHTMLBuilder.Append("<tr>");

                // Header cells follow the table's column order, and the body loop below uses the
                // same order, which keeps each value under its heading.
                foreach (DataColumn myColumn in dt.Columns)
                {
                    strHTMLBuilder.Append("<td align='left' valign='top' style='background-color:#00ABF0; font-family:Arial, Helvetica, sans-serif; font-size:20px; color:#FFFFFF; font-weight:bold; line-height: 30px; padding:5px 10px;'>");
                    strHTMLBuilder.Append(HtmlText(myColumn.ColumnName));
                    strHTMLBuilder.Append("</td>");
                }

                strHTMLBuilder.Append("</tr>");

                foreach (DataRow myRow in dt.Rows)
                {
                    strHTMLBuilder.Append("<tr>");
                    foreach (DataColumn myColumn in dt.Columns)
                    {
                        strHTMLBuilder.Append("<td style='font-size:20px; color:#323232; font-weight:normal; line-height: 30px;  padding:5px 10px;'>");
                        // Each cell is looked up by column name, using the same DataColumn the
                        // header loop used.
                        strHTMLBuilder.Append(HtmlText(myRow[myColumn.ColumnName]));
                        strHTMLBuilder.Append("</td>");
                    }
                    strHTMLBuilder.Append("</tr>");
                }

                //Close tags.  
                strHTMLBuilder.Append("</table>");

                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                htmlSource.Html = strHTMLBuilder.ToString();

                // The source is assigned only after the whole string is built. If anything above
                // throws, the empty catch leaves the WebView showing whatever it showed before.
                webview.Source = htmlSource;
            }
            catch (Exception ex)
            {

            }
            // Returns the same WebView that was passed in, never a new one.
            return webview;
        }

        /// <summary>
        /// Builds a table with a text box above it that filters rows as the user types. jQuery
        /// comes from a CDN, so the filter works only when that script can be fetched.
        /// </summary>
        public static WebView ShowTable1(DataTable dt, WebView webview)
        {
            try
            {
                StringBuilder strHTMLBuilder = new StringBuilder();
                // The viewport tag makes the page lay out at device width on phones instead of a
                // zoomed-out desktop width.
                strHTMLBuilder.Append("<meta name='viewport' content='width=device-width, initial-scale=1'>");
                strHTMLBuilder.Append("<script src = 'https://code.jquery.com/jquery-1.12.4.js' ></script>");
                strHTMLBuilder.Append("<style>*{box-sizing:border-box}#myInput{background-image:url(/css/searchicon.png);background-position:10px 10px;background-repeat:no-repeat;width:100%;font-size:16px;padding:12px 20px 12px 40px;border:1px solid #ddd;margin-bottom:12px}#myTable{border-collapse:collapse;width:100%;border:1px solid #ddd;font-size:18px}#myTable td,#myTable th{text-align:left;padding:12px}#myTable tr{border-bottom:1px solid #ddd}#myTable tr.header,#myTable tr:hover{background-color:#f1f1f1}</style>");
                strHTMLBuilder.Append("<input type='text' id='myInput'  placeholder='Search for ..' title=Type any text> ");
                strHTMLBuilder.Append("<table border = '1' id='myTable'>");
                strHTMLBuilder.Append(" <tr>");
                foreach (DataColumn myColumn in dt.Columns)
                {
                    strHTMLBuilder.Append("<th class='header'>");
                    strHTMLBuilder.Append(HtmlText(myColumn.ColumnName));
                    strHTMLBuilder.Append("</th>");
                }
                strHTMLBuilder.Append("</tr> ");
                // Only body rows go inside this tbody and the header row sits before it, so the
                // filter script, which selects rows under this id, never hides the headings.
                strHTMLBuilder.Append("<tbody id = 'geeks'>");
                foreach (DataRow myRow in dt.Rows)
                {
                    strHTMLBuilder.Append("<tr>");
                    foreach (DataColumn myColumn in dt.Columns)
                    {
                        strHTMLBuilder.Append("<td>");
                        strHTMLBuilder.Append(HtmlText(myRow[myColumn.ColumnName]));
                        strHTMLBuilder.Append("</td>");
                    }
                    strHTMLBuilder.Append("</tr>");
                }
                strHTMLBuilder.Append("</tbody>");
                strHTMLBuilder.Append("</table>");
                // On each keyup the script lowercases the box's text and shows a body row only if
                // the row's lowercased text contains it. Typing "ab" keeps a row with "xABy" and
                // hides one with "ba", and an empty box matches every row.
                strHTMLBuilder.Append("<script>$(document).ready(function(){$('#myInput').on('keyup',function(){var t=$(this).val().toLowerCase();$('#geeks tr').filter(function(){$(this).toggle($(this).text().toLowerCase().indexOf(t)>-1)})})}); </script>");

                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                htmlSource.Html = strHTMLBuilder.ToString();

                webview.Source = htmlSource;
            }
            catch (Exception ex)
            {

            }
            return webview;
        }

        /// <summary>
        /// Builds a sortable, paged, searchable table with the jQuery DataTables plugin. Its
        /// scripts and styles load from CDNs ahead of the table markup.
        /// </summary>
        public static WebView ShowTable(DataTable dt, WebView webview)
        {
            try
            {

                StringBuilder strHTMLBuilder = new StringBuilder();

                strHTMLBuilder.Append("<script src = 'https://code.jquery.com/jquery-1.12.4.js' ></script>");
                strHTMLBuilder.Append("<script src='https://cdn.datatables.net/1.10.15/js/jquery.dataTables.min.js'></script>");
                strHTMLBuilder.Append("<script src = 'https://cdn.datatables.net/1.10.15/js/dataTables.jqueryui.min.js' ></script>");
                strHTMLBuilder.Append("<link rel = 'stylesheet' href = 'https://code.jquery.com/ui/1.11.4/themes/smoothness/jquery-ui.css' >");

                strHTMLBuilder.Append("<link rel = 'stylesheet' href = 'https://cdn.datatables.net/1.10.15/css/dataTables.jqueryui.min.css' >");

                // After the document loads, this turns #example into a DataTable. An empty
                // aaSorting keeps the rows in their given order at first, the page-size menu
                // offers 10 up to 1000 or All (the -1 entry), 15 rows show per page, and paging
                // uses full page numbers with jQuery UI styling.
                strHTMLBuilder.Append("<script>$(document).ready(function() {    $('#example').DataTable( {  'aaSorting': [] ,  'lengthMenu': [[10, 15, 25, 50, 100, 500, 1000, -1], [10, 15, 25, 50, 100, 500, 1000, 'All']],    'bJQueryUI': true, 'sPaginationType': 'full_numbers' ,  'iDisplayLength': 15 ,  'bProcessing': true,  'iDeferLoading': 57 } );} );</script>");

                strHTMLBuilder.Append("<table border = '1' id='example' class='display'>");

                // Header cells go in a thead, which the plugin reads to set up its columns. Body
                // rows follow without an explicit tbody, which the HTML parser adds itself.
                strHTMLBuilder.Append(" <thead><tr>");

                foreach (DataColumn myColumn in dt.Columns)
                {
                    strHTMLBuilder.Append("<th style='font-size:11'>");
                    strHTMLBuilder.Append(HtmlText(myColumn.ColumnName));
                    strHTMLBuilder.Append("</th>");
                }

                strHTMLBuilder.Append("</tr> </thead>");

                foreach (DataRow myRow in dt.Rows)
                {
                    strHTMLBuilder.Append("<tr>");
                    foreach (DataColumn myColumn in dt.Columns)
                    {
                        strHTMLBuilder.Append("<td style='font-size:11'>");
                        strHTMLBuilder.Append(HtmlText(myRow[myColumn.ColumnName]));

                        strHTMLBuilder.Append("</td>");
                    }
                    strHTMLBuilder.Append("</tr>");
                }
                //Close tags.  

                strHTMLBuilder.Append("</table>");

                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                htmlSource.Html = strHTMLBuilder.ToString();

                webview.Source = htmlSource;
            }
            catch (Exception ex)
            { }

            return webview;
        }

        /// <summary>
        /// Builds a version for narrow screens using jQuery Mobile's reflow table, with jQuery
        /// Mobile and jQuery loaded from CDNs.
        /// </summary>
        public static WebView ShowTableMobile(DataTable dt, WebView webview)
        {
            try
            {


                StringBuilder strHTMLBuilder = new StringBuilder();

                strHTMLBuilder.Append(" <meta name = 'viewport' content = 'width =device-width, initial-scale=1'>");
                strHTMLBuilder.Append("<link rel = 'stylesheet' href = 'https://code.jquery.com/mobile/1.4.5/jquery.mobile-1.4.5.min.css'>");
                strHTMLBuilder.Append(" <script src = 'https://code.jquery.com/jquery-1.11.3.min.js'></script>");
                strHTMLBuilder.Append("<script src = 'https://code.jquery.com/mobile/1.4.5/jquery.mobile-1.4.5.min.js'></script>");
                // data-role='table' with data-mode='reflow' lets jQuery Mobile stack each row's
                // cells vertically on small screens, labelling each cell with its header text.
                // That is why the headings must stay in the thead.
                strHTMLBuilder.Append("<table data-role = 'table' id = 'table_columns' data-mode = 'reflow' class = 'ui-responsive'>");

                strHTMLBuilder.Append(" <thead><tr>");

                foreach (DataColumn myColumn in dt.Columns)
                {

                    strHTMLBuilder.Append("<th align='left'  valign='top' style='background-color:#00ABF0; font-family:Arial, Helvetica, sans-serif; font-size:12px; color:#FFFFFF; font-weight:bold; line-height: 30px; padding:5px 10px;'>");
                    strHTMLBuilder.Append(HtmlText(myColumn.ColumnName));


                    strHTMLBuilder.Append("</th>");
                }

                strHTMLBuilder.Append("</tr> </thead><tbody>");

                foreach (DataRow myRow in dt.Rows)
                {
                    // The thick bottom border separates one record from the next when cells are
                    // stacked.
                    strHTMLBuilder.Append("<tr style='border-bottom: 10px solid #d6d6d6;'>");
                    foreach (DataColumn myColumn in dt.Columns)
                    {

                        strHTMLBuilder.Append("<td style='font-size:12px; color:#323232; font-weight:normal; line-height: 25px;  padding:10px;background-color:#fff;border: 1px solid #d6d6d6; '>");
                        strHTMLBuilder.Append(HtmlText(myRow[myColumn.ColumnName]));
                        strHTMLBuilder.Append("</td>");
                    }
                    strHTMLBuilder.Append("</tr>");
                }
                //Close tags.  
                strHTMLBuilder.Append(" </tbody></table>");

                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                htmlSource.Html = strHTMLBuilder.ToString();

                webview.Source = htmlSource;
            }
            catch (Exception ex)
            { }

            return webview;
        }



    }




}
