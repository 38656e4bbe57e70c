using System;
using CoreLibrary.Core.APILog;
using CoreLibrary.Core.General;
using CoreLibrary.Core.Log;
using CoreLibrary.Core.Utilities;

namespace Example
{
    /// <summary>
    /// CoreLibrary's short example: records an API call, saves a setting and reads it back, and
    /// writes a log line, against the SiteSqlServer connection of App.config.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            bool logged = brAPILog.Create(1, 1, "Example", "Mono", "Main", "Setting", "LANGUAGE", "example run", "", "127.0.0.1");
            Console.WriteLine("API call recorded: " + logged);

            Settings settings = new Settings();
            bool saved = settings.UpdateSetting("LANGUAGE", 1, 1, "General", "es", "", "", "", false);
            Console.WriteLine("Setting saved: " + saved);

            beSetting setting = settings.GetSetting(1, 1, 1, "LANGUAGE", "General", 0);
            Console.WriteLine("Setting read back: " + (setting == null ? "(none)" : setting.SettingID + " = " + setting.Value));

            LogManager.Publish("Example finished", "Example", "Program", "Main", 1, "");
            Console.WriteLine("Log line written to " + Registry.GetInstance().ApplicationPath + "/Log.txt");
        }
    }
}
