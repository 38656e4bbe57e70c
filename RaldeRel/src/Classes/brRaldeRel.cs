using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using CoreLibrary.Core.Security;
using Newtonsoft.Json.Linq;

namespace RaldeRel.Classes
{
    public class brRaldeRel
    {
        /// <summary>
        /// GET {ServiceUrl}{controller}/{action}?{queryString}; returns the JObject or JArray of the
        /// reply. A failed request throws.
        /// </summary>
        public object GetResponse(string controller, string action, string queryString)
        {
            object response = null;
            try
            {
                string url = Properties.Settings.Default.ServiceUrl + controller + "/" + action + "?" + queryString;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (WebResponse webResponse = request.GetResponse())
                using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                {
                    response = JToken.Parse(reader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return response;
        }

        public object SPDataServer(string reqSvc, string controller, string action)
        {
            return GetResponse(controller, action, reqSvc);
        }

        public List<beFileName> CreateFileNameDatasource(JArray data)
        {
            return data.ToObject<List<beFileName>>();
        }

        /// <summary>
        /// The stored pattern of the form, or null when it has none.
        /// </summary>
        public beFileName SearchElement(List<beFileName> list, string formID)
        {
            return list.Find(f => f.FormID == formID);
        }

        /// <summary>
        /// This machine's disk serial number through WMI; empty when WMI can't give it.
        /// </summary>
        public string GetHardDiskSerialNo()
        {
            string serial = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_PhysicalMedia");
                foreach (ManagementObject disk in searcher.Get())
                {
                    if (disk["SerialNumber"] != null)
                    {
                        serial = disk["SerialNumber"].ToString().Trim();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                serial = "";
            }
            return serial;
        }

        /// <summary>
        /// A licence number is this machine's disk serial encrypted with the library's licence key;
        /// valid only when it decrypts to that serial and the serial is known.
        /// </summary>
        public bool validateToken(string licenseNumber)
        {
            bool valid = false;
            try
            {
                string serial = GetHardDiskSerialNo();
                Encryption en = new Encryption();
                valid = serial != "" && en.Decrypt(licenseNumber, "LICENSE_KEY".PadLeft(16, '0'), "INIT_VECTOR_16CH", 256) == serial;
            }
            catch (Exception)
            {
                valid = false;
            }
            return valid;
        }
    }
}
