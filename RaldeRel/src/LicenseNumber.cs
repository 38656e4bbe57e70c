/*
 * Lets a signed-in user validate or request a desktop license tied to this machine's disk serial.
 * The constructor stores the user JObject, whose "login" and "password" go into every request,
 * shows the serial from brRaldeRel, switches texts to Spanish when the culture is "es", and
 * validates any license number already saved in settings. getValidateLicense posts the credentials
 * and number to Users/AuthenticationLicenseNumber, toggles the valid and invalid icons, and
 * returns the response only when it has no errorCode. Validate stores a changed number, checks it
 * with validateToken and hands control to MainPage. Request license first obtains an access token,
 * then fetches the request status from Desktop/GetData and revalidates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Management; 

namespace RaldeRel
{
    public partial class LicenseNumber : Form
    {
        #region Global variables
        /// <summary>
        /// English defaults; the constructor replaces these with the Spanish settings when the
        /// culture language is "es".
        /// </summary>
        private string lblEnterLicenseNumber = "Please Enter License Number";
        private string ExceptionConection = "Error The service can not be accessed";
        private string validLicenceNumber = "Your license number does not match the stored value";
        private JObject User = new JObject();
        /// <summary>
        /// Sent as the "lan" parameter of every request, so the service can answer in the same
        /// language as the form.
        /// </summary>
        private string lan = "en";
        #endregion

        #region Create and Load
        public LicenseNumber(JObject User)
        {
            // Must be set before getValidateLicense runs below, because that method reads
            // User["login"] and User["password"].
            this.User = User;

            InitializeComponent();

            Classes.brRaldeRel ob = new Classes.brRaldeRel();
            tbxSerialDiskNumber.Text = ob.GetHardDiskSerialNo();

            System.Globalization.CultureInfo currentCI = System.Globalization.CultureInfo.CurrentCulture;
                       // Only "es" is handled: a culture such as "es-MX" gives "es" and switches
                       // texts, while any other language keeps the designer and English texts.
                       switch (currentCI.TwoLetterISOLanguageName.ToLower())
            {
                case "es":
                    lan = "es";
                    lblEnterLicenseNumber = Properties.Settings.Default.lblEnterLicenseNumber_es;
                    btnRequestLicense.Text = Properties.Settings.Default.lblRequestLicense_es;
                    lblSerialDisk.Text = Properties.Settings.Default.lblSerialDisk_es;
                    lblLicenseNumber.Text = Properties.Settings.Default.lblLicenseNumber_es;
                    lblStatus.Text = Properties.Settings.Default.lblLNStatus_es;
                    btnLicenseNumberSave.Text = Properties.Settings.Default.btnLicenseNumberSave_es;
                    btnLicenseNumberClose.Text = Properties.Settings.Default.btnLicenseNumberClose_es;
                    this.Text = Properties.Settings.Default.LicenseNumber_es;
                    validLicenceNumber = Properties.Settings.Default.validLicenceNumber_es;
                    ExceptionConection = Properties.Settings.Default.ExceptionConection_es;

                    break;
            }

            //load data
            if (Properties.Settings.Default.LicenseNumber != string.Empty)
            {
                // The result of this validation is discarded; it only sets the icons and may show
                // a message box while the form is being built.
                tbxLicenseNumber.Text = Properties.Settings.Default.LicenseNumber;
                getValidateLicense();
            }
        }

        #endregion

        #region Buttons
        private void btnLicenseNumberSave_Click(object sender, EventArgs e)
        {
            // Disabled for the whole call and re-enabled at the end after either success or a
            // caught error.
            btnLicenseNumberSave.Enabled = false;
            try
            {
                JObject data = getValidateLicense();
                if (data != null)
                {
                    // The number is saved before validateToken because that check reads the stored
                    // setting, not the text box.
                    if (Properties.Settings.Default.LicenseNumber != tbxLicenseNumber.Text.Trim())
                    {
                        Save_data();
                    }

                    Classes.brRaldeRel ob = new Classes.brRaldeRel();
                    if (ob.validateToken(Properties.Settings.Default.LicenseNumber))
                    {
                        Program.SetMainForm(new MainPage(data));
                        Program.ShowMainForm();
                        this.Close();
                    }
                    else
                        MessageBox.Show(validLicenceNumber);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            btnLicenseNumberSave.Enabled = true;
        }

        /// <summary>
        /// Returns the license JObject only on success; returns null for blank input, a null
        /// response or a response with an errorCode.
        /// </summary>
        private JObject getValidateLicense()
        {
            try
            {
                picnovalid.Visible = false;
                picvalid.Visible = false;

                // Blank or whitespace-only input sends no request; it shows the invalid icon and
                // the enter-number prompt.
                if (tbxLicenseNumber.Text.Trim() != "")
                {
                    object ValidateLicense;
                    Classes.brRaldeRel bc = new Classes.brRaldeRel();
                    // The login, password and license number are URL-escaped; appId and lan are
                    // appended as they are.
                    string queryString = "login=" + Uri.EscapeDataString(User["login"].ToString()) +
                                        "&password=" + Uri.EscapeDataString(User["password"].ToString()) +
                                        "&LicenseNumber=" + Uri.EscapeDataString(tbxLicenseNumber.Text.Trim()) +
                                        "&appId=" + Properties.Settings.Default.appID +
                                        "&lan=" + lan;
                    try
                    {
                        ValidateLicense = bc.GetResponse("Users", "AuthenticationLicenseNumber", queryString);
                    }
                    catch (Exception)
                    {
                        throw new Exception(this.ExceptionConection);
                    }
                    if (ValidateLicense != null)
                    {
                        try
                        {
                            JObject license = (JObject)ValidateLicense;
                            // A present, non-empty errorCode counts as rejection, and its errorMsg
                            // is shown to the user.
                            if (license["errorCode"] != null && license["errorCode"].ToString() != "")
                            {
                                MessageBox.Show(license["errorMsg"].ToString());
                                picnovalid.Visible = true;
                            }
                            else
                            {
                                picvalid.Visible = true;
                                return license;
                            }

                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                    }
                }
                else
                {
                    picnovalid.Visible = true;
                    MessageBox.Show(lblEnterLicenseNumber);
                }
            }
            catch (Exception)
            {
                // Every exception raised inside, including the rethrow above and failed casts,
                // leaves this method carrying the connection error text instead of its own
                // message.
                throw new Exception(this.ExceptionConection);
            }
            return null;
        }

        private void Save_data()
        {
            // Stored trimmed so the comparison in the Validate handler matches the next time
            // round.
            Properties.Settings.Default.LicenseNumber = tbxLicenseNumber.Text.Trim();
            Properties.Settings.Default.Save();
        }

        private void btnRequestLicense_Click(object sender, EventArgs e)
        {
            try
            {
                btnRequestLicense.Enabled = false;
                // This request sends a fixed appId of 1, while the other requests use the appID
                // setting.
                string queryString = "login=" + Uri.EscapeDataString(User["login"].ToString()) +
                                      "&password=" + Uri.EscapeDataString(User["password"].ToString()) +
                                      "&appId=1&lan=" + lan;
                Classes.brRaldeRel bc = new Classes.brRaldeRel();

                object ob;
                try
                {
                    ob = bc.GetResponse("Users", "Authentication", queryString);
                }
                catch (Exception)
                {
                    throw new Exception(this.ExceptionConection);
                }
                if (ob != null)
                {
                    JObject Authentication = (JObject)ob;
                    if (Authentication["errorCode"] != null && Authentication["errorCode"].ToString() != "")
                    {
                        MessageBox.Show(Authentication["errorMsg"].ToString());
                    }
                    // Reached even after an error message was shown, so the response must still
                    // carry an AccessToken field.
                    if (Authentication["AccessToken"].ToString() != "")
                    {
                        // f1 carries the disk serial, f2 the app id, f3 is empty, and key
                        // REQUEST_LICENSE selects the license request data.
                        queryString = "tkn=" + Uri.EscapeDataString(Authentication["AccessToken"].ToString()) +
                                    "&f1=" + Uri.EscapeDataString(tbxSerialDiskNumber.Text) +
                                    "&f2=" + Properties.Settings.Default.appID +
                                    "&f3=" +
                                    "&id=-1&lan=" + lan +
                                    "&key=REQUEST_LICENSE";
                        JArray licenseRequest = (JArray)bc.GetResponse("Desktop", "GetData", queryString);

                        if (licenseRequest != null)
                        {
                            // Only the first returned row is used; an empty array leaves the
                            // status and license number unchanged.
                            if (licenseRequest.Count > 0)
                            {
                                JObject licenseActual = (JObject)licenseRequest[0];
                                tbxStatus.Text = licenseActual["RequestNumber"].ToString() + "" + Environment.NewLine
                                               + licenseActual["Status"].ToString();
                                // A non-empty LicenseNumber fills the text box; validation runs
                                // either way, so a still-empty box brings up the enter-number
                                // prompt.
                                if (licenseActual["LicenseNumber"].ToString() != "")
                                {
                                    tbxLicenseNumber.Text = licenseActual["LicenseNumber"].ToString();
                                }
                                getValidateLicense();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Re-enabled after every outcome, because all exceptions are caught above and shown as
            // a message.
            btnRequestLicense.Enabled = true;
        }

        private void btnLicenseNumberClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
                
    }
}
