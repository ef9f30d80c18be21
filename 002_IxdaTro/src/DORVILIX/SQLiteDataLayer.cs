/*
 * Wraps access to a local SQLite file for projects, sheets and call-record rows, plus a few
 * readers that go through System.Data.SqlClient instead. The constructor builds two connection
 * strings from the local application-data folder and then calls CBFSDatabaseManager, which creates
 * the file and its three tables if the file does not exist yet. Each query method makes its own
 * connection object rather than sharing one. Most methods use _dbPathconnectionString or
 * _connectionString; the Tower, Name and MobileData readers build their own from static paths or
 * take one from the caller. Project and sheet state travels through static UtilClass fields:
 * CreateProject sets projectcode, SheetList reads it, and SaveDataTable writes it into every
 * copied row and then sets sheetid and sheetname.
 */
using System;
using System.Text.RegularExpressions;
using System.Data;
using Mono.Data.Sqlite;
using System.IO;


namespace DORVILIX
{
    public class SQLiteDataLayer
    {
        private SqliteConnection myConnection = new SqliteConnection();
        private DataSet myDataSet = new DataSet();
        private SqliteDataAdapter[] myDataAdapter;
        private DataRow myWorkRow;

        public string IPAddress, Password, SQLStmt, UserId;

        /// <summary>
        /// Resolves to the platform's per-user local application-data folder. Both database paths
        /// built in the constructor are rooted here.
        /// </summary>
        public string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// Overwritten in the constructor by a string built from folderPath and cdrpathvalue, so
        /// this initial value only holds until construction finishes.
        /// </summary>
        public string _connectionString = IxdaTro.DB.Constants.DatabasePath;
        
        public string DB_CBFS_FILENAME = IxdaTro.DB.Constants.DatabaseFilename;

        /// <summary>
        /// After construction this holds the path built from cdrpathvalue, because the constructor
        /// assigns it twice.
        /// </summary>
        public string dbPath = "";
        public string _dbPathconnectionString = "";
        
             public SQLiteDataLayer()
        {

            // Re-reads the UtilClass paths into the static fields. Those fields are shared, so the
            // values read by the latest constructed instance apply to every instance.
            tdpathvalue = UtilClass.TowerDataPath;
            mdpathvalue = UtilClass.MobileDataPath;
            

            dbPath= Path.Combine(folderPath, DB_CBFS_FILENAME);
            // New=True and Compress=True are passed to the Mono SQLite provider as written.
            // Synchronous=Off lets writes return without waiting for the disk.
            _dbPathconnectionString = "Data Source=" + dbPath + ";New=True;Compress=True;Synchronous=Off";

            // dbPath is reused here, so the path handed to CBFSDatabaseManager below is the one
            // behind _connectionString. With the initial values shown, cdrpathvalue and
            // DB_CBFS_FILENAME both come from IxdaTro.DB.Constants.DatabaseFilename, so both
            // strings name the same file.
            dbPath = Path.Combine(folderPath, cdrpathvalue);
            _connectionString = "Data Source=" + dbPath + ";New=True;Compress=True;Synchronous=Off";


            CBFSDatabaseManager(dbPath);

        }


