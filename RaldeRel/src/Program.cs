using System;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace RaldeRel
{
    static class Program
    {
        /// <summary>
        /// The program runs as long as the context's main form is open; LicenseNumber hands it on
        /// to MainPage after a valid licence.
        /// </summary>
        private static ApplicationContext context;

        /// <summary>
        /// Arguments: login and password of the service user.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            JObject User = new JObject();
            User["login"] = args.Length > 0 ? args[0] : "";
            User["password"] = args.Length > 1 ? args[1] : "";

            context = new ApplicationContext(new LicenseNumber(User));
            ShowMainForm();
            Application.Run(context);
        }

        public static void SetMainForm(Form form)
        {
            context.MainForm = form;
        }

        public static void ShowMainForm()
        {
            context.MainForm.Show();
        }
    }
}
