/*
 * Lets the user look up a mobile number and shows the result as a two-column table in the page's
 * web view. The number is checked for presence and a minimum length, then passed to the
 * business-layer search. The returned list is converted to a DataTable, transposed, and its first
 * two columns are renamed before rendering. The share button captures the screen to a cache file
 * and hands that file to the system share sheet.
 */
using IxdaTro.BL;
using IxdaTro.Util;
using DORVILIX;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Search
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrueCallerSearch : ContentPage
    {
        public TrueCallerSearch()
        {
            InitializeComponent();
            this.Title = "True Caller Search";
        }

        private async void btnshare_Clicked(object sender, EventArgs e)
        {
            // The screenshot is captured and saved before the share request is built, so the
            // request always gets a finished file path.
            await Share.RequestAsync(new ShareFileRequest
            {
                Title = this.Title,
                File = new ShareFile(await CaptureScreenshotAsync())
            });
        }

        async Task<string> CaptureScreenshotAsync()
        {

            var screen = await Screenshot.CaptureAsync();
            using var stream = await screen.OpenReadAsync();
            var file = Path.Combine(FileSystem.CacheDirectory, "screenshot.png");

            // FileMode.Create overwrites any earlier screenshot at the same path. The using block
            // closes the file before its path is returned.
            using (var fs = File.Open(file, FileMode.Create))
            {
                await stream.CopyToAsync(fs);
                await fs.FlushAsync();
            }

            return file;

        }

        private async void Search_Clicked(object sender, EventArgs e)
        {
            BL_TrueCallerData bL = new BL_TrueCallerData();
            if (txtmobile.Text == null)
            {
                await DisplayAlert("Alert", "Enter Mobile No", "Ok");
                return;
            }

            if (txtmobile.Text == "")
            {
                await DisplayAlert("Alert", "Enter Mobile No", "Ok");
                return;
            }

            // A 9-character entry stops here; anything of 10 or more characters goes on to the
            // search.
            if (txtmobile.Text.Length < 10)
            {
                await DisplayAlert("Alert", "Enter Valid Mobile No - 10 Digit", "Ok");
                return;
            }
           
            try
            {
                var list = await bL.TrueCallerSearch(txtmobile.Text);

                // To convert List to Datatable
                ListtoDataTableConverter converter = new ListtoDataTableConverter();
                DataTable dt = DORVILIX.TableFormatDisplay.TableTraspose(converter.ToDataTable(list));
                // Renaming columns 0 and 1 needs at least two columns after the transpose; with
                // fewer, the exception falls to the catch below.
                dt.Columns[0].ColumnName = "Title";
                dt.Columns[1].ColumnName = "Value";
                DORVILIX.TableFormatDisplay.ShowTableColoured(dt, webview);
            }
            catch
            {
                // Any failure in the search, conversion or rendering shows this same message.
                await DisplayAlert("Alert", "Data Not Found..", "Ok");
            }
        }
    }
}
