// Stand-in for Interop.tsUtil, the interop library of the host product's file tool.
using System.Collections.Generic;
using System.IO;

namespace Interop.tsUtil
{
	public class Filenames
	{
		internal readonly List<string> Paths = new List<string>();

		public void Add(string path)
		{
			Paths.Add(path);
		}
	}

	public class FilenamesClass : Filenames
	{
	}

	public class FileTool
	{
		/// <summary>Copies each file into the folder, replacing one of the same name; the copy is writable.</summary>
		public void Copy(Filenames filenames, string destinationFolder)
		{
			foreach (string path in filenames.Paths)
			{
				string copy = Path.Combine(destinationFolder, Path.GetFileName(path));
				File.Copy(path, copy, true);
				File.SetAttributes(copy, File.GetAttributes(copy) & ~FileAttributes.ReadOnly);
			}
		}
	}

	public class FileToolClass : FileTool
	{
	}
}
