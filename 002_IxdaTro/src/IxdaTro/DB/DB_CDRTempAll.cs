/*
 * Stores imported call records in one SQLite table, CDRTempAll, and removes them by sheet, by
 * project or all at once. The constructor builds the schema synchronously. It opens a connection,
 * runs the table script and then adds six more indexes, blocking on each async call. Any exception
 * is caught and dropped, so building the object on an existing database still completes and no
 * schema error reaches the caller. Every column is text except the autoincrement Id, so sheet and
 * project numbers are compared as strings. Inserts hand their task back to the caller, while the
 * sheet and project deletes block until they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Threading.Tasks;
using IxdaTro.Model;

namespace IxdaTro.DB
{
    /// <summary>
    /// Data access for the CDRTempAll table. Each instance opens its own connection.
    /// </summary>
    public class DB_CDRTempAll
    {
        /// <summary>
        /// Set once in the constructor and used by every method below. The other DB classes open
        /// connections to the same path, so they all share one database file.
        /// </summary>
        readonly SQLiteAsyncConnection database;
        public DB_CDRTempAll()
        {
            
            // Constants supplies the same path and flags as the other DB classes, so this table
            // sits in the same file as SheetTable, CallType, Header and MCCMNC.
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            
            // Wait wraps a failure in an AggregateException, which ends the foreach and lands in
            // the empty catch. The statements after the failing one in the script are then
            // skipped.
            try
            {              
                    // Creates the table and its composite indexes from one script, a statement at
                    // a time, each waited for. Every index starts with ProjectCode, most followed
                    // by SheetID, so that per-project and per-sheet filters can use them. Once the
                    // table exists its CREATE fails into the catch below, and the indexes made with
                    // it are not made again.
                    foreach (string statement in "CREATE TABLE [CDRTempAll]( [CALLINGA] varchar, [CallingAAddress] varchar, [CALLEDB] varchar, [CalledBAddress] varchar, [CalledBMobileOperator] varchar, [CalledBOperatorCircle] varchar, [CALLDATE] varchar, [CALLDURATION] varchar, [CALLTYPE] varchar, [FIRSTCELLIDA] varchar, [FirstcellidaAddress] varchar, [LASTCELLIDA] varchar, [IMEIA] varchar, [IMSIA] varchar, [Latitude] varchar, [Langitude] varchar, [CalledBCircle] varchar, [HandsetDetail] varchar, [CallingACircle] varchar, [CallingAOperatorCircle] varchar, [CallingAMobileOperator] varchar, [CALLTIME] varchar, [ProjectCode] varchar, [SheetID] varchar, [ecol1] varchar, [ecol2] varchar, [ecol3] varchar, [ecol4] varchar, [ecol5] varchar, [ecol6] varchar, [MccMnc] varchar, [LastCellID] varchar, [LastCellIDAddress] varchar, [TruecallerAddress] varchar, [EndDate] varchar, [EndTime] varchar, [PublicIP] varchar, [PublicPORT] varchar, [SourceIP] varchar, [SourcePort] varchar, [UPLINK] varchar, [DIPHostName] varchar, [SourceOrg] varchar, [DIPDec] varchar, [SIPDec] varchar, [LRN] varchar, [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL); CREATE INDEX [index_callinga] ON [CDRTempAll]( [ProjectCode], [SheetID], [CALLINGA], [CallingAOperatorCircle], [CallingAMobileOperator], [CallingACircle], [CALLTYPE]); CREATE INDEX [index_imeia] ON [CDRTempAll]( [ProjectCode], [SheetID], [IMEIA]); CREATE INDEX [index] ON [CDRTempAll]( [ProjectCode], [SheetID], [CALLTYPE], [CALLDATE]); CREATE INDEX [index_firstcellida] ON [CDRTempAll]( [ProjectCode], [SheetID], [FIRSTCELLIDA]); CREATE INDEX [index_calledb] ON [CDRTempAll]( [ProjectCode], [SheetID], [CALLEDB], [CalledBMobileOperator], [CalledBOperatorCircle], [CalledBCircle], [CALLTYPE]); CREATE INDEX [index_calldate] ON [CDRTempAll]( [ProjectCode], [CALLEDB], [CALLDATE], [CALLTYPE]); CREATE INDEX [index_calltype] ON [CDRTempAll]( [ProjectCode], [SheetID], [CALLTYPE]); ".Split(';').Where(x => x.Trim() != ""))
                        database.ExecuteAsync(statement).Wait();


                    
                
                
            }
            catch (Exception ex)
            {
            }

            // A separate try around each index means one failing index does not stop the ones
            // after it.
            try
            {

                // Extra indexes on ProjectCode and SheetID followed by a single column, each in
                // its own try block and waited for.
                database.CreateIndexAsync("CDRTempAll", new string[] { "ProjectCode", "SheetID", "CALLINGA" }).Wait();

            }
            catch(Exception ex)
            {
            }
            try
            {

                database.CreateIndexAsync("CDRTempAll", new string[] { "ProjectCode", "SheetID", "CALLEDB" }).Wait();


            }
            catch (Exception ex)
            {
            }
            try
            {

                database.CreateIndexAsync("CDRTempAll", new string[] { "ProjectCode", "SheetID", "FIRSTCELLIDA" }).Wait();


            }
            catch (Exception ex)
            {
            }
            try
            {

                // LastCellID is indexed only here and not in the table script.
                database.CreateIndexAsync("CDRTempAll", new string[] { "ProjectCode", "SheetID", "LastCellID" }).Wait();


            }
            catch (Exception ex)
            {
            }
            try
            {

                database.CreateIndexAsync("CDRTempAll", new string[] { "ProjectCode", "SheetID", "CALLTYPE" }).Wait();


            }
            catch (Exception ex)
            {
            }
            try
            {

                database.CreateIndexAsync("CDRTempAll", new string[] { "ProjectCode", "SheetID", "IMEIA" }).Wait();

                

            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Inserts the whole list in one call with the OR REPLACE modifier, so a row whose primary
        /// key matches a stored row replaces it instead of failing. The task is not waited on here,
        /// so the caller must await it before reading the rows back.
        /// </summary>
        public Task<int> SaveAllSheetAsync(List<CDRTempAll> Sheets)
        {
            return database.InsertAllAsync(Sheets, "OR REPLACE");
        }

        /// <summary>
        /// Both ints become strings because the columns are varchar, and the match is a text
        /// comparison. Sheet 5 matches a stored "5" but not "05". The call blocks until the delete
        /// finishes.
        /// </summary>
        public void DeleteSheet(int Sheetid, int projectcode)
        {

            database.ExecuteAsync("Delete from CDRTempAll where sheetid = ? and ProjectCode = ?", Sheetid.ToString(), projectcode.ToString()).Wait();

        }

        /// <summary>
        /// SheetTable rows for the project go first, then its call records, each waited for. If the
        /// first delete throws, the second never runs.
        /// </summary>
        public void DeleteProject(int projectcode)
        {
            database.ExecuteAsync("Delete from SheetTable where ProjectCode = ?", projectcode.ToString()).Wait();
            database.ExecuteAsync("Delete from CDRTempAll where ProjectCode = ?", projectcode.ToString()).Wait();
        }


        /// <summary>
        /// Deletes the one row that matches the given object's primary key.
        /// </summary>
        public Task<int> DeleteSheetAsync(CDRTempAll Sheet)
        {
            return database.DeleteAsync(Sheet);
        }

        /// <summary>
        /// Empties the table for every project and sheet, not just one.
        /// </summary>
        public Task<int> DeleteALLSheetAsync()
        {
            return database.DeleteAllAsync<CDRTempAll>();

        }


    }
}
