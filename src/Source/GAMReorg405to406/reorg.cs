/*
 * Upgrades a database schema in place. It first checks that the new User columns and the UserProp
 * table are absent, then counts the rows in each affected table, then submits nineteen numbered
 * blocks: eighteen alter a table and one creates a table. execute calls initialize, which builds
 * the cursor provider pr_default over the queries in reorg__default, and then PreviousCheck, whose
 * failure stops everything. Row counts and dictionary lookups flow from reorg__default.getResults
 * into one-element arrays created in initialize and are read back from index 0. Each structural
 * change is a named method holding one DDL statement; ExecuteOnlyTablesReorganization registers it
 * by name with ReorgExecute, and SetPrecedencetables pairs it with a progress message under the
 * same number.
 */
using System;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
using GeneXus.Application;
using GeneXus.Attributes;
using GeneXus.Procedure;
using GeneXus.Resources;
using GeneXus.Security;
using GeneXus.Utils;
using GeneXus.Reorg;

namespace Jalnora.Security.API
{
	/// <summary>
	/// Derives from GXReorganization; members used below but not declared in this class, such as
	/// IsResumeMode, MustRunCheck, SetCheckError, SetMsg, PrintRecordCount and ReorgExecute, come
	/// from that base.
	/// </summary>
	public class reorg : GeneXus.Reorg.GXReorganization
	{
		/// <summary>
		/// Standalone constructor: creates a fresh GxContext and calls LoadDataStores on it before
		/// any GetDataStore lookup, so the GAM and Default stores are taken from that new context;
		/// IsMain is set true and the Modern theme is applied.
		/// </summary>
		public reorg( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores( context);
			dsGAM = context.GetDataStore("GAM");
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Modern");
		}

		/// <summary>
		/// Constructor for use inside another run: takes the caller's context as is, makes no
		/// LoadDataStores call and sets IsMain false, so the GAM and Default stores are whatever
		/// that context already holds.
		/// </summary>
		public reorg( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsGAM = context.GetDataStore("GAM");
			dsDefault = context.GetDataStore("Default");
		}

		/// <summary>
		/// initialize has to run first because it creates pr_default and the one-element result
		/// arrays; PreviousCheck and TablesCount call pr_default.execute, which would hit a null
		/// field if executePrivate ran alone.
		/// </summary>
		public void execute( )
		{
			initialize();
			executePrivate();
		}

		void executePrivate( )
		{
			// A false PreviousCheck ends the run before any row count, message or DDL; the reason
			// is left through SetCheckError.
			if ( PreviousCheck( ) ) ExecuteReorganization( );
		}

		void FirstActions( )
		{
		}

