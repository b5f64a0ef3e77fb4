/*
 * xUnit tests that run QcDB2Main against the stub Quest Central and check what it asks Quest
 * Central to perform. The static constructor points the Mono registry at the output folder and
 * registers the stub there, so Describe and Execute find it. Performed captures console output and
 * keeps only the lines that QcActionClass prints. Boulder writes one fixed boulder file that the
 * Execute tests read. The test that deletes the registration restores it, because the other tests
 * need it.
 */
using System;
using System.IO;
using Microsoft.Win32;
using QAITBase;
using QcDB2Adapter;
using Xunit;

namespace QcDB2Adapter.Tests
{
	public class QcDB2MainTests
	{
		/// <summary>
		/// The platform is always "Udb"; each test sets the file and the feature.
		/// </summary>
		class Params : IParams
		{
			public string File, Feat;
			public string Boulderfile()
			{
				return File;
			}
			public string Platform()
			{
				return "Udb";
			}
			public string Feature()
			{
				return Feat;
			}
		}

		/// <summary>
		/// The trailing separator is trimmed the same way the stub Quest Central trims its
		/// registered folder, so the folder can be compared with InstallationLocation in the
		/// Describe output.
		/// </summary>
		static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

		/// <summary>
		/// Sets the variable before registering, so the registration is written to the tests'
		/// registry.
		/// </summary>
		static QcDB2MainTests()
		{
			// Quest Central's registration goes to a registry of the tests' own, in their git-ignored output folder
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
			QuestCentral.Program.Main(new[] { "/regserver" });
		}

