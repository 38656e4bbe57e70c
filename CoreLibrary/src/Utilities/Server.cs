namespace CoreLibrary.Core.Utilities
{
	/// <summary>
	/// Summary description for Server.
	/// </summary>
	public class Server
	{
		/// <summary>
		/// Filled by Applications.RegisterApplication.
		/// </summary>
		public int ServerID;
		public string IPs;
		/// <summary>
		/// Stays -1 unless a registration row supplied an ID.
		/// </summary>
		public int ProcessorID = -1;
	}
}
