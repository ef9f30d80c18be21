/*
 * Lists MCCMNC records: the constructor loads all of them and hands the list view to
 * PublicVariables, and each search text change swaps in a filtered query's results and refreshes
 * the count label.
 */
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Masters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MCCMNCSearch : ContentPage
    {
        public MCCMNCSearch()
        {
            InitializeComponent();
            DB_MCCMNCMaster repo = new DB_MCCMNCMaster();
            // Waits synchronously on the query so the list and count are filled before the
            // constructor returns.
            List<MCCMNC> list = repo.GetMCCMNCAsync().Result;
            MCCMNCListView.ItemsSource = list;
            PublicVariables.MSCListView = MCCMNCListView;
            lbltotal.Text = "Total Records : " + list.Count;
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar searchBar = (SearchBar)sender;
            DB_MCCMNCMaster repo = new DB_MCCMNCMaster();
            // Each text change replaces the whole item source with the results for the current
            // text.
            List<MCCMNC> list = repo.GetOperatorCircleByMCCMNCSearchAsync(searchBar.Text).Result;
            MCCMNCListView.ItemsSource = list;
            lbltotal.Text = "Total Records : " + list.Count;
        }
    }
}
