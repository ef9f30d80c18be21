/*
 * Builds a map page from the current sheet's map rows. Only rows with an address count: the first
 * such row centres the view, and each one becomes a pin whose tap shows its call details. If any
 * step throws, the page gets no map and an alert shows the exception message instead.
 */
using System;

namespace IxdaTro.Pages.CDR {
[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class DisplayMap : global::Xamarin.Forms.ContentPage {
	global::Xamarin.Forms.Maps.MapSpan mapSpan;
	global::Xamarin.Forms.Maps.Position position;

	public DisplayMap () {

		InitializeComponent ();
		this.Title = "Map";
		try {
			var sheetData = new IxdaTro.Pages.BL.BL_SheetData ();
			var dataTable = sheetData.CurrentSheetMapData ();
			foreach (System.Data.DataRow dr in dataTable.Rows) {
				// A row is skipped when its address is null or turns into empty text.
				if (dr ["FirstcellidaAddress"] != null && dr ["FirstcellidaAddress"].ToString () != "") {
					this.position = new Xamarin.Forms.Maps.Position (Convert.ToDouble (dr ["Latitude"]), Convert.ToDouble (dr ["Langitude"]));
                    // The span is 0.01 degrees of latitude and of longitude around that point.
                    this.mapSpan = new Xamarin.Forms.Maps.MapSpan(this.position, 0.01, 0.01);
					// Stops at the first row with an address, so later rows never move the
					// starting view.
					break;
				}
			}

			var map = new Xamarin.Forms.Maps.Map (this.mapSpan);
			foreach (System.Data.DataRow dr in dataTable.Rows) {
				if (dr ["FirstcellidaAddress"] != null && dr ["FirstcellidaAddress"].ToString () != "") {
					var pin = new Xamarin.Forms.Maps.Pin {
						Label = dr ["Firstcellida"].ToString (),
						Address = dr ["FirstcellidaAddress"].ToString () + Environment.NewLine
							+ "Latitude=" + dr ["Latitude"].ToString () + Environment.NewLine
							+ "Langitude=" + dr ["Langitude"].ToString () + Environment.NewLine
							+ "Total Calls=" + dr ["Cnt"].ToString () + Environment.NewLine
							+ "Total Call Duration=" + dr ["CALLDURATION"].ToString () + Environment.NewLine
							+ "First Call Date=" + dr ["FirstDate"].ToString () + Environment.NewLine
							+ "Last Call Date=" + dr ["LastDate"].ToString () + Environment.NewLine
							+ "FirstCaller=" + dr ["FirstCaller"].ToString () + Environment.NewLine
							+ "LastCaller=" + dr ["LastCaller"].ToString (),
						Type = Xamarin.Forms.Maps.PinType.Place,
						Position = new Xamarin.Forms.Maps.Position (Convert.ToDouble (dr ["Latitude"]), Convert.ToDouble (dr ["Langitude"]))
					};
					// Each pin uses the same handler, which shows that pin's own label and
					// address.
					pin.Clicked += this.Pin_Clicked;
					map.Pins.Add (pin);
				}
			}

			// This runs only after every pin is built, so a bad coordinate in any row leaves the
			// page without a map.
			this.Content = map;
		}
		catch (Exception ex) {
			// The map is left out, so the person is told why.
			Xamarin.Forms.Device.BeginInvokeOnMainThread (() => DisplayAlert ("Alert", ex.Message, "Ok"));
		}
	}
	private void Pin_Clicked (Object sender, EventArgs e) {
		// The cast holds because this handler is attached only to pins.
		var sentPin = (Xamarin.Forms.Maps.Pin)sender;
		DisplayAlert (sentPin.Label, sentPin.Address, "Ok");
	}
}
}
