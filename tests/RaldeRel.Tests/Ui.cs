/*
 * Holds the state that the window tests share: one data file that seeds the service and that Data
 * re-reads on each access, the ServiceUrl setting, and an unlocked started flag. The assembly
 * attribute below runs tests one at a time, which these statics and Application.OpenForms need.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RaldeRel.Tests
{
    /// <summary>
    /// Drives the windows as a user would: starts the web service stand-in of stubs/RaldeRelService
    /// once and points ServiceUrl at it, reaches the windows' controls, and answers the message boxes that they open.
    /// </summary>
    public static class Ui
    {
        public static readonly string DataFile = Path.GetFullPath("service-test.json");
        /// <summary>
        /// Tests that point ServiceUrl elsewhere restore this value when they finish.
        /// </summary>
        public const string ServiceUrl = "http://localhost:5081/";
        static bool started;

        /// <summary>
        /// The data file is written before the service starts so that the service loads the seed,
        /// and ServiceUrl is set only once the service is running. The seed order of Forms fixes
        /// the combo indexes that tests select.
        /// </summary>
        public static void StartService()
        {
            if (started) return;
            File.WriteAllText(DataFile, new JObject(
                new JProperty("Forms", JArray.Parse("[{Name:'Invoice',Value:'1'},{Name:'Order',Value:'2'},{Name:'Receipt',Value:'3'},{Name:'Note',Value:'4'}]")),
                new JProperty("Fields", JArray.Parse("[{Name:'Customer',Value:'{Customer}'},{Name:'Number',Value:'{Number}'}]")),
                new JProperty("FormFileNames", JArray.Parse("[{ID:1,FormID:'1',FileName:'INV_'},{ID:2,FormID:'4',FileName:'NOTE_'}]"))).ToString());
            RaldeRelService.Program.Start(ServiceUrl, DataFile);
            Properties.Settings.Default["ServiceUrl"] = ServiceUrl;
            started = true;
        }

        public static JObject Data
        {
            // Each read parses the file anew, so changes made to the returned object are not
            // written back.
            get { return JObject.Parse(File.ReadAllText(DataFile)); }
        }

        public static T Get<T>(Form form, string name)
        {
            // A wrong name makes GetField return null and the call throw; a wrong T fails at the
            // cast.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Runs the action and answers every message box that it opens; returns their texts.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread, including inside the modal loop of a
            // message box that the action opens, so boxes get answered while the action is still
            // running.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The list is copied because closing a box changes OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Only forms with a msgbox_text field count as message boxes; the DialogResult
                    // check keeps a box that is already closing from being recorded twice.
                    if (text != null && box.Visible && box.DialogResult == DialogResult.None)
                    {
                        texts.Add((string)text.GetValue(box));
                        // Setting DialogResult on a modal form closes it and returns this answer
                        // to the code that showed it.
                        box.DialogResult = answer;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposed even if the action throws, so the timer stops answering boxes once the
                // action is over.
                timer.Dispose();
            }
            return texts;
        }
    }
}
