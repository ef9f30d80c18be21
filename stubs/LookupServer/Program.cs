// Stand-in for the lookup and sign-in web service the app posts to: one endpoint,
// /WebServiceBodyRequest.aspx?type=..., answering each type the app sends in the app's own formats
// (bodies encrypted with IxdaTro.Util.STRTCryptorEngine where the app encrypts them). Lookups search
// its own small data file (lookup-data.json) with what each request asks; sign-in keeps its registered
// users in lookup-users.json under LocalApplicationData (the phone's app-data folder when the stand-in
// phone runs it), so they last from one start to the next, keeps pending OTPs in memory and "sends"
// each OTP by writing it on the console, the stand-in's SMS.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BasicApp.Models;
using IxdaTro.Model;
using IxdaTro.Util;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LookupServer
{
    public class LookupData
    {
        public List<TrueCaller> Names { get; set; }
        public List<TowerData> Towers { get; set; }
        public List<Handset> Handsets { get; set; }
        public List<State> States { get; set; }
        public Dictionary<string, List<District>> Districts { get; set; }
        public List<VoterData> Voters { get; set; }
    }

    /// <summary>A handset model and the TAC, the first eight digits of its IMEIs.</summary>
    public class Handset : IMEIHandset
    {
        public string TAC { get; set; }
    }

    public static class Server
    {
        static readonly LookupData Data = JsonConvert.DeserializeObject<LookupData>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "lookup-data.json")));
        static readonly object UsersLock = new object();
        static readonly ConcurrentDictionary<string, string> PendingOtps = new ConcurrentDictionary<string, string>();
        static readonly ConcurrentDictionary<string, bool> Verified = new ConcurrentDictionary<string, bool>();

        /// <summary>The stand-in's SMS: every OTP sent, by mobile, the newest last.</summary>
        public static readonly ConcurrentDictionary<string, string> SentOtps = new ConcurrentDictionary<string, string>();

        public static void Main(string[] args)
        {
            Start(args.FirstOrDefault() ?? "http://127.0.0.1:5080").WaitForShutdownAsync().Wait();
        }

        /// <summary>Starts the service on the URL (port 0: a free one) and returns it running.</summary>
        public static WebApplication Start(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            app.MapMethods("/WebServiceBodyRequest.aspx", new[] { "GET", "POST" }, Handle);
            app.StartAsync().Wait();
            return app;
        }

        static async Task<string> Handle(HttpRequest request)
        {
            var query = request.Query;
            string body = await new StreamReader(request.Body).ReadToEndAsync();
            switch (query["type"].ToString())
            {
                case "regotp": return RegOtp(Read<UserOTP>(body));
                case "verifyotp": return VerifyOtp(Read<UserOTPSubmit>(body));
                case "SaveRegistration": return SaveRegistration(Read<UserSave>(body));
                case "loginwithotp": return LoginWithOtp(Read<UserOTP>(body));
                case "verifyloginotp": return VerifyLoginOtp(Read<UserOTPSubmit>(body));
                case "verifyapp": return VerifyApp(Read<UserValidation>(body));
                case "TrueSearchsql":
                    var numbers = Ids(body);
                    return Encrypted(Data.Names.Where(n => numbers.Contains(n.Mobile)));
                case "IMEISearch":
                    var imei = STRTCryptorEngine.Decrypt(body).Trim();
                    return Encrypted(Data.Handsets.Where(h => imei.StartsWith(h.TAC) || h.TAC.StartsWith(imei)));
                case "ToweDataBulkSTRT":
                    var cgis = Ids(body).Select(c => c.ToUpperInvariant()).ToList();
                    return Encrypted(Data.Towers.Where(t => cgis.Contains(t.CGI.ToUpperInvariant())));
                case "ToweDatasearch":
                    var search = Read<reqtowersearch>(body);
                    return JsonConvert.SerializeObject(Data.Towers.Where(t => t.MCC + "-" + t.MNC == search.mccmnc
                        && t.CellIDCode == search.cellidcode && (string.IsNullOrEmpty(search.lac) || t.LAC == search.lac)));
                case "statelist": return Encrypted(Data.States);
                case "districtname":
                    return Encrypted(Data.Districts.TryGetValue(query["state"].ToString(), out var districts) ? districts : new List<District>());
                case "VotersearchName": return Encrypted(SearchVoters(Read<VoterJsonModel>(STRTCryptorEngine.Decrypt(body))));
                case "VotersearchFamily":
                    var family = Read<VoterJsonModelFamily>(STRTCryptorEngine.Decrypt(body));
                    return Encrypted(Data.Voters.Where(v => v.citywardid == family.citywardid && v.BoothID == family.boothid && v.Listno == family.ListNo));
                case "VotersearchFamilyPlot":
                    var plot = Read<VoterJsonModelFamilyPlot>(STRTCryptorEngine.Decrypt(body));
                    return Encrypted(Data.Voters.Where(v => v.citywardid == plot.citywardid && v.BoothID == plot.boothid
                        && v.ColonyNo == plot.colonyno && Regex.Replace(v.PlotNo, "[ ,./-]", "") == plot.plotno));
                default: return Message("fail", "Unknown request type");
            }
        }

        /// <summary>The app removes "null" from some bodies before posting, so "lac":, can come.</summary>
        static T Read<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(Regex.Replace(json, @":\s*(?=[,}])", ":null"));
        }

        static List<string> Ids(string encryptedBody)
        {
            return STRTCryptorEngine.Decrypt(encryptedBody).Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
        }

        static string Encrypted(object value)
        {
            return STRTCryptorEngine.Encrypt(JsonConvert.SerializeObject(value));
        }

        static string Message(string response, string message)
        {
            return JsonConvert.SerializeObject(new UserMessage { response = response, message = message });
        }

        static IEnumerable<VoterData> SearchVoters(VoterJsonModel q)
        {
            bool Has(string value, string part) => string.IsNullOrEmpty(part) || (value ?? "").IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
            int from = int.TryParse(q.age1, out var a1) ? a1 : 0, to = int.TryParse(q.age2, out var a2) ? a2 : 200;
            return Data.Voters.Where(v => v.citywardid.StartsWith(q.did + "-") && Has(v.Name, q.vname) && Has(v.CareOfName, q.cname)
                && Has(v.PlotNo, q.plotno) && Has(v.Colony, q.colony) && int.Parse(v.Age) >= from && int.Parse(v.Age) <= to);
        }

        static string UsersFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "lookup-users.json");

        static Dictionary<string, UserDetail> LoadUsers()
        {
            lock (UsersLock)
                return File.Exists(UsersFile)
                    ? JsonConvert.DeserializeObject<Dictionary<string, UserDetail>>(File.ReadAllText(UsersFile))
                    : new Dictionary<string, UserDetail>();
        }

        static void SaveUsers(Dictionary<string, UserDetail> users)
        {
            lock (UsersLock)
                File.WriteAllText(UsersFile, JsonConvert.SerializeObject(users, Formatting.Indented));
        }

        static string SendOtp(string mobile)
        {
            var otp = Random.Shared.Next(0, 1000000).ToString("D6");
            PendingOtps[mobile] = otp;
            SentOtps[mobile] = otp;
            Console.WriteLine("[SMS to " + mobile + "] Your OTP is " + otp);
            return Message("success", "OTP sent to " + mobile);
        }

        static bool OtpMatches(UserOTPSubmit submit)
        {
            return submit.mobile != null && PendingOtps.TryGetValue(submit.mobile, out var otp) && otp == submit.otp
                && PendingOtps.TryRemove(submit.mobile, out _);
        }

        static string RegOtp(UserOTP request)
        {
            if (string.IsNullOrEmpty(request.mobile) || LoadUsers().ContainsKey(request.mobile))
                return Message("fail", "Mobile number is already registered");
            return SendOtp(request.mobile);
        }

        static string VerifyOtp(UserOTPSubmit request)
        {
            if (!OtpMatches(request))
                return Message("fail", "Invalid OTP");
            Verified[request.mobile] = true;
            return Message("success", "OTP verified");
        }

        static string SaveRegistration(UserSave request)
        {
            if (request.mobile == null || !Verified.TryRemove(request.mobile, out _))
                return Message("fail", "Mobile number is not verified");
            lock (UsersLock)
            {
                var users = LoadUsers();
                var user = new UserDetail
                {
                    RegistrationNo = "REG" + (users.Count + 1).ToString("D5"), Name = request.name, Designation = request.designation,
                    Department = request.department, Mobile = request.mobile, UserID = request.mobile, Password = "", Deviceid = request.deviceID,
                    State = request.state, EmailId = request.emailid, City = request.city, regfrom = request.deviceOS ?? "",
                    deviceModel = request.deviceModel, deviceOS = request.deviceOS, expirydate = DateTime.Today.AddYears(1).ToString("dd-MM-yyyy")
                };
                users[request.mobile] = user;
                SaveUsers(users);
                return UserAnswer(user);
            }
        }

        static string UserAnswer(UserDetail user)
        {
            return JsonConvert.SerializeObject(new UserDataWithMessage { response = "success", message = "Welcome " + user.Name, userDetails = new List<UserDetail> { user } });
        }

        static string LoginWithOtp(UserOTP request)
        {
            if (request.mobile == null || !LoadUsers().ContainsKey(request.mobile))
                return Message("fail", "Mobile number is not registered");
            return SendOtp(request.mobile);
        }

        static string VerifyLoginOtp(UserOTPSubmit request)
        {
            lock (UsersLock)
            {
                var users = LoadUsers();
                if (!users.TryGetValue(request.mobile ?? "", out var user))
                    return Message("fail", "Mobile number is not registered");
                if (!OtpMatches(request))
                    return Message("fail", "Invalid OTP");
                user.Deviceid = request.deviceID;
                user.deviceModel = request.deviceModel;
                SaveUsers(users);
                return UserAnswer(user);
            }
        }

        static string VerifyApp(UserValidation request)
        {
            return LoadUsers().TryGetValue(request.mobile ?? "", out var user) && user.Deviceid == request.deviceID
                ? Message("success", "Valid user")
                : Message("fail", "Sign in again");
        }
    }
}
