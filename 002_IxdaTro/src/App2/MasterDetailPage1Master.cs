using Xamarin.Forms;

namespace App2
{
    /// <summary>
    /// The menu of the home page: the titles MasterDetailPage1 handles.
    /// </summary>
    public class MasterDetailPage1Master : ContentPage
    {
        public ListView ListView { get; }

        public MasterDetailPage1Master()
        {
            Title = "Menu";
            ListView = new ListView
            {
                ItemsSource = new[]
                {
                    new MasterDetailPage1MenuItem { Title = "Dashboard" },
                    new MasterDetailPage1MenuItem { Title = "Logout" }
                },
                ItemTemplate = new DataTemplate(typeof(TextCell))
            };
            // The binding goes on the template, so every cell it creates shows its item's Title.
            ListView.ItemTemplate.SetBinding(TextCell.TextProperty, "Title");
            Content = ListView;
        }
    }

    public class MasterDetailPage1MenuItem
    {
        public string Title { get; set; }
    }
}
