/*
 * Shows sheet content in the page's web view, using the shared tab text, with the menu name as the
 * page title. The add action sets the shared sheet ID to 0 and then opens the CDR import page.
 */
using System;

namespace IxdaTro.Pages.CDR {
[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class DisplaySheet : global::Xamarin.Forms.ContentPage {
	public DisplaySheet (string menuname) {

		InitializeComponent ();
		this.Title = menuname;
		this.fillprojects ("");
	}
	private void fillprojects (string text) {
		var sheetData = new IxdaTro.Pages.BL.BL_SheetData ();
		// The shared tab text and this page's web view go to the sheet data class, which fills the
		// view.
		sheetData.showtab (DORVILIX.UtilClass.sheettabtext, this.webview);
	}
	async void AddNew_Clicked (object sender, EventArgs e) {
		// The shared ID is set before the push, so the import page sees 0 once it opens.
		IxdaTro.Util.PublicVariables.SheetID = 0;
		await Navigation.PushAsync (new IxdaTro.Pages.FileImport.ImportCDR ());
	}
}
}
