/*
 * Runs the main window of a configuration workbench for a serial-connected SMS controller, with
 * one display panel per configuration area that all share a single PacketHandler and are swapped
 * into the right-hand background panel as task items are clicked. Two WinForms timers drive the
 * device work. The 300 ms connection timer polls the splash screen's device search, opens the port
 * and asks whether to read or write. The 500 ms load timer then steps through each panel, calling
 * its LoadRTUData or SaveRTUData by reflection, and waits for LoadRTUDataComplete before moving
 * on. A modal please-wait form blocks the window until that sequence reaches End. Balloon-help
 * storyboards, extra system-menu commands, Q48 INI save and load, and firmware flashing sit on
 * top, with help progress kept in the current user's registry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using Microsoft.Win32;

namespace SMSRTUConfig
{
	/// <summary>
	/// MCC 9 Config Tool Main form
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Drives the panel sequence in LoadData_Tick. It is started on load, on connect, after a
		/// file load and after a factory default, and ClosePleaseWaitWindow stops it. TimerLoadOff
		/// and TimerLoadOn detach and reattach its Tick handler as a pair.
		/// </summary>
		private System.Windows.Forms.Timer _tmrLoadData = new System.Windows.Forms.Timer();
		/// <summary>
		/// Ticks every 300 ms into ConnectionTest_Tick for the life of the form. eConnTest decides
		/// whether a tick does anything.
		/// </summary>
		private System.Windows.Forms.Timer _tmrConnectionTest = new System.Windows.Forms.Timer();
		/// <summary>
		/// Shown modally once at load, then reused as the port finder: SearchForDevice,
		/// IsSearchComplete, GetPort and GetLastAttemptedPort all come from it.
		/// </summary>
		private Splash mSplashScreen = new Splash();
		/// <summary>
		/// Name of the open serial port. Empty means offline, and ModuleIsOnline tests nothing
		/// else, so every path that closes or loses the port must also clear this string.
		/// </summary>
		private string mCommPort = string.Empty;
		/// <summary>
		/// Direction of the next panel sequence. True makes InitialisePanel call each panel's
		/// LoadRTUData (device to panels); false calls SaveRTUData (panels to device). The value is
		/// also handed to the please-wait form through SetLoading.
		/// </summary>
		private bool _loadRTUData = true;

		// System menu
		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
		/// <summary>
		/// user32 imports. InsertMenu with MF_BYPOSITION adds an item at a zero-based position, and
		/// ModifyMenu rewrites the item at a position; that is how the check marks and the disabled
		/// state are toggled later.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);
		[DllImport("user32.dll")]
		private static extern int ModifyMenu(IntPtr hMenu, int wPosition, int wFlags, int newPos, string text);

		/// <summary>
		/// Standard Win32 message and menu-flag values, OR'd together at each call. MF_STRING is
		/// zero, so leaving it out of a flag set changes nothing.
		/// </summary>
		private const int WM_SYSCOMMAND = 0x112;
		private const int MF_DISABLED = 0x1;
		private const int MF_CHECKED = 0x8;
		private const int MF_SEPARATOR = 0x800;
		private const int MF_BYPOSITION = 0x400;
		private const int MF_STRING = 0x0;

		/// <summary>
		/// Command IDs of the added system-menu items. WndProc compares the WParam of WM_SYSCOMMAND
		/// against these to route the click.
		/// </summary>
		private const int IDM_RESETBALLOON = 1000;
		private const int IDM_ENABLEBALLOON = 1001;
		private const int IDM_FACTORYDEFAULT = 1002;
		private const int IDM_DIAGNOSTICS = 1003;
        private const int IDM_REPROGRAM = 1004;

		/// <summary>
		/// WndProc closes the serial port when a WM_DEVICECHANGE arrives whose WParam is
		/// DBT_DEVICEREMOVECOMPLETE.
		/// </summary>
		private const int WM_DEVICECHANGE = 0x0219; //Device change event
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; //Device removed 

		/// <summary>
		/// Zero-based positions at which InitialiseSystemMenu inserts the balloon-help and
		/// diagnostics items. ModifyMenu addresses those items by these positions, so they must
		/// move in step if an item is inserted before them.
		/// </summary>
		private const int POS_ENABLEBALLOONHELP = 7;
		private const int POS_TOGGLEDIAGNOSTICS = 11;

		// MCC9 Code START
		private string _countryPrefix = "64";
		/// <summary>
		/// Diagnostics log folder under the common application-data folder. The constructor creates
		/// it, and ToggleLogDiagnostics appends day-named .log files inside it.
		/// </summary>
		private string _logDiagPath = string.Empty;
		public string CountryPrefix
		{
			get { return _countryPrefix; }
			set { _countryPrefix = value; }
		}

		/// <summary>
		/// Added to the form's own Controls rather than to panelBackground, so the form-client
		/// points from ControlToClientPoint place it directly. Storyboards fill and show it, and
		/// ShowBalloonHelp hides it when nothing was set.
		/// </summary>
		private HelperModules.BalloonHelp mBalloon = new HelperModules.BalloonHelp();
		/// <summary>
		/// Read in the constructor from the DisableBalloonHelp registry value. Zero or missing
		/// means on. The system menu flips it.
		/// </summary>
		private bool _useBalloonHelp = true;
		private string[] doNames = new string[Constants.MaxDigital];
		// MCC9 Code END

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Left-hand task pane. The five point expandos (DI, DO, AI, AO, CP) start empty and get
		/// TaskItems at run time from expandos_Update, each named in the form "lblDI_Name3".
		/// </summary>
		private XPExplorerBar.TaskPane taskPane1;
		private System.Windows.Forms.Panel panelBackground;
		private XPExplorerBar.Expando expandoControlPanel;
		private XPExplorerBar.TaskItem tiSystem;
		private XPExplorerBar.TaskItem tiOverview;
		private XPExplorerBar.TaskItem tiUsers;
		private XPExplorerBar.Expando expandoDI;
		private XPExplorerBar.Expando expandoDO;
		private XPExplorerBar.Expando expandoAI;
		private XPExplorerBar.Expando expandoAO;
		private XPExplorerBar.Expando expandoControlPrograms;
		private System.Windows.Forms.Label panelHeading;
		private XPExplorerBar.TaskItem tiP2P;
		private XPExplorerBar.TaskItem tiFirmwareUpgrade;
		
		/// <summary>
		/// One panel per configuration area, all created in the constructor. InitialisePanel adds
		/// each to panelBackground during a load sequence, and after that they are only shown by
		/// BringToFront.
		/// </summary>
		DisplayUsers       mDisplayUsers;
		DisplaySystem      mDisplaySystem;
		DisplayOverview    mDisplayOverview;
		DisplayAnalogInput mDisplayAnalogInput;
		DisplayAnalogOutput mDisplayAnalogOutput;
		DisplayDigitalInput mDisplayDigitalInput;
		DisplayDigitalOutput mDisplayDigitalOutput;
		DisplayControlPrograms mDisplayControlPrograms;
		DisplayP2P mDisplayP2P;

		/// <summary>Current panel i.e. the one on show</summary>
		PanelNames mCurrentPanel = PanelNames.None;
		/// <summary>Name label of the point on show, e.g. "lblDI_Name3"</summary>
		string mCurrentPointLabel = string.Empty;
		/// <summary>
		/// Single packet handler shared by every panel. Its USBDisconnected and PacketReplyFailure
		/// events both switch the form to offline.
		/// </summary>
		PacketHandler mPacketHandler;
        /// <summary>
        /// Non-null while a modal sequence is running. ShowBalloonHelp returns early until
        /// ClosePleaseWaitWindow sets this back to null.
        /// </summary>
        private HelperModules.frmPleaseWait _frmPleaseWait;
		/// <summary>
		/// Exposed read-only through LogDiagnostics. ToggleLogDiagnostics forces it false unless
		/// _firmwareVer is above 1.2.
		/// </summary>
		private bool _logDiagnostics = false;
		/// <summary>
		/// Set through FirmwareVersion. Every set refreshes the diagnostics menu item, which stays
		/// disabled at 1.2 and below.
		/// </summary>
		private double _firmwareVer = 0;
        /// <summary>
        /// Firmware flasher. Its FlashComplete and FlashProgress events are wired in the
        /// constructor to FMHandler_FlashComplete and FMHandler_FlashProgress.
        /// </summary>
        private HelperModules.FlashMagicHandler _fmHandler;

		/// <summary>
		/// Passed unchanged through ShowPanel to the panels' InitialiseForm and InitialiseIOForm
		/// calls.
		/// </summary>
		public enum LabelEdit
		{
			None = 0,
			Name = 1,
			Units = 2
		}

		/// <summary>
		/// Held in mCurrentPanel. The switches in ShowPanel, UpdatePanelSize, UpdateConnectionMode,
		/// expandos_Update and ShowBalloonHelp key on these values.
		/// </summary>
		public enum PanelNames
		{
			None = 0,
			System = 1,
			Users = 2,
			Overview = 3,
			Messages = 4,
			Control = 5,
			DigitalInput = 6,
			DigitalOutput = 7,
			AnalogInput = 8,
			AnalogOutput = 9,
			P2P = 10
		}

		/// <summary>
		/// States of ConnectionTest_Tick. Idle starts a search when offline, and SearchingForPort
		/// waits for the splash search to end. The tick ignores JustFound and Found, so setting
		/// Found pauses detection while a dialog or flash runs, and setting Idle resumes it.
		/// </summary>
		private enum eConnTest
		{
			Idle = 0,
			SearchingForPort = 1,
			JustFound = 2,
			Found = 3
		}

		/// <summary>
		/// Order matters here. InitializeComponent must run first so panelHeading exists, and the
		/// packet handler is created before the panels that take it. Users and Overview come before
		/// the panels that receive them, and _useBalloonHelp is read before InitialiseSystemMenu,
		/// which sets the menu's check mark from it.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			// MCC9 Code START
            _logDiagPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "SMSC");
            // Created up front so the append in ToggleLogDiagnostics always has a directory to
            // write into.
            if (!System.IO.Directory.Exists(_logDiagPath))
            {
                System.IO.Directory.CreateDirectory(_logDiagPath);
            }
            mPacketHandler = new PacketHandler();
			mDisplayUsers = new DisplayUsers(this, mPacketHandler);
			mDisplayOverview = new DisplayOverview(this, mPacketHandler);
			mDisplaySystem = new DisplaySystem(this, mPacketHandler);
			mDisplayControlPrograms = new DisplayControlPrograms(this, mPacketHandler, mDisplayUsers, mDisplayOverview);
			mDisplayAnalogInput =  new DisplayAnalogInput(this, mPacketHandler, mDisplayUsers, mDisplayOverview);
			mDisplayAnalogOutput =  new DisplayAnalogOutput(this, mPacketHandler, mDisplayOverview);
			mDisplayDigitalInput =  new DisplayDigitalInput(this, mPacketHandler, mDisplayUsers, mDisplayOverview);
			mDisplayDigitalOutput =  new DisplayDigitalOutput(this, mPacketHandler, mDisplayOverview);
			mDisplayP2P = new DisplayP2P(this, mPacketHandler, mDisplayOverview);
			// The heading starts at the System panel's name, matching the panel that the first
			// load sequence brings to the front.
			panelHeading.Text = mDisplaySystem.PanelName();
			Controls.Add(mBalloon);
			mBalloon.Visible = false;
			mBalloon.ClickClose += new HelperModules.BalloonHelp.ClickCloseDelegate(mBalloon_ClickClose);
			InitialiseBalloonHelp();
			// ReadRegistryInt returns 0 for a missing or unparseable value, so balloon help is on
			// unless a nonzero value was stored.
			_useBalloonHelp = (ReadRegistryInt("DisableBalloonHelp") == 0);
			// Neither handler sets the connection test to Idle until its offline notice has been
			// dismissed.
			mPacketHandler.USBDisconnected += new USBDisconnectedDelegate(mPacketHandler_USBDisconnected);
            mPacketHandler.PacketReplyFailure += new PacketReplyFailureDelegate(mPacketHandler_PacketReplyFailure);
			// MCC9 Code END

			InitialiseSystemMenu();
            // FlashComplete and FlashProgress are the only links back from the flasher.
            // FirmwareUpdate waits on a modal please-wait that FlashComplete closes.
            _fmHandler = new HelperModules.FlashMagicHandler();
            _fmHandler.FlashComplete += new HelperModules.FlashMagicHandler.ThreadCompleteDelegate(FMHandler_FlashComplete);
            _fmHandler.FlashProgress += new HelperModules.FlashMagicHandler.ProgressUpdateDelegate(FMHandler_FlashProgress);

		}

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.taskPane1 = new XPExplorerBar.TaskPane();
			this.expandoControlPanel = new XPExplorerBar.Expando();
			this.tiSystem = new XPExplorerBar.TaskItem();
			this.tiOverview = new XPExplorerBar.TaskItem();
			this.tiUsers = new XPExplorerBar.TaskItem();
			this.tiP2P = new XPExplorerBar.TaskItem();
			this.tiFirmwareUpgrade = new XPExplorerBar.TaskItem();
			this.expandoDI = new XPExplorerBar.Expando();
			this.expandoDO = new XPExplorerBar.Expando();
			this.expandoAI = new XPExplorerBar.Expando();
			this.expandoAO = new XPExplorerBar.Expando();
			this.expandoControlPrograms = new XPExplorerBar.Expando();
			this.panelBackground = new System.Windows.Forms.Panel();
			this.panelHeading = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.taskPane1)).BeginInit();
			this.taskPane1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.expandoControlPanel)).BeginInit();
			this.expandoControlPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.expandoDI)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoDO)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoAI)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoAO)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoControlPrograms)).BeginInit();
			this.panelBackground.SuspendLayout();
			this.SuspendLayout();
			// 
			// taskPane1
			// 
			this.taskPane1.AutoScroll = true;
			this.taskPane1.AutoScrollMargin = new System.Drawing.Size(12, 12);
			this.taskPane1.Dock = System.Windows.Forms.DockStyle.Left;
			this.taskPane1.Expandos.AddRange(new XPExplorerBar.Expando[] {
				this.expandoControlPanel,
				this.expandoDI,
				this.expandoDO,
				this.expandoAI,
				this.expandoAO,
				this.expandoControlPrograms});
			this.taskPane1.Location = new System.Drawing.Point(0, 0);
			this.taskPane1.Name = "taskPane1";
			this.taskPane1.Size = new System.Drawing.Size(229, 689);
			this.taskPane1.TabIndex = 0;
			this.taskPane1.Text = "taskPane1";
			// 
			// expandoControlPanel
			// 
			this.expandoControlPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.expandoControlPanel.Animate = true;
			this.expandoControlPanel.AutoLayout = true;
			this.expandoControlPanel.CanCollapse = false;
			this.expandoControlPanel.CustomHeaderSettings.SpecialBorder = new XPExplorerBar.Border(15, 0, 0, 0);
			this.expandoControlPanel.ExpandedHeight = 165;
			this.expandoControlPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.expandoControlPanel.Items.AddRange(new System.Windows.Forms.Control[] {
				this.tiSystem,
				this.tiOverview,
				this.tiUsers,
				this.tiP2P,
				this.tiFirmwareUpgrade});
			this.expandoControlPanel.Location = new System.Drawing.Point(12, 12);
			this.expandoControlPanel.Name = "expandoControlPanel";
			this.expandoControlPanel.Size = new System.Drawing.Size(205, 165);
			this.expandoControlPanel.SpecialGroup = true;
			this.expandoControlPanel.TabIndex = 0;
			this.expandoControlPanel.Text = "Control Panel";
			this.expandoControlPanel.TitleImage = ((System.Drawing.Image)(resources.GetObject("expandoControlPanel.TitleImage")));
			// 
			// tiSystem
			// 
			this.tiSystem.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tiSystem.BackColor = System.Drawing.Color.Transparent;
			this.tiSystem.Image = null;
			this.tiSystem.Location = new System.Drawing.Point(12, 58);
			this.tiSystem.Name = "tiSystem";
			this.tiSystem.Size = new System.Drawing.Size(179, 16);
			this.tiSystem.TabIndex = 0;
			this.tiSystem.Text = "System Information";
			this.tiSystem.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.tiSystem.UseVisualStyleBackColor = false;
			this.tiSystem.Click += new System.EventHandler(this.tiSystem_Click);
			// 
			// tiOverview
			// 
			this.tiOverview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tiOverview.BackColor = System.Drawing.Color.Transparent;
			this.tiOverview.Image = null;
			this.tiOverview.Location = new System.Drawing.Point(12, 78);
			this.tiOverview.Name = "tiOverview";
			this.tiOverview.Size = new System.Drawing.Size(179, 16);
			this.tiOverview.TabIndex = 1;
			this.tiOverview.Text = "Live Status";
			this.tiOverview.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.tiOverview.UseVisualStyleBackColor = false;
			this.tiOverview.Click += new System.EventHandler(this.tiOverview_Click);
			// 
			// tiUsers
			// 
			this.tiUsers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tiUsers.BackColor = System.Drawing.Color.Transparent;
			this.tiUsers.Image = null;
			this.tiUsers.Location = new System.Drawing.Point(12, 98);
			this.tiUsers.Name = "tiUsers";
			this.tiUsers.Size = new System.Drawing.Size(179, 16);
			this.tiUsers.TabIndex = 3;
			this.tiUsers.Text = "Address Book";
			this.tiUsers.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.tiUsers.UseVisualStyleBackColor = false;
			this.tiUsers.Click += new System.EventHandler(this.tiUsers_Click);
			// 
			// tiP2P
			// 
			this.tiP2P.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tiP2P.BackColor = System.Drawing.Color.Transparent;
			this.tiP2P.Image = null;
			this.tiP2P.Location = new System.Drawing.Point(12, 118);
			this.tiP2P.Name = "tiP2P";
			this.tiP2P.Size = new System.Drawing.Size(179, 16);
			this.tiP2P.TabIndex = 4;
			this.tiP2P.Text = "P2P Configuration";
			this.tiP2P.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.tiP2P.UseVisualStyleBackColor = false;
			this.tiP2P.Click += new System.EventHandler(this.tiP2P_Click);
			// 
			// tiFirmwareUpgrade
			// 
			this.tiFirmwareUpgrade.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tiFirmwareUpgrade.BackColor = System.Drawing.Color.Transparent;
			this.tiFirmwareUpgrade.Image = null;
			this.tiFirmwareUpgrade.Location = new System.Drawing.Point(12, 138);
			this.tiFirmwareUpgrade.Name = "tiFirmwareUpgrade";
			this.tiFirmwareUpgrade.Size = new System.Drawing.Size(179, 16);
			this.tiFirmwareUpgrade.TabIndex = 5;
			this.tiFirmwareUpgrade.Text = "Firmware Upgrade";
			this.tiFirmwareUpgrade.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.tiFirmwareUpgrade.UseVisualStyleBackColor = false;
			this.tiFirmwareUpgrade.Click += new System.EventHandler(this.tiFirmwareUpgrade_Click);
			// 
			// expandoDI
			// 
			this.expandoDI.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.expandoDI.Animate = true;
			this.expandoDI.AutoLayout = true;
			this.expandoDI.Collapsed = true;
			this.expandoDI.CustomHeaderSettings.SpecialBorder = new XPExplorerBar.Border(15, 0, 0, 0);
			this.expandoDI.ExpandedHeight = 69;
			this.expandoDI.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.expandoDI.Location = new System.Drawing.Point(12, 189);
			this.expandoDI.Name = "expandoDI";
			this.expandoDI.Size = new System.Drawing.Size(205, 48);
			this.expandoDI.SpecialGroup = true;
			this.expandoDI.TabIndex = 1;
			this.expandoDI.Text = "Digital Inputs";
			this.expandoDI.TitleImage = ((System.Drawing.Image)(resources.GetObject("expandoDI.TitleImage")));
			// 
			// expandoDO
			// 
			this.expandoDO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.expandoDO.Animate = true;
			this.expandoDO.AutoLayout = true;
			this.expandoDO.Collapsed = true;
			this.expandoDO.CustomHeaderSettings.SpecialBorder = new XPExplorerBar.Border(15, 0, 0, 0);
			this.expandoDO.ExpandedHeight = 69;
			this.expandoDO.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.expandoDO.Location = new System.Drawing.Point(12, 249);
			this.expandoDO.Name = "expandoDO";
			this.expandoDO.Size = new System.Drawing.Size(205, 48);
			this.expandoDO.SpecialGroup = true;
			this.expandoDO.TabIndex = 2;
			this.expandoDO.Text = "Digital Outputs";
			this.expandoDO.TitleImage = ((System.Drawing.Image)(resources.GetObject("expandoDO.TitleImage")));
			// 
			// expandoAI
			// 
			this.expandoAI.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.expandoAI.Animate = true;
			this.expandoAI.AutoLayout = true;
			this.expandoAI.Collapsed = true;
			this.expandoAI.CustomHeaderSettings.SpecialBorder = new XPExplorerBar.Border(15, 0, 0, 0);
			this.expandoAI.ExpandedHeight = 69;
			this.expandoAI.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.expandoAI.Location = new System.Drawing.Point(12, 309);
			this.expandoAI.Name = "expandoAI";
			this.expandoAI.Size = new System.Drawing.Size(205, 48);
			this.expandoAI.SpecialGroup = true;
			this.expandoAI.TabIndex = 3;
			this.expandoAI.Text = "Analogue Inputs";
			this.expandoAI.TitleImage = ((System.Drawing.Image)(resources.GetObject("expandoAI.TitleImage")));
			// 
			// expandoAO
			// 
			this.expandoAO.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.expandoAO.Animate = true;
			this.expandoAO.AutoLayout = true;
			this.expandoAO.Collapsed = true;
			this.expandoAO.CustomHeaderSettings.SpecialBorder = new XPExplorerBar.Border(15, 0, 0, 0);
			this.expandoAO.ExpandedHeight = 69;
			this.expandoAO.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.expandoAO.Location = new System.Drawing.Point(12, 369);
			this.expandoAO.Name = "expandoAO";
			this.expandoAO.Size = new System.Drawing.Size(205, 48);
			this.expandoAO.SpecialGroup = true;
			this.expandoAO.TabIndex = 4;
			this.expandoAO.Text = "Analogue Outputs";
			this.expandoAO.TitleImage = ((System.Drawing.Image)(resources.GetObject("expandoAO.TitleImage")));
			// 
			// expandoControlPrograms
			// 
			this.expandoControlPrograms.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.expandoControlPrograms.Animate = true;
			this.expandoControlPrograms.AutoLayout = true;
			this.expandoControlPrograms.Collapsed = true;
			this.expandoControlPrograms.CustomHeaderSettings.SpecialBorder = new XPExplorerBar.Border(15, 0, 0, 0);
			this.expandoControlPrograms.ExpandedHeight = 69;
			this.expandoControlPrograms.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.expandoControlPrograms.Location = new System.Drawing.Point(12, 429);
			this.expandoControlPrograms.Name = "expandoControlPrograms";
			this.expandoControlPrograms.Size = new System.Drawing.Size(205, 48);
			this.expandoControlPrograms.SpecialGroup = true;
			this.expandoControlPrograms.TabIndex = 5;
			this.expandoControlPrograms.Text = "Control Programs";
			this.expandoControlPrograms.TitleImage = ((System.Drawing.Image)(resources.GetObject("expandoControlPrograms.TitleImage")));
			// 
			// panelBackground
			// 
			this.panelBackground.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
			this.panelBackground.Controls.Add(this.panelHeading);
			this.panelBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBackground.Location = new System.Drawing.Point(229, 0);
			this.panelBackground.Name = "panelBackground";
			this.panelBackground.Size = new System.Drawing.Size(765, 689);
			this.panelBackground.TabIndex = 1;
			this.panelBackground.SizeChanged += new System.EventHandler(this.panelBackground_SizeChanged);
			// 
			// panelHeading
			// 
			this.panelHeading.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panelHeading.AutoEllipsis = true;
			this.panelHeading.BackColor = System.Drawing.Color.Transparent;
			this.panelHeading.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panelHeading.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
			this.panelHeading.Location = new System.Drawing.Point(22, 12);
			this.panelHeading.Name = "panelHeading";
			this.panelHeading.Size = new System.Drawing.Size(723, 32);
			this.panelHeading.TabIndex = 3;
			this.panelHeading.Text = "Heading";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(994, 689);
			this.Controls.Add(this.panelBackground);
			this.Controls.Add(this.taskPane1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(1000, 716);
			this.Name = "MainForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "SMS Messenger Workbench";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.taskPane1)).EndInit();
			this.taskPane1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.expandoControlPanel)).EndInit();
			this.expandoControlPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.expandoDI)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoDO)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoAI)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoAO)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.expandoControlPrograms)).EndInit();
			this.panelBackground.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// ShowDialog blocks until the splash closes, and OpenPort then takes whatever port it
		/// found. The load timer starts whether or not a port opened, so the panels are always
		/// added to panelBackground. The sequence only leaves each Busy step when
		/// LoadRTUDataComplete or LoadRTUDataFailed is called.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			mSplashScreen.ShowDialog();
			_loadRTUData = true;
            OpenPort();
            _loadState = eLoadState.System;
            // At most one sequence step starts per 500 ms tick.
            _tmrLoadData.Interval = 500;
            _tmrLoadData.Tick += new System.EventHandler(LoadData_Tick);
            _tmrLoadData.Start();
            _tmrConnectionTest.Interval = 300;
            _tmrConnectionTest.Tick += new System.EventHandler(ConnectionTest_Tick);
            _tmrConnectionTest.Start();
		}

		/// <summary>
		/// Saving on close lets each storyboard resume at the same step next run;
		/// InitialiseBalloonHelp reads these values back.
		/// </summary>
		private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
            SaveBalloonHelpStatus();
		}

		public PanelNames GetCurrentPanel()
		{
			return mCurrentPanel;
		}

        #region Hardware Detect
        // MCC9 Code START
        public bool ModuleIsOnline()
        {
            // Online means only that a port name is held. It says nothing about whether the device
            // is still answering.
            return (mCommPort != string.Empty);
        }

        /// <summary>
        /// True only between the moment a search completes and the moment the read/write prompt
        /// returns, because 509 sets JustFound and 520 replaces it with Found after the modal
        /// dialog closes.
        /// </summary>
        public bool JustConnected()
        {
            if (_connTestState == eConnTest.JustFound) return true;
            return false;
        }

        private eConnTest _connTestState = eConnTest.Idle;

        /// <summary>
        /// Trace: in Idle while offline, the state goes to SearchingForPort and the splash search
        /// starts. Later ticks wait for IsSearchComplete, then set JustFound and open the port.
        /// WinForms timers keep firing inside modal dialogs, and the JustFound and Found cases
        /// doing nothing is what stops those ticks from re-entering this code.
        /// </summary>
        private void ConnectionTest_Tick(object sender, EventArgs e)
        {
            switch (_connTestState)
            {
                case eConnTest.Idle:
                    if (!ModuleIsOnline())
                    {
                        _connTestState = eConnTest.SearchingForPort;
                        mSplashScreen.SearchForDevice();
                    }
                    break;
                case eConnTest.SearchingForPort:
                    if (mSplashScreen.IsSearchComplete())
                    {
                        // Set before OpenPort and the modal prompt, so ticks arriving during the
                        // prompt's message loop land in the empty JustFound case.
                        _connTestState = eConnTest.JustFound;
                        OpenPort();
                        if (ModuleIsOnline())
                        {
                            // The users panel timer is paused while the prompt and the load run,
                            // and restored below whatever the user chooses.
                            mDisplayUsers.TimerOff();
                            // Restores a minimised window so the prompt below can be seen.
                            if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
                            mBalloon.Hide(); // Hide it as the message needs to show now
                            // The prompt offers three buttons. OK is treated as Read; any other
                            // non-Cancel result is treated as Write.
                            Infobox.InfoBox ReadWritePrompt = new Infobox.InfoBox("SMS Messenger detected", "Would you like to read the configuration from the device or write the configuration to the device?", Infobox.InfoBox.IconType.ICON_QUESTION, "Read", "Write", "Cancel");
                            DialogResult Result = ReadWritePrompt.ShowDialog();
                            // Stays Found after the choice. Only disconnect, failure or flash
                            // paths later set Idle again.
                            _connTestState = eConnTest.Found;
                            UseWaitCursor = false;
                            if (Result != DialogResult.Cancel)
                            {
                                if (Result == DialogResult.OK)
                                {
                                    _loadRTUData = true;
                                    // These two calls happen only on the read path. The write path
                                    // leaves both panels as they are.
                                    mDisplayUsers.TurnOffQ48Write();
                                    mDisplayP2P.UnsubscribeToEvents();
                                }
                                else
                                {
                                    _loadRTUData = false;
                                }
                                // Restarts the sequence from System in the chosen direction.
                                // ShowDialog blocks until ClosePleaseWaitWindow closes it at End,
                                // and only then does 540 run.
                                _loadState = eLoadState.System;
                                _tmrLoadData.Start();
                                _frmPleaseWait = new HelperModules.frmPleaseWait();
                                _frmPleaseWait.SetLoading(_loadRTUData);
                                _frmPleaseWait.ShowDialog();
                            }
                            // Runs after Cancel as well, so the users timer is always switched
                            // back on.
                            mDisplayUsers.TimerOn();
                        }
                        else
                        {
                            // The port did not open. Idle makes the next tick start a new search;
                            // UpdateConnectionMode(true) inside OpenPort has already done the
                            // same.
                            _connTestState = eConnTest.Idle;
                        }
                    }
                    break;
                case eConnTest.JustFound:
                    break;
                case eConnTest.Found:
                    break;
            }
        }
        // MCC9 Code END

        // MCC9 Code START
        private void OpenPort()
        {
            // Takes the splash's last found port; empty means none. A failed open clears the name
            // again so ModuleIsOnline stays false. UpdateConnectionMode(true) then refreshes the
            // title and, when offline, sets the connection test to Idle.
            mCommPort = mSplashScreen.GetPort();
            if (ModuleIsOnline())
            {
                if (mPacketHandler.OpenSerialPort(mCommPort))
                {
                    // The wait cursor stays until the prompt returns or ClosePleaseWaitWindow
                    // clears it.
                    this.UseWaitCursor = true;
                }
                else
                {
                    mCommPort = string.Empty;
                }
            }
            UpdateConnectionMode(true);
        }
        // MCC9 Code END
        #endregion

		#region Panel Size
		private void panelBackground_SizeChanged(object sender, System.EventArgs e)
		{
			// Skipped while minimised. At that point the background panel's size is not
			// meaningful, and the current panel would be laid out to it. Also skipped while
			// InitializeComponent auto-scales the form, before the panels exist.
			if (WindowState != FormWindowState.Minimized && mDisplaySystem != null)
			{
				UpdatePanelSize();
			}
		}

		/// <summary>
		/// Falls back to the System panel for None and for any value without a case. Geometry
		/// matches InitialisePanel. Example: with a 765x689 background and the heading at Left 22
		/// and Bottom 44 (top 12 plus height 32), the panel goes to (22,44) with size 743x645.
		/// </summary>
		private void UpdatePanelSize()
		{
			UserControl CurrentPanel = mDisplaySystem;
			switch (mCurrentPanel)
			{
				case PanelNames.Users:
                    CurrentPanel = mDisplayUsers;
					break;
				case PanelNames.Overview:
                    CurrentPanel = mDisplayOverview;
					break;
				case PanelNames.Control:
                    CurrentPanel = mDisplayControlPrograms;
					break;
                case PanelNames.DigitalInput:
                    CurrentPanel = mDisplayDigitalInput;
					break;
				case PanelNames.DigitalOutput:
                    CurrentPanel = mDisplayDigitalOutput;
					break;
				case PanelNames.AnalogInput:
                    CurrentPanel = mDisplayAnalogInput;
					break;
				case PanelNames.AnalogOutput:
                    CurrentPanel = mDisplayAnalogOutput;
					break;
				case PanelNames.P2P:
                    CurrentPanel = mDisplayP2P;
					break;
			}
            // Only the panel on show is resized. The others keep their last size until they are
            // shown through ShowPanel.
            CurrentPanel.Top = panelHeading.Bottom;
            CurrentPanel.Left = panelHeading.Left;
            CurrentPanel.Width = panelBackground.Width - panelHeading.Left;
            CurrentPanel.Height = panelBackground.Height - panelHeading.Bottom;
		}

		#endregion

        #region ClosePleaseWaitWindow
        /// <summary>
        /// Closing the form ends its modal ShowDialog, which returns control to whichever method
        /// opened it. The load timer also stops here, so any later sequence must call Start again.
        /// Nulling the field lets ShowBalloonHelp run again.
        /// </summary>
        private void ClosePleaseWaitWindow()
        {
            if (_frmPleaseWait != null)
            {
                _frmPleaseWait.Close();
                _frmPleaseWait = null;
            }
            this.UseWaitCursor = false;
            _tmrLoadData.Stop();
        }
        #endregion

		#region System Menu
		/// <summary>
		/// GetSystemMenu with false returns the window's own copy of the system menu for editing,
		/// and reading Handle forces the window handle to be created during construction. The items
		/// go in at positions 5 to 12 after the standard entries: separator, Reset, Enable (7),
		/// separator, Factory Default, separator, Diagnostics (11), Firmware Update.
		/// </summary>
		private void InitialiseSystemMenu()
		{
			IntPtr hSysMenu = GetSystemMenu(this.Handle, false);

			InsertMenu(hSysMenu, 5, (MF_SEPARATOR | MF_BYPOSITION), 0, string.Empty);
			InsertMenu(hSysMenu, 6, MF_BYPOSITION, IDM_RESETBALLOON, "Reset Balloon Help");
			if (_useBalloonHelp)
			{
				InsertMenu(hSysMenu, POS_ENABLEBALLOONHELP, (MF_CHECKED | MF_BYPOSITION), IDM_ENABLEBALLOON, "Enable Balloon Help");
			}
			else
			{
				InsertMenu(hSysMenu, POS_ENABLEBALLOONHELP, MF_BYPOSITION, IDM_ENABLEBALLOON, "Enable Balloon Help");
			}
			InsertMenu(hSysMenu, 8, (MF_SEPARATOR | MF_BYPOSITION), 0, string.Empty);
			InsertMenu(hSysMenu, 9, MF_BYPOSITION, IDM_FACTORYDEFAULT, "Factory Default");
			InsertMenu(hSysMenu, 10, (MF_SEPARATOR | MF_BYPOSITION), 0, string.Empty);
			// Inserted disabled. ToggleLogDiagnostics enables it once FirmwareVersion is set above
			// 1.2.
			InsertMenu(hSysMenu, POS_TOGGLEDIAGNOSTICS, (MF_DISABLED | MF_BYPOSITION), IDM_DIAGNOSTICS, "Log Diagnostics");
            InsertMenu(hSysMenu, 12, MF_BYPOSITION, IDM_REPROGRAM, "Firmware Update...");
		}

		/// <summary>
		/// Intercept the Windows Menu Handlers
		/// </summary>
		/// <param name="m">The Windows Message</param>
		protected override void WndProc(ref Message m)
		{
			// WM_SYSCOMMAND messages carrying the added IDs are handled and return without
			// reaching base.WndProc. Any other system command, after the console trace, goes on to
			// the default handling so Close, Move and similar entries keep working.
			if (m.Msg == WM_SYSCOMMAND)
			{
				switch (m.WParam.ToInt32())
				{
					case IDM_RESETBALLOON:
						ResetBalloonHelp();
						return;
					case IDM_ENABLEBALLOON:
						ToggleEnableBalloonHelp();
						return;
					case IDM_FACTORYDEFAULT:
						FactoryDefault();
						return;
					case IDM_DIAGNOSTICS:
						ToggleLogDiagnostics(true);
						return;
                    case IDM_REPROGRAM:
                        FirmwareUpdate();
                        return;
					default:
						Console.WriteLine("WPARAM:{0}", m.WParam.ToInt32());
						break;
				} // End of switch
			}
			else if (m.Msg == WM_DEVICECHANGE)
			{
				int Event = m.WParam.ToInt32();
				// When a device is removed, the serial port is closed if it was the one removed;
				// the true argument asks for that check. Other device-change events go to the base
				// handler.
				if (Event == DBT_DEVICEREMOVECOMPLETE)
				{
					mPacketHandler.CloseSerialPort(true);
					return;
				}
			}
			base.WndProc(ref m);
		}

		#endregion

		/// <summary>
		/// Runs after Load. If a port opened, the sequence Load already started is reset to System
		/// and run again under a modal please-wait, and ShowDialog blocks until End closes it.
		/// Offline, nothing is shown and Load's sequence carries on without a dialog.
		/// </summary>
		private void MainForm_Shown(object sender, EventArgs e)
		{
			if (ModuleIsOnline())
			{
				this._frmPleaseWait = new HelperModules.frmPleaseWait();
				// Hack to ensure that the form and hourglass cursor don't contend
				this._loadRTUData = true;
				_frmPleaseWait.SetLoading(this._loadRTUData);
				this._loadState = eLoadState.System;
				this._tmrLoadData.Start();
				this._frmPleaseWait.ShowDialog();
			}
		}

        /// <summary>
        /// Reads the version from the System panel, not from _firmwareVer, and returns 0.00 before
        /// that panel exists.
        /// </summary>
        public double GetFirmwareVersion()
        {
            if (mDisplaySystem == null)
                return 0.00;
            return mDisplaySystem.GetRTUFirmwareVer();
        }

        #region Load Data
        /// <summary>
        /// Sequence order is System, Users, DigIn, DigOut, AnlIn, AnlOut, CtrlProg, P2P, then End.
        /// Busy is the waiting state between steps.
        /// </summary>
        private enum eLoadState
        {
            System,
            Users,
            DigIn,
            DigOut,
            AnlIn,
            AnlOut,
            CtrlProg,
            P2P,
            Busy,
            End
        }
        private eLoadState _loadState = eLoadState.System;
        /// <summary>
        /// The step that LoadRTUDataComplete will copy into _loadState.
        /// </summary>
        private eLoadState _nextLoadState = eLoadState.Busy;

        /// <summary>
        /// Each working case sets Busy and queues the next step before starting a panel's exchange,
        /// so ticks during that exchange find Busy and do nothing. Trace: System runs, then Busy
        /// with Users queued; the completion call sets Users; the next tick runs Users with DigIn
        /// queued, and so on to P2P with End queued. End closes the dialog, which also stops the
        /// timer.
        /// </summary>
        private void LoadData_Tick(object sender, EventArgs e)
        {
            switch (_loadState)
            {
                case eLoadState.System:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.Users;
                    // Overview is initialised first, then System is brought to the front, so
                    // System is the panel on show while the rest load behind it.
                    InitialisePanel(mDisplayOverview);
                    InitialisePanel(mDisplaySystem);
                    mDisplaySystem.BringToFront();
                    break;
                case eLoadState.Users:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.DigIn;
                    // Also makes System the current panel, bolds tiSystem and sets the heading,
                    // through the same path as a click.
                    ShowPanelFromExpando(PanelNames.System, tiSystem);
                    InitialisePanel(mDisplayUsers);
                    break;
                case eLoadState.DigIn:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.DigOut;
                    InitialisePanel(mDisplayDigitalInput);
                    break;
                case eLoadState.DigOut:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.AnlIn;
                    InitialisePanel(mDisplayDigitalOutput);
                    break;
                case eLoadState.AnlIn:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.AnlOut;
                    InitialisePanel(mDisplayAnalogInput);
                    break;
                case eLoadState.AnlOut:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.CtrlProg;
                    InitialisePanel(mDisplayAnalogOutput);
                    break;
                case eLoadState.CtrlProg:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.P2P;
                    InitialisePanel(mDisplayControlPrograms);
                    break;
                case eLoadState.P2P:
                    _loadState = eLoadState.Busy;
                    _nextLoadState = eLoadState.End;
                    InitialisePanel(mDisplayP2P);
                    break;
                case eLoadState.End:
                    // The dialog must close first. ShowBalloonHelp returns at once while
                    // _frmPleaseWait is non-null.
                    ClosePleaseWaitWindow();
                    ShowBalloonHelp();
                    break;
                case eLoadState.Busy:
                    break;
            }
        }

        /// <summary>
        /// Called when a panel's exchange finishes. Only this call or LoadRTUDataFailed moves the
        /// sequence out of Busy; _nextLoadState itself is left unchanged.
        /// </summary>
        public void LoadRTUDataComplete()
        {
            // Hack - Progress onto next state (seems to work although there is this notion of a 'busy state - but its a hack)
            _loadState = _nextLoadState;
        }

        /// <summary>
        /// Called by a panel when its exchange fails. The sequence jumps to End, so the next tick
        /// closes the wait dialog and the tool goes offline. The connection test goes back to Idle,
        /// so the search for the device resumes.
        /// </summary>
        public void LoadRTUDataFailed()
        {
            _loadState = eLoadState.End;
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.CloseSerialPort();
            }
            mCommPort = string.Empty;
            UpdateConnectionMode(true);
        }
        /// <summary>
        /// errorMessage is not displayed; the user sees a fixed offline notice. The port is closed
        /// and the name cleared before the notice appears. UpdateConnectionMode(false) does not set
        /// Idle, and the state is held at Found while the modal notice is up so ticks do not start
        /// a search behind it. Idle is set only after the notice is dismissed.
        /// </summary>
        private void mPacketHandler_PacketReplyFailure(string errorMessage)
        {
            if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
            mPacketHandler.CloseSerialPort();
            mCommPort = string.Empty;
            UpdateConnectionMode(false);
            ClosePleaseWaitWindow();
            _connTestState = eConnTest.Found;
            Infobox.InfoBox OfflineNotice = new Infobox.InfoBox("SMS Messenger disconnected", "You are now working offline. Changes can still be made and saved to disk.");
            OfflineNotice.ShowDialog();
            _connTestState = eConnTest.Idle;
        }
        // MCC9 Code START
        private void mPacketHandler_USBDisconnected()
        {
            // Same sequence as the reply-failure handler, except no CloseSerialPort call is made
            // here; only the name is cleared.
            if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
            mCommPort = string.Empty;
            UpdateConnectionMode(false);
            ClosePleaseWaitWindow();
            _connTestState = eConnTest.Found;
            Infobox.InfoBox OfflineNotice = new Infobox.InfoBox("SMS Messenger disconnected", "You are now working offline. Changes can still be made and saved to disk.");
            OfflineNotice.ShowDialog();
            _connTestState = eConnTest.Idle;
        }

        /// <summary>
        /// Passing goIdleOnDisconnect true lets an offline result restart the device search on the
        /// next tick. Callers that show a modal notice first pass false and set Idle themselves
        /// afterwards.
        /// </summary>
        private void UpdateConnectionMode(bool goIdleOnDisconnect)
        {
            if (ModuleIsOnline())
            {
                this.Text = "SMS Messenger Workbench - Connected";
            }
            else
            {
                this.Text = "SMS Messenger Workbench - Disconnected";

                if (goIdleOnDisconnect)
                {
                    _connTestState = eConnTest.Idle;
                }
            }

            // Appends " - name" unless the RTU name equals the literal "My SMS Messenger".
            // Example: with the name "Pump Shed" and Overview on show, the heading becomes the
            // overview panel name plus " - Pump Shed".
            string RTUNameSuffix = mDisplaySystem.GetRTUName() == "My SMS Messenger" ? "" : " - " + mDisplaySystem.GetRTUName();
            tiOverview.Text = mDisplayOverview.PanelName();
            // Only the Overview and System headings are refreshed here. Point panels keep the
            // heading that ShowPanel or expandos_Update gave them.
            if (mCurrentPanel == PanelNames.Overview)
            {
                panelHeading.Text = mDisplayOverview.PanelName() + RTUNameSuffix;
            }
            else if (mCurrentPanel == PanelNames.System)
            {
                panelHeading.Text = mDisplaySystem.PanelName() + RTUNameSuffix;
            }
            mDisplaySystem.SetOnlineState(ModuleIsOnline());
        }
        // MCC9 Code END


		/// <summary>
		/// Display an anme control panel
		/// </summary>
		/// <param name="thePanel"></param>
		private void InitialisePanel(Control thePanel)
		{
			// Adds the panel, sizes it like UpdatePanelSize and sends it behind everything, so the
			// panel already on show stays in front while this one loads.
			panelBackground.Controls.Add(thePanel);
			thePanel.Top = panelHeading.Bottom;
			thePanel.Left = panelHeading.Left;
			thePanel.Width = panelBackground.Width - panelHeading.Left;
			thePanel.Height = panelBackground.Height - panelHeading.Bottom;
			thePanel.SendToBack();
			// Reflection to call LoadRTUData or SaveRTUData
			Type PanelType = thePanel.GetType();
			System.Reflection.MethodInfo DataMethod = null;
			if (_loadRTUData)
			{
				DataMethod = PanelType.GetMethod("LoadRTUData");
			}
			else
			{
				DataMethod = PanelType.GetMethod("SaveRTUData");
			}
			if (DataMethod != null)
			{
				DataMethod.Invoke(thePanel, null);
			}

		}
		#endregion

		// MCC9 Code START
		#region Generic event methods
		/// <summary>
		/// Find the appropriate expando and find the corresponding expando item within it
		/// if it exists
		/// If name is empty then delete item
		/// If it is not empty and it doesn't exist then create a new expando item
		/// </summary>
		/// <param name="expName"></param>
		/// <param name="expText"></param>
        public void expandos_Update(string expName, string expText, string expUnits)
        {
            // Bolds any item it creates; the four-argument overload lets the caller choose.
            expandos_Update(expName, expText, expUnits, true);
        }

		/// <summary>
		/// Names follow "lbl" + two-letter kind + "_Name" + number, so Substring(3,2) on
		/// "lblDI_Name3" gives "DI". Unknown kinds return with no change at all, not even to the
		/// overview. A name shorter than five characters makes Substring throw.
		/// </summary>
		public void expandos_Update(string expName, string expText, string expUnits, bool makeBold)
		{
			XPExplorerBar.Expando TheExpando = null;
			switch (expName.Substring(3,2).ToLower())
			{
				case "di": TheExpando = expandoDI; break;
				case "do": TheExpando = expandoDO; break;
				case "ai": TheExpando = expandoAI; break;
				case "ao": TheExpando = expandoAO; break;
				case "cp": TheExpando = expandoControlPrograms; break;
				default:return;
			}
			// If there is already a matching task item in this expando then either update it or delete it depending on the expText
			XPExplorerBar.TaskItem TI = expandos_GetTaskItem(TheExpando, expName);
			// Header label matches one of the DI/DO etc. that have been specifically selected
			// This needs to be updated as well as any expandos, for the point on show only
			if (expName == mCurrentPointLabel)
			switch (mCurrentPanel)
			{
				case PanelNames.DigitalInput:
					panelHeading.Text = mDisplayDigitalInput.PanelName() + ": " + expText;
					break;
				case PanelNames.DigitalOutput:
					panelHeading.Text = mDisplayDigitalOutput.PanelName() + ": " + expText;
					break;
				case PanelNames.AnalogInput:
					panelHeading.Text = mDisplayAnalogInput.PanelName() + ": " + expText;
					break;
				case PanelNames.AnalogOutput:
					panelHeading.Text = mDisplayAnalogOutput.PanelName() + ": " + expText;
					break;
				case PanelNames.Control:
					panelHeading.Text = mDisplayControlPrograms.PanelName() + ": " + expText;
					break;
			}
            // The overview is updated for every recognised name, including "Unused".
            mDisplayOverview.UpdatePoint(expName, expText, expUnits);
			// Delete it
			if (expText == "Unused")
			{
				// An "Unused" point that never had an item leaves the pane unchanged.
				if (TI != null)  TheExpando.Items.Remove(TI);
			}
			else // It exists so just update it
			{
				if (TI == null)
				{
					// New items are placed in point-number order by expandos_AddTaskItem. Existing
					// items keep their position and font and only get the new text.
					expandos_AddTaskItem(TheExpando, expName, expText, makeBold);
				}
				else
				{
					TI.Text = expText;
				}
			}
			// Redraws the pane so removed, added or renamed items show at once.
			taskPane1.Refresh();
		}

		/// <summary>
		/// Linear search on an exact, case-sensitive Name; it returns the first match or null. The
		/// foreach cast means every item in the expando must be a TaskItem.
		/// </summary>
		private XPExplorerBar.TaskItem expandos_GetTaskItem(XPExplorerBar.Expando theExpando, string expName)
		{
			foreach (XPExplorerBar.TaskItem TI in theExpando.Items)
			{
				if (TI.Name == expName) return TI;
			}
			return null;
		}

		/// <summary>
		/// The item is appended, then moved into place. "lblDI_Name" is ten characters, so
		/// Substring(10) on "lblDI_Name12" gives "12", and a failed parse counts as 0. The loop
		/// skips the last item, which is the new one.
		/// </summary>
		private void expandos_AddTaskItem(XPExplorerBar.Expando theExpando, string expName, string expText, bool makeBold)
		{
			XPExplorerBar.TaskItem TI = new XPExplorerBar.TaskItem();
			expandos_InitTaskItem(ref TI, expName, expText);
			theExpando.Items.Add(TI);
            if (makeBold)
            {
                TI.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            }
            else
            {
                TI.Font = new System.Drawing.Font("Tahoma", 8.25F);
            }

			// Now put it in the correct order
			int NewPointNo;
			Int32.TryParse( expName.Substring(10), out NewPointNo);
			// The new item moves before the first existing item with a larger number. Example:
			// items 1, 4 and 7 plus a new 5 gives i=2, where 7 > 5, so the order becomes 1, 4, 5,
			// 7. If no item is larger, the new one stays last.
			for (int i = 0; i < theExpando.Items.Count - 1; i ++)
			{
				int iVal;
				Int32.TryParse( theExpando.Items[i].Name.Substring(10), out iVal);
				if (iVal > NewPointNo)
				{
					theExpando.Items.Move(TI, i);
					break; // No need to continue
				}
			}
		}

		/// <summary>
		/// Initialise the task item - only items with actual points will ever be displayed
		/// </summary>
		/// <param name="ti"></param>
		/// <param name="strName"></param>
		/// <param name="strText"></param>
		private void expandos_InitTaskItem(ref XPExplorerBar.TaskItem ti, string strName, string strText)
		{
			ti.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			ti.BackColor = System.Drawing.Color.Transparent;
			ti.Image = null;
			ti.Name = strName;
			ti.Text = strText;
			ti.Size = new System.Drawing.Size(163, 16);
			ti.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			ti.UseVisualStyleBackColor = false;
			// ExpandoHandler_Click reads the kind back from Name, so generated names must keep the
			// lblXX_NameN shape.
			ti.Click += new EventHandler(ExpandoHandler_Click);
		}

		/// <summary>
		/// Decodes the kind the same way expandos_Update does. An item whose kind has no case is
		/// ignored.
		/// </summary>
		private void ExpandoHandler_Click(object sender, EventArgs e)
		{
			XPExplorerBar.TaskItem ti = (XPExplorerBar.TaskItem)sender;
			switch (ti.Name.Substring(3,2).ToLower())
			{
				case "cp":
					ShowPanelFromExpando(PanelNames.Control, ti);
					break;
				case "di":
					ShowPanelFromExpando(PanelNames.DigitalInput, ti);
					break;
				case "do":
					ShowPanelFromExpando(PanelNames.DigitalOutput, ti);
					break;
				case "ai":
					ShowPanelFromExpando(PanelNames.AnalogInput, ti);
					break;
				case "ao":
					ShowPanelFromExpando(PanelNames.AnalogOutput, ti);
					break;
			}
		}

		/// <summary>
		/// Show a panel using details from an expando
		/// </summary>
		/// <param name="newPanel"></param>
		/// <param name="ti"></param>
		private void ShowPanelFromExpando(PanelNames newPanel, XPExplorerBar.TaskItem ti)
		{
			// Every item is un-bolded, then the clicked one is bolded, so exactly one item looks
			// selected.
			unBoldifyItems();
			ti.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			int PointNo = 0;
			switch (newPanel)
			{
				case PanelNames.Control: 
				case PanelNames.DigitalInput:
				case PanelNames.DigitalOutput: 
				case PanelNames.AnalogInput: 
				case PanelNames.AnalogOutput:
					// Only point panels parse a number from the name; every other panel is shown
					// with point 0.
					PointNo = GetPointNumber(ti);
					break;
				case PanelNames.P2P:
					break;
			}
			// The item's text becomes the point name shown in the heading.
			ShowPanel(newPanel, ti.Text, PointNo, LabelEdit.None);
		}

		/// <summary>
		/// Only point panels are handled. For any other panel the method returns after un-bolding,
		/// leaving nothing selected and the display unchanged.
		/// </summary>
		public void ShowPanelFromOverview(PanelNames newPanel, string pointName, int pointNo, LabelEdit labelEdit)
		{
			unBoldifyItems();
			XPExplorerBar.Expando TheExpando = null;
			string Kind = string.Empty;
			switch (newPanel)
			{
				case PanelNames.DigitalInput: TheExpando = expandoDI; Kind = "DI"; break;
				case PanelNames.DigitalOutput: TheExpando = expandoDO; Kind = "DO"; break;
				case PanelNames.AnalogInput: TheExpando = expandoAI; Kind = "AI"; break;
				case PanelNames.AnalogOutput: TheExpando = expandoAO; Kind = "AO"; break;
				case PanelNames.Control: TheExpando = expandoControlPrograms; Kind = "CP"; break;
				default: return;
			}
			// Expand the appropriate expando
			if (TheExpando != null)
			{
				TheExpando.Collapsed = false;
				// Find the appropriate taskpanel and bold it - this just looks for a target format
				string strName = string.Format("lbl{0}_Name{1}", Kind, pointNo);
				XPExplorerBar.TaskItem ti = expandos_GetTaskItem(TheExpando, strName);
				if (ti != null) ti.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
				ShowPanel(newPanel, pointName, pointNo, labelEdit);
			}
		}

		#region Show panels
		private void ShowPanel(PanelNames newPanel, string pointName, int pointNo, LabelEdit labelEdit)
		{
			// Refreshes the users panel's copy of the RTU name on every panel change.
			mDisplayUsers.LocalRTUName = mDisplaySystem.GetRTUName();
			// Set before UpdatePanelSize, which sizes whichever panel mCurrentPanel names.
			mCurrentPanel = newPanel;
			UpdatePanelSize();
			switch (newPanel)
			{
                case PanelNames.Users:
                    mDisplayUsers.BringToFront();
                    panelHeading.Text = mDisplayUsers.PanelName();
                    if (mDisplaySystem.RTUNameHasBeenSpecified())
                    {
                        panelHeading.Text += " - " + mDisplaySystem.GetRTUName();
                    }
                    break;
                case PanelNames.System:
                    mDisplaySystem.BringToFront();
                    panelHeading.Text = mDisplaySystem.PanelName();
                    break;
				case PanelNames.Overview:
                    mDisplayOverview.BringToFront();
					panelHeading.Text = mDisplayOverview.PanelName();
                    if (mDisplaySystem.RTUNameHasBeenSpecified())
                    {
                        panelHeading.Text += " - " + mDisplaySystem.GetRTUName();
                    }
					break;
				case PanelNames.Control:
                    mDisplayControlPrograms.BringToFront();
					// Point panels record their label in the same format as the task-item names,
					// so expandos_Update can match it. Other panels leave the previous label in
					// place, which is why expandos_Update also checks mCurrentPanel.
					mCurrentPointLabel = "lblCP_Name" + pointNo;
                    panelHeading.Text = mDisplayControlPrograms.PanelName() + ": " + pointName;
                    mDisplayControlPrograms.InitialiseForm(pointName, pointNo, labelEdit);
					break;
				case PanelNames.DigitalInput:
                    mDisplayDigitalInput.BringToFront();
					mCurrentPointLabel = "lblDI_Name" + pointNo;
					panelHeading.Text = mDisplayDigitalInput.PanelName() + ": " + pointName;
                    mDisplayDigitalInput.InitialiseIOForm(pointName, pointNo, labelEdit, mDisplaySystem.GetRTUName());
					break;
				case PanelNames.DigitalOutput:
                    mDisplayDigitalOutput.BringToFront();
					mCurrentPointLabel = "lblDO_Name" + pointNo;
					panelHeading.Text = mDisplayDigitalOutput.PanelName() + ": " + pointName;
                    mDisplayDigitalOutput.InitialiseIOForm(pointName, pointNo, labelEdit);
					break;
				case PanelNames.AnalogInput:
                    mDisplayAnalogInput.BringToFront();
					mCurrentPointLabel = "lblAI_Name" + pointNo;
					panelHeading.Text = mDisplayAnalogInput.PanelName() + ": " + pointName;
                    mDisplayAnalogInput.InitialiseIOForm(pointName, pointNo, labelEdit, mDisplaySystem.GetRTUName());
					break;
				case PanelNames.AnalogOutput:
                    mDisplayAnalogOutput.BringToFront();
					mCurrentPointLabel = "lblAO_Name" + pointNo;
					panelHeading.Text = mDisplayAnalogOutput.PanelName() + ": " + pointName;
                    mDisplayAnalogOutput.InitialiseIOForm(pointName, pointNo, labelEdit);
					break;
				case PanelNames.P2P:
                    mDisplayP2P.BringToFront();
                    panelHeading.Text = mDisplayP2P.PanelName();
                    // Passes the overview's two lists of output names, for the true and the false
                    // argument, each time P2P is shown. InitializeDoNames repeats the same call.
                    mDisplayP2P.InitialiseDONames(mDisplayOverview.GetOutputNames(true), mDisplayOverview.GetOutputNames(false));
					break;
			}
			// Restarts or resumes the storyboard that belongs to the panel just shown.
			ShowBalloonHelp();
		}
		#endregion

		/// <summary>
		/// Example: "lblCP_Name4" gives 4. A name shorter than ten characters makes Substring
		/// throw; the catch then returns 0, and a text that does not parse also gives 0.
		/// </summary>
		private int GetPointNumber(XPExplorerBar.TaskItem ti)
		{
			int intPointNo = 0;
			try
			{
				Int32.TryParse(ti.Name.Substring(10), out intPointNo);
			}
			catch
			{
			}
			return intPointNo;
		}


		#region Debold expandos
		/// <summary>
		/// Resets every item in every expando, including the fixed control-panel items, to regular
		/// Tahoma 8.25.
		/// </summary>
		private void unBoldifyItems()
		{
			foreach (XPExplorerBar.Expando exp in this.taskPane1.Expandos)
			{
				foreach (Control ctl in exp.Items)
				{
					ctl.Font = new System.Drawing.Font("Tahoma", 8.25F);
				}
			}
		}
		#endregion
		#endregion

		#region Expando click handlers
		private void tiUsers_Click(object sender, System.EventArgs e)
		{
			ShowPanelFromExpando(PanelNames.Users, tiUsers);
		}

		private void tiSystem_Click(object sender, System.EventArgs e)
		{
			ShowPanelFromExpando(PanelNames.System, tiSystem);
		}

		private void tiOverview_Click(object sender, System.EventArgs e)
		{
			ShowPanelFromExpando(PanelNames.Overview, tiOverview);
		}

		private void tiP2P_Click(object sender, System.EventArgs e)
		{
			ShowPanelFromExpando(PanelNames.P2P, tiP2P);
		}

        private void tiFirmwareUpgrade_Click(object sender, System.EventArgs e)
        {
            // Flashing erases the configuration on the device, so the user is asked to confirm
            // first. The system-menu entry (IDM_REPROGRAM) goes straight to FirmwareUpdate without
            // this prompt.
            if (System.Windows.Forms.MessageBox.Show("Upgrading firmware will erase configuration.\nIt is recommended to save configuration before upgrading.\nIf you already have a save copy of your configuration, click OK \notherwise click CANCEL then save your configuration first.", "CONFIRMATION", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
            {
                FirmwareUpdate();
            }
        }
		#endregion

		// MCC9 Code START
		#region Balloon help
		private BHSystemStoryBoard _sbSystem = BHSystemStoryBoard.Start;
		/// <summary>
		/// Each field is the step reached in one panel's storyboard, all starting at Start (0).
		/// They are persisted as integers by SaveBalloonHelpStatus and restored by
		/// InitialiseBalloonHelp.
		/// </summary>
		private BHUserStoryBoard _sbUsers = BHUserStoryBoard.Start;
		private BHIOStoryBoard _sbIO = BHIOStoryBoard.Start;
		private BHDIStoryBoard _sbDI = BHDIStoryBoard.Start;
		private BHDIPCStoryBoard _sbDIPC = BHDIPCStoryBoard.Start;
		private BHDIPerStoryBoard _sbDIPer = BHDIPerStoryBoard.Start;
		private BHDOStoryBoard _sbDO = BHDOStoryBoard.Start;
		private BHAOStoryBoard _sbAO = BHAOStoryBoard.Start;
		private BHAIStoryBoard _sbAI = BHAIStoryBoard.Start;
		private BHAIPerStoryBoard _sbAIPer = BHAIPerStoryBoard.Start;
		private BHCPStoryBoard _sbCP = BHCPStoryBoard.Start;
		private BHP2PStoryBoard _sbP2P = BHP2PStoryBoard.Start;

		/// <summary>
		/// A missing or unparseable value reads as 0, which is Start. Casting to the enum does not
		/// validate, so a stored value beyond Complete matches no case later and simply shows
		/// nothing.
		/// </summary>
		private void InitialiseBalloonHelp()
		{
			_sbSystem = (BHSystemStoryBoard)ReadRegistryInt("SBSystem");
			_sbUsers = (BHUserStoryBoard)ReadRegistryInt("SBUsers");
			_sbIO = (BHIOStoryBoard)ReadRegistryInt("SBIO");
			_sbDI = (BHDIStoryBoard)ReadRegistryInt("SBDI");
			_sbDIPC = (BHDIPCStoryBoard)ReadRegistryInt("SBDIPC");
			_sbDIPer = (BHDIPerStoryBoard)ReadRegistryInt("SBDIPer");
			_sbDO = (BHDOStoryBoard)ReadRegistryInt("SBDO");
			_sbAO = (BHAOStoryBoard)ReadRegistryInt("SBAO");
			_sbAI = (BHAIStoryBoard)ReadRegistryInt("SBAI");
			_sbAIPer = (BHAIPerStoryBoard)ReadRegistryInt("SBAIPer");
			_sbCP = (BHCPStoryBoard)ReadRegistryInt("SBCP");
			_sbP2P = (BHP2PStoryBoard)ReadRegistryInt("SBP2P");
		}

		/// <summary>
		/// Values are stored as strings and parsed back by ReadRegistryInt.
		/// </summary>
		private void SaveBalloonHelpStatus()
		{
			WriteRegistry("SBSystem", ((int)_sbSystem).ToString());
			WriteRegistry("SBUsers", ((int)_sbUsers).ToString());
			WriteRegistry("SBIO", ((int)_sbIO).ToString());
			WriteRegistry("SBDI", ((int)_sbDI).ToString());
			WriteRegistry("SBDIPC", ((int)_sbDIPC).ToString());
			WriteRegistry("SBDIPer", ((int)_sbDIPer).ToString());
			WriteRegistry("SBDO", ((int)_sbDO).ToString());
			WriteRegistry("SBAO", ((int)_sbAO).ToString());
			WriteRegistry("SBAI", ((int)_sbAI).ToString());
			WriteRegistry("SBAIPer", ((int)_sbAIPer).ToString());
			WriteRegistry("SBCP", ((int)_sbCP).ToString());
			WriteRegistry("SBP2P", ((int)_sbP2P).ToString());
		}

		/// <summary>
		/// Zeros are written and then read back, so the in-memory steps return to Start through the
		/// registry. The current panel's first step is then shown. DisableBalloonHelp is not
		/// touched.
		/// </summary>
		private void ResetBalloonHelp()
		{
			WriteRegistry("SBSystem", "0");
			WriteRegistry("SBUsers", "0");
			WriteRegistry("SBIO", "0");
			WriteRegistry("SBDI", "0");
			WriteRegistry("SBDIPC", "0");
			WriteRegistry("SBDIPer", "0");
			WriteRegistry("SBDO", "0");
			WriteRegistry("SBAO", "0");
			WriteRegistry("SBAI", "0");
			WriteRegistry("SBAIPer", "0");
			WriteRegistry("SBCP", "0");
			WriteRegistry("SBP2P", "0");
			InitialiseBalloonHelp();
			ShowBalloonHelp();
		}

		/// <summary>
		/// The menu item is rewritten in place at POS_ENABLEBALLOONHELP with or without MF_CHECKED.
		/// The registry value is inverted: "1" means help is off.
		/// </summary>
		private void ToggleEnableBalloonHelp()
		{
			IntPtr hSysMenu = GetSystemMenu(this.Handle, false);
			_useBalloonHelp = !_useBalloonHelp;
			if (_useBalloonHelp)
			{
				ModifyMenu(hSysMenu, POS_ENABLEBALLOONHELP, MF_CHECKED | MF_BYPOSITION, IDM_ENABLEBALLOON, "Enable Balloon Help");
				WriteRegistry("DisableBalloonHelp", "0");
			}
			else
			{
				ModifyMenu(hSysMenu, POS_ENABLEBALLOONHELP, MF_BYPOSITION, IDM_ENABLEBALLOON, "Enable Balloon Help");
				WriteRegistry("DisableBalloonHelp", "1");
			}
			// Hides the balloon when help was just disabled, or shows the current step when it was
			// enabled.
			ShowBalloonHelp();
		}

        public void ShowBalloonHelp()
        {
            ShowBalloonHelp(false);
        }

		/// <summary>
		/// Title is cleared first, and each storyboard sets it only when it shows something, so an
		/// empty Title afterwards means hide. bMoveOn true advances one step; only the balloon's
		/// close click passes it. None, Messages and finished storyboards leave Title empty.
		/// </summary>
		public void ShowBalloonHelp(bool bMoveOn)
		{
			// This should prevent balloon help being displayed when form has yet to be loaded
            // If _frmPleaseWait is still on display then we haven't finished
            if (_frmPleaseWait != null) return;
			mBalloon.Title = "";
			if (!_useBalloonHelp)
			{
				mBalloon.Hide();
				return;
			}
			switch (mCurrentPanel)
			{
				case PanelNames.System:
					RunSystemStoryBoard(bMoveOn);
					break;
				case PanelNames.Users:
					RunUsersStoryBoard(bMoveOn);
					break;
				case PanelNames.Overview:
					RunIOStoryBoard(bMoveOn);
					break;
				case PanelNames.DigitalInput:
					// Periodic is tested before pulse counter, so a point that is both gets the
					// periodic storyboard.
					if (mDisplayDigitalInput.IsPeriodic())
					{
						RunDIPerStoryBoard(bMoveOn);
					}
					else if (mDisplayDigitalInput.IsPulseCounter())
					{
						RunDIPCStoryBoard(bMoveOn);
					}
					else
					{
						RunDIStoryBoard(bMoveOn);
					}
					break;
				case PanelNames.DigitalOutput:
					RunDOStoryBoard(bMoveOn);
					break;
				case PanelNames.AnalogInput:
					if (mDisplayAnalogInput.IsPeriodic())
					{
						RunAIPerStoryBoard(bMoveOn);
					}
					else
					{
						RunAIStoryBoard(bMoveOn);
					}
					break;
				case PanelNames.AnalogOutput:
					RunAOStoryBoard(bMoveOn);
					break;
				case PanelNames.Control:
					RunCPStoryBoard(bMoveOn);
					break;
				case PanelNames.P2P:
					RunP2PStoryBoard(bMoveOn);
					break;
			}
			if (mBalloon.Title == "")
			{
				mBalloon.Hide();
			}
		}

		#region System Story Board
		private enum BHSystemStoryBoard { Start = 0, RTU = 1, Time = 2, Country = 3, Provider = 4, Balance = 5, AddrBook = 6, Complete = 7 }
		/// <summary>
		/// A step advances when moving on before Complete, or automatically from Start, so a
		/// panel's first visit shows step 1 without a click. Complete matches no case and nothing
		/// shows until reset. Example: offline at Time, the recursive call advances to Country and
		/// shows that step instead.
		/// </summary>
		private void RunSystemStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbSystem < BHSystemStoryBoard.Complete) || _sbSystem == BHSystemStoryBoard.Start)
			{
				_sbSystem = _sbSystem + 1;
			}
			switch (_sbSystem)
			{
				case BHSystemStoryBoard.RTU:
					mBalloon.Title = "Device Name";
					mBalloon.Description = "Naming your device will make it easier to identify next time it is connected to your PC." +
						"\n\nTIP: Clicking on any underlined text will allow you to edit it, then press Enter to confirm changes.";
					mBalloon.Show(ControlToClientPoint(mDisplaySystem.GetRTUNameLabel()), 300, 150);
					break;
				case BHSystemStoryBoard.Time:
					if (ModuleIsOnline())
					{
						mBalloon.Title = "Device Clock";
						mBalloon.Description = "Click this button to set the device's clock to same time as this computer.";
						mBalloon.Show(ControlToClientPoint(mDisplaySystem.GetRTUTimeButton()), 260, 90);
					}
					else
					{
						RunSystemStoryBoard(true);
					}
					break;
				case BHSystemStoryBoard.Country:
					mBalloon.Title = "Country Prefix";
					mBalloon.Description = "For SMS Messenger to operate successfully the appropriate international country code needs to be specified here.";
					mBalloon.Show(ControlToClientPoint(mDisplaySystem.GetCountryPrefix()), 260, 120);
					break;
				case BHSystemStoryBoard.Provider:
					mBalloon.Title = "Service Provider";
					mBalloon.Description = "Select the service provider of the SIM card inserted in the SMS Controller. Use 'Other' for custom configuration.";
					mBalloon.Show(ControlToClientPoint(mDisplaySystem.GetServiceProvider()), 260, 120);
					break;
				case BHSystemStoryBoard.Balance:
					mBalloon.Title = "Prepay Balance";
					mBalloon.Description = "Specify the message and number of the service provider for obtaining a balance update. E.g. For Telecom, 'Bal' to '333'." +
						"\n\nTIP: Use the address book to select which user(s) will receive the response.";
					mBalloon.Show(ControlToClientPoint(mDisplaySystem.GetBalanceMessage()), 260, 160);
					break;
				// Shown only if no user exists yet. Otherwise nothing is shown and the step stays
				// at AddrBook.
				case BHSystemStoryBoard.AddrBook:
					if (!mDisplayUsers.UserHasBeenSpecified())
					{
						mBalloon.Title = "Address Book";
						mBalloon.Description = "Clicking on \"Address Book\" in this menu allows you to define the cellphone numbers that can receive alarms.";
						mBalloon.Show(ControlToClientPoint(tiUsers), 300, 120);
					}
					break;
			}
		}
		#endregion

		#region User Story Board
		private enum BHUserStoryBoard { Start = 0, User = 1, Phone = 2, Control = 3, Balance = 4, Device = 5, Test = 6, IO = 7, Complete = 8 }
		/// <summary>
		/// Same advance rule as the System storyboard. Test is skipped by recursion when offline,
		/// and the final IO step appears only while no digital input is configured.
		/// </summary>
		private void RunUsersStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbUsers < BHUserStoryBoard.Complete) || _sbUsers == BHUserStoryBoard.Start)
			{
				_sbUsers = _sbUsers + 1;
			}
			switch (_sbUsers)
			{
				case BHUserStoryBoard.User:
					mBalloon.Title = "User Name";
					mBalloon.Description = "Click here to start your address book.";
					mBalloon.Show(ControlToClientPoint(mDisplayUsers.GetUserLabel()), 250, 90);
					break;
				case BHUserStoryBoard.Phone:
					mBalloon.Title = "Phone Number";
					mBalloon.Description = "Phone numbers should be in the format: 027333444, i.e. non-international format with no spaces or hyphens between numbers.";
					mBalloon.Show(ControlToClientPoint(mDisplayUsers.GetCellLabel()), 280, 120);
					break;
				case BHUserStoryBoard.Control:
					mBalloon.Title = "Allow Control";
					mBalloon.Description = "Tick this if you wish to allow this cell phone to remotely query or control the SMS Messenger.";
					// A negative offset shifts the balloon's anchor left of the control's
					// bottom-left corner.
					mBalloon.Show(ControlToClientPoint(mDisplayUsers.GetAllowControl(), -15), 230, 120);
					break;
				case BHUserStoryBoard.Balance:
					mBalloon.Title = "Receive Balance";
					mBalloon.Description = "If selected this user will receive weekly SIM card balance messages. Note: this feature needs to be configured on the System Information screen and may not be available for all service providers.";
					mBalloon.Show(ControlToClientPoint(mDisplayUsers.GetReceiveBalance(), -15), 280, 150);
					break;
				case BHUserStoryBoard.Device:
					mBalloon.Title = "Mobile or Device";
					mBalloon.Description = "You can use your SMS Messenger to control I/O on a remote SMS Messenger. If you click the icon you can alternate between this entry belonging to a mobile phone or a remote SMS Messenger.";
					mBalloon.Show(ControlToClientPoint(mDisplayUsers.GetCellRTU(), -10), 250, 180);
					break;
				case BHUserStoryBoard.Test:
					if (ModuleIsOnline())
					{
						mBalloon.Title = "Test";
						mBalloon.Description = "This will test that an SMS message can successfully be sent from your SMS Messenger to the specified phone." +
							"\n\nTIP: Check the received message and make a note of your SMS Messenger's phone number. " +
							"If this is a remote device you will see a tick by the icon to the left.";
						mBalloon.Show(ControlToClientPoint(mDisplayUsers.GetTestButton()), 180, 280);
					}
					else
					{
						RunUsersStoryBoard(true);
					}
					break;
				case BHUserStoryBoard.IO:
					if (!mDisplayOverview.AreAnyDIsSpecified())
					{
						mBalloon.Title = "I/O Configuration";
						mBalloon.Description = "Click on an I/O point to configure it\n\nTIP: Configured I/O points will be displayed in the panel down the left hand side.";
						mBalloon.Show(ControlToClientPoint(tiOverview), 300, 130);
					}
					break;
			}
		}
		#endregion

		#region P2P Story Board
		private enum BHP2PStoryBoard { Start = 0, P2PMode = 1, PollingMode = 2, PollingPeriod = 3, TimeoutMode = 4, TimeoutPeriod = 5, TimeoutOutput = 6, Complete = 7 }
		/// <summary>
		/// A straight sequence with no conditional steps. The last step is anchored on the tiP2P
		/// task item rather than on a panel control.
		/// </summary>
		private void RunP2PStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbP2P < BHP2PStoryBoard.Complete) || _sbP2P == BHP2PStoryBoard.Start)
			{
				_sbP2P = _sbP2P + 1;
			}
			switch (_sbP2P)
			{
				case BHP2PStoryBoard.P2PMode:
					mBalloon.Title = "P2P Mode Enabled";
                    mBalloon.Description = "Choose Yes to set the RTU in P2P mode.";
					mBalloon.Show(ControlToClientPoint(mDisplayP2P.GetP2PModeEnabledCtrl()), 300, 150);
					break;
				case BHP2PStoryBoard.PollingMode:
					mBalloon.Title = "Polling Period";
					mBalloon.Description = "Device will periodically send a status message to the other one.";
					mBalloon.Show(ControlToClientPoint(mDisplayP2P.GetPollingModeEnableCtrl()), 260, 90);
					break;
				case BHP2PStoryBoard.PollingPeriod:
					mBalloon.Title = "Polling Time";
					mBalloon.Description = "Select Polling period.";
					mBalloon.Show(ControlToClientPoint(mDisplayP2P.GetPollingPeriodCtrl()), 260, 120);
					break;
				case BHP2PStoryBoard.TimeoutMode:
					mBalloon.Title = "Timeout Mode";
					mBalloon.Description = "Device will tiemout if it doesn't receive a message from the other one with defined time period.";
					mBalloon.Show(ControlToClientPoint(mDisplayP2P.GetTimeoutEnabledCtrl()), 260, 120);
					break;
				case BHP2PStoryBoard.TimeoutPeriod:
					mBalloon.Title = "Timeout Period";
					mBalloon.Description = "Select Timeout Period.";
					mBalloon.Show(ControlToClientPoint(mDisplayP2P.GetTimeoutPeriodCtrl()), 260, 160);
					break;
				case BHP2PStoryBoard.TimeoutOutput:
					mBalloon.Title = "Timeout Digital Output Number";
					mBalloon.Description = "Specifies which digital output will be activated during a timeout.";
					mBalloon.Show(ControlToClientPoint(tiP2P), 300, 120);
					break;
			}
		}
		#endregion

		#region I/O Overview Story Board
		private enum BHIOStoryBoard { Start = 0, DI = 1, DO = 2, AI = 3, AO = 4, CP = 5, Complete = 6 }
		/// <summary>
		/// Each step appears only while its kind has no configured points; otherwise the recursion
		/// moves on. Example: with DIs configured and no DOs, the first visit goes from Start to DI
		/// and recurses to DO. Recursion ends at CP, which does not recurse.
		/// </summary>
		private void RunIOStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbIO < BHIOStoryBoard.Complete) || _sbIO == BHIOStoryBoard.Start)
			{
				_sbIO = _sbIO + 1;
			}
			switch (_sbIO)
			{
				case BHIOStoryBoard.DI:
					if (!mDisplayOverview.AreAnyDIsSpecified())
					{
						mBalloon.Title = "Digital Inputs";
						mBalloon.Description = "These provide a means for getting digital values in to the SMS Messenger, such as a switch. They will allow you to trigger events when they change. Click here to set one up.";
						mBalloon.Show(ControlToClientPoint(mDisplayOverview.GetFirstDILabel()), 280, 130);
					}
					else
					{
						RunIOStoryBoard(true);
					}
					break;
				case BHIOStoryBoard.DO:
					if (!mDisplayOverview.AreAnyDOsSpecified())
					{
						mBalloon.Title = "Digital Outputs";
						mBalloon.Description = "These can control external digital devices, such as starting a pump.";
						mBalloon.Show(ControlToClientPoint(mDisplayOverview.GetFirstDOLabel()), 270, 110);
					}
					else
					{
						RunIOStoryBoard(true);
					}
					break;
				case BHIOStoryBoard.AI:
					if (!mDisplayOverview.AreAnyAIsSpecified())
					{
						mBalloon.Title = "Analogue Inputs";
						mBalloon.Description = "These provide a means for getting analogue values in to the SMS Messenger, such as a flow meter.";
						mBalloon.Show(ControlToClientPoint(mDisplayOverview.GetFirstAILabel()), 280, 120);
					}
					else
					{
						RunIOStoryBoard(true);
					}
					break;
				case BHIOStoryBoard.AO:
					if (!mDisplayOverview.AreAnyAOsSpecified())
					{
						mBalloon.Title = "Analogue Outputs";
						mBalloon.Description = "These can control external analogue devices, such as a valve position.";
						mBalloon.Show(ControlToClientPoint(mDisplayOverview.GetFirstAOLabel()), 270, 110);
					}
					else
					{
						RunIOStoryBoard(true);
					}
					break;
				case BHIOStoryBoard.CP:
					if (!mDisplayOverview.AreAnyCPsSpecified())
					{
						mBalloon.Title = "Control Programs";
						mBalloon.Description = "Provides control links between the I/O.\nFor example, turn on an output when an analogue value exceeds a setting AND a digital input is on.";
						mBalloon.Show(ControlToClientPoint(mDisplayOverview.GetFirstCPLabel()), 280, 140);
					}
					break;
			}
		}
		#endregion

		#region Digital Input Story Board
		private enum BHDIStoryBoard { Start = 0, Name = 1, PC = 2, Enabled = 3, Event = 4, SMSOn = 5, ExMessage = 6, Seq = 7, RTN = 8, Complete = 9 }
		/// <summary>
		/// Chosen by ShowBalloonHelp only for a digital input that is neither periodic nor a pulse
		/// counter.
		/// </summary>
		private void RunDIStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbDI < BHDIStoryBoard.Complete) || _sbDI == BHDIStoryBoard.Start)
			{
				_sbDI = _sbDI + 1;
			}
			switch (_sbDI)
			{
				case BHDIStoryBoard.Name:
					mBalloon.Title = "Point Name";
					mBalloon.Description = "The name given here will appear during configuration and in SMS messages, so it is a good idea to make it descriptive.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetName()), 280, 120);
					break;
				case BHDIStoryBoard.PC:
					mBalloon.Title = "Use as Pulse Counter";
					mBalloon.Description = "Choose Yes if you want to count the number of times this input has been switched on, rather than simply detecting its current state.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetIsPulseCounter()), 280, 120);
					break;
				case BHDIStoryBoard.Enabled:
					mBalloon.Title = "Enabled";
					mBalloon.Description = "Any alarm configuration specified for this point will not be actioned unless you select Yes here." +
						"\n\nTIP: It is a good idea to configure everything first and enable this as a final step.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetAlarmEnabled()), 280, 160);
					break;
				case BHDIStoryBoard.Event:
					mBalloon.Title = "Event or Alarm";
					mBalloon.Description = "Used as part of the SMS message description. An Event is normally for something expected but you wish to be informed about. An Alarm is for something that shouldn't normally happen.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetEventAlarm()), 280, 160);
					break;
				case BHDIStoryBoard.SMSOn:
					mBalloon.Title = "SMS Trigger";
					mBalloon.Description = "If you choose Yes then an SMS message will be sent when the input switches on otherwise it will be sent when the input switches off.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetSendSMSOn()), 280, 140);
					break;
				case BHDIStoryBoard.ExMessage:
					mBalloon.Title = "Example Message";
					mBalloon.Description = "This shows you the message that you will receive on the mobile phone when this event or alarm triggers.";
					// Offset 100 moves the anchor right from the example message's bottom-left
					// corner.
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetExMessage(), 100), 280, 120);
					break;
				case BHDIStoryBoard.Seq:
					mBalloon.Title = "Escalation Sequence";
					mBalloon.Description = "You can specify up to 4 steps to occur when this alarm triggers. These will proceed in order unless a recipient sends an acknowledgement response." +
						"\n• When - how long to wait before performing this step. This gives the earlier recipients a chance to acknowledge." +
						"\n• User/Device - who gets notified at this step. It can be a person, another device or select this device to perform local control." +
						"\n• Device Action - if the address book entry refers to a device then an output on that device can be triggered.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetSeq(), 100), 380, 220);
					break;
				case BHDIStoryBoard.RTN:

					mBalloon.Title = "Return to Normal";
					mBalloon.Description = "Choose Yes if you wish to receive a subsequent SMS message when the original condition which triggered this alarm is no longer valid. For both local and remote Messenger output actions, choosing Yes will cause them to revert back to their original state, while No will leave them in their triggered state.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetSMSOff()), 460, 130);
					break;
			}
		}
		#endregion

		#region Digital Pulse Input Story Board
		private enum BHDIPCStoryBoard { Start = 0, Enabled = 1, Event = 2, Condition = 3, Reset = 4, ExMessage = 5, Seq = 6, RTN = 7, Complete = 8 }
		/// <summary>
		/// Pulse-counter variant. Condition reuses the send-on control of the plain DI panel, and
		/// Reset adds the reset-on-alarm control.
		/// </summary>
		private void RunDIPCStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbDIPC < BHDIPCStoryBoard.Complete) || _sbDIPC == BHDIPCStoryBoard.Start)
			{
				_sbDIPC = _sbDIPC + 1;
			}
			switch (_sbDIPC)
			{
				case BHDIPCStoryBoard.Enabled:
					mBalloon.Title = "Enabled";
					mBalloon.Description = "Any alarm configuration specified for this point will not be actioned unless you select Yes here." +
						"\n\nTIP: It is a good idea to configure everything first and enable this as a final step.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetAlarmEnabled()), 260, 180);
					break;
				case BHDIPCStoryBoard.Event:
					mBalloon.Title = "Event or Alarm";
					mBalloon.Description = "Used as part of the SMS message description. An Event is normally for something expected but you wish to be informed about. An Alarm is for something that shouldn't normally happen.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetEventAlarm()), 260, 160);
					break;
				case BHDIPCStoryBoard.Condition:
					mBalloon.Title = "SMS Trigger";
					mBalloon.Description = "Once the input has been switched on and off this many times the escalation sequence will start.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetSendSMSOn(), -10), 260, 120);
					break;
				case BHDIPCStoryBoard.Reset:
					mBalloon.Title = "Reset Counter";
					mBalloon.Description = "If you'd like the counter to go back to zero after the event has occurred then choose Yes.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetResetOnAlarm()), 260, 120);
					break;
				case BHDIPCStoryBoard.ExMessage:
					mBalloon.Title = "Example Message";
					mBalloon.Description = "This shows you the message that you will receive on the mobile phone when this event or alarm triggers.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetExMessage(), 100), 260, 120);
					break;
				case BHDIPCStoryBoard.Seq:
					mBalloon.Title = "Escalation Sequence";
					mBalloon.Description = "You can specify up to 4 steps to occur when this alarm triggers. These will proceed in order unless a recipient sends an acknowledgement response." +
						"\n• When - how long to wait before performing this step. This gives the earlier recipients a chance to acknowledge." +
						"\n• User/Device - who gets notified at this step. It can be a person, another device or select this device to perform local control." +
						"\n• Device Action - if the address book entry refers to a device then an output on that device can be triggered.";
					// Shifted 100 right and 50 up from the sequence control's bottom-left corner,
					// since client Y grows downward.
					Point pt = ControlToClientPoint(mDisplayDigitalInput.BHGetSeq());
					pt.X += 100;
					pt.Y -= 50;
					mBalloon.Show(pt, 450, 200);
					break;
				case BHDIPCStoryBoard.RTN:
					mBalloon.Title = "Return to Normal";
					mBalloon.Description = "Choose Yes if you wish to receive a subsequent SMS message when the original condition which triggered this alarm is no longer valid. For both local and remote Messenger output actions, choosing Yes will cause them to revert back to their original state, while No will leave them in their triggered state.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetSMSOff()), 460, 130);
					break;
			}
		}
		#endregion

		#region Digital Periodic Input Story Board
		private enum BHDIPerStoryBoard { Start = 0, Send = 1, Reset = 2, User = 3, When = 4, Complete = 5 }
		/// <summary>
		/// Periodic digital-input storyboard with four unconditional steps.
		/// </summary>
		private void RunDIPerStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbDIPer < BHDIPerStoryBoard.Complete) || _sbDIPer == BHDIPerStoryBoard.Start)
			{
				_sbDIPer = _sbDIPer + 1;
			}
			switch (_sbDIPer)
			{
				case BHDIPerStoryBoard.Send:
					mBalloon.Title = "Send";
					mBalloon.Description = "If you'd like a regular message from your SMS Messenger containing the current count, select yes here.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetPerSend()), 200, 140);
					break;
				case BHDIPerStoryBoard.Reset:
					mBalloon.Title = "Reset";
					mBalloon.Description = "If you'd like the counter to go back to zero after this message has been sent then choose Yes.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetPerReset()), 240, 120);
					break;
				case BHDIPerStoryBoard.User:
					mBalloon.Title = "Send To";
					mBalloon.Description = "Who should be sent this counter update message.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetPerUser()), 280, 110);
					break;
				case BHDIPerStoryBoard.When:
					mBalloon.Title = "Send When";
					mBalloon.Description = "Select how often you'd like these messages to be sent.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalInput.BHGetPerWhen()), 280, 110);
					break;
			}
		}
		#endregion

		#region Digital Output Story Board
		private enum BHDOStoryBoard { Start = 0, Name = 1, Conf = 2, Complete = 3 }
		/// <summary>
		/// Two steps only; after Conf it reaches Complete on the next close click.
		/// </summary>
		private void RunDOStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbDO < BHDOStoryBoard.Complete) || _sbDO == BHDOStoryBoard.Start)
			{
				_sbDO = _sbDO + 1;
			}
			switch (_sbDO)
			{
				case BHDOStoryBoard.Name:
					mBalloon.Title = "Point Name";
					mBalloon.Description = "The name given here is what you will need to send in your control messages. It is therefore a good idea to keep it short plus descriptive.\n\nTIP: If you use predictive text then it is easier if you use dictionary words.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalOutput.BHGetName()), 280, 180);
					break;
				case BHDOStoryBoard.Conf:
					mBalloon.Title = "SMS Confirmation";
					mBalloon.Description = "Would you like a receipt once the request has been completed.";
					mBalloon.Show(ControlToClientPoint(mDisplayDigitalOutput.BHGetSMSConf()), 280, 110);
					break;
			}
		}
		#endregion

		#region Analogue Output Story Board
		private enum BHAOStoryBoard { Start = 0, Name = 1, Units = 2, UseScale = 3, ScaleMin = 4, ScaleMax = 5, Conf = 6, Complete = 7 }
		/// <summary>
		/// Steps follow the analogue-output panel from name through scaling to SMS confirmation,
		/// with no conditional skips.
		/// </summary>
		private void RunAOStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbAO < BHAOStoryBoard.Complete) || _sbAO == BHAOStoryBoard.Start)
			{
				_sbAO = _sbAO + 1;
			}
			switch (_sbAO)
			{
				case BHAOStoryBoard.Name:
					mBalloon.Title = "Point Name";
					mBalloon.Description = "The name given here is what you will need to send in your control messages. It is therefore a good idea to keep it short plus descriptive.\n\nTIP: If you use predictive text then it is easier if you use dictionary words.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogOutput.BHGetName()), 280, 180);
					break;
				case BHAOStoryBoard.Units:
					mBalloon.Title = "Units";
					mBalloon.Description = "This will appear in any messages from your SMS Messenger which will improve readability. For example, the units of current might be uA, mA or A.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogOutput.BHGetUnits()), 280, 140);
					break;
				case BHAOStoryBoard.UseScale:
					mBalloon.Title = "Scaling";
					mBalloon.Description = "By default the values will be in the range 0 to 1023. However, you could use scaling to convert these to a percentage from 0 to 100, for example.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogOutput.BHGetIsScaling()), 280, 140);
					break;
				case BHAOStoryBoard.ScaleMin:
					mBalloon.Title = "Range Minimum";
					mBalloon.Description = "If using scaling then this represents the lowest possible output.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogOutput.BHGetScaleLow(), -10), 280, 110);
					break;
				case BHAOStoryBoard.ScaleMax:
					mBalloon.Title = "Range Maximum";
					mBalloon.Description = "If using scaling then this represents the highest possible output.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogOutput.BHGetScaleHigh(), -10), 280, 110);
					break;
				case BHAOStoryBoard.Conf:
					mBalloon.Title = "SMS Confirmation";
					mBalloon.Description = "Would you like a receipt once the request has been completed.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogOutput.BHGetSMSConf()), 280, 110);
					break;
			}
		}
		#endregion

		#region Analogue Input Story Board
		private enum BHAIStoryBoard { Start = 0, Name = 1, Units = 2, UseScale = 3, ScaleMin = 4, ScaleMax = 5, Enabled = 6, Event = 7, Condition = 8, Trigger = 9, ExMessage = 10, Seq = 11, RTN = 12, Complete = 13 }
		/// <summary>
		/// Longest storyboard, with thirteen steps. Seq uses the same 100-right, 50-up shift as the
		/// pulse-counter Seq step.
		/// </summary>
		private void RunAIStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbAI < BHAIStoryBoard.Complete) || _sbAI == BHAIStoryBoard.Start)
			{
				_sbAI = _sbAI + 1;
			}
			switch (_sbAI)
			{
				case BHAIStoryBoard.Name:
					mBalloon.Title = "Point Name";
					mBalloon.Description = "The name given here will appear during configuration and in SMS messages, so it is a good idea to make it descriptive.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetName()), 280, 120);
					break;
				case BHAIStoryBoard.Units:
					mBalloon.Title = "Units";
					mBalloon.Description = "This will appear in any messages from your SMS Messenger which will improve readability. For example, the units of current might be uA, mA or A.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetUnits()), 280, 140);
					break;
				case BHAIStoryBoard.UseScale:
					mBalloon.Title = "Scaling";
					mBalloon.Description = "By default the values will be in the range 0 to 1023. However, you could use scaling to convert these to a percentage from 0 to 100, for example.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetIsScaling()), 280, 140);
					break;
				case BHAIStoryBoard.ScaleMin:
					mBalloon.Title = "Range Minimum";
					mBalloon.Description = "If using scaling then this represents the lowest possible input.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetScaleLow(), -10), 280, 100);
					break;
				case BHAIStoryBoard.ScaleMax:
					mBalloon.Title = "Range Maximum";
					mBalloon.Description = "If using scaling then this represents the highest possible input.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetScaleHigh(), -10), 280, 100);
					break;
				case BHAIStoryBoard.Enabled:
					mBalloon.Title = "Enabled";
					mBalloon.Description = "Any alarm configuration specified for this point will not be actioned unless you select Yes here." +
						"\n\nTIP: It is a good idea to configure everything first and enable this as a final step.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetAlarmEnabled()), 280, 160);
					break;
				case BHAIStoryBoard.Event:
					mBalloon.Title = "Event or Alarm";
					mBalloon.Description = "Used as part of the SMS message description. An Event is normally for something expected but you wish to be informed about. An Alarm is for something that shouldn't normally happen.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetEventAlarm()), 280, 140);
					break;
				case BHAIStoryBoard.Condition:
					mBalloon.Title = "Condition";
					mBalloon.Description = "An SMS message will be sent when the given trigger condition is met. This can either be a percentage of the full range or a specific value (which will be subject to scaling).";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetCondition()), 280, 140);
					break;
				case BHAIStoryBoard.Trigger:
					mBalloon.Title = "Trigger";
					mBalloon.Description = "The actual value(s) which determine the range associated with the trigger condition.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetTrigger(), -10), 280, 110);
					break;
				case BHAIStoryBoard.ExMessage:
					mBalloon.Title = "Example Message";
					mBalloon.Description = "This shows you the message that you will receive on the mobile phone when this event or alarm triggers.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetExMessage(), 100), 280, 120);
					break;
				case BHAIStoryBoard.Seq:
					mBalloon.Title = "Escalation Sequence";
					mBalloon.Description = "You can specify up to 4 steps to occur when this alarm triggers. These will proceed in order unless a recipient sends an acknowledgement response." +
						"\n• When - how long to wait before performing this step. This gives the earlier recipients a chance to acknowledge." +
						"\n• User/Device - who gets notified at this step. It can be a person, another device or select this device to perform local control." +
						"\n• Device Action - if the address book entry refers to a device then an output on that device can be triggered.";
					Point pt = ControlToClientPoint(mDisplayAnalogInput.BHGetSeq());
					pt.X += 100;
					pt.Y -= 50;
					mBalloon.Show(pt, 450, 190);
					break;
				case BHAIStoryBoard.RTN:
					mBalloon.Title = "Return to Normal";
					mBalloon.Description = "Choose Yes if you wish to receive a subsequent SMS message when the original condition which triggered this alarm is no longer valid. For both local and remote Messenger output actions, choosing Yes will cause them to revert back to their original state, while No will leave them in their triggered state.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetSMSRTN()), 460, 127);
					break;
			}
		}
		#endregion

		#region Analogue Periodic Input Story Board
		private enum BHAIPerStoryBoard { Start = 0, Send = 1, User = 2, When = 3, Complete = 4 }
		/// <summary>
		/// Periodic analogue-input storyboard. Unlike the digital one it has no Reset step.
		/// </summary>
		private void RunAIPerStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbAIPer < BHAIPerStoryBoard.Complete) || _sbAIPer == BHAIPerStoryBoard.Start)
			{
				_sbAIPer = _sbAIPer + 1;
			}
			switch (_sbAIPer)
			{
				case BHAIPerStoryBoard.Send:
					mBalloon.Title = "Send";
					mBalloon.Description = "If you'd like a regular message from your SMS Messenger containing the current value, select yes here.";
					mBalloon.Show(ControlToClientPoint( mDisplayAnalogInput.BHGetPerSend()), 200, 140);
					break;
				case BHAIPerStoryBoard.User:
					mBalloon.Title = "Send To";
					mBalloon.Description = "Who should be sent this regular message.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetPerUser()), 280, 100);
					break;
				case BHAIPerStoryBoard.When:
					mBalloon.Title = "Send When";
					mBalloon.Description = "Select how often you'd like these messages to be sent.";
					mBalloon.Show(ControlToClientPoint(mDisplayAnalogInput.BHGetPerWhen()), 280, 110);
					break;
			}
		}
		#endregion

		#region Control Program Story Board
		private enum BHCPStoryBoard { Start = 0, Name = 1, Enabled = 2, Event = 3, Conditions = 4, Gates = 5, Result = 6, Complete = 7 }
		/// <summary>
		/// Control-program storyboard, anchored on the program panel's name, enable, event,
		/// conditions, gates and result controls in turn.
		/// </summary>
		private void RunCPStoryBoard(bool bMoveOn)
		{
			if ((bMoveOn && _sbCP < BHCPStoryBoard.Complete) || _sbCP == BHCPStoryBoard.Start)
			{
				_sbCP = _sbCP + 1;
			}
			switch (_sbCP)
			{
				case BHCPStoryBoard.Name:
					mBalloon.Title = "Control Program Name";
					mBalloon.Description = "The name given here will appear in SMS messages, so it is a good idea to make it descriptive.";
					mBalloon.Show(ControlToClientPoint(mDisplayControlPrograms.BHGetName()), 280, 120);
					break;
				case BHCPStoryBoard.Enabled:
					mBalloon.Title = "Enabled";
					mBalloon.Description = "Any control program configuration specified for this point will not be actioned unless you select Yes here." +
						"\n\nTIP: It is a good idea to configure everything first and enable this as a final step.";
					mBalloon.Show(ControlToClientPoint(mDisplayControlPrograms.BHGetAlarmEnabled()), 280, 170);
					break;
				case BHCPStoryBoard.Event:
					mBalloon.Title = "Event or Alarm";
					mBalloon.Description = "Used as part of the SMS message description. An Event is normally for something expected but you wish to be informed about. An Alarm is for something that shouldn't normally happen.";
					mBalloon.Show(ControlToClientPoint(mDisplayControlPrograms.BHGetEventAlarm()), 300, 130);
					break;
				case BHCPStoryBoard.Conditions:
					mBalloon.Title = "Conditions";
					mBalloon.Description = "Use the drop down menus to build up to eight sentences describing control program input conditions. These may be based on attached sensor inputs or time conditions. For example:" +
						"\n\n• When <digital input> goes on" +
						"\n• When <analogue input> is less than 123" +
						"\n• At midnight Monday.";
					mBalloon.Show(ControlToClientPoint(mDisplayControlPrograms.BHGetConditions()), 310, 200);
					break;
				case BHCPStoryBoard.Gates:
					mBalloon.Title = "Logic";
					mBalloon.Description = "This is the clever bit!" +
                        "\n\nClick the squares on the right of the conditions and drag them to any highlighted connector. The circular logic controls combine all connected input conditions as follows:" +
						"\n• AND - if *ALL* of the input conditions are true then the output is true" +
						"\n• OR - if *ANY* of the input conditions are true then the output is true" +
						"\nClicking on a circular logic control changes it between being AND or OR.";
					mBalloon.Show(ControlToClientPoint(mDisplayControlPrograms.BHGetGates()), 340, 260);
					break;
				case BHCPStoryBoard.Result:
					mBalloon.Title = "Result";
					mBalloon.Description = "When the output of the final control program logic step is true, this escalation sequence will begin just like a digital or analogue input.";
					mBalloon.Show(ControlToClientPoint(mDisplayControlPrograms.BHGetResult()), 230, 140);
					break;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Reads the current user's hive. CreateSubKey opens the key, creating it if needed. A
		/// missing value returns an empty string.
		/// </summary>
		public string ReadRegistry(string sKey)
		{
			RegistryKey CompanyKey = Registry.CurrentUser.CreateSubKey(@"Software\VellaZa\SMSRTU");
			object TheValue = CompanyKey.GetValue(sKey);
			CompanyKey.Close();
			// Whatever type the value holds is returned through ToString.
			if (TheValue != null) return TheValue.ToString();
			return string.Empty;
		}

		/// <summary>
		/// Same key as ReadRegistry. Example: stored "7" gives 7, and "abc" or a missing value
		/// gives 0.
		/// </summary>
		public int ReadRegistryInt(string sKey)
		{
			RegistryKey CompanyKey = Registry.CurrentUser.CreateSubKey(@"Software\VellaZa\SMSRTU");
			object TheValue = CompanyKey.GetValue(sKey);
			CompanyKey.Close();
			if (TheValue != null)
			{
				int intValue = 0;
				Int32.TryParse(TheValue.ToString(), out intValue);
				return intValue;
			}
			return 0;
		}

		/// <summary>
		/// CreateSubKey creates the key on first use. SetValue with a string overwrites any earlier
		/// value under that name.
		/// </summary>
		public void WriteRegistry(string sKey, string sValue)
		{
			RegistryKey CompanyKey = Registry.CurrentUser.CreateSubKey(@"Software\VellaZa\SMSRTU");
			CompanyKey.SetValue(sKey, sValue);
			CompanyKey.Close();
		}

		/// <summary>
		/// Read-only; changed only through ToggleLogDiagnostics.
		/// </summary>
		public bool LogDiagnostics
		{
			get { return _logDiagnostics; }
		}

		public string LogDiagnosticsPath
		{
			get { return _logDiagPath; }
		}
        #region Firmware version
        public double FirmwareVersion
        {
            get
            {
                return _firmwareVer;
            }
            // Refreshes the diagnostics menu without toggling it. Example: setting 1.3 enables the
            // item and leaves logging as it was; setting 1.2 disables the item and forces logging
            // off.
            set
            {
                _firmwareVer = value;
                ToggleLogDiagnostics(false);
            }
        }
        #endregion

        #region Control Point
		public Point ControlToClientPoint(Control ctrl)
		{
			return ControlToClientPoint(ctrl, 0);
		}

		/// <summary>
		/// Takes the control's bottom-left corner, converts it to screen and then to this form's
		/// client coordinates, and adds xOffset. Example: a 20-pixel-high control at screen
		/// (500,300), with the client origin at screen (100,50), gives (400,270); an offset of -15
		/// gives (385,270).
		/// </summary>
		public Point ControlToClientPoint(Control ctrl, int xOffset)
		{
			Point pt = ctrl.PointToScreen(new Point(0, ctrl.Height));
			pt = this.PointToClient(pt);
			pt.X += xOffset;
			return pt;
		}
        #endregion

		/// <summary>
		/// A close click advances the current panel's storyboard by one step.
		/// </summary>
		private void mBalloon_ClickClose()
		{
			ShowBalloonHelp(true);
		}

        #region Button handlers
		/// <summary>
		/// The filter string expands to "Q48 Config Files (*.Q48)|*.Q48". The folder is remembered
		/// only after OK. Each panel then writes its own part into the same IniFile. Nothing is
		/// sent to the device.
		/// </summary>
		public void ButtonSave()
		{
			const string extn = "Q48";
			string strFilter = string.Format("{0} Config Files (*.{0})|*.{0}", extn);

			string LastConfigFolder = ReadRegistry("LastConfigFolder");
			// Show save file dialog box
			System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
			dlg.Filter = strFilter;
			dlg.Title = "Save Configuration File";
			dlg.OverwritePrompt = true;
			dlg.InitialDirectory = LastConfigFolder;

			// Process save file dialog box results
			if (dlg.ShowDialog() != DialogResult.OK) return;

			// Save document
			LastConfigFolder = System.IO.Path.GetDirectoryName(dlg.FileName);
			WriteRegistry("LastConfigFolder", LastConfigFolder);
			IniFile FileObject = new IniFile(dlg.FileName);
			
			mDisplaySystem.SaveToDisk(FileObject);
			mDisplayUsers.SaveToDisk(FileObject);
			mDisplayDigitalInput.SaveToDisk(FileObject);
			mDisplayDigitalOutput.SaveToDisk(FileObject);
			mDisplayAnalogInput.SaveToDisk(FileObject);
			mDisplayAnalogOutput.SaveToDisk(FileObject);
            mDisplayControlPrograms.SaveToDisk(FileObject);
			mDisplayP2P.SaveToDisk(FileObject);
		}
        /// <summary>
        /// Panels read the chosen INI file in this order, with digital outputs before digital
        /// inputs. When online, the panels are then written to the device; offline, only the panels
        /// change.
        /// </summary>
        public void ButtonLoad()
		{
			const string extn = "Q48";
			string strFilter = string.Format("{0} Config Files (*.{0})|*.{0}", extn);
			string LastConfigFolder = ReadRegistry("LastConfigFolder");

			// Show open file dialog box
			System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
			dlg.Filter = strFilter;
			dlg.Title = "Select a Configuration File";
			dlg.Multiselect = false;
			dlg.CheckFileExists = true;
			// Unlike ButtonSave, InitialDirectory is set only when a folder was stored.
			if (LastConfigFolder != string.Empty) dlg.InitialDirectory = LastConfigFolder;

			// Process open file dialog box results
			if (dlg.ShowDialog() != DialogResult.OK) return;

			LastConfigFolder = System.IO.Path.GetDirectoryName(dlg.FileName);
			WriteRegistry("LastConfigFolder", LastConfigFolder);
			IniFile FileObject = new IniFile(dlg.FileName);
			
			mDisplaySystem.LoadFromDisk(FileObject);
			mDisplayUsers.LoadFromDisk(FileObject);
			mDisplayDigitalOutput.LoadFromDisk(FileObject);
			mDisplayDigitalInput.LoadFromDisk(FileObject);
			mDisplayAnalogInput.LoadFromDisk(FileObject);
			mDisplayAnalogOutput.LoadFromDisk(FileObject);
            mDisplayControlPrograms.LoadFromDisk(FileObject);
			mDisplayP2P.LoadFromDisk(FileObject);
            if (ModuleIsOnline())
            {
                // False selects SaveRTUData, so this sequence writes the loaded file out to the
                // device.
                _loadRTUData = false;
                _loadState = eLoadState.System;
                _tmrLoadData.Start();
                _frmPleaseWait = new HelperModules.frmPleaseWait();
                _frmPleaseWait.SetLoading(_loadRTUData);
                // This blocks until the write sequence ends. The P2P settings from the file go to
                // the device in that pass, after the address book they depend on.
                _frmPleaseWait.ShowDialog();
            }
            
		}

		/// <summary>
		/// Repeats the call ShowPanel makes for P2P, refreshing that panel's output names from the
		/// overview.
		/// </summary>
		public void InitializeDoNames()
		{
			mDisplayP2P.InitialiseDONames(mDisplayOverview.GetOutputNames(true), mDisplayOverview.GetOutputNames(false));
            
		}

        #endregion

        #region Flash Magic Support
        /// <summary>
        /// Example: "COM7" gives Substring "7" and returns 7. A null name, a name of three or fewer
        /// characters, or non-digits all end in the catch and return 0, which callers treat as no
        /// port.
        /// </summary>
        private int GetPortNumber(string comPort)
        {
            try
            {
                return System.Convert.ToInt32(comPort.Substring(3));
            }
            catch (System.Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Uses the last attempted port rather than mCommPort, so flashing also works offline, and
        /// returns silently when that port number is 0. Cancel sets the search back to Idle.
        /// Choosing a file sets Found to pause detection, then the port is closed and the name
        /// cleared. The modal please-wait holds until FlashComplete closes it.
        /// </summary>
        private void FirmwareUpdate()
        {
            int nPort;
            if ((nPort = GetPortNumber(mSplashScreen.GetLastAttemptedPort())) == 0) return;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "SMSC Firmware Files (*.hex)|*.hex";
            dlg.Title = "Load Firmware";
            dlg.Multiselect = false;
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                _connTestState = eConnTest.Idle;
                return;
            }
            _connTestState = eConnTest.Found;

            // If the device is online then we are flashing it so close the currently open com port
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.CloseSerialPort();
            }
            mCommPort = string.Empty;
            // False keeps the state at Found, so the search does not grab the port mid-flash.
            UpdateConnectionMode(false);
            
            _fmHandler.FMInitialise(dlg.FileName, nPort, true);
            _frmPleaseWait = new HelperModules.frmPleaseWait();
            _frmPleaseWait.SetTitle("Programming...");
            _frmPleaseWait.ShowDialog();
        }

        /// <summary>
        /// A non-empty last error means the flash failed. The error is shown, and the tool stays
        /// offline with the search set back to Idle. After success, the port is reopened, factory
        /// defaults are sent to the freshly programmed device, and the load sequence reruns from
        /// System, reading the device into the panels.
        /// </summary>
        private void FMHandler_FlashComplete()
        {
            bool flashSucc = true;
            string strErrMsg = _fmHandler.GetLastError();
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                flashSucc = false;
                Infobox.InfoBox Inf = new Infobox.InfoBox("Firmware Update Failed", strErrMsg);
                Inf.ShowDialog();
            }
            ClosePleaseWaitWindow();
            if (flashSucc)
            {
                // ClosePleaseWaitWindow has already stopped the timer. The Off/On pair detaches
                // and reattaches the tick and restarts it at 500 ms, with a read from System
                // queued when the port reopened. This rerun shows no please-wait dialog.
                TimerLoadOff();
                _connTestState = eConnTest.Found;
                OpenPort();
                // A port that does not reopen leaves the tool offline and searching again.
                if (ModuleIsOnline())
                {
                    mPacketHandler.SendWorkshopFactoryDefaults(PacketHandler.eApplicationType.Programming);
                    _loadRTUData = true;
                    this._loadState = eLoadState.System;
                }
                TimerLoadOn();
            }
            // Idle while online does nothing further, because the Idle case starts a search only
            // when ModuleIsOnline is false.
            _connTestState = eConnTest.Idle;
        }

        /// <summary>
        /// Sector numbers are shown in decimal; program and verify values as six-digit hex, so 4096
        /// shows as "0x001000". Any other state leaves the title unchanged.
        /// </summary>
        private void FMHandler_FlashProgress(HelperModules.FlashMagicHandler.FMStateMachine State, uint Value)
        {
            switch (State)
            {
                case HelperModules.FlashMagicHandler.FMStateMachine.Erase:
                    _frmPleaseWait.SetTitle(string.Format("Erasing Sector: {0}", Value));
                    break;
                case HelperModules.FlashMagicHandler.FMStateMachine.Program:
                    _frmPleaseWait.SetTitle(string.Format("Programming Block: 0x{0:X6}", Value));
                    break;
                case HelperModules.FlashMagicHandler.FMStateMachine.Verify:
                    _frmPleaseWait.SetTitle(string.Format("Verifying Block: 0x{0:X6}", Value));
                    break;
            }
        }

        /// <summary>
        /// Detection is paused and the port reopened. When offline it reports the error, restarts
        /// the timer and returns false; otherwise it sends workshop defaults and returns true.
        /// _loadState is not reset, so the timer resumes whatever step was set.
        /// </summary>
        private bool SmsMessengerFactoryDefault()
        {
            bool res = true;
            TimerLoadOff();
            _connTestState = eConnTest.Found;
            OpenPort();
            if (!ModuleIsOnline())
            {
                Infobox.InfoBox OfflineError = new Infobox.InfoBox("Factory Default Error", "The SMS Controller is offline. Check that it is powered and connected via USB.", Infobox.InfoBox.IconType.ICON_EXCLAMATION);
                OfflineError.ShowDialog();
                TimerLoadOn();
                res = false;
                return res;
            }
            else
            {
                if (_frmPleaseWait != null) _frmPleaseWait.SetTitle("Loading Factory Defaults...");
            }
            mPacketHandler.SendWorkshopFactoryDefaults(PacketHandler.eApplicationType.Programming);
            TimerLoadOn();
            return res;
        }

        /// <summary>
        /// Removing with a new delegate works because delegates for the same target and method
        /// compare equal.
        /// </summary>
        private void TimerLoadOff()
        {
            this._tmrLoadData.Stop();
            this._tmrLoadData.Tick -= new System.EventHandler(this.LoadData_Tick);
        }

        /// <summary>
        /// Must be paired with TimerLoadOff. A call without one attaches a second handler, and
        /// LoadData_Tick then runs twice per tick.
        /// </summary>
        private void TimerLoadOn()
        {
            this._tmrLoadData.Interval = 500;
            this._tmrLoadData.Tick += new System.EventHandler(this.LoadData_Tick);
            this._tmrLoadData.Start();
        }

        /// <summary>
        /// Restarts from System in the current _loadRTUData direction, with no please-wait dialog.
        /// </summary>
        private void LoadFromRTU()
        {
            this._loadState = eLoadState.System;
            this._tmrLoadData.Start();
        }

        /// <summary>
        /// ShowDialog is modal, so SendWorkshopFactoryDefaults runs only after the dialog has been
        /// closed some other way.
        /// </summary>
        private void LoadFactoryDefault()
        {
            this._frmPleaseWait = new HelperModules.frmPleaseWait();
            this._frmPleaseWait.SetTitle("Loading Factory Defaults...");
            this._frmPleaseWait.ShowDialog();
            mPacketHandler.SendWorkshopFactoryDefaults(PacketHandler.eApplicationType.Programming);
            ClosePleaseWaitWindow();
        }
        #endregion


        #region Factory Default confirmation
        /// <summary>
        /// Only allowed online. After confirmation the device is reset to defaults and its
        /// configuration is read back into the panels.
        /// </summary>
        private void FactoryDefault()
        {
            if (!ModuleIsOnline())
            {
                Infobox.InfoBox OfflineError = new Infobox.InfoBox("Factory Default Error", "The SMS Controller is offline. Check that it is powered and connected via USB.", Infobox.InfoBox.IconType.ICON_EXCLAMATION);
                OfflineError.ShowDialog();
                return;
            }

            Infobox.InfoBox Confirmation = new Infobox.InfoBox("Are you sure?", "Factory Defaults will clear all of the settings on the SMS Controller.", Infobox.InfoBox.IconType.ICON_QUESTION);
            if (Confirmation.ShowDialog() == DialogResult.OK)
            {
                // Sends the user factory defaults, then reads the device back into the panels;
                // ShowDialog blocks until that read reaches End.
                mPacketHandler.SendUserFactoryDefaults();
                _loadRTUData = true;
                _loadState = eLoadState.System;
                _tmrLoadData.Start();
                _frmPleaseWait = new HelperModules.frmPleaseWait();
                _frmPleaseWait.SetLoading(_loadRTUData);
                _frmPleaseWait.ShowDialog();
            }
        }
        #endregion

        #region System Menu - Log Diagnostics
        private void ToggleLogDiagnostics(bool toggle)
        {
            IntPtr hSysMenu = GetSystemMenu(this.Handle, false);
            // Firmware above 1.2 leaves the item enabled; anything lower, including the default 0,
            // disables it.
            int diagFlags = _firmwareVer > 1.2 ? 0 : MF_DISABLED;
            // A menu click passes true to flip the flag; the FirmwareVersion setter passes false
            // to refresh only.
            if (toggle) _logDiagnostics = !_logDiagnostics;
            // Turn off diagnostics if we are not the latest kit 
            if ((diagFlags & MF_DISABLED) == MF_DISABLED) _logDiagnostics = false;
            if (_logDiagnostics)
            {
                // Appends a "Log Started" line to a file named yyyyMMdd.log from today's date in
                // _logDiagPath, creating the file if needed. A refresh while logging is on appends
                // another such line.
                File.AppendAllText(System.IO.Path.Combine(_logDiagPath, System.DateTime.Now.ToString("yyyyMMdd") + ".log"), string.Format("Log Started: {0}\n",System.DateTime.Now.ToString()));
                ModifyMenu(hSysMenu, POS_TOGGLEDIAGNOSTICS, MF_CHECKED | MF_BYPOSITION, IDM_DIAGNOSTICS, "Log Diagnostics");
            }
            else
            {
                ModifyMenu(hSysMenu, POS_TOGGLEDIAGNOSTICS, MF_BYPOSITION | diagFlags, IDM_DIAGNOSTICS, "Log Diagnostics");
            }
        }
        #endregion
        // MCC9 Code END
	}
}
