// Stand-in for Sage.Configuration, the host product's configuration library: the paths and the mode
// of this installation, each read from an environment variable (see the README) with a plain default.
using System;
using System.IO;

namespace Sage.Configuration
{
	public enum SystemModeEnum
	{
		Workstation,
		Enterprise
	}

	public static class Paths
	{
		public static class Accounting
		{
			/// <summary>Enterprise when STO_SYSTEM_MODE is "Enterprise", else Workstation.</summary>
			public static SystemModeEnum SystemMode
			{
				get { return Setting("STO_SYSTEM_MODE", "") == "Enterprise" ? SystemModeEnum.Enterprise : SystemModeEnum.Workstation; }
			}
		}

		public static class AccountingPaths
		{
			/// <summary>The folder of an item under the application data root STO_APPDATA_FOLDER.</summary>
			public static string ApplicationDataFolderItem(string item)
			{
				return Path.Combine(ApplicationDataFolder, item);
			}
		}

		public static string ApplicationDataFolder
		{
			get { return Setting("STO_APPDATA_FOLDER", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)); }
		}

		public static string TempFolder
		{
			get { return Setting("STO_TEMP_FOLDER", Path.GetTempPath()); }
		}

		/// <summary>False only when STO_WORKSTATION is "false".</summary>
		public static bool IsWorkstation
		{
			get { return Setting("STO_WORKSTATION", "true") != "false"; }
		}

		private static string Setting(string name, string defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? defaultValue : value;
		}
	}
}
