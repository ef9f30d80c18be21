using System.IO;
using IxdaTro.Pages;
using IxdaTro.Pages.Masters;
using IxdaTro.Pages.Search;
using Microsoft.Data.Sqlite;
using Xunit;

namespace IxdaTro.Tests
{
    public class LookupTests : PhoneTest
    {
        [Fact]
        public void SubMenusSearchAndOpenWebAndAppEntries()
        {
            Open("Information");
            Phone.Type("search", "toll");
            // Typing "toll" filters the menu, so unrelated entries vanish and the toll entry
            // becomes row 0.
            Assert.DoesNotContain("Pin Code Search", Screen);
            Phone.Row(0);
            Assert.Equal("Toll Information", Top.Title);
            // The "[web]" prefix is how the screen text marks a link the entry opens.
            Assert.Contains("[web] https://tis.nhai.gov.in/map1.htm", Screen);
            // The two backs leave the entry and then the sub menu, so the next menu button can be
            // tapped.
            Phone.Back();
            Phone.Back();
            // Each tuple is the menu button, the zero-based row in that sub menu and the expected
            // page type, so reordering a sub menu breaks these rows.
            foreach (var (menu, row, page) in new[] { ("Mobile No.", 0, typeof(TrueCallerSearch)), ("Mobile No.", 1, typeof(MSCSearch)),
                ("Tower", 0, typeof(TowerSearchCellID)), ("Tower", 1, typeof(TowerSearchCGI)), ("Tower", 2, typeof(MCCMNCSearch)) })
            {
                Phone.Tap(menu);
                Phone.Row(row);
                Assert.IsType(page, Top);
                Phone.Back();
                Phone.Back();
            }
            Phone.Tap("IP / Domain");
            Phone.Row(1);
            Assert.Contains("[web] https://who.is/", Screen);
        }

        [Fact]
        public void TrueCallerFindsTheNameOfAKnownNumberAndAlertsOtherwise()
        {
            Open("Mobile Search");
            Phone.Tap("Search TrueCaller");
            Phone.Tap("Search");
            // An empty number is refused before any length check.
            Assert.Contains("Enter Mobile No", Alert());
            Phone.Type("txtmobile", "98100");
            Phone.Tap("Search");
            // Five digits fail the ten-digit rule.
            Assert.Contains("Enter Valid Mobile No - 10 Digit", Alert());
            Phone.Type("txtmobile", "9999999999");
            Phone.Tap("Search");
            // This number is well formed but not stored, so the search reaches the lookup and
            // finds nothing.
            Assert.Contains("Data Not Found..", Alert());
            Phone.Type("txtmobile", "9810012345");
            Phone.Tap("Search");
            Assert.Contains("Name | Ramesh Kumar", Screen);
        }

        [Fact]
        public void MobileDataSearchReadsTheFolderSetInSettings()
        {
            Open("Mobile Search");
            Phone.Tap("Search Subscriber");
            Phone.Type("txtmobile", "9810012345");
            Phone.Tap("Search");
            // Subscriber search depends on the data path from Settings, so without it the search
            // only alerts.
            Assert.Contains("Plsease Set Mobile Data Path Setting..", Alert());
            Phone.Back();
            Phone.Back();

            var folder = Directory.CreateDirectory(Path.Combine(DataHome, "mobiledata")).FullName;
            using (var db = new SqliteConnection("Data Source=" + Path.Combine(folder, "subscribers.db")))
            {
                db.Open();
                var cmd = db.CreateCommand();
                // The columns are untyped, and their names must match the fields the result page
                // lists, such as Address and PhotoAddressProffValue.
                cmd.CommandText = "CREATE TABLE MobileData (Mobile, Name, CareofName, Address, DAC, City, operator, AlternateNo, IDAddressProff, IDAddressProffValue, PhotoAddressProff, PhotoAddressProffValue);" +
                    "INSERT INTO MobileData VALUES ('9810012345','Ramesh Kumar','Shyam Lal','12 Janpath','D1','New Delhi','Airtel','9810000000','Aadhaar','XXXX1234','Voter ID','DL0112345');";
                cmd.ExecuteNonQuery();
            }
            // Microsoft.Data.Sqlite pools connections, so this keeps a pooled connection from
            // holding the file open while the app lists and reads it.
            SqliteConnection.ClearAllPools();
            Phone.Tap("Settings");
            Phone.Tap("Select Path");
            Phone.Answer(Path.Combine(folder, "subscribers.db"));
            // The count is the number of files in the picked file's folder, here only
            // subscribers.db.
            Assert.Contains("Total Records : 1", Screen);
            Phone.Back();
            Phone.Tap("Mobile Search");
            Phone.Tap("Search Subscriber");
            Phone.Type("txtmobile", "9810012345");
            Phone.Tap("Search");
            Assert.Contains("Address | 12 Janpath", Screen);
            Assert.Contains("PhotoAddressProffValue | DL0112345", Screen);
        }

