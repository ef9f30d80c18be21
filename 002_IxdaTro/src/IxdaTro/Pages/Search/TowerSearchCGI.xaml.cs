/*
 * Lets the user look up tower records by a CGI ID and share a screenshot of the result. Search
 * checks the text box, fetches matching records through BL_TowerData, turns the list into a table,
 * transposes it and draws it in the web view. Share captures the current screen to a cache file
 * and hands that file to the platform share sheet.
 */
using IxdaTro.BL;
using IxdaTro.Model;
using IxdaTro.Util;
using DORVILIX;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Search
{
    /// <summary>
    /// Tower Search By CGI
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TowerSearchCGI : ContentPage
    {
        //Constructor
        public TowerSearchCGI()
        {
            // Builds the XAML controls, including txtcgi and webview, which the click handlers
            // depend on.
            InitializeComponent();
            Title = "Tower Search";

        }

        //Share Button for Taking Screenshot and Share
        private async void btnshare_Clicked(object sender, EventArgs e)
        {
            // Take a picture
            await Share.RequestAsync(new ShareFileRequest
            {
                Title = Title,
                File = new ShareFile(await CaptureScreenshotAsync())
            });

        }

        //Take Screenshot of current WebView
        async Task<string> CaptureScreenshotAsync()
        {
            // Captures the whole visible screen, not only the web view.
            var screenshot = await Screenshot.CaptureAsync();
            using Stream originalStream = await screenshot.OpenReadAsync();

            // The file name is fixed and FileMode.Create truncates, so each capture replaces the
            // previous one.
            var file = Path.Combine(FileSystem.CacheDirectory, "screenshot.png");
            using (var fs = File.Open(file, FileMode.Create))
            {
                await originalStream.CopyToAsync(fs);
                // Flushing before the stream closes means the file is complete when its path is
                // returned for sharing.
                await fs.FlushAsync();
            }

            return file;
        }

        //Searc Tower by given CGI ID
        private async void Search_Clicked(object sender, EventArgs e)
        {
            BL_TowerData bL_TowerData = new BL_TowerData();
            // Null and empty input are rejected here, but whitespace-only text still goes to the
            // search.
            if (txtcgi.Text == null)
            {
                await this.DisplayAlert("Alert", "Enter CGI Tower ID", "Ok");
                return;
            }
            if (txtcgi.Text == "")
            {
                await this.DisplayAlert("Alert", "Enter CGI Tower ID", "Ok");
                return;
            }
            try
            {
                List<TowerData> lsttwr = await bL_TowerData.TowerSearchbyCGI(txtcgi.Text);
                ListtoDataTableConverter converter = new ListtoDataTableConverter();
                var dt = TableFormatDisplay.TableTraspose(converter.ToDataTable(lsttwr));
                // Renaming assumes the transposed table has at least two columns; fewer would
                // throw into the catch below.
                dt.Columns[0].ColumnName = "Title";
                dt.Columns[1].ColumnName = "Value";
                TableFormatDisplay.ShowTableColoured(dt, webview);
            }
            catch
            {
                // Any failure in fetching, converting or rendering shows this same message.
                await this.DisplayAlert("Alert", "Data Not Found..", "Ok");
            }
        }
    }
}
