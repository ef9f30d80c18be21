/*
 * Lists projects from DB_ProjectMaster in ProjectListView, filters them by search text, and lets
 * the user open, add, rename or delete a project. Every change reloads the unfiltered list through
 * fillprojects(""), which also refreshes the total label. Opening or creating a project writes its
 * code into both PublicVariables.ProjectCode and UtilClass.projectcode. Deleting removes the
 * project row, then calls DB_CDRTempAll.DeleteProject with that project's code.
 */
using IxdaTro.DB;
using IxdaTro.Interface;
using IxdaTro.Model;
using IxdaTro.Util;
using DORVILIX;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace IxdaTro.Pages.CDR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectMasterPage : ContentPage
    {

        public ProjectMasterPage()
        {
            InitializeComponent();


            Title = "ALL CDR Projects";

            // The full list is loaded synchronously before the page is first shown.
            fillprojects("");

            DB_MobileData db_mobile = new DB_MobileData();
        }

        private void fillprojects(string text)
        {
            List<Project> list = null;
            DB_ProjectMaster dBase1 = new DB_ProjectMaster();
            if (text == "")
            {
                // Result blocks until the query finishes; the Count on the label below needs a
                // non-null list.
                list = dBase1.GetProjectAsync().Result;
                ProjectListView.ItemsSource = list;
            }
            else
            {
                list = dBase1.GetProjectAsync(text).Result;
                ProjectListView.ItemsSource = list;
            }

            ProjectListView.ItemsSource = list; 
            
            // The list view is stored in PublicVariables only on unfiltered loads, not while a
            // search is active.
            if (text == "")
            {
                PublicVariables.ProjectListView = this.ProjectListView;
            }
            this.lbltotal.Text = "Total Records : " + list.Count.ToString();
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = (SearchBar)sender;

            // Each keystroke runs a new query; clearing the box passes "" and restores the full
            // list.
            var text = txt.Text;

            fillprojects(text);
        }




        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            Project p = e.Item as Project;
            // Both shared holders get the tapped project's code before SheetTablePage opens.
            PublicVariables.ProjectCode = p.ProjectCode;
            UtilClass.projectcode = p.ProjectCode.ToString();
            var page = new SheetTablePage(p.ProjectName);
           
            Navigation.PushAsync(page);
        }

        async Task addnewAsync()
        {
            string txt = await DisplayPromptAsync("Enter Project Name", "", "OK", "Cancel", null, -1, null, "");

            // A null result (Cancel) and an empty name both lead to the alert below.
            if (txt != null && txt != "")
            {
                DB_ProjectMaster dBase = new DB_ProjectMaster();
                Project pm = new Project();
                Random r = new Random();
                // Next returns 100000 to 999998; adding 1000000 makes a seven-digit code, e.g.
                // 345678 becomes 1345678.
                int x = r.Next(100000, 999999);

                x = x + 1000000;

                pm.ProjectCode = x;
                pm.ProjectName = txt;
                await dBase.SaveProjectAsync(pm);

                PublicVariables.ProjectCode = pm.ProjectCode;
                UtilClass.projectcode = pm.ProjectCode.ToString();
                fillprojects("");
            }
            else
            {
                await DisplayAlert("Alert", "Enter Project Name", "Ok");
            }

        }

        private async void AddNew_Clicked(object sender, EventArgs e)
        {
            await addnewAsync();
        }

        private async void btndelete_Clicked(object sender, EventArgs e)
        {
            var mi = sender as MenuItem;
            var sheet = mi.BindingContext as Project;

            var answer = await DisplayAlert("Alert", "Are you sure you want to delete ?", "Yes", "No");
            if (answer)
            {

                DB_ProjectMaster dBase = new DB_ProjectMaster();
                // The project row is deleted first, then the CDR data stored under its code.
                await dBase.DeleteProjectAsync(sheet);
                DB_CDRTempAll dB_CDR = new DB_CDRTempAll();
                dB_CDR.DeleteProject(sheet.ProjectCode);

                fillprojects("");
            }

        }

        private async void btnrename_Clicked(object sender, EventArgs e)
        {
            var mi = sender as MenuItem;
            var project = mi.BindingContext as Project;

            // The current name is passed as both the placeholder and the initial text.
            var result = await DisplayPromptAsync("Enter Project Name", "", "OK", "Cancel", project.ProjectName, -1, null, (project.ProjectName));
            // Only Cancel (null) skips the update; an empty string is saved as the new name.
            if (result != null)
            {
                project.ProjectName = result;
                DB_ProjectMaster dBase = new DB_ProjectMaster();
                await dBase.UpdateProjectAsync(project);

                fillprojects("");
            }
        }
    }
}
