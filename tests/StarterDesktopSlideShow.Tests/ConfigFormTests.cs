/*
 * Drives ConfigForm through its private controls by reflection, opened as the tray menu opens it,
 * and checks what reaches the registry and the resident DummyForm. Each test seeds settings or
 * image files through Host, opens the window with OpenSettings, then clicks items, sets control
 * values or raises protected handlers. Reopen closes and reopens the window to prove a value was
 * read back from the registry rather than kept in a control. Message boxes are answered by
 * AnswerMessageBox and external programs are replaced by FakeCommand scripts.
 */
using System.IO;
using System.Windows.Forms;
using StarterDesktopSlideShow;
using Xunit;

namespace StarterDesktopSlideShow.Tests
{
    //the settings window as the resident program opens it
    public class ConfigFormTests : Host
    {
        static ListViewFix List(ConfigForm c)
        {
            // listView1 holds one item per loaded image.
            return Field<ListViewFix>(c, "listView1");
        }

        static void Drop(ConfigForm c, params string[] aFiles)
        {
            // Calls OnDragDrop directly with a file-drop payload, then pumps messages until timer1
            // stops, the point at which the tests take the drop as loaded.
            Raise(List(c), "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, aFiles), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None));
            Pump(() => !Field<Timer>(c, "timer1").Enabled);
        }

        static ConfigForm Reopen(DummyForm d, ConfigForm c)
        {
            // btnClose hands options back and closes the window, so the new one must rebuild
            // everything from the registry.
            Field<Button>(c, "btnClose").PerformClick();
            return OpenSettings(d);
        }

        [Fact]
        public void OpenShowsTheSavedOptionsAndImagesOnce()
        {
            Images(true, "a.png", "b.png");
            // Tile "1" with style "0" is index 1 in Wallpaper's table, as checked below.
            cfg.SetSettings("TileWallpaper", "1");
            cfg.SetSettings("WallpaperStyle", "0");
            cfg.SetSettings("Interval", "5");
            cfg.SetSettings("IntervalMeasure", "0");
            cfg.SetSettings("OnInterval", "0");
            cfg.SetSettings("RandomOrder", "1");
            DummyForm d = Start();
            ConfigForm c = OpenSettings(d);
            Assert.True(d.lConfigShown);
            // While the window is open it marks itself shown and the resident timer is stopped.
            Assert.False(d.ActionTimer.Enabled);
            Assert.Equal(1, Field<ComboBox>(c, "cmbImageLayout").SelectedIndex);
            Assert.Equal(5, Field<NumericUpDown>(c, "nudInterval").Value);
            // OnInterval "0" leaves the interval box disabled while still showing 5.
            Assert.False(Field<NumericUpDown>(c, "nudInterval").Enabled);
            Assert.Equal(0, Field<ComboBox>(c, "cmbIntervalMeasure").SelectedIndex);
            Assert.True(Field<CheckBox>(c, "chkRandomOrder").Checked);
            Assert.Equal(2, List(c).Items.Count);
            Assert.Equal("Total images: 2", Field<ToolStripStatusLabel>(c, "lblStatus").Text);
            // A second menu click must add no window, since ShowSettings returns while
            // lConfigShown is true.
            Click(d, "settingsToolStripMenuItem");
            Assert.Single(Application.OpenForms);
        }

        [Fact]
        public void AddedImagesAreKeptOnceEach()
        {
            string[] aFiles = Images(false, "a.png", "b.png");
            DummyForm d = Start();
            ConfigForm c = OpenSettings(d);
            Drop(c, aFiles);
            // Dropping a.png again is ignored: list and registry keep two entries, and the
            // reopened list rebuilds the same two.
            Drop(c, aFiles[0]);
            Assert.Equal(2, List(c).Items.Count);
            Assert.Equal(2, Saved().Length);
            c = Reopen(d, c);
            Assert.Equal(2, List(c).Items.Count);
        }

        [Fact]
        public void DroppedFilesAreFilteredByTheDialogsExtensions()
        {
            string[] aFiles = Images(false, "a.png", "b.JPG");
            File.WriteAllText(Path.Combine(cDir, "notes.txt"), "x");
            File.WriteAllText(Path.Combine(cDir, "README"), "x");
            ConfigForm c = OpenSettings(Start());
            DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.Text, "x"), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
            // A drag carrying only text must be refused with DragDropEffects.None.
            Raise(List(c), "OnDragEnter", e);
            Assert.Equal(DragDropEffects.None, e.Effect);
            // Only image extensions pass, matched regardless of case (b.JPG); the .txt and
            // extensionless files are dropped and the saved values equal the two image paths in
            // order.
            Drop(c, aFiles[0], aFiles[1], Path.Combine(cDir, "notes.txt"), Path.Combine(cDir, "README"));
            Assert.Equal(2, List(c).Items.Count);
            Assert.Equal(aFiles, Saved());
        }

