// Stand-in for Interop.tsDataFolder, the interop library of the host product's data folder tool. Each
// data folder's control file, ts.ctl, holds one Name=value line each for Company, Description and Type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Interop.tsDataFolder
{
	public enum DataFolderType
	{
		dftACCPAC,
		Enterprise
	}

	public class DataFolder
	{
		private const string ControlFileName = "ts.ctl";

		/// <summary>
		/// Reads the folder's control file. With exclusive true the file is opened for reading and
		/// writing with no sharing, so a read-only or locked control file throws.
		/// </summary>
		public void GetDataFolderInformationExclusive(string folder, out string company, out string description,
			out DataFolderType type, bool exclusive)
		{
			string file = Path.Combine(folder, ControlFileName);
			// Checked as Windows would, since root may open a read-only file for writing here.
			if (exclusive && (File.GetAttributes(file) & FileAttributes.ReadOnly) != 0)
			{
				throw new UnauthorizedAccessException(string.Format("The control file '{0}' is read-only.", file));
			}
			Dictionary<string, string> values;
			using (FileStream stream = new FileStream(file, FileMode.Open, exclusive ? FileAccess.ReadWrite : FileAccess.Read,
				exclusive ? FileShare.None : FileShare.Read))
			{
				values = Parse(new StreamReader(stream).ReadToEnd());
			}
			company = values["Company"];
			description = values["Description"];
			type = (DataFolderType)int.Parse(values["Type"]);
		}

		/// <summary>Writes the description into the folder's control file and keeps the rest of it.</summary>
		public void SetDataFolderDescription(string folder, string description)
		{
			string file = Path.Combine(folder, ControlFileName);
			Dictionary<string, string> values = Parse(File.ReadAllText(file));
			values["Description"] = description;
			File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
		}

		private static Dictionary<string, string> Parse(string text)
		{
			return text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Contains("="))
				.ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
		}
	}

	public class DataFolderClass : DataFolder
	{
	}
}
