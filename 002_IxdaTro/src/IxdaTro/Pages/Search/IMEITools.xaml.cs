/*
 * Page of button handlers that all read the same text entry, txtemie, check that it is present and
 * has the length they need, pass it to BL_IMEI helpers, and write the outcome to txtresult. The
 * share handler then sends whatever txtresult holds to the platform share sheet. The handlers
 * share no state except these two controls, so they can run in any order. Handset lookup is the
 * only handler that awaits a BL_IMEI instance call and catches its failures.
 */
using IxdaTro.BL;
using IxdaTro.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Search
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IMEITools : ContentPage
    {
        public IMEITools()
        {
            InitializeComponent();
            // Set after InitializeComponent, so this title replaces any title the XAML sets.
            Title = "IMEI Tools";
        }

        private async void btnvalidateimei_Clicked(object sender, EventArgs e)
        {
            // The null test must come before the Length test, because reading Length on a null
            // Text would throw.
            if (txtemie.Text == null)
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            if (txtemie.Text == "")
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            // Length counts characters, not digits, so any 15-character text reaches the check
            // unchanged.
            if(txtemie.Text.Length  != 15)
            {
                await DisplayAlert("Alert", "Enter 15 Digit IMEI ", "Ok");
                return;
            }
            var isValid = BL_IMEI.PassesTheLuhnCheck(txtemie.Text);
            // Only a valid result raises an alert; an invalid one is written to the label alone.
            if(isValid == true)
            {
                await DisplayAlert("Alert", "IMEI is Valid ", "Ok");
                txtresult.Text =txtemie.Text+ System.Environment.NewLine +" is Valid";
            }
            else
            {
                txtresult.Text = txtemie.Text + System.Environment.NewLine + " is Invalid";
            }

        }

        private async void btnsecondimei_Clicked(object sender, EventArgs e)
        {
            if (txtemie.Text == null)
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            if (txtemie.Text == "")
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            // Expects the first 14 digits; the check digit is computed and appended before the two
            // conversions below.
            if (txtemie.Text.Length != 14)
            {
                await DisplayAlert("Alert", "Enter 14 Digit IMEI ", "Ok");
                return;
            }
            // With input "12345678901234" and computed digit d, both BL_IMEI conversions receive
            // "12345678901234d", and their results are separated by a blank line.
            txtresult.Text = BL_IMEI.Secondimei(txtemie.Text + BL_IMEI.LuhnCalculateLastDigit(txtemie.Text).ToString())+System.Environment.NewLine+ System.Environment.NewLine + BL_IMEI.Secondimeisamsung(txtemie.Text + BL_IMEI.LuhnCalculateLastDigit(txtemie.Text).ToString());
        }

        private async void btnimeicheck_Clicked_1(object sender, EventArgs e)
        {
            if (txtemie.Text == null)
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            if (txtemie.Text == "")
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            if (txtemie.Text.Length != 14)
            {
                await DisplayAlert("Alert", "Enter First 14 IMEI Digit", "Ok");
                return;
            }
            // The check digit is computed twice from the same text, once for display and once to
            // build the full 15-character IMEI.
            var lastDigitResult = "Last Digit : "+BL_IMEI.LuhnCalculateLastDigit(txtemie.Text).ToString()+ System.Environment.NewLine+"Full IMEI :"+ txtemie.Text + BL_IMEI.LuhnCalculateLastDigit(txtemie.Text).ToString();
            txtresult.Text = lastDigitResult;
        }

        private async void btnshare_Clicked(object sender, EventArgs e)
        {
            // If no handler has filled txtresult yet, its current, possibly empty, text is shared.
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = txtresult.Text,
                Title = "OBSARIO Mini"
            });
        }

        private async void btnhansetdetail_Clicked(object sender, EventArgs e)
        {
            if (txtemie.Text == null)
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            if (txtemie.Text == "")
            {
                await DisplayAlert("Alert", "Enter Vaid IMEI", "Ok");
                return;
            }
            // At least 6 characters are required, but the whole text, of any longer length, is
            // passed to the search.
            if (txtemie.Text.Length < 6)
            {
                await DisplayAlert("Alert", "Enter Minimum IMEI First 6 Digit", "Ok");
                return;
            }
            var bdata = new BL_IMEI();
            try
            {
                List<IMEIHandset> li = await bdata.IMEIHandsetSearch(txtemie.Text);
                // If the search returns null, reading Count throws and the catch below shows the
                // error alert.
                if (li.Count == 0)
                {
                    await DisplayAlert("Alert", "No Data Found..", "Ok");
                    return;
                }
                // The Count check above ensures there is a first element, so only the first match
                // is shown and later matches are ignored.
                txtresult.Text = "Brand Name : " + li.FirstOrDefault().BrandName + System.Environment.NewLine + "Company Name : " + li.FirstOrDefault().CompanyName + System.Environment.NewLine + "Model Name: " + li.FirstOrDefault().ModelName + System.Environment.NewLine;
            }
            catch
            {
                // Any exception from the search or from building the text is reported as missing
                // data.
                await DisplayAlert("Alert", "Error: No Data Found..", "Ok");
            }
         }
    }
}
