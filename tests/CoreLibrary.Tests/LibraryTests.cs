/*
 * Covers helpers that need no database: the Encryption round trip and MD5 format, Registry module
 * loading by reflection with its error messages, CoreXML child lookup, and the host IP list.
 */
using System;
using System.Collections;
using System.Net;
using System.Text.RegularExpressions;
using CoreLibrary.Core.General;
using CoreLibrary.Core.Security;
using CoreLibrary.Core.Utilities;
using Xunit;

namespace CoreLibrary.Tests
{
    /// <summary>
    /// Has no members, so ICoreModule requires none; the module test loads this class by its full
    /// name from this assembly's own file.
    /// </summary>
    public class SampleModule : ICoreModule
    {
    }

    public class LibraryTests
    {
        [Fact]
        public void EncryptDecryptRoundTripAndMD5Format()
        {
            Encryption en = new Encryption();
            string cipher = en.Encrypt("Server=db;Database=core", "secret", "INIT_VECTOR_16CH", 256);
            Assert.NotEqual("Server=db;Database=core", cipher);
            // Decrypt works only when given the key padded on the left to 16 characters, so
            // "secret" becomes "0000000000secret"; with the raw key, the next line expects it to
            // throw.
            Assert.Equal("Server=db;Database=core", en.Decrypt(cipher, "secret".PadLeft(16, '0'), "INIT_VECTOR_16CH", 256));
            Assert.ThrowsAny<Exception>(() => en.Decrypt(cipher, "secret", "INIT_VECTOR_16CH", 256));

            // The hash is expected as 16 uppercase hex byte pairs joined by hyphens, 47
            // characters, and it depends on letter case.
            Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2}){15}$", Encryption.EncryptMD5("text"));
            Assert.NotEqual(Encryption.EncryptMD5("text"), Encryption.EncryptMD5("Text"));
        }

        [Fact]
        public void RegistryLoadsModulesByNameAndCachesThem()
        {
            Registry registry = Registry.GetInstance();
            string file = typeof(SampleModule).Assembly.GetName().Name + ".dll";

            ICoreModule module = registry.GetModule("SAMPLE", file, typeof(SampleModule).FullName);
            Assert.IsType<SampleModule>(module);
            // A call with the name alone returns the very instance cached by the first load.
            Assert.Same(module, registry.GetModule("SAMPLE"));

            // A class that does not implement ICoreModule and a class missing from the dll fail
            // with different messages, and the test tells them apart by those messages.
            Exception notModule = Assert.Throws<Exception>(() => registry.GetModule("NOTMODULE", file, typeof(LibraryTests).FullName));
            Assert.Contains("no es de tipo ICoreModule", notModule.Message);
            Exception missing = Assert.Throws<Exception>(() => registry.GetModule("MISSING", file, "CoreLibrary.Tests.Nothing"));
            Assert.Contains("La clase no existe en la Dll", missing.Message);
            // A name that was never loaded and has no file to load from throws.
            Assert.Throws<Exception>(() => registry.GetModule("UNREGISTERED"));

            // Missing attributes are expected to read as "" for strings and -1 for ints, with no
            // exception.
            Assert.Equal("", registry.GetAttributeAsString("NO_SUCH_KEY"));
            Assert.Equal(-1, registry.GetAttributeAsInt("NO_SUCH_KEY"));
        }

        [Fact]
        public void CoreXMLReturnsChildrenOfNamedNode()
        {
            CoreXML xml = new CoreXML("<root><conn><server>db1</server><port>1433</port></conn></root>");
            Hashtable values = xml.GetValues("conn");
            // Only the direct children of the first conn element come back, keyed by element name
            // with their text; a missing node gives an empty table.
            Assert.Equal(2, values.Count);
            Assert.Equal("db1", values["server"]);
            Assert.Equal("1433", values["port"]);
            Assert.Empty(xml.GetValues("missing"));
        }

        [Fact]
        public void GetIPsListsHostAddresses()
        {
            string ips = new Network().GetIPs();
            // The list is expected to end with a semicolon, so trimming it first keeps Split from
            // giving an empty last item.
            Assert.EndsWith(";", ips);
            foreach (string ip in ips.TrimEnd(';').Split(';'))
                Assert.True(IPAddress.TryParse(ip, out IPAddress parsed), ip);
            Assert.Equal(ips, new Applications().GetIPs());
        }
    }
}
