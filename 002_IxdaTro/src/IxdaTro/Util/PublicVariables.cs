using IxdaTro.DB;
using Xamarin.Forms;

namespace IxdaTro.Util
{
    /// <summary>
    /// State the pages share for the whole run: the current project and sheet, and the list views
    /// that other pages refresh after a change.
    /// </summary>
    public class PublicVariables
    {
        public static int ProjectCode;
        public static int SheetID;
        public static string strFileName;
        public static ListView ProjectListView;
        public static ListView SheetListView;
        public static ListView SheetMenuView;
        public static ListView HeaderListView;
        public static ListView CallTypeListView;
        public static ListView MSCListView;

        /// <summary>
        /// The lookup and sign-in service; callers append "type=...".
        /// </summary>
        public static string AuthSiteDomain()
        {
            return "http://api.lookup-service.example/WebServiceBodyRequest.aspx?";
        }

        /// <summary>
        /// Reloads the sheet list with the current project's sheets, e.g. after FilterPage saves one.
        /// </summary>
        public static void fillSheettable()
        {
            if (SheetListView != null)
                SheetListView.ItemsSource = new DB_SheetTable().GetSheetAsync(ProjectCode).Result;
        }
    }
}
