/*
 * Lets the user pick a form and edit the file-name template stored for it on a remote service; the
 * designer shows a fixed .PDF label beside the text box. The constructor switches texts to Spanish
 * when the current culture is Spanish, fetches all saved templates once into dataFileName, binds
 * both combo boxes and fills the text box for the selected form. Changing the form looks its
 * template up in dataFileName, Add appends a field value to the text, and Save and Delete send a
 * SAVE_FORMFILENAME request and replace dataFileName with the list the service returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using RaldeRel.Classes;

namespace RaldeRel
{
    public partial class SettingFormFileName : Form
    {
        /// <summary>
        /// Access token read from user["AccessToken"] in the constructor and sent as tkn in every
        /// request.
        /// </summary>
        public String tkn = null;
        public JObject user;
        /// <summary>
        /// Bound to ddlFields; the Value of the chosen item is what Add to File Name appends.
        /// </summary>
        public List<BasicEntity> fields;
        /// <summary>
        /// Becomes "es" only for a Spanish culture; the requests send parameters["lan"] instead of
        /// this field.
        /// </summary>
        public String lan = "en";

        public brRaldeRel br = new brRaldeRel();
        /// <summary>
        /// Cached templates from the service, searched by form key through SearchElement and
        /// replaced after each save or delete.
        /// </summary>
        public List<beFileName> dataFileName;
        /// <summary>
        /// Must hold key, f1, f2, f3 and lan, because each is read with the indexer and ToString.
        /// </summary>
        public JObject parameters;
        /// <summary>
        /// English defaults; the constructor overwrites most of them from settings when the culture
        /// is Spanish.
        /// </summary>
        string ErrorConnection = "Please check your internet connection";
        string ExceptionConection = "Error The service can not be accessed";
        string ErrorFileNameEmpty = "Error. Please Create File Name.";

        string titleDialogFileSave = "Confirm Save File Name on Form";
        string MessageFileSave = "do you wish save this File Name on Form?";
        string MessageFileDelete = "do you wish delete this File Name on Form?";
        string titleDialogFileDelete = "Confirm delete File Name on Form";

        string MessageFileSaveOk = "File name is update sucessfull.";
        string titleDialogFileSaveOk = "Status";

        string MessageFileDeleteOk = "File name is delete sucessfull.";
        string titleDialogFileDeleteOk = "Status";

        public SettingFormFileName(JObject user, List<BasicEntity> datasourceForms, List<BasicEntity> fields, JObject parameters)
        {
            InitializeComponent();


            System.Globalization.CultureInfo c = System.Globalization.CultureInfo.CurrentCulture;
            // Only "es" has a case, so any other language keeps the English texts.
            switch (c.TwoLetterISOLanguageName.ToLower())
            {
                case "es":
                    lan = "es";
                    ExceptionConection = Properties.Settings.Default.ExceptionConection_es;
                    ErrorFileNameEmpty = Properties.Settings.Default.ErrorFileNameEmpty_es;

                    titleDialogFileSave = Properties.Settings.Default.titleDialogFileSave_es;
                    MessageFileSave = Properties.Settings.Default.MessageFileSave_es;
                    MessageFileDelete = Properties.Settings.Default.MessageFileDelete_es;
                    titleDialogFileDelete = Properties.Settings.Default.titleDialogFileDelete_es;
                    MessageFileSaveOk = Properties.Settings.Default.MessageFileSaveOk_es;
                    titleDialogFileSaveOk = Properties.Settings.Default.titleDialogFileSaveOk_es;
                    MessageFileDeleteOk = Properties.Settings.Default.MessageFileDeleteOk_es;
                    titleDialogFileDeleteOk = Properties.Settings.Default.titleDialogFileDeleteOk_es;

                    btnAddField.Text = Properties.Settings.Default.lblbtnAddField_es;
                    btnCancel.Text = Properties.Settings.Default.lblbtnCancel_es;
                    bntSave.Text = Properties.Settings.Default.lblbntSave_es;
                    btnDelete.Text = Properties.Settings.Default.lblbtnDelete_es;
                    lblddlForms.Text = Properties.Settings.Default.lblForm_es;
                    lblFields.Text = Properties.Settings.Default.lblFields_es;
                    lblFileName.Text = Properties.Settings.Default.FileName_es;
                    this.Text = Properties.Settings.Default.lblMenuSettingFileName_es;

                    break;
            }
            this.fields = fields;

            this.user = user;

            tkn = user["AccessToken"].ToString();

            this.parameters = parameters;

            // Query for the initial load, built from the caller's parameters with their values
            // inserted as given.
            String reqSvc = "tkn=" + tkn + 
                            "&key=" + parameters["key"].ToString() + 
                            "&f1=" + parameters["f1"].ToString() +
                            "&f2=" + parameters["f2"].ToString() +
                            "&f3=" + parameters["f3"].ToString() +
                            "&lan=" + parameters["lan"].ToString() +
                            "&LicenseNumber=" + Properties.Settings.Default.LicenseNumber;

            object svcResponse = null;
            try
            {
                // A failed request or a response that is not a JArray is rethrown with the
                // localized prefix, so the form is never built.
                svcResponse = br.GetResponse("Desktop", "GetModuleInfo", reqSvc);
                dataFileName = br.CreateFileNameDatasource((JArray)svcResponse);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ExceptionConection + " :" + ex.Message);
            }


            // Bound after dataFileName is loaded, so a selection-change event raised by binding
            // can already search it.
            ddlFormsSetting.DataSource = datasourceForms;
            ddlFormsSetting.DisplayMember = "Name";
            ddlFormsSetting.ValueMember = "Value";
            // DropDownList blocks typing, so SelectedItem is an item of the list or null when the
            // list is empty.
            ddlFormsSetting.DropDownStyle = ComboBoxStyle.DropDownList;

            ddlFields.DataSource = fields;
            ddlFields.DisplayMember = "Name";
            ddlFields.ValueMember = "Value";
            ddlFields.DropDownStyle = ComboBoxStyle.DropDownList;

            // Shows the stored template for the form selected after binding; it needs at least one
            // form, as SelectedItem is cast and used.
            selectFirstElement();

        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            object Selected = comboBox.SelectedItem;
        }

        private void bntSave_Click(object sender, EventArgs e)
        {
            // f1 is sent as "key|id"; id stays -1 when no template is stored, so key 7 gives
            // "7|-1", and a stored entry with ID 12 gives "7|12".
            Object key = ((BasicEntity)ddlFormsSetting.SelectedItem).Value;
            String fileName = tbxfileName.Text;
            Boolean delete = false;
            int id = -1;

            // An empty text box only shows ErrorFileNameEmpty and sends nothing; text made of
            // spaces passes this check.
            if (fileName != "")
            {
                // Only Yes goes on; No and Cancel both leave everything unchanged.
                DialogResult dialogResult = MessageBox.Show(MessageFileSave, titleDialogFileSave, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                if (dialogResult == DialogResult.Yes)
                {
                    Object resultId = br.SearchElement(dataFileName, key.ToString());
                    if (resultId != null)
                    {
                        id = ((beFileName)resultId).ID;
                    }

                    // f2 is escaped so characters such as & or spaces cannot split the query, e.g.
                    // "A&B" becomes "A%26B"; f3 is "False" from bool.ToString.
                    String reqSvc = "tkn=" + tkn +
                    "&key=SAVE_FORMFILENAME" + 
                    "&f1=" + key.ToString()+ "|" + id.ToString() +
                    "&f2=" + Uri.EscapeDataString(fileName) +
                    "&f3=" + delete.ToString() +
                    "&lan=" + parameters["lan"].ToString() + 
                    "&LicenseNumber=" + Properties.Settings.Default.LicenseNumber;

                    // SPDataServer takes the query first, unlike GetResponse; errors here are not
                    // caught and reach the UI event.
                    object svcResponse = br.SPDataServer(reqSvc, "Desktop", "GetModuleInfo");
                    dataFileName = br.CreateFileNameDatasource((JArray)svcResponse);
                    MessageBox.Show(MessageFileSaveOk, titleDialogFileSaveOk, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
            else
                MessageBox.Show(ErrorFileNameEmpty);
        }

        /// <summary>
        /// Loads the template of the current form into the text box, or clears it when none is
        /// stored, so unsaved edits are lost on switching forms.
        /// </summary>
        private void selectFirstElement()
        {
            Object key = ((BasicEntity)ddlFormsSetting.SelectedItem).Value;
            Object resultSearch = br.SearchElement(dataFileName, key.ToString());
            if (resultSearch != null)
            {
                tbxfileName.Text= ((beFileName)resultSearch).FileName;
            }
            else
                tbxfileName.Text = "";
        }

        private void SettingFormFileName_Load(object sender, EventArgs e)
        {

        }

        private void ddlFormsSetting_SelectedValueChanged(object sender, EventArgs e)
        {
            selectFirstElement();
        }

        private void btnAddField_Click(object sender, EventArgs e)
        {
            BasicEntity valueSelect = (BasicEntity)ddlFields.SelectedItem;
            // Appends the Value's text with no separator, so text "A" and value "B" give "AB".
            tbxfileName.Text = tbxfileName.Text + valueSelect.Value;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Delete asks for confirmation first and, unlike Save, does not check the text box.
            DialogResult dialogResult = MessageBox.Show(MessageFileDelete, titleDialogFileDelete, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
            if (dialogResult == DialogResult.Yes)
            {
                Object key = ((BasicEntity)ddlFormsSetting.SelectedItem).Value;
                Object resultId = br.SearchElement(dataFileName, key.ToString());
                int id = -1;
                Boolean delete = true;
                if (resultId != null)
                {
                    id = ((beFileName)resultId).ID;
                }

                // Same request shape as Save, but f2 is empty and f3 is "True"; id is -1 when no
                // stored entry is found.
                String reqSvc = "tkn=" + tkn +
                "&key=SAVE_FORMFILENAME" +
                "&f1=" + key.ToString() + "|" + id.ToString() +
                "&f2=" +
                "&f3=" + delete.ToString() +
                "&lan=" + parameters["lan"].ToString() +
                "&LicenseNumber=" + Properties.Settings.Default.LicenseNumber;

                object svcResponse = br.SPDataServer(reqSvc, "Desktop", "GetModuleInfo");
                dataFileName = br.CreateFileNameDatasource((JArray)svcResponse);
                // Cleared because the form no longer has a stored template.
                tbxfileName.Text = "";
                MessageBox.Show(MessageFileDeleteOk, titleDialogFileDeleteOk, MessageBoxButtons.OK, MessageBoxIcon.None);
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving; any text not sent by Save is discarded.
            Close();
        }

        private void lblFields_Click(object sender, EventArgs e)
        {

        }
    }
}
