/*
 * Settings window for a desktop wallpaper slideshow. It shows the stored settings and the
 * wallpaper list, writes each change back through cfg as soon as the user makes it, and hands the
 * final choices to a DummyForm when it closes. The constructor pauses the DummyForm's ActionTimer
 * and fills every control from cfg while the Loading flag keeps the change handlers from writing
 * back. It then starts loading the image list. Image files from the registry, the open dialog or a
 * drag-drop all go through FillListView, which queues them for timer1, and each tick turns one
 * file into a thumbnail and a list item. LoadConfiguration, _LVItemAdd and the exclude handler
 * temporarily point the shared cfg.cRegistryPath at its Wallpapers subkey and restore it
 * afterward.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace StarterDesktopSlideShow
{
    /// <summary>
    /// Each ListViewItem's Text holds a file name that also serves as the registry value name and
    /// the image key. Its ToolTipText holds the full path, which the viewer, explorer and wallpaper
    /// actions use.
    /// </summary>
    public class ConfigForm : Form
    {
        private IContainer components;
        private ImageList ilThumbs;
        private OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Timer timer1;
        private Button btnClose;
        private Label lblImageLayout;
        private ComboBox cmbImageLayout;
        private ComboBox cmbIntervalMeasure;
        private NumericUpDown nudInterval;
        private CheckBox chkOnInterval;
        private CheckBox chkOnStartup;
        private CheckBox chkRandomOrder;
        private ContextMenuStrip ListviewContextMenuStrip;
        private ToolStripMenuItem externalViewerToolStripMenuItem;
        private ToolStripMenuItem setAsWallpaperToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem excludeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem exploreToolStripMenuItem;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private ProgressBar progressBar1;
        private ListViewFix listView1;
        private ToolStrip toolStrip1;
        private ToolStripButton addtoolStripButton;
        private ToolStripButton excludeToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton setAsWallpaperToolButton;
        private TabPage tabPage2;
        private CheckBox chkStopOnBattery;
        private Label lblLang;
        private ComboBox cmbLanguage;
        private CheckBox chkStartWithWindows;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;
        private CheckBox chkRegisterHotkey;
        private CheckBox chkSHIFT;
        private CheckBox chkALT;
        private CheckBox chkWIN;
        private CheckBox chkCTRL;
        private HotkeyControl hotkeyControl1;
        private ComboBox cmbDefaultAction;
        private Label lblDefaultAction;
        private ToolStripButton externalViewerToolStripButton;
        private ToolStripButton exploretoolStripButton;

        /// <summary>
        /// Owner of the slideshow timer; it is paused while this form is open and updated from the
        /// controls in ConfigForm_FormClosed.
        /// </summary>
        private DummyForm FormWithTimer;
        /// <summary>
        /// True during the settings constructor, so handlers fired by assigning control values do
        /// not write those same values back to cfg.
        /// </summary>
        private bool Loading;
        /// <summary>
        /// Queue of existing files still to be added; timer1_Tick takes index 0 on each tick, and
        /// each FillListView call replaces the whole queue.
        /// </summary>
        private ArrayList arlFiles;
        /// <summary>
        /// Whether queued files are also written to the Wallpapers subkey: false when reloading
        /// from the registry, true for files picked or dropped by the user.
        /// </summary>
        private bool _lSaveToFile;
        /// <summary>
        /// Queue length when FillListView ran, used as the fixed denominator of the progress
        /// percentage.
        /// </summary>
        private int _arlFilesMaxCount;

        /// <summary>
        /// UI cultures selected by cmbLanguage index 0 and index 1.
        /// </summary>
        CultureInfo EnCultureControls = new CultureInfo("en-US");
        CultureInfo RuCultureControls = new CultureInfo("ru-RU");

        /// <summary>
        /// Three resource sets: message strings, control texts keyed by control Name, and
        /// semicolon-separated combo item lists keyed by combo Name.
        /// </summary>
        ResourceManager rmStrings = new ResourceManager("StarterDesktopSlideShow.configstrings", Assembly.GetExecutingAssembly());
        ResourceManager rmControls = new ResourceManager("StarterDesktopSlideShow.configlang", Assembly.GetExecutingAssembly());
        ResourceManager rmCombo = new ResourceManager("StarterDesktopSlideShow.configcombo", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Disposing components also disposes the image list, timer1 and the context menu, since
        /// they were created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, pulls texts, sizes and images from the form's resources, and wires
        /// the handlers. cmbIntervalMeasure shares nudInterval_ValueChanged, a double-click on the
        /// list opens the external viewer, and nudInterval is limited to 1..60.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.ilThumbs = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            this.lblImageLayout = new System.Windows.Forms.Label();
            this.cmbImageLayout = new System.Windows.Forms.ComboBox();
            this.cmbIntervalMeasure = new System.Windows.Forms.ComboBox();
            this.nudInterval = new System.Windows.Forms.NumericUpDown();
            this.chkOnInterval = new System.Windows.Forms.CheckBox();
            this.chkOnStartup = new System.Windows.Forms.CheckBox();
            this.chkRandomOrder = new System.Windows.Forms.CheckBox();
            this.ListviewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.externalViewerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsWallpaperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.excludeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exploreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chkStopOnBattery = new System.Windows.Forms.CheckBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.cmbDefaultAction = new System.Windows.Forms.ComboBox();
            this.lblDefaultAction = new System.Windows.Forms.Label();
            this.chkSHIFT = new System.Windows.Forms.CheckBox();
            this.chkALT = new System.Windows.Forms.CheckBox();
            this.chkWIN = new System.Windows.Forms.CheckBox();
            this.chkCTRL = new System.Windows.Forms.CheckBox();
            this.chkRegisterHotkey = new System.Windows.Forms.CheckBox();
            this.lblLang = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.chkStartWithWindows = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.addtoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.excludeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.externalViewerToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.setAsWallpaperToolButton = new System.Windows.Forms.ToolStripButton();
            this.exploretoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.listView1 = new ListViewFix();
            this.hotkeyControl1 = new HotkeyControl();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
            this.ListviewContextMenuStrip.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilThumbs
            // 
            this.ilThumbs.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilThumbs, "ilThumbs");
            this.ilThumbs.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.Multiselect = true;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.Tag = "1";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblImageLayout
            // 
            resources.ApplyResources(this.lblImageLayout, "lblImageLayout");
            this.lblImageLayout.Name = "lblImageLayout";
            // 
            // cmbImageLayout
            // 
            resources.ApplyResources(this.cmbImageLayout, "cmbImageLayout");
            this.cmbImageLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbImageLayout.FormattingEnabled = true;
            this.cmbImageLayout.Items.AddRange(new object[] {
            resources.GetString("cmbImageLayout.Items"),
            resources.GetString("cmbImageLayout.Items1"),
            resources.GetString("cmbImageLayout.Items2"),
            resources.GetString("cmbImageLayout.Items3"),
            resources.GetString("cmbImageLayout.Items4")});
            this.cmbImageLayout.Name = "cmbImageLayout";
            this.cmbImageLayout.SelectedIndexChanged += new System.EventHandler(this.cmbImageLayout_SelectedIndexChanged);
            // 
            // cmbIntervalMeasure
            // 
            resources.ApplyResources(this.cmbIntervalMeasure, "cmbIntervalMeasure");
            this.cmbIntervalMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIntervalMeasure.FormattingEnabled = true;
            this.cmbIntervalMeasure.Items.AddRange(new object[] {
            resources.GetString("cmbIntervalMeasure.Items"),
            resources.GetString("cmbIntervalMeasure.Items1"),
            resources.GetString("cmbIntervalMeasure.Items2")});
            this.cmbIntervalMeasure.Name = "cmbIntervalMeasure";
            this.cmbIntervalMeasure.SelectedIndexChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // nudInterval
            // 
            resources.ApplyResources(this.nudInterval, "nudInterval");
            this.nudInterval.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudInterval.Name = "nudInterval";
            this.nudInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudInterval.ValueChanged += new System.EventHandler(this.nudInterval_ValueChanged);
            // 
            // chkOnInterval
            // 
            resources.ApplyResources(this.chkOnInterval, "chkOnInterval");
            this.chkOnInterval.Name = "chkOnInterval";
            this.chkOnInterval.UseVisualStyleBackColor = true;
            this.chkOnInterval.CheckedChanged += new System.EventHandler(this.chkOnInterval_CheckedChanged);
            // 
            // chkOnStartup
            // 
            resources.ApplyResources(this.chkOnStartup, "chkOnStartup");
            this.chkOnStartup.Name = "chkOnStartup";
            this.chkOnStartup.UseVisualStyleBackColor = true;
            this.chkOnStartup.CheckedChanged += new System.EventHandler(this.chkOnStartup_CheckedChanged);
            // 
            // chkRandomOrder
            // 
            resources.ApplyResources(this.chkRandomOrder, "chkRandomOrder");
            this.chkRandomOrder.Name = "chkRandomOrder";
            this.chkRandomOrder.UseVisualStyleBackColor = true;
            this.chkRandomOrder.CheckedChanged += new System.EventHandler(this.chkRandomOrder_CheckedChanged);
            // 
            // ListviewContextMenuStrip
            // 
            this.ListviewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.externalViewerToolStripMenuItem,
            this.setAsWallpaperToolStripMenuItem,
            this.toolStripMenuItem1,
            this.excludeToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exploreToolStripMenuItem});
            this.ListviewContextMenuStrip.Name = "ListviewContextMenuStrip";
            resources.ApplyResources(this.ListviewContextMenuStrip, "ListviewContextMenuStrip");
            // 
            // externalViewerToolStripMenuItem
            // 
            resources.ApplyResources(this.externalViewerToolStripMenuItem, "externalViewerToolStripMenuItem");
            this.externalViewerToolStripMenuItem.Name = "externalViewerToolStripMenuItem";
            this.externalViewerToolStripMenuItem.Click += new System.EventHandler(this.ExternalViewerToolStripMenuItem_Click);
            // 
            // setAsWallpaperToolStripMenuItem
            // 
            this.setAsWallpaperToolStripMenuItem.Name = "setAsWallpaperToolStripMenuItem";
            resources.ApplyResources(this.setAsWallpaperToolStripMenuItem, "setAsWallpaperToolStripMenuItem");
            this.setAsWallpaperToolStripMenuItem.Click += new System.EventHandler(this.SetAsWallpaperToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // excludeToolStripMenuItem
            // 
            this.excludeToolStripMenuItem.Name = "excludeToolStripMenuItem";
            resources.ApplyResources(this.excludeToolStripMenuItem, "excludeToolStripMenuItem");
            this.excludeToolStripMenuItem.Click += new System.EventHandler(this.excludeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // exploreToolStripMenuItem
            // 
            this.exploreToolStripMenuItem.Name = "exploreToolStripMenuItem";
            resources.ApplyResources(this.exploreToolStripMenuItem, "exploreToolStripMenuItem");
            this.exploreToolStripMenuItem.Click += new System.EventHandler(this.exploreToolStripMenuItem_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.chkStopOnBattery);
            this.tabPage1.Controls.Add(this.progressBar1);
            this.tabPage1.Controls.Add(this.listView1);
            this.tabPage1.Controls.Add(this.toolStrip1);
            this.tabPage1.Controls.Add(this.cmbImageLayout);
            this.tabPage1.Controls.Add(this.lblImageLayout);
            this.tabPage1.Controls.Add(this.cmbIntervalMeasure);
            this.tabPage1.Controls.Add(this.chkRandomOrder);
            this.tabPage1.Controls.Add(this.nudInterval);
            this.tabPage1.Controls.Add(this.chkOnStartup);
            this.tabPage1.Controls.Add(this.chkOnInterval);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // chkStopOnBattery
            // 
            resources.ApplyResources(this.chkStopOnBattery, "chkStopOnBattery");
            this.chkStopOnBattery.Name = "chkStopOnBattery";
            this.chkStopOnBattery.UseVisualStyleBackColor = true;
            this.chkStopOnBattery.CheckedChanged += new System.EventHandler(this.chkStopOnBattery_CheckedChanged);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Step = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addtoolStripButton,
            this.excludeToolStripButton,
            this.toolStripSeparator1,
            this.externalViewerToolStripButton,
            this.setAsWallpaperToolButton,
            this.exploretoolStripButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.White;
            this.tabPage2.Controls.Add(this.cmbDefaultAction);
            this.tabPage2.Controls.Add(this.lblDefaultAction);
            this.tabPage2.Controls.Add(this.chkSHIFT);
            this.tabPage2.Controls.Add(this.chkALT);
            this.tabPage2.Controls.Add(this.chkWIN);
            this.tabPage2.Controls.Add(this.chkCTRL);
            this.tabPage2.Controls.Add(this.chkRegisterHotkey);
            this.tabPage2.Controls.Add(this.lblLang);
            this.tabPage2.Controls.Add(this.cmbLanguage);
            this.tabPage2.Controls.Add(this.chkStartWithWindows);
            this.tabPage2.Controls.Add(this.hotkeyControl1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            // 
            // cmbDefaultAction
            // 
            this.cmbDefaultAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDefaultAction.FormattingEnabled = true;
            this.cmbDefaultAction.Items.AddRange(new object[] {
            resources.GetString("cmbDefaultAction.Items"),
            resources.GetString("cmbDefaultAction.Items1")});
            resources.ApplyResources(this.cmbDefaultAction, "cmbDefaultAction");
            this.cmbDefaultAction.Name = "cmbDefaultAction";
            this.cmbDefaultAction.SelectedIndexChanged += new System.EventHandler(this.cmbDefaultAction_SelectedIndexChanged);
            // 
            // lblDefaultAction
            // 
            resources.ApplyResources(this.lblDefaultAction, "lblDefaultAction");
            this.lblDefaultAction.Name = "lblDefaultAction";
            // 
            // chkSHIFT
            // 
            resources.ApplyResources(this.chkSHIFT, "chkSHIFT");
            this.chkSHIFT.Name = "chkSHIFT";
            this.chkSHIFT.UseVisualStyleBackColor = true;
            this.chkSHIFT.CheckedChanged += new System.EventHandler(this.chkSHIFT_CheckedChanged);
            // 
            // chkALT
            // 
            resources.ApplyResources(this.chkALT, "chkALT");
            this.chkALT.Name = "chkALT";
            this.chkALT.UseVisualStyleBackColor = true;
            this.chkALT.CheckedChanged += new System.EventHandler(this.chkALT_CheckedChanged);
            // 
            // chkWIN
            // 
            resources.ApplyResources(this.chkWIN, "chkWIN");
            this.chkWIN.Name = "chkWIN";
            this.chkWIN.UseVisualStyleBackColor = true;
            this.chkWIN.CheckedChanged += new System.EventHandler(this.chkWIN_CheckedChanged);
            // 
            // chkCTRL
            // 
            resources.ApplyResources(this.chkCTRL, "chkCTRL");
            this.chkCTRL.Name = "chkCTRL";
            this.chkCTRL.UseVisualStyleBackColor = true;
            this.chkCTRL.CheckedChanged += new System.EventHandler(this.chkCTRL_CheckedChanged);
            // 
            // chkRegisterHotkey
            // 
            resources.ApplyResources(this.chkRegisterHotkey, "chkRegisterHotkey");
            this.chkRegisterHotkey.Name = "chkRegisterHotkey";
            this.chkRegisterHotkey.UseVisualStyleBackColor = true;
            this.chkRegisterHotkey.CheckedChanged += new System.EventHandler(this.chkRegisterHotkey_CheckedChanged);
            // 
            // lblLang
            // 
            resources.ApplyResources(this.lblLang, "lblLang");
            this.lblLang.Name = "lblLang";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Items.AddRange(new object[] {
            resources.GetString("cmbLanguage.Items"),
            resources.GetString("cmbLanguage.Items1")});
            resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // chkStartWithWindows
            // 
            resources.ApplyResources(this.chkStartWithWindows, "chkStartWithWindows");
            this.chkStartWithWindows.Name = "chkStartWithWindows";
            this.chkStartWithWindows.UseVisualStyleBackColor = true;
            this.chkStartWithWindows.CheckedChanged += new System.EventHandler(this.chkStartWithWindows_CheckedChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            resources.ApplyResources(this.lblStatus, "lblStatus");
            // 
            // addtoolStripButton
            // 
            this.addtoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.addtoolStripButton, "addtoolStripButton");
            this.addtoolStripButton.Name = "addtoolStripButton";
            this.addtoolStripButton.Click += new System.EventHandler(this.addtoolStripButton_Click);
            // 
            // excludeToolStripButton
            // 
            this.excludeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.excludeToolStripButton, "excludeToolStripButton");
            this.excludeToolStripButton.Name = "excludeToolStripButton";
            this.excludeToolStripButton.Click += new System.EventHandler(this.deletetoolStripButton_Click);
            // 
            // externalViewerToolStripButton
            // 
            this.externalViewerToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.externalViewerToolStripButton, "externalViewerToolStripButton");
            this.externalViewerToolStripButton.Name = "externalViewerToolStripButton";
            this.externalViewerToolStripButton.Click += new System.EventHandler(this.viewtoolStripButton_Click);
            // 
            // setAsWallpaperToolButton
            // 
            this.setAsWallpaperToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.setAsWallpaperToolButton, "setAsWallpaperToolButton");
            this.setAsWallpaperToolButton.Name = "setAsWallpaperToolButton";
            this.setAsWallpaperToolButton.Click += new System.EventHandler(this.applytoolStripButton_Click);
            // 
            // exploretoolStripButton
            // 
            this.exploretoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.exploretoolStripButton, "exploretoolStripButton");
            this.exploretoolStripButton.Name = "exploretoolStripButton";
            this.exploretoolStripButton.Click += new System.EventHandler(this.exploretoolStripButton_Click);
            // 
            // listView1
            // 
            this.listView1.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.AllowDrop = true;
            this.listView1.ContextMenuStrip = this.ListviewContextMenuStrip;
            this.listView1.HideSelection = false;
            this.listView1.LargeImageList = this.ilThumbs;
            this.listView1.Name = "listView1";
            this.listView1.ShowGroups = false;
            this.listView1.ShowItemToolTips = true;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.DoubleClick += new System.EventHandler(this.ExternalViewerToolStripMenuItem_Click);
            this.listView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
            this.listView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
            // 
            // hotkeyControl1
            // 
            this.hotkeyControl1.Hotkey = System.Windows.Forms.Keys.None;
            this.hotkeyControl1.HotkeyModifiers = System.Windows.Forms.Keys.None;
            resources.ApplyResources(this.hotkeyControl1, "hotkeyControl1");
            this.hotkeyControl1.Name = "hotkeyControl1";
            this.hotkeyControl1.TextChanged += new System.EventHandler(this.hotkeyControl1_TextChanged);
            // 
            // ConfigForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnClose);
            this.Name = "ConfigForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
            this.ListviewContextMenuStrip.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Builds the controls only; it reads no settings and attaches no DummyForm.
        /// </summary>
        public ConfigForm()
        {
            InitializeComponent();
        }

        public ConfigForm(DummyForm pDummyForm)
        {

            // Stays true until LoadConfiguration has been queued, so every handler fired by the
            // assignments below skips its cfg write.
            Loading = true;
            InitializeComponent();
            this.Text = Application.ProductName + " settings";
            FormWithTimer = pDummyForm;
            // Pause the slideshow while settings are edited; ConfigForm_FormClosed re-enables it.
            FormWithTimer.ActionTimer.Enabled = false;
            FormWithTimer.lConfigShown = true;

            string s = "";
            chkStopOnBattery.Checked = cfg.GetSettings("stoponbattery", "0").Equals("1");

            //read default settings
            string TileWallpaper = cfg.GetSettings("TileWallpaper", "0");
            // Layout is stored as the TileWallpaper/WallpaperStyle pair and mapped to a combo
            // index here; GetImageLayoutParams does the reverse when saving.
            string WallpaperStyle = cfg.GetSettings("WallpaperStyle", "10");
            cmbImageLayout.SelectedIndex = Wallpaper.GetcmbImageLayoutIndex(TileWallpaper, WallpaperStyle);
            s = cfg.GetSettings("Interval", "");
            // An empty value falls back to the minimum, 1; a stored number must parse and lie
            // within 1..60, or the Value setter throws.
            nudInterval.Value = s.Length == 0 ? nudInterval.Minimum : int.Parse(s);
            s = cfg.GetSettings("IntervalMeasure", "1");
            // Index 1 is the default unit; a stored index must exist among the three items.
            cmbIntervalMeasure.SelectedIndex = s.Length == 0 ? 1 : int.Parse(s);
            chkOnInterval.Checked = cfg.GetSettings("OnInterval", "1").Equals("1");
            // Called directly because CheckedChanged does not fire when the stored value matches
            // the checkbox's initial unchecked state, yet the interval controls' Enabled state
            // must still follow it.
            chkOnInterval_CheckedChanged(chkOnInterval, null);
            chkOnStartup.Checked = cfg.GetSettings("OnStartup", "0").Equals("1");
            chkRandomOrder.Checked = cfg.GetSettings("RandomOrder", "0").Equals("1");
            chkRegisterHotkey.Checked = cfg.GetSettings("RegisterHotkey", "0").Equals("1");
            // Same reason: the modifier checkboxes and hotkey box must be enabled only when hotkey
            // registration is on.
            chkRegisterHotkey_CheckedChanged(chkRegisterHotkey, null);
            chkSHIFT.Checked = cfg.GetSettings("SHIFT", "0").Equals("1");
            chkCTRL.Checked = cfg.GetSettings("CTRL", "0").Equals("1");
            chkALT.Checked = cfg.GetSettings("ALT", "0").Equals("1");
            chkWIN.Checked = cfg.GetSettings("WIN", "0").Equals("1");
            s = cfg.GetSettings("Hotkey", "0");
            // The hotkey is stored as the integer value of the Keys enum.
            hotkeyControl1.Hotkey = (Keys)int.Parse(s.Length > 0 ? s : "0");
            s = cfg.GetSettings("Language", "0");
            // Setting the index raises cmbLanguage_SelectedIndexChanged, which switches the UI
            // culture and retranslates the form even while Loading is true.
            cmbLanguage.SelectedIndex = s.Length == 0 ? 0 : int.Parse(s);
            s = cfg.GetSettings("DefaultAction", "0");
            cmbDefaultAction.SelectedIndex = s.Length == 0 ? 0 : int.Parse(s);

            //read Start with Windows setting
            RegistryKey objRegistryKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            // Start with Windows reads as on only when the Run value equals the exact schtasks
            // command written by chkStartWithWindows_CheckedChanged; a missing value reads as the
            // empty default.
            chkStartWithWindows.Checked = (string)objRegistryKey.GetValue(Application.ProductName, "") == "schtasks.exe /RUN /TN " + Application.ProductName;
            objRegistryKey.Close();

            // Queues the stored images; they arrive after the constructor returns, one per timer1
            // tick.
            LoadConfiguration();
            Loading = false;
        }

        /// <summary>
        /// Clears the list and reloads file paths from every value under the Wallpapers subkey,
        /// skipping empty ones. It passes false because these paths already come from the registry.
        /// </summary>
        public void LoadConfiguration()
        {
            //delete previous state
            listView1.Items.Clear();
            // Local list, separate from the arlFiles field that FillListView fills.
            ArrayList arlFiles = new ArrayList();
            //read previous state from registry
            string old_regkey = cfg.cRegistryPath;
            cfg.cRegistryPath += "\\Wallpapers";
            foreach (string s in cfg.GetAllValues())
            {
                if (s.Length > 0) arlFiles.Add(s);
            }
            // Restored before FillListView so later cfg calls use the main key.
            cfg.cRegistryPath = old_regkey;
            FillListView(arlFiles.ToArray(typeof(string)) as string[], false);
        }

        /// <summary>
        /// Keeps only paths that exist now and replaces any pending queue. It then disables the
        /// list, shows the progress bar and lets timer1 add the files one at a time. With nothing
        /// left, the first tick just re-enables the list and updates the status.
        /// </summary>
        private void FillListView(string[] files, bool lSaveToFile)
        {
            arlFiles = new ArrayList();
            foreach (string s in files)
            {
                if (File.Exists(s))
                {
                    arlFiles.Add(s);
                }
            }
            //turn off listview refresh and prepare progressbar
            listView1.Enabled = false;
            listView1.SuspendLayout();
            progressBar1.Visible = true;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Step = 10;
            this._lSaveToFile = lSaveToFile;
            this._arlFilesMaxCount = arlFiles.Count;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Adds one file. When saving, a file whose name is already a value in the Wallpapers
        /// subkey is skipped; otherwise its name and full path are stored. A 109×85 thumbnail is
        /// then added with the file name as its image key.
        /// </summary>
        private void _LVItemAdd(string cFile)
        {
            string old_regkey = cfg.cRegistryPath;
            cfg.cRegistryPath += "\\Wallpapers";
            string cFileName = Path.GetFileName(cFile);
            // The non-short-circuit & still calls GetSettings when not saving, but the skip only
            // applies when saving. Because the key is the bare file name, C:\a\x.jpg and
            // D:\b\x.jpg collide and the second one is dropped.
            if (cfg.GetSettings(cFileName, "").Length > 0 & _lSaveToFile)
            {
                cfg.cRegistryPath = old_regkey;
                return;
            }
            if (_lSaveToFile)
            {
                cfg.SetSettings(cFileName, cFile);
            }
            cfg.cRegistryPath = old_regkey;
            // The source image is disposed right after the thumbnail is made; an unreadable file
            // throws here, and timer1_Tick swallows the exception.
            Image oImage = Image.FromFile(cFile);
            Image oThumbNail = oImage.GetThumbnailImage(109, 85, null, new IntPtr());
            oImage.Dispose();
            ilThumbs.Images.Add(cFileName, oThumbNail);
            ListViewItem lvi = new ListViewItem(cFileName, cFileName);
            lvi.ToolTipText = cFile;
            listView1.Items.Add(lvi);
        }

        /// <summary>
        /// Toolbar buttons forward to the matching menu handlers, so both paths share one
        /// implementation.
        /// </summary>
        private void deletetoolStripButton_Click(object sender, EventArgs e)
        {
            excludeToolStripMenuItem_Click(excludeToolStripMenuItem, null);
        }

        private void addtoolStripButton_Click(object sender, EventArgs e)
        {
            // Files picked here are saved to the registry as they are added.
            if (openFileDialog1.ShowDialog() == DialogResult.OK) FillListView(openFileDialog1.FileNames, true);
        }

        //drag & drop, DragEnter here
        void listView1_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, as a copy.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                return;
            }
            e.Effect = DragDropEffects.None;
        }

        //drag & drop, DragDrop here
        void listView1_DragDrop(object sender, DragEventArgs e)
        {
            ArrayList arlFiles = new ArrayList();

            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            foreach (string s in files)
            {
                // Keeps a file only if its extension appears as a pattern in
                // openFileDialog1.Filter. With a filter like "Images|*.jpg;*.png", lowered and
                // suffixed to "…*.png;", a file a.PNG gives "*.png;" and matches. The appended ";"
                // lets the last pattern match and stops "*.jp" from matching "*.jpg".
                if ((openFileDialog1.Filter.ToLower() + ";").Contains("*" + Path.GetExtension(s).ToLower() + ";")) arlFiles.Add(s);
            }
            FillListView(arlFiles.ToArray(typeof(string)) as string[], true);
        }

        /// <summary>
        /// Consumes one queued file per tick. When the queue is empty it stops itself, re-enables
        /// and lays out the list, hides the progress bar and shows the total.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (arlFiles.Count == 0)
            {
                timer1.Enabled = false;
                listView1.Enabled = true;
                listView1.ResumeLayout(false);
                listView1.PerformLayout();
                progressBar1.Visible = false;
                TotalImagesToStatus();
                return;
            }
            try
            {
                _LVItemAdd(arlFiles[0].ToString());
            }
            catch (Exception)
            {
                //not an image or not readable: skipped
            }
            // Progress counts the files done before this one: with 4 queued, the ticks show 0, 25,
            // 50 and 75 percent. The empty-queue branch above keeps this division from running
            // with a zero count.
            progressBar1.Value = (_arlFilesMaxCount - arlFiles.Count) * 100 / _arlFilesMaxCount;
            arlFiles.RemoveAt(0);
        }
        
        /// <summary>
        /// Hands the edited settings to the DummyForm in memory and resumes its timer; cfg was
        /// already updated by each handler.
        /// </summary>
        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //restart timer
            FormWithTimer.lConfigShown = false;
            FormWithTimer.ActionTimer.Enabled = true;
            FormWithTimer.lOnInterval = chkOnInterval.Checked;
            FormWithTimer.lStopOnBattery = chkStopOnBattery.Checked;
            FormWithTimer.iLanguage = cmbLanguage.SelectedIndex;
            FormWithTimer.iDefaultAction = cmbDefaultAction.SelectedIndex;
            // Each checked modifier adds its ModKeys flag; for example, CTRL and ALT checked gives
            // Alt | Control.
            FormWithTimer.DummyModKeys =
                (chkALT.Checked ? ModKeys.Alt : ModKeys.None) |
                (chkCTRL.Checked ? ModKeys.Control : ModKeys.None) |
                (chkWIN.Checked ? ModKeys.Win : ModKeys.None) |
                (chkSHIFT.Checked ? ModKeys.Shift : ModKeys.None);
            FormWithTimer.DummyHotkey = hotkeyControl1.Hotkey;
            // Registration is only requested here; an unchecked box makes no call to the
            // DummyForm.
            if (chkRegisterHotkey.Checked)
                FormWithTimer.RegisterHotkey();
        }


        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each settings handler from here on writes its control's value to cfg immediately, as "1"
        /// or "0" for checkboxes, unless the constructor is still loading.
        /// </summary>
        private void chkStopOnBattery_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("stoponbattery", chkStopOnBattery.Checked ? "1" : "0");
        }

        /// <summary>
        /// The layout pair is computed even while loading but is saved only afterward.
        /// </summary>
        private void cmbImageLayout_SelectedIndexChanged(object sender, EventArgs e)
        {
            string TileWallpaper = null, WallpaperStyle = null;
            Wallpaper.GetImageLayoutParams(cmbImageLayout.SelectedIndex, out TileWallpaper, out WallpaperStyle);
            if (!Loading)
            {
                cfg.SetSettings("TileWallpaper", TileWallpaper);
                cfg.SetSettings("WallpaperStyle", WallpaperStyle);
            }
        }

        /// <summary>
        /// Also wired to cmbIntervalMeasure, so the amount and the unit are always saved together.
        /// </summary>
        private void nudInterval_ValueChanged(object sender, EventArgs e)
        {

            if (!Loading)
            {
                cfg.SetSettings("Interval", nudInterval.Value.ToString());
                cfg.SetSettings("IntervalMeasure", cmbIntervalMeasure.SelectedIndex.ToString());
            }
        }

        private void chkInterval_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading)
            {
                cfg.SetSettings("OnInterval", nudInterval.Value.ToString());
            }
        }

        /// <summary>
        /// Enables the amount and unit only while interval switching is on; this part also runs
        /// during loading.
        /// </summary>
        private void chkOnInterval_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("OnInterval", chkOnInterval.Checked ? "1" : "0");
            nudInterval.Enabled = chkOnInterval.Checked;
            cmbIntervalMeasure.Enabled = chkOnInterval.Checked;
        }

        private void chkOnStartup_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading)
            {
                cfg.SetSettings("OnStartup", chkOnStartup.Checked ? "1" : "0");
            }
        }

        private void chkRandomOrder_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading)
            {
                cfg.SetSettings("RandomOrder", chkRandomOrder.Checked ? "1" : "0");
            }
        }

        /// <summary>
        /// Turning on creates a task through ElevatedTask and a Run value that starts it through
        /// schtasks. Turning off removes only the Run value, and the false argument makes a missing
        /// value no error.
        /// </summary>
        private void chkStartWithWindows_CheckedChanged(object sender, EventArgs e)
        {
            if (Loading) return;
            ElevatedTask et = new ElevatedTask();
            RegistryKey objRegistryKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (chkStartWithWindows.Checked)
            {
                et.CreateTask(Application.ExecutablePath, Application.ProductName, true);
                objRegistryKey.SetValue(Application.ProductName, "schtasks.exe /RUN /TN " + Application.ProductName);
            }
            else
            {
                objRegistryKey.DeleteValue(Application.ProductName, false);
            }
            objRegistryKey.Close();
        }

        /// <summary>
        /// Asks for confirmation with a message built from resource strings (the file name for one
        /// item, the count for several). It then deletes each selected file's value from the
        /// Wallpapers subkey and removes its list item.
        /// </summary>
        private void excludeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 0) return;
            if (MessageBox.Show(rmStrings.GetString("exclude1") + " " + (this.listView1.SelectedItems.Count == 1 ?
                rmStrings.GetString("exclude2") + " " + this.listView1.SelectedItems[0].Text :
                rmStrings.GetString("exclude3") + " (" + this.listView1.SelectedItems.Count.ToString() + ")") + "?",
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            string old_regkey = cfg.cRegistryPath;
            cfg.cRegistryPath += "\\Wallpapers";
            foreach (ListViewItem lvi in this.listView1.SelectedItems)
            {
                cfg.DeleteSettings(lvi.Text);
                this.listView1.Items.Remove(lvi);
            }
            cfg.cRegistryPath = old_regkey;
            TotalImagesToStatus();
        }

        private void exploreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 0) return;
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = "explorer.exe";
            // explorer /select opens the folder with the file highlighted; quotes are stripped
            // from the path so the added quotes stay balanced.
            info.Arguments = "/select, \"" + this.listView1.SelectedItems[0].ToolTipText.Replace("\"", "") + "\"";
            System.Diagnostics.Process.Start(info);
        }

        private void ExternalViewerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 0) return;
            // Hands the full path, kept in ToolTipText, to Process.Start.
            System.Diagnostics.Process.Start(this.listView1.SelectedItems[0].ToolTipText);
        }

        /// <summary>
        /// Saves the index and switches the thread's UI culture, so the ResourceManagers resolve
        /// the matching resources. It then retranslates the controls, toolbar and combo items; any
        /// other index leaves the culture as it is.
        /// </summary>
        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("Language", cmbLanguage.SelectedIndex.ToString());
            switch (cmbLanguage.SelectedIndex)
            {
                case 0:
                    Thread.CurrentThread.CurrentUICulture = EnCultureControls;
                    break;
                case 1:
                    Thread.CurrentThread.CurrentUICulture = RuCultureControls;
                    break;
            }
            ChangeControlsLanguage(this);
            ChangeToolbarLanguage();
            ChangeComboboxesLanguage();
        }

        /// <summary>
        /// Applies the first selected image with the layout currently in the combo, then records
        /// the time (via DateTime.ToBinary) and the path as the last change.
        /// </summary>
        private void SetAsWallpaperToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 0) return;
            string TileWallpaper = null, WallpaperStyle = null;
            Wallpaper.GetImageLayoutParams(cmbImageLayout.SelectedIndex, out TileWallpaper, out WallpaperStyle);
            Wallpaper.SetWallpaper(this.listView1.SelectedItems[0].ToolTipText, TileWallpaper, WallpaperStyle);
            cfg.SetSettings("LastChange", DateTime.Now.ToBinary().ToString());
            cfg.SetSettings("LastImage", this.listView1.SelectedItems[0].ToolTipText);
        }

        private void applytoolStripButton_Click(object sender, EventArgs e)
        {
            SetAsWallpaperToolStripMenuItem_Click(setAsWallpaperToolStripMenuItem, null);
        }

        /// <summary>
        /// Enables or disables the modifier checkboxes and the hotkey box together with the switch.
        /// </summary>
        private void chkRegisterHotkey_CheckedChanged(object sender, EventArgs e)
        {
            bool lChecked = chkRegisterHotkey.Checked;
            chkALT.Enabled = lChecked;
            chkCTRL.Enabled = lChecked;
            chkWIN.Enabled = lChecked;
            chkSHIFT.Enabled = lChecked;
            hotkeyControl1.Enabled = lChecked;
            if (!Loading) cfg.SetSettings("RegisterHotkey", lChecked ? "1" : "0");
        }

        private void chkCTRL_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("CTRL", chkCTRL.Checked ? "1" : "0");
        }

        private void chkWIN_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("WIN", chkWIN.Checked ? "1" : "0");
        }

        private void chkALT_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("ALT", chkALT.Checked ? "1" : "0");
        }

        private void chkSHIFT_CheckedChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("SHIFT", chkSHIFT.Checked ? "1" : "0");
        }

        /// <summary>
        /// The hotkey is saved on TextChanged as the integer Keys value, matching the parse in the
        /// constructor.
        /// </summary>
        private void hotkeyControl1_TextChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("Hotkey", ((int)hotkeyControl1.Hotkey).ToString());
        }

        private void cmbDefaultAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!Loading) cfg.SetSettings("DefaultAction", cmbDefaultAction.SelectedIndex.ToString());
        }

        /// <summary>
        /// Each of the three combos takes its item texts from one semicolon-separated resource
        /// string named after the combo, replaced in place by index; "A;B" sets item 0 to A and
        /// item 1 to B. A missing string leaves the items unchanged.
        /// </summary>
        private void ChangeComboboxesLanguage()
        {
            foreach (ComboBox cb in new ComboBox[] {
                this.cmbDefaultAction,
                this.cmbImageLayout,
                this.cmbIntervalMeasure})
            {
                string buff = rmCombo.GetString(cb.Name);
                if (!string.IsNullOrEmpty(buff))
                {
                    string[] buffArray = buff.Split(new char[] { ';' });
                    for (int i = 0; i < buffArray.Length; i++)
                    {
                        cb.Items[i] = buffArray[i];
                    }
                }
            }
        }
        /// <summary>
        /// Sets the text of a control and, recursively, of everything under it from the resource
        /// entry named after each control; controls without an entry keep their text.
        /// </summary>
        private void ChangeControlsLanguage(Control pControl)
        {
            string buff = rmControls.GetString(pControl.Name);
            if (!string.IsNullOrEmpty(buff)) pControl.Text = buff;
            foreach (Control control in pControl.Controls)
            {
                buff = rmControls.GetString(control.Name);
                if (!string.IsNullOrEmpty(buff)) control.Text = buff;
                ChangeControlsLanguage(control);
            }
        }

        /// <summary>
        /// Translates only ToolStripButton items, skipping separators by type name, then copies
        /// each button's text to its context-menu twin so the menu and toolbar read the same.
        /// </summary>
        private void ChangeToolbarLanguage()
        {
            string buff;
            foreach (ToolStripItem tsb in toolStrip1.Items)
            {
                if (tsb.GetType().Name == "ToolStripButton")
                {
                    buff = rmControls.GetString(tsb.Name);
                    if (!string.IsNullOrEmpty(buff)) tsb.Text = buff;
                }
                externalViewerToolStripMenuItem.Text = externalViewerToolStripButton.Text;
                setAsWallpaperToolStripMenuItem.Text = setAsWallpaperToolButton.Text;
                excludeToolStripMenuItem.Text = excludeToolStripButton.Text;
                exploreToolStripMenuItem.Text = exploretoolStripButton.Text;
            }
        }

        /// <summary>
        /// Status line: the resource prefix plus the current number of list items.
        /// </summary>
        private void TotalImagesToStatus()
        {
            lblStatus.Text = rmStrings.GetString("totalimages") + " " + listView1.Items.Count.ToString();
        }

        private void viewtoolStripButton_Click(object sender, EventArgs e)
        {
            ExternalViewerToolStripMenuItem_Click(externalViewerToolStripMenuItem, null);
        }

        private void exploretoolStripButton_Click(object sender, EventArgs e)
        {
            exploreToolStripMenuItem_Click(exploreToolStripMenuItem, null);
        }
    }
}
