/*
 * Stores sheets in the shared SQLite file, each tied to a project by ProjectCode. The constructor
 * asks for a unique index over ProjectCode and SheetID. Listings are filtered to one project and
 * return the newest SheetDate first. SaveSheetAsync inserts only when that project has no sheet
 * with the same SheetName, so a name may repeat across projects but not within one. On a match it
 * returns the table's total row count.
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
    public class DB_SheetTable
    {        
        readonly SQLiteAsyncConnection database;

        public DB_SheetTable()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            try
            {
                database.CreateTableAsync<SheetTable>().Wait();
            }
            catch(Exception ex) { }
            try
            {
                // The composite unique index lets the same SheetID appear under different
                // projects, but not twice in one.
                database.CreateIndexAsync("SheetTable", new string[] { "ProjectCode", "SheetID" }, true);
            }
            catch (Exception ex) { }

            }
        public Task<List<SheetTable>> GetSheetAsync(int projectcode)
        {
            // Returns one project's sheets, newest SheetDate first.
            return database.Table<SheetTable>().Where(i => i.ProjectCode == projectcode).OrderByDescending(a => a.SheetDate).ToListAsync();
        }

        public Task<List<SheetTable>> GetSheetAsync(string str,int projectcode)
        {
            // Matches the name as a substring ignoring case, within the given project only.
            return database.Table<SheetTable>().OrderByDescending(a => a.SheetDate).Where(i => i.ProjectCode == projectcode).Where(i=>i.SheetName.ToLower().Contains(str.ToLower())).ToListAsync();
        }

        public int GetSheetCount(int projectcode)
        {
            // Blocks the calling thread while it counts one project's sheets.
            return database.Table<SheetTable>().Where(i => i.ProjectCode == projectcode).CountAsync().Result;
            
        }

        public Task<SheetTable> GetSheetAsyncbyid(int id)
        {
            // Looks up by SheetID alone across all projects, and returns null when nothing
            // matches.
            return database.Table<SheetTable>().Where(i => i.SheetID == id ).FirstOrDefaultAsync();
        }

        public Task<int> SaveAllSheetAsync(List<SheetTable> Sheets)
        {
            return database.InsertAllAsync(Sheets, true);
        }

        public Task<int> SaveSheetAsync(SheetTable Sheet)
        {
            // The chained Where calls combine as AND: same name and same project. The count is
            // waited for before the choice is made.
            if (database.Table<SheetTable>().Where(i => i.SheetName == Sheet.SheetName).Where(i => i.ProjectCode == Sheet.ProjectCode ).CountAsync().Result == 0)
                return database.InsertAsync(Sheet);
            else
                return database.Table<SheetTable>().CountAsync();
        }

        public Task<int> UpdateSheetAsync(SheetTable Sheet)
        {          
                // The row is matched through the model's primary key.
                return database.UpdateAsync(Sheet);        
        }

        public Task<int> DeleteSheetAsync(SheetTable Sheet)
        {
            DB_CDRTempAll D = new DB_CDRTempAll();
            // Deletes the sheet row by its primary key.
            return database.DeleteAsync(Sheet);
        }

        public Task<int> DeleteALLSheetAsync()
        {
            return database.DeleteAllAsync<SheetTable>();
        }
    }
}
