/*
 * Hands out open SQL Server connections named by entries in the application configuration, and the
 * parameterless overload uses the SiteSqlServer entry. GetConnection first looks in the shared
 * Registry under "CONN_" plus the name. On a miss it either builds the connection through
 * Encryption from key material in config and stores it in the registry, or opens a plain
 * connection without storing it. GetConnectionFromConnStr opens a caller-supplied string and
 * routes any failure through ExceptionsManager.
 */
using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Security.Cryptography;
using System.Data;
using CoreLibrary.Core.Security;
using CoreLibrary.Core.Exceptions;
using CoreLibrary.Core.General;

namespace CoreLibrary.Core.DataAccess
{
    public class Connection
    {
        public Connection()
        {
            
        }

        public static SqlConnection GetConnection()
        {
            //default connection
            return GetConnection("SiteSqlServer");
        }


        public static SqlConnection GetConnection(string db)
        {
            SqlConnection c = null;
            try
            {
                // An empty name falls back to the default entry; a null name throws here and the
                // catch below rethrows it.
                if (db.Equals(""))
                    db = "SiteSqlServer";
                ////if this application has a previous instance of a connection
                ////reuse it
                Registry registry = Registry.GetInstance();
                Object cServer = registry.GetAttribute("CONN_" + db);

                if (cServer == null)
                {
                    
                    // Encryption is on only when CONNKEYENABLED is present and parses as true; a
                    // value that is not a boolean makes Convert throw.
                    bool useEncryption =
                        (ConfigurationManager.AppSettings["CONNKEYENABLED"] != null && Convert.ToBoolean(ConfigurationManager.AppSettings["CONNKEYENABLED"]));

                    if (useEncryption)
                    {
                        string connKeysString = ConfigurationManager.ConnectionStrings["Distribution"].ConnectionString;
                        string password = ConfigurationManager.AppSettings["PASSPHRASE"];
                        // In encrypted mode the named connection string holds key and IV separated
                        // by '|', e.g. "K|V" gives key "K" and iv "V"; fewer than two parts
                        // throws.
                        string[] cInfo = ConfigurationManager.ConnectionStrings[db].ConnectionString.Split('|');
                        string key = cInfo[0];
                        string iv = cInfo[1];
                        int appID = Convert.ToInt32(ConfigurationManager.AppSettings["ApplicationID"]);
                        Encryption en = new Encryption();
                        c = en.GetConnection(connKeysString, password, "", 256, key, iv, appID);
                        // Only the encrypted path is cached, so later calls for the same name take
                        // the clone branch below.
                        registry.SetAttribute("CONN_" + db, c);
                    }
                    else
                    {
                        string conn = ConfigurationManager.ConnectionStrings[db].ConnectionString;
                        c = new SqlConnection(conn);
                        c.Open();
                    }
                }
                else
                {
                    // Each caller gets its own copy of the cached connection, so one caller
                    // closing it cannot break another that is still using it.
                    c = (SqlConnection)((ICloneable)cServer).Clone();
                    // The connection is opened only when it is not already Open, because calling
                    // Open on an open connection throws.
                    if(c.State != ConnectionState.Open)
                        c.Open();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return c;
        }

        public static SqlConnection GetConnectionFromConnStr(string connString)
        {
            SqlConnection c = null;
            try
            {
                c = new SqlConnection(connString);
                c.Open();
            }
            catch (Exception ex)
            {
                // With throwAgain true, Publish always throws, so a failed open never reaches the
                // return below; the caller sees a new Exception carrying the original message
                // rather than the SqlException itself.
                ExceptionsManager.Publish(ex, "MessageProcessor", "Conexion"
                        , "GetConnectionFromConnStr"
                        , -1, true);
            }
            return c;
        }

        

    }
}
