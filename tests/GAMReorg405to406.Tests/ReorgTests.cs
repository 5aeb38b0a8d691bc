/*
 * Tests that run the reorganization on the MariaDB database named in appsettings.json, reloaded
 * from gam405.sql with the resume file deleted before each test. Each test either runs
 * ReorgLauncher.Main with the console captured or builds reorg on its own context, then checks the
 * schema through information_schema. The tests share the database, the resume file in the working
 * directory and the launcher's static options, which Main resets in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using GeneXus.Application;
using GeneXus.Reorg;
using Jalnora.Security.API;
using Xunit;

// One class, so the tests that share the database run one at a time; each starts from the sample 4.05 database.
public class ReorgTests
{
	/// <summary>
	/// The seed data is expected to give the table at index i exactly i + 1 rows, so AssertCounts
	/// checks names and order together: "User", the seventh entry, must report 7 records.
	/// </summary>
	static readonly string[] Tables = { "RoleAppTypePrmProp", "AppMenuProp", "AppMenuOptionProp", "RoleProp", "ApplicationProp", "RepositoryProp", "User", "UserAtt", "UserAttMultiValue", "AuthenticationTypeProp", "AppPermissionProp", "RoleAppPrmProp", "UserAppPrmProp", "SecurityPolicyProp", "UserMemAppRoleProp", "UserMemRoleProp", "EventSuscriptionProp", "UserRepositoryProp" };
	/// <summary>
	/// Matches GXReorganization.ResumeFile, which is the reorganization's full type name plus
	/// ".resume".
	/// </summary>
	const string ResumeFile = "Jalnora.Security.API.reorg.resume";
	const string NewUserColumns = "COLUMN_NAME IN ('UserTOTPSecretKey', 'UserTOTPEnable', 'UserRecPwdKeyLastDate', 'UserRecPwdKeyMonthNumber', 'UserRecPwdKeyDailyNumber')";

	public ReorgTests()
	{
		File.Delete(ResumeFile);
		Sql(File.ReadAllText("gam405.sql"));
	}

	/// <summary>
	/// Each call opens a fresh context and then commits and closes it, so the change is visible to
	/// the reorganization's own connection. A statement that returns no value gives null, which
	/// Convert.ToInt64 turns into 0.
	/// </summary>
	static long Sql(string sql)
	{
		GxContext context = new GxContext();
		DataStoreUtil.LoadDataStores(context);
		object result = context.GetDataStore("Default").Db.Scalar(sql);
		context.CommitDataStores("", null);
		return Convert.ToInt64(result);
	}

	static long Columns(string where)
	{
		return Sql("SELECT COUNT(*) FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND " + where);
	}

	/// <summary>
	/// Console.Out is restored in finally so that a failing Main cannot leave later output
	/// redirected.
	/// </summary>
	static (int, string) Launch(params string[] args)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			return (ReorgLauncher.Main(args), output.ToString());
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	static void AssertCounts(string output)
	{
		for (int i = 0; i < Tables.Length; i++)
			Assert.Contains($"{Tables[i]}: {i + 1} records", output);
	}

	static void AssertUnchanged()
	{
		// Before the upgrade, 17 columns have length 256. After it, AssertUpgraded expects the
		// same 17 outside UserProp to have length 2000.
		Assert.Equal(17, Columns("CHARACTER_MAXIMUM_LENGTH = 256"));
		Assert.Equal(0, Columns(NewUserColumns));
		Assert.Equal(0, Columns("TABLE_NAME = 'UserProp'"));
	}

	static void AssertUpgraded()
	{
		Assert.Equal(17, Columns("CHARACTER_MAXIMUM_LENGTH = 2000 AND TABLE_NAME <> 'UserProp'"));
		Assert.Equal(5, Columns("TABLE_NAME = 'User' AND " + NewUserColumns));
		// UserProp's primary key must span three columns.
		Assert.Equal(3, Sql("SELECT COUNT(*) FROM information_schema.KEY_COLUMN_USAGE WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = 'UserProp' AND CONSTRAINT_NAME = 'PRIMARY'"));
		for (int i = 0; i < Tables.Length; i++)
			Assert.Equal(i + 1, Sql($"SELECT COUNT(*) FROM \"{Tables[i]}\""));
		// SubmitAll deletes the resume file only after every block has run.
		Assert.False(File.Exists(ResumeFile));
	}

	[Fact]
	public void LauncherCountsAndUpgradesTo406()
	{
		(int exit, string output) = Launch();
		Assert.Equal(0, exit);
		AssertCounts(output);
		for (int i = 0; i < Tables.Length; i++)
			Assert.Contains($"Reorganizing table {Tables[i]}", output);
		Assert.Contains("Creating table UserProp", output);
		AssertUpgraded();
	}

	[Fact]
	public void RecordCountChangesNothing()
	{
		(int exit, string output) = Launch("-recordcount");
		Assert.Equal(0, exit);
		AssertCounts(output);
		Assert.DoesNotContain("Reorganizing", output);
		AssertUnchanged();
	}

	[Fact]
	public void AnotherProgramRunsItWithItsContext()
	{
		GxContext context = new GxContext();
		DataStoreUtil.LoadDataStores(context);
		// Without the launcher no options are set, so the precheck runs, and the caller must call
		// UtilsCleanup itself.
		reorg reorganization = new reorg(context);
		reorganization.execute();
		reorganization.UtilsCleanup();
		AssertUpgraded();
	}

	[Fact]
	public void RefusesASchemaThatHas406()
	{
		// Each case adds one 4.06 object and expects exit 1, its message, no block run and no
		// resume file. The undo step brings the schema back to 4.05 for the next case, and the
		// view case shows that a view also counts as an existing table.
		foreach ((string change, string undo, string message) in new[] {
			("ALTER TABLE \"User\" ADD UserRecPwdKeyDailyNumber NUMERIC(4)", "ALTER TABLE \"User\" DROP UserRecPwdKeyDailyNumber", "Column UserRecPwdKeyDailyNumber already exists in table User."),
			("CREATE TABLE UserProp (UserGUID NCHAR(40))", "DROP TABLE UserProp", "Table UserProp already exists."),
			("CREATE VIEW UserProp AS SELECT 1 AS UserGUID", "DROP VIEW UserProp", "Table UserProp already exists.") })
		{
			Sql(change);
			(int exit, string output) = Launch();
			Assert.Equal(1, exit);
			Assert.Contains(message, output);
			Assert.DoesNotContain("Reorganizing", output);
			Assert.False(File.Exists(ResumeFile));
			Sql(undo);
			AssertUnchanged();
		}
	}

	[Fact]
	public void NoPrecheckCreatesUserPropAgain()
	{
		// With the precheck skipped, the old UserProp and its row are replaced by an empty table.
		Sql("CREATE TABLE UserProp (UserGUID NCHAR(40)); INSERT INTO UserProp VALUES ('old')");
		(int exit, _) = Launch("-noprecheck");
		Assert.Equal(0, exit);
		Assert.Equal(0, Sql("SELECT COUNT(*) FROM UserProp"));
		AssertUpgraded();
	}

	[Fact]
	public void ResumesAFailedReorganization()
	{
		// A 2001-character value cannot fit the 2000-character column under STRICT_ALL_TABLES, so
		// that block fails with "Data truncated".
		Sql("ALTER TABLE UserRepositoryProp MODIFY UserRepPropValue NVARCHAR(3000); UPDATE UserRepositoryProp SET UserRepPropValue = REPEAT('x', 2001) WHERE Id = 1");
		(int exit, string output) = Launch();
		Assert.Equal(1, exit);
		Assert.Contains("Data truncated", output);
		// Blocks 1 to 17 ran before the failing block and are logged in id order.
		Assert.Equal(Enumerable.Range(1, 17).Select(i => i.ToString()), File.ReadAllLines(ResumeFile));
		Sql("UPDATE UserRepositoryProp SET UserRepPropValue = 'v1' WHERE Id = 1");
		(exit, output) = Launch();
		Assert.Equal(0, exit);
		Assert.DoesNotContain("records", output);
		Assert.DoesNotContain("Reorganizing table EventSuscriptionProp", output);
		Assert.Contains("Reorganizing table UserRepositoryProp", output);
		Assert.Contains("Creating table UserProp", output);
		AssertUpgraded();
	}
}
