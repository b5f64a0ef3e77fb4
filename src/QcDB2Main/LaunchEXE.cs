/*
 * Runs an executable with no window and with its standard streams redirected, then returns its
 * standard output prefixed by a tab. If the process is still running past the given limit, it
 * returns a timeout message instead.
 */
using System.Diagnostics;
using System.IO;

namespace QcDB2Adapter
{
	public class LaunchEXE
	{
		public LaunchEXE()
		{
		}
		/// <summary>
		/// Starts the given executable and returns its console output
		/// </summary>
		internal static string Run(string exeName, string argsLine, int timeoutMilliSeconds)
		{
			StreamReader srOut = null;
			string consoleOut = string.Empty;
				
			bool bGracefulFinish = false;


			Process proc = new Process();
			proc.StartInfo.FileName = exeName;
			proc.StartInfo.Arguments = argsLine;
			proc.StartInfo.UseShellExecute = false; 
			proc.StartInfo.CreateNoWindow = true; 
			proc.StartInfo.RedirectStandardInput = true;
			proc.StartInfo.RedirectStandardOutput = true;
			proc.Start(); 
			
			// Zero means no limit: read output until the stream closes, then wait for exit.
			if(timeoutMilliSeconds == 0)
			{
				srOut = proc.StandardOutput;
				consoleOut = srOut.ReadToEnd();
				proc.WaitForExit();
			}
			else
			{
				// On timeout the process is left running and its output is never read.
				bGracefulFinish = proc.WaitForExit(timeoutMilliSeconds); 
				if(bGracefulFinish)
				{
					srOut = proc.StandardOutput;
					consoleOut = srOut.ReadToEnd(); 
				}
				else
				{
					consoleOut = "Timed out at " + timeoutMilliSeconds + " seconds waiting for " + exeName + " to exit."; 
				}
			}
				
			return "\t" + consoleOut;
		}
	}
}
