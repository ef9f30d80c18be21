/*
 * Gives the table classes one SQLite file path and one set of open flags, so every connection they
 * open reaches the same database file in the app's local data folder.
 */
using System;
using System.IO;
using SQLite;
using Xamarin.Forms;

namespace IxdaTro.DB
{
    class Constants
    {
        public const string DatabaseFilename = "CDR.DB";
        /// <summary>
        /// ReadWrite with Create makes the file on first open if it is missing. SharedCache lets
        /// connections to that file share one cache.
        /// </summary>
        public const SQLiteOpenFlags
            Flags = SQLiteOpenFlags.ReadWrite|
            SQLiteOpenFlags.Create|  SQLiteOpenFlags.SharedCache;

        /// <summary>
        /// Worked out again on each read: with a base folder B the result is B joined to CDR.DB by
        /// the platform's path separator.
        /// </summary>
        public static string DatabasePath
        {
            get
            {
                var basePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(basePath, DatabaseFilename);
            }
        }
    }
}
