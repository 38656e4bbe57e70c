/*
 * Carries the values for one log line from LogManager.Publish to the writer. UserID defaults to
 * -1, and Prefix picks the suffix of the log file name.
 */
namespace CoreLibrary.Core.Log
{
	/// <summary>
	/// Summary description for beLog.
	/// </summary>
	public class beLog
	{
		public string SourceAssembly = "";
	
		public string SourceClassName = "";
	
		public string SourceMethodName = "";
	
		public string Message = "";

		public int UserID = -1;

		public string Prefix = "";

		public beLog(string message, string sourceAssembly, string sourceClass, string sourceMethod, int userID, string prefix)
		{
			this.Message = message;
			this.SourceAssembly = sourceAssembly;
			this.SourceClassName = sourceClass;
			this.SourceMethodName = sourceMethod;
			this.Prefix = prefix;
			this.UserID = userID;
		}
	}
}
