/*
 * Lets the user choose a working folder by picking any file in it, saves that folder under the
 * "mdpath" preference, lists the files that BL_FileDirectory.DirectoryListByPathTyped returns, and
 * deletes a file from a row's menu. The "mdpath" preference and txtpath are the shared state. Each
 * save or delete is followed by filldirecories to reload the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxdaTro.BL;
using IxdaTro.Interface;
using IxdaTro.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
    {
        public Settings()
        {
            IDevice Aobj = DependencyService.Get<IDevice>();
            // The page is built only when the storage permission was already granted at
            // construction time.
            Boolean PermissionAllStorage = Aobj.PermissionAllStorageCheck();

            if (!PermissionAllStorage)
            {
                // The request is started, but this constructor keeps the earlier result and does
                // not wait for the answer.
                Aobj.StartPermissionAllStorage();
            }

            if (PermissionAllStorage)
            {
                InitializeComponent();
                if (Preferences.ContainsKey("mdpath"))
                {
                    // If filldirecories finds no files, it clears "mdpath", so the next line
                    // writes an empty string into txtpath.
                    filldirecories();
                    txtpath.Text = Preferences.Get("mdpath", string.Empty);
                }
            }
            else
            {
                // Without permission, InitializeComponent never runs and the main page is replaced
                // instead.
                Application.Current.MainPage = new App2.MasterDetailPage1();
            }
        }

        private void filldirecories()
        {
            List<DirectoryFilesModel> DirectoryLists = BL_FileDirectory.DirectoryListByPathTyped();
            // Clearing the saved path means a later visit skips listing until a new folder is
            // chosen.
            if (DirectoryLists.Count == 0)
            {

                Preferences.Set("mdpath", string.Empty);
                txtpath.Text = "";
            }
            HeaderListView.ItemsSource = DirectoryLists;
            // For example, three files show "Total Records : 3".
            lbltotal.Text = "Total Records : " + DirectoryLists.Count.ToString();
        }

        private async void btndelete_Clicked(object sender, EventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            // The menu item's BindingContext is the row's DirectoryFilesModel.
            DirectoryFilesModel DFM = mi.BindingContext as DirectoryFilesModel;
            var answer = await DisplayAlert("Alert", "Are you sure you want to delete ?", "Yes", "No");

            if (answer)
            {
                try
                {
                    // The full path is the row's directory joined with its file name; the list is
                    // reloaded only when the delete succeeds.
                    File.Delete(Path.Combine(DFM.DirectoryName, DFM.FileName));
                    await DisplayAlert("Alert", "File Delete Sucessfully", "Ok");
                    filldirecories();
                    
                }
                catch
                {
                    // Any exception gives this one message, and the list is left as it was.
                    await DisplayAlert("Alert", "Error While Delete..", "Ok");
                }
            }


        }

        async private void btnpathsetting_Clicked(object sender, EventArgs e)
        {
            string finaldirectorypath = "";

            var customFileType =
          new FilePickerFileType(
              new Dictionary<DevicePlatform, IEnumerable<string>>
              {
                   { DevicePlatform.iOS, new[] { "public.database" } },
                   { DevicePlatform.Android, new[] { "application/vnd.sqlite3" } },
                   { DevicePlatform.UWP, new[] { ".DB", ".csv",".xls",".xlsx" } }
              });

            // UWP uses the Xamarin.Essentials picker, and other platforms use Plugin.FilePicker.
            if (Device.RuntimePlatform == Device.UWP)
            {

                var result = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = "Select any file"
                });
                if (result != null)
                {
                    // Only the folder is kept, with "/" added, so "C:\data\x.db" becomes
                    // "C:\data/".
                    finaldirectorypath = System.IO.Path.GetDirectoryName(result.FullPath) + "/";
                }
            }
            else
            {
                var file = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
                if (file != null)
                {
                    finaldirectorypath = Path.GetDirectoryName(file.FilePath) + "/";
                }
            }
            // An empty path means the picker was cancelled, so nothing is saved.
            if (finaldirectorypath != "")
            {
                Preferences.Set("mdpath", finaldirectorypath);
                txtpath.Text = finaldirectorypath;
                filldirecories();
            }
        }
    }
}
