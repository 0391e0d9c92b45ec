// Stand-in for the SimpleSQL library: the engine plug-in that keeps the game's SQLite database in a
// manager component and runs queries on it for world_database. Here the manager builds the database
// in memory, on first use, from the SQL script its databaseFile holds, through sqlite-net.
using System.Collections.Generic;
using SQLite;

namespace SimpleSQL
{
	// Marks the key of a row class; rows are read by column name, so it changes nothing here
	public class PrimaryKey : System.Attribute { }

	public class SimpleSQLManager : UnityEngine.MonoBehaviour
	{
		public UnityEngine.TextAsset databaseFile;
		SQLiteConnection connection;

		SQLiteConnection open()
		{
			if (connection == null)
			{
				connection = new SQLiteConnection(":memory:");
				if (databaseFile != null)
				{
					int rc = SQLitePCL.raw.sqlite3_exec(connection.Handle, databaseFile.text);
					if (rc != SQLitePCL.raw.SQLITE_OK)
						UnityEngine.Debug.LogError("SimpleSQL: the database script failed: " + SQLitePCL.raw.sqlite3_errmsg(connection.Handle).utf8_to_string());
				}
			}
			return connection;
		}

		public List<T> Query<T>(string sql, params object[] args) where T : new()
		{
			return open().Query<T>(sql, args);
		}
	}
}
