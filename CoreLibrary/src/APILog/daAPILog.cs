/*
 * Inserts one API log entry by running the APILog_Insert stored procedure on the SiteSqlServer
 * connection, then reports whether it ran. Each beAPILog field maps to exactly one parameter, and
 * every error is swallowed, so the method returns false instead of throwing.
 */
using System;
using CoreLibrary.Core.DataAccess;
using System.Data.SqlClient;

namespace CoreLibrary.Core.APILog
{
    public class daAPILog
    {
        public static bool Create(beAPILog log)
        {
            SqlConnection conn = null;

            bool created = false;

            try
            {
                // Open is never called here, so the command can only run if the returned
                // connection is already open.
                conn = Connection.GetConnection("SiteSqlServer");

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "APILog_Insert";
                cmd.Parameters.AddWithValue("@UserID", log.UserID);
                cmd.Parameters.AddWithValue("@CompanyID", log.CompanyID);
                cmd.Parameters.AddWithValue("@APPName", log.APPName);
                cmd.Parameters.AddWithValue("@Platform", log.Platform);
                cmd.Parameters.AddWithValue("@Method", log.MethodName);
                cmd.Parameters.AddWithValue("@Entity", log.ReferenceEntity);
                cmd.Parameters.AddWithValue("@EntityID", log.ReferenceID);
                cmd.Parameters.AddWithValue("@Notes", log.Notes);
                cmd.Parameters.AddWithValue("@CSVParams", log.CSVParameters);
                cmd.Parameters.AddWithValue("@IPAddress", log.IPAddress);
                cmd.ExecuteNonQuery();

                // Set only after ExecuteNonQuery returns; the affected row count is not checked.
                created = true;
            }
            catch( Exception e)
            {
                
            }
            finally
            {
                // The connection is closed on success and failure alike; the null check covers a
                // failure inside GetConnection itself.
                if (conn != null)
                    conn.Close();
            }

            return created;
        }
    }
}
