/*
 * Lists header records from the database in a list view, filters them again on each change of
 * search text, and opens an add page for a new record or one seeded with the tapped record. Each
 * load blocks on the returned task's Result, then sets the list's items and the "Total Records"
 * label. The list view is also kept in a shared static so other code can reach it.
 */
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Masters
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderMaster : ContentPage
    {
        public HeaderMaster()
        {
            InitializeComponent();
            DB_HeaderMaster cs = new DB_HeaderMaster();
            var oListItems = cs.GetHeaderAsync();

            // Reading Result blocks the constructor, on the UI thread, until the query finishes.
            var result = oListItems.Result;

            HeaderListView.ItemsSource = result;

            PublicVariables.HeaderListView = HeaderListView;


            lbltotal.Text = "Total Records : " + result.Count.ToString();
        }
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar searchBar = (SearchBar)sender;


            DB_HeaderMaster cs = new DB_HeaderMaster();

            var items = cs.GetHeaderAsync(searchBar.Text);


            var result = items.Result;

            HeaderListView.ItemsSource = result;

            lbltotal.Text ="Total Records : "+ result.Count.ToString();

        }
        private void myListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var items = e.Item;

            // The as cast passes null if the tapped item is not a Header.
            AddHeader hr = new AddHeader(items as Header);
            
            // Clearing the selection stops the row from staying highlighted after returning.
            HeaderListView.SelectedItem = null;

            // PushAsync is not awaited, so the handler returns before the navigation completes.
            Navigation.PushAsync(hr);
        }

        private void AddNew_Clicked(object sender, System.EventArgs e)
        {
            AddHeader hr = new AddHeader();

          Navigation.PushAsync(hr);
        }
    }
}