		/// <summary>
		/// Swaps Console.Out for a StringWriter during the call and restores it in finally, even if
		/// the call throws. It returns the matching lines joined by '\n', or "" when nothing was
		/// performed.
		/// </summary>
		static string Performed(Func<object> call, out object result)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				result = call();
			}
			finally
			{
				Console.SetOut(console);
			}
			string[] lines = Array.FindAll(output.ToString().Split('\n'), l => l.StartsWith("Quest Central performs"));
			return string.Join("\n", lines);
		}

		static string Execute(string feature, string file, out object result)
		{
			return Performed(() => new QcDB2Main().Execute(new Params { File = file, Feat = feature }), out result);
		}

		/// <summary>
		/// Rewritten on every call. Its values differ on purpose (profile DBName OTHER against
		/// TESTDB in the DDM URL, TBL and -13 against SM_IDS and 13), so the expected lines show
		/// which source each field comes from.
		/// </summary>
		static string Boulder()
		{
			string file = Path.Combine(Folder, "boulder.xml");
			File.WriteAllText(file, "<Boulder><QAITContext DDMURL='ddm://Udb/TESTDB'>"
				+ "<ConnectionProfile DBName='OTHER' userid='u' password='p' schema='SCH' /><SQLText>select 1 from T</SQLText>"
				+ "</QAITContext><AdditionalContext ObjName='TBL' ObjType='-13' /></Boulder>");
			return file;
		}

		[Fact]
		public void DescribeNamesTheRegisteredQuestCentral()
		{
			string xml = new QcDB2Main().Describe();
			Assert.Contains("<Program Name=\"QuestCentralDB2\" Version=\"4.9.4\" DisplayName=\"Quest Central for DB2\" InstallationLocation=\"" + Folder
				+ "\" InstallerComponentName=\"qcdb2\" DefaultFeature=\"LaunchQuestCentral\" LicenseType=\"eNoLicense\">", xml);
			foreach (string feature in new[] { "LaunchQuestCentral", "SqlTuning" })
			{
				Assert.Contains("<Feature Name=\"" + feature + "\" AdapterGUID=\"6a441e53-351e-4a64-ac65-6f55c7b4a08d\"", xml);
				Assert.Contains("<Service Name=\"" + feature + "\" Program=\"QuestCentralDB2\" Feature=\"" + feature + "\" />", xml);
			}
		}

		[Fact]
		public void WithoutQuestCentralDescribeGivesThePlatformOnlyAndExecuteIsDeclined()
		{
			// With false, a missing key raises no exception. The finally block re-registers, so
			// tests that run later still find Quest Central.
			Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\QuestCentral.exe", false);
			try
			{
				string xml = new QcDB2Main().Describe();
				Assert.Contains("<Platform Name=\"Udb\" />", xml);
				Assert.DoesNotContain("Program", xml);
				object result;
				Execute("SqlTuning", Boulder(), out result);
				Assert.Equal(ExecuteResult.isDeclined, result);
			}
			finally
			{
				QuestCentral.Program.Main(new[] { "/regserver" });
			}
		}

		[Fact]
		public void SqlTuningPerformsWithTheBoulderFilesConnectionAndSql()
		{
			object result;
			string performed = Execute("SqlTuning", Boulder(), out result);
			Assert.Equal(ExecuteResult.isLaunched, result);
			Assert.Equal("Quest Central performs Udb component 3000 action 3023: TESTDB | sqltuning | p | select 1 from T | SCH | SM_IDS | 13 | 13 | 0", performed);
		}

		[Fact]
		public void IdfyStorExceptTakesTheObjectFromTheAdditionalContext()
		{
			object result;
			string performed = Execute("idfystorexcept", Boulder(), out result);
			Assert.Equal(ExecuteResult.isLaunched, result);
			// This feature leaves the SQL field empty and takes the object, TBL and -13, from the
			// AdditionalContext.
			Assert.Equal("Quest Central performs Udb component 2000 action 2003: TESTDB | idfystorexcept | p |  | SCH | TBL | -13 | 13 | 0", performed);
		}

		[Fact]
		public void LaunchQuestCentralPerformsNothing()
		{
			object result;
			// The feature counts as launched even though nothing is performed.
			Assert.Equal("", Execute("LaunchQuestCentral", Boulder(), out result));
			Assert.Equal(ExecuteResult.isLaunched, result);
		}

		[Fact]
		public void UnknownFeatureOrMissingFileIsDeclined()
		{
			object result;
			Assert.Equal("", Execute("NoSuchFeature", Boulder(), out result));
			Assert.Equal(ExecuteResult.isDeclined, result);
			// A missing boulder file is declined instead of throwing out of Execute.
			Assert.Equal("", Execute("SqlTuning", Path.Combine(Folder, "missing.xml"), out result));
			Assert.Equal(ExecuteResult.isDeclined, result);
		}

		[Fact]
		public void TheListForQuestCentralReplacesAndReadsTheItemAtAnIndex()
		{
			// Exercises all three ways of writing and reading an item: set_Item, the indexer and
			// get_Item.
			StdVCL.IStrings list = new myIString();
			list.Add("a");
			list.Add("b");
			list.Add("c");
			list.set_Item(1, "x");
			list[2] = "y";
			Assert.Equal(3, list.Count());
			Assert.Equal("x", list[1]);
			Assert.Equal("y", list.get_Item(2));
		}

		[Fact]
		public void LicenceKeyIsRefused()
		{
			Licensing licDetails;
			// The stub licence authority always refuses, and licDetails comes back null.
			Assert.NotEqual(EnterLicenseResult.eApplied, new QcDB2Main().EnterLicense(null, "QS-106-KEY", "", out licDetails));
			Assert.Null(licDetails);
		}

		[Fact]
		public void ExecQcDB2PerformsWithTheCallersValues()
		{
			QcDB2Main adapter = new QcDB2Main();
			adapter.DBName = "CALLERDB";
			object result;
			string performed = Performed(() => adapter.ExecQcDB2(), out result);
			// Only DBName comes from the caller; the rest are the adapter's fixed values, with
			// component 1000. The returned result equals the Describe output.
			Assert.Equal("Quest Central performs Udb component 1000 action 3023: CALLERDB | db2admin | PASSWORD_PLACEHOLDER | Select * from QUEST.SM_IDS; | QUEST | SM_IDS | 13 | 13 | 0", performed);
			Assert.Equal(adapter.Describe(), result);
		}
	}
}