        /// <summary>
        /// Ensures the file at dbFilePath exists and, only when it had to be created here, adds the
        /// ProjectMaster, SheetTable and CDRTempall tables on one short-lived connection.
        /// </summary>
        public void CBFSDatabaseManager(string dbFilePath)
        {

            SqliteConnection dbConnection = new SqliteConnection("Data Source = " + dbFilePath + "; Version = 3;");

            // The existence check is taken before CreateFile runs, so the second test below can
            // still tell whether the file was new.
            bool dbFileExists = File.Exists(dbFilePath);
            


            if (dbFileExists == false)
            {
                // Creates an empty file; the tables are added after the connection opens.
                SqliteConnection.CreateFile(dbFilePath);

            }
            

            dbConnection.Open();



            // Tables are created only for a new file. An existing file is used as it is, even if
            // it lacks any of these tables.
            if (dbFileExists == false)
            {
                using (SqliteCommand cmd = new SqliteCommand(dbConnection))
                {
                    // ProjectCode is stored as text here, which matches the string that
                    // CreateProject binds.
                    cmd.CommandText = "CREATE TABLE [ProjectMaster]([ProjectCode] [nvarchar](50) NOT NULL, [ProjectName][nvarchar](100) NOT NULL,[FIRNo] [nvarchar](100) NULL,[Remark] [nvarchar](500) NULL,[CreateDate] [datetime] NULL,[LastUpdateDate] [datetime] NULL); ";
                    cmd.ExecuteNonQuery();                  
                }
                using (SqliteCommand cmd = new SqliteCommand(dbConnection))
                {
                    cmd.CommandText = "CREATE TABLE [SheetTable]([SheetID] [int] NOT NULL,[SheetName] [nvarchar](500) NOT NULL,[SheetDate] [datetime] NOT NULL,[ProjectCode] [nvarchar](50) NOT NULL,[SheetCircle] [nvarchar](50) NOT NULL,[OriginalTable] [xml] NOT NULL); ";
                    cmd.ExecuteNonQuery();                  
                }

                using (SqliteCommand cmd = new SqliteCommand(dbConnection))
                {
                    // ProjectCode and SheetID are int columns, and SaveDataTable fills them with
                    // values converted to Int32.
                    cmd.CommandText = "CREATE TABLE [CDRTempall]( [CALLINGA] nvarchar(100), [CallingAAddress] nvarchar(500), [CALLEDB] nvarchar(50),  [CalledBAddress] nvarchar(500),  [CalledBMobileOperator] nvarchar(100), [CalledBOperatorCircle] nvarchar(100), [CALLDATE] datetime, [CALLDURATION] int, [CALLTYPE] nvarchar(100), [FIRSTCELLIDA] nvarchar(5000), [FirstcellidaAddress] nvarchar(5000), [LASTCELLIDA] nvarchar(5000),  [IMEIA] nvarchar(100),  [IMSIA] nvarchar(100),  [Latitude] nvarchar(100), [Langitude] nvarchar(100),   [CalledBCircle] nvarchar(200),  [HandsetDetail] nvarchar(500),  [CallingACircle] nvarchar(200), [CallingAOperatorCircle] nvarchar(100), [CallingAMobileOperator] nvarchar(100), [CALLTIME] datetime, [ProjectCode] int NOT NULL,  [SheetID] int NOT NULL); ";
                    cmd.ExecuteNonQuery();
                }
                

            }

            // Reached only when every step succeeds; an exception thrown earlier skips this Close.
            dbConnection.Close();
        }


        /// <summary>
        /// Static fields are set once per type before the first constructor runs. The constructor
        /// reads cdrpathvalue, and the Tower and Name readers read the other two.
        /// </summary>
        public static string cdrpathvalue = IxdaTro.DB.Constants.DatabaseFilename;
        public static string mdpathvalue = UtilClass.MobileDataPath;
        public static string tdpathvalue = UtilClass.TowerDataPath;


        /// <summary>
        /// Returns "00000" when PrjName is null or empty, or when the insert fails. Otherwise it
        /// returns the generated code. UtilClass.projectcode and projectname are only updated when
        /// the insert succeeds.
        /// </summary>
        public string CreateProject(string PrjName, string ProjectType)
        {
                        string dbProjectCode = "00000";

            if (!string.IsNullOrEmpty(PrjName))
            {

                // Next has an exclusive upper bound, so the result is 100000 to 999998.
                Random rnd = new Random();
                Int64 PCode = rnd.Next(100000, 999999);
                // Adding 1000000 gives a seven-digit code from 1100000 to 1999998; a draw of
                // 234567 yields 1234567. Nothing here compares the code with existing rows.
                PCode = PCode+1000000 ;
                dbProjectCode = PCode.ToString();


                SqliteConnection myConnection = new SqliteConnection();

                try
                {
                    myConnection.ConnectionString = _dbPathconnectionString;
                    myConnection.Open();
                    // CURRENT_TIMESTAMP in SQLite is UTC, unlike the local time SaveDataTable
                    // stores for sheets. FIRNo and Remark are stored as empty strings.
                    SqliteCommand cmd = new SqliteCommand("insert  into ProjectMaster (ProjectCode,ProjectName,FIRNo,Remark,CreateDate,LastUpdateDate) values (@ProjectCode,@ProjectName,'','',CURRENT_TIMESTAMP ,CURRENT_TIMESTAMP )", myConnection);
                    cmd.Parameters.AddWithValue("@ProjectCode", PCode.ToString());
                    cmd.Parameters.AddWithValue("@ProjectName", PrjName);
                    cmd.ExecuteNonQuery();
                    // Set only after ExecuteNonQuery returns, so a failed insert leaves the
                    // previous project selected.
                    UtilClass.projectcode = dbProjectCode;
                    UtilClass.projectname = PrjName;
                }

                catch (Exception Ex1)
                {
                    dbProjectCode = "00000";
                }

                finally
                {
                    myConnection.Close();
                }
                
            }

            return dbProjectCode;
        }


