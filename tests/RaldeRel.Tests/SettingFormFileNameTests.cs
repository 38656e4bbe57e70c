/*
 * Tests the SettingFormFileName window, which edits the file-name pattern stored for each form in
 * the service data, and the way MainPage's menu opens it. Open signs in and passes the seeded
 * Forms and Fields lists as MainPage does. The window loads and writes patterns through the
 * service, so saves and deletes show up in Ui.Data under FormFileNames. Combo indexes follow the
 * seed order: 0 Invoice (FormID 1, INV_), 1 Order (no pattern), 2 Receipt (FormID 3, no pattern),
 * 3 Note (FormID 4, NOTE_).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RaldeRel.Classes;
using Xunit;

namespace RaldeRel.Tests
{
    public class SettingFormFileNameTests
    {
        public SettingFormFileNameTests()
        {
            Ui.StartService();
        }

        /// <summary>
        /// The licence service's reply for a signed-in user, as MainPage receives it.
        /// </summary>
        static JObject SignedIn()
        {
            // Only AccessToken is copied from the sign-in reply into the object that the windows
            // receive.
            JObject reply = (JObject)new brRaldeRel().GetResponse("Users", "Authentication", "login=ana&password=secret&appId=1&lan=en");
            return new JObject(new JProperty("AccessToken", reply["AccessToken"]));
        }

        /// <summary>
        /// Builds the window as MainPage does, with the stand-in's forms and fields.
        /// </summary>
        static SettingFormFileName Open()
        {
            JObject data = Ui.Data;
            JObject parameters = JObject.Parse("{key:'FORMFILENAME',f1:'',f2:'',f3:'',lan:'en'}");
            SettingFormFileName window = new SettingFormFileName(SignedIn(), data["Forms"].ToObject<List<BasicEntity>>(),
                data["Fields"].ToObject<List<BasicEntity>>(), parameters);
            window.Show();
            return window;
        }

        static IEnumerable<JToken> Stored(string formID)
        {
            // Ui.Data re-reads the file, so each call sees the service's latest writes for that
            // form.
            return Ui.Data["FormFileNames"].Where(f => (string)f["FormID"] == formID).ToList();
        }

        [Fact]
        public void ShowsPatternOfChosenFormAndAppendsFields()
        {
            SettingFormFileName window = Open();
            TextBox fileName = Ui.Get<TextBox>(window, "tbxfileName");
            // The first form, Invoice, is selected on opening, so its seeded pattern appears.
            Assert.Equal("INV_", fileName.Text);

            Ui.Get<ComboBox>(window, "ddlFormsSetting").SelectedIndex = 1;
            // Order has no stored pattern, so the text is cleared.
            Assert.Equal("", fileName.Text);

            Ui.Get<ComboBox>(window, "ddlFields").SelectedIndex = 1;
            // The chosen field's value is appended to the current text: "" plus {Number} gives
            // {Number}.
            Ui.Get<Button>(window, "btnAddField").PerformClick();
            Assert.Equal("{Number}", fileName.Text);
            Ui.Get<Button>(window, "btnCancel").PerformClick();
            Assert.True(window.IsDisposed);
        }

        [Fact]
        public void SaveStoresThenReplacesAndRefusesEmptyName()
        {
            SettingFormFileName window = Open();
            Ui.Get<ComboBox>(window, "ddlFormsSetting").SelectedIndex = 2;
            TextBox fileName = Ui.Get<TextBox>(window, "tbxfileName");
            Button save = Ui.Get<Button>(window, "bntSave");

            // With an empty name, only the error shows and no confirmation is asked, so nothing is
            // stored for FormID 3.
            Assert.Equal(new[] { "Error. Please Create File Name." }, Ui.Answering(DialogResult.Yes, save.PerformClick));
            Assert.Empty(Stored("3"));

            fileName.Text = "REC_{Number}";
            // A save asks for confirmation and then reports success; the later saves replace the
            // single row instead of adding rows.
            Assert.Equal(new[] { "do you wish save this File Name on Form?", "File name is update sucessfull." },
                Ui.Answering(DialogResult.Yes, save.PerformClick));
            Assert.Equal("REC_{Number}", (string)Stored("3").Single()["FileName"]);

            fileName.Text = "REC_{Customer}";
            Ui.Answering(DialogResult.Yes, save.PerformClick);
            Assert.Equal("REC_{Customer}", (string)Stored("3").Single()["FileName"]);

            // A pattern holding &, =, + and % is expected to come back exactly as typed.
            fileName.Text = "REC_{Customer}&f3=True+50%";
            Ui.Answering(DialogResult.Yes, save.PerformClick);
            Assert.Equal("REC_{Customer}&f3=True+50%", (string)Stored("3").Single()["FileName"]);
            window.Close();
        }

        [Fact]
        public void DeleteRemovesStoredPattern()
        {
            SettingFormFileName window = Open();
            Ui.Get<ComboBox>(window, "ddlFormsSetting").SelectedIndex = 3;
            Assert.Equal("NOTE_", Ui.Get<TextBox>(window, "tbxfileName").Text);

            // Answering Yes confirms the delete; afterwards no row is left for FormID 4 and the
            // text is cleared.
            Ui.Answering(DialogResult.Yes, Ui.Get<Button>(window, "btnDelete").PerformClick);
            Assert.Empty(Stored("4"));
            Assert.Equal("", Ui.Get<TextBox>(window, "tbxfileName").Text);
            window.Close();
        }

        [Fact]
        public void OpeningThrowsConnectionMessageWhenServiceIsUnreachable()
        {
            // Signing in first, while the URL still points at the service, lets only the window's
            // own request hit the unreachable port.
            JObject user = SignedIn();
            Properties.Settings.Default["ServiceUrl"] = "http://localhost:1/";
            try
            {
                Exception e = Assert.ThrowsAny<Exception>(() => new SettingFormFileName(user, new List<BasicEntity>(), new List<BasicEntity>(),
                    JObject.Parse("{key:'FORMFILENAME',f1:'',f2:'',f3:'',lan:'en'}")));
                Assert.StartsWith("Error The service can not be accessed :", e.Message);
            }
            finally
            {
                // Restored so that later tests reach the service again.
                Properties.Settings.Default["ServiceUrl"] = Ui.ServiceUrl;
            }
        }

        [Fact]
        public void MainPageMenuOpensWindowWithServiceFormsAndFields()
        {
            MainPage page = new MainPage(SignedIn());
            page.Show();
            List<string> seen = new List<string>();
            // The handler runs while the menu click is still in progress. It waits for a
            // SettingFormFileName to appear, records its form names and field values, then closes
            // it, so the list is filled even if the window blocks until it is closed.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                SettingFormFileName window = Application.OpenForms.OfType<SettingFormFileName>().FirstOrDefault();
                if (window == null) return;
                seen.AddRange(Ui.Get<ComboBox>(window, "ddlFormsSetting").Items.Cast<BasicEntity>().Select(f => f.Name));
                seen.AddRange(Ui.Get<ComboBox>(window, "ddlFields").Items.Cast<BasicEntity>().Select(f => f.Value));
                window.Close();
            };
            timer.Start();
            // The timer is disposed after the click returns, so it does not act on windows from
            // later tests.
            Ui.Get<ToolStripMenuItem>(page, "menuSettingFileName").PerformClick();
            timer.Dispose();
            // Four form names are expected in seed order, then the two field values.
            Assert.Equal(new[] { "Invoice", "Order", "Receipt", "Note", "{Customer}", "{Number}" }, seen);
            page.Close();
        }
    }
}
