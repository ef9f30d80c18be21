/*
 * Lists MSC records on a page, loading all of them with an empty filter on construction and
 * querying again on each search-text change, with a label showing the row count.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;

namespace IxdaTro.Pages.Masters
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MSCSearch : ContentPage
	{
		public MSCSearch()
		{
			InitializeComponent();
			DB_MSCMaster oclsCMasterDB = new DB_MSCMaster();
			List<MSC> vList = oclsCMasterDB.GetMSCAsync("").Result;
            MSCListView.ItemsSource = vList;
            // Stores the list view in shared PublicVariables state.
            PublicVariables.MSCListView = MSCListView;
            lbltotal.Text = "Total Records : " + vList.Count.ToString();
            Title = "MSC Search";

        }
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar search = (SearchBar)sender;
            DB_MSCMaster oclsCMasterDB = new DB_MSCMaster();
            // Each text change runs a new query with the bar's current text and replaces the whole
            // item source.
            List<MSC> vList = oclsCMasterDB.GetMSCAsync(search.Text).Result;
            MSCListView.ItemsSource = vList;
            lbltotal.Text = "Total Records : " + vList.Count.ToString();
        }
    }
}
