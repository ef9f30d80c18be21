using IxdaTro.Pages;
using PhoneHost;
using Xamarin.Essentials;
using XF_Login.Pages;
using Xunit;

namespace IxdaTro.Tests
{
    public class SignInTests : PhoneTest
    {
        [Fact]
        public void RegisterChecksEachFieldThenSavesTheUserAndOpensHome()
        {
            Phone.Tap("Register Now");
            Phone.Type("txtUserName", "Al");
            Phone.Tap("Submit");
            Assert.Contains("Enter at least 3 characters.", Alert());
            Phone.Type("txtUserName", "Ramesh Kumar");
            Phone.Type("txtMobile", "98100");
            Phone.Tap("Submit");
            Assert.Contains("Mobile number is not valid !", Alert());
            // A fresh number each run keeps registration from hitting an existing user.
            var mobile = NewMobile();
            Phone.Type("txtMobile", mobile);
            Phone.Type("txtEmail", "ramesh@");
            Phone.Tap("Submit");
            Assert.Contains("Email is not valid !", Alert());
            Phone.Type("txtEmail", "ramesh@police.example");
            Phone.Type("txtDepartment", "Cyber Cell");
            Phone.Type("txtcity", "Delhi");
            Phone.Tap("Submit");
            Assert.Contains("Select State", Alert());
            Phone.Pick("drpstate", "Delhi");
            // An offline submit alerts and keeps the form, so the retry below uses the same
            // entries.
            Offline(() => { Phone.Tap("Submit"); Assert.Contains("refused", Alert()); });
            Phone.Tap("Submit");
            Assert.Contains("OTP sent", Alert());
            Offline(() => { Phone.Tap("Validate OTP"); Assert.Contains("refused", Alert()); });
            // The wrong and the right OTP both derive from the mobile number.
            Phone.Type("txtotp", WrongOtp(mobile));
            Phone.Tap("Validate OTP");
            Assert.Contains("Invalid OTP", Alert());
            Phone.Type("txtotp", Otp(mobile));
            Phone.Tap("Validate OTP");
            Assert.IsType<Dashboard>(Top);
            // A successful OTP saves the name and mobile in preferences.
            Assert.Equal("Ramesh Kumar", Preferences.Get("Name", ""));
            Assert.Equal(mobile, Preferences.Get("Mobile", ""));
        }

        [Fact]
        public void SignInWithOtpAfterRefusingBadNumbersAndCodes()
        {
            var mobile = Register();
            Phone.Menu("Logout");

            Phone.Type("txtmobile", "98100");
            Phone.Tap("Submit");
            Assert.Contains("Mobile number is not valid !", Alert());
            Phone.Type("txtmobile", NewMobile());
            Phone.Tap("Submit");
            // A well-formed but unregistered number gets no OTP.
            Assert.Contains("not registered", Alert());

            Phone.Type("txtmobile", mobile);
            Offline(() => { Phone.Tap("Submit"); Assert.Contains("refused", Alert()); });
            Phone.Tap("Submit");
            Assert.Contains("OTP sent", Alert());
            // The OTP goes into the field named "Password".
            Phone.Type("Password", WrongOtp(mobile));
            Offline(() => { Phone.Tap("Login"); Assert.Contains("refused", Alert()); });
            Phone.Tap("Login");
            Assert.Contains("Invalid OTP", Alert());
            Phone.Type("Password", Otp(mobile));
            Phone.Tap("Login");
            Assert.IsType<Dashboard>(Top);
            Assert.Equal(mobile, Preferences.Get("Mobile", ""));
        }

        [Fact]
        public void NextStartOpensHomeForASavedSignInAndClearsARefusedOne()
        {
            Register();
            // A restart with the same data home and saved preferences opens the dashboard
            // directly.
            Phone.Start(DataHome);
            Assert.IsType<Dashboard>(Top);

            // A saved number that is not registered is refused at start, and the saved name is
            // cleared.
            Preferences.Set("Mobile", NewMobile());
            Phone.Start(DataHome);
            Assert.IsType<LoginPage>(Top);
            Assert.False(Preferences.ContainsKey("Name"));
        }

        [Fact]
        public void MenuOpensDashboardAsksBeforeExitAndLogsOut()
        {
            Register();
            Phone.Tap("Header Master");
            Phone.Menu("Dashboard");
            Assert.IsType<Dashboard>(Top);
            Phone.Back();
            // Back on the dashboard asks before exiting, and "No" keeps the dashboard.
            Assert.Contains("Do you want to exit from application?", Alert("No"));
            Assert.IsType<Dashboard>(Top);
            Phone.Menu("Logout");
            Assert.IsType<LoginPage>(Top);
            Assert.False(Preferences.ContainsKey("Name"));
        }

        [Fact]
        public void DashboardOpensEachFeature()
        {
            Register();
            // Four buttons share SubMenuPage, so only the later Tower check tells them apart.
            var pages = new (string button, System.Type page)[]
            {
                ("CDR Analysis", typeof(Pages.CDR.ProjectMasterPage)), ("Information", typeof(SubMenuPage)), ("Mobile No.", typeof(SubMenuPage)),
                ("IP / Domain", typeof(SubMenuPage)), ("Tower", typeof(SubMenuPage)), ("Citizen Search", typeof(Pages.Search.Voter.VoterSearch)),
                ("IMEI Tools", typeof(Pages.Search.IMEITools)), ("Mobile Search", typeof(Pages.Search.MobileSearchAsk)),
                ("Header Master", typeof(Pages.Masters.HeaderMaster)), ("Call Type Master", typeof(Pages.Masters.CallTypeMaster)),
                ("Settings", typeof(Pages.Settings.Settings)), ("Database Backup", typeof(DBBackup))
            };
            foreach (var (button, page) in pages)
            {
                Phone.Tap(button);
                Assert.IsType(page, Top);
                Phone.Back();
            }
            Phone.Tap("Tower");
            Assert.Contains("Tower Search By CGI", Screen);
            // No crash may be recorded during all this navigation.
            Assert.Empty(Phone.Crashes);
        }
    }
}
