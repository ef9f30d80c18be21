namespace IxdaTro.Model
{
    /// <summary>
    /// One tower, with the columns DB_TowerData creates.
    /// </summary>
    public class TowerData
    {
        /// <summary>
        /// ImportCDR matches a first cell id to CGI with upper() on both sides, so the letter case
        /// of CGI does not matter.
        /// </summary>
        public string CGI { get; set; }
        public int MCC { get; set; }
        public int MNC { get; set; }
        public string LAC { get; set; }
        public string CellIDCode { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string SiteAddress { get; set; }
        public string City { get; set; }
        public string TMRemark { get; set; }
        public string Operator { get; set; }
        public string Circle { get; set; }
        public decimal SAzimuth { get; set; }
        public decimal EAzimuth { get; set; }
    }
}
