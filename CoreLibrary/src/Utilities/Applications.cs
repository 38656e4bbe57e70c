/*
 * Registers the running application with the database by passing its ID, version, server
 * requirement and the host's IP addresses to the Applications_REGISTER procedure. The public
 * overload collects the IPs through GetIPs and then calls the private one, which builds a Server
 * from the first returned row. Errors are published through ExceptionsManager rather than thrown,
 * so callers get null on failure or when no row comes back.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using CoreLibrary.Core.Exceptions;
using CoreLibrary.Core.DataAccess;


namespace CoreLibrary.Core.Utilities
{
	/// <summary>
	/// Summary description for Applications.
	/// </summary>
	public class Applications
	{
		public Server RegisterApplication(int applicationID, string version, bool serverRequired)
		{
			Server server = null;

			try
			{

				string ips = this.GetIPs();

				// An exception from GetIPs lands in the catch below, and the method returns null.
				server = RegisterApplication(applicationID, version, ips, serverRequired);
			}
			catch(Exception e)
			{
				ExceptionsManager.Publish(e, "CoreLibrary","Utilities","RegisterApplication",-1,true);
			}

			return server;
		}

		private Server RegisterApplication(int applicationID, string version, string ips, bool serverRequired)
		{
			SqlConnection conn = null;
			Server server = null;

			try
			{
				conn = Connection.GetConnection("SiteSqlServer");
				SqlCommand cmd = conn.CreateCommand();
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "Applications_REGISTER";
				cmd.Parameters.AddWithValue("@ApplicationID", applicationID);
				cmd.Parameters.AddWithValue("@Version", version);
				cmd.Parameters.AddWithValue("@IPs", ips);
				cmd.Parameters.AddWithValue("@ServerRequired", serverRequired);
				
				SqlDataReader dr = cmd.ExecuteReader();

				if(dr.Read())
				{
					server = new Server();
					server.ServerID = Convert.ToInt32(dr["ServerID"]);
					// IPs comes from the local lookup, not from the database row; ProcessorID
					// takes the row's ID column.
					server.IPs = ips;
					server.ProcessorID = Convert.ToInt32(dr["ID"]);
				}

				dr.Close();
			}
			catch(Exception e)
			{
				ExceptionsManager.Publish(e, "CoreLibrary","Utilities","RegisterApplication 2",-1,false);
			}
			finally
			{
				if(conn != null) conn.Close();
			}

			return server;
		}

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
					// Each address gets a trailing semicolon, so two addresses give "A;B;", and no
					// addresses give an empty string.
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
