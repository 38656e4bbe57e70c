/*
 * Drives the LicenseNumber window and brRaldeRel against the web service stub, whose licence check
 * rejects every number with the Refusal text. Each test shows the window, reaches its controls by
 * field name through Ui, and collects the message box texts that Ui.Answering closes. The tests
 * share the application settings, the thread culture and the service data file, so each test
 * restores whatever it changes and closes the window it opened.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RaldeRel.Classes;
using Xunit;

namespace RaldeRel.Tests
{
    public class LicenseNumberTests
    {
        /// <summary>
        /// Every validation attempt of a non-empty number is expected to show exactly this message.
        /// </summary>
        const string Refusal = "The licence server stand-in refuses every licence number.";

        public LicenseNumberTests()
        {
            // Runs before every test, but the service is seeded and started only once per run.
            Ui.StartService();
        }

        static LicenseNumber Open()
        {
            // The window gets a JSON object holding a login and password.
            LicenseNumber window = new LicenseNumber(new JObject(new JProperty("login", "ana"), new JProperty("password", "secret")));
            window.Show();
            return window;
        }

        [Fact]
        public void OpeningShowsSerialAndChecksStoredLicence()
        {
            // Opening the window checks a stored licence at once, so Open runs inside Answering to
            // close the refusal box it shows.
            Properties.Settings.Default.LicenseNumber = "STORED-NUMBER";
            try
            {
                LicenseNumber window = null;
                Assert.Equal(new[] { Refusal }, Ui.Answering(DialogResult.OK, () => window = Open()));
                Assert.Equal(new brRaldeRel().GetHardDiskSerialNo(), Ui.Get<TextBox>(window, "tbxSerialDiskNumber").Text);
                Assert.Equal("STORED-NUMBER", Ui.Get<TextBox>(window, "tbxLicenseNumber").Text);
                Assert.True(Ui.Get<PictureBox>(window, "picnovalid").Visible);
                window.Close();
            }
            finally
            {
                // Reset to empty so that later tests, including the check in the next test, start
                // with no stored licence.
                Properties.Settings.Default.LicenseNumber = "";
            }
        }

        [Fact]
        public void ValidateRejectsEmptyFieldAndRefusedLicence()
        {
            LicenseNumber window = Open();
            Button validate = Ui.Get<Button>(window, "btnLicenseNumberSave");
            // An empty field gives this prompt before any call to the service, and the window
            // keeps showing the invalid picture.
            Assert.Equal(new[] { "Please Enter License Number" }, Ui.Answering(DialogResult.OK, validate.PerformClick));
            Assert.True(Ui.Get<PictureBox>(window, "picnovalid").Visible);

            Ui.Get<TextBox>(window, "tbxLicenseNumber").Text = "SOME-NUMBER";
            Assert.Equal(new[] { Refusal }, Ui.Answering(DialogResult.OK, validate.PerformClick));
            Assert.True(Ui.Get<PictureBox>(window, "picnovalid").Visible);
            Assert.False(Ui.Get<PictureBox>(window, "picvalid").Visible);
            // After a refusal, no MainPage opens and no licence number is saved.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is MainPage);
            Assert.Equal("", Properties.Settings.Default.LicenseNumber);
            window.Close();
        }

        [Fact]
        public void RequestLicenseShowsPendingRequest()
        {
            LicenseNumber window = Open();
            Button request = Ui.Get<Button>(window, "btnRequestLicense");
            // The request is still made with an empty field: the status shows the stored request
            // number, a newline and Pending. Ui seeds no LicenseRequests, so Single relies on this
            // being the only request of the run.
            Assert.Equal(new[] { "Please Enter License Number" }, Ui.Answering(DialogResult.OK, request.PerformClick));
            string status = Ui.Get<TextBox>(window, "tbxStatus").Text;
            JObject stored = (JObject)Ui.Data["LicenseRequests"].Single();
            Assert.Equal(stored["RequestNumber"] + Environment.NewLine + "Pending", status);
            window.Close();
        }

        [Fact]
        public void SpanishSystemLanguageGivesSpanishTexts()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The window takes its texts from the current culture, so es-ES gives Spanish texts;
            // the previous culture is restored in finally because the thread is shared.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
            try
            {
                LicenseNumber window = Open();
                Assert.Equal("Validar", Ui.Get<Button>(window, "btnLicenseNumberSave").Text);
                Assert.Equal("Solicitar licencia", Ui.Get<Button>(window, "btnRequestLicense").Text);
                Assert.Equal(new[] { "Por favor ingrese el número de licencia" },
                    Ui.Answering(DialogResult.OK, Ui.Get<Button>(window, "btnLicenseNumberSave").PerformClick));
                window.Close();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ServiceFailuresAndForeignLicencesAreRejected()
        {
            brRaldeRel br = new brRaldeRel();
            // Malformed and empty tokens both give false rather than an exception.
            Assert.False(br.validateToken("not-a-licence"));
            Assert.False(br.validateToken(""));

            // Port 1 makes GetResponse fail, and the setting is put back to Ui.ServiceUrl for the
            // tests that follow.
            Properties.Settings.Default["ServiceUrl"] = "http://localhost:1/";
            try
            {
                Assert.ThrowsAny<Exception>(() => br.GetResponse("Users", "Authentication", "login=a&password=b"));
            }
            finally
            {
                Properties.Settings.Default["ServiceUrl"] = Ui.ServiceUrl;
            }
        }
    }
}
