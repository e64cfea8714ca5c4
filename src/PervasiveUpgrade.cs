using Sage.Business.Shared;
using Sage.Windows.Forms.CRE.Controls;

using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Sage.Sto.CompanyToolsWinForm
{
	/// <summary>
	/// Static helper class that abstracts the TSUP.EXE process. 
	/// </summary>
	public static class PervasiveUpgrade
	{
        /// <summary>
        /// This static field carries the exit code from the worker back to Upgrade. Concurrent
        /// upgrades would overwrite each other's result.
        /// </summary>
        private static int _upgradeResult;

        /// <summary>
		/// Upgrade the folders for a given company.
		/// </summary>
		/// <param name="folders">The list of folders.</param>
		/// <param name="logName">The name of the log. This will be used as the file name for the pervasive upgrade log file in each folder.</param>
		/// <param name="showErrorLogs">If true, the error logs will be shown when upgrading that folder fails.</param>
		/// <param name="continueOnErrors">Determines whether or not additional upgrades should continue if an upgrade fails for a folder.</param>
		public static void Upgrade(List<string> folders, string logName, bool showErrorLogs, bool continueOnErrors)
		{
			// A nonzero exit code from TSUP counts as failure. Without continueOnErrors, the first
			// failure stops the remaining folders.
			foreach (string folder in folders)
			{
				string _logFileName = Path.Combine(folder, logName);
				string _errLogFile = Path.Combine(folder, "TSUP_errors.txt");

				int _tsupResult = Upgrade(folder, _logFileName, _errLogFile);

				if (_tsupResult != 0)
				{
					if (showErrorLogs)
					{
						if (File.Exists(_errLogFile))
						{
							// then launch that file
							ProcessStartInfo start = new ProcessStartInfo();
                            start.FileName = _errLogFile;
                            start.Verb = "open";
                            Process.Start(start);
						}
						if (File.Exists(_logFileName))
						{
							// then launch that file
							ProcessStartInfo start = new ProcessStartInfo();
                            start.FileName = _logFileName;
                            start.Verb = "open";
                            Process.Start(start);
						}
					}
					if (!continueOnErrors)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Upgrade a single folder given the upgrade parameters.
		/// </summary>
		/// <param name="folder">The folder to upgrade.</param>
		/// <param name="logFileName">The name of the log file to record the upgrade details in.</param>
		/// <param name="errLogFile">The name of the log file to record the upgrade errors in.</param>
		public static int Upgrade(string folder, string logFileName, string errLogFile)
		{
		    string threadstring = string.Format(Thread.CurrentThread.CurrentUICulture, "Upgrading '{0}'", folder);
            WaitProgress.ShowDialog(new WorkerDelegate(UpgradeFolder), new object[] { folder, logFileName, errLogFile }, threadstring);
			return _upgradeResult;
		}

        private static void UpgradeFolder(object sender, WorkerEventArgs args)
        {
            _upgradeResult = 0;
			string folder = (string)((object[])args.Parameters)[0];
			// Trailing backslashes are removed so that none sits before the closing quote, where
			// it would escape that quote in the argument string.
			while (folder.EndsWith(@"\"))
			{
				folder = folder.Substring(0, folder.Length - 1);
			}
            string logFileName = (string)((object[])args.Parameters)[1];
            string errLogFile = (string)((object[])args.Parameters)[2];

            string tsupFile = "TSUP.EXE";
            // Quotes are stripped from every path so that no value can end the quoted argument
            // early. No shell runs when UseShellExecute is false, so TSUP's standard output is
            // redirected here and written to the error file.
            string tsupArgs = string.Format("-SP --folder=\"{0}\" --print-file=\"{1}\"", StripQuotes(folder), StripQuotes(logFileName));

            ProcessStartInfo pr = new ProcessStartInfo();
            pr.Arguments = tsupArgs;
            pr.CreateNoWindow = true;
            pr.FileName = tsupFile;
            pr.UseShellExecute = false;
            pr.WindowStyle = ProcessWindowStyle.Hidden;
            pr.RedirectStandardOutput = true;

            using (Process proc = Process.Start(pr))
            {
                File.WriteAllText(errLogFile, proc.StandardOutput.ReadToEnd());
                proc.WaitForExit();
                _upgradeResult = proc.ExitCode;
            }
        }

        private static string StripQuotes(string value)
        {
            return value == null ? null : value.Replace("\"", string.Empty);
        }
	}
}
