/*
 * Four plain data classes made only of string properties, with no behaviour. VoterData holds a
 * full record, and the other three carry sets of lookup fields. Numeric-looking values such as Age
 * and the id fields are strings, so any numeric comparison needs parsing first.
 */
namespace IxdaTro.Model
{
    public class VoterData
    {
        public string citywardid { get; set; }
        public string AssemblyName { get; set; }
        public string BoothID { get; set; }
        public string Booth { get; set; }
        public string VoterID { get; set; }
        public string Name { get; set; }
        public string NameHindi { get; set; }
        public string Relation { get; set; }
        public string CareOfName { get; set; }
        public string CareOfNameHindi { get; set; }
        public string Sex { get; set; }
        public string Age { get; set; }
        public string Mobile { get; set; }
        public string Listno { get; set; }
        public string PlotNo { get; set; }
        public string Colony { get; set; }
        public string ColonyNo { get; set; }
        public string dob { get; set; }
    }
    /// <summary>
    /// Eight string fields, ending in state, with names kept exactly as they stand.
    /// </summary>
    public class VoterJsonModel
    {
        public string did { get; set; }
        public string vname { get; set; }
        public string cname { get; set; }
        public string plotno { get; set; }
        public string colony { get; set; }
        public string age1 { get; set; }
        public string age2 { get; set; }
        public string state { get; set; }
    }
    /// <summary>
    /// Shares citywardid, boothid and state with VoterJsonModelFamilyPlot, and adds ListNo.
    /// </summary>
    public class VoterJsonModelFamily
    {
        public string citywardid { get; set; }
        public string boothid { get; set; }
        public string ListNo { get; set; }
        public string state { get; set; }
    }

    /// <summary>
    /// Same as VoterJsonModelFamily, with colonyno and plotno in place of ListNo.
    /// </summary>
    public class VoterJsonModelFamilyPlot
    {
        public string citywardid { get; set; }
        public string boothid { get; set; }
        public string colonyno { get; set; }
        public string plotno { get; set; }
        public string state { get; set; }
    }
}
