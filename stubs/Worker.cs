// Stand-in for Sage.Business.Shared, the host product's worker types that WaitProgress runs.
using System;

namespace Sage.Business.Shared
{
	public delegate void WorkerDelegate(object sender, WorkerEventArgs args);

	public class WorkerEventArgs : EventArgs
	{
		public WorkerEventArgs(object parameters)
		{
			Parameters = parameters;
		}

		/// <summary>The object[] handed to WaitProgress.ShowDialog.</summary>
		public object Parameters { get; private set; }
	}
}
