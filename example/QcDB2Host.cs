// Does the QAIT host's part, which can't be had here: creates QcDB2Main and calls it.
using System;
using QAITBase;
using QcDB2Adapter;

namespace QcDB2Host
{
	/// <summary>
	/// Maps command-line positions onto IParams. args[0] is the verb, so the boulder file, platform
	/// and feature are args[1] to args[3]; Main builds this only after checking for at least four
	/// arguments.
	/// </summary>
	class HostParams : IParams
	{
		private string[] args;
		public HostParams(string[] args)
		{
			this.args = args;
		}
		public string Boulderfile()
		{
			return args[1];
		}
		public string Platform()
		{
			return args[2];
		}
		public string Feature()
		{
			return args[3];
		}
	}

	class Host
	{
		static int Main(string[] args)
		{
			QcDB2Main adapter = new QcDB2Main();
			// With no arguments the switch gets an empty string, which matches no case and reaches
			// the usage text with exit code 1.
			switch (args.Length > 0 ? args[0] : "")
			{
				case "describe":
					Console.WriteLine(adapter.Describe());
					return 0;
				case "execute":
					// Breaks rather than returns, so a short argument list ends at the usage
					// message.
					if (args.Length < 4)
						break;
					Console.WriteLine(adapter.Execute(new HostParams(args)));
					return 0;
				case "license":
					if (args.Length < 2)
						break;
					Licensing licDetails;
					// Passes no program and an empty site message, only the key.
					Console.WriteLine(adapter.EnterLicense(null, args[1], "", out licDetails));
					return 0;
				case "exec":
					Console.WriteLine(adapter.ExecQcDB2());
					return 0;
			}
			Console.WriteLine("usage: QcDB2Host.exe describe | execute FILE PLATFORM FEATURE | license KEY | exec");
			return 1;
		}
	}
}
