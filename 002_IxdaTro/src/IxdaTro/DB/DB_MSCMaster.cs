/*
 * Keeps a table of MSC code records in the shared SQLite file and fills it from a JSON resource
 * built into the assembly whenever the table is found empty. The constructor creates the table and
 * counts its rows by blocking on the count. On zero it runs the loader, which clears the table,
 * reads and deserializes the resource, and inserts every row in one transaction. Any exception
 * during that setup is swallowed, so a failed load leaves the table empty and the next
 * construction tries again. The count and the upsert check block on their results; the other
 * methods hand back tasks.
 */
using System;
using SQLite;
using Xamarin.Forms;
using IxdaTro;
using IxdaTro.Model;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Reflection;

namespace IxdaTro.DB
{
    public class DB_MSCMaster
    {        
        /// <summary>
        /// Each table class opens its own async connection to the shared file.
        /// </summary>
        readonly SQLiteAsyncConnection database;

        public DB_MSCMaster()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            try
            {
                database.CreateTableAsync<MSC>().Wait();
               
                if(GetMSCCount() == 0)
                {
                    GetAndLoanJsonData();
                }

            }
            catch(Exception ex) { }
            try
            {
                // Asks for a unique index on MSCCode, so two stored rows cannot share a code.
                database.CreateIndexAsync("MSC", "MSCCode", true);
            }
            catch (Exception ex) { }

            }
        public Task<List<MSC>> GetMSCAsync()
        {
            return database.Table<MSC>().ToListAsync();
        }

        public Task<List<MSC>> GetMSCAsync(string str)
        {
            // Matches the code as a substring ignoring case, and returns at most 100 rows. For
            // example, "ab" matches "XABY".
            return database.Table<MSC>().Where(i => i.MSCCode.ToLower().Contains(str.ToLower())).Take(100).ToListAsync();
        }

        public int GetMSCCount()
        {
            // Blocks the calling thread until the count finishes.
            return database.Table<MSC>().CountAsync().Result;
            
        }
        public Task<int> SaveAllMSCAsync(List<MSC> MSCs)
        {
            // The true argument runs the whole list in one transaction.
            return database.InsertAllAsync(MSCs, true);
        }

        public Task<int> SaveMSCAsync(MSC msc)
        {            
            // A stored MSCCode is updated; a new one is inserted.
            if (database.Table<MSC>().Where(i => i.MSCCode == msc.MSCCode).CountAsync().Result != 0)
                return database.UpdateAsync(msc);
            else
                return database.InsertAsync(msc);
        }

        public Task<int> DeleteMSCAsync(MSC msc)
        {
            return database.DeleteAsync(msc);
        }

        public Task<int> DeleteALLMSCAsync()
        {
            return database.DeleteAllAsync<MSC>();
        }

        public bool GetAndLoanJsonData()
        {
            // The delete and the later insert are waited for, so the table is seeded when this
            // returns true.
            DeleteALLMSCAsync().Wait();
            // The resource is looked up in the assembly that holds MainPage.
            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            string resourceName = "MSC_DB.json";

            List<MSC> allMSC = new List<MSC>();
            // Manifest resource names are prefixed with the assembly name, e.g.
            // "IxdaTro.MSC_DB.json".
            var stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.{(resourceName)}");
            string result;

            using (var reader = new System.IO.StreamReader(stream))
            {
                result = reader.ReadToEnd();
            }

            // The resource text must be a JSON array of MSC objects.
            allMSC = JsonConvert.DeserializeObject<List<MSC>>(result);
            SaveAllMSCAsync(allMSC).Wait();

            return true;
        }
    }
}
