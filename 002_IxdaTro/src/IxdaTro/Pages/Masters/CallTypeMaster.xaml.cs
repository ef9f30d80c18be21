/*
 * Shows call types from DB_CallTypeMaster in a list with a record count. The search bar refilters
 * the list, and a tap or the add button opens AddCallType. The constructor and the search handler
 * both replace the list source and refresh the count label. The list view is also stored in
 * PublicVariables.
 */
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace IxdaTro.Pages.Masters
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CallTypeMaster : ContentPage
	{
		public CallTypeMaster()
		{
			InitializeComponent();

			DB_CallTypeMaster db = new DB_CallTypeMaster();
			// Waits synchronously on the query, so the page is only built once the rows are
			// loaded.
			List<CallType> CallTypeMastersForPage = db.GetCallTypeAsync().Result;
			CallTypeListView.ItemsSource = CallTypeMastersForPage;

			PublicVariables.CallTypeListView = CallTypeListView;
			lbltotal.Text = "Total Records : " + CallTypeMastersForPage.Count.ToString();
		}

		void SearchBar_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			var search_bar = (SearchBar)sender;
			DB_CallTypeMaster db = new DB_CallTypeMaster();
			// Each text change runs a new query with the full search text, and the count then
			// reflects only the filtered rows.
			List<CallType> CallTypeMastersForPage = db.GetCallTypeAsync(search_bar.Text).Result;
			CallTypeListView.ItemsSource = CallTypeMastersForPage;

			lbltotal.Text = "Total Records : " + CallTypeMastersForPage.Count.ToString();
		}

		void myListView_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{
			var AddCallTypePage = new AddCallType(e.Item as CallType);
			// Clearing the selection keeps the tapped row from staying highlighted after returning
			// from the edit page.
			CallTypeListView.SelectedItem = null;
			Navigation.PushAsync(AddCallTypePage);

		}

		private void AddNew_Clicked(object sender, System.EventArgs e)
		{
			// No call type is passed, so the form opens blank for a new record.
			Navigation.PushAsync(new AddCallType());
		}
	}
}
