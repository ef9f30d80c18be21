/*
 * Runs a two-step sign-up against an auth endpoint. btnsubmit_Clicked checks the form fields, then
 * posts the device details and mobile number with type=regotp; if the server accepts, it hides the
 * main form and shows the OTP frame. CreateAccount then posts the mobile number and the entered
 * OTP with type=verifyotp. If that succeeds, it posts the full profile with type=SaveRegistration,
 * stores the first returned user's details in Preferences and replaces the app's main page. Both
 * handlers first require internet access and show server or exception messages in alerts.
 */
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using App2;
using BasicApp.Models;
using RalreLixApp.Utils;
using IxdaTro.Util;
using IxdaTro.Interface;
using Xamarin.Essentials;



namespace XF_Login.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Registration : ContentPage
    {
        public Registration()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Goes back by popping this page off the modal stack, so it expects Registration to have
        /// been opened with a modal push.
        /// </summary>
        private void LoginScreen(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Second step, run after the OTP frame is shown. Only a "success" from verifyotp leads on
        /// to the SaveRegistration call.
        /// </summary>
        private async void CreateAccount(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Alert", " Connection to internet is not available", "Ok");
            }
            else
            {
                UserOTPSubmit user = new UserOTPSubmit();
                IDevice d = DependencyService.Get<IxdaTro.Interface.IDevice>();
                user.deviceID = d.GetIdentifier();


                // Builds the model from manufacturer and device name, then turns each comma into a
                // space, so "A, B" becomes "A  B". The save request further down uses
                // DeviceInfo.Model instead.
                user.deviceModel = DeviceInfo.Manufacturer + " " + DeviceInfo.Name;
                user.deviceModel = user.deviceModel.Replace(",", " ");
                user.deviceOS = DeviceInfo.Platform.ToString();
                user.mobile = txtMobile.Text;
                user.otp = txtotp.Text;
                var json = JsonConvert.SerializeObject(user);

                try
                {
                    var client = new HttpClient();
                    // The server action is chosen by adding a type parameter to the base string
                    // from PublicVariables.AuthSiteDomain(). The same client instance is used
                    // again for the save call.
                    var response = await client.PostAsync(PublicVariables.AuthSiteDomain() + "type=verifyotp",
                        new StringContent(json, Encoding.UTF8, "application/json"));
                    var content = await response.Content.ReadAsStringAsync();

                    // Only the response field of the body decides the branch; the HTTP status code
                    // is not checked. The comparison with "success" is exact and case-sensitive.
                    UserMessage obj = JsonConvert.DeserializeObject<UserMessage>(content);
                    if (obj.response == "success")
                    {
                        UserSave user1 = new UserSave();
                        user1.mobile = txtMobile.Text;
                        user1.deviceID = d.GetIdentifier();
                        user1.deviceModel = DeviceInfo.Model;
                        user1.deviceOS = DeviceInfo.Platform.ToString();
                        user1.name = txtUserName.Text;
                        user1.department = txtDepartment.Text;
                        // Designation is always sent as the fixed value "SD"; it is not taken from
                        // any form field.
                        user1.designation = "SD";
                        user1.emailid = txtEmail.Text;
                        user1.city = txtcity.Text;
                        // Uses the picker item's ToString(). btnsubmit_Clicked has already
                        // rejected a null selection before the OTP step.
                        user1.state = drpstate.SelectedItem.ToString();
                        var userdetail = JsonConvert.SerializeObject(user1);
                        var Response2 = await client.PostAsync(PublicVariables.AuthSiteDomain() + "type=SaveRegistration",
                            new StringContent(userdetail, Encoding.UTF8, "application/json"));
                        var content2 = await Response2.Content.ReadAsStringAsync();

                        UserDataWithMessage obj2 = JsonConvert.DeserializeObject<UserDataWithMessage>(content2);
                        if (obj2.response == "success")
                        {
                            // send user device to home page
                            Preferences.Set("Name", obj2.userDetails[0].Name.ToString());
                            // Only the first entry of userDetails is stored. Each value is saved
                            // as a string under its own Preferences key.
                            Preferences.Set("Mobile", obj2.userDetails[0].Mobile.ToString());
                            Preferences.Set("expirydate", obj2.userDetails[0].expirydate.ToString());
                            Preferences.Set("RegistrationNo", obj2.userDetails[0].RegistrationNo.ToString());

                            // Setting a new MainPage replaces the whole navigation stack, so the
                            // registration pages cannot be reached with back navigation.
                            Application.Current.MainPage = new MasterDetailPage1();
                        }
                        else
                        {
                            await DisplayAlert("Alert", obj2.message, "Ok");
                        }


                    }
                    else
                    {
                        await DisplayAlert("Alert", obj.message, "Ok");
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the try block ends here and shows its exception message as
                    // the alert text. This covers a network error, a body that can't be parsed, or
                    // a missing field.
                    await DisplayAlert("Alert", ex.Message, "Ok");
                }
            }
        }
        /// <summary>
        /// First step: checks the fields in a fixed order. At the first failure it shows that
        /// validator's message, focuses the field and stops without sending anything.
        /// </summary>
        async void btnsubmit_Clicked(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Alert", " Connection to internet is not available", "Ok");
            }
            else
            {

                Resultvalidation rv;
                rv = RalreLixApp.Utils.Validation.UserNamevalidation(txtUserName.Text, true);
                if (rv.flag == false)
                {
                    await DisplayAlert("Alert", rv.message, "OK");

                    txtUserName.Focus();
                    return;
                }
                rv = RalreLixApp.Utils.Validation.MobielValidation(txtMobile.Text, true);
                if (rv.flag == false)
                {
                    await DisplayAlert("Alert", rv.message, "OK");

                    txtMobile.Focus();
                    return;
                }
                rv = RalreLixApp.Utils.Validation.Emailvalidation(txtEmail.Text, true);
                if (rv.flag == false)
                {
                    await DisplayAlert("Alert", rv.message, "OK");

                    txtEmail.Focus();
                    return;
                }
                // Department and city are checked with the same validator as the user name.
                rv = RalreLixApp.Utils.Validation.UserNamevalidation(txtDepartment.Text, true);
                if (rv.flag == false)
                {
                    await DisplayAlert("Alert", rv.message, "OK");

                    txtDepartment.Focus();
                    return;
                }
                rv = RalreLixApp.Utils.Validation.UserNamevalidation(txtcity.Text, true);
                if (rv.flag == false)
                {
                    await DisplayAlert("Alert", rv.message, "OK");

                    txtcity.Focus();
                    return;
                }
                // The state picker gets an alert but no focus, unlike the text fields above.
                if (drpstate.SelectedItem == null)
                {
                    await DisplayAlert("Alert", "Select State ", "Ok");
                    return;
                }

                // Sends the same device fields as the verify step but no OTP. Here the model
                // string keeps its commas.
                UserOTP user = new UserOTP();
                IDevice d = DependencyService.Get<IxdaTro.Interface.IDevice>();
                user.deviceID = d.GetIdentifier();
                user.deviceModel = DeviceInfo.Manufacturer + " " + DeviceInfo.Name;
                user.deviceOS = DeviceInfo.Platform.ToString();
                user.mobile = txtMobile.Text;
                var json = JsonConvert.SerializeObject(user);

                try
                {
                    var client = new HttpClient();
                    var response = await client.PostAsync(PublicVariables.AuthSiteDomain() + "type=regotp",
                    new StringContent(json, Encoding.UTF8, "application/json"));
                    var content = await response.Content.ReadAsStringAsync();

                    UserMessage obj = JsonConvert.DeserializeObject<UserMessage>(content);
                    if (obj.response == "success")
                    {
                        await DisplayAlert("Alert", obj.message, "Ok");
                        // Switching which frame is visible is what moves the user on to the OTP
                        // entry that CreateAccount reads.
                        otpframe.IsVisible = true;
                        mainform.IsVisible = false;
                    }
                    else
                    {
                        // When the server rejects the request, its message is shown and the main
                        // form stays visible.
                        await DisplayAlert("Alert", obj.message, "Ok");
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Alert", ex.Message, "Ok");
                }

            }

        }
    }
}
