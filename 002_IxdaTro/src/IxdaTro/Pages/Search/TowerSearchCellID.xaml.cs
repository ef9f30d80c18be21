/*
 * Looks up towers by cell ID and LAC within an operator circle picked from a list loaded when the
 * page is built, and shows the results as a table in a web view. The picker's selection handler
 * stores the chosen circle in a field, and the search handler reads its MCCMNC value from that
 * field. A share button saves a screenshot to a cached PNG and passes it to the platform share
 * sheet.
 */
using IxdaTro.BL;
using IxdaTro.DB;
using IxdaTro.Model;
using IxdaTro.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Search
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TowerSearchCellID : ContentPage
	{

		/// <summary>
		/// Set only by the selection handler, so it stays null until the picker first gets a
		/// non-negative index.
		/// </summary>
		MCCMNCFull selectedCircle;

		public TowerSearchCellID()
		{
			InitializeComponent();

			Title = "Tower Search";
			DB_MCCMNCMaster cls = new DB_MCCMNCMaster();
			List<MCCMNCFull> htmccmnc = cls.GetMCCMNCFull();
			drp_circle.ItemsSource = htmccmnc;
			drp_circle.ItemDisplayBinding = new Binding("OperatorCircle");
		}
		private async void btnshare_Clicked(object sender, EventArgs e)
		{
			var request = new ShareFileRequest
			{
				Title = Title
			};
			request.File = new ShareFile(await CaptureScreenshotAsync());
			await Share.RequestAsync(request);
		}
		async Task<string> CaptureScreenshotAsync()
		{
			var photo = await Screenshot.CaptureAsync();

			using var stream = await photo.OpenReadAsync();

			// The file name is fixed, so each share overwrites the earlier screenshot in the cache
			// directory.
			string file = Path.Combine(FileSystem.CacheDirectory, "screenshot.png");

			using (FileStream fs = File.Open(file, FileMode.Create))
			{
				await stream.CopyToAsync(fs);
				await fs.FlushAsync();
			}
			return file;
		}
		private async void Search_Clicked(object sender, EventArgs e)
		{
			BL_TowerData cls = new BL_TowerData();

			// Only null is rejected here, so an empty entry still goes to the search, and the LAC
			// field is sent without any check.
			if (txtcellid.Text == null)
			{
				await DisplayAlert("Alert", "Enter CGI Tower ID", "Ok");
				return;
			}

			// This check also makes sure the selection handler has already set selectedCircle
			// before it is read below.
			if (drp_circle.SelectedItem == null)
			{
				await DisplayAlert("Alert", "Select Circle", "Ok");
				return;
			}

			try
			{
				reqtowersearch obj = new reqtowersearch
				{
					cellidcode = txtcellid.Text,
					lac = txtlac.Text,
					mccmnc = selectedCircle.MCCMNC
				};
				List<TowerData> towers = await cls.TowerSearchByCellID(obj);

				ListtoDataTableConverter converter = new ListtoDataTableConverter();

				System.Data.DataTable dt = converter.ToDataTable(towers);

				DORVILIX.TableFormatDisplay.ShowTableMobile(dt, webview);

				// The search panel is hidden only when rows come back, so it stays visible for
				// another try when none are found.
				if (dt.Rows.Count > 0)
				{
					paneltop.IsVisible = false;
				}
			}
			catch
			{
				// Any exception from the search, the conversion or the display ends up as this
				// same message.
				await DisplayAlert("Alert", "Data Not Found..", "Ok");
			}
		}
		private void drp_circle_SelectedIndexChanged(object sender, EventArgs e)
		{
			var picker = (Picker)sender;
			int selectedIndex = picker.SelectedIndex;

			// An index of -1 means nothing is selected, and in that case the circle chosen before
			// is kept.
			if (selectedIndex != -1)
			{
				selectedCircle = (MCCMNCFull)picker.ItemsSource[selectedIndex];
			}
		}
	}
}
