namespace IxdaTro.Model
{
    /// <summary>
    /// A state of the citizen search; statetext is the entries' placeholder and headertype
    /// ("English" or "Hindi") the language of the labels.
    /// </summary>
    public class State
    {
        public string StateName { get; set; }
        public string statetext { get; set; }
        public string headertype { get; set; }
    }

    public class District
    {
        public string did { get; set; }
        public string dname { get; set; }
    }

    /// <summary>
    /// Tower search by cell ID: the circle's "MCC-MNC", the LAC (may be empty) and the cell ID.
    /// </summary>
    public class reqtowersearch
    {
        public string mccmnc { get; set; }
        public string lac { get; set; }
        public string cellidcode { get; set; }
    }

    public class IMEIHandset
    {
        public string BrandName { get; set; }
        public string CompanyName { get; set; }
        public string ModelName { get; set; }
    }

    public class DirectoryFilesModel
    {
        public string FileName { get; set; }
        public string DirectoryName { get; set; }
    }
}
