/*
 * Exercises the database-backed parts of the library against the SQL Server stub on port 14331:
 * API log inserts, settings upsert and lookup, application registration, named connections, and
 * key-pair lookup by licence. The constructor seeds one KeyPairs row whose licence is encrypted
 * under LICENSE_KEY, and the key-pair test reads that row back. All tests share one data file and
 * the Registry singleton, so each test picks out its own rows and removes any Registry entry it
 * overrides.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CoreLibrary.Core.APILog;
using CoreLibrary.Core.DataAccess;
using CoreLibrary.Core.General;
using CoreLibrary.Core.Security;
using CoreLibrary.Core.Utilities;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CoreLibrary.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Serves as the connection string for Registry.SetConnection and, once encrypted, as the
        /// distribution text that GetKeyPair receives.
        /// </summary>
        const string Plain = "Server=127.0.0.1,14331;User Id=sa;Password=sa;Database=CoreLibrary";
        const string IV = "INIT_VECTOR_16CH";

        public DatabaseTests()
        {
            Encryption en = new Encryption();
            // xUnit builds a new instance for each test, but Start seeds and launches the server
            // only on its first call, so rows written by earlier tests stay in the tables.
            SqlServerStandIn.Start(14331, new JObject(new JProperty("KeyPairs", new JArray(new JObject(
                new JProperty("DBSource", "srv1"), new JProperty("DBName", "Sales"), new JProperty("ApplicationID", 5),
                new JProperty("License", en.Encrypt("LIC-1", "LICENSE_KEY", IV, 256)), new JProperty("KeyPair", "SALES|pair"))))));
        }

        [Fact]
        public void APILogCreateStoresEveryFieldAndFailsQuietly()
        {
            // A fresh GUID as the note lets Single find exactly this insert among rows that other
            // calls add to APILog.
            string note = Guid.NewGuid().ToString();
            Assert.True(brAPILog.Create(3, 4, "app", "win", "Save", "Order", "17", note, "a,b", "10.0.0.1"));
            JObject row = SqlServerStandIn.Data["APILog"].Cast<JObject>().Single(r => (string)r["Notes"] == note);
            Assert.Equal(new object[] { 3, 4, "app", "win", "Save", "Order", "17", "a,b", "10.0.0.1" },
                new object[] { (int)row["UserID"], (int)row["CompanyID"], (string)row["APPName"], (string)row["Platform"], (string)row["Method"],
                    (string)row["Entity"], (string)row["EntityID"], (string)row["CSVParams"], (string)row["IPAddress"] });

            // Overriding CONN_SiteSqlServer with a connection to port 1 makes the next Create
            // fail, and the test expects false rather than an exception; Connect Timeout=2 keeps
            // the failed attempt short.
            Registry.GetInstance().SetAttribute("CONN_SiteSqlServer", new SqlConnection("Server=127.0.0.1,1;User Id=sa;Password=sa;Connect Timeout=2"));
            try
            {
                Assert.False(brAPILog.Create(3, 4, "app", "win", "Save", "Order", "17", note, "a,b", "10.0.0.1"));
            }
            finally
            {
                // Removed in finally so that later tests using the shared Registry do not get the
                // unreachable connection.
                Registry.GetInstance().RemoveAttribute("CONN_SiteSqlServer");
            }
        }

        [Fact]
        public void SettingsUpdateThenGetReplacesValues()
        {
            Settings settings = new Settings();
            Assert.True(settings.UpdateSetting("THEME", 2, 9, "UI", "dark", "v1", "v2", "v3", true));
            // The second update uses the same ID, company and user, so it replaces the first: one
            // THEME row remains, holding the later values.
            Assert.True(settings.UpdateSetting("THEME", 2, 9, "UI", "light", "w1", "w2", "w3", false));
            beSetting setting = settings.GetSetting(1, 2, 9, "THEME", "UI", 0);
            Assert.Equal(new object[] { "THEME", 9, 2, "UI", "light", "w1", "w2", "w3", 0 },
                new object[] { setting.SettingID, setting.UserID, setting.CompanyID, setting.GroupName, setting.Value, setting.Value1, setting.Value2, setting.Value3, setting.DealerID });
            Assert.Single(SqlServerStandIn.Data["Settings"], r => (string)r["SettingID"] == "THEME");
            // An ID with no row gives null, not an empty setting.
            Assert.Null(settings.GetSetting(1, 2, 9, "UNKNOWN", "UI", 0));
        }

        [Fact]
        public void RegisterApplicationReturnsServerUnlessRequiredAndUnknown()
        {
            Applications applications = new Applications();
            string ips = applications.GetIPs();
            // With true as the last argument, application 12 has no seeded row and the test
            // expects null. With false, the same ID gets a Server with positive IDs and the same
            // IP list as GetIPs.
            Assert.Null(applications.RegisterApplication(12, "1.0", true));
            Server server = applications.RegisterApplication(12, "1.0", false);
            Assert.True(server.ServerID > 0);
            Assert.True(server.ProcessorID > 0);
            Assert.Equal(ips, server.IPs);
        }

        [Fact]
        public void ConnectionsOpenByNameAndRegistryKeepsThem()
        {
            // An empty name is expected to open the default connection.
            SqlConnection conn = Connection.GetConnection("");
            Assert.Equal(ConnectionState.Open, conn.State);
            conn.Close();

            Registry registry = Registry.GetInstance();
            registry.SetConnection("Session", Plain);
            Assert.Equal(ConnectionState.Open, ((SqlConnection)registry.GetAttribute("Session")).State);
            // SetConnection opens the connection at once, so a failure throws and leaves nothing
            // under that key, as the next line checks.
            Assert.ThrowsAny<Exception>(() => registry.SetConnection("Broken", "Server=127.0.0.1,1;User Id=sa;Password=sa;Connect Timeout=2"));
            Assert.Null(registry.GetAttribute("Broken"));
        }

        [Fact]
        public void GetKeyPairReturnsStoredPairOrThrows()
        {
            Encryption en = new Encryption();
            string distribution = en.Encrypt(Plain, "dist", IV, 256);
            // LIC-1 matches the seeded licence once decrypted, together with srv1, Sales and
            // application 5, and gives back its pair. LIC-2 matches no row, and the test expects
            // an Exception with "can not find a key pair" in its message.
            Assert.Equal("SALES|pair", en.GetKeyPair(distribution, "dist", "", 256, "LIC-1", "srv1", "Sales", 5, "127.0.0.1;"));
            Exception none = Assert.Throws<Exception>(() => en.GetKeyPair(distribution, "dist", "", 256, "LIC-2", "srv1", "Sales", 5, "127.0.0.1;"));
            Assert.Contains("can not find a key pair", none.Message);
        }
    }
}