        /// <summary>
        /// Lists projects newest first. SQLite table names are case-insensitive, so Projectmaster
        /// finds the ProjectMaster table.
        /// </summary>
        public DataTable ProjectList()
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _dbPathconnectionString;

            // Fill opens and closes the connection itself.
            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter("Select ProjectCode,ProjectName,CreateDate From Projectmaster Order by CreateDate Desc ", myConnection);
            DataTable dt = new DataTable();
            // Errors from Fill, such as a missing table, are not caught and reach the caller.
            myDataAdapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Runs the same query against the same database as ProjectList and returns the same three
        /// columns.
        /// </summary>
        public DataTable SheetSummery()
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _dbPathconnectionString;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter("Select ProjectCode,ProjectName,CreateDate From Projectmaster Order by CreateDate Desc ", myConnection);
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;
        }
        
        /// <summary>
        /// Returns "true" when the statement ran and "false" when it failed.
        /// </summary>
        public string CDRDBExecQuery(string Query)
        {
            SqliteConnection aConnection = new SqliteConnection();
            try
            {
                aConnection.ConnectionString = _connectionString;
                aConnection.Open();
                // Query runs exactly as given; it may hold several statements or none, and its
                // effect count is discarded.
                SqliteCommand aSql = new SqliteCommand(Query, aConnection);
                aSql.ExecuteNonQuery();
            }

            catch (Exception Ex1)
            {
                return "false";
            }

            finally
            {
                aConnection.Close();
            }

            return "true";
        }

        /// <summary>
        /// Returns the first column of the first row as text. An empty result makes ExecuteScalar
        /// return null, and the ToString call then throws into the empty catch, so "" comes back
        /// for no rows, for a NULL value (DBNull prints as "") and for any failure alike.
        /// </summary>
        public string CDRDBGetInfo(string Query)
        {
            SqliteConnection aConnection = new SqliteConnection();
            string txtSql = "";
            try
            {
                aConnection.ConnectionString = _connectionString;
                aConnection.Open();
                SqliteCommand aSql = new SqliteCommand(Query, aConnection);
                txtSql = aSql.ExecuteScalar().ToString();
            }

            catch (Exception Ex1)
            {

            }

            finally
            {
                aConnection.Close();
            }

            return txtSql;
        }

        
       
