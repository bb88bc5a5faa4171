/*
 * Creates the hidden resident form and runs a message loop with no main form, so only
 * Application.Exit from the tray menu ends the program.
 */
using System;
using System.Windows.Forms;

namespace StarterDesktopSlideShow
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            DummyForm oDummyForm = new DummyForm();
            Application.Run();
            GC.KeepAlive(oDummyForm);
        }
    }
}
