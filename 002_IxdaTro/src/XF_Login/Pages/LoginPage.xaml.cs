/*
 * Drives a two-step one-time-code sign-in and a silent re-login on later launches. OnLogin checks
 * the mobile number and posts it with device details to request a code, then reveals the code
 * field. VerifyOtp_Clicked posts the number and code, saves the returned user fields in
 * Preferences and replaces the app's main page. On later launches the constructor runs validate,
 * which sends the saved Mobile and device identifier back and either opens the main page or wipes
 * Preferences. The Preferences keys are the state these paths share.
 */
using System;
using System.Text;
using IxdaTro.Interface;
using IxdaTro.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using RalreLixApp.Utils;
using Newtonsoft.Json;
using System.Net.Http;
using BasicApp.Models;
using App2;

namespace XF_Login.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {

        /// <summary>
        /// Silent re-login for a returning device: runs only when a "Name" preference exists, which
        /// VerifyOtp_Clicked writes after a successful code check. It is async void, so the
        /// constructor cannot await it and the page shows first, then may be replaced.
        /// </summary>
        public async void validate()
        {
                // Failures in the device lookup, the request or JSON parsing all land in the catch
                // below, which shows the exception message and leaves this page in place.
                try
                {
                    
                    if (Preferences.ContainsKey("Name"))
                    {

                        // The body holds only the device identifier and the saved mobile;
                        // Preferences.Get returns an empty string if Mobile was never stored.
                        UserValidation userValidation = new UserValidation();
                        var deviceId = DependencyService.Get<IDevice>();
                        userValidation.deviceID = deviceId.GetIdentifier();
                        userValidation.mobile = Preferences.Get("Mobile", string.Empty);
                        var j = JsonConvert.SerializeObject(userValidation);
                        
                        HttpClient client = new HttpClient();
                        // The endpoint is chosen by appending "type=verifyapp" to the string
                        // AuthSiteDomain returns; the other two requests differ only in this
                        // suffix.
                        var response = await client.PostAsync(PublicVariables.AuthSiteDomain()+"type=verifyapp", new StringContent(j, Encoding.UTF8, "application/json"));
                        var serverResponse = await response.Content.ReadAsStringAsync();
                        var user = JsonConvert.DeserializeObject<UserMessage>(serverResponse);

                        // This is an exact, case-sensitive string comparison, so any other value,
                        // including "Success", takes the else branch.
                        if(user.response == "success")
                        {
                            if(Device.RuntimePlatform == Device.iOS)
                            {
                                // Stored here and in VerifyOtp_Clicked only on iOS; both paths that
                                // open MasterDetailPage1 set it first.
                                Preferences.Set("mdpath", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                            }
                            // Assigning MainPage discards this login page, so nothing after this
                            // runs against a visible page.
                            Application.Current.MainPage = new MasterDetailPage1();
                        }
                        else
                        {
                            // Clear removes every stored key, not just Name, so the next launch
                            // skips the re-login branch and the user must request a new code.
                            Preferences.Clear();
                        }
                        
                    }
                }
                
                catch (Exception e)
                {
                    await DisplayAlert("Alert", e.Message, "Ok");
                }
        }

        public LoginPage()
        {
            InitializeComponent();
            
            // Connectivity is checked only once here; when offline, no automatic re-login is tried
            // and the user must use the buttons.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                validate();
            }
            else
            {
                // The alert is not awaited because a constructor cannot be async.
                DisplayAlert("Alert"," Connection to internet is not available", "Ok");
                return;
            }
        }

