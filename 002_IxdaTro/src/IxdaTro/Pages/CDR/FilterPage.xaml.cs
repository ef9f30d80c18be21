/*
 * Builds a SQLite query over the CDRTempall call records of the current project and sheet from
 * this page's filter inputs, saves the matching rows as a new sheet, and opens that sheet.
 * ApplyFilter starts from the date range and adds one "and" fragment for each filled input:
 * numbers, address, tower IDs, IMEIs, duration and the junk check. It runs the query through
 * SQLiteDataLayer and passes the table to OrderTable, which fixes the column order and adds
 * missing columns before the save. The project code, sheet ID and sheet name come from shared
 * state in UtilClass, and the sheet list is refreshed through PublicVariables after the save. The
 * constructor's picker and date defaults are what an untouched form filters by.
 */
using IxdaTro.Util;

using DORVILIX;

using System;
using System.Data;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.CDR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : ContentPage
    {
        /// <summary>
        /// Defaults are the first and 61st entries of the duration pickers, unit index 0 (which
        /// ApplyFilter maps to 60 seconds), and a start date five years before today; the end date
        /// and both times are not set here.
        /// </summary>
        public FilterPage()
        {
            InitializeComponent();
            txtDurationTo.SelectedIndex = 60;
            txtDurationFrom.SelectedIndex = 0;
            cmbdurationType.SelectedIndex = 0;
            dtfrom.Date = DateTime.Now.Date.AddYears(-5);
            Title = "Filter Data";
        }

        /// <summary>
        /// Doubles each single quote so a typed value can sit inside a quoted SQL literal; for
        /// O'Neil it returns O''Neil. Null stays null, which concatenates as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Moves columns into a fixed order by setting ordinals 0 to 19 in sequence, each call
        /// shifting the others, and returns the same table it was given. The first eight columns
        /// and Callduration, Calltype and firstcellida must exist: a missing one makes the indexer
        /// return null and SetOrdinal throw, which is not caught here.
        /// </summary>
        public DataTable OrderTable(DataTable Newdt)
        {
            Newdt.Columns["CallingA"].SetOrdinal(0);
            Newdt.Columns["CallingAAddress"].SetOrdinal(1);
            Newdt.Columns["CallingAMobileOperator"].SetOrdinal(2);
            Newdt.Columns["CallingAOperatorCircle"].SetOrdinal(3);
            Newdt.Columns["CalledB"].SetOrdinal(4);
            Newdt.Columns["CalledBAddress"].SetOrdinal(5);
            Newdt.Columns["CalledBMobileOperator"].SetOrdinal(6);
            Newdt.Columns["CalledBOperatorCircle"].SetOrdinal(7);
            // Either spelling of the date column goes to position 8; if both lookups fail the
            // exception is swallowed and the date column stays where it was.
            try
            {
                Newdt.Columns["Calldate"].SetOrdinal(8);
            }
            catch (Exception)
            {
                try
                {
                    Newdt.Columns["CallDate"].SetOrdinal(8);
                }
                catch (Exception)
                {
                }

            }
            Newdt.Columns["Callduration"].SetOrdinal(9);
            Newdt.Columns["Calltype"].SetOrdinal(10);
            Newdt.Columns["firstcellida"].SetOrdinal(11);
            try
            {
                Newdt.Columns["firstcellidaaddress"].SetOrdinal(12);
            }
            catch (Exception)
            {
                // Adds the column only when it is absent, so a failure while the column is present
                // is ignored.
                if (!Newdt.Columns.Contains("firstcellidaaddress"))
                {
                    Newdt.Columns.Add("firstcellidaaddress");
                    Newdt.Columns["firstcellidaaddress"].SetOrdinal(12);
                }
            }
            // From here on each missing column is added as a new empty column at its position; the
            // query in ApplyFilter selects none of calledb2, calltimeh, calltimem or calltimes.
            try
            {
                Newdt.Columns["lastcellida"].SetOrdinal(13);
            }
            catch (Exception)
            {
                Newdt.Columns.Add("lastcellida");
                Newdt.Columns["lastcellida"].SetOrdinal(13);
            }
            try
            {
                Newdt.Columns["imeia"].SetOrdinal(14);
            }
            catch (Exception)
            {
                Newdt.Columns.Add("imeia");
                Newdt.Columns["imeia"].SetOrdinal(14);
            }
            try
            {
                Newdt.Columns["imsia"].SetOrdinal(15);
            }
            catch (Exception)
            {
                Newdt.Columns.Add("imsia");
                Newdt.Columns["imsia"].SetOrdinal(15);
            }
            try
            {
                Newdt.Columns["calledb2"].SetOrdinal(16);
            }
            catch (Exception)
            {
                Newdt.Columns.Add("calledb2");
                Newdt.Columns["calledb2"].SetOrdinal(16);
            }
            try
            {
                Newdt.Columns["calltimeh"].SetOrdinal(17);
            }
            catch (Exception)
            {
                Newdt.Columns.Add("calltimeh");
                Newdt.Columns["calltimeh"].SetOrdinal(17);
            }
            try
            {
                Newdt.Columns["calltimem"].SetOrdinal(18);
            }
            catch (Exception)
            {
                Newdt.Columns.Add("calltimem");
                Newdt.Columns["calltimem"].SetOrdinal(18);
            }
            try
            {
                Newdt.Columns["calltimes"].SetOrdinal(19);
            }
            catch (Exception)
            {
                Newdt.Columns.Add("calltimes");
                Newdt.Columns["calltimes"].SetOrdinal(19);
            }

            return Newdt;

        }

        /// <summary>
        /// Reads every filter control and builds the WHERE clause as a chain of fragments that each
        /// start with "and". It then runs the query and saves, refreshes and navigates in that
        /// order.
        /// </summary>
        public async Task ApplyFilter()
        {
            if (string.IsNullOrEmpty(txtCalledBNumber.Text))
            {
                txtCalledBNumber.Text = "";
            }
            if (string.IsNullOrEmpty(txtqaddress.Text))
            {
                txtqaddress.Text = "";
            }
            if (string.IsNullOrEmpty(txttowerid.Text))
            {
                txttowerid.Text = "";
            }
            if (string.IsNullOrEmpty(txtimeiNo.Text))
            {
                txtimeiNo.Text = "";
            }
            var filterstring = "";
            var s = "";
            var imei = "";
            // The one number box is matched against the sides whose boxes are checked. With both
            // checked, a row matches when either side is in the list; with neither checked, no
            // number clause is added.
            if (!string.IsNullOrEmpty(txtCalledBNumber.Text))
            {

                if (txtCalledBNumber.Text.Contains(","))
                {
                    // A comma list becomes quoted items. For "111,222" the result is '111','222'.
                    // Items are not trimmed, so any spaces typed around the commas become part of
                    // each value.
                    var ss = txtCalledBNumber.Text.Split(new char[] { ',' });
                    s = "'";
                    foreach (var item in ss)
                    {
                        s = s + EscapeSqlValue(item) + "','";
                    }

                    // Dropping the last two characters removes the trailing comma and opening
                    // quote and keeps the closing quote.
                    s = s.Substring(0, s.Length - 2);

                }
                else
                {
                    s = "'";
                    s = s + EscapeSqlValue(txtCalledBNumber.Text);
                    s = s + "'";

                }

                if (!string.IsNullOrEmpty(txtCalledBNumber.Text) && chknuma.IsChecked == true && chknumb.IsChecked == true)
                {
                    filterstring = filterstring + " and  ([CalledB] in ( " + s + ")";
                    filterstring = filterstring + " Or  [CallingA]  in ( " + s + "))";
                }
                else if (!string.IsNullOrEmpty(txtCalledBNumber.Text) && chknuma.IsChecked == true && chknumb.IsChecked == false)
                {
                    filterstring = filterstring + " and  ([CallingA] in ( " + s + "))";
                }
                else if (!string.IsNullOrEmpty(txtCalledBNumber.Text) && chknuma.IsChecked == false && chknumb.IsChecked == true)
                {
                    filterstring = filterstring + " and  ([CalledB]  in ( " + s + "))";
                }
            }
            // The address filter applies only to the sides that are checked, and finds the text
            // anywhere in the stored address.
            if (!string.IsNullOrEmpty(txtqaddress.Text) && chknuma.IsChecked == true && chknumb.IsChecked == true)
            {
                filterstring = filterstring + " and  ([CalledBAddress]  Like  '%" + EscapeSqlValue(txtqaddress.Text) + "%'";
                filterstring = filterstring + " Or  [CallingAAddress]   Like  '%" + EscapeSqlValue(txtqaddress.Text) + "%')";
            }
            else if (!string.IsNullOrEmpty(txtqaddress.Text) && chknuma.IsChecked == true && chknumb.IsChecked == false)
            {
                filterstring = filterstring + " and   ([CallingAAddress]  Like  '%" + EscapeSqlValue(txtqaddress.Text) + "%')";
            }
            else if (!string.IsNullOrEmpty(txtqaddress.Text) && chknuma.IsChecked == false && chknumb.IsChecked == true)
            {
                filterstring = filterstring + " and  ([CalledBAddress]  Like  '%" + EscapeSqlValue(txtqaddress.Text) + "%')";
            }

            // Tower IDs are quoted the same way as numbers and matched only against the A side's
            // first cell.
            if (!string.IsNullOrEmpty(txttowerid.Text))
            {
                if (txttowerid.Text.Contains(","))
                {
                    var ss = txttowerid.Text.Split(new char[] { ',' });
                    string nn = "'";
                    foreach (var item in ss)
                    {
                        nn = nn + EscapeSqlValue(item) + "','";

                    }

                    nn = nn.Substring(0, nn.Length - 2);
                    filterstring = filterstring + "  and [firstcellida] in (" + nn + ")";

                }
                else
                {
                    filterstring = filterstring + "  and [firstcellida] in ('" + EscapeSqlValue(txttowerid.Text) + "')";

                }
            }
            // IMEIs are quoted the same way and matched only against the A side's IMEI.
            if (!string.IsNullOrEmpty(txtimeiNo.Text))
            {
                if (txtimeiNo.Text.Contains(","))
                {
                    var ss = txtimeiNo.Text.Split(new char[] { ',' });
                    imei = "'";
                    foreach (var item in ss)
                    {
                        imei = imei + EscapeSqlValue(item) + "','";

                    }

                    imei = imei.Substring(0, imei.Length - 2);

                }
                else
                {
                    imei = "'";
                    imei = imei + EscapeSqlValue(txtimeiNo.Text);
                    imei = imei + "'";


                }
                filterstring = filterstring + " and  [imeia] in (" + imei + ")";
            }
            // Maps the unit picker to seconds: index 0 gives 60, index 1 gives 3600, and anything
            // else gives 1. With items "2" and "5" and index 0, the bounds are 120 and 300
            // seconds.
            int unitSeconds = 0;
            if ((cmbdurationType.SelectedIndex == 0))
            {
                unitSeconds = 60;
            }
            else if ((cmbdurationType.SelectedIndex == 1))
            {
                unitSeconds = 3600;
            }
            else
            {
                unitSeconds = 1;
            }
            // Both picker items are parsed as Int16 before scaling, so a non-numeric or unselected
            // item throws here.
            filterstring = filterstring
                + " and CAST(CallDuration AS INTEGER) >= '" + Convert.ToString(Convert.ToInt16(txtDurationFrom.SelectedItem.ToString()) * unitSeconds) + "' AND CAST(CallDuration AS INTEGER) <= '" + Convert.ToString(Convert.ToInt16(Convert.ToString(txtDurationTo.SelectedItem)) * unitSeconds) + "' ";

            string selectquery = "";

            // The bound is written year first from the picker's date itself, as the stored call
            // dates are, whatever the device culture's short date, and followed by the time and
            // ":00". For 5 March 2024 it is "2024-03-05 ".
            string mydtfromwithtime = dtfrom.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + " " + dtfromTime.Time.ToString() + ":00";

            // This tower-address clause is added whenever address text is present, whatever the
            // checkboxes say. It is joined with "and", so a row must also match any party-address
            // clause added above.
            if (!string.IsNullOrEmpty(txtqaddress.Text))
            {
                filterstring = filterstring + " and  ([FirstcellidaAddress]  Like  '%" + EscapeSqlValue(txtqaddress.Text) + "%')";
            }


            // The "to" bound is written the same way as the "from" bound.
            string mydttowithtime = dtto.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + " " + dttoTime.Time.ToString() + ":00";

            if (chkjunk.IsChecked == true)
            {
                // The junk filter keeps only ten-character numbers that survive an integer cast
                // unchanged and do not start with "14". This clause begins with "And" and no leading
                // space, so it relies on the previous fragment ending in a space, which the
                // duration clause does.
                filterstring = filterstring + "And  length(CallingA) = 10 And  length(CalledB) = 10 And " +
                    "substr(CalledB,1, 2) <> '14'  and substr(CallingA,1, 2) <> '14' " +
                    "and CAST(CallingA AS INTEGER) IS  CallingA    and  CAST(CalledB AS INTEGER) IS  CalledB  ";

            }
            // Rows are limited to the current project and sheet and to call dates between the two
            // bounds, compared as text. The filter fragments follow, and then the ordering by call
            // date.
            selectquery = selectquery + "  SELECT " +
                                     "[CALLINGA] CALLINGA" +
                                       " ,[CallingAAddress]" +
                                       "  ,[CALLEDB]   CALLEDB" +
                                       "  ,[CalledBAddress]" +
                                       "  ,[CalledBMobileOperator]" +
                                       "  ,[CalledBOperatorCircle]" +
                                       "  ,cast([CALLDATE] as text)    CALLDATE" +
                                       "  ,[CALLDURATION]" +
                                       "  ,[CALLTYPE] " +
                                       ",[FIRSTCELLIDA]" +
                                       "  ,[FirstcellidaAddress]" +
                                       "  ,[LASTCELLIDA]" +
                                       "  ,[IMEIA] " +
                                       ",[IMSIA]" +
                                       "  ,[Latitude]" +
                                       "  ,[Langitude]" +
                                       "  ,[CalledBCircle]" +
                                       "  ,[HandsetDetail]" +
                                       "  ,[CallingACircle]" +
                                   "  ,[CallingAOperatorCircle]" +
                                    "  ,[CallingAMobileOperator]" +
                                       " ,   datetime( [CALLTIME])        [CALLTIME]" +
                                       "  FROM " +
                                       "[CDRTempall] " +
                                       " where ProjectCode = '" + EscapeSqlValue(UtilClass.projectcode) + "'  and Sheetid = '" + EscapeSqlValue(UtilClass.sheetid) + "' " +
                                       "and calldate >=   '" + mydtfromwithtime + "'"
                                       + "   and calldate <=   '" + mydttowithtime + "'  ";
            selectquery = selectquery + filterstring;
            selectquery = selectquery + " order by CALLDATE ";

            var dataLayer = new SQLiteDataLayer();
            var dt = dataLayer.CBFSDBReturnDataTable(selectquery);


            // Reordering before the save stores the new sheet with OrderTable's column layout,
            // including any empty columns it added.
            dt = OrderTable(dt);


            // The sheet prefix comes from a random number. Next returns 100000 to 999998, adding
            // 1000000 gives 1100000 to 1999998, and the first four digits fall between 1100 and
            // 1999. For 234567 the name is "Filter-1234_" followed by the current sheet name.
            var random = new Random();
            long randomsheetno = random.Next(100000, 999999);
            randomsheetno = randomsheetno + 1000000;

            // The new sheet takes the current sheet's SheetCircle value as its parent.
            var parentsheet = dataLayer.GetInfoSqlite("Select SheetCircle From SheetTable where SheetID = '" + EscapeSqlValue(UtilClass.sheetid) + "'");

            var first4strandno = randomsheetno.ToString().Substring(0, 4);
            var sheetnumber = "Filter-" + first4strandno + "_" + UtilClass.sheetname;
            dataLayer.SaveDataTable(dt, UtilClass.projectcode, sheetnumber, parentsheet, "", 0);

            // Forces a full collection, waits for pending finalizers, then collects again to
            // reclaim objects those finalizers released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // The sheet list is refreshed only after the new sheet has been stored.
            PublicVariables.fillSheettable();

            // This page is popped before the menu is pushed, so the new sheet's menu takes its
            // place and going back skips the filter page.
            Navigation.PopAsync();


            var sheetmenu = new SheetMenuPage(sheetnumber);
            await Navigation.PushAsync(sheetmenu);

        }

        /// <summary>
        /// Runs the whole filter from the button; exceptions from ApplyFilter are not caught here.
        /// </summary>
        private async void btnfilter_Clicked(object sender, EventArgs e)
        {
            await ApplyFilter();
        }
    }
}
