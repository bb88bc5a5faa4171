/*
 * Base for the UI tests: the constructor points cfg at a separate registry key, clears it and the
 * product's Run entry, sets an English UI culture and makes a unique temporary folder, and Dispose
 * closes every open form, disposes each DummyForm made by Start and deletes the folder. Parallel
 * runs are off for the assembly because cfg.cRegistryPath, PATH and the registry are shared by the
 * whole process. The helpers reach private fields and protected methods by reflection, pump the
 * message loop until a condition holds, answer message boxes and put fake commands first on PATH.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using StarterDesktopSlideShow;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterDesktopSlideShow.Tests
{
    //each test starts from empty settings and a folder of its own
    public abstract class Host : IDisposable
    {
        /// <summary>
        /// Static initializers run before any Host constructor repoints cfg, so this still sees the
        /// product path, e.g. "Software\App" gives "App".
        /// </summary>
        protected static readonly string cProduct = cfg.cRegistryPath.Substring("Software\\".Length);
        /// <summary>
        /// The ".Tests" key keeps the program's real settings untouched.
        /// </summary>
        protected static readonly string cBaseRegistryPath = "Software\\" + cProduct + ".Tests";
        /// <summary>
        /// DummyForms made by Start, disposed at the end so their tray icons, timers and hotkeys go
        /// away.
        /// </summary>
        private readonly System.Collections.ArrayList arlStarted = new System.Collections.ArrayList();
        protected readonly string cDir = Path.Combine(Path.GetTempPath(), "sds-" + Guid.NewGuid().ToString("N"));

        protected Host()
        {
            Directory.CreateDirectory(cDir);
            cfg.cRegistryPath = cBaseRegistryPath;
            // false makes a missing key no error.
            Registry.CurrentUser.DeleteSubKeyTree(cBaseRegistryPath, false);
            RunKey().DeleteValue(cProduct, false);
            // English UI culture so the resource texts match the English strings asserted.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
        }

        public void Dispose()
        {
            // OpenForms is copied first because disposing a form removes it from that collection
            // during the loop.
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms)) f.Dispose();
            foreach (DummyForm d in arlStarted) d.Dispose();
            Directory.Delete(cDir, true);
        }

        protected static RegistryKey RunKey()
        {
            return Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
        }

        //image files, saved in the list when lSaved
        protected string[] Images(bool lSaved, params string[] aNames)
        {
            string[] aPaths = new string[aNames.Length];
            for (int i = 0; i < aNames.Length; i++)
            {
                aPaths[i] = Path.Combine(cDir, aNames[i]);
                // A real 32x24 PNG, so loading it as an image succeeds.
                using (Bitmap b = new Bitmap(32, 24)) b.Save(aPaths[i], ImageFormat.Png);
                // The value name is the file name and the value its path; ChangeWallpaper and
                // Saved read only the values.
                if (lSaved) Registry.CurrentUser.CreateSubKey(cBaseRegistryPath + "\\Wallpapers").SetValue(aNames[i], aPaths[i]);
            }
            return aPaths;
        }

        //the resident program as Program.Main starts it
        protected DummyForm Start()
        {
            // Unlike Program.Main no message loop runs here; Pump supplies one when needed.
            DummyForm d = new DummyForm();
            arlStarted.Add(d);
            return d;
        }

        //the saved images, in the order the registry keeps them
        protected static string[] Saved()
        {
            // The same subkey swap as ChangeWallpaper, reset to cBaseRegistryPath afterwards.
            cfg.cRegistryPath += "\\Wallpapers";
            string[] aFiles = cfg.GetAllValues();
            cfg.cRegistryPath = cBaseRegistryPath;
            return aFiles;
        }

        protected static string Setting(string cName)
        {
            return cfg.GetSettings(cName, "");
        }

        protected static T Field<T>(object o, string cName)
        {
            FieldInfo fi = null;
            // Walks up the base types, since a NonPublic lookup does not return private fields
            // declared in a base class; a name found nowhere throws NullReferenceException once t
            // passes object.
            for (Type t = o.GetType(); fi == null; t = t.BaseType) fi = t.GetField(cName, BindingFlags.NonPublic | BindingFlags.Instance);
            return (T)fi.GetValue(o);
        }

        protected static void Raise(object o, string cMethod, object oArgs)
        {
            MethodInfo mi = null;
            // The parameter type must match oArgs.GetType() exactly, e.g. DragEventArgs for
            // OnDragDrop.
            for (Type t = o.GetType(); mi == null; t = t.BaseType) mi = t.GetMethod(cMethod, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { oArgs.GetType() }, null);
            mi.Invoke(o, new object[] { oArgs });
        }

        protected static void Pump(Func<bool> lDone)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // DoEvents lets timers and posted messages run on this thread; the wait fails after 15
            // seconds.
            while (!lDone())
            {
                Assert.True(sw.ElapsedMilliseconds < 15000, "timed out");
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        //lets the resident program's timer tick iTicks times
        protected static void Ticks(DummyForm d, int iTicks)
        {
            int n = 0;
            // A 1 ms interval makes the timer tick as fast as the loop allows; handlers run in
            // order of subscription, so the counter runs after ActionTimer_Tick.
            d.ActionTimer.Interval = 1;
            d.ActionTimer.Tick += delegate { n++; };
            Pump(() => n >= iTicks);
        }

        protected static void Click(object o, string cItem)
        {
            Field<ToolStripItem>(o, cItem).PerformClick();
        }

        //the settings window as the icon's menu opens it, its list loaded
        protected static ConfigForm OpenSettings(DummyForm oDummy)
        {
            Click(oDummy, "settingsToolStripMenuItem");
            ConfigForm oConfig = null;
            // The last ConfigForm in OpenForms is taken, which is the one just opened.
            foreach (Form f in Application.OpenForms) if (f is ConfigForm) oConfig = (ConfigForm)f;
            Pump(() => !Field<System.Windows.Forms.Timer>(oConfig, "timer1").Enabled);
            return oConfig;
        }

        //answers the next modal message box (Mono's) with rAnswer; returns its text, null when none came
        protected static string AnswerMessageBox(DialogResult rAnswer, Action aAction)
        {
            string cText = null;
            // A WinForms timer, since the modal box's own message loop still dispatches its ticks;
            // each tick finds a modal form, reads its private msgbox_text and closes it by setting
            // DialogResult.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 50;
            t.Tick += delegate
            {
                foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (!f.Modal) continue;
                    cText = Field<string>(f, "msgbox_text");
                    f.DialogResult = rAnswer;
                    t.Stop();
                }
            };
            t.Start();
            aAction();
            t.Dispose();
            // Still null if no modal form appeared before aAction returned.
            return cText;
        }

        //a command on PATH that writes its arguments to cName.args
        protected string FakeCommand(string cName)
        {
            string cScript = Path.Combine(cDir, cName);
            // A shell script named like the real program that echoes its arguments into the .args
            // file, so that file exists only once it has run.
            File.WriteAllText(cScript, "#!/bin/sh\necho \"$@\" > \"" + cScript + ".args\"\n");
            Process.Start("chmod", "+x \"" + cScript + "\"").WaitForExit();
            // The folder goes first on PATH, so starting the command by name finds the script;
            // PATH only grows across tests.
            Environment.SetEnvironmentVariable("PATH", cDir + ":" + Environment.GetEnvironmentVariable("PATH"));
            return cScript + ".args";
        }
    }
}
