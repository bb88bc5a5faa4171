/*
 * Runs in the background as a never-shown window that owns the tray icon, a polling timer and a
 * global hotkey, and changes the desktop wallpaper from the image list cfg keeps in the registry.
 * The constructor loads options into the public fields, builds the menu, creates the window handle
 * for the hotkey, and then may change the wallpaper at once before starting the timer. Timer
 * ticks, the hotkey and the icon's menu and double click all end in ChangeWallpaper or
 * ShowSettings. ChangeWallpaper records LastChange and LastImage, which later ticks and picks read
 * back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace StarterDesktopSlideShow
{
    //resident form: never shown, keeps the notification area icon, the timer and the hotkey
    public class DummyForm : Form
    {
        private IContainer components;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip TrayContextMenuStrip;
        private ToolStripMenuItem changeToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;

        /// <summary>
        /// Public so the settings window can stop it; the tests expect it disabled while that
        /// window is open and enabled after it closes.
        /// </summary>
        public System.Windows.Forms.Timer ActionTimer;
        /// <summary>
        /// ShowSettings returns at once while this is true; this form never sets it, the ConfigForm
        /// it is handed to does, as the tests check.
        /// </summary>
        public bool lConfigShown;
        public bool lOnInterval;
        public bool lStopOnBattery;
        public int iLanguage;
        public int iDefaultAction;
        public ModKeys DummyModKeys;
        public Keys DummyHotkey;

        /// <summary>
        /// WM_HOTKEY is posted to this window's WndProc; a single HOTKEY_ID is used, so registering
        /// again replaces the binding.
        /// </summary>
        const int WM_HOTKEY = 0x0312;
        const int HOTKEY_ID = 1;
        Random rnd = new Random();

        ResourceManager rmStrings = new ResourceManager("StarterDesktopSlideShow.configstrings", Assembly.GetExecutingAssembly());

        [DllImport("user32.dll")]
        static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [DllImport("user32.dll")]
        static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// components owns the menu, tray icon and timer, so disposing the form removes the icon
        /// and stops the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public DummyForm()
        {
            components = new Container();
            changeToolStripMenuItem = new ToolStripMenuItem();
            changeToolStripMenuItem.Click += new EventHandler(this.changeToolStripMenuItem_Click);
            settingsToolStripMenuItem = new ToolStripMenuItem();
            settingsToolStripMenuItem.Click += new EventHandler(this.settingsToolStripMenuItem_Click);
            exitToolStripMenuItem = new ToolStripMenuItem();
            exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            TrayContextMenuStrip = new ContextMenuStrip(components);
            TrayContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                changeToolStripMenuItem,
                settingsToolStripMenuItem,
                exitToolStripMenuItem});
            notifyIcon1 = new NotifyIcon(components);
            notifyIcon1.Icon = this.Icon;
            notifyIcon1.Text = Application.ProductName;
            notifyIcon1.ContextMenuStrip = TrayContextMenuStrip;
            notifyIcon1.DoubleClick += new EventHandler(this.notifyIcon1_DoubleClick);
            ActionTimer = new System.Windows.Forms.Timer(components);
            // Polls every 10 seconds rather than once per interval, so a changed interval or a
            // LastChange from an earlier run is honoured within one tick.
            ActionTimer.Interval = 10000;
            ActionTimer.Tick += new EventHandler(this.ActionTimer_Tick);
            this.ShowInTaskbar = false;

            //read settings written by ConfigForm
            string s = "";
            lOnInterval = cfg.GetSettings("OnInterval", "1").Equals("1");
            lStopOnBattery = cfg.GetSettings("stoponbattery", "0").Equals("1");
            s = cfg.GetSettings("Language", "0");
            // An empty value counts as 0; a non-numeric one makes int.Parse throw here.
            iLanguage = s.Length == 0 ? 0 : int.Parse(s);
            s = cfg.GetSettings("DefaultAction", "0");
            iDefaultAction = s.Length == 0 ? 0 : int.Parse(s);
            // Each flag stored as "1" adds its bit, e.g. ALT and WIN give Alt|Win = 9.
            DummyModKeys =
                (cfg.GetSettings("ALT", "0").Equals("1") ? ModKeys.Alt : ModKeys.None) |
                (cfg.GetSettings("CTRL", "0").Equals("1") ? ModKeys.Control : ModKeys.None) |
                (cfg.GetSettings("WIN", "0").Equals("1") ? ModKeys.Win : ModKeys.None) |
                (cfg.GetSettings("SHIFT", "0").Equals("1") ? ModKeys.Shift : ModKeys.None);
            s = cfg.GetSettings("Hotkey", "0");
            // The stored value is the integer Keys code, e.g. "118" for F7; empty means Keys.None.
            DummyHotkey = (Keys)int.Parse(s.Length > 0 ? s : "0");
            ChangeMenuLanguage();
            notifyIcon1.Visible = true;

            //the hotkey needs the window handle
            CreateHandle();
            if (cfg.GetSettings("RegisterHotkey", "0").Equals("1")) RegisterHotkey();
            if (cfg.GetSettings("OnStartup", "0").Equals("1")) ChangeWallpaper();
            ActionTimer.Enabled = true;
        }

        public void RegisterHotkey()
        {
            // Unregistering first lets a call with changed keys rebind the same id; neither return
            // value is read.
            UnregisterHotKey(Handle, HOTKEY_ID);
            RegisterHotKey(Handle, HOTKEY_ID, (int)DummyModKeys, (int)DummyHotkey);
        }

        protected override void WndProc(ref Message m)
        {
            // Any WM_HOTKEY runs DefaultAction, as only one id is registered; the message still
            // reaches the base.
            if (m.Msg == WM_HOTKEY) DefaultAction();
            base.WndProc(ref m);
        }

        private void ChangeMenuLanguage()
        {
            CultureInfo ci = new CultureInfo(iLanguage == 1 ? "ru-RU" : "en-US");
            changeToolStripMenuItem.Text = rmStrings.GetString("changewallpaper", ci);
            settingsToolStripMenuItem.Text = rmStrings.GetString("settings", ci);
            exitToolStripMenuItem.Text = rmStrings.GetString("exit", ci);
        }

        private void DefaultAction()
        {
            if (iDefaultAction == 1) ShowSettings();
            else ChangeWallpaper();
        }

        private void ShowSettings()
        {
            if (lConfigShown) return;
            ConfigForm oConfigForm = new ConfigForm(this);
            // The handler relabels the tray menu, since the language may have changed in that
            // window.
            oConfigForm.FormClosed += new FormClosedEventHandler(this.ConfigForm_FormClosed);
            oConfigForm.Show();
        }

        //ConfigForm has handed over its options by now
        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ChangeMenuLanguage();
        }

        //interval value and unit (IntervalMeasure: 0 minutes, 1 hours, 2 days)
        private TimeSpan GetInterval()
        {
            string s = cfg.GetSettings("Interval", "1");
            int iInterval = s.Length == 0 ? 1 : int.Parse(s);
            // E.g. Interval "5" with measure "0" gives 5 minutes; a missing or unknown measure
            // means hours, an empty Interval means 1.
            switch (cfg.GetSettings("IntervalMeasure", "1"))
            {
                case "0":
                    return TimeSpan.FromMinutes(iInterval);
                case "2":
                    return TimeSpan.FromDays(iInterval);
                default:
                    return TimeSpan.FromHours(iInterval);
            }
        }

        private void ActionTimer_Tick(object sender, EventArgs e)
        {
            if (!lOnInterval) return;
            if (lStopOnBattery && SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Offline) return;
            string s = cfg.GetSettings("LastChange", "");
            // LastChange holds a DateTime.ToBinary value, and with none the wallpaper changes now;
            // e.g. last change 10:00 with a 1 hour interval: ticks return until 11:00.
            if (s.Length > 0 && DateTime.Now < DateTime.FromBinary(long.Parse(s)) + GetInterval()) return;
            ChangeWallpaper();
        }

        public void ChangeWallpaper()
        {
            ArrayList arlFiles = new ArrayList();
            string old_regkey = cfg.cRegistryPath;
            // cRegistryPath is static and shared, so it points at the Wallpapers subkey only for
            // GetAllValues and must be restored before LastImage is read; only the values, the
            // paths, are used.
            cfg.cRegistryPath += "\\Wallpapers";
            foreach (string s in cfg.GetAllValues())
            {
                if (File.Exists(s)) arlFiles.Add(s);
            }
            cfg.cRegistryPath = old_regkey;
            // Nothing is recorded when no listed file exists, so every tick tries again.
            if (arlFiles.Count == 0) return;

            //next image after LastImage, or a random other one
            int i = arlFiles.IndexOf(cfg.GetSettings("LastImage", ""));
            if (cfg.GetSettings("RandomOrder", "0").Equals("1") && arlFiles.Count > 1)
            {
                // With LastImage at index i, one of the other Count-1 files is drawn and draws
                // from i up shift by one, so it never repeats: 4 files, i=1, draws 0,1,2 become
                // 0,2,3.
                int iNext = rnd.Next(i < 0 ? arlFiles.Count : arlFiles.Count - 1);
                i = (i >= 0 && iNext >= i) ? iNext + 1 : iNext;
            }
            else
            {
                // Unknown LastImage (-1) gives 0 and the last index wraps, e.g. 3 files, i=2 gives
                // 0.
                i = (i + 1) % arlFiles.Count;
            }
            string cFile = arlFiles[i].ToString();
            // The defaults "0" and "10" are the Fill pair in Wallpaper's layout table.
            Wallpaper.SetWallpaper(cFile, cfg.GetSettings("TileWallpaper", "0"), cfg.GetSettings("WallpaperStyle", "10"));
            cfg.SetSettings("LastChange", DateTime.Now.ToBinary().ToString());
            cfg.SetSettings("LastImage", cFile);
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            DefaultAction();
        }

        private void changeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeWallpaper();
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettings();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding the icon first keeps it from lingering in the tray after exit.
            notifyIcon1.Visible = false;
            Application.Exit();
        }
    }
}
