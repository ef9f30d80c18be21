/*
 * Takes a mobile number, checks its input, searches data files under a path stored in preferences,
 * and renders the result as a two-column Title/Value table in the web view. The search only runs
 * when the "mdpath" preference exists. A separate button saves a screenshot of the screen to the
 * cache directory and passes that file to the platform share sheet.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using System.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using DORVILIX;


namespace IxdaTro.Pages.Search
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileDataSearch : ContentPage
    {
        public MobileDataSearch()
        {
            InitializeComponent();
            this.Title = "Mobile Data Search";
        }

        /// <summary>
        /// The screenshot file is created and awaited before it is attached, so the share request
        /// always points at a finished file.
        /// </summary>
        async void btnshare_Clicked(object sender, EventArgs e)
        {
            var request = new ShareFileRequest
            {
                Title = this.Title,
            };
            var file_path = await CaptureScreenshotAsync();
            request.File = new ShareFile(file_path);

            await Share.RequestAsync(request);
        }
        async Task<string> CaptureScreenshotAsync()
        {
            var screenshot = await Screenshot.CaptureAsync();
            using var stream = await screenshot.OpenReadAsync();
            // The name is fixed, so each capture overwrites the previous screenshot in the cache.
            var file = Path.Combine(FileSystem.CacheDirectory, "screenshot.png");
            using (FileStream fs = File.Open(file, FileMode.Create))
            {
                await stream.CopyToAsync(fs);
                // Flushing inside the using block ensures the bytes are on disk before the path is
                // returned and shared.
                await fs.FlushAsync();
               
            }
            return file;
            

        }
        private async void Search_Clicked(object sender, EventArgs e)
        {          

            // Null is tested first because the Length check below would throw on null; it only
            // enforces a minimum, so 11 characters or non-digits still pass.
            if (this.txtmobile.Text == null)
            {
                await DisplayAlert("Alert", "Enter Mobile No", "Ok");
                return;
            }
            if (this.txtmobile.Text == "")
            {
                await DisplayAlert("Alert", "Enter Mobile No", "Ok");
                return;
            }
            if (this.txtmobile.Text.Length < 10)
            {
                await DisplayAlert("Alert", "Enter Valid Mobile No - 10 Digit","Ok");
                return;
            }
            try
            {
                var bl = new IxdaTro.BL.BL_MobileData();

                if (Preferences.ContainsKey("mdpath"))
                {
                    //Read Files
                    var files = IxdaTro.BL.BL_FileDirectory.DirectoryListByPathArray();
                    var responseModel = await bl.MobileDataSearchAllData(this.txtmobile.Text, files, Preferences.Get("mdpath", string.Empty));

                    IxdaTro.Util.ListtoDataTableConverter converter = new IxdaTro.Util.ListtoDataTableConverter();
                    var data_source = converter.ToDataTable(responseModel);
                    DataTable dt = TableFormatDisplay.TableTraspose(data_source);
                    // Indexing columns 0 and 1 throws if the converted table has fewer than two
                    // columns; the catch below turns that into the no-data alert.
                    dt.Columns[0].ColumnName = "Title";
                    dt.Columns[1].ColumnName = "Value";
                    TableFormatDisplay.ShowTableColoured(dt, webview);

                }
                else
                {
                    await DisplayAlert("Alert", "Plsease Set Mobile Data Path Setting..","Ok");
                   
                }
            }
            catch (Exception ex)
            {
                // Any failure in listing, searching, converting or rendering ends here with the
                // same message; the exception details are not shown.
                await DisplayAlert("Alert", "No Data Found..", "Ok");
            }
        }
    }
}
