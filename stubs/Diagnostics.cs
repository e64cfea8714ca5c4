// Stand-in for Sage.Diagnostics, the host product's event log: each message is one line on standard error.
using System;

namespace Sage.Diagnostics
{
	public enum MessageType
	{
		Error,
		Warning,
		Information
	}

	public static class EventLogger
	{
		public static void WriteMessage(string source, string message, MessageType type)
		{
			Console.Error.WriteLine("{0}: {1}: {2}", type, source, message);
		}
	}
}
