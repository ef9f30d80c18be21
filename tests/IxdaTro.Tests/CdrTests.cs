using System.Data;
using System.Globalization;
using System.IO;
using IxdaTro.Pages.CDR;
using Microsoft.Data.Sqlite;
using Xunit;

namespace IxdaTro.Tests
{
    public class CdrTests : PhoneTest
    {
        static readonly string CdrFile = Path.Combine(System.AppContext.BaseDirectory, "data", "cdr-9810012345.csv");

        long Count(string sql)
        {
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(DataHome, "CDR.DB")))
            {
                db.Open();
                var cmd = db.CreateCommand();
                cmd.CommandText = sql;
                // SQLite returns COUNT(*) as a 64-bit integer, so the cast holds for count
                // queries; a scalar of another type would throw.
                return (long)cmd.ExecuteScalar();
            }
        }

        void AddProject(string name)
        {
            Phone.Tap("Add New");
            Phone.Answer(name);
        }

        /// <summary>Imports a CDR file into a new project and opens its analysis menu.</summary>
        void ImportAndOpenSheet(string file = null)
        {
            Open("CDR Analysis");
            AddProject("Case 42");
            // Row 0 is taken to be the project just added; the project test counts on that with
            // two other projects listed.
            Phone.Row(0);
            Phone.Tap("Add New");
            Phone.Pick("circle", "Delhi-Airtel");
            Phone.Tap("Select File");
            Phone.Answer(file ?? CdrFile);
            Phone.Tap("Import");
            Assert.IsType<SheetTablePage>(Top);
            // The sheet is listed under the imported file's name.
            Assert.Contains("row 0: " + Path.GetFileName(file ?? CdrFile), Screen);
            Phone.Row(0);
            Assert.IsType<SheetMenuPage>(Top);
        }

        /// <summary>Takes the steps on a phone set to another culture, e.g. month-first en-US.</summary>
        void InCulture(string name, System.Action steps)
        {
            var phoneCulture = CultureInfo.DefaultThreadCurrentCulture;
            void Set(CultureInfo culture)
            {
                // The defaults reach threads started later; the UI thread is already running, so
                // its culture is set on it directly.
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
                // Send waits until the UI thread has switched, so the steps see the new culture.
                Phone.Ui.Send(_ => CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture, null);
            }
            Set(CultureInfo.GetCultureInfo(name));
            // The finally restores the phone's culture even when an assert fails, so later steps
            // and tests are not left month-first.
            try { steps(); }
            finally { Set(phoneCulture); }
        }

        string Tab(string title)
        {
            Phone.Type("search", title);
            Phone.Row(0);
            // The title check catches a search that matched no tab, or matched another tab first.
            Assert.Equal(title, Top.Title);
            var screen = Screen;
            // Going back leaves the menu on top, so Tab can be called again at once.
            Phone.Back();
            return screen;
        }

        [Fact]
        public void ProjectsAreAddedSearchedRenamedAndDeletedWithTheirSheets()
        {
            Open("CDR Analysis");
            // An empty name is refused with an alert and adds no project.
            AddProject("");
            Assert.Contains("Enter Project Name", Alert());
            AddProject("Case 7");
            AddProject("Bank Fraud");
            Assert.Contains("Total Records : 2", Screen);
            Phone.Type("search", "fraud");
            Assert.Contains("Total Records : 1", Screen);
            Phone.Action(0, "Rename");
            Phone.Answer("Bank Fraud 2026");
            Assert.Contains("Bank Fraud 2026", Screen);
            Phone.Type("search", "");
            Phone.Back();

            ImportAndOpenSheet();
            Phone.Back();
            Phone.Back();
            // The sample file has 10 records; deleting their project must remove them and the
            // sheet row too.
            Assert.Equal(10, Count("select count(*) from CDRTempAll"));
            Phone.Action(0, "Delete");
            Assert.Contains("Are you sure", Alert("Yes"));
            Assert.DoesNotContain("Case 42", Screen);
            Assert.Contains("Total Records : 2", Screen);
            Assert.Equal(0, Count("select count(*) from CDRTempAll"));
            Assert.Equal(0, Count("select count(*) from SheetTable"));
        }

        [Fact]
        public void ImportMapsAliasesAndCallTypesAndSkipsRowsItCannotDate()
        {
            var file = Path.Combine(DataHome, "other-format.csv");
            File.WriteAllLines(file, new[]
            {
                "target no,called party,DATE,dur(s),type,cell id,imei",
                "9810012345,9820054321,05-12-2026 10:00:00,61,MOC,404-10-1101-21001,353325101234567",
                "9810012345,9820054321,05-12-2026 10:00:00,61,MOC,404-10-1101-21001,353325101234567",
                "9810012345,9829011111,06-12-2026 11:30:00,15,VOICEMAIL,404-10-1101-21002,353325101234567",
                "9810012345,9414022222,07-12-2026,20,MTC,404-10-1101-21002,353325101234567"
            });
            ImportAndOpenSheet(file);
            // Of the four rows, the exact duplicate and the one dated without a time are dropped:
            // 4 - 1 - 1 = 2.
            Assert.Equal(2, Count("select count(*) from CDRTempAll"));
            var corrected = Tab("Corrected");
            // The aliased headers land in the standard columns, MOC shows as CALL-Out, and
            // VOICEMAIL shows as OTHER.
            Assert.Contains("9820054321 | Sunita Sharma | Vodafone | Mumbai | 05-12-2026 10:00 | 61 | CALL-Out | 404-10-1101-21001 | Connaught Place", corrected);
            Assert.Contains("06-12-2026 11:30 | 15 | OTHER", corrected);
        }

        [Fact]
        public void ImportedSheetsAreRenamedAndDeletedWithTheirRecords()
        {
            ImportAndOpenSheet();
            Phone.Back();
            Assert.Equal(10, Count("select count(*) from CDRTempAll"));
            // Importing also leaves one TowerData row and one MobileData row for this tower and
            // number.
            Assert.Equal(1, Count("select count(*) from TowerData where CGI = '404-70-2201-31001'"));
            Assert.Equal(1, Count("select count(*) from MobileData where Mobile = '7042055555' and Name = 'Imran Khan'"));
            Phone.Action(0, "Rename");
            Phone.Answer("Target December");
            Assert.Contains("row 0: Target December", Screen);
            Phone.Type("search", "november");
            // Search matches the new name regardless of case: no sheet holds "november" and one
            // holds "december".
            Assert.Contains("Total Records : 0", Screen);
            Phone.Type("search", "december");
            Assert.Contains("Total Records : 1", Screen);
            Phone.Action(0, "Delete");
            Alert("Yes");
            Assert.DoesNotContain("Target December", Screen);
            Assert.Equal(0, Count("select count(*) from CDRTempAll"));
        }

        [Fact]
        public void EachTabShowsItsTableComputedFromTheSheet()
        {
            ImportAndOpenSheet();
            var summary = Tab("Summary");
            Assert.Contains("TotalRecords | 10", summary);
            Assert.Contains("CALLOut | 3", summary);
            Assert.Contains("INTERNET | 1", summary);
            Assert.Contains("OTHER | 1", summary);
            Assert.Contains("SubscriberDetail | Ramesh Kumar", summary);
            Assert.Contains("9810012345 | Ramesh Kumar | 9829011111 | Mohan Lal Meena | Airtel | Rajasthan | 01-12-2026 18:45 | 300 | CALL-Out | 404-10-1101-21002 | India Gate, Rajpath, New Delhi", Tab("Corrected"));
            // The leading newline pins 10 to the start of a row, so a count such as 110 would not
            // match.
            Assert.Contains("\n10 | 9810012345 | Ramesh Kumar | Delhi,Airtel |", Tab("Max Call"));
            Assert.Contains("5 | 9820054321 | Sunita Sharma | Mumbai,Vodafone", Tab("Max Call"));
            Assert.Contains("Rajasthan | 0 | 2 | 0 | 1 |", Tab("Max Circle Call"));
            // In the Max Duration row checked next, 0:24:05 is 1445 s, the sum of the durations
            // after the two dates: 60 + 465 + 90 + 200 + 600 + 30.
            Assert.Contains("04-12-2026 19:20 | 30 | OTHER", Tab("Daily First Last Call"));
            // INTERNET and OTHER sum their own durations: 600 s and 30 s.
            Assert.Contains("0:24:05 | 9810012345 | Ramesh Kumar | Delhi,Airtel | 01-12-2026 09:15 | 04-12-2026 19:20 | 0:01:00 | 0:07:45 | 0:00:00 | 0:00:00 | 0:01:30 | 0:03:20 | 0:00:00 | 0:00:00 | 0:00:00 | 0:10:00 | 0:00:30", Tab("Max Duration"));
            Assert.Contains("7 | 353325101234567", Tab("Max IMEI"));
            var tracking = Tab("Daily IMEIA Tracking");
            Assert.Contains("353911101234568 | 02-12-2026 12:00:00", tracking);
            Assert.Contains("| 3 | 00:05:35 |", tracking);
            Assert.Contains("4 | 404-10-1101-21001 | Connaught Place, Block A, New Delhi", Tab("Max Location"));
            Assert.Contains("03-12-2026 | 07:30:00 | 7042055555 | Imran Khan | 404-70-2201-31001 | MI Road, Jaipur", Tab("Daily First Last Location"));
            var roaming = Tab("Roaming Calls");
            Assert.Contains("CALL-OUT-ROAMING | 404-70-2201-31001 | MI Road, Jaipur", roaming);
            Assert.Contains("CALL-IN-ROAMING", roaming);
            // The roaming tab holds only roaming call types, not plain CALL-Out.
            Assert.DoesNotContain("CALL-Out |", roaming);
        }

        [Fact]
        public void DataLayerRecordsASheetInTheSchemaItCreates()
        {
            // The data layer opens CDR.DB first, so the tables are its own.
            var data = new DORVILIX.SQLiteDataLayer();
            DORVILIX.UtilClass.projectcode = "1234567";
            var sheet = new DataTable();
            foreach (var column in new[] { "CALLINGA", "CallingAAddress", "CALLEDB", "CalledBAddress", "CalledBMobileOperator", "CalledBOperatorCircle", "CALLDATE", "CALLDURATION", "CALLTYPE", "FIRSTCELLIDA", "FirstcellidaAddress", "LASTCELLIDA", "IMEIA", "IMSIA", "Latitude", "Langitude", "CalledBCircle", "HandsetDetail", "CallingACircle", "CallingAOperatorCircle", "CallingAMobileOperator", "CALLTIME" })
                sheet.Columns.Add(column);
            var row = sheet.NewRow();
            row["CALLINGA"] = "9810012345";
            row["CALLDATE"] = "01/12/2026 09:15:00";
            sheet.Rows.Add(row);
            data.SaveDataTable(sheet, "1234567", "December", "Delhi-Airtel", "", 0);
            Assert.Equal("December", data.SheetList().Rows[0]["SheetName"]);
            // SQLite table names ignore case, so CDRTempall is the CDRTempAll table.
            Assert.Equal(1, Count("select count(*) from CDRTempall"));
        }

        [Fact]
        public void MapPinsEachRunOfCallsAtATower()
        {
            ImportAndOpenSheet();
            Phone.Type("search", "map");
            Phone.Row(0);
            // Pins go one per run of calls at a tower, in call order, so pin numbers shift if the
            // sample file's order changes.
            Assert.Contains("pin 3: 404-70-2201-31001 at 26.9124, 75.7873", Screen);
            Assert.Contains("pin 5: 404-10-1101-21002 at 28.6129, 77.2295", Screen);
            Phone.Pin(0);
            var details = Alert();
            Assert.Contains("Connaught Place, Block A, New Delhi", details);
            Assert.Contains("Total Calls=2", details);
            Assert.Contains("Total Call Duration=180", details);
        }

        [Fact]
        public void FilterSavesTheMatchingRecordsAsANewSheet()
        {
            ImportAndOpenSheet();
            Phone.Type("search", "filter");
            Phone.Row(0);
            Phone.Type("txtCalledBNumber", "9820054321");
            Phone.SetDate("dtfrom", "01-12-2026");
            Phone.SetDate("dtto", "04-12-2026");
            Phone.Pick("txtDurationFrom", "1");
            // A month-first phone writes the date bounds as the stored dates are.
            InCulture("en-US", () => Phone.Tap("Submit"));
            Assert.StartsWith("Filter-", Top.Title);
            var corrected = Tab("Corrected");
            Assert.Contains("01-12-2026 09:15 | 120 | CALL-Out", corrected);
            Assert.Contains("01-12-2026 10:30 | 60 | CALL-IN", corrected);
            Assert.Contains("03-12-2026 21:10 | 90 | CALL-IN-ROAMING", corrected);
            // Splitting on the A-side prefix gives one more piece than there are matching rows: 4
            // pieces for 3 records.
            Assert.Equal(3, corrected.Split("9810012345 | Ramesh Kumar |").Length - 1);
            Phone.Back();
            Phone.Back();
            Assert.IsType<SheetTablePage>(Top);
            // The new sheet may be listed before or after the imported one; its name is Filter-,
            // four digits, then the source file name.
            Assert.Matches(@"row [01]: Filter-\d{4}_cdr-9810012345.csv", Screen);
        }

        [Fact]
        public void FilterByTowersAndSidesDropsJunkNumbers()
        {
            ImportAndOpenSheet();
            Phone.Type("search", "filter");
            Phone.Row(0);
            Phone.Type("txttowerid", "404-10-1101-21001,404-70-2201-31001");
            Phone.SetDate("dtfrom", "01-12-2026");
            Phone.SetDate("dtto", "05-12-2026");
            Phone.Check("chkjunk", true);
            Phone.Tap("Submit");
            var corrected = Tab("Corrected");
            Assert.Equal(5, corrected.Split("9810012345 | Ramesh Kumar |").Length - 1);
            // Junk drops the INTERNET record, leaving five.
            Assert.DoesNotContain("INTERNET", corrected);
            Phone.Back();
            Phone.Type("search", "filter");
            Phone.Row(0);
            Phone.Type("txtCalledBNumber", "9820054321");
            // With chknumb cleared, the B-number filter keeps no record of this sample.
            Phone.Check("chknumb", false);
            Phone.SetDate("dtfrom", "01-12-2026");
            Phone.SetDate("dtto", "05-12-2026");
            Phone.Tap("Submit");
            Assert.Equal(0, Tab("Corrected").Split("9810012345 | Ramesh Kumar |").Length - 1);
        }

        [Fact]
        public void FilterFindsLookedUpAddressesAndJunkAndTrackingKeepsTheLastHandset()
        {
            ImportAndOpenSheet(Path.Combine(System.AppContext.BaseDirectory, "data", "cdr-handset-change.csv"));
            var tracking = Tab("Daily IMEIA Tracking");
            // Hours have no leading zero here, unlike the dd-MM-yyyy dates.
            Assert.Contains("353325101234567 | 10-12-2026 9:00:00", tracking);
            Assert.Contains("| 2 | 00:01:30 |  | 404-10-1101-21002 | India Gate, Rajpath, New Delhi | 404-10-1101-21001 | Connaught Place, Block A, New Delhi", tracking);
            Assert.Contains("353911101234568 | 10-12-2026 11:00:00", tracking);
            Assert.Contains("| 1 | 00:00:20 |  | 404-10-1101-21002 | India Gate, Rajpath, New Delhi | 404-10-1101-21002 |", tracking);
            // The tracking tab formats dates by the phone's culture, so under en-US, 10 December
            // reads 12/10/2026.
            InCulture("en-US", () => tracking = Tab("Daily IMEIA Tracking"));
            Assert.Contains("353325101234567 | 12/10/2026", tracking);

            // "ra" is in the A number's name and in the India Gate tower's address only.
            Phone.Type("search", "filter");
            Phone.Row(0);
            Phone.Type("txtqaddress", "ra");
            Phone.SetDate("dtfrom", "10-12-2026");
            Phone.SetDate("dtto", "11-12-2026");
            Phone.Tap("Submit");
            var corrected = Tab("Corrected");
            // Two India Gate records match "ra"; no Connaught Place record does.
            Assert.Equal(2, corrected.Split("| India Gate, Rajpath, New Delhi |").Length - 1);
            Assert.DoesNotContain("Connaught Place", corrected);

            // The A side alone finds "ra" at the start of its name, "Ramesh Kumar".
            Phone.Type("search", "filter");
            Phone.Row(0);
            Phone.Type("txtqaddress", "ra");
            Phone.Check("chknumb", false);
            Phone.SetDate("dtfrom", "10-12-2026");
            Phone.SetDate("dtto", "11-12-2026");
            Phone.Tap("Submit");
            Assert.Equal(2, Tab("Corrected").Split("| India Gate, Rajpath, New Delhi |").Length - 1);

            // Junk, on the filtered sheet, drops the record with B number 1409876543.
            Phone.Type("search", "filter");
            Phone.Row(0);
            Phone.SetDate("dtfrom", "10-12-2026");
            Phone.SetDate("dtto", "11-12-2026");
            Phone.Check("chkjunk", true);
            Phone.Tap("Submit");
            corrected = Tab("Corrected");
            // Of the records in range, only one is left once junk is on.
            Assert.Equal(1, corrected.Split("9810012345 | Ramesh Kumar |").Length - 1);
            Assert.DoesNotContain("1409876543", corrected);
        }
    }
}
