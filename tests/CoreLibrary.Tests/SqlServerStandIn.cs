using System.IO;
using Newtonsoft.Json.Linq;

namespace CoreLibrary.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in of stubs/SqlServer once per test run, on the port that
    /// App.config names, with the rows that the tests need seeded into its data file.
    /// </summary>
    public static class SqlServerStandIn
    {
        public static readonly string DataFile = Path.GetFullPath("sqlserver-test.json");
        static bool started;

        public static void Start(int port, JObject seed)
        {
            lock (DataFile)
            {
                if (started) return;
                File.WriteAllText(DataFile, seed.ToString());
                SqlServer.Program.Start(port, DataFile);
                started = true;
            }
        }

        public static JObject Data
        {
            get { return JObject.Parse(File.ReadAllText(DataFile)); }
        }
    }
}
