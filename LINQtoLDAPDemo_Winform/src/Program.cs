using System;
using System.Windows.Forms;
using LINQtoLDAPDemo_Winform.Views;

namespace LINQtoLDAPDemo_Winform
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmGroupMembers());
        }
    }
}
