using System;
using System.Data.Common;
using System.IO;

namespace Cal.CalDB
{
    /// <summary>
    /// Opens the session database.
    /// </summary>
    public static class CalDB_SourceFactory
    {
        /// <summary>
        /// Opens the database kept in the file that the connection string names, either as a plain
        /// path or as its "Data Source"; a relative path is taken from the program's folder. The
        /// file is made on the first save.
        /// </summary>
        public static ICalDB_Source GetDB_Source_FromFile(string connString, IDB_Localizer localizer)
        {
            string path = connString;
            if (connString.Contains("="))
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder() { ConnectionString = connString };
                path = (string)builder["Data Source"];
            }
            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            return new CalDB_XML_Source(path, localizer);
        }
    }
}
