/*
 * Keeps the drive letters used to search for data folders in the current user's "Search Drives"
 * registry value. LoadDrives reads that value; when it is empty, it computes every logical drive
 * from C onward and writes the result back through SaveDrives. When the key cannot be opened, the
 * computed drives are used without saving.
 */
using Microsoft.Win32;

using Sage.Diagnostics;
using System.IO;

namespace Sage.Sto.CompanyToolsWinForm
{
	/// <summary>
	/// This Class is used to manage the search paths registry value
	/// </summary>
	internal sealed class SearchDrives
	{
		#region Constructors
		#endregion

		#region Methods

		public void LoadDrives()
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(TIMBERLINE_GENERAL_KEY);
			if (key == null)
			{
				EventLogger.WriteMessage("Desktop", "Unable to open 'Search Drives' key in the registry.",
					MessageType.Warning);
				this.Drives = ValidDrives;
				return;
			}
			// A missing value comes back as the empty-string default, which sends control into the
			// fallback below.
			object value = key.GetValue(SEARCH_DRIVES_KEY, string.Empty);
			key.Close();


			this.Drives = (string)value;
			if (this.Drives == null || this.Drives == string.Empty)
			{
				this.Drives = ValidDrives;
				SaveDrives();
			}
		}

		/// <summary>
		/// CreateSubKey opens the key or creates it, and null drives are stored as an empty string.
		/// </summary>
		public void SaveDrives()
		{
			string search_drives = this.Drives;
			if (search_drives == null)
			{
				search_drives = string.Empty;
			}

			RegistryKey key = Registry.CurrentUser.CreateSubKey(TIMBERLINE_GENERAL_KEY);
			if (key != null)
			{
				key.SetValue(SEARCH_DRIVES_KEY, search_drives);
				key.Close();
			}
			else
			{
				EventLogger.WriteMessage("Desktop", "Unable to open or create 'Search Drives' key for updating.",
					MessageType.Warning);
			}
		}
		#endregion

		#region Properties
		public string Drives
		{
			get { return _drives; }
			// Stored upper-case, so a registry value of "cd" still yields "C:" and "D:" prefixes.
			set { _drives = value.ToUpper(); }
		}

		/// <summary>
		/// Example: logical drives "A:\", "C:\" and "D:\" give "CD".
		/// </summary>
		private string ValidDrives
		{
			get
			{
				string[] validDrives = Directory.GetLogicalDrives();


				string drives = string.Empty;
				foreach (string vdrive in validDrives)
				{
					// A: and B: are not added to the list, the list begins with the C: drive.
					if (vdrive[0] > 'B')
					{
						drives += vdrive[0];
					}
				}
				return drives;
			}
		}
		#endregion
		#region Private variables
		private static readonly string TIMBERLINE_GENERAL_KEY = @"Software\Timberline\General";
		private static readonly string SEARCH_DRIVES_KEY = "Search Drives";
		private string _drives;
		#endregion
	}
}
