/*
 * Opens the file-name setting dialog from the main window's one menu item, after loading the FORMS
 * and FIELDS lists from the service's Desktop/GetData with the access token of the sign-in reply.
 * The constructor picks the language that these calls and the dialog's parameters carry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RaldeRel.Classes;

namespace RaldeRel
{
    public partial class MainPage : Form
    {
        #region Global variables
        /// <summary>
        /// The licence service's reply; it carries "AccessToken" for the service calls.
        /// </summary>
        private JObject User = new JObject();
        private string lan = "en";
        #endregion

        #region Create and Load
        public MainPage(JObject User)
        {
            this.User = User;

            // Has to come before the switch, whose Spanish case sets the text of a menu item
            // created here.
            InitializeComponent();

            System.Globalization.CultureInfo currentCI = System.Globalization.CultureInfo.CurrentCulture;
            // Only Spanish changes anything; every other culture keeps lan "en" and the designer's
            // English menu text.
            switch (currentCI.TwoLetterISOLanguageName.ToLower())
            {
                case "es":
                    lan = "es";
                    menuSettingFileName.Text = Properties.Settings.Default.lblMenuSettingFileName_es;
                    break;
            }
        }
        #endregion

        #region Menu
        private void menuSettingFileName_Click(object sender, EventArgs e)
        {
            // A service failure, or a reply that is not a JSON array so that the cast in getList
            // throws, shows its message and opens no dialog.
            try
            {
                brRaldeRel bc = new brRaldeRel();
                List<BasicEntity> forms = getList(bc, "FORMS");
                List<BasicEntity> fields = getList(bc, "FIELDS");

                JObject parameters = new JObject();
                parameters["key"] = "FORMFILENAME";
                parameters["f1"] = "";
                parameters["f2"] = "";
                parameters["f3"] = "";
                parameters["lan"] = lan;

                SettingFormFileName settingFormFileName = new SettingFormFileName(User, forms, fields, parameters);
                settingFormFileName.ShowDialog(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private List<BasicEntity> getList(brRaldeRel bc, string key)
        {
            // For key FORMS and lan "es" this gives tkn=<escaped
            // token>&f1=&f2=&f3=&id=-1&lan=es&key=FORMS; User must hold AccessToken, else this
            // line throws and the click handler shows the error.
            string queryString = "tkn=" + Uri.EscapeDataString(User["AccessToken"].ToString()) +
                                "&f1=&f2=&f3=&id=-1&lan=" + lan +
                                "&key=" + key;
            return ((JArray)bc.GetResponse("Desktop", "GetData", queryString)).ToObject<List<BasicEntity>>();
        }
        #endregion
    }
}
