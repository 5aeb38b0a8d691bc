// Stand-in for the GeneXus .NET runtime: its data stores, commands and cursor provider, with the part of
// its Oracle client that the reorganization needs, run on MariaDB in its Oracle SQL mode.
using System;
using System.Text.RegularExpressions;
using GeneXus.Application;
using MySqlConnector;

namespace GeneXus.Data
{
	public interface IGxDataStore
	{
		GxConnection Db { get; }
	}

	public class GxDataStore : IGxDataStore
	{
		public GxDataStore(string connectionString)
		{
			Db = new GxConnection(connectionString);
		}

		public GxConnection Db { get; }
	}

	// The Oracle client's part: an Oracle session on MariaDB.
	public class GxConnection
	{
		readonly string connectionString;
		MySqlConnection connection;

		public GxConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		// Opens the session on first use; NVARCHAR2 becomes NVARCHAR and the :name parameters are bound in order.
		public MySqlCommand Command(string sql, Object[] parms)
		{
			if (connection == null)
			{
				connection = new MySqlConnection(connectionString);
				connection.Open();
				new MySqlCommand("SET sql_mode='ORACLE,STRICT_ALL_TABLES', autocommit=0", connection).ExecuteNonQuery();
			}
			int n = 0;
			MySqlCommand command = new MySqlCommand(Regex.Replace(sql.Replace("NVARCHAR2", "NVARCHAR"), @":\w+", m => "@p" + n++), connection);
			for (int i = 0; i < parms.Length; i++)
				command.Parameters.AddWithValue("@p" + i, parms[i]);
			return command;
		}

		public object Scalar(string sql)
		{
			using (MySqlCommand command = Command(sql, new Object[0]))
				return command.ExecuteScalar();
		}

		public void CommitAndClose()
		{
			if (connection == null)
				return;
			Scalar("COMMIT");
			connection.Dispose();
			connection = null;
		}
	}

	[Flags]
	public enum GxErrorMask
	{
		GX_NOMASK = 0,
		GX_MASKNOTFOUND = 1,
		GX_MASKLOOPLOCK = 2
	}
}

namespace GeneXus.Data.ADO
{
	public class GxCommand
	{
		static readonly int[] notFound = { 1051, 1305, 4092 }; // no such table, routine, view

		readonly MySqlCommand command;
		public GxErrorMask ErrorMask;

		public GxCommand(GxConnection db, string sql, IGxDataStore ds)
		{
			command = db.Command(sql, new Object[0]);
		}

		public void ExecuteStmt()
		{
			try
			{
				command.ExecuteNonQuery();
			}
			catch (MySqlException e) when ((ErrorMask & GxErrorMask.GX_MASKNOTFOUND) != 0 && Array.IndexOf(notFound, e.Number) >= 0)
			{
			}
		}

		public void Drop()
		{
			command.Dispose();
		}
	}
}

namespace GeneXus.Data.NTier
{
	public class CursorDef
	{
		public readonly string Name;
		public readonly string Stmt;

		public CursorDef(string name, string stmt)
		{
			Name = name;
			Stmt = stmt;
		}
	}

	public interface IFieldGetter
	{
		int getInt(int id);
		string getVarchar(int id);
	}

	public interface IDataStoreHelper
	{
		CursorDef[] getCursors();
		void getResults(int cursor, IFieldGetter rslt, Object[] buf);
	}

	public interface IDataStoreProvider
	{
		void execute(int cursor);
		void execute(int cursor, Object[] parms);
		void readNext(int cursor);
		int getStatus(int cursor);
		void close(int cursor);
	}

	// Runs a helper's cursors on the data store "Default"; a cursor's status is 101 once no row is left.
	public class DataStoreProvider : IDataStoreProvider
	{
		readonly IGxContext context;
		readonly IDataStoreHelper helper;
		readonly Object[][] buffers;
		readonly CursorDef[] cursors;
		readonly FieldGetter[] readers;
		readonly int[] status;

		public DataStoreProvider(IGxContext context, IDataStoreHelper helper, Object[][] buffers)
		{
			this.context = context;
			this.helper = helper;
			this.buffers = buffers;
			cursors = helper.getCursors();
			readers = new FieldGetter[cursors.Length];
			status = new int[cursors.Length];
		}

		public void execute(int cursor)
		{
			execute(cursor, new Object[0]);
		}

		public void execute(int cursor, Object[] parms)
		{
			close(cursor);
			readers[cursor] = new FieldGetter(context.GetDataStore("Default").Db.Command(cursors[cursor].Stmt, parms).ExecuteReader());
			readNext(cursor);
		}

		public void readNext(int cursor)
		{
			status[cursor] = readers[cursor].reader.Read() ? 0 : 101;
			if (status[cursor] == 0)
				helper.getResults(cursor, readers[cursor], buffers[cursor]);
		}

		public int getStatus(int cursor)
		{
			return status[cursor];
		}

		public void close(int cursor)
		{
			readers[cursor]?.reader.Dispose();
			readers[cursor] = null;
		}

		class FieldGetter : IFieldGetter
		{
			internal readonly MySqlDataReader reader;

			internal FieldGetter(MySqlDataReader reader)
			{
				this.reader = reader;
			}

			public int getInt(int id)
			{
				return Convert.ToInt32(reader.GetValue(id - 1));
			}

			public string getVarchar(int id)
			{
				return reader.IsDBNull(id - 1) ? "" : reader.GetString(id - 1);
			}
		}
	}
}

namespace GeneXus.Data.NTier.ADO
{
}
