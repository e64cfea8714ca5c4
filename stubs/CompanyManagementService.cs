// Stand-in for Sage.Business.CRE.CompanyManagementService, the host product's company management
// database: one XML file (a DataSet) at the path in STO_COMPANY_DATABASE, read by each call and
// written by each change.
using System;
using System.Data;
using System.IO;
using System.Linq;
using Sage.Configuration;

namespace Sage.Business.CRE
{
	public class CompanyManagementService
	{
		private const string CompanyIdColumn = "CompanyId";
		private const string CompanyNameColumn = "CompanyName";
		private const string PathColumn = "DataFolderPath";
		private const string DescriptionColumn = "Description";
		private const string TypeColumn = "DataFolderType";

		/// <summary>The companies: company id (Int64) and name.</summary>
		public DataTable GetAllCompanies()
		{
			return Read().Tables["Companies"];
		}

		/// <summary>The folders: company id (Int64), path, description and type (Int32).</summary>
		public DataTable GetAllCompaniesAndFolders()
		{
			return Read().Tables["Folders"];
		}

		/// <summary>Adds the company with the next id when it is new, then the folder.</summary>
		public void AddCompanyAndPath(string company, string path, string description, int type)
		{
			DataSet data = Read();
			DataTable companies = data.Tables["Companies"];
			DataRow row = companies.Rows.Cast<DataRow>().FirstOrDefault(r => (string)r[CompanyNameColumn] == company);
			if (row == null)
			{
				long next = companies.Rows.Cast<DataRow>().Select(r => (long)r[CompanyIdColumn]).DefaultIfEmpty(0).Max() + 1;
				row = companies.Rows.Add(next, company);
			}
			data.Tables["Folders"].Rows.Add(row[CompanyIdColumn], path, description, type);
			Write(data);
		}

		/// <summary>Whether a folder with this path is registered, without regard to case.</summary>
		public bool DataFolderEntryExists(string path)
		{
			return FindFolder(Read(), path) != null;
		}

		public void UpdateDataFolderDescription(string company, string path, string description)
		{
			DataSet data = Read();
			DataRow folder = FindFolder(data, path);
			if (folder != null)
			{
				folder[DescriptionColumn] = description;
				Write(data);
			}
		}

		private static DataRow FindFolder(DataSet data, string path)
		{
			return data.Tables["Folders"].Rows.Cast<DataRow>()
				.FirstOrDefault(r => string.Equals((string)r[PathColumn], path, StringComparison.OrdinalIgnoreCase));
		}

		private static string DatabaseFile
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("STO_COMPANY_DATABASE");
				return string.IsNullOrEmpty(file) ? Path.Combine(Paths.ApplicationDataFolder, "Companies.xml") : file;
			}
		}

		private static DataSet Read()
		{
			DataSet data = new DataSet("CompanyManagement");
			DataTable companies = data.Tables.Add("Companies");
			companies.Columns.Add(CompanyIdColumn, typeof(long));
			companies.Columns.Add(CompanyNameColumn, typeof(string));
			DataTable folders = data.Tables.Add("Folders");
			folders.Columns.Add(CompanyIdColumn, typeof(long));
			folders.Columns.Add(PathColumn, typeof(string));
			folders.Columns.Add(DescriptionColumn, typeof(string));
			folders.Columns.Add(TypeColumn, typeof(int));
			if (File.Exists(DatabaseFile))
			{
				data.ReadXml(DatabaseFile, XmlReadMode.IgnoreSchema);
			}
			return data;
		}

		private static void Write(DataSet data)
		{
			data.WriteXml(DatabaseFile);
		}
	}
}
