/*
 * Checks the file loggers under the Registry's paths. LogManager.Publish is expected to append to
 * Log.txt, or to Log_unit.txt when given the prefix unit. ExceptionsManager.Publish is expected to
 * add a labelled entry to Exceptions.txt and to rethrow the exception only when its last argument
 * is true.
 */
using System;
using System.IO;
using CoreLibrary.Core.Exceptions;
using CoreLibrary.Core.General;
using CoreLibrary.Core.Log;
using Xunit;

namespace CoreLibrary.Tests
{
    public class FilesTests
    {
        [Fact]
        public void LogManagerAppendsToLogAndPrefixFile()
        {
            string path = Registry.GetInstance().ApplicationPath;
            Assert.True(Directory.Exists(path), path);
            // The log files keep growing across runs, so a fresh GUID makes Contains match only
            // the entries written here.
            string id = Guid.NewGuid().ToString();
            LogManager.Publish("plain " + id, "asm", "cls", "meth", 7, "");
            LogManager.Publish("prefixed " + id, "asm", "cls", "meth", 7, "unit");
            Assert.Contains("Message: plain " + id + ", User ID: 7", File.ReadAllText(Path.Combine(path, "Log.txt")));
            Assert.Contains("Message: prefixed " + id, File.ReadAllText(Path.Combine(path, "Log_unit.txt")));
        }

        [Fact]
        public void ExceptionsManagerWritesEntryAndRethrowsOnlyWhenAsked()
        {
            string folder = Registry.GetInstance().ExceptionPath;
            Assert.EndsWith("Exceptions", folder);
            string id = Guid.NewGuid().ToString();

            // This overload also takes an additional info string; with false the call returns
            // after writing the entry.
            ExceptionsManager.Publish(new Exception("quiet " + id), "asm", "cls", "meth", 3, "more info", false);
            Exception thrown = Assert.Throws<Exception>(() =>
                ExceptionsManager.Publish(new Exception("loud " + id), "asm", "cls", "meth", 3, true));
            Assert.Equal("loud " + id, thrown.Message);

            string text = File.ReadAllText(Path.Combine(folder, "Exceptions.txt"));
            // The labels are padded with spaces to one column, and Exception Message has no colon,
            // so these strings must match that layout exactly.
            Assert.Contains("Exception Message     quiet " + id, text);
            Assert.Contains("User ID:              3", text);
            Assert.Contains("Source:               asm", text);
            Assert.Contains("Source Method:        meth", text);
            Assert.Contains("Class Name:           cls", text);
            Assert.Contains("Additional Info:      more info", text);
            Assert.Contains("Exception Message     loud " + id, text);
        }
    }
}
