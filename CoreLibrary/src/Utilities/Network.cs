/*
 * Lists the local host's IP addresses as one string with a semicolon after each, such as "A;B;"
 * for two addresses. Lookup errors are rethrown to the caller.
 */
using System;
using System.Net;

namespace CoreLibrary.Core.Utilities
{
	/// <summary>
	/// Summary description for Network.
	/// </summary>
	public class Network
	{
		public string GetIPs()
		{
			string ips = "";
			try
			{
				string hostName = null;
				IPHostEntry host = null;
				IPAddress[] addr = null;

				hostName = Dns.GetHostName();
				host = Dns.GetHostByName(hostName);
				addr = host.AddressList;

				if(addr.Length != 0)
				{
					foreach(IPAddress ip in addr)
						ips = ips + ip.ToString() + ";";					
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			return ips;
		}
	}
}
