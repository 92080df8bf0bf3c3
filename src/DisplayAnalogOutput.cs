/*
 * A WinForms panel that shows and edits one analogue output at a time, while it keeps a cache of
 * name, units, scaling and confirmation for every output. Edits made in the labels update the
 * cache, redraw the panel and refresh the side bar and overview, and they are written to the
 * device at once when the serial port is open. LoadRTUData sends one read request per output, and
 * the replies fill the cache. SaveRTUData, SaveToDisk and LoadFromDisk move the same cache to the
 * device or to INI keys. mCurPointId is shared state: edit handlers, the one-second value poll and
 * its reply all act on the shown point.
 */
using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig
{
    public class DisplayAnalogOutput : UserControl
    {
        /// <summary>
        /// INI section name used by both SaveToDisk and LoadFromDisk, so saved files round-trip.
        /// </summary>
        private const string Category = "AnalogOutputs";
        // Settings flags as the device holds them.
        private const byte FlagScaled = 0x01;
        private const byte FlagConfirm = 0x02;
        private MainForm mParentForm;
        private PacketHandler mPacketHandler;
        private DisplayOverview mOverview;
        /// <summary>
        /// Zero-based index of the output shown on the panel; it stays 0 until InitialiseIOForm
        /// selects another one.
        /// </summary>
        private byte mCurPointId;
        // Per-point cache: name, scaling (its Units are the point's units) and confirmation.
        private string[] _aoNames = new string[Constants.MaxAnalog];
        /// <summary>
        /// Entries are created in the constructor and then changed in place, so every later reader
        /// can assume they are non-null.
        /// </summary>
        private AnalogProps[] _aoProps = new AnalogProps[Constants.MaxAnalog];
        /// <summary>
        /// Starts all false; it is set only by the confirmation label, by device replies or by
        /// LoadFromDisk.
        /// </summary>
        private bool[] _aoConfirm = new bool[Constants.MaxAnalog];
        private System.Windows.Forms.Timer mtmrIOUpdate = new System.Windows.Forms.Timer();    // Timer to actually update value

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblPointTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblScalingHeading;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private SMSRTUConfig.HelperModules.BooleanLabel lblSendSMSConf;
        private SMSRTUConfig.HelperModules.BooleanLabel lblIsScaling;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblAlarmHeading;
        private SMSRTUConfig.HelperModules.EditLabel lblPointName;
        private SMSRTUConfig.HelperModules.EditLabel lblUnits;
        private SMSRTUConfig.HelperModules.EditLabel lblScaleLow;
        private SMSRTUConfig.HelperModules.EditLabel lblScaleHigh;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAOCmdSet;
        private System.Windows.Forms.Label lblAOCmdOff;

        public DisplayAnalogOutput(MainForm parentForm, PacketHandler packetHandler, DisplayOverview overview)
        {
            // Must run first, because the lines below set properties on the designer-created
            // labels.
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;
            mOverview = overview;
            // Fills every slot with defaults so ShowSettings, SaveRTUData and SaveToDisk work
            // before any load has happened.
            for (int loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                _aoNames[loop] = Constants.DefaultLabel;
                _aoProps[loop] = new AnalogProps();
            }

            // Replies for any point arrive through these handlers, whichever point is currently
            // shown.
            mPacketHandler.PacketApplicationReadAnalogOutputSettings += new PacketApplicationReadAnalogOutputSettingsDelegate(mPacketHandler_PacketApplicationReadAnalogOutputSettings);
            mPacketHandler.PacketApplicationWriteAnalogOutputSettings += new PacketApplicationWriteAnalogOutputSettingsDelegate(mPacketHandler_PacketApplicationWriteAnalogOutputSettings);
            mPacketHandler.PacketReadAOValueReply += new PacketReadAOValueReplyDelegate(mPacketHandler_PacketReadAOValueReply);

            // Overrides the designer's OnOff type, so both labels read Yes/No.
            lblSendSMSConf.LabelType = BooleanLabel.eLabelType.YesNo;
            lblIsScaling.LabelType = BooleanLabel.eLabelType.YesNo;

            // Set after InitializeComponent, so they override the designer's MaxLen of 32767.
            lblPointName.MaxLen = Constants.MaxNameLen;
            lblUnits.MaxLen = Constants.MaxUnitsLen;
            // Scale values are limited to six characters of text.
            lblScaleLow.MaxLen = 6;
            lblScaleHigh.MaxLen = 6;
            lblPointName.EditLabelValidated += new EditLabelValidatedDelegate(lblPointName_EditLabelValidated);
            lblUnits.EditLabelValidated += new EditLabelValidatedDelegate(lblUnits_EditLabelValidated);
            // Both scale labels share one handler, which re-parses both texts on every edit.
            lblScaleLow.EditLabelValidated += new EditLabelValidatedDelegate(lblScale_EditLabelValidated);
            lblScaleHigh.EditLabelValidated += new EditLabelValidatedDelegate(lblScale_EditLabelValidated);

            // The tick only polls while this panel is the one shown and the port is open.
            mtmrIOUpdate.Tick += new EventHandler(mtmrIOUpdate_Tick);
            mtmrIOUpdate.Interval = 1000;       // Update the output value every second
            mtmrIOUpdate.Enabled = true;
        }

        public string PanelName()
        {
            return "Analogue Output";
        }

        /// <summary>
        /// With the port closed it reports completion straight away, so the caller does not wait.
        /// Otherwise it only queues the requests; completion comes from the reply handler for the
        /// last point.
        /// </summary>
        public void LoadRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            for (byte loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                mPacketHandler.SendReadAnalogOutputSettings(loop);
            }
        }

        /// <summary>
        /// Uses the same closed-port shortcut. For each point it writes the name and units, then
        /// the settings, and the write-settings reply for the last point signals completion.
        /// </summary>
        public void SaveRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            for (byte loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                mPacketHandler.SendWriteAnalogOutputName(loop, _aoNames[loop], _aoProps[loop].Units);
                SendSettings(loop);
            }
        }

        // Initialise forms with data
        public void InitialiseIOForm(String analogOutputName, int analogOutputNo, MainForm.LabelEdit labelEdit)
        {
            // analogOutputNo is zero-based, while the title is one-based.
            mCurPointId = (byte)analogOutputNo;
            // The name passed in replaces the cached one before ShowSettings shows it, and it also
            // resets any live value left in the title.
            _aoNames[mCurPointId] = analogOutputName;
            lblPointTitle.Text = string.Format("Analogue Output {0}", mCurPointId + 1);
            ShowSettings();

            // Any labelEdit value other than Name or Units opens no label for editing.
            if (labelEdit == MainForm.LabelEdit.Name)
            {
                lblPointName.StartEdit();
            }
            else if (labelEdit == MainForm.LabelEdit.Units)
            {
                lblUnits.StartEdit();
            }
        }

        /// <summary>
        /// Redraws only from the cache and never queries the device. The scale labels are disabled
        /// while scaling is off.
        /// </summary>
        private void ShowSettings()
        {
            AnalogProps props = _aoProps[mCurPointId];
            lblPointName.Text = _aoNames[mCurPointId];
            // An empty units label would be too narrow to click, so it shows the placeholder.
            lblUnits.Text = props.Units.Length == 0 ? Constants.DefaultUnits : props.Units;
            lblIsScaling.LabelValue = props.IsScaling;
            lblScaleLow.Text = props.ScaleLow.ToString();
            lblScaleHigh.Text = props.ScaleHigh.ToString();
            lblScaleLow.Enabled = props.IsScaling;
            lblScaleHigh.Enabled = props.IsScaling;
            lblSendSMSConf.LabelValue = _aoConfirm[mCurPointId];

            // The SMS help text uses the scaled values of raw 0 and RawMax as its range. The off
            // command reports the low end, so it reflects the current scaling.
            string units = props.Units.Length == 0 ? string.Empty : " " + props.Units;
            double low = AnalogScaling.RawToScale(0, false, props);
            double high = AnalogScaling.RawToScale(AnalogScaling.RawMax, false, props);
            lblAOCmdSet.Text = string.Format("'Set {0} n' - Will set this output to n{1}, from {2} to {3}.", _aoNames[mCurPointId], units, low, high);
            lblAOCmdOff.Text = string.Format("'Turn off {0}' - Will set this output to {1}{2}.", _aoNames[mCurPointId], low, units);
        }

        private void lblPointName_EditLabelValidated(string Value, object Tag)
        {
            // An emptied name is stored and sent as "Unused", the default for a missing key.
            _aoNames[mCurPointId] = lblPointName.Text.Length == 0 ? Constants.DefaultLabel : lblPointName.Text;
            mParentForm.ShowBalloonHelp(true);
            NameChanged();
        }

        private void lblUnits_EditLabelValidated(string Value, object Tag)
        {
            // The placeholder is mapped back to empty, so DefaultUnits is never stored as real
            // units.
            _aoProps[mCurPointId].Units = lblUnits.Text == Constants.DefaultUnits ? string.Empty : lblUnits.Text;
            mParentForm.ShowBalloonHelp(true);
            NameChanged();
        }

        /// <summary>
        /// ShowSettings runs first so the SMS help text shows the new name. The side bar key for
        /// point 2 is "lblAO_Name2". Only the name and units are sent, not the settings.
        /// </summary>
        private void NameChanged()
        {
            ShowSettings();
            mParentForm.expandos_Update(string.Format("lblAO_Name{0}", mCurPointId), _aoNames[mCurPointId], _aoProps[mCurPointId].Units);
            mOverview.SetAOScalingInfo(mCurPointId, _aoProps[mCurPointId]);
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.SendWriteAnalogOutputName(mCurPointId, _aoNames[mCurPointId], _aoProps[mCurPointId].Units);
            }
        }

        private void lblScale_EditLabelValidated(string Value, object Tag)
        {
            // Text that is not a whole number leaves the value as it was.
            int value;
            // Both labels are parsed on each edit. For example, low "abc" and high "100" keep the
            // old low and set high to 100.
            if (Int32.TryParse(lblScaleLow.Text, out value)) _aoProps[mCurPointId].ScaleLow = value;
            if (Int32.TryParse(lblScaleHigh.Text, out value)) _aoProps[mCurPointId].ScaleHigh = value;
            SettingsChanged();
        }

        private void lblSettings_Click(object sender, EventArgs e)
        {
            // Reads both boolean labels, so one handler serves a click on either of them.
            _aoProps[mCurPointId].IsScaling = lblIsScaling.LabelValue;
            _aoConfirm[mCurPointId] = lblSendSMSConf.LabelValue;
            SettingsChanged();
        }

        // The cache is updated even when offline, so a later SaveRTUData or SaveToDisk carries it.
        private void SettingsChanged()
        {
            mParentForm.ShowBalloonHelp(true);
            ShowSettings();
            mOverview.SetAOScalingInfo(mCurPointId, _aoProps[mCurPointId]);
            if (mPacketHandler.IsSerialPortOpen())
            {
                SendSettings(mCurPointId);
            }
        }

        private byte GetFlags(int pointId)
        {
            // Scaling on with confirmation off gives 0x01, and both on gives 0x03.
            return (byte)((_aoProps[pointId].IsScaling ? FlagScaled : 0) | (_aoConfirm[pointId] ? FlagConfirm : 0));
        }

        /// <summary>
        /// Reverses GetFlags for the two known bits; any other bits in flags are ignored.
        /// </summary>
        private void SetFlags(int pointId, byte flags, int scaleLow, int scaleHigh)
        {
            _aoProps[pointId].IsScaling = (flags & FlagScaled) == FlagScaled;
            _aoProps[pointId].ScaleLow = scaleLow;
            _aoProps[pointId].ScaleHigh = scaleHigh;
            _aoConfirm[pointId] = (flags & FlagConfirm) == FlagConfirm;
        }

        private void SendSettings(byte pointId)
        {
            // Sends the cached name-independent settings only; the name and units go through
            // SendWriteAnalogOutputName.
            mPacketHandler.SendWriteAnalogOutputSettings(pointId, GetFlags(pointId), (int)_aoProps[pointId].ScaleLow, (int)_aoProps[pointId].ScaleHigh);
        }

        // A point's name, units and scaling reach the side bar and the overview.
        private void PointLoaded(int pointId, bool makeBold)
        {
            // Every caller in this class passes makeBold as false.
            mParentForm.expandos_Update(string.Format("lblAO_Name{0}", pointId), _aoNames[pointId], _aoProps[pointId].Units, makeBold);
            mOverview.SetAOScalingInfo((byte)pointId, _aoProps[pointId]);
        }

        // The form timer has expired, update the analogue output value
        private void mtmrIOUpdate_Tick(object sender, EventArgs e)
        {
            if (!mPacketHandler.IsSerialPortOpen())
                return;

            if (mParentForm.GetCurrentPanel() == MainForm.PanelNames.AnalogOutput)
                mPacketHandler.SendReadAnalogOutputValue(mCurPointId);
        }

        void mPacketHandler_PacketReadAOValueReply(byte errorFlags, byte pointId, ushort rawValue)
        {
            // A reply for the point shown before a change of selection is dropped.
            if (errorFlags != 0 || pointId != mCurPointId)
                return;

            // Replaces the title with the live value. For index 0, units "mA" and a scaled value
            // v, the title reads "Analogue Output 1 is currently v mA".
            AnalogProps props = _aoProps[mCurPointId];
            lblPointTitle.Text = string.Format("Analogue Output {0} is currently {1}{2}", mCurPointId + 1,
                AnalogScaling.RawToScale(rawValue, false, props), props.Units.Length == 0 ? string.Empty : " " + props.Units);
        }

        /// <summary>
        /// Overwrites the cache for pointId and pushes it to the side bar and overview. The panel
        /// is redrawn only when the reply is for the shown point.
        /// </summary>
        void mPacketHandler_PacketApplicationReadAnalogOutputSettings(byte errorFlags, byte pointId, string name, string units, byte flags, int scaleLow, int scaleHigh)
        {
            try
            {
                // An error reply leaves the cache untouched, but the finally block still runs.
                if (errorFlags != 0)
                    return;

                _aoNames[pointId] = name;
                _aoProps[pointId].Units = units;
                SetFlags(pointId, flags, scaleLow, scaleHigh);
                PointLoaded(pointId, false);
                if (pointId == mCurPointId) ShowSettings();
            }
            finally
            {
                // The last point's reply ends the load progress, even when it carries an error.
                if (pointId == Constants.MaxAnalog - 1)
                {
                    mParentForm.LoadRTUDataComplete();
                }
            }
        }

        /// <summary>
        /// errorFlags is not examined, so a failed last write still ends the batch.
        /// </summary>
        void mPacketHandler_PacketApplicationWriteAnalogOutputSettings(byte errorFlags, byte pointId)
        {
            // Writes go out in point order, so the last point's reply ends the batch.
            if (pointId == Constants.MaxAnalog - 1)
            {
                mParentForm.LoadRTUDataComplete();
            }
        }

        /// <summary>
        /// Writes five keys per point; for point 3 these are Name_3, Units_3, Options_3 (flags as
        /// decimal, such as "3"), ScaleLow_3 and ScaleHigh_3.
        /// </summary>
        public void SaveToDisk(IniFile saveFile)
        {
            for (int loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                saveFile.IniWriteValue(Category, string.Format("Name_{0}", loop), _aoNames[loop]);
                saveFile.IniWriteValue(Category, string.Format("Units_{0}", loop), _aoProps[loop].Units);
                saveFile.IniWriteValue(Category, string.Format("Options_{0}", loop), GetFlags(loop).ToString());
                saveFile.IniWriteValue(Category, string.Format("ScaleLow_{0}", loop), _aoProps[loop].ScaleLow.ToString());
                saveFile.IniWriteValue(Category, string.Format("ScaleHigh_{0}", loop), _aoProps[loop].ScaleHigh.ToString());
            }
        }

        /// <summary>
        /// Missing keys fall back to the default label, empty units, flags 0, low 0 and high
        /// RawMax. This gives the same defaults as a fresh panel with scaling off.
        /// </summary>
        public void LoadFromDisk(IniFile loadFile)
        {
            for (int loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                _aoNames[loop] = loadFile.IniReadValue(Category, string.Format("Name_{0}", loop), Constants.DefaultLabel);
                _aoProps[loop].Units = loadFile.IniReadValue(Category, string.Format("Units_{0}", loop), string.Empty);
                // Text that does not parse reads as 0.
                byte flags;
                int low, high;
                Byte.TryParse(loadFile.IniReadValue(Category, string.Format("Options_{0}", loop), "0"), out flags);
                Int32.TryParse(loadFile.IniReadValue(Category, string.Format("ScaleLow_{0}", loop), "0"), out low);
                Int32.TryParse(loadFile.IniReadValue(Category, string.Format("ScaleHigh_{0}", loop), AnalogScaling.RawMax.ToString()), out high);
                SetFlags(loop, flags, low, high);
                PointLoaded(loop, false);
            }

            // Update the form too
            ShowSettings();
        }

        /// <summary>
        /// These getters hand the panel's edit labels to the caller and change no state.
        /// </summary>
        public Control BHGetName()
        {
            return lblPointName;
        }
        public Control BHGetUnits()
        {
            return lblUnits;
        }
        public Control BHGetIsScaling()
        {
            return lblIsScaling;
        }
        public Control BHGetScaleLow()
        {
            return lblScaleLow;
        }
        public Control BHGetScaleHigh()
        {
            return lblScaleHigh;
        }
        public Control BHGetSMSConf()
        {
            return lblSendSMSConf;
        }

        /// <summary>
        /// Disposes the designer's component container, then lets the base class dispose the child
        /// controls.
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
        /// Designer layout only. The constructor later overrides MaxLen on the edit labels and
        /// LabelType on the boolean labels, and the panel code rewrites the title and command
        /// texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.label8 = new System.Windows.Forms.Label();
            this.lblPointTitle = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblScalingHeading = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblAlarmHeading = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAOCmdSet = new System.Windows.Forms.Label();
            this.lblAOCmdOff = new System.Windows.Forms.Label();
            this.lblPointName = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblUnits = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblScaleLow = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblScaleHigh = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblIsScaling = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblSendSMSConf = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.SuspendLayout();
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label8.Location = new System.Drawing.Point(20, 58);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 16);
            this.label8.TabIndex = 22;
            this.label8.Text = "Name";
            // 
            // lblPointTitle
            // 
            this.lblPointTitle.AutoSize = true;
            this.lblPointTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPointTitle.ForeColor = System.Drawing.Color.Gold;
            this.lblPointTitle.Location = new System.Drawing.Point(20, 28);
            this.lblPointTitle.Name = "lblPointTitle";
            this.lblPointTitle.Size = new System.Drawing.Size(131, 16);
            this.lblPointTitle.TabIndex = 21;
            this.lblPointTitle.Text = "Analogue Output 1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label3.Location = new System.Drawing.Point(20, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 16);
            this.label3.TabIndex = 23;
            this.label3.Text = "Units";
            // 
            // lblScalingHeading
            // 
            this.lblScalingHeading.AutoSize = true;
            this.lblScalingHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScalingHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblScalingHeading.Location = new System.Drawing.Point(20, 114);
            this.lblScalingHeading.Name = "lblScalingHeading";
            this.lblScalingHeading.Size = new System.Drawing.Size(58, 16);
            this.lblScalingHeading.TabIndex = 24;
            this.lblScalingHeading.Text = "Scaling";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label4.Location = new System.Drawing.Point(20, 140);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(148, 16);
            this.label4.TabIndex = 25;
            this.label4.Text = "Scale the raw value?";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label5.Location = new System.Drawing.Point(20, 166);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(221, 16);
            this.label5.TabIndex = 28;
            this.label5.Text = "Value at the bottom of the range";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label6.Location = new System.Drawing.Point(20, 192);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(203, 16);
            this.label6.TabIndex = 30;
            this.label6.Text = "Value at the top of the range";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label1.Location = new System.Drawing.Point(20, 248);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(243, 16);
            this.label1.TabIndex = 33;
            this.label1.Text = "Reply with confirmation of control?";
            // 
            // lblAlarmHeading
            // 
            this.lblAlarmHeading.AutoSize = true;
            this.lblAlarmHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlarmHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblAlarmHeading.Location = new System.Drawing.Point(20, 222);
            this.lblAlarmHeading.Name = "lblAlarmHeading";
            this.lblAlarmHeading.Size = new System.Drawing.Size(57, 16);
            this.lblAlarmHeading.TabIndex = 32;
            this.lblAlarmHeading.Text = "Control";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Gold;
            this.label2.Location = new System.Drawing.Point(20, 282);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(209, 16);
            this.label2.TabIndex = 35;
            this.label2.Text = "Recognised SMS Commands";
            // 
            // lblAOCmdSet
            // 
            this.lblAOCmdSet.AutoSize = true;
            this.lblAOCmdSet.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAOCmdSet.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblAOCmdSet.Location = new System.Drawing.Point(20, 308);
            this.lblAOCmdSet.Name = "lblAOCmdSet";
            this.lblAOCmdSet.Size = new System.Drawing.Size(300, 16);
            this.lblAOCmdSet.TabIndex = 36;
            this.lblAOCmdSet.Text = "'Set xxx n' - Will set this output to n.";
            // 
            // lblAOCmdOff
            // 
            this.lblAOCmdOff.AutoSize = true;
            this.lblAOCmdOff.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAOCmdOff.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblAOCmdOff.Location = new System.Drawing.Point(20, 334);
            this.lblAOCmdOff.Name = "lblAOCmdOff";
            this.lblAOCmdOff.Size = new System.Drawing.Size(300, 16);
            this.lblAOCmdOff.TabIndex = 37;
            this.lblAOCmdOff.Text = "'Turn off xxx' - Will set this output to 0.";
            // 
            // lblPointName
            // 
            this.lblPointName.Location = new System.Drawing.Point(75, 58);
            this.lblPointName.MaxLen = 32767;
            this.lblPointName.Name = "lblPointName";
            this.lblPointName.NumericsOnly = false;
            this.lblPointName.Size = new System.Drawing.Size(246, 18);
            this.lblPointName.TabIndex = 26;
            this.lblPointName.UseEllipsis = false;
            // 
            // lblUnits
            // 
            this.lblUnits.Location = new System.Drawing.Point(75, 84);
            this.lblUnits.MaxLen = 32767;
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.NumericsOnly = false;
            this.lblUnits.Size = new System.Drawing.Size(80, 18);
            this.lblUnits.TabIndex = 27;
            this.lblUnits.UseEllipsis = false;
            // 
            // lblScaleLow
            // 
            this.lblScaleLow.Location = new System.Drawing.Point(269, 166);
            this.lblScaleLow.MaxLen = 32767;
            this.lblScaleLow.Name = "lblScaleLow";
            this.lblScaleLow.NumericsOnly = true;
            this.lblScaleLow.Size = new System.Drawing.Size(60, 18);
            this.lblScaleLow.TabIndex = 29;
            this.lblScaleLow.UseEllipsis = false;
            // 
            // lblScaleHigh
            // 
            this.lblScaleHigh.Location = new System.Drawing.Point(269, 192);
            this.lblScaleHigh.MaxLen = 32767;
            this.lblScaleHigh.Name = "lblScaleHigh";
            this.lblScaleHigh.NumericsOnly = true;
            this.lblScaleHigh.Size = new System.Drawing.Size(60, 18);
            this.lblScaleHigh.TabIndex = 31;
            this.lblScaleHigh.UseEllipsis = false;
            // 
            // lblIsScaling
            // 
            this.lblIsScaling.AutoSize = true;
            this.lblIsScaling.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblIsScaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIsScaling.ForeColor = System.Drawing.Color.White;
            this.lblIsScaling.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.OnOff;
            this.lblIsScaling.LabelValue = false;
            this.lblIsScaling.Location = new System.Drawing.Point(269, 140);
            this.lblIsScaling.Name = "lblIsScaling";
            this.lblIsScaling.Size = new System.Drawing.Size(35, 16);
            this.lblIsScaling.TabIndex = 26;
            this.lblIsScaling.Text = "No";
            this.lblIsScaling.Click += new System.EventHandler(this.lblSettings_Click);
            // 
            // lblSendSMSConf
            // 
            this.lblSendSMSConf.AutoSize = true;
            this.lblSendSMSConf.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSendSMSConf.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSendSMSConf.ForeColor = System.Drawing.Color.White;
            this.lblSendSMSConf.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.OnOff;
            this.lblSendSMSConf.LabelValue = false;
            this.lblSendSMSConf.Location = new System.Drawing.Point(269, 248);
            this.lblSendSMSConf.Name = "lblSendSMSConf";
            this.lblSendSMSConf.Size = new System.Drawing.Size(35, 16);
            this.lblSendSMSConf.TabIndex = 34;
            this.lblSendSMSConf.Text = "No";
            this.lblSendSMSConf.Click += new System.EventHandler(this.lblSettings_Click);
            // 
            // DisplayAnalogOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
            this.Controls.Add(this.lblAOCmdOff);
            this.Controls.Add(this.lblAOCmdSet);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblSendSMSConf);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblAlarmHeading);
            this.Controls.Add(this.lblScaleHigh);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblScaleLow);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblIsScaling);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblScalingHeading);
            this.Controls.Add(this.lblUnits);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblPointName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblPointTitle);
            this.Name = "DisplayAnalogOutput";
            this.Size = new System.Drawing.Size(613, 456);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
