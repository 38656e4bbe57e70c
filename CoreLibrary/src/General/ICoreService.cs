using System.ServiceProcess;
using System.Diagnostics;
using CoreLibrary.Core.Log;


namespace CoreLibrary.Core.General
{
	/// <summary>
	/// Summary description for ICoreService.
	/// </summary>
	public class ICoreService : ServiceBase
	{

		/// <summary>
		/// Callback signature for writing event log entries with a given severity.
		/// </summary>
		public delegate void WriteEntryDelegate(string message,EventLogEntryType type);
	}
}
