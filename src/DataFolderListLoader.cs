/*
 * Builds a list of existing data folder paths by reading one or two directory list files line by
 * line. Load reads the enterprise file only in enterprise mode, then the workstation file whenever
 * its path is non-empty, and both files sit in the application data "Accounting\Misc" folder. Each
 * non-blank line gets a drive letter chosen from SearchDrives, and only lines that name an
 * existing directory reach PathList. The two file paths are cached in static fields on first use,
 * so every instance shares them.
 */
using Microsoft.Win32;

using Sage.Configuration;
using Sage.Diagnostics;
using Sage.Sto.CompanyToolsWinForm.Properties;

using System;
using System.Collections.Generic;
using System.IO;

namespace Sage.Sto.CompanyToolsWinForm
{
	/// <summary>
	///    This class is used to load data folders from disk.
	/// </summary>
	internal class DataFolderListLoader
	{
		#region Constructors

		public DataFolderListLoader()
		{
		}

		#endregion

		#region Methods
		public void Load()
		{
			// Set up the directory file name only for enterprise.
			if (Paths.Accounting.SystemMode == SystemModeEnum.Enterprise)
			{
				LoadDirFile(EnterpriseDirFile);
			}

			// On either the workstation or the enterprise server, we load the workstation dir file if
			// running in that mode.
			if (WorkstationDirFile != null && WorkstationDirFile != string.Empty)
			{
				LoadDirFile(WorkstationDirFile);
			}
		}

		/// <summary>
		/// Tries each drive letter in order and returns the first candidate that exists as a
		/// directory. If none exists, the candidate for the last letter comes back and the caller's
		/// Directory.Exists check drops it; an empty drive string returns null. Example: drives
		/// "CDE" and path "\Data\Co1" with only D:\Data\Co1 present gives "D:\Data\Co1".
		/// </summary>
		private string AppendDriveLetter(string sPath, string sDrives)
		{
			string sInputPath = null;

			foreach (char cDrive in sDrives)
			{
				sInputPath = cDrive.ToString() + System.IO.Path.VolumeSeparatorChar;
				sInputPath += sPath;

				if (System.IO.Directory.Exists(sInputPath))
				{
					break;
				}
			}
			return sInputPath;
		}

		/// <summary>
		/// Created lazily and only ever appended to, so a folder listed in both files, or a second
		/// Load on one instance, shows up more than once.
		/// </summary>
		public List<string> PathList
		{
			get
			{
				if (_folderPaths == null)
				{
					_folderPaths = new List<string>();
				}
				return _folderPaths;
			}
		}

		/// <summary>
		/// Drive letters are reloaded from the registry on each call. A missing file is skipped
		/// quietly. An exception is logged and ends reading of this file, but paths already added
		/// stay in PathList.
		/// </summary>
		private void LoadDirFile(string file)
		{
			try
			{
				SearchDrives searchDrives = new SearchDrives();
				searchDrives.LoadDrives();

				if (System.IO.File.Exists(file))
				{
					using (StreamReader stream = File.OpenText(file))
					{
						// Peek returns -1 only at end of stream, so a last line without a newline
						// is still read.
						while (stream.Peek() >= 0)
						{
							string path = stream.ReadLine();

							// Append Drive Letter; a blank line stays blank and is skipped.
							path = string.IsNullOrEmpty(path) ? path : AppendDriveLetter(path, searchDrives.Drives);

							// Verify path exists.
							if (!string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
							{
								PathList.Add(path);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				EventLogger.WriteMessage("Data Folder List", e.Message, MessageType.Error);
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Outside enterprise mode the cached value is empty and a warning is logged once, because
		/// later calls return the cached value.
		/// </summary>
		private static string EnterpriseDirFile
		{
			get
			{
				if (_enterpriseDirFile == null)
				{
					if (Paths.Accounting.SystemMode == SystemModeEnum.Enterprise)
					{
						string folder = Paths.AccountingPaths.ApplicationDataFolderItem(@"Accounting\Misc");
						_enterpriseDirFile = Path.Combine(folder, ENTERPRISE_DIRFILE);
					}
					else
					{
						EventLogger.WriteMessage("Desktop", "No enterprise system folder when not in enterprise mode.",
							MessageType.Warning);
						_enterpriseDirFile = string.Empty;
					}
				}
				return _enterpriseDirFile;
			}
		}

		/// <summary>
		/// An empty application data folder caches an empty string, which makes Load skip the
		/// workstation file; the warning is only written outside enterprise mode.
		/// </summary>
		private static string WorkstationDirFile
		{
			get
			{
				if (_workstationDirFile == null)
				{
					string folder = Paths.AccountingPaths.ApplicationDataFolderItem(@"Accounting\Misc");
					if (folder == null || folder == string.Empty)
					{
						if (Paths.Accounting.SystemMode != SystemModeEnum.Enterprise)
						{
							EventLogger.WriteMessage("Desktop", "Unable to provide workstation dir file.", MessageType.Warning);
						}
						_workstationDirFile = string.Empty;
					}
					else
					{
						_workstationDirFile = Path.Combine(folder, WORKSTATION_DIRFILE);
					}
				}
				return _workstationDirFile;
			}
		}

		#endregion

		#region Private variables

		/// <summary>
		/// Bare file names, combined with the "Accounting\Misc" folder by the properties above.
		/// </summary>
		private static readonly string WORKSTATION_DIRFILE = "tswk.dir";
		private static readonly string ENTERPRISE_DIRFILE = "ts.dir";
		private List<string> _folderPaths;
		private static string _enterpriseDirFile;
		private static string _workstationDirFile;


		#endregion
	}
}