        [Fact]
        public void TowerSearchByCgiAndByCellId()
        {
            Open("Tower");
            Phone.Row(1);
            // The CGI is dash-separated as MCC-MNC-LAC-cell, and its LAC matches the one typed for
            // the cell ID search below.
            Phone.Type("txtcgi", "404-10-1101-21002");
            Phone.Tap("Search");
            Assert.Contains("SiteAddress | India Gate, Rajpath, New Delhi", Screen);
            Phone.Back();
            Phone.Row(0);
            Phone.Type("txtcellid", "21010");
            Phone.Tap("Search");
            // A cell ID alone is not enough, because a circle must be picked.
            Assert.Contains("Select Circle", Alert());
            Phone.Pick("drp_circle", "Delhi-Airtel");
            Phone.Type("txtlac", "1101");
            Phone.Tap("Search");
            // With LAC 1101 the cell is not found, so that record carries another LAC.
            Assert.DoesNotContain("IGI Airport", Screen);
            // An empty LAC drops the LAC filter, and the same cell ID then matches.
            Phone.Type("txtlac", "");
            Phone.Tap("Search");
            Assert.Contains("IGI Airport Terminal 3, New Delhi", Screen);
        }

        [Fact]
        public void MccMncAndMscListsFilterBySearch()
        {
            Open("Tower");
            Phone.Row(2);
            // These counts rest on the seeded master rows, so 31 MCC/MNC rows become 11 after
            // filtering.
            Assert.Contains("Total Records : 31", Screen);
            Phone.Type("search", "jio");
            Assert.Contains("Total Records : 11", Screen);
            Assert.DoesNotContain("Airtel", Screen);
            Phone.Back();
            Phone.Back();
            Phone.Tap("Mobile No.");
            Phone.Row(1);
            Assert.Contains("Total Records : 24", Screen);
            Phone.Type("search", "981");
            Assert.Contains("Total Records : 3", Screen);
            // The two spaces between circle and operator are part of the expected row text.
            Assert.Contains("98140 | Punjab  Airtel", Screen);
        }

        [Fact]
        public void ImeiToolsValidateFindDigitGenerateLookUpAndShare()
        {
            Open("IMEI Tools");
            Phone.Type("txtemie", "4901542032375");
            Phone.Tap("Validate IMEI");
            // Thirteen digits are refused both as a full IMEI (15) and as a prefix (14).
            Assert.Contains("Enter 15 Digit IMEI", Alert());
            Phone.Tap("IMEI Last Digit Finder");
            Assert.Contains("Enter First 14 IMEI Digit", Alert());
            Phone.Type("txtemie", "49015420323751");
            Phone.Tap("IMEI Last Digit Finder");
            // Luhn over the 14 digits gives 52, and (10 - 2) mod 10 = 8.
            Assert.Contains("Full IMEI :490154203237518", Screen);
            Phone.Tap("Second IMEI Generator");
            // The next serial 49015420323752 gets check digit 6.
            Assert.Contains("490154203237526", Screen);
            // Last three digits 005: the candidates keep fifteen digits, one with a borrow.
            Phone.Type("txtemie", "49015420323700");
            Phone.Tap("Second IMEI Generator");
            // The leading "\n" makes each candidate match a whole line and not the tail of a
            // longer number.
            Assert.Contains("\n490154203237013", Screen);
            // Subtracting one from ...700 borrows to ...699, and its check digit is 9.
            Assert.Contains("\n490154203236999", Screen);
            Phone.Type("txtemie", "490154203237519");
            Phone.Tap("Validate IMEI");
            // A final digit of 9 brings the Luhn sum to 61, which is not a multiple of 10.
            Assert.Contains("is Invalid", Screen);
            Phone.Type("txtemie", "35391110");
            Phone.Tap("Find IMEI Handset Detail");
            // The handset lookup takes an eight-digit prefix.
            Assert.Contains("Model Name: iPhone 12", Screen);
            Phone.Tap("Share");
            Assert.Contains(Phone.Shown, s => s.Contains("[share]") && s.Contains("iPhone 12"));
            Phone.Type("txtemie", "11111111");
            Phone.Tap("Find IMEI Handset Detail");
            Assert.Contains("No Data Found", Alert());
        }

        [Fact]
        public void CitizenSearchFindsVotersAndTheirHousehold()
        {
            Open("Citizen Search");
            Phone.Tap("btnshow");
            Assert.Contains("Select District", Alert());
            // After a failed check the button text is back to "Show".
            Assert.Equal("Show", Phone.Find<Xamarin.Forms.Button>("btnshow").Text);
            Phone.Pick("drpstate", "Rajasthan");
            Phone.Pick("drpdistrict", "Jaipur");
            Phone.Type("txtname", "su");
            Phone.Tap("btnshow");
            // Two letters are below the three-letter minimum.
            Assert.Contains("minimum 3", Alert());
            Phone.Type("txtname", "suresh");
            Phone.Pick("drpdageto", "60");
            Phone.Tap("btnshow");
            Assert.IsType<VoterSearchDisplay>(Top);
            Assert.Contains("Total Records : 2", Screen);
            Phone.Type("search", "meena");
            Assert.Contains("Total Records : 1", Screen);
            // A null search restores the full list.
            Phone.Type("search", null);
            Assert.Contains("Total Records : 2", Screen);
            // With the network off, the family view only alerts and the list stays open, so the
            // same action succeeds once back online.
            Offline(() => { Phone.Action(0, "View Family / Colony"); Assert.Contains("try again", Alert()); });
            Phone.Action(0, "View Family / Colony");
            Assert.IsType<VoterSearchDisplayByPlot>(Top);
            Assert.Contains("Rohit Sharma", Screen);
            Assert.Contains("Total Records : 3", Screen);
            Phone.Type("search", "geeta");
            Assert.Contains("Total Records : 1", Screen);
        }
    }
}
