/*
 * Holds the Header table, which maps each HeaderName to one or more columnName rows, and seeds it
 * from the embedded columnheadermaster.json whenever the table is empty at construction. The
 * constructor creates the table, counts its rows and loads the JSON only on a count of zero. It
 * blocks on each step and drops any exception, so a failed load is retried the next time the class
 * is built. Columnstr flattens the columns under one header into a single string. The save and
 * search methods mirror those in DB_CallTypeMaster.
 */
using IxdaTro.Model;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace IxdaTro.DB
{
    public class DB_HeaderMaster
    {
        readonly SQLiteAsyncConnection database;
        public DB_HeaderMaster()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            try
            {
                database.CreateTableAsync<Header>().Wait();
                if (GetHeaderCount() == 0)
                {
                    GetAndLoanJsonData();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns each HeaderName once, in the order it is first read.
        /// </summary>
        public List<string> allheadername()
        {
            return database.Table<Header>().ToListAsync().Result.Select(x => x.HeaderName).Distinct().ToList();
        }

        /// <summary>
        /// Adds a "|" after each column name of the rows whose HeaderName equals str. Rows A and B
        /// give "A|B|", and no match gives "". Column order follows the order the rows are
        /// returned.
        /// </summary>
        public string Columnstr(string str)
        {
            List<Header> headers = database.Table<Header>().Where(i => i.HeaderName == str).ToListAsync().Result;
            string columns = "";
            foreach (Header header in headers)
            {

                columns = columns + header.columnName + "|";

            }
            return columns;
        }

        public Task<List<Header>> GetHeaderAsync()
        {
            return database.Table<Header>().ToListAsync();
        }
        /// <summary>
        /// Case-insensitive substring search on columnName or HeaderName. An empty str matches
        /// every row.
        /// </summary>
        public Task<List<Header>> GetHeaderAsync(string str)
        {
            return database.Table<Header>()
                .Where(i => i.columnName.ToLower().Contains(str.ToLower()) | i.HeaderName.ToLower().Contains(str.ToLower()))
                .ToListAsync();
        }

        public int GetHeaderCount()
        {
            return database.Table<Header>()
                            .CountAsync().Result;
        }



        /// <summary>
        /// Matches on HeaderName and returns the first row, or null.
        /// </summary>
        public Task<Header> GetHeaderAsyncbyid(string id)
        {
            return database.Table<Header>()
                            .Where(i => i.HeaderName == id)
                            .FirstOrDefaultAsync();
        }

        public Task<int> SaveAllHeaderAsync(List<Header> headers)
        {
            return database.InsertAllAsync(headers, "OR REPLACE");
        }

        /// <summary>
        /// A nonzero Id means an update. Otherwise the row is inserted only if no row has both the
        /// same HeaderName and columnName. A duplicate writes nothing, and the task then yields the
        /// table's row count.
        /// </summary>
        public Task<int> SaveHeaderAsync(Header header)
        {
            if (header.Id != 0)
            {
                return database.UpdateAsync(header);
            }
            else if (database.Table<Header>().Where(i => i.HeaderName == header.HeaderName & i.columnName == header.columnName).CountAsync().Result == 0)
            {
                return database.InsertAsync(header);
            }
            else
            {
                return database.Table<Header>().CountAsync();
            }
        }

        public Task<int> DeleteHeaderAsync(Header Header)
        {
            return database.DeleteAsync(Header);
        }

        public Task<int> DeleteALLHeaderAsync()
        {
            return database.DeleteAllAsync<Header>();
        }

        /// <summary>
        /// Reloads from the embedded JSON, waiting for the delete and the save.
        /// </summary>
        public bool GetAndLoanJsonData()
        {
            // Emptying the table first means the load replaces the stored rows.
            DeleteALLHeaderAsync().Wait();

            string filename = "columnheadermaster.json";//set at filename whichever you are used to read  


            List<Header> headers;
            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            string result;
            // The resource name is "<assembly name>.columnheadermaster.json" in the assembly
            // holding MainPage. A missing resource makes StreamReader throw after the table is
            // already empty.
            using (var stream = new StreamReader(assembly.GetManifestResourceStream(assembly.GetName().Name + "." + filename)))
            {
                result = stream.ReadToEnd();
            }
            headers = JsonConvert.DeserializeObject<List<Header>>(result);


            SaveAllHeaderAsync(headers).Wait();

            return true;
        }
    }
}
