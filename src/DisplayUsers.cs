/*
 * Provides the address-book panel as a fixed grid of Constants.MaxUsers rows. Each row has a name,
 * a phone number, two checkboxes, a device-type combo, Test and Delete buttons and a test-result
 * icon, all held in parallel arrays indexed by slot. The unit's book is read through PacketHandler
 * and shown by the read callback, and user edits send the whole book back through
 * SendWriteEntireAddressBook, which packs each row into a flag byte. A one-second timer re-reads
 * the book while the Users panel is shown; those later reads only refresh test icons, and
 * mfFullRefresh marks the single reply that completes LoadRTUData or SaveRTUData. Display order is
 * kept in LabelOrder, sorted by name with empty slots last, while slot indices remain the ids sent
 * to the unit. Bulk updates detach the handlers with TurnOffQ48Write so that filling controls
 * sends nothing, and the book can also be saved to and loaded from an INI file.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using VellazaSerialComms;
using VellazaSerialComms.INI;
using Infobox;
using SMSRTUConfig.HelperModules;
using System.Text.RegularExpressions;

namespace SMSRTUConfig
{
	/// <summary>
	/// Summary description for DisplayUsers.
	/// </summary>
	public class DisplayUsers : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Patterns that IsValidPhoneNumber tries in declaration order. Only Match.Success is read,
        /// so the named groups only label the parts. Spaces are stripped before matching, so each
        /// \s* matches nothing there. For example, "091234567" fails this pattern because it has no
        /// '+', then matches _natlPatternLL_NZ with "09" followed by 3 + 4 digits.
        /// </summary>
        private string _intlPatternLL_NZ = @"^\+(?<IntlCode>\d{2}\s*)(?<AreaCode>[1-9]\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";
        private string _natlPatternLL_NZ = @"^(?<AreaCode>[0][1-9]\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";
        private string _intlPatternMN_NZ = @"^\+(?<IntlCode>\d{2}\s*)(?<MobileNetwork>[1-9]\d{1}\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";
        private string _natlPatternMN_NZ = @"^(?<MobileNetwork>[0]\d{2}\s*)(?<TelNumber>\d{3}\s*\d{4,5})$";
        private string _intlPatternLL_AU = @"^\+(?<IntlCode>\d{2}\s*)(?<AreaCode>[1-9]\s*)(?<TelNumber>\d{4}\s*\d{4})$";
        private string _natlPatternLL_AU = @"^(?<AreaCode>[0][1-9]\s*)(?<TelNumber>\d{4}\s*\d{4})$";
        private string _intlPatternMN_AU = @"^\+(?<IntlCode>\d{2}\s*)(?<MobileNetwork>[1-9]\d{2}\s*[0-9])(?<TelNumber>\d{1,2}\s*\d{1,4})$";
        private string _natlPatternMN_AU = @"^(?<MobileNetwork>[0]\d{3}\s*\d{1})(?<TelNumber>\d{2}\s*\d{1,4})$";
        /// <summary>
        /// Scratch fields that are overwritten for each pattern tried. After a call they hold the
        /// last pattern attempted and its match.
        /// </summary>
        private Regex _reg;
        private Match _match;

		#region Constants
		/// <summary>
		/// Vertical pitch between rows in pixels. Display row n sits at 54 + n * 37 for labels, so
		/// row 2 has Top 128; other controls use base offsets of 49 to 56 so they line up with the
		/// labels.
		/// </summary>
		private const int ROWSPACING = 37;

		/// <summary>
		/// INI section names. "Users" holds one key per slot ("0", "1", ...), and "System" is read
		/// only for the Firmware key.
		/// </summary>
		private const string Category = "Users";
		private const string SystemSection = "System";
		#endregion

		#region Member Variables
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Parallel per-slot arrays. Index y in every array is the same address-book entry, and
		/// that index is the id written to the unit, tested by SendTestAddressBook and returned by
		/// GetUserId. Each control's Tag holds the slot number as a string so that shared event
		/// handlers can find their row.
		/// </summary>
		private SMSRTUConfig.HelperModules.EditLabel[] Users_Name = new SMSRTUConfig.HelperModules.EditLabel[Constants.MaxUsers];
		private SMSRTUConfig.HelperModules.EditLabel[] Users_Cell = new SMSRTUConfig.HelperModules.EditLabel[Constants.MaxUsers];
		
		private CheckBox[] Users_CheckBox = new CheckBox[Constants.MaxUsers];
		private CheckBox[] Users_Balance = new CheckBox[Constants.MaxUsers];
		private SMSRTUConfig.HelperModules.ImageCheckbox[] Users_CellRTU = new SMSRTUConfig.HelperModules.ImageCheckbox[Constants.MaxUsers];

		private SMSRTUConfig.HelperModules.AquaButton[] Test_Cell = new SMSRTUConfig.HelperModules.AquaButton[Constants.MaxUsers];
        private SMSRTUConfig.HelperModules.AquaButton[] User_Delete = new SMSRTUConfig.HelperModules.AquaButton[Constants.MaxUsers];
        private PictureBox[] Test_Icon = new PictureBox[Constants.MaxUsers];
		/// <summary>
		/// Per-slot countdown in timer ticks. The value is int.MaxValue while idle, 60 after a Test
		/// click and 600 after a number edit. ShowTestIcon shows a failure cross only once the
		/// countdown reaches zero.
		/// </summary>
		int[] Test_Timeout = new int[Constants.MaxUsers];

		private System.Windows.Forms.Label lblUsers_Cell;
		private System.Windows.Forms.Label lblUsers_Name;
		private System.Windows.Forms.Label lblUsers_Ctrl;
		private System.Windows.Forms.Label lblUsers_RTU;
		private System.Windows.Forms.ImageList ilCrossTick;
		private System.Windows.Forms.Label lblUsers_Bal;

		/// <summary>
		/// The selected index doubles as the device type: 0 is Phone, 1 is SMSC and 2 is SMSC-P2P.
		/// Any index above 0 marks the entry as an RTU in the flag byte and in IsUserAnRTU.
		/// </summary>
		private ImageComboBox.ImageComboBox[] Users_DeviceType = new ImageComboBox.ImageComboBox[Constants.MaxUsers];

		/// <summary>
		/// Maps display position to slot. LabelOrder[0] is the slot shown in the top row, and every
		/// public accessor that reads the "first" user goes through it.
		/// </summary>
		private int[] LabelOrder = new int[Constants.MaxUsers];
		/// <summary>
		/// Base name shown for the local unit. LocalRTUName appends "(This Device)", the suffix
		/// that IsUserLocalRTU and GetUserId look for.
		/// </summary>
		private string mRTUName = "My SMS Messenger";
        private System.Windows.Forms.ImageList ils;

		private MainForm mParentForm;
		private PacketHandler mPacketHandler;
		/// <summary>
		/// Polls once per second while enabled. Its Tick handler drives both the periodic re-read
		/// and the Test_Timeout countdowns.
		/// </summary>
		private System.Windows.Forms.Timer mtmrRefresh = new Timer();
		/// <summary>
		/// True while a load or save is waiting for its first reply. The read or write callback
		/// that sees it set reports completion to the parent form and clears it. While it is false,
		/// read replies only update test icons.
		/// </summary>
		private bool mfFullRefresh = true;
        private bool _isSubscribeToImageComboBox = false;
        /// <summary>
        /// Records whether TurnOnQ48Write or TurnOffQ48Write ran last. LoadFromDisk reads it to
        /// decide whether to detach the handlers before clearing.
        /// </summary>
        private bool _isSubscribeFromWriteCommand = false;

        #endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayUsers));
            this.lblUsers_Cell = new System.Windows.Forms.Label();
            this.lblUsers_Name = new System.Windows.Forms.Label();
            this.lblUsers_Ctrl = new System.Windows.Forms.Label();
            this.lblUsers_RTU = new System.Windows.Forms.Label();
            this.ilCrossTick = new System.Windows.Forms.ImageList(this.components);
            this.lblUsers_Bal = new System.Windows.Forms.Label();
            this.ils = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lblUsers_Cell
            // 
            this.lblUsers_Cell.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsers_Cell.ForeColor = System.Drawing.Color.Gold;
            this.lblUsers_Cell.Location = new System.Drawing.Point(215, 8);
            this.lblUsers_Cell.Name = "lblUsers_Cell";
            this.lblUsers_Cell.Size = new System.Drawing.Size(69, 33);
            this.lblUsers_Cell.TabIndex = 13;
            this.lblUsers_Cell.Text = "Phone Number";
            // 
            // lblUsers_Name
            // 
            this.lblUsers_Name.AutoSize = true;
            this.lblUsers_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsers_Name.ForeColor = System.Drawing.Color.Gold;
            this.lblUsers_Name.Location = new System.Drawing.Point(3, 25);
            this.lblUsers_Name.Name = "lblUsers_Name";
            this.lblUsers_Name.Size = new System.Drawing.Size(49, 16);
            this.lblUsers_Name.TabIndex = 12;
            this.lblUsers_Name.Text = "Name";
            // 
            // lblUsers_Ctrl
            // 
            this.lblUsers_Ctrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsers_Ctrl.ForeColor = System.Drawing.Color.Gold;
            this.lblUsers_Ctrl.Location = new System.Drawing.Point(331, 8);
            this.lblUsers_Ctrl.Name = "lblUsers_Ctrl";
            this.lblUsers_Ctrl.Size = new System.Drawing.Size(69, 37);
            this.lblUsers_Ctrl.TabIndex = 14;
            this.lblUsers_Ctrl.Text = "Allow Control";
            this.lblUsers_Ctrl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUsers_RTU
            // 
            this.lblUsers_RTU.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsers_RTU.ForeColor = System.Drawing.Color.Gold;
            this.lblUsers_RTU.Location = new System.Drawing.Point(481, 8);
            this.lblUsers_RTU.Name = "lblUsers_RTU";
            this.lblUsers_RTU.Size = new System.Drawing.Size(74, 37);
            this.lblUsers_RTU.TabIndex = 15;
            this.lblUsers_RTU.Text = "Mobile or Device";
            this.lblUsers_RTU.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ilCrossTick
            // 
            this.ilCrossTick.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCrossTick.ImageStream")));
            this.ilCrossTick.TransparentColor = System.Drawing.Color.Transparent;
            this.ilCrossTick.Images.SetKeyName(0, "cross.png");
            this.ilCrossTick.Images.SetKeyName(1, "tick.png");
            // 
            // lblUsers_Bal
            // 
            this.lblUsers_Bal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsers_Bal.ForeColor = System.Drawing.Color.Gold;
            this.lblUsers_Bal.Location = new System.Drawing.Point(406, 8);
            this.lblUsers_Bal.Name = "lblUsers_Bal";
            this.lblUsers_Bal.Size = new System.Drawing.Size(69, 37);
            this.lblUsers_Bal.TabIndex = 16;
            this.lblUsers_Bal.Text = "Receive Balance";
            this.lblUsers_Bal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ils
            // 
            this.ils.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ils.ImageStream")));
            this.ils.TransparentColor = System.Drawing.Color.Transparent;
            this.ils.Images.SetKeyName(0, "phoneicon2.png");
            this.ils.Images.SetKeyName(1, "rtuicon2.png");
            this.ils.Images.SetKeyName(2, "smsc31_2.png");
            // 
            // DisplayUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(99)))), ((int)(((byte)(117)))), ((int)(((byte)(214)))));
            this.Controls.Add(this.lblUsers_Bal);
            this.Controls.Add(this.lblUsers_RTU);
            this.Controls.Add(this.lblUsers_Ctrl);
            this.Controls.Add(this.lblUsers_Cell);
            this.Controls.Add(this.lblUsers_Name);
            this.Name = "DisplayUsers";
            this.Size = new System.Drawing.Size(654, 327);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Display Users Panel
        /// <summary>
        /// InitializeComponent must run before BuildUsersScreen, because the rows are positioned
        /// from the header labels' Left and Width and the combos take their images from ils.
        /// </summary>
        public DisplayUsers( MainForm parentForm, PacketHandler packetHandler )
		{
            InitializeComponent();

			mParentForm = parentForm;
			mPacketHandler = packetHandler;

			// The three reply callbacks stay attached for the life of the panel. Completion of
			// loads and saves is signalled from them and never from the send calls.
			packetHandler.PacketApplicationReadAddressBook += new PacketApplicationReadAddressBookDelegate(packetHandler_PacketApplicationReadAddressBook);
			packetHandler.PacketApplicationWriteAddressBook += new PacketApplicationWriteAddressBookDelegate(packetHandler_PacketApplicationWriteAddressBook);
			packetHandler.PacketApplicationTestAddressBook += new PacketApplicationTestAddressBookDelegate(packetHandler_PacketApplicationTestAddressBook);

			BuildUsersScreen();

			// The timer is started only after the rows exist, because its Tick handler indexes
			// every row array.
			mtmrRefresh.Tick += new EventHandler(mtmrRefresh_Tick);
			mtmrRefresh.Interval = 1000;
			mtmrRefresh.Enabled = true;
		}
		
		public string PanelName()
		{
			return "Address Book";
		}

		/// <summary>
		/// Reads the top displayed row. Sorting puts named entries before "Add Entry" slots, so
		/// this is true when at least one entry with a name sits in the sorted part of the book.
		/// </summary>
		public bool UserHasBeenSpecified()
		{
			return (Users_Name[LabelOrder[0]].Text != "Add Entry");
		}

		public bool UserCellHasBeenSpecified()
		{
			return (Users_Cell[LabelOrder[0]].Text != "");
		}

		/// <summary>
		/// True when the top row's Test button is visible and the second displayed row is still
		/// empty, which means exactly one entry is named.
		/// </summary>
		public bool ShowingFirstTestButton()
		{
			return (Test_Cell[LabelOrder[0]].Visible && (Users_Name[LabelOrder[1]].Text == "Add Entry"));
		}

		public HelperModules.EditLabel GetUserLabel()
		{
			return Users_Name[LabelOrder[0]];
		}

		public HelperModules.EditLabel GetCellLabel()
		{
			return Users_Cell[LabelOrder[0]];
		}

		public Control GetTestButton()
		{
			return Test_Cell[LabelOrder[0]];
		}

		public Control GetAllowControl()
		{
			return Users_CheckBox[LabelOrder[0]];
		}

		public Control GetReceiveBalance()
		{
			return Users_Balance[LabelOrder[0]];
		}

		public Control GetCellRTU()
		{
			return Users_DeviceType[LabelOrder[0]];
		}

		public string GetFirstUser()
		{
			return Users_Name[LabelOrder[0]].Text;
		}

		/// <summary>
		/// The getter always adds the " (This Device)" suffix, and the setter stores only the base
		/// name.
		/// </summary>
		public string LocalRTUName
		{
			get { return string.Format("{0} {1}", mRTUName, "(This Device)"); }
			set { mRTUName = value; }
		}

		public Control GetDeviceType()
		{
			return Users_DeviceType[LabelOrder[0]];
		}

		/// <summary>
		/// Stops both the periodic re-read and the Test_Timeout countdowns until TimerOn is called.
		/// </summary>
		public void TimerOff()
		{
			mtmrRefresh.Enabled = false;
		}
		public void TimerOn()
		{
			mtmrRefresh.Interval = 1000;
			mtmrRefresh.Enabled = true;
		}

		/// <summary>
		/// Creates every row control once; later code only shows, hides, moves or refills them.
		/// Nearly every control starts hidden, and ClearAddressBook or a load later reveals the
		/// ones in use.
		/// </summary>
		private void BuildUsersScreen()
		{
			for (int y = 0; y < Constants.MaxUsers; ++y)
			{
				Users_Cell[y] = new SMSRTUConfig.HelperModules.EditLabel();
				Users_Cell[y].Left = lblUsers_Cell.Left;
				// The initial Top comes from the slot index. SortPhoneBook later repositions each
				// row by its display position instead.
				Users_Cell[y].Top = 54 + (y * ROWSPACING);
				Users_Cell[y].Width = 100;
				Users_Cell[y].MaxLen = Constants.MaxCellLen;
				Users_Cell[y].NumericsOnly = false;
                Users_Cell[y].PhoneNumber = true;
				Users_Cell[y].Text = "";
				// The Tag carries the slot number as a string. The validating and cancel handlers
				// parse it back to find the row.
				Users_Cell[y].Tag = y.ToString();
				Users_Cell[y].Name = "lblUsers_Cell" + y.ToString();
				this.Controls.Add(Users_Cell[y]);

				Users_Name[y] = new SMSRTUConfig.HelperModules.EditLabel();
				Users_Name[y].Left = lblUsers_Name.Left;
				Users_Name[y].Top = 54 + (y * ROWSPACING);
				Users_Name[y].Width = 200;
				Users_Name[y].Text = "Add Entry";
				// Tabbing out of a name moves straight into the same row's number field.
				Users_Name[y].NextTabControl = Users_Cell[y];
				Users_Name[y].MaxLen = Constants.MaxNameLen;
				Users_Name[y].Tag = y.ToString();
				Users_Name[y].Name = "lblUsers_Name" + y.ToString();

				// Not hidden here: on Mono an EditLabel (its handle made early by MaxLen) hidden
				// before the form is shown never draws again. ClearAddressBook hides the empty rows.
				this.Controls.Add(Users_Name[y]);

				Users_CheckBox[y] = new CheckBox();
				Users_CheckBox[y].Left = lblUsers_Ctrl.Left + ((lblUsers_Ctrl.Width / 2) - 8);
				Users_CheckBox[y].Top = 56 + (y * ROWSPACING);
				Users_CheckBox[y].Size = new Size(15,14);
				Users_CheckBox[y].Visible = false;
				this.Controls.Add(Users_CheckBox[y]);

				Users_Balance[y] = new CheckBox();
				Users_Balance[y].Left = lblUsers_Bal.Left + ((lblUsers_Bal.Width / 2) - 8);
				Users_Balance[y].Top = 56 + (y * ROWSPACING);
				Users_Balance[y].Size = new Size(15,14);
				Users_Balance[y].Visible = false;
				this.Controls.Add(Users_Balance[y]);

				// Device Type
				Users_DeviceType[y] = CreateImageCombo();
				Users_DeviceType[y].Left = lblUsers_RTU.Left + ((lblUsers_RTU.Width / 2) - 60);
				Users_DeviceType[y].Top = 52 + (y * ROWSPACING);
				Users_DeviceType[y].Size = new Size(100,31);
				Users_DeviceType[y].Visible = false;
				Users_DeviceType[y].Tag = y.ToString();
				Users_DeviceType[y].Cursor = System.Windows.Forms.Cursors.Hand;
				this.Controls.Add(Users_DeviceType[y]);

				Test_Cell[y] = new SMSRTUConfig.HelperModules.AquaButton();
				Test_Cell[y].Left = lblUsers_RTU.Left + 80;
				Test_Cell[y].Top = 50 + (y * ROWSPACING);
				Test_Cell[y].SizeToLabel = false;
				Test_Cell[y].Width = 74;
				Test_Cell[y].ForeColor = System.Drawing.Color.White;
				Test_Cell[y].Text = "Test";
				Test_Cell[y].Tag = y.ToString();
				Test_Cell[y].Visible = false;
                this.Controls.Add(Test_Cell[y]);

                Test_Icon[y] = new PictureBox();
                Test_Icon[y].Left = Test_Cell[y].Left + 55;
                Test_Icon[y].Top = 50 + (y * ROWSPACING);
                Test_Icon[y].Size = new System.Drawing.Size(16, 16);
                // Image 0 of ilCrossTick is the cross and image 1 is the tick. The Tag mirrors the
                // state as "0" or "1", and SendWriteEntireAddressBook reads the Tag to set the
                // tested-OK bit.
                Test_Icon[y].Image = ilCrossTick.Images[0];
                Test_Icon[y].Tag = "0";
                Test_Icon[y].Visible = false;
				// int.MaxValue means "no test pending". At one decrement per second it never
				// reaches zero in practice, so untested rows never show a failure cross.
				Test_Timeout[y] = int.MaxValue;
                this.Controls.Add(Test_Icon[y]);
                // The icon sits 55 pixels into the 74-pixel-wide Test button, so it is brought to
                // the front to be drawn over the button.
                Test_Icon[y].BringToFront();

                User_Delete[y] = new SMSRTUConfig.HelperModules.AquaButton();
                User_Delete[y].Left = lblUsers_RTU.Left + 160;
                User_Delete[y].Top = 50 + (y * ROWSPACING);
                User_Delete[y].SizeToLabel = false;
                User_Delete[y].Width = 74;
                User_Delete[y].ForeColor = System.Drawing.Color.White;
                User_Delete[y].Text = "Delete";
                User_Delete[y].Tag = y.ToString();
                User_Delete[y].Visible = false;
                this.Controls.Add(User_Delete[y]);

			}
            // Handlers are attached only after every array slot is filled, which keeps the null
            // checks in TurnOnQ48Write from skipping any row.
            TurnOnQ48Write();
        }
        /// <summary>
        /// Detaches every edit, click and selection handler from every row, so that code can set
        /// Text, Checked or SelectedIndex without triggering validation or whole-book writes. A
        /// ComboBox raises SelectedIndexChanged even when SelectedIndex is set in code. Each -=
        /// removes one matching subscription, so every call should be paired with TurnOnQ48Write.
        /// </summary>
        public void TurnOffQ48Write()
        {
            for (int index = 0; index < Constants.MaxUsers; index++) 
            {
                if (Users_Cell[index] != null)
                {
                    Users_Cell[index].EditLabelValidating -= new EditLabelValidatingDelegate(UserCell_EditLabelValidating);
                    Users_Cell[index].EditLabelValidated -= new EditLabelValidatedDelegate(DisplayUsers_EditLabelValidated);
                    Users_Cell[index].EditLabelCancelled -= new EditLabelCancelledDelegate(UserCell_EditLabelCancelled);
                }
                if (Users_Name[index] != null)
                {
                    Users_Name[index].EditLabelValidating -= new EditLabelValidatingDelegate(UserName_EditLabelValidating);
                    Users_Name[index].EditLabelValidated -= new EditLabelValidatedDelegate(DisplayUsers_EditLabelValidated);
                }
                if (Users_CheckBox[index] != null)
                {
                    Users_CheckBox[index].Click -= new System.EventHandler(this.UserCheckbox_Click);
                }
                if (Users_Balance[index] != null)
                {
                    Users_Balance[index].Click -= new System.EventHandler(this.UserCheckbox_Click);
                }


                if (Users_DeviceType[index] != null)
                {
                    Users_DeviceType[index].SelectedIndexChanged -= new System.EventHandler(this.DeviceType_SelectedIndexChanged);
                }
                if (Test_Cell[index] != null)
                {
                    Test_Cell[index].Click -= new System.EventHandler(this.UserTest_Click);
                }
                if (User_Delete[index] != null)
                {
                    User_Delete[index].Click -= new System.EventHandler(this.UserDelete_Click);
                }
                _isSubscribeFromWriteCommand = false;
            }
        }
        /// <summary>
        /// Reattaches the handlers that TurnOffQ48Write removes. Both checkbox kinds share
        /// UserCheckbox_Click, which writes the whole book.
        /// </summary>
        public void TurnOnQ48Write()
        {
            for (int index = 0; index < Constants.MaxUsers; index++)
            {
                if (Users_Cell[index] != null)
                {
                    Users_Cell[index].EditLabelValidating += new EditLabelValidatingDelegate(UserCell_EditLabelValidating);
                    Users_Cell[index].EditLabelValidated += new EditLabelValidatedDelegate(DisplayUsers_EditLabelValidated);
                    Users_Cell[index].EditLabelCancelled += new EditLabelCancelledDelegate(UserCell_EditLabelCancelled);
                }
                if (Users_Name[index] != null)
                {
                    Users_Name[index].EditLabelValidating += new EditLabelValidatingDelegate(UserName_EditLabelValidating);
                    Users_Name[index].EditLabelValidated += new EditLabelValidatedDelegate(DisplayUsers_EditLabelValidated);
                }
                if (Users_CheckBox[index] != null)
                {
                    Users_CheckBox[index].Click += new System.EventHandler(UserCheckbox_Click);
                }
                if (Users_Balance[index] != null)
                {
                    Users_Balance[index].Click += new System.EventHandler(this.UserCheckbox_Click);
                }

                if (Users_DeviceType[index] != null)
                {
                    Users_DeviceType[index].SelectedIndexChanged += new System.EventHandler(DeviceType_SelectedIndexChanged);
                }
                if (Test_Cell[index] != null)
                {
                    Test_Cell[index].Click += new System.EventHandler(this.UserTest_Click);
                }
                if (User_Delete[index] != null)
                {
                    User_Delete[index].Click += new System.EventHandler(this.UserDelete_Click);
                }
                _isSubscribeFromWriteCommand = true;
            }
        }
        /// <summary>
        /// Adds one more SelectedIndexChanged subscription to each combo, with no null check, so it
        /// must run after BuildUsersScreen.
        /// </summary>
        public void ImageComboBox_EventSubscribe()
        {
            for (int iIndex = 0; iIndex < Constants.MaxUsers; iIndex++)
            {
                Users_DeviceType[iIndex].SelectedIndexChanged += new System.EventHandler(DeviceType_SelectedIndexChanged);
            }
        }
		/// <summary>
		/// Builds the combo for one row. Item order defines the device-type codes used throughout:
		/// 0 is Phone, 1 is SMSC and 2 is SMSC-P2P, and each item's ImageIndex picks the matching
		/// image in ils.
		/// </summary>
		private ImageComboBox.ImageComboBox CreateImageCombo()
		{
			ImageComboBox.ImageComboBox icbMobileORDevice = new ImageComboBox.ImageComboBox();
			ImageComboBox.ImageComboBoxItem item;
			ImageComboBox.ImageComboBoxItem item2;
            ImageComboBox.ImageComboBoxItem item3;

            icbMobileORDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			icbMobileORDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			icbMobileORDevice.ImageList = this.ils;

			item = new ImageComboBox.ImageComboBoxItem();
			item2 = new ImageComboBox.ImageComboBoxItem();
            item3 = new ImageComboBox.ImageComboBoxItem();
			item.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			item.Image = "0";
			item.ImageIndex = 0;
			item.IndentLevel = 0;
			item.Item = null;
			item.Text = "Phone";
			item2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			item2.Image = "1";
			item2.ImageIndex = 1;
			item2.IndentLevel = 0;
			item2.Item = null;
			item2.Text = "SMSC";
            item3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            item3.Image = "2";
            item3.ImageIndex = 2;
            item3.IndentLevel = 0;
            item3.Item = null;
            item3.Text = "SMSC-P2P";
			// Reordering or inserting items here would change the meaning of the SelectedIndex
			// values that are read from the unit's flags and from INI files.
			icbMobileORDevice.Items.AddRange(new ImageComboBox.ImageComboBoxItem[] { item, item2, item3 });
			icbMobileORDevice.Size = new System.Drawing.Size(117, 25);

            return icbMobileORDevice;
		}

		/// <summary>
		/// Runs every second. If the port is closed it hides all Test buttons and stops. Otherwise
		/// it syncs Test buttons to Delete buttons, re-reads the book while the Users panel is
		/// current, and counts down every pending test timeout.
		/// </summary>
		private void mtmrRefresh_Tick(object sender, EventArgs e)
		{
			// Although the timer is in a wait state, we can't guaranteed that a dispose won't be called on serial port close
			// So check to see if the packet handler's serial port is invalid and exit if it is
			if (mPacketHandler.IsSerialPortOpen()==false) 
			{
				for (int x = 0; x < Constants.MaxUsers; ++x)
				{
					Test_Cell[x].Visible = false;
				}
				return;
			}
			// Skips the rest of the tick while the parent form reports a fresh connection, so
			// polling does not compete with the initial load.
			if ( mParentForm.JustConnected() )
				return;

			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				// With the port open, a Test button is shown exactly when the row's Delete button
				// is, meaning the row has a stored number.
				Test_Cell[x].Visible = User_Delete[x].Visible;
			}

			if ( mParentForm.GetCurrentPanel() == MainForm.PanelNames.Users )
			{
				if (mPacketHandler.PacketQueueLength < 2)	// One is normal, two indicates a timeout
				{
					mPacketHandler.SendReadAddressBook();			// Always re-read the complete phonebook otherwise checkboxes may be out of sync
				}
			}

			// The countdowns run even when no read was sent this tick, so a row's failure cross
			// can appear on a later read reply.
			for (int x = 0 ; x < Constants.MaxUsers; ++x )
			{
				if ( Test_Timeout[x] > 0 )
					Test_Timeout[x] --;
			}
		}

		/// <summary>
		/// Resets every slot to empty and hidden, and restores LabelOrder to identity. Sorting then
		/// changes nothing, because all names equal "Add Entry", and ShowAddUser reveals only the
		/// first slot's "Add Entry" label.
		/// </summary>
		private void ClearAddressBook()
		{
			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				// Display order is reset first, because SortPhoneBook and ShowAddUser both walk
				// rows through LabelOrder.
				LabelOrder[x] = x;
				Test_Timeout[x] = int.MaxValue;
				Users_Cell[x].Text = "";
				Users_Name[x].Text = "Add Entry";
				Users_CheckBox[x].Checked = false;
				Users_Balance[x].Checked = false;
				if ( Users_DeviceType[x].Items.Count > -1 )
					Users_DeviceType[x].SelectedIndex = 0;
				Users_Cell[x].Visible = false;
				Users_Name[x].Visible = false;
				Users_CheckBox[x].Visible = false;
				Users_Balance[x].Visible = false;
				Users_DeviceType[x].Visible = false;
				Test_Icon[x].Visible = false;
				Test_Cell[x].Visible = false;
                User_Delete[x].Visible = false;
			}
			SortPhoneBook();
			ShowAddUser();
		}

		/// <summary>
		/// Starts a load from the unit. Completion is reported later by the read callback, or
		/// immediately if the port is closed, in which case the panel is left empty.
		/// </summary>
		public void LoadRTUData()
		{
            // The handlers must be off while ClearAddressBook sets SelectedIndex, or each row's
            // reset would send a partial book to the unit.
            TurnOffQ48Write();
			ClearAddressBook();
			// Marks the next read reply as the full load, so that it refills the rows instead of
			// only updating icons.
			mfFullRefresh = true;
			if (mPacketHandler.IsSerialPortOpen() == false) 
			{
				mParentForm.LoadRTUDataComplete();
			}
			else 
			{
				mPacketHandler.SendReadAddressBook();
			}
            TurnOnQ48Write();
        }

		/// <summary>
		/// Starts a save of the whole book. Completion is reported by the write callback, or
		/// immediately when no port is open.
		/// </summary>
		public void SaveRTUData()
		{
			if (mPacketHandler.IsSerialPortOpen() == false) 
			{
				mParentForm.LoadRTUDataComplete();
				return;
			}

			mfFullRefresh = true;
			SendWriteEntireAddressBook();
		}

		/// <summary>
		/// Asks for confirmation, then empties the slot in place. The slot keeps its index, sorts
		/// to the end as an empty row, and the new book is written at once.
		/// </summary>
		private void UserDelete_Click(object sender, EventArgs e)
		{
			int Idx;
			// Parses the slot number from the button's Tag. If parsing fails, Idx stays 0.
			int.TryParse(((Control)sender).Tag.ToString(), out Idx);

            Infobox.InfoBox dlg = new Infobox.InfoBox("Are you sure?", "Confirm deleting " + Users_Name[Idx].Text + "?", Infobox.InfoBox.IconType.ICON_QUESTION);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Users_Name[Idx].Text = "Add Entry";
                Users_Name[Idx].Visible = false;
                Users_Cell[Idx].Text = "";
                Users_Cell[Idx].Visible = false;
                Users_CheckBox[Idx].Visible = false;
                Users_Balance[Idx].Visible = false;
                Users_DeviceType[Idx].Visible = false;
                Test_Cell[Idx].Visible = false;
                User_Delete[Idx].Visible = false;
                Test_Icon[Idx].Visible = false;
                Test_Timeout[Idx] = int.MaxValue;
                Users_CheckBox[Idx].Checked = false;
                Users_Balance[Idx].Checked = false;
                Users_DeviceType[Idx].SelectedIndex = 0;
                // Sorting must come before ShowAddUser, which reveals the first empty row in
                // display order.
                SortPhoneBook();
                ShowAddUser();
                SendWriteEntireAddressBook();
            }
        }

        /// <summary>
        /// Sends a test for this slot and arms a 60-tick countdown. ShowTestIcon shows a cross only
        /// after that delay if the unit has not reported the tested-OK bit by then.
        /// </summary>
        private void UserTest_Click(object sender, EventArgs e)
		{
			if (mPacketHandler.IsSerialPortOpen() == false) 
			{
				return;
			}

			int Idx;
			int.TryParse(((Control)sender).Tag.ToString(), out Idx);

			// The unit identifies the entry by its slot index, not by its display position.
			mPacketHandler.SendTestAddressBook((byte)Idx);
			Test_Timeout[Idx] = 60;
		}

		/// <summary>
		/// Any checkbox toggle rewrites the entire book, because the unit receives only complete
		/// lists.
		/// </summary>
		private void UserCheckbox_Click(object sender, EventArgs e)
		{
			SendWriteEntireAddressBook();
		}

		/// <summary>
		/// Hides the row's test icon, because a type change invalidates an earlier result, and then
		/// rewrites the book.
		/// </summary>
		private void PhoneRTUCheckbox_Click(object sender, EventArgs e)
		{
			ImageCheckbox mobOrRTU = (ImageCheckbox)sender;

			int Idx = 0;
			int.TryParse(mobOrRTU.Tag.ToString(), out Idx);
			Test_Icon[Idx].Visible = false;

			SendWriteEntireAddressBook();
		}

        /// <summary>
        /// Changing the type hides the old test result and rewrites the book. EnforceOnlyOneP2P may
        /// then demote another entry and write a second time.
        /// </summary>
        private void DeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImageComboBox.ImageComboBox mobOrRTU = (ImageComboBox.ImageComboBox)sender;

            int Idx = 0;
            int.TryParse(mobOrRTU.Tag.ToString(), out Idx);
            Test_Icon[Idx].Visible = false;

            // The first write carries the new selection. If another entry was also P2P,
            // EnforceOnlyOneP2P sends a corrected list afterwards.
            SendWriteEntireAddressBook();
            EnforceOnlyOneP2P(Idx);
        }

        /// <summary>
        /// Stops at the first other P2P entry it finds, because at most one can exist before this
        /// change.
        /// </summary>
        private void EnforceOnlyOneP2P(int currentDevice)
        {
            for (int i = 0; i < Users_DeviceType.Length; i++)
            {
                // Only one entry may be SMSC-P2P. Once this entry is P2P, any other P2P entry is set
                // back to SMSC with the handler detached, so the change does not call this method
                // again, and the list is then sent once more.
                if (Users_DeviceType[currentDevice].SelectedIndex == 2 && Users_DeviceType[i].SelectedIndex == 2 && i != currentDevice)
                {
                    Users_DeviceType[i].SelectedIndexChanged -= new System.EventHandler(this.DeviceType_SelectedIndexChanged);
                    Users_DeviceType[i].SelectedIndex = 1;
                    Users_DeviceType[i].SelectedIndexChanged += new System.EventHandler(this.DeviceType_SelectedIndexChanged);
                    SendWriteEntireAddressBook();
                    break;
                }
            }
        }

		/// <summary>
		/// Rejects an empty name or the placeholder text. For a brand-new row, meaning one with no
		/// number yet, it reveals the rest of the row with defaults and opens the number field for
		/// editing.
		/// </summary>
		private void UserName_EditLabelValidating(string Value, object Tag, ref bool Cancel)
		{
			int Idx = 0;
			int.TryParse(Tag.ToString(), out Idx);

			// "Add Entry" is the marker for an empty slot, so allowing it as a name would make the
			// entry indistinguishable from an empty slot.
			if ((Value.Length == 0) || (Value == "Add Entry"))
			{
                Infobox.InfoBox MyDlg = new Infobox.InfoBox("Entry Error", "The user's name cannot be left blank.\nPress OK to change.", Infobox.InfoBox.IconType.ICON_EXCLAMATION);
				MyDlg.ShowDialog();
				Cancel = true;
				return;
			}

			// An empty number field means this name was just added. A row that already has a
			// number keeps its other settings.
			if (Users_Cell[Idx].Text.Length == 0)
			{
				Users_CheckBox[Idx].Visible = true;
				Users_CheckBox[Idx].Checked = false;
				Users_Balance[Idx].Visible = true;
				Users_Balance[Idx].Checked = false;
				Users_DeviceType[Idx].Visible = true;
				Users_DeviceType[Idx].SelectedIndex = 0;
				Users_Cell[Idx].Visible = true;
				Users_Cell[Idx].StartEdit();
			}
		}

		/// <summary>
		/// Checks a newly entered number. On any rejection Cancel is set so the edit stays open. On
		/// success the Test and Delete buttons are revealed and the next empty row is offered.
		/// </summary>
		private void UserCell_EditLabelValidating(string Value, object Tag, ref bool Cancel)
		{
			int Idx = 0;
			int.TryParse(Tag.ToString(), out Idx);
            string msg = "";
            // Any number change discards the previous test result before validation, even if the
            // new value is then rejected.
            Test_Icon[Idx].Visible = false;
			Test_Icon[Idx].Image = ilCrossTick.Images[0];
            Test_Icon[Idx].Tag = "0";
			// Gives the unit 600 ticks, about ten minutes at one tick per second, to report a
			// successful test before a failure cross may be shown.
			Test_Timeout[Idx] = 600;							// Wait for it to time out

			// The second comparison catches a field filled only with spaces of that exact length.
			// Other all-space values fall through to the length and pattern checks.
			if ((Value.Length == 0) || (Value == "                   "))
			{
                Infobox.InfoBox MyDlg = new Infobox.InfoBox("Entry Error", "The user's phone number cannot be left blank.\nPress OK to change.", Infobox.InfoBox.IconType.ICON_EXCLAMATION);
				MyDlg.ShowDialog();
				Cancel = true;
				return;
			}

			// Length is counted before spaces are removed, so "12 3 45" (seven characters) passes
			// this check and relies on the pattern test to reject it.
			if (Value.Length < 7)
			{
                Infobox.InfoBox MyDlg = new Infobox.InfoBox("Entry Error", "The user's phone number is too short.\nPress OK to change.", Infobox.InfoBox.IconType.ICON_EXCLAMATION);
				MyDlg.ShowDialog();
				Cancel = true;
				return;
			}


            // Spaces are removed before matching. Each pattern must match the whole number.
            if (IsValidPhoneNumber(Value, out msg) == false)
            {
                string msgReq = "Invalid Phone number, valid format are:\n"+
                                   "International Format : '+'{Country Code}{Area Code}{tel number}\n"+
                                   "Local Format : '0'{Area Code}{tel number}\n"; 
                Infobox.InfoBox MyDlg = new Infobox.InfoBox("Entry Error", msgReq, Infobox.InfoBox.IconType.ICON_EXCLAMATION);
                MyDlg.ShowDialog();
                Cancel = true;
                return;
            }
            // The Test button is shown only with the port open. The timer also hides or syncs it
            // every tick.
            if (mPacketHandler.IsSerialPortOpen()==true)
			    Test_Cell[Idx].Visible = true;	// Only give subscribers the chance to test if we're connected to RTU
			User_Delete[Idx].Visible = true;

			// Offers a new empty row now that this slot holds a complete entry.
			ShowAddUser();
		}

        /// <summary>
        /// Returns true at the first pattern that matches, in order: NZ international landline, NZ
        /// local landline, NZ international mobile, NZ local mobile, then the same four for AU. msg
        /// names the pattern that matched and is empty on failure. Because the first match wins, a
        /// number that fits several patterns reports the earliest one.
        /// </summary>
        private bool IsValidPhoneNumber(string phoneNumber, out string msg)
        {
            // Remove spaces
            phoneNumber = phoneNumber.Replace(" ", "");

            // msg is cleared so callers always get a defined value, even when no pattern matches.
            msg = "";
            bool Result = false;

            // Start with the most specialized patterns, worry about special cases not being aligned with these patterns
            // International Landline New Zealand
            _reg = new Regex(_intlPatternLL_NZ, RegexOptions.IgnorePatternWhitespace);
            // Each Regex is built anew on every call. The fields keep only the last one.
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches NZ International Landline pattern";
                Result = true;
                return Result;
            }

            // Local Landline New Zealand
            _reg = new Regex(_natlPatternLL_NZ, RegexOptions.IgnorePatternWhitespace);
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches NZ Local Landline pattern";
                Result = true;
                return Result;
            }

            // International Mobile New Zealand
            _reg = new Regex(_intlPatternMN_NZ, RegexOptions.IgnorePatternWhitespace);
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches NZ International Mobile pattern";
                Result = true;
                return Result;
            }

            // Local Mobile New Zealand
            _reg = new Regex(_natlPatternMN_NZ, RegexOptions.IgnorePatternWhitespace);
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches NZ Local Mobile pattern";
                Result = true;
                return Result;
            }

            // International Landline Australia
            _reg = new Regex(_intlPatternLL_AU, RegexOptions.IgnorePatternWhitespace);
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches AU International Landline pattern";
                Result = true;
                return Result;
            }

            // Local Landline Australia
            _reg = new Regex(_natlPatternLL_AU, RegexOptions.IgnorePatternWhitespace);
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches AU Local Landline pattern";
                Result = true;
                return Result;
            }

            // International Mobile Australia
            _reg = new Regex(_intlPatternMN_AU, RegexOptions.IgnorePatternWhitespace);
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches AU International Mobile pattern";
                Result = true;
                return Result;
            }

            // Local Mobile Australia
            _reg = new Regex(_natlPatternMN_AU, RegexOptions.IgnorePatternWhitespace);
            _match = _reg.Match(phoneNumber);
            if (_match.Success)
            {
                msg = "Matches AU Local Mobile pattern";
                Result = true;
                return Result;
            }

            // Result is still false here, because every pattern failed.
            return Result;
        }
		/// <summary>
		/// Undoes a cancelled number entry by resetting the whole row, including its name, to the
		/// empty state. The book is then rewritten.
		/// </summary>
		private void UserCell_EditLabelCancelled( object Tag )
		{
			int Idx = 0;
			int.TryParse(Tag.ToString(), out Idx);

			// A row cannot exist with a name but no number, so cancelling the number also drops
			// the name just typed.
			Users_Name[Idx].Text = "Add Entry";
			Users_Name[Idx].Visible = false;
			Users_Cell[Idx].Text = "";
			Users_Cell[Idx].Visible = false;
			Users_CheckBox[Idx].Visible = false;
			Users_Balance[Idx].Visible = false;
			Users_DeviceType[Idx].Visible = false;
			Test_Cell[Idx].Visible = false;
            User_Delete[Idx].Visible = false;
            Test_Icon[Idx].Visible = false;
			Test_Timeout[Idx] = int.MaxValue;
			Users_CheckBox[Idx].Checked = false;
			Users_Balance[Idx].Checked = false;
			Users_DeviceType[Idx].SelectedIndex = 0;
            SortPhoneBook();
			ShowAddUser();
			SendWriteEntireAddressBook();		// Update in case the user has changed only the name and not the telephone number
		}

		/// <summary>
		/// Runs after either a name or a number is accepted: it re-sorts the display, writes the
		/// whole book and asks the parent form to show its help balloon.
		/// </summary>
		private void DisplayUsers_EditLabelValidated( string Value, object Tag )
		{
			SortPhoneBook();
			SendWriteEntireAddressBook();
            mParentForm.ShowBalloonHelp(true);
        }

		/// <summary>
		/// Orders display positions by name, using culture-sensitive string.CompareTo, with "Add
		/// Entry" slots moved after every named one. Only LabelOrder changes; slot contents stay
		/// where they are. It then moves each row's controls to the Top for its display position.
		/// </summary>
		private void SortPhoneBook()
		{
			// Repeated bubble passes over adjacent display positions. For example, slots "Add
			// Entry","Tank","Pump" become Tank,Add Entry,Pump, then Tank,Pump,Add Entry, then
			// Pump,Tank,Add Entry.
			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				for (int y = 0; y < 9; ++y)
				{
					if (Users_Name[LabelOrder[y]].Text.CompareTo( Users_Name[LabelOrder[y+1]].Text ) != 0)
					{
						// Swaps when the right-hand entry is named and either sorts before the
						// left one or the left one is empty. An empty entry therefore never moves
						// ahead of a named one.
						if ((Users_Name[LabelOrder[y+1]].Text != "Add Entry") &&
							((Users_Name[LabelOrder[y]].Text.CompareTo( Users_Name[LabelOrder[y+1]].Text ) > 0) || (Users_Name[LabelOrder[y]].Text == "Add Entry")))
						{
							int TempNum = LabelOrder[y+1];
							LabelOrder[y+1] = LabelOrder[y];
							LabelOrder[y] = TempNum;
						}
					}
				}
			}

			// Each control keeps its own vertical offset within the row, matching the offsets used
			// in BuildUsersScreen.
			for (int x=0; x < Constants.MaxUsers; ++x)
			{
				Users_Name[LabelOrder[x]].Top = 54 + (x * ROWSPACING);
				Users_Cell[LabelOrder[x]].Top = 54 + (x * ROWSPACING);

                Users_CheckBox[LabelOrder[x]].Top = 56 + (x * ROWSPACING);
				Users_Balance[LabelOrder[x]].Top = 56 + (x * ROWSPACING);
				Users_DeviceType[LabelOrder[x]].Top = 49 + (x * ROWSPACING);
				
				User_Delete[LabelOrder[x]].Top = 50 + (x * ROWSPACING);
				Test_Cell[LabelOrder[x]].Top = 50 + (x * ROWSPACING);
				Test_Icon[LabelOrder[x]].Top = 50 + (x * ROWSPACING);
            }
		}

		/// <summary>
		/// Shows the "Add Entry" label only on the first empty row in display order and hides the
		/// labels of later empty rows. Named rows are left unchanged.
		/// </summary>
		private void ShowAddUser()
		{
			bool FirstEmpty = true;
			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				// The comparison is on text alone, so this relies on every empty slot holding
				// exactly "Add Entry".
				if (Users_Name[LabelOrder[x]].Text == "Add Entry")
				{
					Users_Name[LabelOrder[x]].Visible = FirstEmpty;
					FirstEmpty = false;
				}
			}

		}

		/// <summary>
		/// Appends visible named entries in display order. The combo is not cleared first.
		/// </summary>
		public void FillUserCombo( ComboBox cb )
		{
			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				if ((Users_Name[LabelOrder[x]].Visible == true) && (Users_Name[LabelOrder[x]].Text != "Add Entry"))
				{
					cb.Items.Add(Users_Name[LabelOrder[x]].Text);
				}
			}
		}
		/// <summary>
		/// Id 255 is the "no user" value returned by GetUserId; a hidden slot also reads as
		/// unknown. Id 10, the local unit, gives LocalRTUName.
		/// </summary>
		public string GetUserName(int Id)
		{
			if (Id == 255)
				return "[Unknown User]";
			if (IsUserLocalRTU(Id))
				return LocalRTUName;

			if( Users_Name[Id].Visible )
				return Users_Name[Id].Text;
			return "[Unknown User]";
		}

		/// <summary>
		/// Matches by name against raw slots. An entry counts as an RTU when its device type is
		/// SMSC or SMSC-P2P, that is when SelectedIndex is above 0.
		/// </summary>
		public bool IsUserAnRTU( string name )
		{
			if( IsUserLocalRTU( name ))
				return true;

			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				// When two slots share a name, the lowest slot whose type is above Phone decides
				// the result.
				if ((Users_Name[x].Text == name) && (Users_DeviceType[x].SelectedIndex > 0))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Ids outside the array bounds other than the local unit id return false rather than
		/// indexing the arrays.
		/// </summary>
		public bool IsUserAnRTU( int userId )
		{
			if( IsUserLocalRTU( userId ))
				return true;

			if (userId < Users_Cell.GetLowerBound(0) || userId > Users_Cell.GetUpperBound(0))
				return false;

			if (Users_DeviceType[userId].SelectedIndex <= 0)
				return false;

			return true;
		}

		public bool IsUserLocalRTU( string name )
		{
			return name.EndsWith( "(This Device)" );
		}

		public bool IsUserLocalRTU( int userId )
		{
			return userId == Constants.LocalRTUId;
		}

		/// <summary>
		/// Returns the lowest slot whose name matches exactly, or the local unit id for a name
		/// ending in "(This Device)". It returns 255 when no slot matches, which GetUserName maps
		/// back to "[Unknown User]".
		/// </summary>
		public byte GetUserId(string name)
		{
			if( name.EndsWith( "(This Device)" ))
				return Constants.LocalRTUId;

			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				// Empty slots hold "Add Entry", so passing that text returns the first empty slot.
				if (Users_Name[x].Text == name)
				{
					return (byte)x;
				}
			}
			return 255;
		}

		#endregion

		#region Callbacks
		/// <summary>
		/// Shows the result of a test send. Code 0 means the unit accepted the test, and 8 is
		/// reported as the modem not being ready. Every other code is shown as a number.
		/// </summary>
		private void packetHandler_PacketApplicationTestAddressBook(byte errorFlags)
		{
			Infobox.InfoBox Dlg = null;
			switch (errorFlags)
			{
				case 0:
					Dlg = new Infobox.InfoBox("SMS Test", "A test SMS message has been sent. Please check the destination handset\r\nor wait for the success or failure icon next to the SMS Messenger icon.");
					Dlg.ShowDialog();
					break;

				case 8:
					Dlg = new Infobox.InfoBox("SMS Test", "SMS Send failure. Modem not ready. Is your SIM card inserted correctly?");
					Dlg.ShowDialog();
					break;

				default:
					Dlg = new Infobox.InfoBox("SMS Test", string.Format("SMS Send failure with error code:{0}",errorFlags));
					Dlg.ShowDialog();
					break;
			}
		}

		/// <summary>
		/// Builds name, number and flag arrays in slot order, not display order, and sends them as
		/// one complete book. Nothing is sent if the port is closed. Flag bits are: 1 allow
		/// control, 2 RTU type, 4 tested OK, 8 receive balance, 16 P2P. For example, a tested
		/// SMSC-P2P entry with both checkboxes set gives 1|2|4|8|16 = 31.
		/// </summary>
		private void SendWriteEntireAddressBook( )
		{
			string[] TempName = new string[Constants.MaxUsers];
			string[] TempCell = new string[Constants.MaxUsers];
			byte[] TempFlags = new byte[Constants.MaxUsers];
			// The firmware version decides the number format: 2.06 or later, or 0, sends numbers
			// as entered, while older firmware gets them in international digits without '+'.
			double version = mParentForm.GetFirmwareVersion();

			for (int Idx = 0; Idx < Constants.MaxUsers; ++Idx)
			{
				TempName[Idx] = Users_Name[Idx].Text;
				// Empty slots are sent as blank names so that the placeholder text never reaches
				// the unit.
				if (TempName[Idx] == "Add Entry")
				{
					TempName[Idx] = "";
				}

				TempFlags[Idx] = (Users_CheckBox[Idx].Checked == true) ? (byte)1 : (byte)0; // bit 0 - allow control
                if( version >= 2.06 || version == 0)
                {
                    TempCell[Idx] = Users_Cell[Idx].Text;
                }
                else
                {
                    TempCell[Idx] = CellLocalToInternational(Users_Cell[Idx].Text);
                }

                // The tested-OK and P2P bits are set only for RTU types, so a Phone entry never
                // carries them.
                if ( Users_DeviceType[Idx].SelectedIndex > 0){					// bit 1 - RTU type flag
					TempFlags[Idx] |= 2;
					if ( Test_Icon[Idx].Tag.ToString() == "1" ) { TempFlags[Idx] |= 4;} // Bit two - tested OK
                    if ( Users_DeviceType[Idx].SelectedIndex == 2 ) { TempFlags[Idx] |= 16; }          // Bit four - P2P
                }
				if( Users_Balance[Idx].Checked)					// Bit three - receive balance
				{
					TempFlags[Idx] |= 8;
				}
			}

			// The arrays are built even with the port closed and are then dropped.
			if (mPacketHandler.IsSerialPortOpen()) 
			{
				mPacketHandler.SendWriteAddressBook(TempName, TempCell, TempFlags);
			}
		}

		/// <summary>
		/// Reports a nonzero write status. When a save or load is waiting, this reply completes it
		/// whether or not the write succeeded.
		/// </summary>
		private void packetHandler_PacketApplicationWriteAddressBook(byte errorFlags)
		{
            if (errorFlags != 0)
            {
                Infobox.InfoBox Dlg = new Infobox.InfoBox("Address Book", string.Format("Address Book update failed with error code:{0}", errorFlags));
                Dlg.ShowDialog();
            }

            if (mfFullRefresh)
			{
				mfFullRefresh = false;
				mParentForm.LoadRTUDataComplete();
			}
		}

		/// <summary>
		/// Handles read replies in one of two modes. During a full refresh it reports completion
		/// and then refills every row from the unit's data. Otherwise it only updates each row's
		/// test icon from bit 4 of that row's flags.
		/// </summary>
		private void packetHandler_PacketApplicationReadAddressBook(byte errorFlags, string[] userNames, string[] userNumbers, byte[] userFlags)
		{
            if (errorFlags != 0)
            {
                Infobox.InfoBox Dlg = new Infobox.InfoBox("Address Book", string.Format("Address Book read failed with error code:{0}", errorFlags));
                Dlg.ShowDialog();
                // A failed read ends a pending load as failed but leaves mfFullRefresh set, so the
                // next successful read still does the full refill.
                if (mfFullRefresh)
                {
                    mParentForm.LoadRTUDataFailed();
                }
                return;
            }

            // Completion is reported to the parent form before the rows are filled below.
            if (mfFullRefresh)
            {
                mParentForm.LoadRTUDataComplete();
            }
            else
            {
                // Periodic timer reads go this way, so a user's pending edits are not overwritten
                // by the unit's copy.
                for (int x = 0; x < Constants.MaxUsers; ++x)
                {
                    ShowTestIcon(x, ((userFlags[x] & 0x04) == 0x04));
                }
                return;
            }

            mfFullRefresh = false;
            // The handlers stay detached while the controls are filled, because setting
            // SelectedIndex would otherwise send a write for each row.
            TurnOffQ48Write();
            double version = mParentForm.GetFirmwareVersion();

            // Empty slots are not hidden here; they stay as ClearAddressBook in LoadRTUData left
            // them.
            for (int x = 0; x < Constants.MaxUsers; ++x)
            {
                LabelOrder[x] = x;
                // A name that is empty or equal to the placeholder both count as an empty slot.
                if ((userNames[x].Length > 0) && (userNames[x] != "Add Entry"))
                {
                    Users_Name[x].Text = userNames[x];
                    Users_Cell[x].Visible = true;
                    Users_Name[x].Visible = true;
                    Users_CheckBox[x].Visible = true;
                    Users_Balance[x].Visible = true;
                    Users_DeviceType[x].Visible = true;
                    Test_Cell[x].Visible = true;
                    User_Delete[x].Visible = true;
                }
                else
                {
                    Users_Name[x].Text = "Add Entry";
                }
                // The unit reports an unused number as "0", which is shown as an empty field.
                if (userNumbers[x] == "0")
                {
                    Users_Cell[x].Text = "";
                }
                else if (version >= 2.06 || version == 0)
                {
                    Users_Cell[x].Text = userNumbers[x];
                }
                else
                {
                    Users_Cell[x].Text = CellInternationalToLocal(userNumbers[x]);
                }
                Users_CheckBox[x].Checked = (userFlags[x] & 0x01) == 0x01;
                Users_Balance[x].Checked = (userFlags[x] & 0x08) == 0x08;
                // P2P takes precedence over the plain RTU bit. For example, flags 0x1B (16+8+2+1)
                // give SMSC-P2P, with receive balance and allow control both checked.
                if ((userFlags[x] & 0x10) == 0x10)
                {
                    Users_DeviceType[x].SelectedIndex = 2;
                }
                else if ((userFlags[x] & 0x02) == 0x02)
                {
                    Users_DeviceType[x].SelectedIndex = 1;
                }
                else
                {
                    Users_DeviceType[x].SelectedIndex = 0;
                }
            }
            // The display is re-sorted after the refill, because LabelOrder was reset to identity
            // above.
            SortPhoneBook();
            ShowAddUser();
            TurnOnQ48Write();
        }

		/// <summary>
		/// Chooses the test icon for one slot. Phone rows and hidden rows show no icon. A reported
		/// success shows the tick. A failure shows the cross only after the row's Test_Timeout has
		/// run out; before that the icon stays hidden.
		/// </summary>
		private void ShowTestIcon(int idx, bool testOK)
		{
            if ((Users_DeviceType[idx].SelectedIndex == 0) || (Users_DeviceType[idx].Visible == false))
            {
                Test_Icon[idx].Visible = false;
            }
            else if (testOK == true)
            {
                // The Tag "1" is read back by SendWriteEntireAddressBook to keep the tested-OK bit
                // set in later writes.
                Test_Icon[idx].Image = ilCrossTick.Images[1];
                Test_Icon[idx].Tag = "1";
                Test_Icon[idx].Visible = true;
            }
            else if (Test_Timeout[idx] > 0)
            {
                // The countdown is still running, so the unit may yet report success.
                Test_Icon[idx].Visible = false;
            }
            else
            {
                // The countdown has run out without a reported success, so the Tag "0" clears the
                // tested-OK bit in later writes.
                Test_Icon[idx].Image = ilCrossTick.Images[0];
                Test_Icon[idx].Tag = "0";
                Test_Icon[idx].Visible = true;
            }
            return;
        }

		private string CellLocalToInternational( string localNo )
		{
			// A number of fewer than two characters is returned as is, and one already in
			// international form loses only its '+'; otherwise the leading digit, taken to be the
			// trunk zero, is replaced by the country prefix, with 64 when none is set.
			if( localNo.Length < 2 ) return localNo;
			if( localNo[0] == '+' ) return localNo.Substring(1);

			// For example, with prefix "99", the number "0212345" becomes "99212345".
			string CtyPfx = mParentForm.CountryPrefix;
			if (CtyPfx.Length == 0) CtyPfx = "64";		// Assume New Zealand
			return CtyPfx + localNo.Substring(1);
		}

		/// <summary>
		/// The reverse of CellLocalToInternational. It drops as many leading characters as the
		/// country prefix has (2 when none is set) and puts a "0" in front. Numbers shorter than
		/// three characters are returned unchanged.
		/// </summary>
		private string CellInternationalToLocal( string intNo)
		{
			if (intNo.Length < 3) return intNo;

			int FromPos = mParentForm.CountryPrefix.Length;
			if (FromPos == 0) FromPos = 2;				// Assume New Zealand

			// For example, with no prefix set, "9912345" becomes "0" + "12345" = "012345".
			return "0" + intNo.Substring(FromPos);
		}



        #endregion

        #region Load | Save To Disk

        /// <summary>
        /// Writes one INI key per slot. A named slot is stored as
        /// "name,number,allowControl,deviceTypeIndex,receiveBalance", for example
        /// "Tank,091234567,True,1,False". An empty slot is stored as "Add Entry".
        /// </summary>
        public void SaveToDisk(VellazaSerialComms.INI.IniFile saveFile)
		{
			double fwVersion = mParentForm.GetFirmwareVersion();

            // An unknown version (0) is treated as 2.06, so numbers are saved exactly as entered.
            if (fwVersion == 0.0)
                fwVersion = 2.06;
            for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				string TempEntry = Users_Name[x].Text;
				if (TempEntry != "Add Entry")
				{
                    if (fwVersion >= 2.06 || fwVersion == 0)
                    {
                        TempEntry = TempEntry + "," + Users_Cell[x].Text;
                    }
                    else
                    {
                        TempEntry = TempEntry + "," + CellLocalToInternational(Users_Cell[x].Text);
                    }
					TempEntry = TempEntry + "," + Users_CheckBox[x].Checked.ToString();
					TempEntry = TempEntry + "," + Users_DeviceType[x].SelectedIndex.ToString();
					TempEntry = TempEntry + "," + Users_Balance[x].Checked.ToString();
				}
				// Every slot is written, including empty ones, so a file always holds a key for
				// each slot.
				saveFile.IniWriteValue(Category, x.ToString(), TempEntry);
			}
		}

        public double GetFirmwareVersionFromConfigurationFile(VellazaSerialComms.INI.IniFile loadFile)
        {
            const string DefaultValue = "2.06";
            double version = 0.0;
            string Key = "Firmware";

            string VersionStr = loadFile.IniReadValue(SystemSection, Key, DefaultValue);
            if (VersionStr != "N/A")
            {
                version = System.Convert.ToDouble(VersionStr);
            }
            return version;
        }

        public void LoadFromDisk(VellazaSerialComms.INI.IniFile loadFile)
		{
			// Handlers are detached while loading, as in LoadRTUData, so clearing and filling the
			// rows does not send a partial address book to the unit; they are attached again after.
			if (_isSubscribeFromWriteCommand == true)
			    TurnOffQ48Write();
            // ClearAddressBook hides every row and resets LabelOrder first, so only slots with
            // names in the file become visible.
            ClearAddressBook();
			// When the unit's version is unknown, the version stored in the file decides how
			// numbers are converted.
			double fwVersion = mParentForm.GetFirmwareVersion();
            if (fwVersion == 0.0)
            {
                fwVersion = GetFirmwareVersionFromConfigurationFile(loadFile);
            }
			for (int x = 0; x < Constants.MaxUsers; ++x)
			{
				// A missing key reads as "Add Entry", which leaves the slot empty.
				string TempEntry = loadFile.IniReadValue(Category, x.ToString(), "Add Entry");

                string[] EntryParts = TempEntry.Split(new char[] { ',' });
                // A name may hold commas; the four fields after it never do.
                if (EntryParts.Length > 5)
                {
                    // For example, "Smith, J,091234567,True,0,False" splits into six parts; the
                    // first two are joined back into the name "Smith, J", and the last four are
                    // copied after it.
                    string[] NameParts = new string[5];
                    NameParts[0] = string.Join(",", EntryParts, 0, EntryParts.Length - 4);
                    Array.Copy(EntryParts, EntryParts.Length - 4, NameParts, 1, 4);
                    EntryParts = NameParts;
                }
                // Entries with two or three parts set only the name. Their number and settings
                // keep the cleared defaults.
                Users_Name[x].Text = EntryParts[0];
				if (Users_Name[x].Text != "Add Entry")
				{
					Users_Name[x].Visible = true;
					Users_Cell[x].Visible = true;
					Users_CheckBox[x].Visible = true;
					Users_Balance[x].Visible = true;
					Users_DeviceType[x].Visible = true;
					Test_Cell[x].Visible = true;
                    User_Delete[x].Visible = true;
                }

				// This is the four-field form without the balance field. A device type that is not
				// numeric makes Convert.ToInt32 throw a FormatException.
				if (EntryParts.GetLength(0) == 4) // Phone Cell No, Allow Control, RTU Type
				{
                    if (fwVersion >= 2.06 || fwVersion == 0)
                    {
                        Users_Cell[x].Text = CorrectPhoneNumber(EntryParts[1]);
                    }
                    else
                    {
                        Users_Cell[x].Text = CellInternationalToLocal(EntryParts[1]);
                    }
                    bool Temp;
					bool.TryParse(EntryParts[2], out Temp);
					Users_CheckBox[x].Checked = Temp;
					Users_DeviceType[x].SelectedIndex = System.Convert.ToInt32(EntryParts[3]);
				}

				// This is the five-field form written by SaveToDisk. A bool that fails to parse
				// leaves its checkbox unchecked, because TryParse sets Temp to false.
				if (EntryParts.GetLength(0) == 5) // Phone Cell No, Allow Control, RTU Type, Receive Balance
				{
                    if (fwVersion >= 2.06 || fwVersion == 0)
                    {
                        Users_Cell[x].Text = CorrectPhoneNumber(EntryParts[1]);
                    }
                    else
                    {
                        Users_Cell[x].Text = CellInternationalToLocal(EntryParts[1]);
                    }
                    bool Temp;
					bool.TryParse(EntryParts[2], out Temp);
					Users_CheckBox[x].Checked = Temp;
					
					// Bug found in R2.07 - had TRUE / FALSE in RTU Type field - accidentally converted to 1, 2, 3 for group with RTU Type field.
					// Convert TRUE or FALSE (interpreted as 1 or 0) to 0 so entries are saved correctly
					int TempType = 0;
					if (EntryParts[3].ToUpper() == "FALSE") TempType = 0;
					else if (EntryParts[3].ToUpper() == "TRUE") TempType = 0;
					else TempType = System.Convert.ToInt32(EntryParts[3]);

					Users_DeviceType[x].SelectedIndex = TempType;
					// Temp is reused here, and TryParse overwrites it whether or not it succeeds.
					bool.TryParse(EntryParts[4], out Temp);
					Users_Balance[x].Checked = Temp;
				}
			}
			// Rows are placed in display order and the add row is revealed before the handlers are
			// reattached, so none of these steps sends a write.
			SortPhoneBook();
			ShowAddUser();
			TurnOnQ48Write();
		}
        /// <summary>
        /// A stored number that fails every pattern but starts with a nonzero digit is tried again
        /// with "+" in front; if that still fails, the stored number is kept. An empty number, or
        /// one that starts with '+', '0' or another non-digit, is returned unchanged even when it
        /// is invalid.
        /// </summary>
        private string CorrectPhoneNumber(string phoneNumber)
        {
            string msg = "";
            string newPN = phoneNumber;
            if (phoneNumber.Length == 0 || IsValidPhoneNumber(phoneNumber, out msg))
                return newPN;
            if (phoneNumber[0] != '+')
            {
                if (phoneNumber[0] >= '1' && phoneNumber[0] <= '9')
                {
                    // For example, "64211234567" is retried as "+64211234567", which passes the
                    // first pattern, so the '+' form is kept.
                    newPN = "+" + phoneNumber;
                    if (IsValidPhoneNumber(newPN, out msg) == false)
                        newPN = phoneNumber;

                }
            }
            return newPN;
        }
        #endregion
    }
}
