using System.IO;
using IxdaTro.Pages.Masters;
using IxdaTro.Pages.Settings;
using Xamarin.Essentials;
using Application = Xamarin.Forms.Application;
using Xunit;

namespace IxdaTro.Tests
{
    public class MasterTests : PhoneTest
    {
        [Fact]
        public void HeaderMasterAddsEditsAndDeletesAHeader()
        {
            Open("Header Master");
            // The 34 rows are the seeded headers, so a new header lands at row 34.
            Assert.Contains("Total Records : 34", Screen);
            Phone.Type("search", "imei");
            Assert.Contains("Total Records : 2", Screen);
            Phone.Tap("Add New");
            Phone.Tap("Save");
            Assert.Contains("Select Header Name", Alert());
            Phone.Pick("drp_header", "IMEIA");
            Phone.Tap("Save");
            Assert.Contains("Enter Column Name", Alert());
            Phone.Type("txtvalue", "Handset IMEI");
            Phone.Tap("Save");
            Assert.IsType<HeaderMaster>(Top);
            Assert.Contains("row 34: IMEIA | Handset IMEI", Screen);
            Phone.Tap("Add New");
            Phone.Pick("drp_header", "IMEIA");
            Phone.Type("txtvalue", "Handset IMEI");
            Phone.Tap("Save");
            // Saving the same header and name again adds no row.
            Assert.DoesNotContain("row 35:", Screen);
            Phone.Row(34);
            Phone.Type("txtvalue", "Device IMEI");
            Phone.Tap("UPDATE");
            Assert.Contains("row 34: IMEIA | Device IMEI", Screen);
            Phone.Row(34);
            Phone.Tap("Delete");
            // Alert answers the confirmation with "Delete" and returns its message.
            Assert.Contains("Are you sure?", Alert("Delete"));
            Assert.IsType<HeaderMaster>(Top);
            Assert.DoesNotContain("Device IMEI", Screen);
        }

        [Fact]
        public void CallTypeMasterAddsEditsAndDeletesACallType()
        {
            Open("Call Type Master");
            Phone.Type("search", "roam");
            // Twelve seeded call types match "roam".
            Assert.Contains("Total Records : 12", Screen);
            Phone.Tap("Add New");
            Phone.Pick("drp_CallType", "INTERNET");
            Phone.Tap("Save");
            Assert.Contains("Enter Column Name", Alert());
            Phone.Type("txtvalue", "VOLTE DATA");
            Phone.Tap("Save");
            Assert.Contains("INTERNET | VOLTE DATA", Screen);
            // Filtering first makes the new row row 0.
            Phone.Type("search", "volte");
            Phone.Row(0);
            Phone.Type("txtvalue", "5G DATA");
            Phone.Tap("UPDATE");
            Assert.Contains("INTERNET | 5G DATA", Screen);
            Phone.Type("search", "5g");
            Phone.Row(0);
            Phone.Tap("Delete");
            Alert("Delete");
            Assert.DoesNotContain("5G DATA", Screen);
        }

        [Fact]
        public void SettingsListsTheFolderOfThePickedFileAndDeletesAFile()
        {
            var folder = Directory.CreateDirectory(Path.Combine(DataHome, "mobiledata")).FullName;
            File.WriteAllText(Path.Combine(folder, "a.db"), "");
            File.WriteAllText(Path.Combine(folder, "b.db"), "");
            Open("Settings");
            Phone.Tap("Select Path");
            Phone.Answer(Path.Combine(folder, "a.db"));
            // Only the folder of the picked file is stored, with a trailing "/", and the file name
            // is dropped.
            Assert.Equal(folder + "/", Preferences.Get("mdpath", ""));
            // Both files in the folder are listed.
            Assert.Contains("Total Records : 2", Screen);
            Phone.Action(1, "Delete");
            Assert.Contains("Are you sure you want to delete ?", Alert("Yes"));
            Assert.Contains("File Delete Sucessfully", Alert());
            Assert.Contains("Total Records : 1", Screen);
            // The file is removed from disk as well as from the list.
            Assert.Single(Directory.GetFiles(folder));
        }

        [Fact]
        public void IosPathSettingsMovesThePickedFileIntoAppData()
        {
            var appData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            // The path preference points at app data, so the picked file is moved there.
            Preferences.Set("mdpath", appData);
            var picked = Path.Combine(DataHome, "picked");
            Directory.CreateDirectory(picked);
            File.WriteAllText(Path.Combine(picked, "subscribers.db"), "data");
            // The iOS path page is not on the dashboard, so it is pushed modally.
            Phone.Run(() => Application.Current.MainPage.Navigation.PushModalAsync(new IosPathSettings()));
            Phone.Tap("Select File");
            Phone.Answer(Path.Combine(picked, "subscribers.db"));
            // The file is moved, not copied, so the source is gone and the content arrives intact.
            Assert.False(File.Exists(Path.Combine(picked, "subscribers.db")));
            Assert.Equal("data", File.ReadAllText(Path.Combine(appData, "subscribers.db")));
            Assert.Contains("subscribers.db", Screen);
        }

        [Fact]
        public void MastersStoreNewMscAndMccMncRecords()
        {
            var msc = new IxdaTro.DB.DB_MSCMaster();
            msc.SaveMSCAsync(new IxdaTro.Model.MSC { MSCCode = "99999", Circle = "Goa", Operator = "Airtel" }).Wait();
            // Exactly one record must come back for the new code.
            Assert.Equal("Goa", Assert.Single(msc.GetMSCAsync("99999").Result).Circle);
            var mccmnc = new IxdaTro.DB.DB_MCCMNCMaster();
            mccmnc.SaveMCCMNCAsync(new IxdaTro.Model.MCCMNC { MCC = "405", MNC = "999", Circle = "Goa", Operator = "Airtel" }).Wait();
            // The count is 1 for the new MCC/MNC pair.
            Assert.Equal(1, mccmnc.MCCMNCCntExist("405", "999"));
        }

        [Fact]
        public void StoredNamesKeepANumbersLeadingZero()
        {
            var names = new IxdaTro.DB.DB_MobileData();
            names.SaveAllMobileDataBytrueCallerAsync(new System.Collections.Generic.List<IxdaTro.Model.TrueCaller> { new IxdaTro.Model.TrueCaller { Mobile = "09820054321", Name = "Sunita Sharma" } }).Wait();
            // The lookup uses the number with its leading zero, so a stored number that lost the
            // zero would not match.
            Assert.Equal("Sunita Sharma", Assert.Single(names.GetMobileDataByMobileAsync("09820054321").Result).Name);
        }

        [Fact]
        public void DatabaseBackupSharesTheDatabaseFile()
        {
            Open("Database Backup");
            Phone.Tap("Backup Database");
            // The shared file is CDR.DB under the test's data home.
            Assert.Contains(Phone.Shown, s => s.StartsWith("[share]") && s.EndsWith(Path.Combine(DataHome, "CDR.DB")));
        }
    }
}
