/*
 * Page whose button passes the app's database file to the platform share sheet, so the user can
 * send or save it elsewhere.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using IxdaTro.DB;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace IxdaTro.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DBBackup : ContentPage
    {
        public DBBackup()
        {
            InitializeComponent();
        }

        private async void btnbackupdb_Clicked(object sender, EventArgs e)
        {
            
            var db = new DB_Database();
            var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            var backupFileName = $"OBSARIO_{DateTime.Now.ToString("dd_MM_yyyy_HH_mm_ss")}.DB";
            ShareFileRequest request = new ShareFileRequest();
            // The share sheet reuses this page's title.
            request.Title = Title;
            // The shared file is whatever is stored at Constants.DatabasePath when the button is
            // pressed.
            request.File = new ShareFile(Constants.DatabasePath);
            await Share.RequestAsync(request);
        }

    }
}
