// Stand-in for SQLite4Unity3d: a thin layer over sqlite-net-pcl (NuGet), which does the database work.
// sqlite-net matches [PrimaryKey]/[AutoIncrement] by exact type, so the row classes name sqlite-net's own attributes.
using System;

namespace SQLite4Unity3d
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadWrite = (int)SQLite.SQLiteOpenFlags.ReadWrite,
        Create = (int)SQLite.SQLiteOpenFlags.Create
    }

    [Flags]
    public enum CreateFlags
    {
        None = (int)SQLite.CreateFlags.None
    }

    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks)
            : base(databasePath, (SQLite.SQLiteOpenFlags)openFlags, storeDateTimeAsTicks)
        {
        }

        public SQLite.CreateTableResult CreateTable<T>(CreateFlags createFlags)
        {
            return base.CreateTable<T>((SQLite.CreateFlags)createFlags);
        }
    }
}
