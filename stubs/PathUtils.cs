// Stand-in for Sage.IO, the host product's path helpers.
using System;
using System.IO;

namespace Sage.IO
{
	public static class PathUtils
	{
		/// <summary>
		/// A UNC path comes back as it is; "C" + Path.VolumeSeparatorChar + rest becomes
		/// \\machine\C$\rest; any other path comes back as its full path.
		/// </summary>
		public static string GetUNCPathForFilePath(string path)
		{
			if (path.StartsWith(@"\\"))
			{
				return path;
			}
			if (path.Length >= 2 && char.IsLetter(path[0]) && path[1] == Path.VolumeSeparatorChar)
			{
				string rest = path.Substring(2).Replace('/', '\\').TrimStart('\\');
				return string.Format(@"\\{0}\{1}$\{2}", Environment.MachineName, path[0], rest);
			}
			return Path.GetFullPath(path);
		}
	}
}
