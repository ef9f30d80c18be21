using System;
using DORVILIX;
using IxdaTro.BL;
using IxdaTro.Interface;
using IxdaTro.Pages.CDR;
using IxdaTro.Pages.Masters;
using IxdaTro.Pages.Search;
using IxdaTro.Pages.Search.Voter;
using Xamarin.Forms;

namespace IxdaTro.Pages
{
    /// <summary>
    /// The home page: opens every feature that no other page opens.
    /// </summary>
    public class Dashboard : ContentPage
    {
        public Dashboard()
        {
            Title = "Dashboard";
            var buttons = new StackLayout { Padding = 10 };
            // open runs on every tap, so each visit gets a new page.
            void Add(string text, Func<Page> open) =>
                buttons.Children.Add(new Button { Text = text, Command = new Command(async () => await Navigation.PushAsync(open())) });

            Add("CDR Analysis", () => new ProjectMasterPage());
            // foreach gives each pass its own category variable, so each button opens the category
            // it was made for.
            foreach (var category in new[] { "Information", "Mobile No.", "IP / Domain", "Tower" })
                Add(category, () => new SubMenuPage(category));
            // This button goes through a handler, not Add, because the states must be loaded
            // before the page is built.
            var citizen = new Button { Text = "Citizen Search" };
            citizen.Clicked += OpenVoterSearch;
            buttons.Children.Add(citizen);
            Add("IMEI Tools", () => new IMEITools());
            Add("Mobile Search", () => new MobileSearchAsk());
            Add("Header Master", () => new HeaderMaster());
            Add("Call Type Master", () => new CallTypeMaster());
            Add("Settings", () => Device.RuntimePlatform == Device.iOS ? new Settings.IosPathSettings() : new Settings.Settings());
            Add("Database Backup", () => new DBBackup());
            Content = new ScrollView { Content = buttons };
        }

        /// <summary>
        /// VoterSearch reads its states from UtilClass.statelist, so they are loaded first.
        /// </summary>
        private async void OpenVoterSearch(object sender, EventArgs e)
        {
            // The states are reloaded on every tap. If this call throws, VoterSearch is not
            // opened.
            UtilClass.statelist = await new BL_VoterData().AllState(DependencyService.Get<IDevice>().GetIdentifier());
            await Navigation.PushAsync(new VoterSearch());
        }
    }
}
