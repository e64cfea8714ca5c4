/*
 * Registers data folders with the company management service. LoadFromDisk gets folder paths from
 * DataFolderListLoader, then for each path copies its ts.ctl control file into a temp folder under
 * a progress dialog and reads company name, description and folder type from that copy into
 * _dataFolderList. UpdateCompanyAndFolders then adds each collected entry whose folder path the
 * service does not already hold. The list is rebuilt by each load, so PerformTransfer runs the two
 * steps in that order on the same instance.
 */
using Interop.tsDataFolder;
using Interop.tsUtil;

using Sage.Business.CRE;
using Sage.Business.Shared;
using Sage.Configuration;
using Sage.Diagnostics;

using System.Collections.Generic;
using System.IO;
using System.Threading;

using Sage.IO;
using Sage.Sto.CompanyToolsWinForm.Properties;
using Sage.Windows.Forms.CRE.Controls;

namespace Sage.Sto.CompanyToolsWinForm
{
	public class FolderListTransfer
	{
		#region Constructors

		public FolderListTransfer()
		{
		}


		#endregion

		#region Methods

		///<summary>
		/// Perform the data folder list transfer
		///</summary>
		///<returns>always true</returns>
		public bool PerformTransfer()
		{
			// An exception from loading skips the update step entirely; either failure is only
			// logged at information level.
			try
			{
				LoadFromDisk();
				UpdateCompanyAndFolders();
			}
			catch (System.Exception e)
			{
				EventLogger.WriteMessage("File List Transfer", e.Message, MessageType.Information);
			}

			return true;
		}

		/// <summary>
		/// load all the control files from the pathlist.
		/// </summary>
		private void LoadFromDisk()
		{
			// Clearing keeps a second transfer on the same instance from registering entries
			// twice.
			this._dataFolderList.Clear();

			DataFolderListLoader _loader = new DataFolderListLoader();
			_loader.Load();

			// One DataFolder and one FileTool serve every path; they reach the worker through the
			// parameter array.
			DataFolder _datafolder = new DataFolder();
			FileTool _filetool = new FileTool();


			foreach (string path in _loader.PathList)
			{
				// A failure on one folder is swallowed so the remaining folders are still read;
				// that folder just gets no entry.
				try
				{
					string threadstring = string.Format(Thread.CurrentThread.CurrentUICulture, "Reading '{0}'", path);

					WaitProgress.ShowDialog(new WorkerDelegate(RetrieveCompanyInformation), new object[]
						{
							_filetool,
							_datafolder,
							path
						}, threadstring);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Unpacks the array in the order LoadFromDisk builds it: tool, data folder, path. The same
		/// temp folder is reused for every path.
		/// </summary>
		private void RetrieveCompanyInformation(object sender, WorkerEventArgs args)
		{
			object[] _params = (object[])args.Parameters;

			FileTool tool = _params[0] as FileTool;
			DataFolder _dataFolder = _params[1] as DataFolder;
			string _path = (string)_params[2];

			// Setup a temp data folder.
			string tempControlFileFolder = Path.Combine(Paths.TempFolder.ToString(), Resources.TemporaryControlFileFolderName);
			Directory.CreateDirectory(tempControlFileFolder);
			Filenames _filenames = new FilenamesClass();
			_filenames.Add(Path.Combine(_path, "ts.ctl"));
			tool.Copy(_filenames, tempControlFileFolder);

			DatafolderInfo _info = new DatafolderInfo();
			string _company;
			string _description;
			DataFolderType _type = DataFolderType.Enterprise;


			// Reads from the temp copy, not from the data folder itself.
			_dataFolder.GetDataFolderInformationExclusive(tempControlFileFolder, out _company, out _description, out _type, true);
			_info.CompanyName = _company;

			// Off a workstation the path is turned into its UNC form before storing; on a
			// workstation the drive-letter path is kept. The other fields are filled the same way
			// in both branches.
			if (!Paths.IsWorkstation)
			{
				_path = PathUtils.GetUNCPathForFilePath(_path);
				_info.FolderPath = _path;
				_info.FolderDescription = _description;
				_info.FolderType = _type;
				this._dataFolderList.Add(_info);
			}
			else
			{
				_info.FolderPath = _path;
				_info.FolderDescription = _description;
				_info.FolderType = _type;
				this._dataFolderList.Add(_info);
			}
		}

		private void AddCompanyAndFolder(object sender, WorkerEventArgs args)
		{
			DatafolderInfo _info = ((object[])args.Parameters)[0] as DatafolderInfo;
			CompanyManagementServiceReference.AddCompanyAndPath(_info.CompanyName, _info.FolderPath, _info.FolderDescription, (int)_info.FolderType);
		}

		/// <summary>
		/// Existence is checked by folder path only. An exception stops the loop and returns false,
		/// and entries added before it stay registered.
		/// </summary>
		public bool UpdateCompanyAndFolders()
		{
			try
			{
				foreach (DatafolderInfo info in this._dataFolderList)
				{
					if (!CompanyManagementServiceReference.DataFolderEntryExists(info.FolderPath))
					{
						string threadstring = string.Format(Thread.CurrentThread.CurrentUICulture, "Updating data folder '{0}' for '{1}' company", info.FolderPath, info.CompanyName);
						WaitProgress.ShowDialog(new WorkerDelegate(AddCompanyAndFolder), new object[] { info }, threadstring);
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Created on first use and kept for the life of this instance.
		/// </summary>
		private CompanyManagementService CompanyManagementServiceReference
		{
			get
			{
				if (_compService == null)
				{
					_compService = new CompanyManagementService();
				}
				return _compService;
			}
		}

		#endregion

		#region Private Variables

		CompanyManagementService _compService;

		private List<DatafolderInfo> _dataFolderList = new List<DatafolderInfo>();
		private List<string> _companyList = new List<string>();
		#endregion
	}
}