        [Fact]
        public void AFileThatIsNoImageDoesNotStopTheList()
        {
            string[] aFiles = Images(false, "a.png");
            File.WriteAllText(Path.Combine(cDir, "bad.png"), "x");
            ConfigForm c = OpenSettings(Start());
            // bad.png has an image extension but not image contents; after loading the list must
            // be enabled again and still hold a.png.
            Drop(c, Path.Combine(cDir, "bad.png"), aFiles[0]);
            Assert.True(List(c).Enabled);
            Assert.Single(List(c).Items);
        }

        [Fact]
        public void ExcludeAsksThenRemovesTheSelectedImages()
        {
            Images(true, "a.png", "b.png", "c.png");
            ConfigForm c = OpenSettings(Start());
            List(c).Items[0].Selected = true;
            List(c).Items[1].Selected = true;
            // With two selected the prompt gives the count; answering No removes nothing.
            string cText = AnswerMessageBox(DialogResult.No, () => Field<ToolStripItem>(c, "excludeToolStripButton").PerformClick());
            Assert.Contains("Exclude images (2)?", cText);
            Assert.Equal(3, List(c).Items.Count);
            List(c).Items[1].Selected = false;
            string cName = List(c).Items[0].Text;
            // With one selected the prompt names the item, and Yes removes it from the list, the
            // registry and the status count.
            cText = AnswerMessageBox(DialogResult.Yes, () => Field<ToolStripItem>(c, "excludeToolStripMenuItem").PerformClick());
            Assert.Contains("Exclude image " + cName + "?", cText);
            Assert.Equal(2, List(c).Items.Count);
            Assert.Equal(2, Saved().Length);
            Assert.Equal("Total images: 2", Field<ToolStripStatusLabel>(c, "lblStatus").Text);
        }

        [Fact]
        public void WithNothingSelectedTheImageActionsDoNothing()
        {
            Images(true, "a.png");
            string cArgs = FakeCommand("explorer.exe");
            ConfigForm c = OpenSettings(Start());
            foreach (string s in new string[] { "excludeToolStripButton", "externalViewerToolStripButton", "setAsWallpaperToolButton", "exploretoolStripButton" })
            {
                // Null text means no message box appeared; nothing may change LastImage, and the
                // fake explorer, which would write its args file, must not run.
                Assert.Null(AnswerMessageBox(DialogResult.Yes, () => Field<ToolStripItem>(c, s).PerformClick()));
            }
            Assert.Single(List(c).Items);
            Assert.Equal("", Setting("LastImage"));
            Assert.False(File.Exists(cArgs));
        }

