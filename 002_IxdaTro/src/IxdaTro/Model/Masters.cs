using SQLite;

namespace IxdaTro.Model
{
    /// <summary>
    /// Operator and circle of one MCC and MNC pair.
    /// </summary>
    public class MCCMNC
    {
        public string MCC { get; set; }
        public string MNC { get; set; }
        public string Operator { get; set; }
        public string Circle { get; set; }
    }

    /// <summary>
    /// Display pair built from an MCCMNC row, e.g. "Delhi-X" and "404-10".
    /// </summary>
    public class MCCMNCFull
    {
        public string OperatorCircle { get; set; }
        public string MCCMNC { get; set; }
    }

    /// <summary>
    /// Circle and operator of a five-digit number series.
    /// </summary>
    public class MSC
    {
        [PrimaryKey]
        public string MSCCode { get; set; }
        public string Circle { get; set; }
        public string Operator { get; set; }
    }

    /// <summary>
    /// One way a CDR file writes a call type (CTValue), and the call type it stands for.
    /// </summary>
    public class CallType
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CTHeader { get; set; }
        public string CTValue { get; set; }
    }

    /// <summary>
    /// One header text a CDR file uses (columnName) for a stored column (HeaderName).
    /// </summary>
    public class Header
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string HeaderName { get; set; }
        public string columnName { get; set; }
    }

    public class CDRTempAll
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
