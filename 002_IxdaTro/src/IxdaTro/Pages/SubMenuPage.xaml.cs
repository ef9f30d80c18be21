/*
 * Shows the menu entries for one category, using the page title as the category key for
 * DB_SheetMenu queries. The constructor sets that title before the first, unfiltered fill. Each
 * change in the search bar runs the query again with the typed text. Tapping an entry opens a web
 * view for its URL or pushes one of several app pages, picked by the entry's exact name.
 */
using System;
using System.Collections.Generic;
using IxdaTro.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubMenuPage : ContentPage
    {
        public SubMenuPage(string Category)
        {
            InitializeComponent();
            // Title must be set before FillMenu runs, because FillMenu passes Title to
            // GetSheetMenu as the category.
            Title = Category;
            FillMenu(""); //Fill the MenuView
            
        }
        void FillMenu(string text)
        {
            List<Model.SheetMenu> menu = null;

            DB.DB_SheetMenu sheetMenu = new DB.DB_SheetMenu();
            // Both branches make the same call and assign ItemsSource the same way. The only
            // difference is the text passed as the filter.
            if(text=="")
            {
                menu = sheetMenu.GetSheetMenu(Title,"");
                SheetMenuView.ItemsSource = menu;
            
            }
            else
            {
                menu = sheetMenu.GetSheetMenu(Title, text);
                SheetMenuView.ItemsSource = menu;
            }

            // The shared reference is set only on an unfiltered fill, which the constructor always
            // does. Later search fills leave it as it is.
            if(text=="")
            {
                PublicVariables.SheetMenuView = SheetMenuView; //Publics Variable for Back To the First Item
            }
            
        }
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar sb =(SearchBar )sender;
            // Every text change runs a new query and replaces ItemsSource with the new result.
            FillMenu(sb.Text);
        }
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            

            // MenuType picks the path. "web" opens the URL, "app" opens a page by name, and any
            // other value does nothing.
            Model.SheetMenu page = e.Item as Model.SheetMenu;
            

            //Open To Web Link
            if(page.MenuType=="web")
            {
                Pages.Search.CommanWebView commenWeb = new Search.CommanWebView(page.MenuName, page.MenuUrl);
                // This push is not awaited, unlike the app-page pushes below.
                Navigation.PushAsync(commenWeb);
                
            }

            //Open To App Page
            if(page.MenuType=="app")
            {
                // App pages are matched on exact MenuName strings. An "app" entry whose name
                // matches none of these checks opens nothing.
                if(page.MenuName=="True Caller")
                {
                    Pages.Search.TrueCallerSearch trueCaller = new Search.TrueCallerSearch();
                   await Navigation.PushAsync(trueCaller);
                }

                if(page.MenuName== "MSC Search")
                {
                    Pages.Masters.MSCSearch mscSearch = new Masters.MSCSearch();
                    await Navigation.PushAsync(mscSearch);
                }
                if (page.MenuName == "Tower Search By Cell ID Code")
                {
                    Pages.Search.TowerSearchCellID towerSearchCellID = new Search.TowerSearchCellID();

                    await Navigation.PushAsync(towerSearchCellID);
                }
                if (page.MenuName == "Tower Search By CGI")
                {
                    Pages.Search.TowerSearchCGI towerSearchCGI = new Search.TowerSearchCGI();

                    await Navigation.PushAsync(towerSearchCGI);
                }
                if (page.MenuName == "MCC MNC Search")
                {
                    Pages.Masters.MCCMNCSearch mCCMNCSearch = new Masters.MCCMNCSearch();

                    await Navigation.PushAsync(mCCMNCSearch);
                }

            }

        }
    }
}
