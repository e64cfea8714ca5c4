// Stand-in for Sage.Windows.Forms.Controls.TaskMessageBox, the host product's message box: a modal
// dialog with a title, an icon, a summary, details and the buttons that its options name.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Sage.Windows.Forms.Controls
{
	public class TaskMessageBoxOptions
	{
		public TaskMessageBoxOptions(bool hasKey, string key, Dictionary<DialogResult, string> buttons)
		{
			Buttons = buttons;
		}

		/// <summary>Each button's result and its caption.</summary>
		public Dictionary<DialogResult, string> Buttons { get; private set; }
	}

	public static class TaskMessageBox
	{
		/// <summary>Shows the dialog and returns the result of the button pressed.</summary>
		public static DialogResult Show(string summary, string title, MessageBoxButtons buttons, MessageBoxIcon icon,
			TaskMessageBoxOptions options, string details)
		{
			using (Form dialog = new Form())
			{
				dialog.Text = title;
				dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
				dialog.StartPosition = FormStartPosition.CenterScreen;
				dialog.ClientSize = new Size(420, 150);

				FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
				foreach (KeyValuePair<DialogResult, string> button in options.Buttons)
				{
					buttonPanel.Controls.Add(new Button { Text = button.Value, DialogResult = button.Key });
				}
				dialog.Controls.Add(new Label { Text = details, Location = new Point(60, 50), Size = new Size(350, 60) });
				dialog.Controls.Add(new Label { Text = summary, Location = new Point(60, 12), Size = new Size(350, 34), Font = new Font(dialog.Font, FontStyle.Bold) });
				dialog.Controls.Add(new PictureBox { Image = IconFor(icon).ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) });
				dialog.Controls.Add(buttonPanel);
				return dialog.ShowDialog();
			}
		}

		private static Icon IconFor(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error: return SystemIcons.Error;
				case MessageBoxIcon.Question: return SystemIcons.Question;
				case MessageBoxIcon.Information: return SystemIcons.Information;
				default: return SystemIcons.Warning;
			}
		}
	}
}
