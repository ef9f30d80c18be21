using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using PhoneHost;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxdaTro.Tests
{
    /// <summary>
    /// Each test starts the app on the stand-in phone with an app-data folder of its own.
    /// </summary>
    public abstract class PhoneTest
    {
        protected readonly string DataHome = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ixdatro-tests", Guid.NewGuid().ToString("N"))).FullName;
        protected readonly Phone Phone;

        protected PhoneTest()
        {
            Phone = Phone.Start(DataHome);
        }

        protected string Screen => Phone.Render();

        protected Page Top => Phone.Top;

        protected static string NewMobile() => "9" + new Random().Next(100000000, 999999999);

        protected string Otp(string mobile) => LookupServer.Server.SentOtps[mobile];

        /// <summary>A six-digit code other than the one the server sent.</summary>
        protected string WrongOtp(string mobile) => Otp(mobile) == "000000" ? "111111" : "000000";

        /// <summary>Answers the alert on the screen and returns what it said.</summary>
        protected string Alert(string answer = "Ok")
        {
            var question = Phone.Question?.Text ?? throw new Xunit.Sdk.XunitException("no alert on the screen:\n" + Screen);
            Phone.Answer(answer);
            return question;
        }

        /// <summary>Registers a new user through the Registration page and lands on the home page.</summary>
        protected string Register()
        {
            var mobile = NewMobile();
            Phone.Tap("Register Now");
            Phone.Type("txtUserName", "Ramesh Kumar");
            Phone.Type("txtDepartment", "Cyber Cell");
            Phone.Type("txtMobile", mobile);
            Phone.Type("txtEmail", "ramesh@police.example");
            Phone.Type("txtcity", "Delhi");
            Phone.Pick("drpstate", "Delhi");
            Phone.Tap("Submit");
            Assert.Contains("OTP sent", Alert());
            Phone.Type("txtotp", Otp(mobile));
            Phone.Tap("Validate OTP");
            Assert.IsType<IxdaTro.Pages.Dashboard>(Top);
            return mobile;
        }

        /// <summary>Takes the steps with the network down: the lookup service's port refuses them.</summary>
        protected void Offline(Action steps)
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var refused = new WebProxy("http://" + closed.LocalEndpoint);
            closed.Stop();
            var proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = refused;
            try { steps(); }
            finally { HttpClient.DefaultProxy = proxy; }
        }

        protected void Open(string dashboardButton)
        {
            if (!(Top is IxdaTro.Pages.Dashboard))
                Register();
            Phone.Tap(dashboardButton);
        }
    }
}
