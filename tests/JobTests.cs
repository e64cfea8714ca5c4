// One test for each job of the library, through its public classes as a host joins them, with the
// stand-ins from stubs/ and data laid out in a folder of the tests' own.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Sage.Business.CRE;
using Sage.Sto.CompanyToolsWinForm;
using Sage.Windows.Forms.CRE.Controls;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh instance whose constructor resets the shared folder, environment
/// variables and registry value, and whose Dispose closes that test's form; since the current
/// directory and these settings are process-wide, the assembly attribute above keeps tests from
/// running in parallel.
/// </summary>
public class JobTests : IDisposable
{
	/// <summary>
	/// Static, so every test in one run shares this folder; relative paths such as "C/Data/Co1"
	/// resolve against it because the constructor makes it the current directory.
	/// </summary>
	private static readonly string Root = Path.Combine(Path.GetTempPath(), "upgrade-tests-" + Guid.NewGuid().ToString("N"));
	private const string BlankTitle = "Folder Description Required";
	private const string DuplicateTitle = "Duplicate Folder Description";
	private Form _form;
	private Button _button;

	public JobTests()
	{
		Directory.CreateDirectory(Root);
		// The folder must exist before it can become the current directory, which is why it is
		// created first.
		Directory.SetCurrentDirectory(Root);
		// Removes what earlier tests left (C, appdata, temp, Bad) so each test starts from only
		// what it lays out.
		foreach (string folder in Directory.GetDirectories(Root))
		{
			Directory.Delete(folder, true);
		}
		// This is the file STO_COMPANY_DATABASE names, so every test starts with an empty company
		// service.
		File.Delete("companies.xml");
		Directory.CreateDirectory(Path.Combine(Root, "appdata", "Accounting", "Misc"));
		Environment.SetEnvironmentVariable("STO_APPDATA_FOLDER", Path.Combine(Root, "appdata"));
		Environment.SetEnvironmentVariable("STO_TEMP_FOLDER", Path.Combine(Root, "temp"));
		Environment.SetEnvironmentVariable("STO_COMPANY_DATABASE", Path.Combine(Root, "companies.xml"));
		// Null removes the variable, so IsWorkstation falls back to "true"; the transfer test sets
		// it to "false" for its second half.
		Environment.SetEnvironmentVariable("STO_WORKSTATION", null);
		// The disk-listing and transfer tests expect paths under C/, and DataFolder lays folders
		// out under Root/C.
		Registry.CurrentUser.CreateSubKey(@"Software\Timberline\General").SetValue("Search Drives", "DC");
	}

	/// <summary>
	/// Closing the form keeps it out of Application.OpenForms, where DialogsDuring in the next test
	/// would otherwise take it for a dialog.
	/// </summary>
	public void Dispose()
	{
		if (_form != null)
		{
			_form.Dispose();
		}
	}

	[Fact]
	public void ListsTheCompaniesAndFoldersOfTheService()
	{
		CompanyManagementService service = new CompanyManagementService();
		// Acme is added twice, so the service reuses its row: Acme gets id 1 and Baker id 2, and
		// both Acme folders are expected under one node.
		service.AddCompanyAndPath("Acme", @"C:\Acme\Main", "Main books", 0);
		service.AddCompanyAndPath("Baker", @"C:\Baker", "Books", 1);
		service.AddCompanyAndPath("Acme", @"C:\Acme\Old", "Archive", 0);

		UpgradeCompaniesControl control = Show();

		Assert.Equal(@"Acme: C:\Acme\Main=Main books, C:\Acme\Old=Archive; Baker: C:\Baker=Books", Listing(Tree(control)));
		// Folders start unchecked, so each description box is expected to be disabled.
		Assert.All(Folders(Tree(control)), node => Assert.False(node.CustomControl.Enabled));
		Assert.Equal(Tree(control).Width, control.Controls.OfType<Panel>().Single().Controls[0].Width);
	}

	[Fact]
	public void WithAnEmptyServiceListsTheFoldersOnDiskThroughTheSearchDrives()
	{
		DataFolder("Co1", "Acme", "Main books", false);
		DataFolder("Co2", "Acme", "Archive", true);
		DataFolder("Co3", "Baker", "Books", false);
		// Co2's control file is read-only and Data/Missing has no folder; the expected listing
		// keeps Co2 and drops Missing.
		DirFile("Data/Co1", "Data/Missing", "Data/Co2", "Data/Co3");

		UpgradeCompaniesControl control = Show();

		Assert.Equal("Acme: C/Data/Co1=Main books, C/Data/Co2=Archive; Baker: C/Data/Co3=Books", Listing(Tree(control)));
	}

	[Fact]
	public void CheckingAFolderEnablesItsBoxAndTellsTheHost()
	{
		UpgradeCompaniesControl control = ShowTwoFolders();
		int changes = 0;
		control.SelectionStatusChanged += delegate { changes++; };
		TreeNodeAdv folder = Folders(Tree(control)).First();

		folder.Checked = true;
		Assert.True(folder.CustomControl.Enabled);
		Assert.True(control.CompanyFoldersSelected());
		// AfterCheck fires once per changed node, so one check is expected to raise exactly one
		// change.
		Assert.Equal(1, changes);

		folder.Checked = false;
		Assert.False(folder.CustomControl.Enabled);
		Assert.False(control.CompanyFoldersSelected());
	}

