/*
 * Page for adding, editing or deleting a Model.Header: the user picks a header name from a picker
 * filled by DB_HeaderMaster and enters a column name. The parameterless constructor sets up an add
 * form. The Header constructor preloads the selection, column text and id, relabels the save
 * button and shows the delete control. Save and delete check the same two inputs and build a
 * Header from the controls. They then call the database, reload the shared header list view and
 * pop the page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using IxdaTro.Model;

namespace IxdaTro.Pages.Masters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddHeader : ContentPage
    {
        int unitId;
        DateTime createDate;
        public ObservableCollection<string> Items { get; set; }
        public AddHeader()
        {
            InitializeComponent();
            Title = "Add Header";
            fillHeaderpicker();
        }
        public void fillHeaderpicker()
        {
            DB.DB_HeaderMaster db = new DB.DB_HeaderMaster();
            List<string> list = db.allheadername();
            // The picker's choices are the header names returned by allheadername.
            drp_header.ItemsSource = list;
        }
        public void fillHeadermaster()
        {
                DB.DB_HeaderMaster db = new DB.DB_HeaderMaster();
            // .Result blocks until the async load finishes, so the list is complete before it is
            // assigned.
            List<Model.Header> list = db.GetHeaderAsync().Result;
                // The list view is kept in a shared static, so this page can refresh a view owned
                // by the page beneath it.
                Util.PublicVariables.HeaderListView.ItemsSource = list;
        }
        public AddHeader(Model.Header data)
        {
            InitializeComponent();
            // Fill the picker before setting SelectedItem so the stored name can match an entry in
            // ItemsSource.
            fillHeaderpicker();
            drp_header.SelectedItem = data.HeaderName;
            txtvalue.Text=data.columnName;
            // The record id is carried as text in Headerid, and save and delete parse it back with
            // Convert.ToInt32.
            Headerid.Text = data.Id.ToString();
            SaveBtn.Text = "UPDATE";
            Title = "Update Header";
            Delele.IsVisible = true;
        }
        
        private void ExitBtn(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        private async void DeleteBtn(object sender, EventArgs e)
        {
            // DisplayAlert returns true only when the "Delete" button is tapped.
            bool answer = await DisplayAlert("Delete!", "Are you sure?", "Delete","Cancel");
            if (answer)
            {
                DeleteItem();
            }
        }
        public async void DeleteItem()
        {
            if (drp_header.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Select Header Name", "Ok");
            }
            else if (string.IsNullOrEmpty(txtvalue.Text))
            {
                await DisplayAlert("Alert", "Enter Column Name", "Ok");
            }
            else
            {
                Model.Header data = new Model.Header();
                data.HeaderName = drp_header.SelectedItem.ToString();
                data.columnName = txtvalue.Text;
                data.Id = Convert.ToInt32(Headerid.Text);
                DB.DB_HeaderMaster db = new DB.DB_HeaderMaster();
                await db.DeleteHeaderAsync(data);
                // The shared list is reloaded before popping, so the previous page already shows
                // the deletion.
                fillHeadermaster();
                await Navigation.PopAsync();
            }
            
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (drp_header.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Select Header Name", "Ok");
            }
            else if (string.IsNullOrEmpty(txtvalue.Text))
            {
                await DisplayAlert("Alert", "Enter Column Name", "Ok");
            }
            else
            {
                Model.Header data = new Model.Header();
                data.HeaderName = drp_header.SelectedItem.ToString();
                data.columnName = txtvalue.Text;
                data.Id = Convert.ToInt32(Headerid.Text);
                DB.DB_HeaderMaster db = new DB.DB_HeaderMaster();
                // The Id parsed from Headerid goes to SaveHeaderAsync along with the picked name
                // and the column text.
                await db.SaveHeaderAsync(data);
                fillHeadermaster();
                await Navigation.PopAsync();
            }
        }

        private void drp_header_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }
    }
}
