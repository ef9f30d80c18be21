using SQLite;

namespace IxdaTro.Model
{
    /// <summary>
    /// One imported sheet of a project. SheetDate is text: SQLiteDataLayer.SaveDataTable writes
    /// SQLite datetime text there.
    /// </summary>
    public class SheetTable
    {
        [PrimaryKey]
        public int SheetID { get; set; }
        public string SheetName { get; set; }
        public string SheetDate { get; set; }
        public int ProjectCode { get; set; }
        public string SheetCircle { get; set; }
        public string SelectedSheetType { get; set; }
    }
}
