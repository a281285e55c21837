/*
 * Static helpers find, kill and start processes by executable name and report results as integer
 * codes or booleans. Before a lookup, a name is upper-cased and has ".EXE" removed; the array
 * overload also keeps only the last path segment. StartProcess launches a program, then polls the
 * count overload once a second until the process appears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Telvibex.Common
{
	public abstract class Processes
	{
		#region Methods

		/// <summary>
		/// Returns 0 when at least one process matches, setting count to how many, and 1 when none
		/// match, leaving count at 0.
		/// </summary>
		public static int IsProcessRunning(string strProcName, out int? count)
		{
			strProcName = strProcName.ToUpper();
			strProcName = strProcName.Replace(".EXE", String.Empty);
			count = 0;

			Process[] allProcesses = Process.GetProcessesByName(strProcName);

			if (allProcesses.GetLength(0) == 0)
			{
				return 1;
			}

			count = allProcesses.GetLength(0);

			return 0;
		}

		public static bool IsProcessRunning(string strProcName, ref Process[] processes)
		{
			try
			{
				string[] arrProcPathOrExecName = strProcName.Split(new char[] {Path.DirectorySeparatorChar});
				int arrayLength = arrProcPathOrExecName.Length;

				if (arrayLength < 1)
				{
					throw new Exception("Split() failed");
				}

				string strExeName = arrProcPathOrExecName[arrayLength - 1];
				strExeName = strExeName.ToUpper();
				strExeName = strExeName.Replace(".EXE", String.Empty);
				processes = Process.GetProcessesByName(strExeName);
				if (processes == null || (processes.GetLength(0) == 0))
				{
					return false;
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Kills every matching process and blocks until each has exited. It returns 0 also when
		/// none was running, and -1 on the first exception, so any later matches stay alive.
		/// </summary>
		public static int KillProcess(string processName)
		{
			try
			{
				Process[] processes = null;
				if (true == IsProcessRunning(processName, ref processes))
				{
					foreach (var process in processes)
					{
						process.Kill();
						while (!process.WaitForExit(500))
						{
							Thread.Sleep(100);
						}
					}
				}

				return 0;
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Return codes: 0 started and seen running, -1 exception, -2 working directory missing, -3
		/// Process.Start returned null, -4 not seen running after polling.
		/// </summary>
		public static int StartProcess(bool isSysProcess, string path, string arguments)
		{
			string currentPath = Directory.GetCurrentDirectory();
			try
			{
				int i = 0;
				string tmpAppFullFileName = Path.GetFileNameWithoutExtension(path);
				string workingDirectory = Path.GetDirectoryName(path);
				// A non-system program runs with its own folder as the process-wide current
				// directory, and the finally block puts the previous one back on every exit path.
				if (isSysProcess == false)
				{
					if (Directory.Exists(workingDirectory))
					{
						Directory.SetCurrentDirectory(workingDirectory);
					}
					else
					{
						return -2;
					}
				}

				Process startedProcess = Process.Start(path, arguments);
				if (null == startedProcess)
				{
					if (isSysProcess == false)
					{
						Directory.SetCurrentDirectory(currentPath);
					}
					return -3;
				}
				startedProcess.Dispose();

				// eine gewisse Zeit wartet die Routine das da das Programm gestartet sein sollte 
				do
				{
					if (0 == Processes.IsProcessRunning(tmpAppFullFileName, out var count))
					{
						break;
					}

					// If the name never shows up, checks run at i = 0 through 10, each followed by
					// a one-second sleep, so i ends at 11 and the method returns -4 after about
					// eleven seconds.
					Thread.Sleep(1000);
					i++;
				} while (i <= 10);

				// nach den gegebene Sekunden läuft die Applikation nicht!
				if (i > 10)
				{
					return -4;
				}

				return 0;
			}
			catch //Ausnahmebehandlung
			{
				return -1;
			}
			finally
			{
				//Kann sein das vorher die Methode SetCurrentDirectory ging ausgeführt;
				//Daher muss diese Zeile auf keinen Fall ausgelassen werden
				if (isSysProcess == false)
				{
					Directory.SetCurrentDirectory(currentPath);
				}
			}
		}

		public static int StartProcess(string path, string arguments)
		{
			return (Processes.StartProcess(false, path, arguments));
		}

		#endregion
	}
}
