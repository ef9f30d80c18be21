/*
 * Lets a user pick a state and district, enter a name with optional details and an age range, and
 * search voter records. Choosing a state relabels the form and fills the district picker from
 * BL_VoterData.Alldistrict, and choosing a district records it. The show button validates the
 * inputs, builds a VoterJsonModel from them and the two recorded selections, and calls
 * BL_VoterData.VoterSearch, opening VoterSearchDisplay with any results. The selectedState and
 * selectedDistrict fields carry the picks between handlers, so a state must be chosen before a
 * district, and both before a search.
 */
using IxdaTro.BL;
using IxdaTro.Model;
using IxdaTro.Pages.Masters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Search.Voter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoterSearch : ContentPage
    {
        /// <summary>
        /// Set only by the picker handlers and read when the search request is built, so they hold
        /// the last valid pick rather than the picker's current index.
        /// </summary>
        District selectedDistrict = null;
        State selectedState = null;
        public VoterSearch()
        {
            InitializeComponent();

            // The state picker shows the shared static state list, displaying each item by its
            // StateName.
            drpstate.ItemsSource = DORVILIX.UtilClass.statelist;
            drpstate.ItemDisplayBinding = new Binding("StateName");

            // i runs from 18 to 100 inclusive, giving 83 strings, and both age pickers share this
            // one list.
            List<string> ages = new List<string>();
            for (int i = 18; i <= 100; i++)
            {
                ages.Add(i.ToString());
            }
            drpdagefrom.ItemsSource = ages;
            drpdageto.ItemsSource = ages;

            // Index 0 is "18" and index 18 is "36", so the default range is 18 to 36.
            drpdagefrom.SelectedIndex = 0;
            drpdageto.SelectedIndex = 18;

            this.Title = "Citizen Search";
        }

        /// <summary>
        /// Validation and search for the show button. The spinner and the button text are reset in
        /// the finally block, so the early returns on failed checks reset them too.
        /// </summary>
        private async void btnshow_Clicked(object sender, EventArgs e)
        {
            activity.IsEnabled = true;
            activity.IsRunning = true;
            activity.IsVisible = true;
            btnshow.Text = "Please wait..";
            // The one-second wait comes before any check, so the spinner and "Please wait.." show
            // for at least that long even when validation fails at once.
            await Task.Delay(1000);


            try
            {
                // Only the district is checked, not the state. A district can only be chosen after a
                // state has loaded the district list, so selectedState is set whenever selectedDistrict is.
                if (drpdistrict.SelectedItem == null)
                {
                    await DisplayAlert("Alert", "Select District", "Ok");
                    return;
                }
                // A null name fails here, while an empty string, which a state change leaves in
                // the box, passes and then fails the length check below.
                if (txtname.Text == null)
                {
                    await DisplayAlert("Alert", "Enter Name", "Ok");
                    return;
                }
                if (txtname.Text.Length < 3)
                {
                    await DisplayAlert("Alert", "Enter Name with minimum 3 chacter", "Ok");
                    return;
                }
                if (txtcolonyname.Text != null)
                {
                    if (txtcolonyname.Text.Length > 0)
                    {
                        // A colony name shorter than 3 characters fails here. Empty or null passes,
                        // because colony is optional.
                        if (txtcolonyname.Text.Length < 3)
                        {
                            await DisplayAlert("Alert", "Enter Colony Name with minimum 3 chacter", "Ok");
                            return;
                        }
                    }
                }

                // The constructor and the state handler both set these pickers to an index, so
                // these checks fail only when a selection has been cleared.
                if (drpdagefrom.SelectedItem == null)
                {
                    await DisplayAlert("Alert", "Select Age From", "Ok");
                    return;
                }
                if (drpdageto.SelectedItem == null)
                {
                    await DisplayAlert("Alert", "Select Age To", "Ok");
                    return;
                }


                VoterJsonModel vj = new VoterJsonModel();
                vj.vname = txtname.Text;
                vj.cname = txtcareofname.Text;
                vj.colony = txtcolonyname.Text;
                // A null plot number is sent as an empty string, whereas the care-of name and
                // colony are passed on as they are, null included.
                if (txtplotno.Text != null)
                {
                    vj.plotno = txtplotno.Text;
                }
                else
                {
                    vj.plotno = "";
                }
                // The ages are sent as the picked strings, for example "18" and "36" for the
                // default range.
                vj.age1 = drpdagefrom.SelectedItem.ToString();
                vj.age2 = drpdageto.SelectedItem.ToString();
                // selectedDistrict is non-null here because the district picker check above
                // passed, and the district handler stores every valid pick.
                vj.did = selectedDistrict.did;
                vj.state = selectedState.StateName;

                try
                {
                    BL_VoterData bl = new BL_VoterData();
                    // The state name travels both inside vj.state and as a separate argument.
                    List<VoterData> voter = await bl.VoterSearch(vj, selectedState.StateName);
                    // With no matches the user stays on this page, and otherwise the list and the
                    // state name are handed to the results page.
                    if (voter.Count == 0)
                    {
                        await DisplayAlert("Alert", "No Data Found..", "Ok");
                    }
                    else
                    {
                        VoterSearchDisplay r1 = new VoterSearchDisplay(voter, selectedState.StateName);
                        // The push is not awaited, so the spinner reset in finally runs while the
                        // results page is being shown.
                        _ = Navigation.PushAsync(r1);
                    }


                }
                catch
                {
                    // Any exception from the search call or from constructing the results page
                    // ends up in this one generic alert, and the finally block still resets the
                    // button.
                    await DisplayAlert("Alert", "Error : try again after some time..", "Ok");
                }
            }
            finally
            {
                btnshow.Text = "Show";
                activity.IsEnabled = false;
                activity.IsRunning = false;
                activity.IsVisible = false;
            }
        }

        /// <summary>
        /// selectedDistrict stays at the previous district when the selection is cleared (index -1). It is read
        /// again at search time.
        /// </summary>
        private void drpdistrict_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The sender is cast to Picker because the handler reads the index and items from the
            // control that raised the event.
            var picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;
            if (selectedIndex != -1)
            {
                selectedDistrict = (District)picker.ItemsSource[selectedIndex];

            }
        }

        private async void drpstate_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;
            if (selectedIndex != -1)
            {
                // A state pick resets the whole form: placeholders take the state's statetext,
                // text boxes are emptied, and the ages return to 18 to 36.
                selectedState = (State)picker.ItemsSource[selectedIndex];
                txtname.Placeholder = selectedState.statetext;
                txtcareofname.Placeholder = selectedState.statetext;
                txtplotno.Placeholder = selectedState.statetext;
                txtcolonyname.Placeholder = selectedState.statetext;
                txtname.Text = "";
                txtcareofname.Text = "";
                txtplotno.Text = "";
                txtcolonyname.Text = "";
                drpdagefrom.SelectedIndex = 0;
                drpdageto.SelectedIndex = 18;
                // Two separate checks: a headertype other than "English" or "Hindi" leaves the
                // labels as the previous state set them.
                if (selectedState.headertype == "English")
                {
                    lblstate.Text = "Select State";
                    lbldistrict.Text = "Select District";
                    lblname.Text = "Enter Name";
                    lblcareofname.Text = "Enter Father/Husband Name";
                    lblplotno.Text = "Enter Plot No";
                    lblcolonyname.Text = "Enter Colony Name";
                    lbldagefrom.Text = "Select Age From";
                    lbldageto.Text = "Select Age To";
                    btnshow.Text = "Show";
                }
                if (selectedState.headertype == "Hindi")
                {
                    lblstate.Text = "राज्य चुने";
                    lbldistrict.Text = "जिला चुने";
                    lblname.Text = " नाम लिखे";
                    lblcareofname.Text = "पिता/पति का नाम लिखे";
                    lblplotno.Text = "मकान संख्या लिखे";
                    lblcolonyname.Text = "कॉलोनी का नाम लिखे";
                    lbldagefrom.Text = "आयु चुने -कहा से";
                    lbldageto.Text = "आयु चुने -कहा तक";
                    btnshow.Text = "दिखाए";
                }
                BL_VoterData blv = new BL_VoterData();
                // The district list is replaced after the await. The district picker keeps its old
                // items until the list arrives, and selectedDistrict is not cleared when the state changes.
                DORVILIX.UtilClass.districtlist = await blv.Alldistrict(selectedState.StateName);
                // The fetched list is stored in the shared static districtlist before it is bound,
                // and each district is shown by its dname.
                drpdistrict.ItemsSource = DORVILIX.UtilClass.districtlist;
                drpdistrict.ItemDisplayBinding = new Binding("dname");
            }

        }
    }
}
