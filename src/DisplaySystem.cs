/*
 * Shows and edits the device's general settings: its name, the country prefix, the message-centre
 * number chosen through a service-provider list, and the prepay-balance request message and
 * number, alongside a read-only clock and firmware version. A load sends a clock request followed
 * by a settings request, and the settings reply calls MainForm's LoadRTUDataComplete even when it
 * carries an error, which ends each load or save. A user edit sends the full set of settings when
 * the port is open, while ShowSettings puts values on the panel without sending. A one-second
 * timer moves the clock label forward from an offset taken at the last clock reply.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig
{
    public class DisplaySystem : UserControl
    {
        private const string Category = "System";
        /// <summary>
        /// Matches ProviderSMSC position by position. The last entry has no number there, and the
        /// code treats its index as the choice whose number is typed in.
        /// </summary>
        private static readonly string[] ProviderNames = { Constants.SP_Vodafone, Constants.SP_Telecom, Constants.SP_2Degrees, Constants.SP_Telstra, Constants.SP_Other };
        private static readonly long[] ProviderSMSC = { Constants.SP_VodafoneSMSC, Constants.SP_TelecomSMSC, Constants.SP_2DegreesSMSC, Constants.SP_TelstraSMSC };
        private MainForm mParentForm;
        private PacketHandler mPacketHandler;
        /// <summary>
        /// Zero until a good settings reply arrives; SaveToDisk writes 'N/A' for zero.
        /// </summary>
        private double mFirmwareVersion = 0;
        // The device's clock is kept as its difference from this computer's, so it ticks here.
        private TimeSpan mClockOffset;
        /// <summary>
        /// False until a good clock reply arrives and again once offline; while false, the timer
        /// leaves the clock label alone.
        /// </summary>
        private bool mClockKnown = false;
        /// <summary>
        /// Not held in components, so Dispose frees it separately.
        /// </summary>
        private System.Windows.Forms.Timer mtmrClock = new System.Windows.Forms.Timer();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblDeviceHeading;
        private System.Windows.Forms.Label label1;
        private SMSRTUConfig.HelperModules.EditLabel lblRTUName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblClock;
        private SMSRTUConfig.HelperModules.AquaButton btnSetClock;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblFirmware;
        private System.Windows.Forms.Label lblNetworkHeading;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboCountry;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cboProvider;
        private System.Windows.Forms.Label label6;
        private SMSRTUConfig.HelperModules.EditLabel lblSMSC;
        private System.Windows.Forms.Label lblBalanceHeading;
        private System.Windows.Forms.Label label7;
        private SMSRTUConfig.HelperModules.EditLabel lblBalanceMessage;
        private System.Windows.Forms.Label label8;
        private SMSRTUConfig.HelperModules.EditLabel lblBalanceNumber;
        private System.Windows.Forms.Label lblFileHeading;
        private SMSRTUConfig.HelperModules.AquaButton btnSave;
        private SMSRTUConfig.HelperModules.AquaButton btnLoad;

        public DisplaySystem(MainForm parentForm, PacketHandler packetHandler)
        {
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;

            mPacketHandler.PacketApplicationReadSystem += new PacketApplicationReadSystemDelegate(mPacketHandler_PacketApplicationReadSystem);
            mPacketHandler.PacketApplicationReadClock += new PacketApplicationReadClockDelegate(mPacketHandler_PacketApplicationReadClock);

            // List positions match Constants.CountryCodes, and both ShowSettings and the commit
            // handler rely on that; each entry shows the country name followed by its prefix, as
            // in '(+64)'.
            foreach (Constants.CountryPrefix country in Constants.CountryCodes)
            {
                cboCountry.Items.Add(string.Format("{0} (+{1})", country.Country, country.Prefix));
            }
            // A SelectedIndex set from code does not raise SelectionChangeCommitted, so this first
            // pick sends nothing.
            cboCountry.SelectedIndex = 0;
            cboProvider.Items.AddRange(ProviderNames);

            // These MaxLen values replace the designer's 32767.
            lblRTUName.MaxLen = Constants.MaxRTUName;
            lblRTUName.Text = Constants.DefaultRTUName;
            lblSMSC.MaxLen = Constants.MaxCellLen;
            lblSMSC.Text = Constants.DefaultCell;
            lblBalanceMessage.MaxLen = Constants.MaxCellLen;
            lblBalanceMessage.Text = Constants.DefaultCell;
            lblBalanceNumber.MaxLen = Constants.MaxCellLen;
            lblBalanceNumber.Text = Constants.DefaultCell;
            // All four labels share one handler, which sends every setting rather than just the
            // edited one.
            lblRTUName.EditLabelValidated += new EditLabelValidatedDelegate(Setting_EditLabelValidated);
            lblSMSC.EditLabelValidated += new EditLabelValidatedDelegate(Setting_EditLabelValidated);
            lblBalanceMessage.EditLabelValidated += new EditLabelValidatedDelegate(Setting_EditLabelValidated);
            lblBalanceNumber.EditLabelValidated += new EditLabelValidatedDelegate(Setting_EditLabelValidated);

            // A Windows Forms timer ticks on the UI thread, so the tick handler can set the label
            // directly.
            mtmrClock.Interval = 1000;
            mtmrClock.Tick += new EventHandler(mtmrClock_Tick);
            mtmrClock.Enabled = true;
        }

        public string PanelName()
        {
            return "System Information";
        }

        /// <summary>
        /// The clock is asked for before the settings, so the settings' reply is the last one and
        /// completes the load. Only loads and saves ask for the settings.
        /// </summary>
        public void LoadRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            mPacketHandler.SendReadClock();
            mPacketHandler.SendReadSystem();
        }

        /// <summary>Writes the settings, then reads them back with the clock and the firmware version.</summary>
        public void SaveRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            // No write reply is handled here; completion comes from the settings reply of the
            // read-back.
            SendSettings();
            LoadRTUData();
        }

        public void SaveToDisk(IniFile saveFile)
        {
            // A nonzero version is written with two decimals; for example, 1.5 becomes '1.50'.
            saveFile.IniWriteValue(Category, "Firmware", mFirmwareVersion == 0 ? "N/A" : mFirmwareVersion.ToString("0.00"));
            saveFile.IniWriteValue(Category, "Name", GetRTUName());
            saveFile.IniWriteValue(Category, "CountryPrefix", mParentForm.CountryPrefix);
            saveFile.IniWriteValue(Category, "SMSC", lblSMSC.Text.Trim());
            saveFile.IniWriteValue(Category, "BalanceMessage", lblBalanceMessage.Text.Trim());
            saveFile.IniWriteValue(Category, "BalanceNumber", lblBalanceNumber.Text.Trim());
        }

        /// <summary>The firmware version in the file is left for DisplayUsers: this one is the device's.</summary>
        public void LoadFromDisk(IniFile loadFile)
        {
            ushort prefix;
            // A missing key reads as 64. Unparsable text leaves prefix at 0, and a prefix that
            // matches no listed country leaves the selection and MainForm's prefix as they were.
            UInt16.TryParse(loadFile.IniReadValue(Category, "CountryPrefix", "64"), out prefix);
            ShowSettings(loadFile.IniReadValue(Category, "Name", Constants.DefaultRTUName), prefix, loadFile.IniReadValue(Category, "SMSC", ""),
                loadFile.IniReadValue(Category, "BalanceMessage", ""), loadFile.IniReadValue(Category, "BalanceNumber", ""));
        }

        public string GetRTUName()
        {
            return lblRTUName.Text;
        }

        public bool RTUNameHasBeenSpecified()
        {
            // An emptied name is reset to the default, so a cleared name also reports false.
            return GetRTUName() != Constants.DefaultRTUName;
        }

        public double GetRTUFirmwareVer()
        {
            return mFirmwareVersion;
        }

        public void SetOnlineState(bool online)
        {
            btnSetClock.Enabled = online;
            if (online)
            {
                // Going online asks for the clock, and the reply sets the offset the timer shows.
                mPacketHandler.SendReadClock();
                return;
            }
            // Clearing the flag keeps the timer from overwriting 'Not connected' with a stale
            // time.
            mClockKnown = false;
            lblClock.Text = "Not connected";
        }

        public Control GetRTUNameLabel()
        {
            return lblRTUName;
        }

        public Control GetRTUTimeButton()
        {
            return btnSetClock;
        }

        public Control GetCountryPrefix()
        {
            return cboCountry;
        }

        public Control GetServiceProvider()
        {
            return cboProvider;
        }

        public Control GetBalanceMessage()
        {
            return lblBalanceMessage;
        }

        /// <summary>
        /// Puts a set of values on the panel. A known provider is chosen from its message-centre
        /// number, any other number is shown under 'Other', and no number leaves no provider.
        /// Empty text shows as blank padding so the label can still be clicked.
        /// </summary>
        private void ShowSettings(string name, ushort prefix, string smsc, string balanceMessage, string balanceNumber)
        {
            lblRTUName.Text = name.Length == 0 ? Constants.DefaultRTUName : name;
            // Each matching entry is selected in turn, so with duplicate prefixes the last one
            // wins; when nothing matches, nothing changes.
            for (int i = 0; i < Constants.CountryCodes.Count; i++)
            {
                if (Constants.CountryCodes[i].Prefix == prefix)
                {
                    cboCountry.SelectedIndex = i;
                    mParentForm.CountryPrefix = prefix.ToString();
                }
            }
            long number;
            // A failed parse leaves number at 0. For example, text equal to
            // Constants.SP_TelstraSMSC gives index 3 (Telstra), a number in no list gives -1 and
            // selects the last entry (index 4), and empty text selects nothing.
            Int64.TryParse(smsc, out number);
            int provider = Array.IndexOf(ProviderSMSC, number);
            cboProvider.SelectedIndex = smsc.Length == 0 ? -1 : (provider < 0 ? ProviderNames.Length - 1 : provider);
            // Only the last entry lets the user type a number; a listed provider's number is
            // filled in.
            lblSMSC.Enabled = cboProvider.SelectedIndex == ProviderNames.Length - 1;
            lblSMSC.Text = smsc.Length == 0 ? Constants.DefaultCell : smsc;
            lblBalanceMessage.Text = balanceMessage.Length == 0 ? Constants.DefaultCell : balanceMessage;
            lblBalanceNumber.Text = balanceNumber.Length == 0 ? Constants.DefaultCell : balanceNumber;
        }

        private void SendSettings()
        {
            // Offline edits stay on the panel until SaveRTUData sends them.
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.SendWriteSystem(GetRTUName(), Convert.ToUInt16(mParentForm.CountryPrefix), lblSMSC.Text.Trim(), lblBalanceMessage.Text.Trim(), lblBalanceNumber.Text.Trim());
            }
        }

        private void Setting_EditLabelValidated(string Value, object Tag)
        {
            // An emptied name goes back to the default, which RTUNameHasBeenSpecified reads as unnamed.
            if (lblRTUName.Text.Trim().Length == 0)
            {
                lblRTUName.Text = Constants.DefaultRTUName;
            }
            SendSettings();
            mParentForm.ShowBalloonHelp(true);
        }

        private void cboCountry_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only for user picks, so ShowSettings' own selection
            // changes send no write.
            mParentForm.CountryPrefix = Constants.CountryCodes[cboCountry.SelectedIndex].Prefix.ToString();
            SendSettings();
            mParentForm.ShowBalloonHelp(true);
        }

        /// <summary>A listed provider fills in its number; 'Other' opens the number for typing.</summary>
        private void cboProvider_SelectionChangeCommitted(object sender, EventArgs e)
        {
            lblSMSC.Enabled = cboProvider.SelectedIndex == ProviderNames.Length - 1;
            // Nothing is sent yet; the typed number goes out through Setting_EditLabelValidated
            // once the edit is validated.
            if (lblSMSC.Enabled)
            {
                lblSMSC.StartEdit();
                return;
            }
            // The listed provider's number replaces the label text and is sent with the other
            // settings.
            lblSMSC.Text = ProviderSMSC[cboProvider.SelectedIndex].ToString();
            SendSettings();
            mParentForm.ShowBalloonHelp(true);
        }

        private void btnSetClock_Click(object sender, EventArgs e)
        {
            // The shown clock changes only when a later clock reply resets mClockOffset.
            mPacketHandler.SendWriteClock(DateTime.Now);
            mParentForm.ShowBalloonHelp(true);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            mParentForm.ButtonSave();
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            mParentForm.ButtonLoad();
        }

        private void mtmrClock_Tick(object sender, EventArgs e)
        {
            if (mClockKnown) lblClock.Text = (DateTime.Now + mClockOffset).ToString("ddd d MMM yyyy  HH:mm:ss");
        }

        void mPacketHandler_PacketApplicationReadClock(byte errorFlags, DateTime clock)
        {
            // A failed read leaves the previous offset and flag untouched.
            if (errorFlags != 0)
                return;
            // If the device reports 10:00:00 while this computer reads 10:00:05, the offset is -5
            // s, and a tick at 10:01:05 shows 10:01:00.
            mClockOffset = clock - DateTime.Now;
            mClockKnown = true;
            // Called directly so the label updates now rather than at the next tick.
            mtmrClock_Tick(null, EventArgs.Empty);
        }

        void mPacketHandler_PacketApplicationReadSystem(byte errorFlags, string rtuName, ushort countryPrefix, string smscNumber, string balanceMessage, string balanceNumber, double firmwareVersion)
        {
            if (errorFlags == 0)
            {
                ShowSettings(rtuName, countryPrefix, smscNumber, balanceMessage, balanceNumber);
                mFirmwareVersion = firmwareVersion;
                lblFirmware.Text = firmwareVersion.ToString("0.00");
                mParentForm.FirmwareVersion = firmwareVersion;
            }
            // This runs even on an error, so a failed read still ends MainForm's load or save.
            mParentForm.LoadRTUDataComplete();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            mtmrClock.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel. The set-clock button starts disabled until SetOnlineState(true) and
        /// the message-centre label until the last provider is chosen; the click and
        /// SelectionChangeCommitted handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDeviceHeading = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblRTUName = new SMSRTUConfig.HelperModules.EditLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.lblClock = new System.Windows.Forms.Label();
            this.btnSetClock = new SMSRTUConfig.HelperModules.AquaButton();
            this.label3 = new System.Windows.Forms.Label();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.lblNetworkHeading = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cboCountry = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cboProvider = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblSMSC = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblBalanceHeading = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblBalanceMessage = new SMSRTUConfig.HelperModules.EditLabel();
            this.label8 = new System.Windows.Forms.Label();
            this.lblBalanceNumber = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblFileHeading = new System.Windows.Forms.Label();
            this.btnSave = new SMSRTUConfig.HelperModules.AquaButton();
            this.btnLoad = new SMSRTUConfig.HelperModules.AquaButton();
            this.SuspendLayout();
            // 
            // lblDeviceHeading
            // 
            this.lblDeviceHeading.AutoSize = true;
            this.lblDeviceHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDeviceHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblDeviceHeading.Location = new System.Drawing.Point(20, 28);
            this.lblDeviceHeading.Name = "lblDeviceHeading";
            this.lblDeviceHeading.Size = new System.Drawing.Size(55, 16);
            this.lblDeviceHeading.TabIndex = 0;
            this.lblDeviceHeading.Text = "Device";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label1.Location = new System.Drawing.Point(20, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name";
            // 
            // lblRTUName
            // 
            this.lblRTUName.Location = new System.Drawing.Point(180, 58);
            this.lblRTUName.MaxLen = 32767;
            this.lblRTUName.Name = "lblRTUName";
            this.lblRTUName.NumericsOnly = false;
            this.lblRTUName.Size = new System.Drawing.Size(246, 18);
            this.lblRTUName.TabIndex = 2;
            this.lblRTUName.UseEllipsis = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label2.Location = new System.Drawing.Point(20, 86);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Clock";
            // 
            // lblClock
            // 
            this.lblClock.AutoSize = true;
            this.lblClock.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClock.ForeColor = System.Drawing.Color.White;
            this.lblClock.Location = new System.Drawing.Point(180, 86);
            this.lblClock.Name = "lblClock";
            this.lblClock.Size = new System.Drawing.Size(100, 16);
            this.lblClock.TabIndex = 4;
            this.lblClock.Text = "Not connected";
            // 
            // btnSetClock
            // 
            this.btnSetClock.Enabled = false;
            this.btnSetClock.ForeColor = System.Drawing.Color.White;
            this.btnSetClock.Location = new System.Drawing.Point(420, 82);
            this.btnSetClock.Name = "btnSetClock";
            this.btnSetClock.TabIndex = 5;
            this.btnSetClock.Text = "Set to this computer's time";
            this.btnSetClock.Click += new System.EventHandler(this.btnSetClock_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label3.Location = new System.Drawing.Point(20, 114);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(125, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Firmware Version";
            // 
            // lblFirmware
            // 
            this.lblFirmware.AutoSize = true;
            this.lblFirmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmware.ForeColor = System.Drawing.Color.White;
            this.lblFirmware.Location = new System.Drawing.Point(180, 114);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(30, 16);
            this.lblFirmware.TabIndex = 7;
            this.lblFirmware.Text = "N/A";
            // 
            // lblNetworkHeading
            // 
            this.lblNetworkHeading.AutoSize = true;
            this.lblNetworkHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNetworkHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblNetworkHeading.Location = new System.Drawing.Point(20, 154);
            this.lblNetworkHeading.Name = "lblNetworkHeading";
            this.lblNetworkHeading.Size = new System.Drawing.Size(124, 16);
            this.lblNetworkHeading.TabIndex = 8;
            this.lblNetworkHeading.Text = "Mobile Network";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label4.Location = new System.Drawing.Point(20, 184);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(106, 16);
            this.label4.TabIndex = 9;
            this.label4.Text = "Country Prefix";
            // 
            // cboCountry
            // 
            this.cboCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCountry.Location = new System.Drawing.Point(180, 181);
            this.cboCountry.Name = "cboCountry";
            this.cboCountry.Size = new System.Drawing.Size(200, 21);
            this.cboCountry.TabIndex = 10;
            this.cboCountry.SelectionChangeCommitted += new System.EventHandler(this.cboCountry_SelectionChangeCommitted);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label5.Location = new System.Drawing.Point(20, 212);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 16);
            this.label5.TabIndex = 11;
            this.label5.Text = "Service Provider";
            // 
            // cboProvider
            // 
            this.cboProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProvider.Location = new System.Drawing.Point(180, 209);
            this.cboProvider.Name = "cboProvider";
            this.cboProvider.Size = new System.Drawing.Size(200, 21);
            this.cboProvider.TabIndex = 12;
            this.cboProvider.SelectionChangeCommitted += new System.EventHandler(this.cboProvider_SelectionChangeCommitted);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label6.Location = new System.Drawing.Point(20, 240);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(152, 16);
            this.label6.TabIndex = 13;
            this.label6.Text = "Message Centre No.";
            // 
            // lblSMSC
            // 
            this.lblSMSC.Enabled = false;
            this.lblSMSC.Location = new System.Drawing.Point(180, 240);
            this.lblSMSC.MaxLen = 32767;
            this.lblSMSC.Name = "lblSMSC";
            this.lblSMSC.NumericsOnly = true;
            this.lblSMSC.Size = new System.Drawing.Size(200, 18);
            this.lblSMSC.TabIndex = 14;
            this.lblSMSC.UseEllipsis = false;
            // 
            // lblBalanceHeading
            // 
            this.lblBalanceHeading.AutoSize = true;
            this.lblBalanceHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBalanceHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblBalanceHeading.Location = new System.Drawing.Point(20, 280);
            this.lblBalanceHeading.Name = "lblBalanceHeading";
            this.lblBalanceHeading.Size = new System.Drawing.Size(118, 16);
            this.lblBalanceHeading.TabIndex = 15;
            this.lblBalanceHeading.Text = "Prepay Balance";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label7.Location = new System.Drawing.Point(20, 310);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(126, 16);
            this.label7.TabIndex = 16;
            this.label7.Text = "Request Message";
            // 
            // lblBalanceMessage
            // 
            this.lblBalanceMessage.Location = new System.Drawing.Point(180, 310);
            this.lblBalanceMessage.MaxLen = 32767;
            this.lblBalanceMessage.Name = "lblBalanceMessage";
            this.lblBalanceMessage.NumericsOnly = false;
            this.lblBalanceMessage.Size = new System.Drawing.Size(200, 18);
            this.lblBalanceMessage.TabIndex = 17;
            this.lblBalanceMessage.UseEllipsis = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label8.Location = new System.Drawing.Point(20, 336);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 16);
            this.label8.TabIndex = 18;
            this.label8.Text = "Send To";
            // 
            // lblBalanceNumber
            // 
            this.lblBalanceNumber.Location = new System.Drawing.Point(180, 336);
            this.lblBalanceNumber.MaxLen = 32767;
            this.lblBalanceNumber.Name = "lblBalanceNumber";
            this.lblBalanceNumber.NumericsOnly = true;
            this.lblBalanceNumber.Size = new System.Drawing.Size(200, 18);
            this.lblBalanceNumber.TabIndex = 19;
            this.lblBalanceNumber.UseEllipsis = false;
            // 
            // lblFileHeading
            // 
            this.lblFileHeading.AutoSize = true;
            this.lblFileHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblFileHeading.Location = new System.Drawing.Point(20, 380);
            this.lblFileHeading.Name = "lblFileHeading";
            this.lblFileHeading.Size = new System.Drawing.Size(141, 16);
            this.lblFileHeading.TabIndex = 20;
            this.lblFileHeading.Text = "Configuration File";
            // 
            // btnSave
            // 
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.Location = new System.Drawing.Point(20, 408);
            this.btnSave.Name = "btnSave";
            this.btnSave.SizeToLabel = false;
            this.btnSave.Size = new System.Drawing.Size(74, 22);
            this.btnSave.TabIndex = 21;
            this.btnSave.Text = "Save...";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.ForeColor = System.Drawing.Color.White;
            this.btnLoad.Location = new System.Drawing.Point(104, 408);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.SizeToLabel = false;
            this.btnLoad.Size = new System.Drawing.Size(74, 22);
            this.btnLoad.TabIndex = 22;
            this.btnLoad.Text = "Load...";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // DisplaySystem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblFileHeading);
            this.Controls.Add(this.lblBalanceNumber);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblBalanceMessage);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lblBalanceHeading);
            this.Controls.Add(this.lblSMSC);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cboProvider);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cboCountry);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblNetworkHeading);
            this.Controls.Add(this.lblFirmware);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnSetClock);
            this.Controls.Add(this.lblClock);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblRTUName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblDeviceHeading);
            this.Name = "DisplaySystem";
            this.Size = new System.Drawing.Size(613, 456);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
