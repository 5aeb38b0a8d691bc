// Stand-in for the GeneXus .NET runtime: the context and its data stores, loaded from appsettings.json
// beside the program, the utilities and the messages that the reorganization uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Application
{
	public interface IGxContext
	{
		void AddDataStore(string name, IGxDataStore ds);
		IGxDataStore GetDataStore(string name);
		void SetDefaultTheme(string theme);
		void CommitDataStores(string name, IDataStoreProvider provider);
	}

	public class GxContext : IGxContext
	{
		readonly Dictionary<string, IGxDataStore> dataStores = new Dictionary<string, IGxDataStore>(StringComparer.OrdinalIgnoreCase);
		string theme;

		public void AddDataStore(string name, IGxDataStore ds)
		{
			dataStores[name] = ds;
		}

		public IGxDataStore GetDataStore(string name)
		{
			return dataStores[name];
		}

		public void SetDefaultTheme(string theme)
		{
			this.theme = theme;
		}

		// Commits the work of every data store and closes its connection.
		public void CommitDataStores(string name, IDataStoreProvider provider)
		{
			foreach (IGxDataStore ds in dataStores.Values)
				ds.Db.CommitAndClose();
		}
	}

	public static class DataStoreUtil
	{
		// appsettings.json: {"DataStores": {"<name>": "<connection string>", ...}}
		public static void LoadDataStores(IGxContext context)
		{
			using (JsonDocument settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))))
				foreach (JsonProperty ds in settings.RootElement.GetProperty("DataStores").EnumerateObject())
					context.AddDataStore(ds.Name, new GxDataStore(ds.Value.GetString()));
		}
	}
}

namespace GeneXus.Utils
{
	using GeneXus.Application;

	public static class GXUtil
	{
		// The major version of the data store's server.
		public static int DbmsVersion(IGxContext context, string dataStore)
		{
			string version = context.GetDataStore(dataStore).Db.Scalar("SELECT VERSION()").ToString();
			return int.Parse(version.Substring(0, version.IndexOf('.')));
		}

		// The schema that owns the tables of the provider's data store: under MariaDB, the current database.
		public static string UserId(string key, IGxContext context, IDataStoreProvider provider)
		{
			return context.GetDataStore("Default").Db.Scalar("SELECT DATABASE()").ToString();
		}
	}
}

namespace GeneXus.Resources
{
	public static class GXResourceManager
	{
		static readonly Dictionary<string, string> messages = new Dictionary<string, string>
		{
			["GXM_bad_DBMS_version"] = "The database server must be version {0} or later.",
			["GXM_column_exist"] = "Column {0} already exists in table {1}.",
			["GXM_table_exist"] = "Table {0} already exists.",
			["GXM_fileupdate"] = "Reorganizing table {0}{1}",
			["GXM_filecrea"] = "Creating table {0}{1}",
			["GXM_recordcount"] = "{0}: {1} records",
			["GXM_reorg_ok"] = "Reorganization completed.",
			["GXM_reorg_failed"] = "Reorganization failed: {0}",
		};

		public static string GetMessage(string id, params object[] args)
		{
			return string.Format(messages[id], args);
		}
	}
}

namespace GeneXus.Attributes
{
}

namespace GeneXus.Procedure
{
}

namespace GeneXus.Security
{
}
