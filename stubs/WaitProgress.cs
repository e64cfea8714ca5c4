// Stand-in for Sage.Windows.Forms.CRE.Controls.WaitProgress, the host product's progress dialog: a modal
// dialog that shows a message while the worker runs on another thread.
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Sage.Business.Shared;

namespace Sage.Windows.Forms.CRE.Controls
{
	public class WaitProgress : Form
	{
		private WaitProgress(string message)
		{
			Text = message;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(420, 60);
			Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
		}

		/// <summary>
		/// Runs the worker on another thread while the dialog shows, and closes the dialog when it
		/// ends. An exception from the worker is thrown again here once the dialog has closed.
		/// </summary>
		public static void ShowDialog(WorkerDelegate worker, object parameters, string message)
		{
			Exception error = null;
			using (WaitProgress dialog = new WaitProgress(message))
			{
				dialog.Shown += delegate
				{
					new Thread(delegate()
					{
						try
						{
							worker(dialog, new WorkerEventArgs(parameters));
						}
						catch (Exception e)
						{
							error = e;
						}
						dialog.BeginInvoke(new MethodInvoker(dialog.Close));
					}).Start();
				};
				dialog.ShowDialog();
			}
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}
	}
}
