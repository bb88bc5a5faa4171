/*
 * Tests the tray program that changes the desktop wallpaper. Each test writes settings through
 * cfg, creates images with Images and starts a DummyForm. It then drives the form by timer ticks,
 * menu clicks, a tray double-click or hotkey messages. Results are read back from the LastImage
 * and LastChange settings, so each test sets the settings it relies on before Start.
 */
using System;
using System.Windows.Forms;
using StarterDesktopSlideShow;
using Xunit;

namespace StarterDesktopSlideShow.Tests
{
    //the resident program and the choice of the next image
    public class ResidentTests : Host
    {
        /// <summary>
        /// Lets a test send the form the Windows WM_HOTKEY message (0x0312) with hotkey id 1, as a
        /// registered key press would.
        /// </summary>
        class HotkeyDummyForm : DummyForm
        {
            public void PressHotkey()
            {
                Message m = Message.Create(Handle, 0x0312, (IntPtr)1, IntPtr.Zero);
                WndProc(ref m);
            }
        }

        /// <summary>
        /// Every switch is 1 except OnInterval, so the started form must sit hidden in the tray,
        /// change the wallpaper at once, take Ctrl+Shift+F5 and use Language 1, whose menu text
        /// differs from the English in the next test.
        /// </summary>
        [Fact]
        public void StartReadsSettingsAndChangesWallpaperOnStartup()
        {
            string[] aFiles = Images(true, "a.png");
            foreach (string s in new string[] { "OnStartup", "Language", "RegisterHotkey", "CTRL", "SHIFT", "DefaultAction", "stoponbattery" }) cfg.SetSettings(s, "1");
            cfg.SetSettings("OnInterval", "0");
            cfg.SetSettings("Hotkey", ((int)Keys.F5).ToString());
            DummyForm d = Start();
            Assert.False(d.Visible);
            Assert.True(Field<NotifyIcon>(d, "notifyIcon1").Visible);
            Assert.True(d.ActionTimer.Enabled);
            Assert.Equal(aFiles[0], Setting("LastImage"));
            Assert.Equal(ModKeys.Control | ModKeys.Shift, d.DummyModKeys);
            Assert.Equal(Keys.F5, d.DummyHotkey);
            Assert.Equal(1, d.iDefaultAction);
            Assert.False(d.lOnInterval);
            Assert.True(d.lStopOnBattery);
            Assert.Equal("Настройки", Field<ToolStripItem>(d, "settingsToolStripMenuItem").Text);
        }

        /// <summary>
        /// With an empty store nothing changes at startup, and interval mode is on by default.
        /// </summary>
        [Fact]
        public void StartWithNoSettingsKeepsTheWallpaper()
        {
            Images(true, "a.png");
            DummyForm d = Start();
            Assert.Equal("", Setting("LastImage"));
            Assert.True(d.lOnInterval);
            Assert.Equal("Change wallpaper", Field<ToolStripItem>(d, "changeToolStripMenuItem").Text);
            Assert.Equal("Exit", Field<ToolStripItem>(d, "exitToolStripMenuItem").Text);
        }

        [Fact]
        public void SlideshowChangesToTheNextImageOnceTheIntervalHasPassed()
        {
            Images(true, "a.png", "b.png", "c.png");
            string[] aOrder = Saved();
            cfg.SetSettings("LastImage", aOrder[0]);
            // LastChange is two hours back, so the first tick is due and moves from aOrder[0] to
            // aOrder[1]. The change is then recorded, so three more ticks stay on aOrder[1].
            cfg.SetSettings("LastChange", DateTime.Now.AddHours(-2).ToBinary().ToString());
            DummyForm d = Start();
            Ticks(d, 1);
            Assert.Equal(aOrder[1], Setting("LastImage"));
            Ticks(d, 3);
            Assert.Equal(aOrder[1], Setting("LastImage"));
        }

