// Stand-in for the GeneXus .NET runtime: the base of a reorganization, the submission of its blocks with
// resume after a failure, and the launcher that starts it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GeneXus.Application;
using GeneXus.Resources;
using Jalnora.Security.API;

namespace GeneXus.Reorg
{
	public abstract class GXReorganization
	{
		// The launcher's options for the reorganization that it runs.
		public static bool RecordCountOption;
		public static bool NoPrecheckOption;

		protected IGxContext context;
		protected bool IsMain;
		internal string CheckError;
		internal readonly Dictionary<int, string> Messages = new Dictionary<int, string>();

		protected GXReorganization()
		{
			ReorgExecute.Running = this;
		}

		// The blocks done by a reorganization that failed, one id a line, in the working directory.
		internal string ResumeFile => GetType().FullName + ".resume";

		public virtual void initialize()
		{
		}

		public virtual void cleanup()
		{
		}

		public bool IsResumeMode()
		{
			return File.Exists(ResumeFile);
		}

		public bool MustRunCheck()
		{
			return !NoPrecheckOption && !IsResumeMode();
		}

		public bool PrintOnlyRecordCount()
		{
			return RecordCountOption;
		}

		public void PrintRecordCount(string table, int count)
		{
			Console.WriteLine(GXResourceManager.GetMessage("GXM_recordcount", table, count));
		}

		public void SetCheckError(string message)
		{
			CheckError = message;
		}

		public void SetMsg(int id, string message)
		{
			Messages[id] = message;
		}
	}

	public static class ReorgExecute
	{
		internal static GXReorganization Running;
		static readonly SortedDictionary<int, string> blocks = new SortedDictionary<int, string>();

		public static void RegisterBlockForSubmit(int id, string methodName)
		{
			blocks[id] = methodName;
		}

		// Runs the running reorganization's blocks in id order, but those that the resume file holds;
		// the first block that throws stops it.
		public static void SubmitAll()
		{
			GXReorganization reorg = Running;
			try
			{
				List<string> done = new List<string>(File.Exists(reorg.ResumeFile) ? File.ReadAllLines(reorg.ResumeFile) : new string[0]);
				foreach (KeyValuePair<int, string> block in blocks)
				{
					if (done.Contains(block.Key.ToString()))
						continue;
					Console.WriteLine(reorg.Messages[block.Key]);
					reorg.GetType().GetMethod(block.Value).Invoke(reorg, BindingFlags.DoNotWrapExceptions, null, null, null);
					File.AppendAllLines(reorg.ResumeFile, new[] { block.Key.ToString() });
				}
				File.Delete(reorg.ResumeFile);
			}
			finally
			{
				blocks.Clear();
			}
		}
	}

	// The launcher: [-recordcount] counts the rows and changes nothing; [-noprecheck] skips the check of the schema.
	public static class ReorgLauncher
	{
		public static int Main(string[] args)
		{
			GXReorganization.RecordCountOption = Array.IndexOf(args, "-recordcount") >= 0;
			GXReorganization.NoPrecheckOption = Array.IndexOf(args, "-noprecheck") >= 0;
			try
			{
				reorg reorganization = new reorg();
				try
				{
					reorganization.execute();
				}
				finally
				{
					reorganization.UtilsCleanup();
				}
				Console.WriteLine(reorganization.CheckError ?? GXResourceManager.GetMessage("GXM_reorg_ok"));
				return reorganization.CheckError == null ? 0 : 1;
			}
			catch (Exception e)
			{
				Console.WriteLine(GXResourceManager.GetMessage("GXM_reorg_failed", e.Message));
				return 1;
			}
			finally
			{
				GXReorganization.RecordCountOption = GXReorganization.NoPrecheckOption = false;
			}
		}
	}
}
