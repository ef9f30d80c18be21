/*
 * Lists the sheets stored for the current project code, filters them by search text, and lets the
 * user open, add, rename or delete one. Every load and every change goes through fillprojects,
 * which reads from the database by blocking on the async query, then resets the list source and
 * the total-count label. Only unfiltered loads hand the list view to
 * PublicVariables.SheetListView. Tapping a sheet stores its id and name in UtilClass before the
 * menu page is pushed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using SQLite;
using Plugin.FilePicker;
using DORVILIX;

namespace IxdaTro.Pages.CDR
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetTablePage : ContentPage
	{
		public SheetTablePage(string projectname)
		{
			InitializeComponent();
			fillprojects("");
			Title = projectname;
		}
		private void fillprojects(string text)
		{
			List<SheetTable> lstsheet = null;
			DB_SheetTable _db = new DB_SheetTable();
			if (text == "")
			{
				// Reading .Result blocks the UI thread until the query finishes.
				lstsheet = _db.GetSheetAsync(PublicVariables.ProjectCode).Result;
				this.SheetListView.ItemsSource = lstsheet;
			}
			else
			{
				lstsheet = _db.GetSheetAsync(text, PublicVariables.ProjectCode).Result;
				this.SheetListView.ItemsSource = lstsheet;
			}
			this.SheetListView.ItemsSource = lstsheet;
			if (text == "")
			{
				// Only the unfiltered view is shared, so a search never replaces the shared
				// reference with a filtered list.
				PublicVariables.SheetListView = this.SheetListView;
			}
			lbltotal.Text = "Total Records : " + lstsheet.Count.ToString();
		}
		void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
		{
			SearchBar text = (SearchBar)sender;
			// A cleared search bar can report null text, which is mapped to empty so the full list
			// comes back.
			fillprojects(text.Text ?? "");
		}
		void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			var CurrentSheet = e.Item as SheetTable;
			SheetMenuPage nextPage = new SheetMenuPage(CurrentSheet.SheetName);
			UtilClass.sheetid = CurrentSheet.SheetID.ToString();
			UtilClass.sheetname = CurrentSheet.SheetName.ToString();
			Navigation.PushAsync(nextPage);
		}

		private async void AddNew_Clicked(object sender, EventArgs e)
		{
			PublicVariables.SheetID = 0;
			await Navigation.PushAsync(new FileImport.ImportCDR());
		}

		private async void btndelete_Clicked(object sender, EventArgs e)
		{
			var mi = sender as MenuItem;
			SheetTable sheet = mi.BindingContext as SheetTable;
			var result = await DisplayAlert("Alert", "Are you sure you want to delete ?", "Yes", "No");
			if (result == true)
			{
				DB_SheetTable _db = new DB_SheetTable();
				// The sheet row is removed first, then its rows in DB_CDRTempAll, matched by sheet
				// id and project code; the list then reloads.
				await _db.DeleteSheetAsync(sheet);

				DB_CDRTempAll _dbtemp = new DB_CDRTempAll();
				_dbtemp.DeleteSheet(sheet.SheetID, sheet.ProjectCode);

				fillprojects("");
			}
		}

		private async void btnrename_Clicked(object sender, EventArgs e)
		{
			var mi = sender as MenuItem;
			SheetTable sheet = mi.BindingContext as SheetTable;
			var result = await DisplayPromptAsync("Enter Sheet Name", "", "OK", "Cancel",
				placeholder: sheet.SheetName, initialValue: sheet.SheetName);
			// Cancel yields null and leaves the sheet untouched, while an empty name confirmed
			// with OK is still saved.
			if (result != null)
			{
				sheet.SheetName = result;
				DB_SheetTable _db = new DB_SheetTable();
				await _db.UpdateSheetAsync(sheet);
				fillprojects("");
			}
		}
	}
}
