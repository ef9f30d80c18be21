/*
 * Provides one page for adding, updating and deleting a call type record. The parameterless
 * constructor opens an empty add form, and the constructor taking a CallType fills the form for
 * editing and shows the delete button. Save and delete both check the picker and the value text,
 * build a CallType whose Id is parsed from the CallTypeid label, and call the database. They then
 * reload the shared call type list and return to the previous page.
 */
using System;
using System.Collections.ObjectModel;
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Masters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCallType : ContentPage
    {
        public ObservableCollection<string> Items { get; set; }
        int unitId;
        DateTime createDate;
        public AddCallType()
        {
            InitializeComponent();
            this.Title = "Add CallType";
            fillCallTypepicker();
        }
        public void fillCallTypepicker()
        {
            //fill dropdown
            DB_CallTypeMaster db = new DB_CallTypeMaster();
            // The picker's choices are the header names returned by the database, not a fixed
            // list.
            var headerNames = db.allCTheadername();
            drp_CallType.ItemsSource = headerNames;

           
        }
        public void fillCallTypemaster()

        {

          
            DB_CallTypeMaster db = new DB_CallTypeMaster();
            // Blocks until the query finishes, then sets the list view kept in PublicVariables, so
            // that list must be assigned before save or delete runs.
            var callTypes = db.GetCallTypeAsync().Result;
            PublicVariables.CallTypeListView.ItemsSource = callTypes;
        }
        //edit and update
        public AddCallType(CallType data)
        {
            InitializeComponent();
            // The picker is filled before SelectedItem is set, because the picker looks up the
            // selected value among its items.
            fillCallTypepicker();

            drp_CallType.SelectedItem = data.CTHeader;
            txtvalue.Text = data.CTValue;
            // The record's Id is kept in this label so that save and delete can send the same Id
            // back to the database.
            CallTypeid.Text = data.Id.ToString();
            
            SaveBtn.Text = "UPDATE";
            this.Title = "Update CallType";
            Delele.IsVisible = true;
        }
       
        private void ExitBtn(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
        //delete btn
        private async void DeleteBtn(object sender, EventArgs e)
        {

            // DisplayAlert returns true only when Delete is pressed, so Cancel leaves the record
            // as it is.
            if (await DisplayAlert("Delete!", "Are you sure?", "Delete", "Cancel"))
            {
                DeleteItem();
            }



        }
        //delete method
        public async void DeleteItem()
        {

            if (drp_CallType.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Select CallType Name", "Ok");
            }
          
            else if (string.IsNullOrEmpty(txtvalue.Text))
            {
                await DisplayAlert("Alert", "Enter Column Name", "Ok");
            }
         
            else
            {
                CallType obj = new CallType();

                obj.CTHeader = drp_CallType.SelectedItem.ToString();
                obj.CTValue = txtvalue.Text;
                // Convert.ToInt32 throws if the label text is not a whole number.
                obj.Id = Convert.ToInt32(CallTypeid.Text);
                DB_CallTypeMaster StateDB = new DB_CallTypeMaster();
                await StateDB.DeleteCallTypeAsync(obj);

                // The list is reloaded before the page closes, so the previous page already shows
                // the deleted row.
                fillCallTypemaster();


                await Navigation.PopAsync();
            }
        }
        //add and update btn
        private async void Button_Clicked(object sender, EventArgs e)
        {

            if (drp_CallType.SelectedItem == null)
            {
                await DisplayAlert("Alert", "Select CallType Name", "Ok");
            }
  
            else if (string.IsNullOrEmpty(txtvalue.Text))
            {
                await DisplayAlert("Alert", "Enter Column Name", "Ok");
            }
            else
            {
                CallType obj = new CallType();

                obj.CTHeader = drp_CallType.SelectedItem.ToString();
                obj.CTValue = txtvalue.Text;
                obj.Id = Convert.ToInt32(CallTypeid.Text);
                DB_CallTypeMaster StateDB = new DB_CallTypeMaster();
                // The same call handles both add and update, depending on the Id stored in the
                // object.
                await StateDB.SaveCallTypeAsync(obj);

                fillCallTypemaster();
 
                await Navigation.PopAsync();
            }
        }

        private void drp_CallType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
