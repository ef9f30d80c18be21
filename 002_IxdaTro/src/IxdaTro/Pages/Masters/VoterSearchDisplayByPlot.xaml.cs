using System;
using System.Collections.Generic;
using System.Linq;
using IxdaTro.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxdaTro.Pages.Masters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoterSearchDisplayByPlot : ContentPage
    {
        List<VoterData> vddata;

        public VoterSearchDisplayByPlot(List<VoterData> vd)
        {
            InitializeComponent();
            VoterListView.ItemsSource = vd;
            // The unfiltered list is kept so each search filters all records, not the previous
            // result.
            vddata = vd;
            lbltotal.Text = "Total Records : " + vd.Count.ToString();
        }
        void SearchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {

            SearchBar b = (SearchBar)sender;
            // Matching compares upper-cased copies of both sides, so case is ignored; an empty
            // search text, cleared (null) or not, matches every record and restores the full list;
            // a missing field counts as empty.
            List<VoterData> result = vddata.AsEnumerable().Where(s => (s.Name ?? "").ToUpper().Contains((b.Text ?? "").ToUpper()) || (s.CareOfName ?? "").ToUpper().Contains((b.Text ?? "").ToUpper())
           || (s.PlotNo ?? "").ToUpper().Contains((b.Text ?? "").ToUpper()) || (s.Colony ?? "").ToUpper().Contains((b.Text ?? "").ToUpper())).ToList();
            this.VoterListView.ItemsSource = result;
            lbltotal.Text = "Total Records : " + result.Count.ToString();
        }
    }
}