        [Fact]
        public void SlideshowWaitsForTheUnitAndTheSwitches()
        {
            string[] aFiles = Images(true, "a.png");
            cfg.SetSettings("LastChange", DateTime.Now.AddHours(-2).ToBinary().ToString());
            // Under IntervalMeasure 2 a two-hour gap is not yet due, while Interval 30 under
            // measure 0 is. Even then nothing changes until lOnInterval is true.
            cfg.SetSettings("IntervalMeasure", "2");
            DummyForm d = Start();
            Ticks(d, 2);
            Assert.Equal("", Setting("LastImage"));
            cfg.SetSettings("IntervalMeasure", "0");
            cfg.SetSettings("Interval", "30");
            d.lOnInterval = false;
            Ticks(d, 2);
            Assert.Equal("", Setting("LastImage"));
            d.lOnInterval = true;
            Ticks(d, 1);
            Assert.Equal(aFiles[0], Setting("LastImage"));
        }

        [Fact]
        public void NextImageWrapsRoundSkipsMissingFilesAndRandomPicksAnother()
        {
            // With no images ChangeWallpaper leaves LastImage empty. Later, the last image wraps
            // to the first, an unknown LastImage restarts at the first, and a deleted file is
            // skipped, so aOrder[0] goes to aOrder[2].
            DummyForm d = Start();
            d.ChangeWallpaper();
            Assert.Equal("", Setting("LastImage"));
            Images(true, "a.png", "b.png", "c.png");
            string[] aOrder = Saved();
            cfg.SetSettings("LastImage", aOrder[2]);
            d.ChangeWallpaper();
            Assert.Equal(aOrder[0], Setting("LastImage"));
            cfg.SetSettings("LastImage", "gone.png");
            d.ChangeWallpaper();
            Assert.Equal(aOrder[0], Setting("LastImage"));
            System.IO.File.Delete(aOrder[1]);
            d.ChangeWallpaper();
            Assert.Equal(aOrder[2], Setting("LastImage"));
            // With two files left, random order never repeats the current image, so from aOrder[2]
            // it alternates aOrder[0], aOrder[2], aOrder[0].
            cfg.SetSettings("RandomOrder", "1");
            for (int i = 0; i < 5; i++)
            {
                d.ChangeWallpaper();
                Assert.Equal(aOrder[i % 2 == 0 ? 0 : 2], Setting("LastImage"));
            }
        }

        [Fact]
        public void ChangeWallpaperFromTheMenuUsesTheStoredLayout()
        {
            string[] aFiles = Images(true, "a.png");
            cfg.SetSettings("TileWallpaper", "1");
            cfg.SetSettings("WallpaperStyle", "0");
            DummyForm d = Start();
            Click(d, "changeToolStripMenuItem");
            Assert.Equal(aFiles[0], Setting("LastImage"));
            Assert.NotEqual("", Setting("LastChange"));
            // The stored tile flag is written to the Windows desktop registry key when the
            // wallpaper changes.
            Assert.Equal("1", Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop").GetValue("TileWallpaper"));
        }

        [Fact]
        public void DoubleClickAndHotkeyRunTheDefaultAction()
        {
            string[] aFiles = Images(true, "a.png");
            // Built directly rather than through Start, so the test disposes it. Default action 0
            // changes the wallpaper and action 1 opens settings; a second hotkey press must not
            // open a second window.
            HotkeyDummyForm d = new HotkeyDummyForm();
            Raise(Field<NotifyIcon>(d, "notifyIcon1"), "OnDoubleClick", EventArgs.Empty);
            Assert.Equal(aFiles[0], Setting("LastImage"));
            Assert.False(d.lConfigShown);
            d.iDefaultAction = 1;
            d.PressHotkey();
            d.PressHotkey();
            Assert.True(d.lConfigShown);
            Assert.Single(Application.OpenForms);
            d.Dispose();
        }

        [Fact]
        public void ExitRemovesTheIconAndClosesTheSettings()
        {
            DummyForm d = Start();
            OpenSettings(d);
            // Exit hides the tray icon and closes every open form, including settings.
            Click(d, "exitToolStripMenuItem");
            Assert.False(Field<NotifyIcon>(d, "notifyIcon1").Visible);
            Assert.Empty(Application.OpenForms);
        }
    }
}
