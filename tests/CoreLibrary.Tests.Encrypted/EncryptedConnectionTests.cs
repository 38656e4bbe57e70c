/*
 * Checks that Connection.GetConnection turns the name Orders into an encrypted connection string
 * seeded into the SQL Server stub, opens the decrypted target and keeps the first connection in
 * the Registry under CONN_ plus the name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CoreLibrary.Core.DataAccess;
using CoreLibrary.Core.General;
using CoreLibrary.Core.Security;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CoreLibrary.Tests
{
    public class EncryptedConnectionTests
    {
        [Fact]
        public void GetConnectionOpensDecryptedTargetAndGivesEachCallerItsOwn()
        {
            string target = "Server=127.0.0.1,14332;User Id=sa;Password=sa;Database=Orders";
            // Only this ciphertext is seeded, so Database=Orders can reach the opened connection
            // only through decryption.
            string cipher = new Encryption().Encrypt(target, "orderpass", "INIT_VECTOR_16CH", 256);
            SqlServerStandIn.Start(14332, new JObject(new JProperty("ConnectionStrings", new JArray(new JObject(
                new JProperty("ConnectionKey", "ORDERS_KEY"), new JProperty("ApplicationID", 7), new JProperty("ConnectionString", cipher))))));

            SqlConnection conn = Connection.GetConnection("Orders");
            Assert.Equal(ConnectionState.Open, conn.State);
            Assert.Contains("Database=Orders", conn.ConnectionString);
            Assert.Same(conn, Registry.GetInstance().GetAttribute("CONN_Orders"));
            SqlConnection second = Connection.GetConnection("Orders");
            // Each call yields a separate object, so closing one leaves the other open.
            Assert.NotSame(conn, second);
            second.Close();
            Assert.Equal(ConnectionState.Open, conn.State);
            conn.Close();
            // Even after the registered connection is closed, a further call returns an open one.
            Assert.Equal(ConnectionState.Open, Connection.GetConnection("Orders").State);

            Assert.Throws<InvalidOperationException>(() => Connection.GetConnection("Unknown"));
        }
    }
}
