/*
 * Lets the user pick a file and move it into the app's local data folder, and lists the files
 * returned by a shared directory query, each with a delete action and a total count. When a stored
 * path preference exists, the constructor shows it and fills the list. Picking uses
 * Xamarin.Essentials on UWP and the file-picker plugin on other platforms. After a successful
 * move, the text box shows the local data folder and the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxdaTro.BL;
using IxdaTro.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FilePicker.Abstractions;

namespace IxdaTro.Pages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IosPathSettings : ContentPage
    {
        public IosPathSettings()
        {
            InitializeComponent();
            // The list is loaded only when a stored path exists, so a first run opens with an
            // empty list and no count.
            if (Preferences.ContainsKey("mdpath"))
            {
                txtpath.Text = Preferences.Get("mdpath", string.Empty);
                filldirecories();
            }
        }

        void filldirecories()
        {
            
            // The list and the count label come from one query result, so they always agree after
            // each refresh.
            List<DirectoryFilesModel> result = BL_FileDirectory.DirectoryListByPathTyped();
            HeaderListView.ItemsSource = result;
            lbltotal.Text = "Total Records : " + result.Count.ToString();
        }

        async void btndelete_Clicked(object sender, System.EventArgs e)
        {
            var menuItem = sender as MenuItem;
            // The row's model comes from the menu item's binding context, and the full path is
            // built from its DirectoryName and FileName.
            DirectoryFilesModel obj = menuItem.BindingContext as DirectoryFilesModel;
            if (await DisplayAlert("Alert", "Are you sure you want to delete ?", "Yes", "No"))
            {
                try
                {
                    System.IO.File.Delete(System.IO.Path.Combine(obj.DirectoryName, obj.FileName));
                    await DisplayAlert("Alert", "File Delete Sucessfully", "Ok");
                    // The list is rebuilt only after a successful delete; on failure the removed
                    // row stays until the next refresh.
                    filldirecories();
                }
                catch
                {
                    await DisplayAlert("Alert", "Error While Delete..", "Ok");
                }
            }

        }

        private async void btnpathsetting_Clicked(object sender, EventArgs e)
        {

            string finaldirectorypath = "";
            string finalfilename = "";
            Dictionary<DevicePlatform, IEnumerable<string>> _options = new Dictionary<DevicePlatform, IEnumerable<string>>
                        {
                            { DevicePlatform.iOS, new[] { "public.database" } },
                            { DevicePlatform.Android, new[] { "application/vnd.sqlite3" } },
                            { DevicePlatform.UWP, new[] { ".DB", ".csv", ".xls", ".xlsx" } }
                        };
            var filter = new FilePickerFileType(_options);

            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            try
            {
                // The call also succeeds when the folder already exists, and any failure here is
                // ignored so picking can still go ahead.
                Directory.CreateDirectory(System.IO.Path.Combine(appDataPath, "DB"));
            }
            catch { }


            if (Device.RuntimePlatform == Device.UWP)
            {

                var pickedFile = await Xamarin.Essentials.FilePicker.PickAsync(new Xamarin.Essentials.PickOptions
                {
                    PickerTitle = "Select any file"
                });

                if (pickedFile != null)
                {
                    // The trailing separator is harmless later, because Path.Combine adds none
                    // after it: "/x/y" becomes "/x/y/", and combining it with "a.db" gives
                    // "/x/y/a.db".
                    finaldirectorypath = System.IO.Path.GetDirectoryName(pickedFile.FullPath) + "/";
                    finalfilename = System.IO.Path.GetFileName(pickedFile.FullPath);
                }
            }
            else
            {
                var file = await Plugin.FilePicker.CrossFilePicker.Current.PickFile(null);
                if (file != null)
                {
                    finaldirectorypath = System.IO.Path.GetDirectoryName(file.FilePath) + "/";
                    finalfilename = System.IO.Path.GetFileName(file.FilePath);
                }
            }


            // The path stays empty when either picker is cancelled and returns null, so nothing
            // changes.
            if (finaldirectorypath != "")
            {
                // This picked folder stays on screen if the move fails; it is replaced with the
                // data folder only after a successful move.
                txtpath.Text = finaldirectorypath;

                var finalpath = System.IO.Path.Combine(appDataPath, finalfilename);

                // The picked file is moved: copied over any file of the same name in the local data
                // folder, then deleted at the picked location. A file the app may not read or
                // remove is reported, and a local file it could not replace stays as it was.
                try
                {
                    File.Copy(System.IO.Path.Combine(finaldirectorypath, finalfilename), finalpath, true);
                    File.Delete(System.IO.Path.Combine(finaldirectorypath, finalfilename));
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Alert", ex.Message, "Ok");
                    return;
                }

                txtpath.Text = appDataPath;

                filldirecories();
            }

        }
    }
}
