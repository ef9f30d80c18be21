namespace IxdaTro.Model
{
    /// <summary>
    /// One entry of a menu: "web" entries open MenuUrl, "app" entries open a page of the app.
    /// </summary>
    public class SheetMenu
    {
        public int Id { get; set; }
        public string MenuType { get; set; }
        public string MenuUrl { get; set; }
        public string MenuCategory { get; set; }
        public string MenuName { get; set; }
        public string MenuIcon { get; set; }
        public string MenuDescription { get; set; }
    }
}
