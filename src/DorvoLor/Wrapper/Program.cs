/*
 * Starts a WinForms message loop with visual styles and no main form, and provides a handler that
 * shows each changed setting's name in a message box.
 */
using System;
using System.Windows.Forms;
using DorvoLor.Wrapper;

namespace DorvoLor.Wrapper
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
            Application.Run();
        }

        public static void PSSettingsChangedEvent(object sender, Host.PSSettingsChangedEventArgs e)
        {
            MessageBox.Show(e.SettingName);
        }
    }
}