        /// <summary>
        /// This handler is the second sign-in step; the code field it reads is made visible by
        /// OnLogin after a code request succeeds.
        /// </summary>
        private async void VerifyOtp_Clicked(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Alert", " Connection to internet is not available", "Ok");
                return;
            }
            // Null and empty text get the same prompt; text made only of spaces passes both checks
            // and is sent as the code.
            if (Password.Text == null)
            {
                await DisplayAlert("Alert", "Enter OTP", "OK");
                Password.Focus();
                return;
            }
            if (Password.Text == "")
            {
                await DisplayAlert("Alert", "Enter OTP", "OK");
                Password.Focus();
                return;
            }
            UserOTPSubmit userOTP = new UserOTPSubmit();
            var deviceId = DependencyService.Get<IDevice>();
            userOTP.deviceID = deviceId.GetIdentifier();
            // Commas become spaces, for example Manufacturer "Samsung" with Name "Tab A, Kids"
            // gives "Samsung Tab A  Kids".
            userOTP.deviceModel = (DeviceInfo.Manufacturer + " " + DeviceInfo.Name).Replace(",", " ");
            userOTP.deviceOS = DeviceInfo.Platform.ToString();
            // The mobile comes from txtmobile, which OnLogin hid but did not clear.
            userOTP.mobile = txtmobile.Text;
            userOTP.otp = Password.Text;
            var j = JsonConvert.SerializeObject(userOTP);
            try
            {
                HttpClient client = new HttpClient();
                var response = await client.PostAsync(PublicVariables.AuthSiteDomain() + "type=verifyloginotp", new StringContent(j, Encoding.UTF8, "application/json"));
                var serverResponse = await response.Content.ReadAsStringAsync();
                UserDataWithMessage user = JsonConvert.DeserializeObject<UserDataWithMessage>(serverResponse);

                if (user.response == "success")
                {
                    // Only the first userDetails entry is stored. Name is the key validate checks
                    // on launch, and Mobile is the value it sends back.
                    Preferences.Set("Name", user.userDetails[0].Name.ToString());
                    Preferences.Set("Mobile", user.userDetails[0].Mobile.ToString());
                    Preferences.Set("expirydate", user.userDetails[0].expirydate.ToString());
                    Preferences.Set("RegistrationNo", user.userDetails[0].RegistrationNo.ToString());
                    Preferences.Set("State", user.userDetails[0].State.ToString());
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        Preferences.Set("mdpath", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                    }
                    Application.Current.MainPage = new MasterDetailPage1();
                }
                else
                {
                    // A non-success reply shows the server's message and keeps the code field open
                    // for another try.
                    await DisplayAlert("Alert", user.message, "Ok");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// The registration page opens as a modal over this page, and the push is not awaited.
        /// </summary>
        private void RegisterNow(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new Registration());
        }

        private async void OnLogin(object sender, EventArgs e)
        {

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Alert", " Connection to internet is not available", "Ok");
                return;
            }
            // When the number fails the check, the validator's message is shown and the field
            // regains focus before any network call.
            Resultvalidation resultvalidation = Validation.MobielValidation(txtmobile.Text, true);
            if (resultvalidation.flag == false)
            {
                await DisplayAlert("Alert", resultvalidation.message, "OK");
                txtmobile.Focus();
                return;
            }
            UserOTP userOTP = new UserOTP();
            var deviceId = DependencyService.Get<IDevice>();
            userOTP.deviceID = deviceId.GetIdentifier();
            userOTP.deviceModel = (DeviceInfo.Manufacturer + " " + DeviceInfo.Name).Replace(",", " ");
            userOTP.deviceOS = DeviceInfo.Platform.ToString();
            userOTP.mobile = txtmobile.Text;
            var j = JsonConvert.SerializeObject(userOTP);
            try
            {
                HttpClient client = new HttpClient();
                var response = await client.PostAsync(PublicVariables.AuthSiteDomain() + "type=loginwithotp", new StringContent(j, Encoding.UTF8, "application/json"));
                var serverResponse = await response.Content.ReadAsStringAsync();
                UserMessage user = JsonConvert.DeserializeObject<UserMessage>(serverResponse);

                // On success the form switches to the code stage: the code field and its submit
                // button appear, and the request controls are hidden.
                if (user.response == "success")
                {
                    await DisplayAlert("Alert", user.message, "Ok");
                    Password.IsVisible = true;
                    btnsubmitotp.IsVisible = true;
                    // The number field is hidden but keeps its text, which VerifyOtp_Clicked sends as
                    // the mobile.
                    txtmobile.IsVisible = false;
                    btnloginotp.IsVisible = false;
                }
                else
                {
                    await DisplayAlert("Alert", user.message, "Ok");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Each of the four tap handlers opens the platform dialer pre-filled with its own fixed
        /// number; the call is not placed automatically.
        /// </summary>
        void num1_Tapped(System.Object sender, System.EventArgs e)
        {
            PhoneDialer.Open("+915550100001");
        }
        void num2_Tapped(System.Object sender, System.EventArgs e)
        {
            PhoneDialer.Open("+915550100002");
        }
        void num3_Tapped(System.Object sender, System.EventArgs e)
        {
            PhoneDialer.Open("+915550100003");
        }
        void num4_Tapped(System.Object sender, System.EventArgs e)
        {
            PhoneDialer.Open("+915550100004");
        }

        /// <summary>
        /// Shows the same device identifier that all three requests send as deviceID.
        /// </summary>
        private async void btntest_Clicked(object sender, EventArgs e)
        {
            var deviceId = DependencyService.Get<IDevice>();
            await DisplayAlert("Alert", deviceId.GetIdentifier(), "Ok");
        }
    }
}
