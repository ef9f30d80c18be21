/*
 * Keeps projects in the shared SQLite file. Both listings return the newest LastUpdateDate first,
 * and the name search ignores case. SaveProjectAsync inserts only when no stored project has the
 * same ProjectName. Otherwise it writes nothing and returns the table's row count in place of the
 * insert result. Updates and deletes find the row through the model's primary key.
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
    public class DB_ProjectMaster
    {        
        readonly SQLiteAsyncConnection database;

        public DB_ProjectMaster()
        {
            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);
            try
            {
                database.CreateTableAsync<Project>().Wait();
            }
            catch(Exception ex) { }
            try
            {
                // Asks for a unique index on ProjectCode.
                database.CreateIndexAsync("Project", "ProjectCode", true);
            }
            catch (Exception ex) { }

            }
        public Task<List<Project>> GetProjectAsync()
        {
            return database.Table<Project>().OrderByDescending(a => a.LastUpdateDate).ToListAsync();
        }

        public Task<List<Project>> GetProjectAsync(string str)
        {
            // Keeps names that contain str, ignoring case, ordered newest first.
            return database.Table<Project>().OrderByDescending(a => a.LastUpdateDate).Where(i => i.ProjectName.ToLower().Contains(str.ToLower())).ToListAsync();
        }

        public int GetProjectCount()
        {
            // Blocks the calling thread until the count finishes.
            return database.Table<Project>().CountAsync().Result;
            
        }

        public Task<Project> GetProjectAsyncbyid(int id)
        {
            // Returns the first project with that code, or null when there is none.
            return database.Table<Project>().Where(i => i.ProjectCode == id ).FirstOrDefaultAsync();
        }

        public Task<int> SaveAllProjectAsync(List<Project> Projects)
        {
            return database.InsertAllAsync(Projects, true);
        }

        public Task<int> UpdateProjectAsync(Project Project)
        {          
                return database.UpdateAsync(Project);        
        }

        public Task<int> SaveProjectAsync(Project Project)
        {
            // Blocks on the name count before it chooses. A match returns the row count, so the
            // caller gets a task either way.
            if (database.Table<Project>().Where(i => i.ProjectName == Project.ProjectName ).CountAsync().Result == 0)
                return database.InsertAsync(Project);
            else
                return database.Table<Project>().CountAsync();
        }

        public Task<int> DeleteProjectAsync(Project Project)
        {
            return database.DeleteAsync(Project);
        }

        public Task<int> DeleteALLProjectAsync()
        {
            return database.DeleteAllAsync<Project>();
        }
    }
}
