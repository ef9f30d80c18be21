/*
 * Holds the CallType lookup table, pairing each CTValue with a CTHeader, and seeds it from the
 * embedded CallTypes.json the first time it is empty. The constructor creates the table, counts
 * its rows and reloads the JSON only when the count is zero. It blocks throughout and drops any
 * exception. The synchronous readers block on .Result, while the other methods hand back tasks.
 * CallTypehashtable and allCTheadername turn the stored rows into a lookup by value and a list of
 * distinct headers.
 */
using IxdaTro.Model;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace IxdaTro.DB
{
    public class DB_CallTypeMaster
    {
        readonly SQLiteAsyncConnection database;
        public DB_CallTypeMaster()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            // If seeding fails, for example when the resource is missing, the exception is dropped
            // and the table stays empty. The next construction sees a count of zero and tries
            // again.
            try
            {
                database.CreateTableAsync<CallType>().Wait();
                if (GetCallTypeCount() == 0)
                {
                    GetAndLoanJsonData();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Keys are CTValue and values are CTHeader. Hashtable.Add throws on a key that is already
        /// present, and the per-row catch skips that row. If two rows share CTValue "X", the first
        /// one read keeps its header.
        /// </summary>
        public Hashtable CallTypehashtable()
        {
            List<CallType> callTypes = database.Table<CallType>().ToListAsync().Result;

            Hashtable callTypeTable = new Hashtable();
            foreach (CallType callType in callTypes)
            {

                try
                {

                    callTypeTable.Add(callType.CTValue, callType.CTHeader);

                }
                catch (Exception ex)
                {
                }


            }
            return callTypeTable;
        }

        /// <summary>
        /// Reads every row, then returns each CTHeader once, in the order first seen.
        /// </summary>
        public List<string> allCTheadername()
        {
            return database.Table<CallType>().ToListAsync().Result.Select(x => x.CTHeader).Distinct().ToList();
        }

        public Task<List<CallType>> GetCallTypeAsync()
        {
            return database.Table<CallType>().ToListAsync();
        }
        /// <summary>
        /// Case-insensitive substring search on either column. An empty str matches every row.
        /// </summary>
        public Task<List<CallType>> GetCallTypeAsync(string str)
        {
            return database.Table<CallType>()
                .Where(i => i.CTValue.ToLower().Contains(str.ToLower()) | i.CTHeader.ToLower().Contains(str.ToLower()))
                .ToListAsync();
        }

        public int GetCallTypeCount()
        {
            return database.Table<CallType>()
                            .CountAsync().Result;
        }



        /// <summary>
        /// Despite the parameter name, this matches on CTHeader. It returns the first such row, or
        /// null if none matches.
        /// </summary>
        public Task<CallType> GetCallTypeAsyncbyid(string id)
        {
            return database.Table<CallType>()
                            .Where(i => i.CTHeader == id)
                            .FirstOrDefaultAsync();
        }

        public Task<int> SaveAllCallTypeAsync(List<CallType> CallTypes)
        {
            return database.InsertAllAsync(CallTypes, "OR REPLACE");
        }

        /// <summary>
        /// A nonzero Id means an update. A new row is inserted only when no stored row has the same
        /// header and value. Otherwise nothing is written and the returned task yields the table's
        /// row count rather than a number of rows affected.
        /// </summary>
        public Task<int> SaveCallTypeAsync(CallType CallType)
        {
            if (CallType.Id != 0)
            {
                return database.UpdateAsync(CallType);
            }
            else if (database.Table<CallType>().Where(i => i.CTHeader == CallType.CTHeader & i.CTValue == CallType.CTValue).CountAsync().Result == 0)
            {
                return database.InsertAsync(CallType);
            }
            else
            {
                return database.Table<CallType>().CountAsync();
            }
        }

        public Task<int> DeleteCallTypeAsync(CallType CallType)
        {
            return database.DeleteAsync(CallType);
        }

        public Task<int> DeleteALLCallTypeAsync()
        {
            return database.DeleteAllAsync<CallType>();
        }

        /// <summary>
        /// Reloads the table from the embedded JSON. It waits for the delete and the save, so the
        /// list read right after it holds the seeded rows.
        /// </summary>
        public bool GetAndLoanJsonData()
        {
            // Emptying the table first makes the load replace the stored rows instead of adding to
            // them.
            DeleteALLCallTypeAsync().Wait();

            string filename = "CallTypes.json";//set at filename whichever you are used to read  


            List<CallType> callTypes;
            // The resource is read from the assembly that holds MainPage, under the name
            // "<assembly name>.CallTypes.json". A missing resource gives a null stream, and
            // StreamReader then throws after the table has already been emptied.
            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            string result;
            using (var stream = new StreamReader(assembly.GetManifestResourceStream(assembly.GetName().Name + "." + filename)))
            {
                result = stream.ReadToEnd();
            }
            callTypes = JsonConvert.DeserializeObject<List<CallType>>(result);


            // Blocks until the rows are stored, so a caller that reads straight afterwards sees
            // them.
            SaveAllCallTypeAsync(callTypes).Wait();

            // The method can only return true. Any failure surfaces as an exception instead.
            return true;
        }
    }
}
