using System;
using System.Data;
using System.IO;
using System.Linq;
using DORVILIX;
using IxdaTro.BL;
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using Mono.Data.Sqlite;
using Plugin.FilePicker;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace IxdaTro.Pages.FileImport
{
    /// <summary>
    /// Imports a CDR .csv file as a new sheet of the current project: columns named by the header
    /// master's aliases, call types by the call type master, then the towers and names of its
    /// numbers looked up.
    /// </summary>
    public class ImportCDR : ContentPage
    {
        /// <summary>The columns SQLiteDataLayer.SaveDataTable stores.</summary>
        static readonly string[] SheetColumns = { "CALLINGA", "CallingAAddress", "CALLEDB", "CalledBAddress", "CalledBMobileOperator",
            "CalledBOperatorCircle", "CALLDATE", "CALLDURATION", "CALLTYPE", "FIRSTCELLIDA", "FirstcellidaAddress", "LASTCELLIDA", "IMEIA",
            "IMSIA", "Latitude", "Langitude", "CalledBCircle", "HandsetDetail", "CallingACircle", "CallingAOperatorCircle",
            "CallingAMobileOperator", "CALLTIME" };

        readonly Picker circle = new Picker { Title = "Circle", ItemDisplayBinding = new Binding("OperatorCircle") };
        readonly Label file = new Label();

        public ImportCDR()
        {
            Title = "Import CDR";
            // Their tables are created now, before the import writes to them.
            new DB_CDRTempAll();
            new DB_TowerData();
            // The picker lists every row of GetMCCMNCFull, each shown by its OperatorCircle.
            circle.ItemsSource = new DB_MCCMNCMaster().GetMCCMNCFull();
            var pick = new Button { Text = "Select File" };
            pick.Clicked += PickFile;
            var import = new Button { Text = "Import" };
            import.Clicked += Import;
            Content = new StackLayout { Padding = 10, Children = { circle, pick, file, import } };
        }

        private async void PickFile(object sender, EventArgs e)
        {
            var picked = await CrossFilePicker.Current.PickFile();
            if (picked != null)
                file.Text = picked.FilePath;
        }

        private async void Import(object sender, EventArgs e)
        {
            // Both checks run before the file is read, so an incomplete form writes nothing.
            if (circle.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Select Circle", "Ok");
                return;
            }
            if (string.IsNullOrEmpty(file.Text))
            {
                await DisplayAlert("Alert", "Select CDR File", "Ok");
                return;
            }
            DataTable table = TextToDataSet.Convert(file.Text, "CDR", ",").Tables["CDR"];
            DB_HeaderMaster headers = new DB_HeaderMaster();
            // For each master header, the first file column whose trimmed name matches one of its
            // '|'-separated aliases, ignoring case, takes the header's name. For example, aliases
            // "A Party|Calling No" turn a column " calling no " into that header.
            foreach (string header in headers.allheadername())
            {
                string[] aliases = headers.Columnstr(header).Split('|');
                DataColumn column = table.Columns.Cast<DataColumn>().FirstOrDefault(c => aliases.Contains(c.ColumnName.Trim(), StringComparer.OrdinalIgnoreCase));
                // Renaming is skipped when another column already has the header's name, because a
                // DataTable cannot hold two columns of one name. The check ignores case.
                if (column != null && (!table.Columns.Contains(header) || table.Columns[header] == column))
                    column.ColumnName = header;
            }
            // Columns the file lacks are added empty, so the row loop and SaveDataTable can read
            // each of them. Their cells are DBNull, which ToString() turns into "".
            foreach (string name in SheetColumns.Where(c => !table.Columns.Contains(c)))
                table.Columns.Add(name);

            var callTypes = new DB_CallTypeMaster().CallTypehashtable();
            foreach (DataRow row in table.Rows)
            {
                // The trimmed code is looked up in the call type master, and a code it maps to
                // nothing becomes OTHER.
                row["CALLTYPE"] = callTypes[row["CALLTYPE"].ToString().Trim()] ?? "OTHER";
                // SaveDataTable reads the time from CALLDATE, so a time kept apart is joined to it.
                string date = row["CALLDATE"].ToString().Trim();
                // A CALLDATE that already holds a space is taken to carry its time and is left as
                // it is.
                if (!date.Contains(" ") && row["CALLTIME"].ToString().Trim() != "")
                    row["CALLDATE"] = date + " " + row["CALLTIME"].ToString().Trim();
            }
            // Gives the trimmed, non-empty values of the columns over all rows, joined by commas,
            // each value once. For example, rows (111, 222) and (222, "") give "111,222".
            string Values(params string[] columns) => string.Join(",", table.Rows.Cast<DataRow>()
                .SelectMany(r => columns.Select(c => r[c].ToString().Trim())).Where(v => v != "").Distinct());
            string cellIds = Values("FIRSTCELLIDA", "LASTCELLIDA");
            string numbers = Values("CALLINGA", "CALLEDB");

            var data = new SQLiteDataLayer();
            // StoreAddresses later updates rows by UtilClass.projectcode and UtilClass.sheetid, so
            // the sheet is written first.
            data.SaveDataTable(table, UtilClass.projectcode, Path.GetFileName(file.Text), ((MCCMNCFull)circle.SelectedItem).OperatorCircle, "", 0);

            await new BL_TowerData().TowerSearchBulkAndSaveAsync(cellIds);
            await new BL_TrueCallerData().TrueCallerSearchBulkAndSaveAsync(numbers);
            // With no stored mdpath the mobile data search is skipped. The names then come only
            // from rows MobileData already holds.
            string mdpath = Preferences.Get("mdpath", string.Empty);
            if (mdpath != "")
                await new BL_MobileData().MobileDataSearchBulkAndSaveAsync(numbers, mdpath);
            // StoreAddresses reads TowerData and MobileData, so it runs only after every lookup
            // has been awaited.
            StoreAddresses(data._dbPathconnectionString);

            PublicVariables.fillSheettable();
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Stores in the new sheet's address columns what the lookups found, as Corrected joins
        /// them: the names of the A and B numbers and the first cell's site address. The filter
        /// searches these columns.
        /// </summary>
        static void StoreAddresses(string connectionString)
        {
            using (var connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                // A subquery that finds no row gives NULL, so such an address is overwritten with
                // NULL rather than kept as imported.
                var command = new SqliteCommand("update CDRTempAll set"
                    + " CallingAAddress = (select Name from MobileData where Mobile = CDRTempAll.CALLINGA),"
                    + " CalledBAddress = (select Name from MobileData where Mobile = CDRTempAll.CALLEDB),"
                    + " FirstcellidaAddress = (select SiteAddress from TowerData where upper(CGI) = upper(CDRTempAll.FIRSTCELLIDA))"
                    + " where ProjectCode = @ProjectCode and SheetID = @SheetID", connection);
                command.Parameters.AddWithValue("@ProjectCode", UtilClass.projectcode);
                command.Parameters.AddWithValue("@SheetID", UtilClass.sheetid);
                command.ExecuteNonQuery();
            }
        }
    }
}