	[Fact]
	public void LeavingADescriptionBoxWarnsOfABlankOrDuplicateDescriptionUnlessEscaped()
	{
		UpgradeCompaniesControl control = ShowTwoFolders();
		TreeNodeAdv folder = Folders(Tree(control)).First();
		folder.Checked = true;
		TextBox box = (TextBox)folder.CustomControl;

		// " " counts as blank, "Archive" is the other folder's description, and the folder's own
		// "Main books" passes.
		Assert.Equal(new[] { BlankTitle }, DialogsDuring(() => Leave(box, " ")));
		Assert.Equal(new[] { DuplicateTitle }, DialogsDuring(() => Leave(box, "Archive")));
		Assert.Empty(DialogsDuring(() => Leave(box, "Main books")));

		_form.ActiveControl = box;
		// OnPreviewKeyDown is protected, so reflection raises the Escape key; the expectations
		// after it are that only the next leave goes unchecked.
		typeof(Control).GetMethod("OnPreviewKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(box, new object[] { new PreviewKeyDownEventArgs(Keys.Escape) });
		Assert.Empty(DialogsDuring(() => Leave(box, "")));
		Assert.Equal(new[] { BlankTitle }, DialogsDuring(() => Leave(box, "")));
	}

	[Fact]
	public void SavesTheCheckedFoldersToTheServiceAndTheirControlFiles()
	{
		// Co3 is listed but never checked, so its control file must keep "Books".
		DataFolder("Co3", "Baker", "Books", false);
		UpgradeCompaniesControl control = ShowTwoFolders();
		CompanyManagementService service = new CompanyManagementService();
		// Co1 is already registered under Acme (id 1); saving is expected to update that row and
		// add Co2 under the same id rather than add a duplicate.
		service.AddCompanyAndPath("Acme", "C/Data/Co1", "Old", 0);
		foreach (TreeNodeAdv folder in Folders(Tree(control)).Where(node => node.Text != "C/Data/Co3"))
		{
			folder.Checked = true;
			folder.CustomControl.Text = "New " + folder.Text;
		}

		Assert.True(control.UpdateCompanyAndFolders());
		control.UpdateControlFileDescriptions();

		Assert.Equal(new[] { "C/Data/Co1", "C/Data/Co2" }, control.GetSelectedFolderList());
		Assert.Equal(new[] { "1 C/Data/Co1=New C/Data/Co1", "1 C/Data/Co2=New C/Data/Co2" },
			service.GetAllCompaniesAndFolders().Rows.Cast<DataRow>().Select(r => r["CompanyId"] + " " + r["DataFolderPath"] + "=" + r["Description"]));
		Assert.Contains("Description=New C/Data/Co2", File.ReadAllText("C/Data/Co2/ts.ctl"));
		Assert.Contains("Description=Books", File.ReadAllText("C/Data/Co3/ts.ctl"));

		// Unchecking Co2 is expected to drop it from the selected list on the next save.
		Folders(Tree(control)).First(node => node.Text == "C/Data/Co2").Checked = false;
		Assert.True(control.UpdateCompanyAndFolders());
		Assert.Equal(new[] { "C/Data/Co1" }, control.GetSelectedFolderList());
	}

	[Fact]
	public void TheCompanyListAndEachDescriptionBoxGetTheirHelpPages()
	{
		Sage.UI.Help.HelpProvider help = new Sage.UI.Help.HelpProvider();
		UpgradeCompaniesControl control = ShowTwoFolders(help);

		Assert.EndsWith("#Company_List", help.GetHelpKeyword(Tree(control)));
		Assert.All(Folders(Tree(control)), node => Assert.EndsWith("#Data_Folder_Description", help.GetHelpKeyword(node.CustomControl)));
	}

	[Fact]
	public void TransfersEachFolderOnDiskOnceAndInUncFormOffAWorkstation()
	{
		DataFolder("Co1", "Acme", "Main books", false);
		DataFolder("Co2", "Baker", "Books", true);
		DirFile("Data/Co1", "Data/Missing", "Data/Co2");

		new FolderListTransfer().PerformTransfer();
		// After a second run each path is still expected only once; Co2, though read-only, is
		// still transferred.
		new FolderListTransfer().PerformTransfer();
		Assert.Equal(new[] { "C/Data/Co1", "C/Data/Co2" }, StoredPaths());

		// With the database emptied and the workstation setting off, the same folders are expected
		// back in \\machine\C$ share form.
		File.Delete("companies.xml");
		Environment.SetEnvironmentVariable("STO_WORKSTATION", "false");
		new FolderListTransfer().PerformTransfer();
		string share = @"\\" + Environment.MachineName + @"\C$\Data\";
		Assert.Equal(new[] { share + "Co1", share + "Co2" }, StoredPaths());
	}

	[Fact]
	public void UpgradesEachFolderAndStopsAtAFailureUnlessToldToContinue()
	{
		DataFolder("Good", "Acme", "Main books", false);
		// Bad has no ts.ctl and comes first in the list.
		string bad = Directory.CreateDirectory(Path.Combine(Root, "Bad")).FullName;
		string good = Path.Combine(Root, "C", "Data", "Good");
		List<string> folders = new List<string> { bad, good };

		// With the last argument false the run is expected to stop at Bad, so Good gets no log,
		// and Bad gets an error file.
		PervasiveUpgrade.Upgrade(folders, "upgrade.log", false, false);
		Assert.False(File.Exists(Path.Combine(good, "upgrade.log")));
		Assert.Contains("not a data folder", File.ReadAllText(Path.Combine(bad, "TSUP_errors.txt")));

		PervasiveUpgrade.Upgrade(folders, "upgrade.log", false, true);
		Assert.Contains("ts.ctl", File.ReadAllText(Path.Combine(good, "upgrade.log")));
	}

	private UpgradeCompaniesControl ShowTwoFolders(Sage.UI.Help.HelpProvider help = null)
	{
		DataFolder("Co1", "Acme", "Main books", false);
		DataFolder("Co2", "Acme", "Archive", false);
		// Co3 is listed without a folder unless the caller created one first.
		DirFile("Data/Co1", "Data/Co2", "Data/Co3");
		return Show(help);
	}

	private UpgradeCompaniesControl Show(Sage.UI.Help.HelpProvider help = null)
	{
		UpgradeCompaniesControl control = new UpgradeCompaniesControl { Dock = DockStyle.Fill, HelpProviderReference = help ?? new Sage.UI.Help.HelpProvider() };
		_button = new Button { Dock = DockStyle.Bottom };
		_form = new Form { Width = 700, Height = 400 };
		_form.Controls.Add(control);
		_form.Controls.Add(_button);
		// DoEvents lets the form handle its pending messages before the test reads the tree; the
		// tree places each node's custom control on its row when it paints.
		_form.Show();
		Application.DoEvents();
		return control;
	}

	private void Leave(TextBox box, string text)
	{
		_form.ActiveControl = box;
		box.Text = text;
		_form.ActiveControl = _button;
	}

	/// <summary>The titles of the dialogs that the action shows, each closed as it shows.</summary>
	private List<string> DialogsDuring(Action action)
	{
		List<string> titles = new List<string>();
		HashSet<Form> closed = new HashSet<Form>();
		// This Timer ticks on the UI thread; a modal dialog shown by the action runs its own
		// message loop, so ticks arrive while the action waits, and closing the dialog lets the
		// action continue.
		using (Timer timer = new Timer { Interval = 50 })
		{
			timer.Tick += delegate
			{
				foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
				{
					// The set keeps a dialog that is still closing from being counted twice;
					// WaitProgress closes itself when its worker ends, so it is skipped.
					if (dialog != _form && !(dialog is WaitProgress) && closed.Add(dialog))
					{
						titles.Add(dialog.Text);
						dialog.Close();
					}
				}
			};
			timer.Start();
			action();
		}
		return titles;
	}

	private static TreeViewAdv Tree(UpgradeCompaniesControl control)
	{
		return control.Controls.OfType<TreeViewAdv>().Single();
	}

	private static IEnumerable<TreeNodeAdv> Folders(TreeViewAdv tree)
	{
		return tree.Nodes.Cast<TreeNodeAdv>().SelectMany(company => company.Nodes.Cast<TreeNodeAdv>());
	}

	private static string Listing(TreeViewAdv tree)
	{
		return string.Join("; ", tree.Nodes.Cast<TreeNodeAdv>().Select(company => company.Text + ": " +
			string.Join(", ", company.Nodes.Cast<TreeNodeAdv>().Select(folder => folder.Text + "=" + folder.CustomControl.Text))));
	}

	private static IEnumerable<string> StoredPaths()
	{
		return new CompanyManagementService().GetAllCompaniesAndFolders().Rows.Cast<DataRow>().Select(r => (string)r["DataFolderPath"]);
	}

	private static void DataFolder(string name, string company, string description, bool readOnly)
	{
		string folder = Directory.CreateDirectory(Path.Combine(Root, "C", "Data", name)).FullName;
		string file = Path.Combine(folder, "ts.ctl");
		// Type=0 reads back as dftACCPAC.
		File.WriteAllText(file, "Company=" + company + "\nDescription=" + description + "\nType=0\n");
		if (readOnly)
		{
			// A read-only control file makes the exclusive read in DataFolder throw.
			File.SetAttributes(file, FileAttributes.ReadOnly);
		}
	}

	private static void DirFile(params string[] paths)
	{
		// Each argument becomes one line of tswk.dir.
		File.WriteAllLines(Path.Combine(Root, "appdata", "Accounting", "Misc", "tswk.dir"), paths);
	}
}
