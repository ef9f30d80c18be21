/*
 * Shows a searchable list of menu entries read through DB_SheetMenu for "CDR" and acts on
 * whichever entry is tapped. The constructor loads the unfiltered list, and each search text
 * change reloads it with that text as the filter. A tap is routed by the entry's Id or MenuName to
 * a sheet, filter or map page, a device call, or sharing and then deleting the file named in
 * PublicVariables.strFileName.
 */
using System;
using System.Collections.Generic;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using IxdaTro.Util;
using IxdaTro.DB;
using IxdaTro.Model;
using DORVILIX;
using IxdaTro.Interface;
using Xamarin.Forms.Maps;

namespace IxdaTro.Pages.CDR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetMenuPage : ContentPage
	{
		public SheetMenuPage (string sheetname)
		{
			InitializeComponent ();
            this.Title = sheetname;

            // An empty string loads the full, unfiltered menu.
            FillMenu("");
        }

        private void FillMenu(string text)
        {
            List<SheetMenu> lstSheetMenu = null;

            DB_SheetMenu dB_SheetMenu = new DB_SheetMenu();

            if (text == "")
            {
                lstSheetMenu = dB_SheetMenu.GetSheetMenu("CDR", "");
                SheetMenuView.ItemsSource = lstSheetMenu;

            }
            else
            {
               
                lstSheetMenu = dB_SheetMenu.GetSheetMenu("CDR", text);
                SheetMenuView.ItemsSource = lstSheetMenu;
            }

            // Only an unfiltered load stores the list view in PublicVariables, which also happens
            // when the search bar is cleared.
            if (text == "")
            {
                PublicVariables.SheetMenuView = SheetMenuView;
            }
           
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar senderSearchBar = (SearchBar)sender;
            // Every text change queries the database again, with no delay between keystrokes.
            this.FillMenu(senderSearchBar.Text);
        }

        /// <summary>
        ///     Add in this region for capturing the button clicked event
        /// </summary>   
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            SheetMenu val = e.Item as SheetMenu;

            // These checks are separate ifs, not else-ifs, so one entry can run several actions;
            // for example, Id 50 named "Google Location Map" pushes DisplaySheet and then
            // DisplayMap.
            if (val.Id <= 100)
            {
                UtilClass.sheettabtext = val.MenuName;
                DisplaySheet p = new DisplaySheet(val.MenuName);
                await Navigation.PushAsync(p);
            }
            if (val.Id == 202)
            {
                await DependencyService.Get<IDevice>().GetRootPath();
            }
            if (val.Id == 404)
            {
                UtilClass.sheettabtext = val.MenuName;
                FilterPage filter = new FilterPage();
                await Navigation.PushAsync(filter);


            }
            if (val.Id == 203)
            {
                // The share is awaited before the delete, so the file still exists while it is
                // being shared.
                await Share.RequestAsync(new ShareFileRequest
                {
                    Title = this.Title,
                    File = new ShareFile(PublicVariables.strFileName)
                });

                // Any exception from the check or the delete is swallowed, so the handler carries
                // on to the map check.
                try
                {
                    if (System.IO.File.Exists(PublicVariables.strFileName))
                        System.IO.File.Delete(PublicVariables.strFileName);
                }
                catch
                {

                }
            }
            // This part of code is to display the location in google map.
            if (val.MenuName == "Google Location Map")
            {
                UtilClass.sheettabtext = val.MenuName;
                DisplayMap maps = new DisplayMap();
                await Navigation.PushAsync(maps);
            }

        }
    }
}
