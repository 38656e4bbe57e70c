/*
 * Reads and writes per-company, per-user settings through the Settings_UPDATE and Settings_GET
 * stored procedures on the SiteSqlServer connection. Each method gets a connection, runs one
 * command and closes the connection in finally. Errors are published through ExceptionsManager and
 * turned into a false or null result instead of being thrown.
 */
using System;
using System.Data.SqlClient;

using CoreLibrary.Core.DataAccess;

using CoreLibrary.Core;
using CoreLibrary.Core.Exceptions;

namespace CoreLibrary.Core.Utilities
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public class Settings
	{
		public bool UpdateSetting(string settingID, int companyID, int userID, string groupName, string value, string value1, string value2, string value3, bool toDevice)
		{
			bool hasSave = false;
			SqlConnection conn = null;

			try
			{
				conn = Connection.GetConnection("SiteSqlServer");
				SqlCommand cmd = conn.CreateCommand();
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "Settings_UPDATE";
				cmd.Parameters.AddWithValue("@SettingID", settingID);
				cmd.Parameters.AddWithValue("@UserID", userID);
				cmd.Parameters.AddWithValue("@CompanyID", companyID);
				cmd.Parameters.AddWithValue("@GroupName", groupName);
				cmd.Parameters.AddWithValue("@Value", value);
				cmd.Parameters.AddWithValue("@Value1", value1);
				cmd.Parameters.AddWithValue("@Value2", value2);
				cmd.Parameters.AddWithValue("@Value3", value3);
				cmd.Parameters.AddWithValue("@ToDevice", toDevice);

				// hasSave becomes true once the procedure runs, whatever the affected row count in
				// i is, even zero.
				int i = cmd.ExecuteNonQuery();
				hasSave = true;
			}
			catch(Exception e)
			{
				// The user is passed as -1 here, so the published error carries no user.
				ExceptionsManager.Publish(e, "CoreLibrary","Utilities","UpdateSetting",-1,false);
			}
			finally
			{
				if(conn != null) conn.Close();
			}

			return hasSave;
		}


		/// <summary>
		/// Returns null when no row matches or when anything fails; only the first row is read.
		/// </summary>
		public beSetting GetSetting(int applicationUser, int companyID, int userID, string settingID, string groupName, int dealerID)
		{
			SqlConnection conn = null;
			beSetting setting = null;

			try
			{
				conn = Connection.GetConnection("SiteSqlServer");
				SqlCommand cmd = conn.CreateCommand();
				cmd.CommandType = System.Data.CommandType.StoredProcedure;
				cmd.CommandText = "Settings_GET";
				cmd.Parameters.AddWithValue("@ApplicationUser", applicationUser);
				cmd.Parameters.AddWithValue("@CompanyID", companyID);
				cmd.Parameters.AddWithValue("@UserID", userID);
				cmd.Parameters.AddWithValue("@SettingID", settingID);
				cmd.Parameters.AddWithValue("@GroupName", groupName);
				cmd.Parameters.AddWithValue("@DealerID", dealerID);

				SqlDataReader dr = cmd.ExecuteReader();

				if(dr.Read())
				{
					setting = new beSetting();
					// ToString turns a DBNull column into an empty string. Convert.ToInt32 on a
					// DBNull integer column throws instead, which makes the method return null.
					setting.SettingID = dr["SettingID"].ToString();
					setting.UserID = Convert.ToInt32(dr["UserID"]);
					setting.CompanyID = Convert.ToInt32(dr["CompanyID"]);
					setting.GroupName = dr["GroupName"].ToString();
					setting.Value =  dr["Value"].ToString();
					setting.Value1 =  dr["Value1"].ToString();
					setting.Value2 =  dr["Value2"].ToString();
					setting.Value3 =  dr["Value3"].ToString();
					setting.DealerID = Convert.ToInt32( dr["DealerID"]);
				}

				dr.Close();
			}
			catch(Exception e)
			{
				// The published error carries applicationUser, not userID, as its user.
				ExceptionsManager.Publish(e, "CoreLibrary","Utilities","GetSetting",applicationUser,false);
			}
			finally
			{
				if(conn != null) conn.Close();
			}

			return setting;
		}
	}
}
