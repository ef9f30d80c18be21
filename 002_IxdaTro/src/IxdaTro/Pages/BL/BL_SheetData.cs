/*
 * Builds report tables from the call records of one sheet and shows the chosen one in a WebView.
 * Every query filters table cdrtempall on UtilClass.sheetid and UtilClass.projectcode as they
 * stand at call time, so both must be set before any report is requested. showtab maps a tab title
 * to a report: some reports aggregate in SQL, and the rest take the table from Corrected and group
 * or scan it in memory. The scans compare each record with its neighbour, so they depend on
 * Corrected returning records in date order with CallDate as day-first text. Nothing is cached,
 * and each request queries again.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using IxdaTro.DB;
using System.Dynamic;
using DORVILIX;
using System.Globalization;
using Xamarin.Forms;

namespace IxdaTro.Pages.BL
{
    /// <summary>
    /// Declares no fields, so each method depends only on the database, the UtilClass values and
    /// the table it is handed.
    /// </summary>
    class BL_SheetData

    {



        /// <summary>
        /// Matches the title exactly and case-sensitively against fixed strings, and a title that
        /// matches none does nothing here. The checks are separate ifs, but the titles differ, so
        /// at most one branch runs. Each branch that needs the base records calls Corrected itself,
        /// so every tab switch costs a fresh query.
        /// </summary>
        public void showtab(string TitleFormatted, WebView webview)
        {

            if (TitleFormatted == "Summary")
            {
                // Summary alone goes through the coloured display. Its table already holds name
                // and value rows because SummeryDtFn transposes it.
                TableFormatDisplay.ShowTableColoured(SummeryDtFn(), webview);
            }
            if (TitleFormatted == "Corrected")
            {
                TableFormatDisplay.ShowTable(Corrected(), webview);
            }
            if (TitleFormatted == "Max Call")
            {
                TableFormatDisplay.ShowTable(MaxCall(), webview);
            }

            if (TitleFormatted == "Max Circle Call")
            {
                // GroupByCircleCall adds an OperatorCircle column to the table it receives.
                // Passing a table just made by Corrected keeps that change out of every other
                // view.
                TableFormatDisplay.ShowTable(MaxCircleCall(Corrected()), webview);
            }
            if (TitleFormatted == "Daily First Last Call")
            {
                // DailyFirstLastSheet, DailyIMEIATracking and DailyFirstLastLocation compare each
                // record with the one beside it, so they must receive Corrected's date-ordered
                // rows as they come.
                TableFormatDisplay.ShowTable(DailyFirstLastSheet(Corrected()), webview);
            }
            if (TitleFormatted == "Max Duration")
            {
                TableFormatDisplay.ShowTable(MaxDuration(), webview);
            }
            if (TitleFormatted == "Max IMEI")
            {
                TableFormatDisplay.ShowTable(MAXIMEIA(Corrected()), webview);
            }
            if (TitleFormatted == "Daily IMEIA Tracking")
            {
                TableFormatDisplay.ShowTable(DailyIMEIATracking(Corrected()), webview);
            }
            if (TitleFormatted == "Max Location")
            {
                TableFormatDisplay.ShowTable(MaxLocation(), webview);
            }
            if (TitleFormatted == "Daily First Last Location")
            {
                TableFormatDisplay.ShowTable(DailyFirstLastLocation(Corrected()), webview);
            }
            if (TitleFormatted == "Roaming Calls")
            {
                DataView RFlterDt = new DataView(Corrected());
                // The pattern keeps call types that end in -Roaming. DataView string matching
                // follows the table's CaseSensitive setting, which is false for a new DataTable,
                // so CALL-IN-ROAMING and SMS-Out-Roaming both match.
                RFlterDt.RowFilter = "CallType like '%-Roaming'";
                TableFormatDisplay.ShowTable(RFlterDt.ToTable(), webview);
            }

        }

        /// <summary>
        /// Turns any value into invariant-culture text and doubles each single quote, so the result
        /// can sit between quotes in a SQL literal. The text it's becomes it''s, and a decimal
        /// keeps its dot whatever the device culture.
        /// </summary>
        private static string SqlValue(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''");
        }

        /// <summary>
        /// Reads a CallDate in the day-first form Corrected writes, e.g. "10-12-2026 09:00",
        /// whatever the device culture.
        /// </summary>
        private static DateTime CallDate(object value)
        {
            // The pattern needs a two-digit day and month, a four-digit year and a 24-hour time
            // with no seconds. Any other shape, including one with seconds or a date alone, throws
            // FormatException. A DBNull value turns into empty text and throws as well, and a null
            // reference throws before parsing starts.
            return DateTime.ParseExact(value.ToString(), "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets the row's FirstCall and LastCall to the earliest and latest CallDate of the source
        /// rows the filter picks, leaving empty dates out.
        /// </summary>
        private static void SetFirstAndLastCall(DataRow dr, DataTable source, string filter)
        {
            // Select takes the filter in DataTable expression syntax. Empty dates are dropped
            // before sorting because CallDate would throw on them. Sorting on the parsed DateTime
            // matters: as text, day 02 of a later year would sort before day 31 of an earlier one.
            var callDates = source.Select(filter).Select(r => r["CallDate"].ToString()).Where(d => d != "").OrderBy(d => CallDate(d)).ToList();
            // The stored text is written back unchanged, so both fields keep the day-first form.
            // When no picked record has a date, FirstOrDefault and LastOrDefault give null for
            // both.
            dr["FirstCall"] = callDates.FirstOrDefault();
            dr["LastCall"] = callDates.LastOrDefault();
        }

        /// <summary>
        /// Gives the base table that the in-memory views read. They address its columns by the
        /// aliases in the query, including Langitude, CALLDATE and CalledBOperatorCircle, so
        /// renaming an alias breaks them. CALLDATE comes back as formatted text, not a date, which
        /// is why CallDate parses that exact pattern.
        /// </summary>
        public DataTable Corrected()
        {
            DB_MSCMaster ds = new DB_MSCMaster();
            // Every record of the current sheet and project is returned in call order, with lookups
            // added, so the daily and map views read it in that order. The
            // LEFT JOINs keep records that have no tower, operator or name match, and those
            // looked-up columns come back null. If a key matches several lookup rows, the record
            // repeats once per match. Operator data is matched on the first five characters of
            // each number. Cell IDs are compared after upper-casing both sides, so case
            // differences still join.
            string sql1 = " SELECT[CALLINGA]      , CA.Name [CallingAAddress]      ,[CALLEDB]      ,CB.Name [CalledBAddress]      ,m2.Operator [CalledBMobileOperator]      ,m2.Circle [CalledBOperatorCircle]      ,strftime('%d-%m-%Y %H:%M',CALLDATE)  CALLDATE      ,[CALLDURATION]      ,[CALLTYPE] ,[FIRSTCELLIDA]      ,SiteAddress [FirstcellidaAddress]      ,[LASTCELLIDA]      ,[IMEIA] ,[IMSIA]      ,x.Latitude [Latitude]      ,x.Longitude [Langitude]      ,m2.Circle || ',' || m2.Operator  [CalledBCircle]      ,[HandsetDetail]      ,m.Circle || ',' || m.Operator [CallingACircle]  ,m.Circle [CallingAOperatorCircle]      ,m.Operator [CallingAMobileOperator] ,   strftime('%H:%M:%S',CALLTIME) CALLTIME FROM   cdrtempall tt LEFT JOIN  TowerData x on upper(tt.FIRSTCELLIDA) = upper(x.CGI) LEFT JOIN  MSC m on substr(tt.CALLINGA,1,5) = m.MSCCode LEFT JOIN  MSC m2 on substr(tt.CALLEDB,1,5) = m2.MSCCode LEFT JOIN  MobileData CA on tt.CALLINGA = CA.Mobile LEFT JOIN  MobileData CB on tt.CALLEDB = CB.Mobile  where sheetid = '" + SqlValue(UtilClass.sheetid) + "' and projectcode = '" + SqlValue(UtilClass.projectcode) + "'  order by tt.CALLDATE";

            // The ORDER BY names the table-qualified CALLDATE, so records sort by the stored value
            // rather than by the day-first text of the alias.
            SQLiteDataLayer q = new SQLiteDataLayer();
            return q.CBFSDBReturnDataTable(sql1);

        }
        /// <summary>
        /// Ranks every number that appears on either side of a call by how many records it is in,
        /// and does the grouping in SQL. The inner union counts a number once as CALLEDB and once
        /// as CALLINGA, so a number that both called and was called has its records from both sides
        /// added together. The outer query groups by Number alone and orders by the total, largest
        /// first.
        /// </summary>
        public DataTable MaxCall()
        {
            DB_MSCMaster ds = new DB_MSCMaster();
            // Each inner row covers one call type, so its CASE expressions put its count into one
            // type column and zero into the others. Summing per number then spreads the counts: a
            // number that is CALLEDB in 3 CALL-IN records and CALLINGA in 2 SMS-IN records gets
            // Calls 5, CALL-IN 3 and SMS-IN 2. Name and Circle are not aggregated, so SQLite takes
            // them from one row of each group. FirstCall and LastCall come from the stored
            // CallDate and are formatted day-first afterwards.
            string sql1 = " Select sum(Calls)  Calls, Number,mm.Name Name,m.Circle || ',' || m.Operator Circle,strftime('%d-%m-%Y %H:%M',Min(FirstCall)	)  FirstCall,strftime('%d-%m-%Y %H:%M',Max(LastCall)	) LastCall,sum([CALL-IN])  'CALL-IN',sum([CALL-OUT])  'CALL-OUT',sum([SMS-IN])   'SMS-IN',sum([SMS-OUT])  'SMS-OUT' ,sum([CALL-IN-ROAMING])  'CALL-IN-ROAMING',sum([CALL-OUT-ROAMING])  'CALL-OUT-ROAMING',sum([SMS-IN-ROAMING])   'SMS-IN-ROAMING',sum([SMS-OUT-ROAMING])  'SMS-OUT-ROAMING',sum([CALLFORWARDING-IN]) 'CALL-FORWARDING'  ,sum(INTERNET) INTERNET,Sum(OTHER) OTHER From (Select Count(*) Calls ,CalledB Number,calledbCircle Circle,Calltype,CalledBAddress,MIN(CallDate)	 FirstCall,Max(CallDate)	 LastCall,case when Calltype='CALL-IN' then Count(*) else 0 end as [CALL-IN],case when Calltype='CALL-Out' then Count(*) else 0 end as [CALL-Out],case when Calltype='SMS-IN' then Count(*) else 0 end as [SMS-IN],case when Calltype='SMS-Out' then Count(*) else 0 end as [SMS-OUT],case when Calltype='CALL-IN-ROAMING' then Count(*) else 0 end as [CALL-IN-ROAMING],case when Calltype='CALL-OUT-ROAMING' then Count(*) else 0 end as [CALL-OUT-ROAMING],case when Calltype='SMS-IN-ROAMING' then Count(*) else 0 end as [SMS-IN-ROAMING],case when Calltype='SMS-OUT-ROAMING' then Count(*) else 0 end as [SMS-OUT-ROAMING],case when Calltype='CALLFORWARDING-IN' then Count(*) else 0 end as [CALLFORWARDING-IN],case when Calltype='INTERNET' then Count(*) else 0 end as [INTERNET],case when Calltype='OTHER' then Count(*) else 0 end as OTHER from   [CDRTempall] t where t.ProjectCode = '" + SqlValue(UtilClass.projectcode) + "'  and t.Sheetid = '" + SqlValue(UtilClass.sheetid) + "'        group by calledb,calledbCircle, calltype,CalledBAddress,ProjectCode,SheetID  union all Select Count(*) Calls ,callinga Number,callingaCircle Circle,Calltype,CalledBAddress,MIN(CallDate)	 FirstCall,Max(CallDate)	LastCall,case when Calltype='CALL-IN' then Count(*) else 0 end as [CALL-IN],case when Calltype='CALL-Out' then Count(*) else 0 end as [CALL-Out],case when Calltype='SMS-IN' then Count(*) else 0 end as [SMS-IN],case when Calltype='SMS-Out' then Count(*) else 0 end as [SMS-OUT],case when Calltype='CALL-IN-ROAMING' then Count(*) else 0 end as [CALL-IN-ROAMING],case when Calltype='CALL-OUT-ROAMING' then Count(*) else 0 end as [CALL-OUT-ROAMING],case when Calltype='SMS-IN-ROAMING' then Count(*) else 0 end as [SMS-IN-ROAMING],case when Calltype='SMS-OUT-ROAMING' then Count(*) else 0 end as [SMS-OUT-ROAMING],case when Calltype='CALLFORWARDING-IN' then Count(*) else 0 end as [CALLFORWARDING-IN],case when Calltype='INTERNET' then Count(*) else 0 end as [INTERNET],case when Calltype='OTHER' then Count(*) else 0 end as OTHER from   [CDRTempall] t where t.ProjectCode = '" + SqlValue(UtilClass.projectcode) + "'  and t.Sheetid = '" + SqlValue(UtilClass.sheetid) + "'        group by callinga,callingaCircle, calltype,CalledBAddress,ProjectCode,SheetID) tt LEFT JOIN  MSC m on substr(tt.Number,1,5) = m.MSCCode" +
                "  LEFT JOIN  MobileData mm on tt.Number = mm.Mobile  Group By  Number  order by  Calls desc";

            SQLiteDataLayer q = new SQLiteDataLayer();
            return q.CBFSDBReturnDataTable(sql1);
        }
        /// <summary>
        /// Uses the same two-sided grouping as the SQL MaxCall, but each figure is a sum of
        /// CallDuration rather than a record count. Numbers are ordered by total duration, largest
        /// first.
        /// </summary>
        public DataTable MaxDuration()
        {
            DB_MSCMaster ds = new DB_MSCMaster();
            // Each total is printed as hours, then minutes and seconds. With whole-number
            // durations, sum/3600 is integer division, which gives the hours with no 24-hour cap.
            // Dividing by 86400.0 gives a fraction of a day, which strftime reads as a Julian day
            // number; the day and its half-day offset leave the minutes and seconds alone. For
            // 3725 seconds, 3725/3600 is 1 and 3725/86400.0 yields 02:05, so the cell reads
            // 1:02:05.
            string sql1 = " Select (sum(CallDuration) /3600) || ':' || strftime('%M:%S', sum(CallDuration) /86400.0) TotalDuration, Number,mm.Name Name,m.Circle || ',' || m.Operator Circle,strftime('%d-%m-%Y %H:%M',Min(FirstCall)) FirstCall,strftime('%d-%m-%Y %H:%M',Max(LastCall) ) LastCall ,(sum([CALL-IN]) /3600) || ':' || strftime('%M:%S', sum([CALL-IN]) /86400.0) 'CALL-IN' ,(sum([CALL-OUT]) /3600) || ':' || strftime('%M:%S', sum([CALL-OUT]) /86400.0) 'CALL-OUT' ,(sum([SMS-IN]) /3600) || ':' || strftime('%M:%S', sum([SMS-IN]) /86400.0) 'SMS-IN' ,(sum([SMS-OUT]) /3600) || ':' || strftime('%M:%S', sum([SMS-OUT]) /86400.0) 'SMS-OUT' ,(sum([CALL-IN-ROAMING]) /3600) || ':' || strftime('%M:%S', sum([CALL-IN-ROAMING]) /86400.0) 'CALL-IN-ROAMING' ,(sum([CALL-OUT-ROAMING]) /3600) || ':' || strftime('%M:%S', sum([CALL-OUT-ROAMING]) /86400.0) 'CALL-OUT-ROAMING' ,(sum([SMS-IN-ROAMING]) /3600) || ':' || strftime('%M:%S', sum([SMS-IN-ROAMING]) /86400.0) 'SMS-IN-ROAMING' ,(sum([SMS-OUT-ROAMING]) /3600) || ':' || strftime('%M:%S', sum([SMS-OUT-ROAMING]) /86400.0) 'SMS-OUT-ROAMING' ,(sum([CALLFORWARDING-IN]) /3600) || ':' || strftime('%M:%S', sum([CALLFORWARDING-IN]) /86400.0) 'CALL-FORWARDING' ,(sum([INTERNET]) /3600) || ':' || strftime('%M:%S', sum([INTERNET]) /86400.0) 'INTERNET' ,(sum([OTHER]) /3600) || ':' || strftime('%M:%S', sum([OTHER]) /86400.0) 'OTHER' From (Select sum(CallDuration) CallDuration ,CalledB Number, Calltype,MIN(CallDate)	 FirstCall,Max(CallDate)	 LastCall,case when Calltype='CALL-IN' then sum(CallDuration) else 0 end as [CALL-IN],case when Calltype='CALL-Out' then sum(CallDuration) else 0 end as [CALL-Out],case when Calltype='SMS-IN' then sum(CallDuration) else 0 end as [SMS-IN],case when Calltype='SMS-Out' then sum(CallDuration) else 0 end as [SMS-OUT],case when Calltype='CALL-IN-ROAMING' then sum(CallDuration) else 0 end as [CALL-IN-ROAMING],case when Calltype='CALL-OUT-ROAMING' then sum(CallDuration) else 0 end as [CALL-OUT-ROAMING],case when Calltype='SMS-IN-ROAMING' then sum(CallDuration) else 0 end as [SMS-IN-ROAMING],case when Calltype='SMS-OUT-ROAMING' then sum(CallDuration) else 0 end as [SMS-OUT-ROAMING],case when Calltype='CALLFORWARDING-IN' then sum(CallDuration) else 0 end as [CALLFORWARDING-IN],case when Calltype='INTERNET' then sum(CallDuration) else 0 end as [INTERNET],case when Calltype='OTHER' then sum(CallDuration) else 0 end as OTHER from   [CDRTempall] t where t.ProjectCode = '" + SqlValue(UtilClass.projectcode) + "'  and t.Sheetid = '" + SqlValue(UtilClass.sheetid) + "'        group by calledb,calledbCircle, calltype,CalledBAddress,ProjectCode,SheetID  union all Select sum(CallDuration) CallDuration ,callinga Number,Calltype,MIN(CallDate)	 FirstCall,Max(CallDate)	 LastCall,case when Calltype='CALL-IN' then sum(CallDuration) else 0 end as [CALL-IN],case when Calltype='CALL-Out' then sum(CallDuration) else 0 end as [CALL-Out],case when Calltype='SMS-IN' then sum(CallDuration) else 0 end as [SMS-IN],case when Calltype='SMS-Out' then sum(CallDuration) else 0 end as [SMS-OUT],case when Calltype='CALL-IN-ROAMING' then sum(CallDuration) else 0 end as [CALL-IN-ROAMING],case when Calltype='CALL-OUT-ROAMING' then sum(CallDuration) else 0 end as [CALL-OUT-ROAMING],case when Calltype='SMS-IN-ROAMING' then sum(CallDuration) else 0 end as [SMS-IN-ROAMING],case when Calltype='SMS-OUT-ROAMING' then sum(CallDuration) else 0 end as [SMS-OUT-ROAMING],case when Calltype='CALLFORWARDING-IN' then sum(CallDuration) else 0 end as [CALLFORWARDING-IN],case when Calltype='INTERNET' then sum(CallDuration) else 0 end as [INTERNET],case when Calltype='OTHER' then sum(CallDuration) else 0 end as OTHER from   [CDRTempall] t where t.ProjectCode = '" + SqlValue(UtilClass.projectcode) + "'  and t.Sheetid = '" + SqlValue(UtilClass.sheetid) + "'        group by callinga,callingaCircle, calltype,callingaAddress,ProjectCode,SheetID) tt LEFT JOIN  MSC m on substr(tt.Number,1,5) = m.MSCCode" +
                " LEFT JOIN  MobileData mm on tt.Number = mm.Mobile Group By  Number  order by  sum(CallDuration) desc";

            SQLiteDataLayer q = new SQLiteDataLayer();
            return q.CBFSDBReturnDataTable(sql1);
        }
        /// <summary>
        /// Counts records per calling-side first cell, split by call type. It then joins the tower
        /// table on the upper-cased cell ID to add the tower address, and orders cells by total
        /// records, largest first. The inner grouping uses FIRSTCELLIDA alone, so LASTCELLIDA plays
        /// no part in the counts.
        /// </summary>
        public DataTable MaxLocation()
        {
            DB_MSCMaster ds = new DB_MSCMaster();
            string sql1 = "Select sum(Calls)  Calls, FIRSTCELLIDA, SiteAddress TowerAddress,strftime('%d-%m-%Y %H:%M',Min(FirstCall)	)  FirstCall,strftime('%d-%m-%Y %H:%M',Max(LastCall)	) LastCall,sum([CALL-IN])  'CALL-IN',sum([CALL-OUT])  'CALL-OUT',sum([SMS-IN])   'SMS-IN',sum([SMS-OUT])  'SMS-OUT' ,sum([CALL-IN-ROAMING])  'CALL-IN-ROAMING',sum([CALL-OUT-ROAMING])  'CALL-OUT-ROAMING',sum([SMS-IN-ROAMING])   'SMS-IN-ROAMING',sum([SMS-OUT-ROAMING])  'SMS-OUT-ROAMING',sum([CALLFORWARDING-IN]) 'CALL-FORWARDING'  ,sum(INTERNET) INTERNET,Sum(OTHER) OTHER From ( Select Count(*) Calls ,FIRSTCELLIDA,FirstcellidaAddress TowerAddress,MIN(CallDate)	 FirstCall,Max(CallDate)	 LastCall,case when Calltype='CALL-IN' then Count(*) else 0 end as [CALL-IN],case when Calltype='CALL-Out' then Count(*) else 0 end as [CALL-Out],case when Calltype='SMS-IN' then Count(*) else 0 end as [SMS-IN],case when Calltype='SMS-Out' then Count(*) else 0 end as [SMS-OUT],case when Calltype='CALL-IN-ROAMING' then Count(*) else 0 end as [CALL-IN-ROAMING],case when Calltype='CALL-OUT-ROAMING' then Count(*) else 0 end as [CALL-OUT-ROAMING],case when Calltype='SMS-IN-ROAMING' then Count(*) else 0 end as [SMS-IN-ROAMING],case when Calltype='SMS-OUT-ROAMING' then Count(*) else 0 end as [SMS-OUT-ROAMING],case when Calltype='CALLFORWARDING-IN' then Count(*) else 0 end as [CALLFORWARDING-IN],case when Calltype='INTERNET' then Count(*) else 0 end as [INTERNET],case when Calltype='OTHER' then Count(*) else 0 end as OTHER,ProjectCode,SheetID from   [CDRTempall] t where t.ProjectCode = '" + SqlValue(UtilClass.projectcode) + "'  and t.Sheetid = '" + SqlValue(UtilClass.sheetid) + "'          group by FIRSTCELLIDA, calltype,FirstcellidaAddress,ProjectCode,SheetID)  tt LEFT JOIN  TowerData x on upper(tt.FIRSTCELLIDA) = upper(x.CGI)  Group By   FIRSTCELLIDA, TowerAddress  order by  sum(Calls) desc ";



            SQLiteDataLayer q = new SQLiteDataLayer();
            return q.CBFSDBReturnDataTable(sql1);
        }

        public static DataTable RemoveNullasXML(DataTable dt)
        {
            return dt;
        }
        /// <summary>
        /// Copies each row into an ExpandoObject whose property names are the column names and
        /// whose values are the raw cells. DBNull cells stay DBNull rather than becoming null, and
        /// rows keep their table order.
        /// </summary>
        public IEnumerable<object> GetDynamicData(DataTable table)
        {
            var rows = new List<object>(table.Rows.Count);

            foreach (DataRow dr in table.Rows)
            {
                dynamic dataRow = new ExpandoObject();
                foreach (DataColumn dc in table.Columns)
                {
                    // The dictionary view allows names chosen at run time, including ones such as
                    // CALL-IN that are not valid C# identifiers. Those can only be read back
                    // through the dictionary.
                    var dataRowAsDict = (IDictionary<string, object>)dataRow;
                    dataRowAsDict.Add(dc.ColumnName, dr[dc]);
                }
                rows.Add(dataRow);
            }

            return rows;
        }

        /// <summary>
        /// Turns rows into columns. Input column 0 supplies the header of output column 0, each
        /// input row becomes an output column named by its first cell, and every other input column
        /// becomes an output row. Input columns [--, TotalRecords, CALLIN] with one row [-, 42, 7]
        /// give columns [--, -] and rows [TotalRecords, 42] and [CALLIN, 7]. With no input rows,
        /// the output has one column and one row per field name with no values, and with no input
        /// columns, reading column 0 throws.
        /// </summary>
        public DataTable GenerateTransposedTable(DataTable inputTable)
        {
            DataTable outputTable = new DataTable();
            // Add columns by looping rows
            outputTable.Columns.Add(inputTable.Columns[0].ColumnName.ToString());

            foreach (DataRow Row in inputTable.Rows)
            {
                string RowColumnName = Row[0].ToString();
                // Two input rows with the same first value, or one equal to input column 0's name,
                // make this Add throw DuplicateNameException.
                outputTable.Columns.Add(RowColumnName);
            }
           

            // Add Rows by looping columns        
            for (int rCount = 1; rCount <= inputTable.Columns.Count - 1; rCount++)
            {
                // Column 0 of the input supplied the headers, so output rows start from input
                // column 1. Each such column becomes one output row whose first cell is that
                // column's name.
                DataRow NewRow = outputTable.NewRow();

                NewRow[0] = inputTable.Columns[rCount].ColumnName.ToString();
                for (int cCount = 0; cCount <= inputTable.Rows.Count - 1; cCount++)
                {
                    // Every value is stored as text. The cCount + 1 offset skips the name column.
                    string colValue = inputTable.Rows[cCount][rCount].ToString();
                    NewRow[cCount + 1] = colValue;
                }
                outputTable.Rows.Add(NewRow);
            }
            return outputTable;
        }

        /// <summary>
        /// Collapses consecutive records at the same calling-side first cell into one row. The row
        /// holds the cell, its address and coordinates, the record count, the summed duration, the
        /// first and last CALLDATE and the first and last CALLEDB. Only neighbours merge: cells A,
        /// A, B, A give rows A with count 2, B with 1 and A with 1. Each row is therefore one stay
        /// at a cell in Corrected's date order, not a total per cell.
        /// </summary>
        public DataTable CurrentSheetMapData()
        {
            DataTable SelectedSheet = Corrected();
            DataTable dtTemp2 = new DataTable();

            dtTemp2.Columns.Add("FIRSTCELLIDA");
            dtTemp2.Columns.Add("FirstcellidaAddress");
            dtTemp2.Columns.Add("Latitude");
            dtTemp2.Columns.Add("Langitude");
            dtTemp2.Columns.Add("Cnt");
            dtTemp2.Columns.Add("CALLDURATION");
            dtTemp2.Columns.Add("FirstDate");
            dtTemp2.Columns.Add("LastDate");
            dtTemp2.Columns.Add("FirstCaller");
            dtTemp2.Columns.Add("LastCaller");


            string column1 = "";
            string column2 = "";
            string column3 = "";
            string column4 = "";
            string CALLDATE = "";
            string CalledB = "";

            int cnt = 0;
            int CALLDURATION = 0;
            int flgAdd = 0;
            int FOUND = 0;

            for (int k = 0; k <= SelectedSheet.Rows.Count - 1; k++)
            {
                column1 = SelectedSheet.Rows[k]["FIRSTCELLIDA"].ToString();
                column2 = SelectedSheet.Rows[k]["FirstcellidaAddress"].ToString();
                column3 = SelectedSheet.Rows[k]["Latitude"].ToString();
                column4 = SelectedSheet.Rows[k]["Langitude"].ToString();
                CALLDATE = SelectedSheet.Rows[k]["CALLDATE"].ToString();
                CalledB = SelectedSheet.Rows[k]["CALLEDB"].ToString();
                // Each CALLDURATION must convert to a whole number. A DBNull or non-integer text
                // throws, and with no catch here the whole view fails.
                CALLDURATION = Convert.ToInt32(SelectedSheet.Rows[k]["CALLDURATION"]);
                FOUND = 0;
                // flgAdd records that the output has its first row. FOUND keeps the record that
                // created a row from also being merged into that row in the same pass.
                if (flgAdd == 0)
                {
                    cnt = 1;

                    dtTemp2.Rows.Add(column1, column2, column3, column4, cnt, CALLDURATION, CALLDATE, CALLDATE, CalledB, "");
                    flgAdd = 1;
                    FOUND = 1;
                }
                if (FOUND == 0)
                {
                    // Only the last output row is compared, which is what limits merging to
                    // consecutive records.
                    if (column1 == dtTemp2.Rows[dtTemp2.Rows.Count - 1]["FIRSTCELLIDA"].ToString())
                    {
                        var dr = dtTemp2.Rows[dtTemp2.Rows.Count - 1];
                        dr[0] = column1;
                        dr[1] = column2;
                        dr[2] = column3;
                        dr[3] = column4;
                        // The output columns were added without a type, so they hold strings, and
                        // the count and duration are parsed back to integers before adding.
                        // FirstDate and FirstCaller keep the run's start, while the last date and
                        // caller move to this record.
                        dr[4] = Convert.ToInt32(dtTemp2.Rows[dtTemp2.Rows.Count - 1]["Cnt"]) + 1;
                        dr[5] = Convert.ToInt32(dtTemp2.Rows[dtTemp2.Rows.Count - 1]["CALLDURATION"]) + CALLDURATION;
                        dr[6] = dtTemp2.Rows[dtTemp2.Rows.Count - 1]["FirstDate"];
                        dr[7] = CALLDATE;
                        dr[8] = dtTemp2.Rows[dtTemp2.Rows.Count - 1]["FirstCaller"];
                        dr[9] = CalledB;
                        dr.AcceptChanges();
                        dtTemp2.AcceptChanges();
                    }
                    else if (column1 != dtTemp2.Rows[dtTemp2.Rows.Count - 1]["FIRSTCELLIDA"].ToString())
                    {
                        cnt = 1;

                        // A cell change opens a new run with count 1 and this record as both first
                        // and last.
                        dtTemp2.Rows.Add(column1, column2, column3, column4, cnt, CALLDURATION, CALLDATE, CALLDATE, CalledB, CalledB);
                    }
                }
            }
            return dtTemp2;
        }

        /// <summary>
        /// Builds a one-row digest of the sheet in SQL and returns it transposed into name and
        /// value rows for display.
        /// </summary>
        public DataTable SummeryDtFn()
        {
            // Grouping by projectcode and sheetid after filtering on both yields one row, or none
            // when the sheet has no records. Each per-type count is a correlated subquery tied to
            // the outer row's project and sheet. The subscriber is the CallingA of the record with
            // the earliest CALLDATE, and its name comes from MobileData; with no match the name is
            // null. The leading '-' value, aliased '--', becomes the header pair once the row is
            // transposed.
            string sql2 = "	Select '-' '--', COUNT(*) TotalRecords,strftime('%d-%m-%Y %H:%M',MIN(CallDate)	) MinCallDate,strftime('%d-%m-%Y %H:%M',MAX(CallDate)) MaxCallDate,	(Select COUNT(*) from cdrtempall t where  CALLTYPE = 'CALL-IN' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   CALLIN,(Select COUNT(*) from cdrtempall t where CALLTYPE = 'CALL-Out' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   CALLOut,  (Select COUNT(*) from cdrtempall t where CALLTYPE = 'SMS-IN' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   SMSIN, (Select COUNT(*) from cdrtempall t where CALLTYPE = 'SMS-Out' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   SMSOut,  (Select COUNT(*) from cdrtempall t where CALLTYPE = 'CALL-IN-ROAMING' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   CALLINROAMING, (Select COUNT(*) from cdrtempall t where CALLTYPE = 'CALL-OUT-ROAMING' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   CALLOutROAMING,(Select COUNT(*) from cdrtempall t where CALLTYPE = 'SMS-IN-ROAMING' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   SMSINROAMING,  (Select COUNT(*) from cdrtempall t where CALLTYPE = 'SMS-OUT-ROAMING' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   SMSOutROAMING, (Select COUNT(*) from cdrtempall t where CALLTYPE = 'INTERNET' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   INTERNET,  (Select COUNT(*) from cdrtempall t where CALLTYPE = 'OTHER' and t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid)   OTHER,  (Select  CallingA from cdrtempall t where t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid order by CALLDATE Limit 1 )   SubscriberNo,( Select Name from MobileData where Mobile = (Select  CallingA from cdrtempall t where t.projectcode = tt.projectcode  and t.sheetid = tt.sheetid order by CALLDATE Limit 1 ))   SubscriberDetail   From cdrtempall tt where sheetid = '" + SqlValue(UtilClass.sheetid) + "' and projectcode = '" + SqlValue(UtilClass.projectcode) + "'  group by projectcode,sheetid";

            SQLiteDataLayer q = new SQLiteDataLayer();
            // Transposing turns the row's columns into rows, so TotalRecords, MinCallDate and the
            // others each become a name with its value beside it.
            return GenerateTransposedTable(q.CBFSDBReturnDataTable(sql2));
        }

        /// <summary>
        /// Groups in memory by CalledB, orders by Calls descending and keeps the listed columns in
        /// that order. ToTable throws if any named column is missing from the grouped table.
        /// </summary>
        public DataTable MaxCall(DataTable Newdt)
        {
            DataView myview = new DataView(GroupBymAXCALL("calledB", "calledB", Newdt));

            myview.Sort = "Calls DESC";

            return myview.ToTable(false, new string[16] { "Calls", "CalledB", "CalledBAddress", "FirstCall","LastCall", "Circle", "Call-In", "Call-Out", "SMS-In", "SMS-Out", "Call-In-Roaming", "Call-Out-Roaming", "SMS-In-Roaming", "SMS-Out-Roaming", "INTERNET", "OTHER" });
        }
        /// <summary>
        /// The first argument is overwritten, so grouping is always by CalledB, and the second
        /// argument names the column counted for Calls. The group column is unique, so adding a
        /// second record with the same number throws. The empty catch skips that record, which
        /// leaves the first record's circle and address. A record that fails for any other reason
        /// is skipped the same way.
        /// </summary>
        public DataTable GroupBymAXCALL(string i_sGroupByColumn, string i_sAggregateColumn, DataTable i_dSourceTable)
        {
            DataTable dtable = new DataTable();
            i_sGroupByColumn = "CalledB";
            DataColumn dcGroupBy = new DataColumn("CalledB");
            dcGroupBy.DataType = System.Type.GetType("System.String");
            dcGroupBy.Unique = true;
            dtable.Columns.Add(dcGroupBy);
            dtable.Columns.Add("Circle");
            dtable.Columns.Add("CalledBAddress");
            foreach (DataRow dr in i_dSourceTable.Rows)
            {
                try
                {
                    dtable.Rows.Add(dr["calledB"], dr["CalledBCircle"], dr["CalledBAddress"]);
                }
                catch (Exception ex)
                {
                }
            }
            // The count columns are added after the rows exist, so every row holds DBNull in them
            // until the loop below fills it.
            dtable.Columns.Add("Calls", typeof(int));
            dtable.Columns.Add("FirstCall", typeof(string));
            dtable.Columns.Add("LastCall", typeof(string));
            dtable.Columns.Add("Call-In", typeof(int));
            dtable.Columns.Add("Call-Out", typeof(int));
            dtable.Columns.Add("SMS-In", typeof(int));
            dtable.Columns.Add("SMS-Out", typeof(int));
            dtable.Columns.Add("Call-In-Roaming", typeof(int));
            dtable.Columns.Add("Call-Out-Roaming", typeof(int));
            dtable.Columns.Add("SMS-In-Roaming", typeof(int));
            dtable.Columns.Add("SMS-Out-Roaming", typeof(int));
            dtable.Columns.Add("INTERNET", typeof(int));
            dtable.Columns.Add("OTHER", typeof(int));

            foreach (DataRow dr in dtable.Rows)
            {
                try
                {
                    // Each figure is a separate Compute over the whole source with a filter on
                    // this number, so the work grows with numbers times records. String comparison
                    // in these filters follows the source table's CaseSensitive setting, which is
                    // false for a new DataTable, so 'CALL-Out' also matches CALL-OUT. If any step
                    // throws, the catch leaves this row's remaining figures as DBNull.
                    dr["Calls"] = i_dSourceTable.Compute("Count(" + i_sAggregateColumn + ")", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'");
                    SetFirstAndLastCall(dr, i_dSourceTable, i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'");
                    dr["Call-In"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN'");
                    dr["Call-Out"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out'");
                    dr["SMS-IN"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN'");
                    dr["SMS-Out"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and Calltype='SMS-Out'");
                    dr["Call-In-Roaming"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN-Roaming'");
                    dr["Call-Out-Roaming"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out-Roaming'");
                    dr["SMS-IN-Roaming"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN-Roaming'");
                    dr["SMS-Out-Roaming"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-Out-Roaming'");
                    dr["INTERNET"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='INTERNET'");
                    dr["OTHER"] = i_dSourceTable.Compute("Count(CalledB)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='OTHER'");
                }
                catch (Exception ex)
                {
                }
            }
            return dtable;
        }

        /// <summary>
        /// Groups the given table by the called number's circle and sorts the circles
        /// alphabetically. There is no total column, only one count per call type.
        /// </summary>
        public DataTable MaxCircleCall(DataTable Newdt)
        {
            DataView myview = new DataView(GroupByCircleCall("calledB", "calledB", Newdt));

            myview.Sort = "OperatorCircle ASC";
            return myview.ToTable(false, new string[11] { "OperatorCircle", "Call-In", "Call-Out", "SMS-In", "SMS-Out", "Call-In-Roaming", "Call-Out-Roaming", "SMS-In-Roaming", "SMS-Out-Roaming", "INTERNET", "OTHER" });
        }
        /// <summary>
        /// This grouping changes its input: it adds an OperatorCircle column to the caller's table
        /// and fills it. The catch ignores the DuplicateNameException raised when the table already
        /// has that column, so a second call reuses and overwrites the column.
        /// </summary>
        public DataTable GroupByCircleCall(string i_sGroupByColumn, string i_sAggregateColumn, DataTable i_dSourceTable)
        {
            try
            {
                i_dSourceTable.Columns.Add("OperatorCircle");
            }
            catch (Exception ex)
            {
            }
            DataTable dtable = new DataTable();
            i_sGroupByColumn = "OperatorCircle";
            DataColumn dcGroupBy = new DataColumn("OperatorCircle");
            dcGroupBy.DataType = System.Type.GetType("System.String");
            dcGroupBy.Unique = true;
            dtable.Columns.Add(dcGroupBy);
            foreach (DataRow dr in i_dSourceTable.Rows)
            {
                try
                {
                    // Keeps the text before the first comma. A missing or empty circle becomes
                    // UnKnown, so records with no operator match still land in one group.
                    dr["OperatorCircle"] = dr["CalledBOperatorCircle"].ToString().Split(',')[0];
                    if (string.IsNullOrEmpty(dr["OperatorCircle"].ToString()))
                    {
                        dr["OperatorCircle"] = "UnKnown";
                    }
                }
                catch (Exception ex)
                {
                    dr["OperatorCircle"] = "UnKnown";
                }

                try
                {
                    // The unique column turns this into a distinct list, because adding a circle
                    // that is already present throws and is ignored.
                    dtable.Rows.Add(dr["OperatorCircle"]);
                }
                catch (Exception ex)
                {
                }
            }
            dtable.Columns.Add("Call-In", typeof(int));
            dtable.Columns.Add("Call-Out", typeof(int));
            dtable.Columns.Add("SMS-In", typeof(int));
            dtable.Columns.Add("SMS-Out", typeof(int));
            dtable.Columns.Add("Call-In-Roaming", typeof(int));
            dtable.Columns.Add("Call-Out-Roaming", typeof(int));
            dtable.Columns.Add("SMS-In-Roaming", typeof(int));
            dtable.Columns.Add("SMS-Out-Roaming", typeof(int));
            dtable.Columns.Add("INTERNET", typeof(int));
            dtable.Columns.Add("OTHER", typeof(int));

            foreach (DataRow dr in dtable.Rows)
            {
                try
                {
                    // Each figure is a Compute over the whole source, filtered to this circle and
                    // one call type. If one throws, the catch leaves the rest of the row as
                    // DBNull.
                    dr["Call-In"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN'");
                    dr["Call-Out"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out'");
                    dr["SMS-IN"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN'");
                    dr["SMS-Out"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and Calltype='SMS-Out'");
                    dr["Call-In-Roaming"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN-Roaming'");
                    dr["Call-Out-Roaming"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out-Roaming'");
                    dr["SMS-IN-Roaming"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN-Roaming'");
                    dr["SMS-Out-Roaming"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-Out-Roaming'");
                    dr["INTERNET"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='INTERNET'");
                    dr["OTHER"] = i_dSourceTable.Compute("Count(OperatorCircle)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='OTHER'");
                }
                catch (Exception ex)
                {
                }
            }

            return dtable;
        }

        /// <summary>
        /// Keeps the first and the last record of each calendar day, using two passes over separate
        /// copies of the input. Records on day one at 09:00, 12:00 and 18:00 and on day two at
        /// 08:00 give day one's 09:00 and 18:00, then day two's 08:00 twice, because a lone record
        /// is both first and last. Days are found by comparing neighbours, so the input must be in
        /// date order. The result keeps the helper columns DeleteFlag, TempDate and Order.
        /// </summary>
        public DataTable DailyFirstLastSheet(DataTable dt)
        {
            DataTable firscalDt = dt.Copy();
            try
            {
                // The catch lets the method run on a table that already has these helper columns.
                // TempDate is typed DateTime so that the final sort goes by date, not by day-first
                // text.
                firscalDt.Columns.Add("DeleteFlag");
                firscalDt.Columns.Add("TempDate", typeof(System.DateTime));
                firscalDt.Columns.Add("Order", typeof(System.Int16));
            }
            catch (Exception ex)
            {
            }
            string previous = "";
            foreach (DataRow dr in firscalDt.Rows)
            {
                string currentcalldate = "";
                // The first ten characters are the dd-MM-yyyy part of CallDate. A shorter value
                // throws ArgumentOutOfRangeException, and nothing here catches it.
                currentcalldate = dr["CallDate"].ToString().Substring(0, 10);
                dr["TempDate"] = DateTime.ParseExact(currentcalldate, "dd-MM-yyyy", CultureInfo.InvariantCulture);
                // Order 1 marks a first-of-day record so that it sorts ahead of the same day's
                // last record, which gets Order 2. The string converts into the Int16 column.
                dr["Order"] = "1";
                // A record is the first of its day when its date text differs from the previous
                // record's.
                if (previous != currentcalldate)
                {
                    previous = currentcalldate;
                    dr["DeleteFlag"] = "No";
                }
                else
                {
                    dr["DeleteFlag"] = "Yes";
                }
            }

            // ToTable copies only the rows the filter shows, with all their columns.
            DataView dv = firscalDt.DefaultView;
            dv.RowFilter = "DeleteFlag = 'No'";
            firscalDt = dv.ToTable();



            DataTable dt1 = dt.Copy();
            try
            {
                dt1.Columns.Add("DeleteFlag");
                dt1.Columns.Add("TempDate", typeof(System.DateTime));
                dt1.Columns.Add("Order", typeof(System.Int16));
            }
            catch (Exception ex)
            {
            }
            int i = 0;

            i = 0;
            for (; i <= dt1.Rows.Count - 1; i++)
            {
                string calldateprv = "";
                string calldate = "";

                calldateprv = dt1.Rows[i]["CallDate"].ToString().Substring(0, 10);

                dt1.Rows[i]["TempDate"] = System.DateTime.ParseExact(calldateprv, "dd-MM-yyyy", CultureInfo.InvariantCulture);
                dt1.Rows[i]["Order"] = "2";
                try
                {
                    // Reading past the last row throws and is caught, which leaves calldate empty.
                    // The final record therefore always counts as the last of its day.
                    calldate = dt1.Rows[i + 1]["CallDate"].ToString().Substring(0, 10);

                }
                catch (Exception ex)
                {
                }

                // A record is the last of its day when the next record's date differs.
                if (calldate != calldateprv)
                {
                    dt1.Rows[i]["DeleteFlag"] = "No";
                }
                else
                {
                    dt1.Rows[i]["DeleteFlag"] = "Yes";
                }
            }


            DataView dv2 = dt1.DefaultView;
            dv2.RowFilter = "DeleteFlag = 'No'";
            dt1 = dv2.ToTable();

            // Neither table has a primary key, so Merge appends the last-of-day rows after the
            // first-of-day rows.
            firscalDt.Merge(dt1);



            DataView view = firscalDt.DefaultView;
            // Sorting by date, then by Order, puts each day's first record before its last.
            view.Sort = "TempDate Asc,Order Asc";

            firscalDt = view.ToTable();
            return firscalDt;
        }

        /// <summary>
        /// Groups by CalledB with summed durations and sorts by the numeric Callduration column,
        /// largest first. It then keeps only the text columns, so the row order follows total
        /// seconds, not the displayed text.
        /// </summary>
        public DataTable MaXDuration(DataTable Newdt)
        {
            DataView myview = new DataView(GroupBymAXDuration("CalledB", "Callduration", Newdt));

            myview.Sort = "Callduration DESC";

            return myview.ToTable(false, new string[16] { "TotalDuration", "CalledB", "CalledBAddress", "Circle","FirstCall", "LastCall", "TotalCall-In", "TotalCall-Out", "TotalSMS-In", "TotalSMS-Out", "TotalCall-In-Roaming", "TotalCall-Out-Roaming", "TotalSMS-In-Roaming", "TotalSMS-Out-Roaming", "TotalINTERNET", "TotalOTHER" });

        }
        /// <summary>
        /// Groups by CalledB as GroupBymAXCALL does, but fills Circle from CalledBMobileOperator.
        /// For the total and for each call type it adds a seconds column and a text column in
        /// HH:mm:ss form with the record count in brackets.
        /// </summary>
        public DataTable GroupBymAXDuration(string i_sGroupByColumn, string i_sAggregateColumn, DataTable i_dSourceTable)
        {
            DataTable dtable = new DataTable();
            i_sGroupByColumn = "CalledB";
            DataColumn dcGroupBy = new DataColumn("CalledB");
            dcGroupBy.DataType = System.Type.GetType("System.String");
            dcGroupBy.Unique = true;
            dtable.Columns.Add(dcGroupBy);
            dtable.Columns.Add("Circle");
            dtable.Columns.Add("CalledBAddress");
            foreach (DataRow dr in i_dSourceTable.Rows)
            {
                try
                {
                    // The unique CalledB column makes a repeated number throw, and the catch keeps
                    // the first record's values.
                    dtable.Rows.Add(dr["calledB"], dr["CalledBMobileOperator"], dr["CalledBAddress"]);
                }
                catch (Exception ex)
                {
                }
            }
            dtable.Columns.Add("Callduration", typeof(int));
            dtable.Columns.Add("TotalDuration", typeof(string));
            dtable.Columns.Add("FirstCall", typeof(string));
            dtable.Columns.Add("LastCall", typeof(string));
            dtable.Columns.Add("Call-In", typeof(int));
            dtable.Columns.Add("TotalCall-In", typeof(string));
            dtable.Columns.Add("Call-Out", typeof(int));
            dtable.Columns.Add("TotalCall-Out", typeof(string));
            dtable.Columns.Add("SMS-In", typeof(int));
            dtable.Columns.Add("TotalSMS-In", typeof(string));
            dtable.Columns.Add("SMS-Out", typeof(int));
            dtable.Columns.Add("TotalSMS-Out", typeof(string));
            dtable.Columns.Add("Call-In-Roaming", typeof(int));
            dtable.Columns.Add("TotalCall-In-Roaming", typeof(string));
            dtable.Columns.Add("Call-Out-Roaming", typeof(int));
            dtable.Columns.Add("TotalCall-Out-Roaming", typeof(string));
            dtable.Columns.Add("SMS-In-Roaming", typeof(int));
            dtable.Columns.Add("TotalSMS-In-Roaming", typeof(string));
            dtable.Columns.Add("SMS-Out-Roaming", typeof(int));
            dtable.Columns.Add("TotalSMS-Out-Roaming", typeof(string));
            dtable.Columns.Add("INTERNET", typeof(int));
            dtable.Columns.Add("TotalINTERNET", typeof(string));
            dtable.Columns.Add("OTHER", typeof(int));
            dtable.Columns.Add("TotalOTHER", typeof(string));

            foreach (DataRow dr in dtable.Rows)
            {

                // Field<string> requires the source's group and duration columns to hold strings,
                // and any other stored type throws InvalidCastException; this loop has no catch. A
                // null duration converts to 0, and a sum over no rows gives 0.
                dr["Callduration"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString()).Sum(row => Convert.ToDecimal(row.Field<string>(i_sAggregateColumn)));

                // The seconds become the ticks of a DateTime counted from midnight of day one, so
                // HH wraps at 24 hours: 90000 seconds shows as 01:00:00. The format drops
                // fractions of a second.
                TimeSpan tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["Callduration"]));
                DateTime dtemp = new DateTime(tPH.Ticks);
                dr["TotalDuration"] = dtemp.ToString("HH:mm:ss");
                // Appends the record count, so 3725 seconds over 4 records reads 01:02:05 ( 4 ).
                // The per-type fields below use the same pattern without spaces inside the
                // brackets.
                dr["TotalDuration"] = dr["TotalDuration"] + " ( " + i_dSourceTable.Compute("Count(" + i_sAggregateColumn + ")", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'") + " )";
                SetFirstAndLastCall(dr, i_dSourceTable, i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'");

                // Each call type repeats the same three steps: sum this number's durations of that
                // type, render the sum as HH:mm:ss, then append that type's record count. Column
                // names are matched case-insensitively, so CALL-IN and Call-In reach the same
                // column.
                dr["Call-In"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "CALL-IN").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["Call-In"] == DBNull.Value) { dr["Call-In"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["CALL-IN"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalCall-In"] = dtemp.ToString("HH:mm:ss");
                dr["TotalCall-In"] = dr["TotalCall-In"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN'") + ")";

                dr["Call-Out"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "CALL-Out").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["Call-Out"] == DBNull.Value) { dr["Call-Out"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["CALL-Out"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalCall-Out"] = dtemp.ToString("HH:mm:ss");
                dr["TotalCall-Out"] = dr["TotalCall-Out"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out'") + ")";

                dr["SMS-IN"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "SMS-IN").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["SMS-IN"] == DBNull.Value) { dr["SMS-IN"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["SMS-IN"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalSMS-In"] = dtemp.ToString("HH:mm:ss");
                dr["TotalSMS-In"] = dr["TotalSMS-In"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN'") + ")";

                dr["SMS-Out"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "SMS-Out").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["SMS-Out"] == DBNull.Value) { dr["SMS-Out"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["SMS-Out"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalSMS-Out"] = dtemp.ToString("HH:mm:ss");
                dr["TotalSMS-Out"] = dr["TotalSMS-Out"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and Calltype='SMS-Out'") + ")";

                dr["Call-In-Roaming"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "CALL-IN-Roaming").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["Call-in-Roaming"] == DBNull.Value) { dr["Call-in-Roaming"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["CALL-IN-Roaming"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalCall-In-Roaming"] = dtemp.ToString("HH:mm:ss");
                dr["TotalCall-In-Roaming"] = dr["TotalCall-In-Roaming"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN-Roaming'") + ")";

                dr["Call-Out-Roaming"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "CALL-Out-Roaming").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["Call-Out-Roaming"] == DBNull.Value) { dr["Call-Out-Roaming"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["CALL-Out-Roaming"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalCall-Out-Roaming"] = dtemp.ToString("HH:mm:ss");
                dr["TotalCall-Out-Roaming"] = dr["TotalCall-Out-Roaming"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out-Roaming'") + ")";

                dr["SMS-IN-Roaming"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "SMS-IN-Roaming").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["SMS-IN-Roaming"] == DBNull.Value) { dr["SMS-IN-Roaming"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["SMS-IN-Roaming"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalSMS-In-Roaming"] = dtemp.ToString("HH:mm:ss");
                dr["TotalSMS-In-Roaming"] = dr["TotalSMS-In-Roaming"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN-Roaming'") + ")";

                dr["SMS-Out-Roaming"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "SMS-Out-Roaming").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["SMS-Out-Roaming"] == DBNull.Value) { dr["SMS-Out-Roaming"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["SMS-Out-Roaming"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalSMS-Out-Roaming"] = dtemp.ToString("HH:mm:ss");
                dr["TotalSMS-Out-Roaming"] = dr["TotalSMS-Out-Roaming"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-Out-Roaming'") + ")";

                dr["INTERNET"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "INTERNET").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["INTERNET"] == DBNull.Value) { dr["INTERNET"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["INTERNET"]));
                dtemp = new DateTime(tPH.Ticks);
                // TotalInternet reaches the TotalINTERNET column because the lookup ignores case.
                dr["TotalInternet"] = dtemp.ToString("HH:mm:ss");
                dr["TotalInternet"] = dr["TotalInternet"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='INTERNET'") + ")";

                dr["OTHER"] = i_dSourceTable.AsEnumerable().Where(row => row.Field<string>(i_sGroupByColumn) == dr[i_sGroupByColumn].ToString() && row.Field<string>("CallType") == "OTHER").Sum(row => Convert.ToDecimal(row.Field<string>("Callduration")));
                if (dr["OTHER"] == DBNull.Value) { dr["OTHER"] = 0; }
                tPH = TimeSpan.FromSeconds(Convert.ToDouble(dr["OTHER"]));
                dtemp = new DateTime(tPH.Ticks);
                dr["TotalOTHER"] = dtemp.ToString("HH:mm:ss");
                dr["TotalOTHER"] = dr["TotalOTHER"] + "(" + i_dSourceTable.Compute("Count(Callduration)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='OTHER'") + ")";
            }

            return dtable;
        }

        /// <summary>
        /// Reduces each calendar day to one row that holds the time, called number and cell of the
        /// day's first record and of its last record. With day d1 holding r1, r2 and r3 and day d2
        /// holding r4, the rows are d1 with r1 first and r3 last, and d2 with r4 first and empty
        /// last fields. The last fields stay empty because they are filled only from a second
        /// record. The input must be in date order, and on any exception the rows built so far are
        /// returned.
        /// </summary>
        public DataTable DailyFirstLastLocation(DataTable Dailydt)
        {
            DataTable DailyDT = new DataTable();
            DataTable FirstLastDt = new DataTable();
            try
            {
                DailyDT = Dailydt.Copy();
                int dtRowCount = 0;
                FirstLastDt.Columns.Add("CallDate");
                FirstLastDt.Columns.Add("FirstCallTime");
                FirstLastDt.Columns.Add("FirstCalledB");
                FirstLastDt.Columns.Add("FirstCalledBaddress");
                FirstLastDt.Columns.Add("FirstCellIDA");
                FirstLastDt.Columns.Add("FirstCellIDAaddress");

                FirstLastDt.Columns.Add("LastCallTime");
                FirstLastDt.Columns.Add("LastCalledB");
                FirstLastDt.Columns.Add("LastCalledBaddress");
                FirstLastDt.Columns.Add("LastCellIDA");
                FirstLastDt.Columns.Add("LastCellIDAaddress");

                string currDate = null;
                string currTime = null;
                string currCalledB = null;
                string currCalledBaddress = null;
                string currFirstCellIDA = null;
                string currFirstCellIDAaddress = null;

                string nextTime = null;
                string nextCalledB = null;
                string nextCalledBaddress = null;
                string nextFirstCellIDA = null;
                string nextFirstCellIDAaddress = null;

                // FlgInsert is true when the current record opens a new day, and only then are the
                // first-record values captured.
                bool FlgInsert = true;
                while (dtRowCount < DailyDT.Rows.Count)
                {
                    // lastRow stops the look-ahead at the end of the table and forces the final
                    // day to be written.
                    bool lastRow = dtRowCount + 1 >= DailyDT.Rows.Count;
                    string DTCurrDate = DailyDT.Rows[dtRowCount]["CallDate"].ToString().Substring(0, 10);
                    string UdtCurrDate = DTCurrDate.Split('-')[2] + '-' + DTCurrDate.Split('-')[1] + '-' + DTCurrDate.Split('-')[0];

                    string DTNewDate = lastRow ? "" : DailyDT.Rows[dtRowCount + 1]["CallDate"].ToString().Substring(0, 10);
                    string UDTNewDate = lastRow ? "" : DTNewDate.Split('-')[2] + '-' + DTNewDate.Split('-')[1] + '-' + DTNewDate.Split('-')[0];

                    currDate = DTCurrDate;

                    if (FlgInsert == true)
                    {


                        // The Replace calls strip a leading date from the CallTime text. Corrected
                        // already formats CALLTIME as hour, minute and second only, so nothing is
                        // removed from its rows.
                        currTime = DailyDT.Rows[dtRowCount]["CallTime"].ToString().Replace("1/1/1900 ", "").Replace("2000-01-01 ", "");
                        currCalledB = DailyDT.Rows[dtRowCount]["CalledB"].ToString();
                        currCalledBaddress = DailyDT.Rows[dtRowCount]["CalledBaddress"].ToString();
                        currFirstCellIDA = DailyDT.Rows[dtRowCount]["FirstCellIDA"].ToString();
                        currFirstCellIDAaddress = DailyDT.Rows[dtRowCount]["FirstCellIDAaddress"].ToString();
                    }
                    //if the date is same
                    if (!lastRow && DTCurrDate.ToString().Substring(0, 10) == DTNewDate.ToString().Substring(0, 10))
                    {
                        dtRowCount++;
                        nextTime = DailyDT.Rows[dtRowCount]["CallTime"].ToString().Replace("1/1/1900 ", "").Replace("2000-01-01 ", "");
                        nextCalledB = DailyDT.Rows[dtRowCount]["CalledB"].ToString();
                        nextCalledBaddress = DailyDT.Rows[dtRowCount]["CalledBaddress"].ToString();
                        nextFirstCellIDA = DailyDT.Rows[dtRowCount]["FirstCellIDA"].ToString();
                        nextFirstCellIDAaddress = DailyDT.Rows[dtRowCount]["FirstCellIDAaddress"].ToString();
                        FlgInsert = false;
                    }
                    //if the date is different
                    else
                    {
                        // The row is written when the day ends. The last-record values are then
                        // reset, so a following one-record day gets empty last fields instead of
                        // the previous day's values.
                        FirstLastDt.Rows.Add(currDate, currTime, currCalledB, currCalledBaddress, currFirstCellIDA, currFirstCellIDAaddress, nextTime, nextCalledB, nextCalledBaddress, nextFirstCellIDA, nextFirstCellIDAaddress);

                        FlgInsert = true;
                        dtRowCount++;

                        nextTime = "";
                        nextCalledB = "";
                        nextCalledBaddress = "";
                        nextFirstCellIDA = "";
                        nextFirstCellIDAaddress = "";
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return FirstLastDt;
        }

        /// <summary>
        /// Groups by the calling side's first cell, sorts by Calls descending and keeps the listed
        /// columns in order.
        /// </summary>
        public DataTable MaXTL(DataTable Newdt)
        {
            DataView myview = new DataView(GroupBymAXTl("firstcellida", "firstcellida", Newdt));

            myview.Sort = "Calls DESC";
            return myview.ToTable(false, new string[15] { "Calls", "firstcellida", "TowerAddress", "FirstCall", "LastCall", "Call-In", "Call-Out", "SMS-In", "SMS-Out", "Call-In-Roaming", "Call-Out-Roaming", "SMS-In-Roaming", "SMS-Out-Roaming", "INTERNET", "OTHER" });
        }
        /// <summary>
        /// The first argument is overwritten, so grouping is always by FirstCellIdA. A repeated
        /// cell makes the unique column throw, and the catch keeps the first record's address.
        /// </summary>
        public DataTable GroupBymAXTl(string i_sGroupByColumn, string i_sAggregateColumn, DataTable i_dSourceTable)
        {
            DataTable dtable = new DataTable();
            i_sGroupByColumn = "FirstCellIdA";
            DataColumn dcGroupBy = new DataColumn("FirstCellIdA");
            dcGroupBy.DataType = System.Type.GetType("System.String");
            dcGroupBy.Unique = true;
            dtable.Columns.Add(dcGroupBy);
            dtable.Columns.Add("TowerAddress");
            foreach (DataRow dr in i_dSourceTable.Rows)
            {
                try
                {
                    dtable.Rows.Add(dr["FirstCellIdA"], dr["FirstcellidaAddress"]);
                }
                catch (Exception ex)
                {
                }
            }
            dtable.Columns.Add("Calls", typeof(int));
            dtable.Columns.Add("Call-In", typeof(int));
            dtable.Columns.Add("Call-Out", typeof(int));
            dtable.Columns.Add("SMS-In", typeof(int));
            dtable.Columns.Add("SMS-Out", typeof(int));
            dtable.Columns.Add("Call-In-Roaming", typeof(int));
            dtable.Columns.Add("Call-Out-Roaming", typeof(int));
            dtable.Columns.Add("SMS-In-Roaming", typeof(int));
            dtable.Columns.Add("SMS-Out-Roaming", typeof(int));
            dtable.Columns.Add("INTERNET", typeof(int));
            dtable.Columns.Add("OTHER", typeof(int));
            dtable.Columns.Add("FirstCall", typeof(string));
            dtable.Columns.Add("LastCall", typeof(string));

            foreach (DataRow dr in dtable.Rows)
            {
                // A null cell ID is stored as 0 before the filters are built from it.
                if (dr[0] == DBNull.Value)
                {
                    try
                    {
                        dr[0] = "0";
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // This loop has no catch, so a failing Compute or date parse ends the whole method
                // with the exception.
                dr["Calls"] = i_dSourceTable.Compute("Count(" + i_sAggregateColumn + ")", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'");
                dr["Call-In"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN'");
                dr["Call-Out"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out'");
                dr["SMS-IN"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN'");
                dr["SMS-Out"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and Calltype='SMS-Out'");
                dr["Call-In-Roaming"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-IN-Roaming'");
                dr["Call-Out-Roaming"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='CALL-Out-Roaming'");
                dr["SMS-IN-Roaming"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-IN-Roaming'");
                dr["SMS-Out-Roaming"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='SMS-Out-Roaming'");
                dr["INTERNET"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='INTERNET'");
                dr["OTHER"] = i_dSourceTable.Compute("Count(FirstCellIdA)", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'  and CallType='OTHER'");
                SetFirstAndLastCall(dr, i_dSourceTable, i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'");
            }

            return dtable;
        }

        /// <summary>
        /// Groups by IMEIA, sorts by Calls descending and keeps the count, the IMEIA, the handset
        /// detail and the numbers used with it.
        /// </summary>
        public DataTable MAXIMEIA(DataTable Newdt)
        {
            DataView myview = new DataView(GroupBymAXimei("IMEIA", "IMEIA", Newdt));

            myview.Sort = "Calls DESC";
            return myview.ToTable(false, new string[4] { "Calls", "IMEIA", "HandsetDetail", "UsedNumbers" });
        }
        /// <summary>
        /// Grouping is always by IMEIA. The unique column keeps one row per IMEIA with the first
        /// record's HandsetDetail, and the catch skips duplicates.
        /// </summary>
        public DataTable GroupBymAXimei(string i_sGroupByColumn, string i_sAggregateColumn, DataTable i_dSourceTable)
        {
            DataTable dtable = new DataTable();
            i_sGroupByColumn = "IMEIA";
            DataColumn dcGroupBy = new DataColumn("IMEIA");
            dcGroupBy.DataType = System.Type.GetType("System.String");
            dcGroupBy.Unique = true;
            dtable.Columns.Add(dcGroupBy);
            dtable.Columns.Add("HandsetDetail");
            foreach (DataRow dr in i_dSourceTable.Rows)
            {
                try
                {
                    dtable.Rows.Add(dr["IMEIA"], dr["HandsetDetail"]);
                }
                catch (Exception ex)
                {
                }
            }
            dtable.Columns.Add("Calls", typeof(int));
            dtable.Columns.Add("UsedNumbers", typeof(string));
            
            foreach (DataRow dr in dtable.Rows)
            {
                try
                {

                    // Calls counts the records with this IMEIA whose counted column is not null.
                    dr["Calls"] = i_dSourceTable.Compute("Count(" + i_sAggregateColumn + ")", i_sGroupByColumn + " = '" + dr[i_sGroupByColumn] + "'");

                    DataView myview = new DataView(i_dSourceTable);
                    myview.RowFilter = "IMEIA = '" + dr["IMEIA"] + "'";

                    // Takes the distinct CallingA values for this IMEIA in the order they first
                    // appear and joins them with a comma and a space. Records from A, A and B give
                    // Calls 3 and UsedNumbers "A, B".
                    DataTable dt = myview.ToTable(true, "CallingA");
                    string result = string.Join(", ", dt.Rows.OfType<DataRow>().Select(r => r[0].ToString()));
                    dr["UsedNumbers"] = result;

                }
                catch (Exception ex)
                {
                }
            }
            
            return dtable;
        }

        /// <summary>
        /// Consecutive records that share both IMEIA and IMSIA are merged into one span, compared
        /// case-insensitively. Each span holds the mobile number, its from and to dates, the record
        /// count, the total duration and the first and last cell. CallDate is read in the day-first
        /// form Corrected writes, whatever the device culture. If an exception occurs, the rows
        /// built so far are returned.
        /// </summary>
        public DataTable DailyIMEIATracking(DataTable Newdt)
        {
            DataTable dtTemp1 = new DataTable();
            try
            {



                // Works on a copy, so reading it leaves the caller's table untouched.
                DataTable dt1 = Newdt.Copy();

                int i = 0;

                dtTemp1.Columns.Add("Mobile");
                dtTemp1.Columns.Add("IMSIA");
                dtTemp1.Columns.Add("IMEIA");
                dtTemp1.Columns.Add("FromCallDate");
                dtTemp1.Columns.Add("ToCallDate");

                dtTemp1.Columns.Add("TotalCalls");
                dtTemp1.Columns.Add("TotalCallDuration");
                dtTemp1.Columns.Add("HandsetDetail");
                dtTemp1.Columns.Add("FirstCellIDA");
                dtTemp1.Columns.Add("FirstCellIDAAddress");
                dtTemp1.Columns.Add("LastCellIDA");
                dtTemp1.Columns.Add("LastCellIDAAddress");

                string mmobile, mimsi, mcalldate, mimeia, tomcalldate;
                int mnos, mtotalduration;
                string rowCell = "";
                string otherEndCell = "";
                string rowCellAddress = "";
                string otherEndCellAddress = "";
                int flg = 0;

                for (; i < dt1.Rows.Count; i++)
                {
                    //record calling 
                    mmobile = dt1.Rows[i]["CallingA"].ToString();
                    mimsi = dt1.Rows[i]["IMSIA"].ToString();
                    // The parsed date is turned back into text with ToString(), which uses the
                    // device's current culture, so FromCallDate and ToCallDate read differently
                    // across cultures.
                    mcalldate = CallDate(dt1.Rows[i]["CallDate"]).ToString();
                    mimeia = dt1.Rows[i]["IMEIA"].ToString();

                    // otherEndCell holds the index of the span's first row until the span closes.
                    // It then holds that row's cell ID.
                    if (otherEndCell == "")
                    {
                        otherEndCell = i.ToString();

                    }

                    // rowCell starts as this row's cell. That value stays the span's first cell
                    // when the span runs to the end of the table.
                    rowCell = dt1.Rows[i]["FirstCellIDA"].ToString();
                    rowCellAddress = dt1.Rows[i]["FirstCellIDAAddress"].ToString();
                    tomcalldate = CallDate(dt1.Rows[i]["CallDate"]).ToString();
                    mnos = 1;

                    int rowval = i + 1;

                    // Durations must be whole numbers. Anything else throws and ends the method
                    // through the outer catch, which returns the rows built so far.
                    mtotalduration = Convert.ToInt32(dt1.Rows[i]["CALLDuration"]);
                    flg = 0;

                    // Extends the span while the next record keeps the same IMEIA and IMSIA,
                    // counting that record and adding its duration. Traced with keys A, A, B, B,
                    // B: the first span covers rows 0 and 1 and stops at row 2, and the second
                    // covers rows 2 to 4 and ends at the end of the table.
                    while (rowval < dt1.Rows.Count)
                    {
                        // Setting i to the row before rowval makes the outer loop's i++ land on
                        // the first row of the next span once this span closes.
                        i = rowval - 1;


                        // On a key change the span closes. Its first cell is read from the saved
                        // index, and its last cell from row i, the final row of the span.
                        if (mimeia.ToUpper() != dt1.Rows[rowval]["IMEIA"].ToString().ToUpper() || mimsi.ToUpper() != dt1.Rows[rowval]["IMSIA"].ToString().ToUpper())
                        {
                            rowval = dt1.Rows.Count;
                            int k = Convert.ToInt32(otherEndCell);
                            otherEndCell = dt1.Rows[k]["FirstCellIDA"].ToString();
                            otherEndCellAddress = dt1.Rows[k]["FirstCellIDAAddress"].ToString();

                            rowCell = dt1.Rows[i]["FirstCellIDA"].ToString();
                            rowCellAddress = dt1.Rows[i]["FirstCellIDAAddress"].ToString();
                            flg = 1;
                            break;
                        }
                        // When the span reaches the final record, i moves to it, so the outer loop
                        // ends afterwards instead of starting a new span at that record.
                        if (rowval == dt1.Rows.Count - 1) { i = rowval; }


                        tomcalldate = CallDate(dt1.Rows[rowval]["CallDate"]).ToString();
                        rowval++;
                        mnos++;

                        mtotalduration += Convert.ToInt32(dt1.Rows[rowval - 1]["CALLDuration"]);


                    }
                    string showDurTime = "";

                    // HH:mm:ss taken from a DateTime wraps at 24 hours, so a span longer than a
                    // day shows only the remainder.
                    TimeSpan tPH = TimeSpan.FromSeconds(mtotalduration);
                    DateTime dtemp = new DateTime(tPH.Ticks);
                    showDurTime = dtemp.ToString("HH:mm:ss");

                    // Both branches write the span's first cell before its last, although the
                    // variables swap roles between them. HandsetDetail is left empty in both.
                    if (flg == 1)
                    {

                        dtTemp1.Rows.Add(mmobile, mimsi, mimeia, mcalldate, tomcalldate, mnos, showDurTime, "", otherEndCell, otherEndCellAddress, rowCell, rowCellAddress);
                    }
                    else
                    {
                        // A span that ran to the end of the table takes its last cell from the
                        // final record.
                        otherEndCell = dt1.Rows[rowval - 1]["FirstCellIDA"].ToString();
                        otherEndCellAddress = dt1.Rows[rowval - 1]["FirstCellIDAAddress"].ToString();

                        dtTemp1.Rows.Add(mmobile, mimsi, mimeia, mcalldate, tomcalldate, mnos, showDurTime, "", rowCell, rowCellAddress, otherEndCell, otherEndCellAddress);
                    }
                    // Clearing otherEndCell lets the next span store its own start index.
                    otherEndCell = "";

                }
            }
            catch (Exception ex)
            { }
            return dtTemp1;
        }


    }
}
