using System;
using SQLite;

namespace IxdaTro.Model
{
    /// <summary>
    /// A CDR project; both dates are set when it is made, and the list orders and shows them.
    /// </summary>
    public class Project
    {
        [PrimaryKey]
        public int ProjectCode { get; set; }
        public string ProjectName { get; set; }
        public DateTime CreateDate { get; set; } = DateTime.Now;
        public DateTime LastUpdateDate { get; set; } = DateTime.Now;
    }
}
