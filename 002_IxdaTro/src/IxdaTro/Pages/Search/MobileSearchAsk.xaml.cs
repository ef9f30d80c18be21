/*
 * Xamarin.Forms page offering two search choices; each button pushes a newly built search page
 * onto the navigation stack.
 */
namespace IxdaTro.Pages.Search {
    using System;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileSearchAsk : global::Xamarin.Forms.ContentPage {
        
        public MobileSearchAsk() {
            // Loads the page's compiled XAML layout before anything on the page is used.
            this.InitializeComponent();
        }
        
        void btnsearchsub_Clicked(object sender, System.EventArgs e)
        {
            var page = new MobileDataSearch();
            // Not awaited, so the handler returns before navigation completes; each click pushes
            // another new page.
            Navigation.PushAsync(page);
        }

        void btnsearchtruecaller_Clicked(object sender, System.EventArgs e)
        {
            var page = new TrueCallerSearch();
            Navigation.PushAsync(page);
        }
    }
}
