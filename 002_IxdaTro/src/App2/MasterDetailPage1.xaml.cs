/*
 * Hosts a master-detail shell in which picking a menu entry either swaps the detail area or logs
 * out, and the back button asks before ending the process. The constructor hooks the menu's
 * selection handler and opens a Dashboard inside a navigation page. The page field holds the last
 * detail page, which is reused for menu titles other than Dashboard. Logout clears stored
 * preferences and makes a login page the app's main page.
 */
using IxdaTro.Pages;
using System;
using System.Diagnostics;
using Xamarin.Forms.Xaml;
using XF_Login.Pages;
using Device = Xamarin.Forms.Device;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterDetailPage1
    {
       Xamarin.Forms.Page page;
        public MasterDetailPage1()
        {
            InitializeComponent();

            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
            Detail = new Xamarin.Forms.NavigationPage(page = new Dashboard());
        }

        private void ListView_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same entry be tapped again; it raises ItemSelected
            // once more with a null item, which the check below returns on.
            MasterPage.ListView.SelectedItem = null;

            var item = e.SelectedItem as MasterDetailPage1MenuItem;
            if (item == null)
                return;
            if (item.Title == "Dashboard")
            {
                page = new Dashboard();
            }
            // Not an else-if, so a Dashboard pick also falls into the else branch, which shows the
            // new page.
            if (item.Title == "Logout")
            {
                Xamarin.Essentials.Preferences.Clear();
                Xamarin.Forms.Application.Current.MainPage = new LoginPage();
            }

            else
            {
                // Any title besides Dashboard or Logout reaches here with the last page reused,
                // at first the Dashboard the shell opened with.
                page.Title = item.Title;
                Detail = new Xamarin.Forms.NavigationPage(page);
                // Hides the menu once the detail is shown.
                IsPresented = false;
            }
        }

       


        protected override bool OnBackButtonPressed()
        {
            // The prompt is awaited on the UI thread, so the override can't wait for it; returning
            // true at once stops the default back navigation.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result = await DisplayAlert("Exit!", "Do you want to exit from application?", "Yes", "No");
                if (result)
                {
                    Process.GetCurrentProcess().Kill();
                }
            });
            return true;

        }


    }
}
