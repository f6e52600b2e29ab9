/*
 * Wraps one SQLite connection to a database file in Application.persistentDataPath and forwards
 * table creation, queries, inserts, updates, deletes and key lookups to it. When the file is not
 * there yet, the constructor first copies the database out of the Android package, so the
 * connection opens on a writable copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite4Unity3d;
using UnityEngine;

namespace Modules.App.Services.SQLite
{
    public class SQLDataService
    {
        private SQLiteConnection _connection;
        
        public SQLDataService(String DatabaseName)
        {
            // check if file exists in Application.persistentDataPath
            var filepath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);
            if (!File.Exists(filepath))
            {
                // Android only use WWW to read file
                {
                    // On Android the package is a jar archive, so the bundled file is read through
                    // a jar:file URL into its assets folder instead of with File.
                    WWW loadDB = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);  
                    // Spins until the load finishes and blocks the calling thread for the whole
                    // copy.
                    while (!loadDB.isDone) { }  
                    File.WriteAllBytes(filepath, loadDB.bytes);
                }
            }
           
            // open connection
            // The false argument stores DateTime values as ticks rather than strings.
            _connection = new SQLiteConnection(filepath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        }

        /// <summary>
        /// Creates the table for T from its mapped properties when it is absent.
        /// </summary>
        public void CreateTable<T>(CreateFlags flag = CreateFlags.None)
        {
            _connection.CreateTable<T>(flag);
        }

        /// <summary>
        /// Returns a lazy query; the database is read only when the result is enumerated.
        /// </summary>
        public IEnumerable<T> GetFromTable<T>() where T : new()
        {
            return _connection.Table<T>();
        }

        /// <summary>
        /// The predicate is an expression tree, so sqlite-net can turn it into a WHERE clause
        /// instead of filtering rows in memory.
        /// </summary>
        public IEnumerable<T> GetFromTable<T>(System.Linq.Expressions.Expression<Func<T, bool>> predExpr) where T : new()
        {
            return _connection.Table<T>().Where(predExpr);
        }

        /// <summary>
        /// Returns default, which is null for classes, when no row matches.
        /// </summary>
        public T GetFromTableFirsOrDefault<T>(System.Linq.Expressions.Expression<Func<T, bool>> predExpr) where T : new()
        {
            return _connection.Table<T>().Where(predExpr).FirstOrDefault();
        }
        
        public int Insert(object value)
        {
            return _connection.Insert(value);
        }
        public int InsertAll(params object[] values)
        {
            return _connection.InsertAll(values);
        }
        public int Update(object value)
        {
            return _connection.Update(value);
        }
        public int Delete<T>(object primaryKey) where T : new()
        {
            return _connection.Delete<T>(primaryKey);
        }
        /// <summary>
        /// Throws when no row has that key, whereas Find returns null.
        /// </summary>
        public T Get<T>(object primaryKey) where T : new()
        {
            return _connection.Get<T>(primaryKey);
        }
        public T Find<T>(object primaryKey) where T : new()
        {
            return _connection.Find<T>(primaryKey);
        }
    }
}