		public void ReorganizeRoleAppTypePrmProp( )
		{
			// Sets RoleAppTypePrmPropValue to NVARCHAR2(2000) on the Default store. Each
			// Reorganize method follows this pattern: build one statement, wrap it in a fresh
			// GxCommand stored in the shared RGZ field, execute it, then Drop it; an exception
			// from ExecuteStmt skips Drop and propagates to the caller.
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE RoleAppTypePrmProp MODIFY RoleAppTypePrmPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeAppMenuProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE AppMenuProp MODIFY APPMnuPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeAppMenuOptionProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE AppMenuOptionProp MODIFY AppMnuOptPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeRoleProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE RoleProp MODIFY RolePropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeApplicationProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE ApplicationProp MODIFY AppPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeRepositoryProp( )
		{
			string scmdbuf = "";
			// The column here is RepPropVal, not the ...PropValue form most other tables use, so
			// keep the name exactly as written when editing.
			scmdbuf = " ALTER TABLE RepositoryProp MODIFY RepPropVal NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		/// <summary>
		/// User is quoted because USER is a reserved word in SQL, and the quotes make the name
		/// case-sensitive. Unlike the other blocks, this one ADDs five columns in one statement;
		/// PreviousCheck refuses to start when any of them already exists.
		/// </summary>
		public void ReorganizeUser( )
		{
			string scmdbuf = "";
			// UserRecPwdKeyMonthNumber and UserRecPwdKeyDailyNumber are NUMERIC(4), so they hold
			// at most four digits, e.g. 9999; UserTOTPEnable as NUMERIC(1) holds a single digit.
			scmdbuf = " ALTER TABLE \"User\" ADD (UserTOTPSecretKey NVARCHAR2(120) , UserTOTPEnable NUMERIC(1) , UserRecPwdKeyLastDate DATE , UserRecPwdKeyMonthNumber NUMERIC(4) , UserRecPwdKeyDailyNumber NUMERIC(4) ) ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeUserAtt( )
		{
			string scmdbuf = "";
			// UserAtt and UserAttMultiValue use shortened column names (UserAttVal, UserAttMVVal);
			// a MODIFY of a column the table does not have fails, so the text must match the live
			// schema.
			scmdbuf = " ALTER TABLE UserAtt MODIFY UserAttVal NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeUserAttMultiValue( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE UserAttMultiValue MODIFY UserAttMVVal NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeAuthenticationTypeProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE AuthenticationTypeProp MODIFY AutTypePropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeAppPermissionProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE AppPermissionProp MODIFY AppPrmPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeRoleAppPrmProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE RoleAppPrmProp MODIFY RoleAppPrmPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeUserAppPrmProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE UserAppPrmProp MODIFY UserAppPrmPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeSecurityPolicyProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE SecurityPolicyProp MODIFY SecPolPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeUserMemAppRoleProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE UserMemAppRoleProp MODIFY UserMemAppRolePropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeUserMemRoleProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE UserMemRoleProp MODIFY UserMemRolePropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeEventSuscriptionProp( )
		{
			string scmdbuf = "";
			// The table name EventSuscriptionProp also appears with this spelling in the count
			// cursor P000H18 and in its progress message; renaming it means changing all three.
			scmdbuf = " ALTER TABLE EventSuscriptionProp MODIFY EveSusPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		public void ReorganizeUserRepositoryProp( )
		{
			string scmdbuf = "";
			scmdbuf = " ALTER TABLE UserRepositoryProp MODIFY UserRepPropValue NVARCHAR2(2000)  ";
			RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
			RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
			RGZ.ExecuteStmt();
			RGZ.Drop();
		}

		/// <summary>
		/// Creates UserProp. If the first CREATE throws, the code tries DROP TABLE; if that throws,
		/// DROP VIEW; if that throws, DROP FUNCTION, whose failure is swallowed. CREATE then runs
		/// again outside any try. Example: a leftover view named UserProp makes CREATE and DROP
		/// TABLE fail, DROP VIEW succeeds, and the retried CREATE builds the table.
		/// </summary>
		public void CreateUserProp( )
		{
			string scmdbuf = "";
			try
			{
				// UserGUID, UserPropID and UserPropToken are fixed-width NCHAR columns that
				// together form the key, so one user can hold several rows per property ID that
				// differ only by token.
				scmdbuf = " CREATE TABLE UserProp (UserGUID NCHAR(40) NOT NULL , UserPropID NCHAR(60) NOT NULL , UserPropToken NCHAR(40) NOT NULL , UserPropValue NVARCHAR2(2000) , PRIMARY KEY(UserGUID, UserPropID, UserPropToken))  ";
				RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
				RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
				RGZ.ExecuteStmt();
				RGZ.Drop();
			}
			catch
			{
				try
				{
					scmdbuf = " DROP TABLE UserProp ";
					RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
					RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
					RGZ.ExecuteStmt();
					RGZ.Drop();
				}
				catch
				{
					try
					{
						scmdbuf = " DROP VIEW UserProp CASCADE CONSTRAINTS ";
						RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
						RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
						RGZ.ExecuteStmt();
						RGZ.Drop();
					}
					catch
					{
						try
						{
							scmdbuf = " DROP FUNCTION UserProp CASCADE CONSTRAINTS ";
							RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
							// This last attempt masks GX_MASKNOTFOUND instead of using GX_NOMASK
							// like every other statement in the class; its exceptions are
							// discarded by the empty catch below.
							RGZ.ErrorMask = GxErrorMask.GX_MASKNOTFOUND | GxErrorMask.GX_MASKLOOPLOCK;
							RGZ.ExecuteStmt();
							RGZ.Drop();
						}
						catch
						{
						}
					}
				}
				// Same statement as the first attempt; it sits after the drop chain but outside
				// its try blocks, so if it fails the exception leaves CreateUserProp.
				scmdbuf = " CREATE TABLE UserProp (UserGUID NCHAR(40) NOT NULL , UserPropID NCHAR(60) NOT NULL , UserPropToken NCHAR(40) NOT NULL , UserPropValue NVARCHAR2(2000) , PRIMARY KEY(UserGUID, UserPropID, UserPropToken))  ";
				RGZ = new GxCommand(dsDefault.Db, scmdbuf, dsDefault);
				RGZ.ErrorMask = GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK;
				RGZ.ExecuteStmt();
				RGZ.Drop();
			}
		}

		/// <summary>
		/// Prints the current row count of each of the eighteen altered tables before any DDL runs,
		/// and only when the run is not resuming; UserProp has no count cursor.
		/// </summary>
		void TablesCount( )
		{
			if ( ! IsResumeMode( ) )
			{
				// Each count uses one index for execute, the buffer read and close. Cursor 0 is
				// the first CursorDef in reorg__default, and getResults writes its COUNT(*) into
				// P00012_ARoleAppTypePrmPropCount[0], which initialize passed as the first buffer
				// set. Inserting a cursor shifts every later index.
				pr_default.execute(0);
				RoleAppTypePrmPropCount = P00012_ARoleAppTypePrmPropCount[0];
				pr_default.close(0);
				PrintRecordCount("RoleAppTypePrmProp", RoleAppTypePrmPropCount) ;
				pr_default.execute(1);
				AppMenuPropCount = P00023_AAppMenuPropCount[0];
				pr_default.close(1);
				PrintRecordCount("AppMenuProp", AppMenuPropCount) ;
				pr_default.execute(2);
				AppMenuOptionPropCount = P00034_AAppMenuOptionPropCount[0];
				pr_default.close(2);
				PrintRecordCount("AppMenuOptionProp", AppMenuOptionPropCount) ;
				pr_default.execute(3);
				RolePropCount = P00045_ARolePropCount[0];
				pr_default.close(3);
				PrintRecordCount("RoleProp", RolePropCount) ;
				pr_default.execute(4);
				ApplicationPropCount = P00056_AApplicationPropCount[0];
				pr_default.close(4);
				PrintRecordCount("ApplicationProp", ApplicationPropCount) ;
				pr_default.execute(5);
				RepositoryPropCount = P00067_ARepositoryPropCount[0];
				pr_default.close(5);
				PrintRecordCount("RepositoryProp", RepositoryPropCount) ;
				pr_default.execute(6);
				UserCount = P00078_AUserCount[0];
				pr_default.close(6);
				PrintRecordCount("User", UserCount) ;
				pr_default.execute(7);
				UserAttCount = P00089_AUserAttCount[0];
				pr_default.close(7);
				PrintRecordCount("UserAtt", UserAttCount) ;
				pr_default.execute(8);
				UserAttMultiValueCount = P000910_AUserAttMultiValueCount[0];
				pr_default.close(8);
				PrintRecordCount("UserAttMultiValue", UserAttMultiValueCount) ;
				pr_default.execute(9);
				AuthenticationTypePropCount = P000A11_AAuthenticationTypePropCount[0];
				pr_default.close(9);
				PrintRecordCount("AuthenticationTypeProp", AuthenticationTypePropCount) ;
				pr_default.execute(10);
				AppPermissionPropCount = P000B12_AAppPermissionPropCount[0];
				pr_default.close(10);
				PrintRecordCount("AppPermissionProp", AppPermissionPropCount) ;
				pr_default.execute(11);
				RoleAppPrmPropCount = P000C13_ARoleAppPrmPropCount[0];
				pr_default.close(11);
				PrintRecordCount("RoleAppPrmProp", RoleAppPrmPropCount) ;
				pr_default.execute(12);
				UserAppPrmPropCount = P000D14_AUserAppPrmPropCount[0];
				pr_default.close(12);
				PrintRecordCount("UserAppPrmProp", UserAppPrmPropCount) ;
				pr_default.execute(13);
				SecurityPolicyPropCount = P000E15_ASecurityPolicyPropCount[0];
				pr_default.close(13);
				PrintRecordCount("SecurityPolicyProp", SecurityPolicyPropCount) ;
				pr_default.execute(14);
				UserMemAppRolePropCount = P000F16_AUserMemAppRolePropCount[0];
				pr_default.close(14);
				PrintRecordCount("UserMemAppRoleProp", UserMemAppRolePropCount) ;
				pr_default.execute(15);
				UserMemRolePropCount = P000G17_AUserMemRolePropCount[0];
				pr_default.close(15);
				PrintRecordCount("UserMemRoleProp", UserMemRolePropCount) ;
				pr_default.execute(16);
				EventSuscriptionPropCount = P000H18_AEventSuscriptionPropCount[0];
				pr_default.close(16);
				PrintRecordCount("EventSuscriptionProp", EventSuscriptionPropCount) ;
				pr_default.execute(17);
				UserRepositoryPropCount = P000I19_AUserRepositoryPropCount[0];
				pr_default.close(17);
				PrintRecordCount("UserRepositoryProp", UserRepositoryPropCount) ;
			}
		}

		/// <summary>
		/// Decides whether the run may start. Outside resume mode it first rejects a DBMS version
		/// below 1. When MustRunCheck is false it returns true without looking at the schema.
		/// Otherwise it fails on the first of the five new User columns, or the UserProp table,
		/// that already exists, so neither the ADD in ReorganizeUser nor the first CREATE in
		/// CreateUserProp is attempted over existing objects.
		/// </summary>
		bool PreviousCheck( )
		{
			if ( ! IsResumeMode( ) )
			{
				if (GeneXus.Utils.GXUtil.DbmsVersion( context, "DEFAULT") < 1 )
				{
					SetCheckError( GeneXus.Resources.GXResourceManager.GetMessage("GXM_bad_DBMS_version", new   object[]  {"1"}));
					return false ;
				}
			}
			if ( ! MustRunCheck() )
			{
				return true ;
			}
			// The value from GXUtil.UserId serves as the owner in every dictionary lookup below;
			// tableexist and ColumnExist compare it with UPPER, so case does not matter.
			sSchemaVar = GeneXus.Utils.GXUtil.UserId( "Server", context, pr_default);
			// The checks run in a fixed order and stop at the first hit, so only one
			// GXM_column_exist message is set even if several columns are present.
			if (ColumnExist("User", sSchemaVar, "UserTOTPSecretKey"))
			{
				SetCheckError( GeneXus.Resources.GXResourceManager.GetMessage("GXM_column_exist", new   object[]  {"UserTOTPSecretKey", "User"}));
				return false ;
			}
			if (ColumnExist("User", sSchemaVar, "UserTOTPEnable"))
			{
				SetCheckError( GeneXus.Resources.GXResourceManager.GetMessage("GXM_column_exist", new   object[]  {"UserTOTPEnable", "User"}));
				return false ;
			}
			if (ColumnExist("User", sSchemaVar, "UserRecPwdKeyLastDate"))
			{
				SetCheckError( GeneXus.Resources.GXResourceManager.GetMessage("GXM_column_exist", new   object[]  {"UserRecPwdKeyLastDate", "User"}));
				return false ;
			}
			if (ColumnExist("User", sSchemaVar, "UserRecPwdKeyMonthNumber"))
			{
				SetCheckError( GeneXus.Resources.GXResourceManager.GetMessage("GXM_column_exist", new   object[]  {"UserRecPwdKeyMonthNumber", "User"}));
				return false ;
			}
			if (ColumnExist("User", sSchemaVar, "UserRecPwdKeyDailyNumber"))
			{
				SetCheckError( GeneXus.Resources.GXResourceManager.GetMessage("GXM_column_exist", new   object[]  {"UserRecPwdKeyDailyNumber", "User"}));
				return false ;
			}
			// tableexist also matches views, so a view named UserProp blocks the run here as well.
			if (tableexist("UserProp", sSchemaVar))
			{
				SetCheckError( GeneXus.Resources.GXResourceManager.GetMessage("GXM_table_exist", new   object[]  {"UserProp"}));
				return false ;
			}
			return true ;
		}

		/// <summary>
		/// Returns true when the schema owns a table or a view with the given name, with both names
		/// compared in upper case, so tableexist("userprop", s) matches USERPROP. Cursor 18 reads
		/// ALL_TABLES and cursor 19 reads ALL_VIEWS; both always run and are closed, even after a
		/// match, and tablename and schemaname end up holding the last row read by either.
		/// </summary>
		bool tableexist( string sTableName ,
		                 string sMySchemaName )
		{
			bool returnValue;
			returnValue = false;
			/* Using cursor P000J20 */
			pr_default.execute(18, new Object[] {sTableName, sMySchemaName});
			// Rows are read until getStatus for this cursor returns 101; each row sets
			// returnValue, so a single row is enough for true.
			while ( (pr_default.getStatus(18) != 101) )
			{
				tablename = P000J20_Atablename[0];
				ntablename = P000J20_ntablename[0];
				schemaname = P000J20_Aschemaname[0];
				nschemaname = P000J20_nschemaname[0];
				returnValue = true;
				pr_default.readNext(18);
			}
			pr_default.close(18);
			/* Using cursor P000K21 */
			pr_default.execute(19, new Object[] {sTableName, sMySchemaName});
			while ( (pr_default.getStatus(19) != 101) )
			{
				tablename = P000K21_Atablename[0];
				ntablename = P000K21_ntablename[0];
				schemaname = P000K21_Aschemaname[0];
				nschemaname = P000K21_nschemaname[0];
				returnValue = true;
				pr_default.readNext(19);
			}
			pr_default.close(19);
			return returnValue ;
		}

		/// <summary>
		/// Same kind of lookup for a single column, through ALL_TAB_COLUMNS (cursor 20). E.g.
		/// ColumnExist("User", s, "UserTOTPEnable") is true when a row's upper-cased table, owner
		/// and column equal USER, the upper-cased s and USERTOTPENABLE.
		/// </summary>
		bool ColumnExist( string sTableName ,
		                  string sMySchemaName ,
		                  string sMyColumnName )
		{
			bool returnValue;
			returnValue = false;
			/* Using cursor P000L22 */
			pr_default.execute(20, new Object[] {sTableName, sMySchemaName, sMyColumnName});
			while ( (pr_default.getStatus(20) != 101) )
			{
				tablename = P000L22_Atablename[0];
				ntablename = P000L22_ntablename[0];
				schemaname = P000L22_Aschemaname[0];
				nschemaname = P000L22_nschemaname[0];
				columnname = P000L22_Acolumnname[0];
				ncolumnname = P000L22_ncolumnname[0];
				returnValue = true;
				pr_default.readNext(20);
			}
			pr_default.close(20);
			return returnValue ;
		}

		/// <summary>
		/// Registers each DDL method under a block number, with a string that must match the method
		/// name. The numbers 1 to 19 are the same keys SetPrecedencetables uses for the progress
		/// messages, so a new block needs a matching method, a registration here and a SetMsg
		/// entry.
		/// </summary>
		void ExecuteOnlyTablesReorganization( )
		{
			ReorgExecute.RegisterBlockForSubmit(1, "ReorganizeRoleAppTypePrmProp");
			ReorgExecute.RegisterBlockForSubmit(2, "ReorganizeAppMenuProp");
			ReorgExecute.RegisterBlockForSubmit(3, "ReorganizeAppMenuOptionProp");
			ReorgExecute.RegisterBlockForSubmit(4, "ReorganizeRoleProp");
			ReorgExecute.RegisterBlockForSubmit(5, "ReorganizeApplicationProp");
			ReorgExecute.RegisterBlockForSubmit(6, "ReorganizeRepositoryProp");
			ReorgExecute.RegisterBlockForSubmit(7, "ReorganizeUser");
			ReorgExecute.RegisterBlockForSubmit(8, "ReorganizeUserAtt");
			ReorgExecute.RegisterBlockForSubmit(9, "ReorganizeUserAttMultiValue");
			ReorgExecute.RegisterBlockForSubmit(10, "ReorganizeAuthenticationTypeProp");
			ReorgExecute.RegisterBlockForSubmit(11, "ReorganizeAppPermissionProp");
			ReorgExecute.RegisterBlockForSubmit(12, "ReorganizeRoleAppPrmProp");
			ReorgExecute.RegisterBlockForSubmit(13, "ReorganizeUserAppPrmProp");
			ReorgExecute.RegisterBlockForSubmit(14, "ReorganizeSecurityPolicyProp");
			ReorgExecute.RegisterBlockForSubmit(15, "ReorganizeUserMemAppRoleProp");
			ReorgExecute.RegisterBlockForSubmit(16, "ReorganizeUserMemRoleProp");
			ReorgExecute.RegisterBlockForSubmit(17, "ReorganizeEventSuscriptionProp");
			ReorgExecute.RegisterBlockForSubmit(18, "ReorganizeUserRepositoryProp");
			ReorgExecute.RegisterBlockForSubmit(19, "CreateUserProp");
		}

		void ExecuteOnlyRisReorganization( )
		{
		}

		/// <summary>
		/// SubmitAll is called only after both registration steps have run.
		/// </summary>
		void ExecuteTablesReorganization( )
		{
			ExecuteOnlyTablesReorganization();
			ExecuteOnlyRisReorganization();
			ReorgExecute.SubmitAll();
		}

		/// <summary>
		/// ExecuteReorganization calls this before ExecuteTablesReorganization, so each block
		/// number already has its message when the blocks are submitted.
		/// </summary>
		void SetPrecedence( )
		{
			SetPrecedencetables();
			SetPrecedenceris();
		}

		void SetPrecedencetables( )
		{
			// Each message is built from GXM_fileupdate with the table name and an empty second
			// argument, and is stored under the block number of the method that changes that
			// table.
			SetMsg( 1,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"RoleAppTypePrmProp", ""})) ;
			SetMsg( 2,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"AppMenuProp", ""})) ;
			SetMsg( 3,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"AppMenuOptionProp", ""})) ;
			SetMsg( 4,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"RoleProp", ""})) ;
			SetMsg( 5,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"ApplicationProp", ""})) ;
			SetMsg( 6,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"RepositoryProp", ""})) ;
			SetMsg( 7,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"User", ""})) ;
			SetMsg( 8,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"UserAtt", ""})) ;
			SetMsg( 9,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"UserAttMultiValue", ""})) ;
			SetMsg( 10,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"AuthenticationTypeProp", ""})) ;
			SetMsg( 11,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"AppPermissionProp", ""})) ;
			SetMsg( 12,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"RoleAppPrmProp", ""})) ;
			SetMsg( 13,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"UserAppPrmProp", ""})) ;
			SetMsg( 14,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"SecurityPolicyProp", ""})) ;
			SetMsg( 15,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"UserMemAppRoleProp", ""})) ;
			SetMsg( 16,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"UserMemRoleProp", ""})) ;
			SetMsg( 17,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"EventSuscriptionProp", ""})) ;
			SetMsg( 18,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_fileupdate", new   object[]  {"UserRepositoryProp", ""})) ;
			// Block 19 creates rather than alters, so its message uses GXM_filecrea.
			SetMsg( 19,  GeneXus.Resources.GXResourceManager.GetMessage("GXM_filecrea", new   object[]  {"UserProp", ""})) ;
		}

		void SetPrecedenceris( )
		{
		}

		/// <summary>
		/// TablesCount runs before the PrintOnlyRecordCount test, so a count-only run still prints
		/// the counts but registers and submits no block.
		/// </summary>
		void ExecuteReorganization( )
		{
			if ( ErrCode == 0 )
			{
				TablesCount();
				if ( ! PrintOnlyRecordCount() )
				{
					FirstActions();
					SetPrecedence();
					ExecuteTablesReorganization();
				}
			}
		}

		public void UtilsCleanup( )
		{
			cleanup();
		}

		/// <summary>
		/// Commits the data stores through pr_default before CloseOpenCursors; UtilsCleanup is the
		/// public way to reach it.
		/// </summary>
		public override void cleanup( )
		{
			context.CommitDataStores("", pr_default);
			CloseOpenCursors();
		}

		protected void CloseOpenCursors()
		{
		}

		public override void initialize( )
		{
			// Creates every result buffer before pr_default, because the provider is handed these
			// exact array objects: getResults writes into them and the rest of the class reads the
			// same instances at index 0. Recreating an array after this call would leave the class
			// reading an object the provider was not given.
			scmdbuf = "";
			P00012_ARoleAppTypePrmPropCount = new int[1] ;
			P00023_AAppMenuPropCount = new int[1] ;
			P00034_AAppMenuOptionPropCount = new int[1] ;
			P00045_ARolePropCount = new int[1] ;
			P00056_AApplicationPropCount = new int[1] ;
			P00067_ARepositoryPropCount = new int[1] ;
			P00078_AUserCount = new int[1] ;
			P00089_AUserAttCount = new int[1] ;
			P000910_AUserAttMultiValueCount = new int[1] ;
			P000A11_AAuthenticationTypePropCount = new int[1] ;
			P000B12_AAppPermissionPropCount = new int[1] ;
			P000C13_ARoleAppPrmPropCount = new int[1] ;
			P000D14_AUserAppPrmPropCount = new int[1] ;
			P000E15_ASecurityPolicyPropCount = new int[1] ;
			P000F16_AUserMemAppRolePropCount = new int[1] ;
			P000G17_AUserMemRolePropCount = new int[1] ;
			P000H18_AEventSuscriptionPropCount = new int[1] ;
			P000I19_AUserRepositoryPropCount = new int[1] ;
			sSchemaVar = "";
			sTableName = "";
			sMySchemaName = "";
			tablename = "";
			ntablename = false;
			schemaname = "";
			nschemaname = false;
			P000J20_Atablename = new string[] {""} ;
			P000J20_ntablename = new bool[] {false} ;
			P000J20_Aschemaname = new string[] {""} ;
			P000J20_nschemaname = new bool[] {false} ;
			P000K21_Atablename = new string[] {""} ;
			P000K21_ntablename = new bool[] {false} ;
			P000K21_Aschemaname = new string[] {""} ;
			P000K21_nschemaname = new bool[] {false} ;
			sMyColumnName = "";
			columnname = "";
			ncolumnname = false;
			P000L22_Atablename = new string[] {""} ;
			P000L22_ntablename = new bool[] {false} ;
			P000L22_Aschemaname = new string[] {""} ;
			P000L22_nschemaname = new bool[] {false} ;
			P000L22_Acolumnname = new string[] {""} ;
			P000L22_ncolumnname = new bool[] {false} ;
			// The outer array is indexed by cursor number and must follow the CursorDef order in
			// reorg__default.getCursors: entries 0 to 17 each hold one int[] count, 18 and 19 a
			// name and an owner, and 20 a table, an owner and a column.
			pr_default = new DataStoreProvider(context, new reorg__default(),
				new Object[][]{
					new Object[] {
					P00012_ARoleAppTypePrmPropCount
					}
					, new Object[] {
					P00023_AAppMenuPropCount
					}
					, new Object[] {
					P00034_AAppMenuOptionPropCount
					}
					, new Object[] {
					P00045_ARolePropCount
					}
					, new Object[] {
					P00056_AApplicationPropCount
					}
					, new Object[] {
					P00067_ARepositoryPropCount
					}
					, new Object[] {
					P00078_AUserCount
					}
					, new Object[] {
					P00089_AUserAttCount
					}
					, new Object[] {
					P000910_AUserAttMultiValueCount
					}
					, new Object[] {
					P000A11_AAuthenticationTypePropCount
					}
					, new Object[] {
					P000B12_AAppPermissionPropCount
					}
					, new Object[] {
					P000C13_ARoleAppPrmPropCount
					}
					, new Object[] {
					P000D14_AUserAppPrmPropCount
					}
					, new Object[] {
					P000E15_ASecurityPolicyPropCount
					}
					, new Object[] {
					P000F16_AUserMemAppRolePropCount
					}
					, new Object[] {
					P000G17_AUserMemRolePropCount
					}
					, new Object[] {
					P000H18_AEventSuscriptionPropCount
					}
					, new Object[] {
					P000I19_AUserRepositoryPropCount
					}
					, new Object[] {
					P000J20_Atablename, P000J20_Aschemaname
					}
					, new Object[] {
					P000K21_Atablename, P000K21_Aschemaname
					}
					, new Object[] {
					P000L22_Atablename, P000L22_Aschemaname, P000L22_Acolumnname
					}
				}
			);
		}

		protected short ErrCode;
		protected int RoleAppTypePrmPropCount;
		protected int AppMenuPropCount;
		protected int AppMenuOptionPropCount;
		protected int RolePropCount;
		protected int ApplicationPropCount;
		protected int RepositoryPropCount;
		protected int UserCount;
		protected int UserAttCount;
		protected int UserAttMultiValueCount;
		protected int AuthenticationTypePropCount;
		protected int AppPermissionPropCount;
		protected int RoleAppPrmPropCount;
		protected int UserAppPrmPropCount;
		protected int SecurityPolicyPropCount;
		protected int UserMemAppRolePropCount;
		protected int UserMemRolePropCount;
		protected int EventSuscriptionPropCount;
		protected int UserRepositoryPropCount;
		protected string scmdbuf;
		/// <summary>
		/// Owner name used for the dictionary lookups; PreviousCheck sets it only when the checks
		/// run.
		/// </summary>
		protected string sSchemaVar;
		protected string sTableName;
		protected string sMySchemaName;
		protected string sMyColumnName;
		protected bool ntablename;
		protected bool nschemaname;
		protected bool ncolumnname;
		protected string tablename ;
		protected string schemaname ;
		protected string columnname ;
		protected GeneXus.Data.IGxDataStore dsGAM;
		/// <summary>
		/// Every DDL command in this class is built on this store's connection.
		/// </summary>
		protected GeneXus.Data.IGxDataStore dsDefault;
		/// <summary>
		/// Holds the most recent command; each DDL method overwrites it with a new GxCommand and
		/// drops it after executing.
		/// </summary>
		protected GxCommand RGZ;
		/// <summary>
		/// Runs the cursors defined in reorg__default; created in initialize.
		/// </summary>
		protected IDataStoreProvider pr_default ;
		/// <summary>
		/// One-element buffers filled by getResults for cursors 0 to 17, one per table, in
		/// TablesCount order.
		/// </summary>
		protected int[] P00012_ARoleAppTypePrmPropCount;
		protected int[] P00023_AAppMenuPropCount;
		protected int[] P00034_AAppMenuOptionPropCount;
		protected int[] P00045_ARolePropCount;
		protected int[] P00056_AApplicationPropCount;
		protected int[] P00067_ARepositoryPropCount;
		protected int[] P00078_AUserCount;
		protected int[] P00089_AUserAttCount;
		protected int[] P000910_AUserAttMultiValueCount;
		protected int[] P000A11_AAuthenticationTypePropCount;
		protected int[] P000B12_AAppPermissionPropCount;
		protected int[] P000C13_ARoleAppPrmPropCount;
		protected int[] P000D14_AUserAppPrmPropCount;
		protected int[] P000E15_ASecurityPolicyPropCount;
		protected int[] P000F16_AUserMemAppRolePropCount;
		protected int[] P000G17_AUserMemRolePropCount;
		protected int[] P000H18_AEventSuscriptionPropCount;
		protected int[] P000I19_AUserRepositoryPropCount;
		/// <summary>
		/// Name buffers for cursor 18 (ALL_TABLES); the K21 and L22 arrays below serve cursors 19
		/// and 20 the same way.
		/// </summary>
		protected string[] P000J20_Atablename ;
		protected bool[] P000J20_ntablename ;
		protected string[] P000J20_Aschemaname ;
		protected bool[] P000J20_nschemaname ;
		protected string[] P000K21_Atablename ;
		protected bool[] P000K21_ntablename ;
		protected string[] P000K21_Aschemaname ;
		protected bool[] P000K21_nschemaname ;
		protected string[] P000L22_Atablename ;
		protected bool[] P000L22_ntablename ;
		protected string[] P000L22_Aschemaname ;
		protected bool[] P000L22_nschemaname ;
		protected string[] P000L22_Acolumnname ;
		protected bool[] P000L22_ncolumnname ;
	}

	/// <summary>
	/// Supplies the SQL for each cursor index and copies each fetched row into the buffers
	/// registered with pr_default.
	/// </summary>
	public class reorg__default : IDataStoreHelper
	{
		public CursorDef[] getCursors( )
		{
			// The order here fixes the cursor numbers used across reorg: the COUNT queries are 0
			// to 17, then the ALL_TABLES, ALL_VIEWS and ALL_TAB_COLUMNS lookups are 18, 19 and 20.
			// Those three take their bind values for :sTableName, :sMySchemaName and
			// :sMyColumnName from the Object[] passed to pr_default.execute.
			return new CursorDef[] {
			    new CursorDef("P00012", "SELECT COUNT(*) FROM RoleAppTypePrmProp ")
			   ,new CursorDef("P00023", "SELECT COUNT(*) FROM AppMenuProp ")
			   ,new CursorDef("P00034", "SELECT COUNT(*) FROM AppMenuOptionProp ")
			   ,new CursorDef("P00045", "SELECT COUNT(*) FROM RoleProp ")
			   ,new CursorDef("P00056", "SELECT COUNT(*) FROM ApplicationProp ")
			   ,new CursorDef("P00067", "SELECT COUNT(*) FROM RepositoryProp ")
			   ,new CursorDef("P00078", "SELECT COUNT(*) FROM \"User\" ")
			   ,new CursorDef("P00089", "SELECT COUNT(*) FROM UserAtt ")
			   ,new CursorDef("P000910", "SELECT COUNT(*) FROM UserAttMultiValue ")
			   ,new CursorDef("P000A11", "SELECT COUNT(*) FROM AuthenticationTypeProp ")
			   ,new CursorDef("P000B12", "SELECT COUNT(*) FROM AppPermissionProp ")
			   ,new CursorDef("P000C13", "SELECT COUNT(*) FROM RoleAppPrmProp ")
			   ,new CursorDef("P000D14", "SELECT COUNT(*) FROM UserAppPrmProp ")
			   ,new CursorDef("P000E15", "SELECT COUNT(*) FROM SecurityPolicyProp ")
			   ,new CursorDef("P000F16", "SELECT COUNT(*) FROM UserMemAppRoleProp ")
			   ,new CursorDef("P000G17", "SELECT COUNT(*) FROM UserMemRoleProp ")
			   ,new CursorDef("P000H18", "SELECT COUNT(*) FROM EventSuscriptionProp ")
			   ,new CursorDef("P000I19", "SELECT COUNT(*) FROM UserRepositoryProp ")
			   ,new CursorDef("P000J20", "SELECT TABLE_NAME, OWNER FROM ALL_TABLES WHERE (UPPER(TABLE_NAME) = UPPER(:sTableName)) AND (UPPER(OWNER) = UPPER(:sMySchemaName)) ")
			   ,new CursorDef("P000K21", "SELECT VIEW_NAME, OWNER FROM ALL_VIEWS WHERE (UPPER(VIEW_NAME) = UPPER(:sTableName)) AND (UPPER(OWNER) = UPPER(:sMySchemaName)) ")
			   ,new CursorDef("P000L22", "SELECT TABLE_NAME, OWNER, COLUMN_NAME FROM ALL_TAB_COLUMNS WHERE (UPPER(TABLE_NAME) = UPPER(:sTableName)) AND (UPPER(OWNER) = UPPER(:sMySchemaName)) AND (UPPER(COLUMN_NAME) = UPPER(:sMyColumnName)) ")
			};
		}

		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			// Copies the current row into buf, the buffer set registered for this cursor in
			// initialize; columns are read from position 1 upward, and a cursor number with no
			// case writes nothing.
			switch ( cursor )
			{
				// Every count cursor returns a single integer, stored at index 0 of its one int[]
				// buffer.
				case 0 :
				case 1 :
				case 2 :
				case 3 :
				case 4 :
				case 5 :
				case 6 :
				case 7 :
				case 8 :
				case 9 :
				case 10 :
				case 11 :
				case 12 :
				case 13 :
				case 14 :
				case 15 :
				case 16 :
				case 17 :
					((int[]) buf[0])[0] = rslt.getInt(1);
					return;
				// The table and view lookups read the name and the owner as varchar into the two
				// string buffers.
				case 18 :
				case 19 :
					((string[]) buf[0])[0] = rslt.getVarchar(1);
					((string[]) buf[1])[0] = rslt.getVarchar(2);
					return;
				// The column lookup reads the column name as a third value into the third buffer.
				case 20 :
					((string[]) buf[0])[0] = rslt.getVarchar(1);
					((string[]) buf[1])[0] = rslt.getVarchar(2);
					((string[]) buf[2])[0] = rslt.getVarchar(3);
					return;
			}
		}
	}

}
