// Example host: puts the upgrade control on a form with an Upgrade button, or, started with the
// argument "transfer", transfers the data folder list from disk into the company service.
using System;
using System.Windows.Forms;
using Sage.Sto.CompanyToolsWinForm;

namespace Example
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			if (args.Length > 0 && args[0] == "transfer")
			{
				Console.WriteLine("Transfer done: {0}", new FolderListTransfer().PerformTransfer());
				return;
			}

			Form form = new Form { Text = "Upgrade Companies", Width = 720, Height = 440 };
			UpgradeCompaniesControl control = new UpgradeCompaniesControl
			{
				Dock = DockStyle.Fill,
				HelpProviderReference = new Sage.UI.Help.HelpProvider()
			};
			Button upgrade = new Button { Text = "Upgrade", Dock = DockStyle.Bottom, Enabled = false };
			control.SelectionStatusChanged += delegate { upgrade.Enabled = control.CompanyFoldersSelected(); };
			upgrade.Click += delegate
			{
				control.UpdateCompanyAndFolders();
				control.UpdateControlFileDescriptions();
				PervasiveUpgrade.Upgrade(control.GetSelectedFolderList(), "TSUP_log.txt", false, true);
				MessageBox.Show(form, "The upgrade has run: each folder holds TSUP_log.txt, and TSUP_errors.txt.", "Upgrade Companies");
			};
			form.Controls.Add(control);
			form.Controls.Add(upgrade);
			Application.Run(form);
		}
	}
}
