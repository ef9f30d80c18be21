/*
 * Holds the MCCMNC table of MCC and MNC codes with their operator and circle, seeded from the
 * embedded MCCMNC_DB.json when empty at construction. The constructor creates the table, loads the
 * JSON if the count is zero and drops any exception. Readers either hand back tasks or block on
 * .Result. Two of them flatten rows into MCCMNCFull pairs of joined strings. MCCMNCCntExist looks
 * up a row by its MCC and MNC codes, and SaveMCCMNCAsync uses it to choose between update and
 * insert. A reload deletes every row before reading the JSON, waiting at each step.
 */
using IxdaTro.Model;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace IxdaTro.DB
{
    public class DB_MCCMNCMaster
    {
        readonly SQLiteAsyncConnection database;
        public DB_MCCMNCMaster()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            try
            {
                database.CreateTableAsync<MCCMNC>().Wait();
                if (GetMCCMNCCount() == 0)
                {
                    GetAndLoanJsonData();
                }
            }
            catch (Exception ex)
            {
            }
        }

        public Task<List<MCCMNC>> GetMCCMNCAsync()
        {
            return database.Table<MCCMNC>().ToListAsync();
        }

        /// <summary>
        /// Maps each row to joined strings. Circle "C", Operator "O", MCC "1" and MNC "2" become
        /// OperatorCircle "C-O" and MCCMNC "1-2". An empty table gives an empty list.
        /// </summary>
        public List<MCCMNCFull> GetMCCMNCFull()
        {
            List<MCCMNCFull> mCCMNCFullList = new List<MCCMNCFull>();
            List<MCCMNC> mCCMNCList = database.Table<MCCMNC>().OrderBy(s => s.Circle).OrderBy(s => s.Operator).ToListAsync().Result;

            foreach (var item in mCCMNCList)
            {
                MCCMNCFull mCCMNCFull = new MCCMNCFull();
                mCCMNCFull.OperatorCircle = item.Circle + "-" + item.Operator;
                mCCMNCFull.MCCMNC = item.MCC + "-" + item.MNC;
                mCCMNCFullList.Add(mCCMNCFull);
            }
            return mCCMNCFullList;
        }

        /// <summary>
        /// Builds the same list as GetMCCMNCFull, with the same ordering and joining, and takes no
        /// search input.
        /// </summary>
        public List<MCCMNCFull> GetMCCMNCFullBySearch()
        {
            List<MCCMNCFull> mCCMNCFullList = new List<MCCMNCFull>();
            List<MCCMNC> mCCMNCList = database.Table<MCCMNC>().OrderBy(s => s.Circle).OrderBy(s => s.Operator).ToListAsync().Result;

            foreach (var item in mCCMNCList)
            {
                MCCMNCFull mCCMNCFull = new MCCMNCFull();
                mCCMNCFull.OperatorCircle = item.Circle + "-" + item.Operator;
                mCCMNCFull.MCCMNC = item.MCC + "-" + item.MNC;
                mCCMNCFullList.Add(mCCMNCFull);
            }
            return mCCMNCFullList;
        }


        public int GetMCCMNCCount()
        {
            return database.Table<MCCMNC>()
                            .CountAsync().Result;
        }


        /// <summary>
        /// Despite the parameter name, this matches on Operator. It returns the first such row, or
        /// null.
        /// </summary>
        public Task<MCCMNC> GetMCCMNCAsync(string id)
        {
            return database.Table<MCCMNC>()
                            .Where(i => i.Operator == id)
                            .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Blocks on the query and returns the first row whose MCC and MNC both equal the inputs as
        /// text, or null when no pair matches.
        /// </summary>
        public MCCMNC GetOperatorCircleByMCCMNCAsync(string omcc, string omnc)
        {
            string mcc = Convert.ToString(omcc);
            string mnc = Convert.ToString(omnc);

            MCCMNC mccmnc = database.Table<MCCMNC>()
                            .Where(i => i.MCC == mcc && i.MNC == mnc)
                            .FirstOrDefaultAsync().Result;

            return mccmnc;
        }

        /// <summary>
        /// Case-insensitive substring search on Operator or Circle. An empty input matches every
        /// row.
        /// </summary>
        public Task<List<MCCMNC>> GetOperatorCircleByMCCMNCSearchAsync(string mccmnc)
        {
           return database.Table<MCCMNC>()
                .Where(i => i.Operator.ToLower().Contains(mccmnc.ToLower()) | i.Circle.ToLower().Contains(mccmnc.ToLower()))
                .ToListAsync();

        }

        /// <summary>
        /// Counts the rows with exactly this MCC and MNC. SaveMCCMNCAsync treats any nonzero count
        /// as meaning the pair already exists.
        /// </summary>
        public int MCCMNCCntExist(string omcc, string omnc)
        {
            string mcc = Convert.ToString(omcc);
            string mnc = Convert.ToString(omnc);

            return database.Table<MCCMNC>()
                            .Where(i => i.MCC == mcc && i.MNC == mnc)
                            .CountAsync().Result;
        }

        public Task<int> SaveAllMCCMNCAsync(List<MCCMNC> MCCMNCs)
        {
            return database.InsertAllAsync(MCCMNCs, "OR REPLACE");
        }

        /// <summary>
        /// A stored MCC and MNC pair leads to an update and a new pair to an insert.
        /// </summary>
        public Task<int> SaveMCCMNCAsync(MCCMNC mccmnc)
        {
            if (MCCMNCCntExist(mccmnc.MCC, mccmnc.MNC) != 0)
            {
                return database.UpdateAsync(mccmnc);
            }
            else
            {
                return database.InsertAsync(mccmnc);
            }
        }

        public Task<int> DeleteMCCMNCAsync(MCCMNC mccmnc)
        {
            return database.DeleteAsync(mccmnc);
        }

        public Task<int> DeleteALLMCCMNCAsync()
        {
            return database.DeleteAllAsync<MCCMNC>();
        }

        /// <summary>
        /// Reloads from the embedded JSON, waiting for the delete and the save.
        /// </summary>
        public bool GetAndLoanJsonData()
        {
            // The table is emptied first so the JSON load replaces the stored rows.
            DeleteALLMCCMNCAsync().Wait();

            string filename = "MCCMNC_DB.json";  


            List<MCCMNC> mccmncs = new List<MCCMNC>();
            var assembly = typeof(MainPage).GetTypeInfo().Assembly;
            string result;
            // The resource name is "<assembly name>.MCCMNC_DB.json" in the assembly holding
            // MainPage. A missing resource makes StreamReader throw after the delete has already
            // run.
            using (var stream = new StreamReader(assembly.GetManifestResourceStream(assembly.GetName().Name + "." + filename)))
            {
                result = stream.ReadToEnd();
            }            
            mccmncs = JsonConvert.DeserializeObject<List<MCCMNC>>(result);
            // Blocks until the rows are stored, and only then returns true.
            SaveAllMCCMNCAsync(mccmncs).Wait();

            return true;
        }
    }
}