        [Fact]
        public void SetAsWallpaperUsesTheChosenLayout()
        {
            string[] aFiles = Images(true, "a.png");
            ConfigForm c = OpenSettings(Start());
            // Index 2 is the Stretch pair, so the desktop key should get WallpaperStyle "2" while
            // LastImage and LastChange are recorded as ChangeWallpaper records them.
            Field<ComboBox>(c, "cmbImageLayout").SelectedIndex = 2;
            List(c).Items[0].Selected = true;
            Field<ToolStripItem>(c, "setAsWallpaperToolButton").PerformClick();
            Assert.Equal(aFiles[0], Setting("LastImage"));
            Assert.NotEqual("", Setting("LastChange"));
            Assert.Equal("2", Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop").GetValue("WallpaperStyle"));
        }

        [Fact]
        public void ExploreSelectsTheImageInTheFileManager()
        {
            string[] aFiles = Images(true, "a.png");
            string cArgs = FakeCommand("explorer.exe");
            ConfigForm c = OpenSettings(Start());
            List(c).Items[0].Selected = true;
            Field<ToolStripItem>(c, "exploretoolStripButton").PerformClick();
            Pump(() => File.Exists(cArgs) && File.ReadAllText(cArgs).Length > 0);
            // Explorer runs as its own process, hence the pump; the arguments "/select, path"
            // split into two words that echo rejoins with one space and ends with a newline.
            Assert.Equal("/select, " + aFiles[0] + "\n", File.ReadAllText(cArgs));
        }

        [Fact]
        public void WallpaperOptionsAreKept()
        {
            DummyForm d = Start();
            ConfigForm c = OpenSettings(d);
            Field<ComboBox>(c, "cmbImageLayout").SelectedIndex = 1;
            Field<NumericUpDown>(c, "nudInterval").Value = 7;
            Field<ComboBox>(c, "cmbIntervalMeasure").SelectedIndex = 2;
            // Each option is written as soon as its control changes, before any close; ^= true
            // flips every box from its default, so OnInterval goes to "0" and the other three to
            // "1".
            foreach (string s in new string[] { "chkOnInterval", "chkOnStartup", "chkRandomOrder", "chkStopOnBattery" }) Field<CheckBox>(c, s).Checked ^= true;
            Assert.Equal("1", Setting("TileWallpaper"));
            Assert.Equal("0", Setting("WallpaperStyle"));
            Assert.Equal("7", Setting("Interval"));
            Assert.Equal("2", Setting("IntervalMeasure"));
            Assert.Equal("0", Setting("OnInterval"));
            Assert.Equal(new string[] { "1", "1", "1" }, new string[] { Setting("OnStartup"), Setting("RandomOrder"), Setting("stoponbattery") });
            c = Reopen(d, c);
            Assert.Equal(1, Field<ComboBox>(c, "cmbImageLayout").SelectedIndex);
            Assert.Equal(7, Field<NumericUpDown>(c, "nudInterval").Value);
            Assert.Equal(2, Field<ComboBox>(c, "cmbIntervalMeasure").SelectedIndex);
            Assert.False(Field<CheckBox>(c, "chkOnInterval").Checked);
            Assert.True(Field<CheckBox>(c, "chkStopOnBattery").Checked);
        }

        //a tab, a button, a label, a menu item and two combo lists, and the language kept
        static void AssertLanguage(ConfigForm c, string cLanguage, params string[] aTexts)
        {
            // Choosing a language stores Language at once and relabels the open window, combo list
            // contents included.
            Field<ComboBox>(c, "cmbLanguage").SelectedIndex = int.Parse(cLanguage);
            Assert.Equal(cLanguage, Setting("Language"));
            Assert.Equal(aTexts, new object[] {
                Field<TabPage>(c, "tabPage1").Text,
                Field<Button>(c, "btnClose").Text,
                Field<Label>(c, "lblLang").Text,
                Field<ToolStripItem>(c, "excludeToolStripMenuItem").Text,
                Field<ComboBox>(c, "cmbImageLayout").Items[0],
                Field<ComboBox>(c, "cmbDefaultAction").Items[1] });
        }

        [Fact]
        public void LanguageSwitchesEveryTextAndBack()
        {
            Images(true, "a.png");
            ConfigForm c = OpenSettings(Start());
            AssertLanguage(c, "1", "Обои", "Закрыть", "Язык:", "Исключить", "По центру", "Настройки");
            List(c).Items[0].Selected = true;
            // A message box shown after the switch also uses Russian.
            Assert.Contains("Исключить изображение", AnswerMessageBox(DialogResult.No, () => Field<ToolStripItem>(c, "excludeToolStripButton").PerformClick()));
            AssertLanguage(c, "0", "Wallpapers", "Close", "Language:", "Exclude", "Center", "Settings");
        }

        [Fact]
        public void StartWithWindowsCreatesTheTaskAndTheRunEntry()
        {
            string cArgs = FakeCommand("schtasks.exe");
            DummyForm d = Start();
            ConfigForm c = OpenSettings(d);
            Field<CheckBox>(c, "chkStartWithWindows").Checked = true;
            // The script's "$@" loses the quotes ElevatedTask puts around the task name, so it
            // appears bare; checking the box also writes a Run entry that starts the task through
            // schtasks /RUN.
            Assert.StartsWith("/Create /F /TN " + cProduct + " /TR ", File.ReadAllText(cArgs));
            Assert.Contains("/RL HIGHEST", File.ReadAllText(cArgs));
            Assert.Equal("schtasks.exe /RUN /TN " + cProduct, RunKey().GetValue(cProduct));
            c = Reopen(d, c);
            Assert.True(Field<CheckBox>(c, "chkStartWithWindows").Checked);
            Field<CheckBox>(c, "chkStartWithWindows").Checked = false;
            // Unchecking removes the Run value.
            Assert.Null(RunKey().GetValue(cProduct));
        }

        [Fact]
        public void HotkeyIsTypedEnabledAndKept()
        {
            DummyForm d = Start();
            ConfigForm c = OpenSettings(d);
            HotkeyControl hotkeyControl1 = Field<HotkeyControl>(c, "hotkeyControl1");
            // The hotkey box stays disabled until RegisterHotkey is checked.
            Assert.False(hotkeyControl1.Enabled);
            Field<CheckBox>(c, "chkRegisterHotkey").Checked = true;
            Assert.True(hotkeyControl1.Enabled && Field<CheckBox>(c, "chkALT").Enabled);
            Field<CheckBox>(c, "chkALT").Checked = true;
            Raise(hotkeyControl1, "OnKeyDown", new KeyEventArgs(Keys.F7 | Keys.Control));
            Assert.Equal("F7", hotkeyControl1.Text);
            // Ctrl+F7 stores only F7 (118) as Hotkey; the modifiers stored come from the check
            // boxes, here ALT.
            Assert.Equal(((int)Keys.F7).ToString(), Setting("Hotkey"));
            Assert.Equal(new string[] { "1", "1" }, new string[] { Setting("ALT"), Setting("RegisterHotkey") });
            c = Reopen(d, c);
            Assert.Equal(Keys.F7, Field<HotkeyControl>(c, "hotkeyControl1").Hotkey);
            Assert.True(Field<CheckBox>(c, "chkALT").Checked);
        }

        [Fact]
        public void CloseHandsTheOptionsToTheResidentProgram()
        {
            DummyForm d = Start();
            ConfigForm c = OpenSettings(d);
            // CTRL and WIN flip from off to on, so the resident form should get Control|Win = 10.
            foreach (string s in new string[] { "chkOnInterval", "chkStopOnBattery", "chkRegisterHotkey", "chkCTRL", "chkWIN" }) Field<CheckBox>(c, s).Checked ^= true;
            Field<ComboBox>(c, "cmbLanguage").SelectedIndex = 1;
            Field<ComboBox>(c, "cmbDefaultAction").SelectedIndex = 1;
            Field<HotkeyControl>(c, "hotkeyControl1").Hotkey = Keys.F9;
            Field<Button>(c, "btnClose").PerformClick();
            Assert.False(d.lConfigShown);
            Assert.True(d.ActionTimer.Enabled);
            Assert.False(d.lOnInterval);
            Assert.True(d.lStopOnBattery);
            Assert.Equal(1, d.iLanguage);
            Assert.Equal(1, d.iDefaultAction);
            Assert.Equal(ModKeys.Control | ModKeys.Win, d.DummyModKeys);
            Assert.Equal(Keys.F9, d.DummyHotkey);
            // ConfigForm_FormClosed relabels the tray menu in Russian after the close.
            Assert.Equal("Выход", Field<ToolStripItem>(d, "exitToolStripMenuItem").Text);
        }
    }
}
