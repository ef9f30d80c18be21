/*
 * Holds cell tower records in the shared SQLite file: codes, coordinates, site address, operator,
 * circle and start and end azimuths. The table is made by a hand-written script so that CGI can
 * carry its conflict rule. Because of that rule, the bulk save and the single save both behave as
 * upserts keyed on CGI. The lookup by CGI compares without regard to case and returns a list,
 * which is empty when nothing matches. Deletes go through the model's primary key.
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
    public class DB_TowerData
    {        
        readonly SQLiteAsyncConnection database;

        public DB_TowerData()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            try
            {
                // CGI is UNIQUE with ON CONFLICT REPLACE, so inserting an existing CGI overwrites
                // that tower's row instead of failing. The script runs a statement at a time, each
                // waited for, so the table and its indexes exist before any query.
                foreach (string statement in "CREATE TABLE [TowerData]( [CGI] [NVARCHAR(50)], [MCC] INT, [MNC] INT, [LAC] [NVARCHAR(50)] DEFAULT 0, [CellIDCode] [NVARCHAR(50)], [Latitude] DOUBLE, [Longitude] DOUBLE, [SiteAddress] [NVARCHAR(1000)], [City] [NVARCHAR(200)], [TMRemark] [NVARCHAR(200)], [Operator] [NVARCHAR(50)], [Circle] [NVARCHAR(50)], [SAzimuth] DECIMAL(12, 2) DEFAULT 0, [EAzimuth] DECIMAL(12, 2) DEFAULT 0, CONSTRAINT [acx] UNIQUE([CGI]) ON CONFLICT REPLACE); CREATE INDEX [Cicle] ON [TowerData]([Circle] ASC); CREATE INDEX [cgikey] ON [TowerData]([CGI]); CREATE INDEX [AAAA] ON [TowerData]( [MCC], [MNC], [LAC], [CellIDCode]); CREATE INDEX [scgi] ON [TowerData]( [MCC], [MNC], [CGI]); CREATE INDEX [index_cgi] ON [TowerData]([CGI]);".Split(';').Where(x => x.Trim() != ""))
                    database.ExecuteAsync(statement).Wait();
            }
            catch(Exception ex) { }
            try
            {
                // Adds sqlite-net's own index on CGI and waits for it. It is made even when the
                // script stopped at its first statement because the table already existed.
                database.CreateIndexAsync("TowerData", "CGI",false).Wait();
            }
            catch (Exception ex) { }

            }
        public Task<List<TowerData>> GetTowerDataAsync()
        {
            return database.Table<TowerData>().ToListAsync();
        }

        public Task<List<TowerData>> GetTowerDataByCGIAsync(string CGI)
        {
            // The comparison lowers both sides, so "ab" finds a stored "AB".
            return database.Table<TowerData>().Where(i => i.CGI.ToLower() == CGI.ToLower()).ToListAsync();
        }

        public int GetTowerDataCount()
        {
            // Blocks the calling thread until the count finishes.
            return database.Table<TowerData>().CountAsync().Result;
            
        }
        public Task<int> SaveAllTowerDataAsync(List<TowerData> towers)
        {
            // The true argument runs the whole list in one transaction.
            return database.InsertAllAsync(towers, true);
        }

        public Task<int> SaveTowerDataAsync(TowerData tower)
        {          
                return database.InsertAsync(tower);        
        }

        public Task<int> DeleteTowerDataAsync(TowerData TowerData)
        {
            return database.DeleteAsync(TowerData);
        }

        public Task<int> DeleteALLTowerDataAsync()
        {
            return database.DeleteAllAsync<TowerData>();
        }
    }
}
