/*
 * Opens a connection to the shared database file and passes a backup request, with a target path
 * and name, to the SQLite library.
 */
using SQLite;
using System;
using System.Threading.Tasks;

namespace IxdaTro.DB
{
    class DB_Database
    {
        readonly SQLiteAsyncConnection database;
        public DB_Database()
        {

            database = new SQLiteAsyncConnection(Constants.DatabasePath, Constants.Flags);


        }

        public Task DatabaseBackup(string backuppath,string name)
        {
            return database.BackupAsync(backuppath,name);
        }
    }
}