        /// <summary>
        /// Fill opens and closes the connection itself; its exceptions are not caught here.
        /// </summary>
        public DataTable CDRDBReturnDataTable(string Query)
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _connectionString;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(Query, myConnection);
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;
        }


        /// <summary>
        /// Same as CDRDBExecQuery but uses _dbPathconnectionString.
        /// </summary>
        public string CBFSDBExecQuery(string Query)
        {
            SqliteConnection aConnection = new SqliteConnection();
            try
            {
                aConnection.ConnectionString = _dbPathconnectionString;
                aConnection.Open();
                SqliteCommand aSql = new SqliteCommand(Query, aConnection);
                aSql.ExecuteNonQuery();
            }

            catch (Exception Ex1)
            {
                return "false";
            }

            finally
            {
                aConnection.Close();
            }

            return "true";
        }

        /// <summary>
        /// Same as CDRDBGetInfo but uses _dbPathconnectionString; "" stands for no row, NULL or any
        /// failure.
        /// </summary>
        public string CBFSDBGetInfo(string Query)
        {
            SqliteConnection aConnection = new SqliteConnection();
            string txtSql = "";
            try
            {
                aConnection.ConnectionString = _dbPathconnectionString;
                aConnection.Open();
                SqliteCommand aSql = new SqliteCommand(Query, aConnection);
                txtSql = aSql.ExecuteScalar().ToString();
            }

            catch (Exception Ex1)
            {

            }

            finally
            {
                aConnection.Close();
            }

            return txtSql;
        }

        /// <summary>
        /// Unlike CDRDBReturnDataTable, failures are swallowed, so the caller receives an empty or
        /// partly filled table instead of an exception.
        /// </summary>
        public DataTable CBFSDBReturnDataTable(string Query)
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _dbPathconnectionString;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(Query, myConnection);
            DataTable dt = new DataTable();
            try {
                myDataAdapter.Fill(dt);
            }
            catch (Exception Ex) { }
            return dt;
        }
        
        /// <summary>
        /// Returns the current project's sheets ordered by SheetDate.
        /// </summary>
        public DataTable SheetList()
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _dbPathconnectionString;

            // An unset projectcode is bound as "".
            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter("Select SheetID,SheetName,SheetDate from SheetTable where ProjectCode = @ProjectCode" + " order by SheetDate", myConnection);
            // The value is bound as text, so it must equal the stored ProjectCode string exactly
            // for a sheet to match.
            myDataAdapter.SelectCommand.Parameters.AddWithValue("@ProjectCode", UtilClass.projectcode ?? "");
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Builds code and name pairs from MCCMNC_DB in the _connectionString database; MCC "1"
        /// with MNC "2" becomes circlecode "1-2", and circle and operator are joined with "-" in
        /// the same way.
        /// </summary>
        public DataTable CircleListDt()
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _connectionString;

            // In SQLite, || yields NULL if either side is NULL, so a row with a missing part gives
            // a NULL code or name.
            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter("Select MCC || '-' || MNC circlecode, Circle || '-' || Operator circlename from MCCMNC_DB " +
                                                                    "  Order    by Circle,Operator", myConnection);
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;
        }
        
        /// <summary>
        /// Selects the column names stored for the header set named in the static
        /// UtilClass.headername.
        /// </summary>
        public DataTable HeaderListDt()
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _connectionString;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter("Select columnName from  columnheadermaster where HeaderName = @HeaderName", myConnection);
            // A null headername is bound as "", so only rows whose HeaderName is the empty string
            // match.
            myDataAdapter.SelectCommand.Parameters.AddWithValue("@HeaderName", UtilClass.headername ?? "");
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;
        }
        
         /// <summary>
         /// Selects call-type values for the CTHeader named in UtilClass.calltypename; a null name
         /// is bound as "".
         /// </summary>
         public DataTable CallTypeListDt()
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _connectionString;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter("Select CTValue from  CallTypes where CTHeader = @CTHeader", myConnection);
            myDataAdapter.SelectCommand.Parameters.AddWithValue("@CTHeader", UtilClass.calltypename ?? "");
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Reads every Circle and RoamingID pair with no filter and no ordering.
        /// </summary>
        public DataTable RoamingListDt()
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _connectionString;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter("Select Circle , RoamingID   from  RoamingMaster", myConnection);
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;
        }
        
        /// <summary>
        /// Uses System.Data.SqlClient with _connectionString, not the SQLite provider. With no try
        /// block, a null scalar throws NullReferenceException at ToString and any connection error
        /// reaches the caller.
        /// </summary>
        public string  getinfo(string  qry)
        {
            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection();
            myConnection.ConnectionString = _connectionString;

            myConnection.Open();
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand(qry, myConnection);

            return myCommand.ExecuteScalar().ToString();
            
            
        }
        
        /// <summary>
        /// SqlClient counterpart of ReturnDataTable, without the ",)" rewrite that the SQLite
        /// readers apply.
        /// </summary>
        public DataTable  ReturnDataTableSQLServer(string qry)
        {
            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection();
            myConnection.ConnectionString = _connectionString;

            System.Data.SqlClient.SqlDataAdapter  myDataAdapter = new System.Data.SqlClient.SqlDataAdapter (qry, myConnection);

            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;


        }





        public DataTable ReturnDataTable(string qry)
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _connectionString;

            // Every ",)" in the text becomes ")", so a list built as "in (1,2,)" runs as "in
            // (1,2)". ", )" with a space is left alone, and a literal that contains ",)" is
            // changed too.
            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(qry.Replace(",)", ")"), myConnection);

            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;


        }
        
        /// <summary>
        /// Reads from tdpathvalue used as the full Data Source, not combined with folderPath.
        /// Failures are swallowed and yield an empty or partial table.
        /// </summary>
        public DataTable ReturnDataTableTower(string qry)
        {
            DataTable dt = new DataTable();

            try {
                SqliteConnection myConnection = new SqliteConnection();
                // Synchronous=on here, while the other SQLite strings use Off.
                myConnection.ConnectionString = "Data Source=" + tdpathvalue + ";New=True;Compress=True;Synchronous=on";
                SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(qry.Replace(",)", ")"), myConnection);

                myDataAdapter.Fill(dt);
            }
            catch (Exception Ex1) { 
            }

            return dt;


        }
        /// <summary>
        /// Queries the file named by the static mdpathvalue, which the constructor takes from
        /// UtilClass.MobileDataPath.
        /// </summary>
        public DataTable ReturnDataTableName(string qry)
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = "Data Source=" + mdpathvalue +";New=True;Compress=True;Synchronous=Off";

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(qry.Replace(",)", ")"), myConnection);

            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;


        }
        /// <summary>
        /// The mdpathvalue parameter hides the static field of that name, so the caller picks the
        /// file for this call only.
        /// </summary>
        public DataTable ReturnDataTableMobileData(string qry,string mdpathvalue)
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = "Data Source=" + mdpathvalue +";New=True;Compress=True;Synchronous=Off";

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(qry.Replace(",)", ")"), myConnection);

            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;


        }

        /// <summary>
        /// str is a complete connection string, not a path, and is used unchanged.
        /// </summary>
        public DataTable ReturnDataTableName(string qry, string str)
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = str;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(qry.Replace(",)", ")"), myConnection);

            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;


        }

        /// <summary>
        /// Returns the first cell of the first row as text. An empty table makes the index throw
        /// into the catch, giving ""; errors from Fill itself are not caught.
        /// </summary>
        public string GetInfoSqlite(string qry)
        {
            SqliteConnection myConnection = new SqliteConnection();
            myConnection.ConnectionString = _connectionString;

            SqliteDataAdapter myDataAdapter = new SqliteDataAdapter(qry.Replace(",)", ")"), myConnection);
            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            string retinfo = "";
            try { retinfo = dt.Rows[0][0].ToString(); }
            catch (Exception Ex1) { }
            return retinfo;

        }


        /// <summary>
        /// Writes DT to CDRTempall through a command builder derived from "SELECT * FROM
        /// CDRTempall". Update acts on each row's RowState: Added rows are inserted, Modified and
        /// Deleted rows are applied, and Unchanged rows are skipped. All errors are swallowed.
        /// </summary>
        public void SaveDataTableNotForUsed(DataTable DT)
        {
            try
            {

                string cs = _dbPathconnectionString;

                SqliteConnection conn = new SqliteConnection
                {
                    ConnectionString = cs
                };
                conn.Open();

                SqliteCommand command = conn.CreateCommand();
                command.CommandText = string.Format("SELECT * FROM {0}", "CDRTempall");


                SqliteDataAdapter da = new SqliteDataAdapter(command);

                SqliteCommandBuilder cb = new SqliteCommandBuilder(da);

                da.Update(DT);

                conn.Close();

            }
            catch (Exception Ex1)
            { }
        }

        public void ExSQLCommand(string str)
        {
           
        }

      
        public void UploadMobileData(DataTable DT, string Opt, string UniqueID, string _connectionStringMobileData)
        {
           
        }

        /// <summary>
        /// Turns null into "" and strips NUL characters; "ab\0c" becomes "abc", and DBNull becomes
        /// "" through its ToString.
        /// </summary>
        private static string CleanValue(object value)
        {
            return (value?.ToString() ?? "").Replace("\0", "");
        }

        /// <summary>
        /// Copies the sheet's rows into CDRTempall under a new random sheet ID, after first
        /// recording the sheet in SheetTable; if the sheet cannot be recorded, no rows are copied.
        /// Rows that fail are skipped one by one. Only
        /// SqlException is caught at the outer level, so other errors outside the per-row loop,
        /// such as a missing column in ToTable, reach the caller.
        /// </summary>
        public void SaveDataTable(DataTable ParamDT, string ProjectCode, string SheetName, string SheetCircle, string originaltablestring,int isFilter)
        {

            // The rest of the method works on this copy.
            DataTable DT = ParamDT.Copy(); 

            ParamDT.Dispose();

            try
            {
                DataView view = new DataView(DT);
                // Keeps only these 22 columns and drops rows that are identical across all of
                // them, so two rows equal in every listed column are inserted once.
                DT = view.ToTable(true, "CALLINGA", "CallingAAddress", "CALLEDB", "CalledBAddress",
                    "CalledBMobileOperator", "CalledBOperatorCircle",
                    "CALLDATE", "CALLDURATION", "CALLTYPE", "FIRSTCELLIDA", "FirstcellidaAddress",
                    "LASTCELLIDA", "IMEIA", "IMSIA", "Latitude", "Langitude", "CalledBCircle", "HandsetDetail",
                    "CallingACircle", "CallingAOperatorCircle", "CallingAMobileOperator", "CALLTIME");

                string dbSheetID;

                Random rnd = new Random();
                Int64 PCode = rnd.Next(100000, 999999);
                PCode = PCode + 1000000;

                // Same scheme as CreateProject: a seven-digit ID from 1100000 to 1999998, which
                // fits the Int32 columns below.
                dbSheetID = PCode.ToString();

                DataColumn dc = new DataColumn("ProjectCode", typeof(System.Int32));
                // The string default is converted to Int32 and filled into every existing row.
                // Each row's ProjectCode therefore comes from UtilClass.projectcode, while the
                // SheetTable record uses the ProjectCode argument.
                dc.DefaultValue = UtilClass.projectcode;
                DT.Columns.Add(dc);

                DataColumn dc1 = new DataColumn("SheetID", typeof(System.Int32));
                dc1.DefaultValue = dbSheetID;
                DT.Columns.Add(dc1);

                DataColumn dc2 = new DataColumn("id", typeof(System.Int32));
                dc2.DefaultValue = dbSheetID;
                DT.Columns.Add(dc2);

                SqliteConnection connection = new SqliteConnection();
                connection.ConnectionString = _dbPathconnectionString;

                try
                {
                    connection.Open();
                    try
                    {
                        // This positional insert supplies six values, one for each column of the
                        // SheetTable this class creates, or of the one DB_SheetTable creates.
                        SqliteCommand cmd = new SqliteCommand("insert  into SheetTable values (@SheetID,@SheetName , datetime('now','localtime')    , @ProjectCode , @SheetCircle , @OriginalTable)", connection);
                        cmd.Parameters.AddWithValue("@SheetID", dbSheetID);
                        cmd.Parameters.AddWithValue("@SheetName", SheetName ?? "");
                        cmd.Parameters.AddWithValue("@ProjectCode", ProjectCode ?? "");
                        cmd.Parameters.AddWithValue("@SheetCircle", SheetCircle ?? "");
                        cmd.Parameters.AddWithValue("@OriginalTable", originaltablestring ?? "");

                        cmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        // Runs only when the positional insert throws, such as when SheetTable has
                        // another column count. originaltablestring goes into SelectedSheetType,
                        // and SheetTable must have that column for this to succeed.
                        SqliteCommand cmd = new SqliteCommand("insert  into SheetTable(SheetID,SheetName,SheetDate,ProjectCode,SheetCircle,SelectedSheetType) values (@SheetID,@SheetName , datetime('now','localtime')    , @ProjectCode , @SheetCircle , @OriginalTable)", connection);
                        cmd.Parameters.AddWithValue("@SheetID", dbSheetID);
                        cmd.Parameters.AddWithValue("@SheetName", SheetName ?? "");
                        cmd.Parameters.AddWithValue("@ProjectCode", ProjectCode ?? "");
                        cmd.Parameters.AddWithValue("@SheetCircle", SheetCircle ?? "");
                        cmd.Parameters.AddWithValue("@OriginalTable", originaltablestring ?? "");

                        cmd.ExecuteNonQuery();
                    }
                    // These are only set if one of the two inserts succeeds. On failure they keep
                    // their previous values, and no rows are inserted below.
                    UtilClass.sheetid = dbSheetID;
                    UtilClass.sheetname = SheetName;
                }
                catch (Exception Ex1)
                {
                    return;
                }
                finally
                {
                    connection.Close();
                }

                // Each row opens and closes the same connection in its own try block, so one
                // failure affects only that row.
                foreach (DataRow dr1 in DT.Rows)
                {

                    try
                    {
                        string callDate = dr1["CALLDATE"].ToString();

                        string strDate = callDate.Split(' ')[0];
                        // A value without a space has no second part, so this index throws and the
                        // row is skipped. Only the second space-separated piece is kept, so a
                        // trailing marker such as "PM" is dropped.
                        string strTime = callDate.Split(' ')[1];

                        Regex regxHypen = new Regex(@"-", RegexOptions.IgnoreCase);

                        Regex regxfSlash = new Regex(@"/", RegexOptions.IgnoreCase);

                        // Splits on "-" first and falls back to "/" only when no hyphen is found.
                        string[] arrDate = regxHypen.Split(strDate);

                        if (arrDate.Length == 1)
                        {
                            arrDate = regxfSlash.Split(strDate);
                        }

                        string strMonth = arrDate[0];
                        string strDay = arrDate[1];
                        string strYear = arrDate[2];
                        // The three parts are reversed around "-": "a/b/c t" becomes "c-b-a t".
                        // Fewer than three parts make the indexing above throw, which skips the
                        // row.
                        string cDate = strYear + "-" + strDay + "-" + strMonth + " " + strTime;

                        // Filter- sheets keep the original text, but they still pass through the
                        // parsing above, so an unparsable date skips them as well. A null
                        // SheetName throws here, which skips every row.
                        if (!(SheetName.StartsWith("Filter-")))
                        {
                            callDate = cDate;
                        }

                        #region 
                        string allColNames = "CALLINGA, CallingAAddress, CALLEDB, CalledBAddress, CalledBMobileOperator, CalledBOperatorCircle, CALLDATE, CALLDURATION, CALLTYPE," +
                                                              "  FIRSTCELLIDA, FirstcellidaAddress, LASTCELLIDA, IMEIA, IMSIA, Latitude, Langitude, CalledBCircle, HandsetDetail," +
                                                             " CallingACircle, CallingAOperatorCircle, CallingAMobileOperator, CALLTIME,ProjectCode,SheetID";

                        string strQuery = "insert  into CDRTempall(" + allColNames + ") values (" +
                            "@CALLINGA, @CallingAAddress, @CALLEDB, @CalledBAddress, @CalledBMobileOperator, @CalledBOperatorCircle, @CALLDATE, @CALLDURATION, @CALLTYPE," +
                            " @FIRSTCELLIDA, @FirstcellidaAddress, @LASTCELLIDA, @IMEIA, @IMSIA, @Latitude, @Langitude, @CalledBCircle, @HandsetDetail," +
                            " @CallingACircle, @CallingAOperatorCircle, @CallingAMobileOperator, @CALLTIME, @ProjectCode, @SheetID)";
                        #endregion

                        connection.Open();
                        SqliteCommand insertCmd = new SqliteCommand(strQuery, connection);
                        insertCmd.Parameters.AddWithValue("@CALLINGA", CleanValue(dr1["CALLINGA"].ToString().Trim()));
                        insertCmd.Parameters.AddWithValue("@CallingAAddress", CleanValue(dr1["CallingAAddress"].ToString().Trim()));
                        insertCmd.Parameters.AddWithValue("@CALLEDB", CleanValue(dr1["CALLEDB"].ToString().Trim()));
                        insertCmd.Parameters.AddWithValue("@CalledBAddress", CleanValue(dr1["CalledBAddress"].ToString().Trim()));
                        insertCmd.Parameters.AddWithValue("@CalledBMobileOperator", CleanValue(dr1["CalledBMobileOperator"].ToString().Trim()));
                        insertCmd.Parameters.AddWithValue("@CalledBOperatorCircle", CleanValue(dr1["CalledBOperatorCircle"].ToString().Trim()));
                        // Only CALLDATE takes the rewritten value; the other columns are copied
                        // from the row.
                        insertCmd.Parameters.AddWithValue("@CALLDATE", CleanValue(callDate.Trim()));
                        insertCmd.Parameters.AddWithValue("@CALLDURATION", CleanValue(dr1["CALLDURATION"]));
                        insertCmd.Parameters.AddWithValue("@CALLTYPE", CleanValue(dr1["CALLTYPE"]));
                        insertCmd.Parameters.AddWithValue("@FIRSTCELLIDA", CleanValue(dr1["FIRSTCELLIDA"]));
                        insertCmd.Parameters.AddWithValue("@FirstcellidaAddress", CleanValue(dr1["FirstcellidaAddress"]));
                        insertCmd.Parameters.AddWithValue("@LASTCELLIDA", CleanValue(dr1["LASTCELLIDA"]));
                        insertCmd.Parameters.AddWithValue("@IMEIA", CleanValue(dr1["IMEIA"]));
                        insertCmd.Parameters.AddWithValue("@IMSIA", CleanValue(dr1["IMSIA"]));
                        insertCmd.Parameters.AddWithValue("@Latitude", CleanValue(dr1["Latitude"]));
                        insertCmd.Parameters.AddWithValue("@Langitude", CleanValue(dr1["Langitude"]));
                        insertCmd.Parameters.AddWithValue("@CalledBCircle", CleanValue(dr1["CalledBCircle"]));
                        insertCmd.Parameters.AddWithValue("@HandsetDetail", CleanValue(dr1["HandsetDetail"]));
                        insertCmd.Parameters.AddWithValue("@CallingACircle", CleanValue(dr1["CallingACircle"]));
                        insertCmd.Parameters.AddWithValue("@CallingAOperatorCircle", CleanValue(dr1["CallingAOperatorCircle"]));
                        insertCmd.Parameters.AddWithValue("@CallingAMobileOperator", CleanValue(dr1["CallingAMobileOperator"]));
                        insertCmd.Parameters.AddWithValue("@CALLTIME", CleanValue(dr1["CALLTIME"]));
                        // Reads the default set from UtilClass.projectcode, not the ProjectCode
                        // argument.
                        insertCmd.Parameters.AddWithValue("@ProjectCode", CleanValue(dr1["ProjectCode"]));
                        insertCmd.Parameters.AddWithValue("@SheetID", CleanValue(dbSheetID));
                        insertCmd.ExecuteNonQuery();
                    }
                    catch (Exception Ex1)
                    {
                        // A failed row leaves no trace in the result.
                    }
                    finally
                    {
                        connection.Close();
                    }
                }
                // Cleared after the loop however many rows were inserted, and skipped when the
                // sheet record could not be written.
                UtilClass.MFLAG = false;
            }

            catch (System.Data.SqlClient.SqlException Ex1)
            {
            }

        }

        public void ExtraDataUpdateSp(DataTable DT, string ProjectCode, string SheetName, string Type)
        {
           
        }

        public void DeleteSheet(string ShhetName, string Projectcode)
        {

           
        }
        
        public void savetxt()
        {
          
        }

        /// <summary>
        /// SqlClient reader using _connectionString after the same ",)" rewrite as the SQLite
        /// readers; Fill errors reach the caller.
        /// </summary>
        public DataTable ReturnDataTableNameTemp(string qry)
        {
            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection();
            myConnection.ConnectionString = _connectionString;



            System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(qry.Replace(",)", ")"), myConnection);

            DataTable dt = new DataTable();
            myDataAdapter.Fill(dt);
            return dt;


        }
        public DataSet ReturnDatasetTemp(string qry)
        {
            System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection();
            myConnection.ConnectionString = _connectionString;

            System.Data.SqlClient.SqlDataAdapter myDataAdapter = new System.Data.SqlClient.SqlDataAdapter(qry.Replace(",)", ")"), myConnection);
           
            DataSet dt = new DataSet();
            // Fill adds one table per result set, named Table, Table1 and so on, so a batch of
            // several SELECTs returns several tables.
            myDataAdapter.Fill(dt);
            return dt;


        }
    }
}
