// Stand-in for Quest Central for DB2 itself (QuestCentral.exe). "/regserver" registers it as
// installed, as Quest Central's installer would; run plainly, it says that it started and exits.
using System;
using Microsoft.Win32;

namespace QuestCentral
{
	public class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length > 0 && args[0].ToLower() == "/regserver")
			{
				string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
				RegistryKey rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\QuestCentral.exe");
				rk.SetValue("Path", folder);
				rk.Close();
				Console.WriteLine("Quest Central registered in " + folder);
				return;
			}
			Console.WriteLine("Quest Central started.");
		}
	}
}
