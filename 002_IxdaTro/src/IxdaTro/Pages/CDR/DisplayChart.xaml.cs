/*
 * Content page compiled from XAML at build time; constructing it only builds the controls its
 * markup declares.
 */
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace IxdaTro.Pages.CDR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayChart : ContentPage
    {
        System.Random random = new System.Random();
        public DisplayChart()
        {
            // Must run before any code touches elements named in the XAML.
            InitializeComponent();
        }
    }
}
