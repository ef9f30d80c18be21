/*
 * Stores mobile-number records in the shared SQLite file: name, care-of name, address, operator
 * and proof fields. The MobileData table is made by a hand-written script rather than from the
 * model. Lookups compare the number without regard to case. The two bulk saves treat Mobile like a
 * key. Each first deletes every stored row whose Mobile is in the incoming list, then inserts the
 * new rows in one transaction, so a repeated number is replaced and not duplicated. The
 * single-record save only inserts, with no delete before it.
 */
using System;
using SQLite;
using Xamarin.Forms;
using IxdaTro;
using IxdaTro.Model;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace IxdaTro.DB
{
    public class DB_MobileData
    {        
        readonly SQLiteAsyncConnection database;

        public DB_MobileData()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            try
            {
                // The raw script runs on every construction, a statement at a time; once the table
                // exists the CREATE fails, and the leftover index statements do not run. Mobile
                // numbers are text, so a leading zero or plus sign is kept.
                string script = "CREATE TABLE [MobileData]( [Mobile] [NVARCHAR(100)], [Name] [nvarCHAR(200)], [CareofName] [NVARCHAR(200)], [Address] [NVARCHAR(1000)],[DAC] [NVARCHAR(100)], [City] [NVARCHAR(200)], [operator] [NVARCHAR(100)], [AlternateNo] [NVARCHAR(100)], [IDAddressProff] [NVARCHAR(500)],[IDAddressProffValue] [NVARCHAR(500)],[PhotoAddressProff] [NVARCHAR(500)],[PhotoAddressProffValue] [NVARCHAR(500)]); "+
                    " CREATE INDEX [A] On [MobileData]([Mobile] ASC); CREATE INDEX [b] On [MobileData]([IDAddressProffValue]); CREATE INDEX [g] On [MobileData]([CareofName]); CREATE INDEX [d] On [MobileData]([Name]); " +
                    "CREATE INDEX [E] On [MobileData]([PhotoAddressProffValue]); CREATE INDEX [c] On [MobileData]([AlternateNo]);";
                // Each statement is waited for, so a failure surfaces in this catch.
                foreach (string statement in script.Split(';').Where(x => x.Trim() != ""))
                    database.ExecuteAsync(statement).Wait();
            }
            catch(Exception ex) { }
            try
            {
                // The index on Mobile is not unique, because the single-record insert can leave
                // several rows for one number.
                database.CreateIndexAsync("MobileData", "Mobile",false);
            }
            catch (Exception ex) { }

            }
        public Task<List<MobileData>> GetMobileDataAsync()
        {
            return database.Table<MobileData>().ToListAsync();
        }

        public Task<List<MobileData>> GetMobileDataByMobileAsync(string mobileno)
        {
            return database.Table<MobileData>().Where(i => i.Mobile.ToLower() == mobileno.ToLower()).ToListAsync();
        }

        /// <summary>
        /// Blocks the calling thread until the count finishes.
        /// </summary>
        public int GetMobileDataCount()
        {
            return database.Table<MobileData>().CountAsync().Result;
            
        }


        /// <summary>
        /// Builds rows that hold only Mobile and Name from each input item. It also builds a
        /// quoted, comma-separated list of their numbers for the delete. Single quotes are doubled
        /// so each number stays one SQL literal, and a null number becomes an empty literal. For
        /// example, the numbers 98 and O'N give '98','O''N', after the trailing comma is dropped.
        /// </summary>
        public async Task<int> SaveAllMobileDataBytrueCallerAsync(List<TrueCaller> td)
        {
            List<MobileData> LM = new List<Model.MobileData>();
            string MN = "";
            foreach (var d in td)
            {
                MobileData m = new MobileData();
                m.Mobile = d.Mobile;
                m.Name = d.Name;
                LM.Add(m);
                MN += "'" + (d.Mobile ?? "").Replace("'", "''") + "',";
            }
            // With an empty input the delete is skipped and an empty insert follows.
            if (MN.Length > 0)
            {
                MN = MN.Remove(MN.Length - 1, 1);

                await database.ExecuteAsync("Delete from MobileData where Mobile in (" + MN + ")");
            }
            // The returned count covers the inserted rows only, not the deleted ones.
            return await database.InsertAllAsync(LM, true);
        }
        /// <summary>
        /// Does the same delete-then-insert as the method above, but stores the given records as
        /// they are.
        /// </summary>
        public async Task<int> SaveAllMobileDataAsync(List<MobileData> records)
        {
            string MN = "";
            foreach (var d in records)
            {
                MN += "'" + (d.Mobile ?? "").Replace("'", "''") + "',";
            }
            if (MN.Length > 0)
            {
                MN = MN.Remove(MN.Length - 1, 1);

                await database.ExecuteAsync("Delete from MobileData where Mobile in (" + MN + ")");
            }
            return await database.InsertAllAsync(records, true);
        }

        public Task<int> SaveMobileDataAsync(MobileData record)
        {          
                // A plain insert, so a number already stored gains a second row.
                return database.InsertAsync(record);        
        }

        public Task<int> DeleteMobileDataAsync(MobileData MobileData)
        {
            return database.DeleteAsync(MobileData);
        }

        public Task<int> DeleteALLMobileDataAsync()
        {
            return database.DeleteAllAsync<MobileData>();
        }
    }
}
