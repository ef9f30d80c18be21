using Xamarin.Forms;
using XF_Login.Pages;

namespace IxdaTro
{
    /// <summary>
    /// The start: the class a phone calls. Its first page is the login page.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            MainPage = new LoginPage();
        }
    }

    /// <summary>
    /// A plain page; the DB masters use its type to find the assembly holding their seed files.
    /// </summary>
    public class MainPage : ContentPage
    {
    }
}
