namespace IxdaTro.Model
{
    /// <summary>
    /// One subscriber record, with the columns DB_MobileData creates.
    /// </summary>
    public class MobileData
    {
        /// <summary>
        /// ImportCDR matches CDR numbers to Mobile by exact text, so it must be stored in the same
        /// form as those numbers.
        /// </summary>
        public string Mobile { get; set; }
        public string Name { get; set; }
        public string CareofName { get; set; }
        public string Address { get; set; }
        public string DAC { get; set; }
        public string City { get; set; }
        public string Operator { get; set; }
        public string AlternateNo { get; set; }
        public string IDAddressProff { get; set; }
        public string IDAddressProffValue { get; set; }
        public string PhotoAddressProff { get; set; }
        public string PhotoAddressProffValue { get; set; }
    }
}
