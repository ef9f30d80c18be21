/*
 * A Xamarin.Forms page that shows a caller-supplied list of voter records, lets the user narrow it
 * with a search bar, and fetches related records from the business layer when a row's buttons are
 * tapped. The constructor stores the full list and the state name. The filter reads that stored
 * list. Both button handlers build a request model from the tapped row's record and the stored
 * state name. A non-empty result opens VoterSearchDisplayByPlot, while an empty result or any
 * exception shows an alert instead.
 */
using IxdaTro.BL;
using IxdaTro.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Masters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoterSearchDisplay : ContentPage
    {
        private List<VoterData> vddata;
        private string stateName;
        public VoterSearchDisplay(List<VoterData> vd,string StateName)
        {
            InitializeComponent();
            // The unfiltered list is kept here because every search-bar change filters from it
            // rather than from the list currently shown.
            vddata = vd;
            stateName = StateName;
            VoterListView.ItemsSource = vddata;
            // The count label starts at the full list's size and is rewritten by each filter pass.
            lbltotal.Text = "Total Records : " + vddata.Count.ToString();
            Title = "Citizen Search";
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar sr = (SearchBar)sender;
            // The filter ignores case and matches the typed text anywhere in name, care-of name,
            // plot or colony; a cleared (null) text or a missing field counts as empty. It always
            // runs over the full list passed in, never over the last result, so deleting
            // characters widens the list again.
            var result = vddata.AsEnumerable().Where(
                       s => (s.Name ?? "").ToUpper().Contains((sr.Text ?? "").ToUpper()) |
                       (s.CareOfName ?? "").ToUpper().Contains((sr.Text ?? "").ToUpper()) |
                       (s.PlotNo ?? "").ToUpper().Contains((sr.Text ?? "").ToUpper()) |
                       (s.Colony ?? "").ToUpper().Contains((sr.Text ?? "").ToUpper())
                       ).ToList();
            VoterListView.ItemsSource = result;
            // The label is recomputed from the filtered result, so an empty search text shows the
            // full count again.
            lbltotal.Text = "Total Records : " + result.Count.ToString();
        }

        private async void btnviewfamily_Clicked(object sender, EventArgs e)
        {
            Button button = (sender as Button);
            // The tapped button's BindingContext is cast to the row's record. This lookup and the
            // model filling that follows run before the try block, so only the fetch and the
            // navigation after it are covered by the catch below.
            VoterData vd = button.BindingContext as VoterData;
            BL_VoterData bL_VoterData = new BL_VoterData();
            VoterJsonModelFamily voterJsonModelFamily = new VoterJsonModelFamily();
            voterJsonModelFamily.boothid = vd.BoothID;
            voterJsonModelFamily.citywardid = vd.citywardid;
            voterJsonModelFamily.ListNo = vd.Listno;
            voterJsonModelFamily.state = stateName;
            try
            {
                // The state name goes into the request model and is also passed as a separate
                // argument.
                var data = await bL_VoterData.VoterSearchFamily(voterJsonModelFamily, stateName);
                if (data.Count == 0)
                {
                    await DisplayAlert("Alert", "No Data Found..", "Ok");
                }
                else
                {
                    VoterSearchDisplayByPlot voterSearchDisplayByPlot = new VoterSearchDisplayByPlot(data);
                    Navigation.PushAsync(voterSearchDisplayByPlot);
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Error : try again after some time..", "Ok");
            }

        }

        /// <summary>
        /// This handler looks up records sharing the row's plot and colony instead of its list
        /// number.
        /// </summary>
        private async void btnviewfamily_Clicked_1(object sender, EventArgs e)
        {
            Button button = (sender as Button);
            VoterData vd = button.BindingContext as VoterData;
            BL_VoterData bL_VoterData = new BL_VoterData();
            VoterJsonModelFamilyPlot voterJsonModelFamilyp = new VoterJsonModelFamilyPlot();
            voterJsonModelFamilyp.boothid = vd.BoothID;
            voterJsonModelFamilyp.citywardid = vd.citywardid;
            // The plot number is stripped of spaces, hyphens, commas, slashes and dots, so "12-A /
            // 3" becomes "12A3". A missing plot number becomes an empty string.
            voterJsonModelFamilyp.plotno = (vd.PlotNo ?? "").Replace(" ", "").Replace("-", "").Replace(",", "").Replace("/", "").Replace(".","");
            voterJsonModelFamilyp.colonyno = vd.ColonyNo;
            voterJsonModelFamilyp.state = stateName;
            try
            {
                var data = await bL_VoterData.VoterSearchFamilyPlot(voterJsonModelFamilyp, stateName);
                if (data.Count == 0)
                {
                    await DisplayAlert("Alert", "No Data Found..", "Ok");
                }
                else
                {
                    VoterSearchDisplayByPlot voterSearchDisplayByPlot = new VoterSearchDisplayByPlot(data);
                    Navigation.PushAsync(voterSearchDisplayByPlot);
                }
            }
            catch
            {
                await DisplayAlert("Alert", "Error : try again after some time..", "Ok");
            }

        }
    }
}
