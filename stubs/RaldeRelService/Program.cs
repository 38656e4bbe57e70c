// Stand-in for the product's web service, which can't be had here: sign-in (Users/Authentication),
// the licence server (Users/AuthenticationLicenseNumber, which always refuses) and the data that
// RaldeRel's windows read and write (Desktop/GetData, Desktop/GetModuleInfo), as JSON over
// HttpListener. Forms, fields, file-name patterns and licence requests live in a JSON data file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace RaldeRelService
{
    public class Program
    {
        static readonly object sync = new object();
        static readonly HashSet<string> tokens = new HashSet<string>();
        static string dataFile;
        static JObject data;

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:5080/";
            Start(prefix, args.Length > 1 ? args[1] : "ralderel-data.json");
            Console.WriteLine("RaldeRel web service stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Reads the data file (none: empty lists) and answers requests on a background thread.
        /// </summary>
        public static void Start(string prefix, string file)
        {
            dataFile = file;
            data = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    JToken reply;
                    lock (sync)
                    {
                        reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString);
                    }
                    byte[] body = Encoding.UTF8.GetBytes(reply.ToString());
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        static JObject Error(string code, string message)
        {
            return new JObject(new JProperty("errorCode", code), new JProperty("errorMsg", message));
        }

        static JArray List(string name)
        {
            if (data[name] == null) data[name] = new JArray();
            return (JArray)data[name];
        }

        static void Save()
        {
            File.WriteAllText(dataFile, data.ToString());
        }

        static JToken Answer(string path, NameValueCollection q)
        {
            switch (path)
            {
                case "Users/Authentication":
                    if (string.IsNullOrEmpty(q["login"]) || string.IsNullOrEmpty(q["password"]))
                    {
                        JObject refused = Error("LOGIN_REQUIRED", "A login and a password are required.");
                        refused.AddFirst(new JProperty("AccessToken", ""));
                        return refused;
                    }
                    string token = Guid.NewGuid().ToString("N");
                    tokens.Add(token);
                    return new JObject(new JProperty("AccessToken", token), new JProperty("errorCode", ""), new JProperty("errorMsg", ""));

                case "Users/AuthenticationLicenseNumber":
                    return Error("LICENSE_REFUSED", "The licence server stand-in refuses every licence number.");

                case "Desktop/GetData":
                case "Desktop/GetModuleInfo":
                    if (q["tkn"] == null || !tokens.Contains(q["tkn"]))
                        return Error("INVALID_TOKEN", "The access token is not valid.");
                    return Data(path + ":" + q["key"], q);
            }
            return Error("NOT_FOUND", "Unknown service " + path + ".");
        }

        static JToken Data(string request, NameValueCollection q)
        {
            switch (request)
            {
                case "Desktop/GetData:REQUEST_LICENSE":
                    JArray requests = List("LicenseRequests");
                    JObject licenseRequest = requests.Cast<JObject>().FirstOrDefault(r => (string)r["Serial"] == q["f1"] && (string)r["Application"] == q["f2"]);
                    if (licenseRequest == null)
                    {
                        licenseRequest = new JObject(new JProperty("RequestNumber", "REQ-" + (requests.Count + 1).ToString("D5")),
                            new JProperty("Serial", q["f1"]), new JProperty("Application", q["f2"]), new JProperty("Status", "Pending"));
                        requests.Add(licenseRequest);
                        Save();
                    }
                    return new JArray(new JObject(new JProperty("RequestNumber", licenseRequest["RequestNumber"]),
                        new JProperty("Status", licenseRequest["Status"]), new JProperty("LicenseNumber", "")));

                case "Desktop/GetData:FORMS":
                    return List("Forms");

                case "Desktop/GetData:FIELDS":
                    return List("Fields");

                case "Desktop/GetModuleInfo:FORMFILENAME":
                    return List("FormFileNames");

                case "Desktop/GetModuleInfo:SAVE_FORMFILENAME":
                    JArray names = List("FormFileNames");
                    string[] formAndID = (q["f1"] ?? "").Split('|');
                    int id = formAndID.Length > 1 ? int.Parse(formAndID[1]) : -1;
                    JToken stored = names.FirstOrDefault(n => (int)n["ID"] == id);
                    if (q["f3"] == "True")
                    {
                        if (stored != null) stored.Remove();
                    }
                    else if (stored != null)
                        stored["FileName"] = q["f2"];
                    else
                        names.Add(new JObject(new JProperty("ID", names.Count == 0 ? 1 : names.Max(n => (int)n["ID"]) + 1),
                            new JProperty("FormID", formAndID[0]), new JProperty("FileName", q["f2"])));
                    Save();
                    return names;
            }
            return Error("UNKNOWN_KEY", "Unknown key for " + request + ".");
        }
    }
}
