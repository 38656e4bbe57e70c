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
        public void GetConnectionOpensDecryptedTargetAndCachesIt()
        {
            string target = "Server=127.0.0.1,14332;User Id=sa;Password=sa;Database=Orders";
            string cipher = new Encryption().Encrypt(target, "orderpass", "INIT_VECTOR_16CH", 256);
            SqlServerStandIn.Start(14332, new JObject(new JProperty("ConnectionStrings", new JArray(new JObject(
                new JProperty("ConnectionKey", "ORDERS_KEY"), new JProperty("ApplicationID", 7), new JProperty("ConnectionString", cipher))))));

            SqlConnection conn = Connection.GetConnection("Orders");
            Assert.Equal(ConnectionState.Open, conn.State);
            Assert.Contains("Database=Orders", conn.ConnectionString);
            Assert.Same(conn, Registry.GetInstance().GetAttribute("CONN_Orders"));
            conn.Close();
            Assert.Same(conn, Connection.GetConnection("Orders"));
            Assert.Equal(ConnectionState.Open, conn.State);

            Exception unknown = Assert.Throws<Exception>(() => Connection.GetConnection("Unknown"));
            Assert.StartsWith("Error getting the connection string from CoreLibrary", unknown.Message);
        }
    }
}
