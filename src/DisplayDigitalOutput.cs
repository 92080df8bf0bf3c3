/*
 * Shows and edits the settings of one RTU digital output at a time, while keeping a
 * control-options byte for every output in _doControlOptions. InitialiseIOForm selects the point
 * through mCurPointId, which the timer poll, the reply handlers, the click handler and the disk
 * loader all index with. LoadRTUData and SaveRTUData send one request per output through the
 * PacketHandler, and the replies arrive later on the handler events wired in the constructor. The
 * reply for the last output calls LoadRTUDataComplete on the parent form. SaveToDisk and
 * LoadFromDisk keep the same names and option bytes in an INI file.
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
    public class DisplayDigitalOutput : UserControl
    {
        /// <summary>
        /// INI section name shared by SaveToDisk and LoadFromDisk.
        /// </summary>
        private const string Category = "DigitalOutputs";
        private MainForm mParentForm;
        private PacketHandler mPacketHandler;
        private DisplayOverview mOverview;
        private byte mCurPointId;
        /// <summary>
        /// One option byte per output, indexed by point id; bit 0x02 holds the
        /// reply-with-confirmation setting shown by lblSendSMSConf, and the click handler keeps the
        /// other bits as they were read from the RTU or file.
        /// </summary>
        private byte[] _doControlOptions = new byte[Constants.MaxDigital];
        private System.Windows.Forms.Timer mtmrIOUpdate = new System.Windows.Forms.Timer();    // Timer to actually update value

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblPointTitle;
        private SMSRTUConfig.HelperModules.BooleanLabel lblSendSMSConf;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblAlarmHeading;
        private SMSRTUConfig.HelperModules.EditLabel lblPointName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblDOCmdOff;
        private System.Windows.Forms.Label lblDOCmdOn;
        private System.Windows.Forms.Label lblDOCmdTog;
        private System.Windows.Forms.Label lblDOCmdPulse;

        public DisplayDigitalOutput(MainForm parentForm, PacketHandler packetHandler, DisplayOverview overview)
        {
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;
            mOverview = overview;

            // Add event handers for receiving data back from the RTU
            mPacketHandler.PacketApplicationReadDigitalControlOptions += new PacketApplicationReadDigitalControlOptionsDelegate(mPacketHandler_PacketApplicationReadDigitalControlOptions);
            mPacketHandler.PacketApplicationWriteDigitalControlOptions += new PacketApplicationWriteDigitalControlOptionsDelegate(mPacketHandler_PacketApplicationWriteDigitalControlOptions);

            // Runs after InitializeComponent, so this YesNo type replaces the OnOff type set by
            // the designer.
            lblSendSMSConf.LabelType = BooleanLabel.eLabelType.YesNo;

            // Also runs after the designer code, so it replaces the designer's MaxLen of 32767.
            lblPointName.MaxLen = Constants.MaxNameLen;   // Allow 30 chars for name string
            lblPointName.EditLabelValidated += new EditLabelValidatedDelegate(lblPointName_EditLabelValidated);


            mPacketHandler.PacketReadDOValuesReply += new PacketReadDOValuesReplyDelegate(mPacketHandler_PacketReadDOValuesReply);
            // Init the timer callback
            mtmrIOUpdate.Tick += new EventHandler(mtmrIOUpdate_Tick);
            mtmrIOUpdate.Interval = 1000;       // Update IO tab every second
            // The timer starts at once, but each tick returns early unless the port is open and
            // this panel is the current one.
            mtmrIOUpdate.Enabled = true;
        }

        public string PanelName()
        {
            return "Digital Output";
        }

        /// <summary>
        /// Sends one read request per output, and the replies land in
        /// mPacketHandler_PacketApplicationReadDigitalControlOptions, which calls
        /// LoadRTUDataComplete on the last output's reply. With the port closed no reply can come,
        /// so completion is reported directly.
        /// </summary>
        public void LoadRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            for (Byte loop = 0; loop < Constants.MaxDigital; loop++)   // Load in all 8 Digital Outputs
            {
                mPacketHandler.SendReadDigitalControlOptions(loop);
            }
        }
        /// <summary>
        /// Writes each output's name, taken from the overview rather than lblPointName, then its
        /// option byte; the write-options reply for the last output triggers LoadRTUDataComplete.
        /// With the port closed nothing is sent and LoadRTUDataComplete is called straight away.
        /// </summary>
        public void SaveRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }

            for (Byte loop = 0; loop < Constants.MaxDigital; loop++)
            {
                mPacketHandler.SendWriteDigitalOutputName(loop, mOverview.GetDOName(loop));
                mPacketHandler.SendWriteDigitalControlOptions(loop, _doControlOptions[loop]);
            }
        }

        // Initialise forms with data
        public void InitialiseIOForm(String digitalOutputName, int digitalOutputNo, MainForm.LabelEdit labelEdit)
        {
            // digitalOutputNo is zero-based and the title shows it one-based, so point 0 appears
            // as "Digital Output 1".
            lblPointTitle.Text = string.Format("Digital Output {0}", digitalOutputNo + 1);
            lblPointName.Text = digitalOutputName;
            mCurPointId = (Byte)digitalOutputNo;
            // Runs after the name is set because the command texts embed lblPointName.Text.
            UpdateCommandLabels();

            // If the alarm name is edited in the overview and this is the first time the control tab has been selected
            // then show the user what to do
            if (labelEdit == MainForm.LabelEdit.Name)
            {
                lblPointName.StartEdit();
            }

            // Bit 0x02 of the stored options drives the label; for example options 0x03 show Yes
            // and 0x01 show No.
            lblSendSMSConf.LabelValue = ((_doControlOptions[mCurPointId] & 0x02) == 0x02);
        }

        private void lblPointName_EditLabelValidated(string Value, object Tag)
        {
            // An emptied name becomes "Unused", the same default LoadFromDisk uses for a missing
            // name.
            if (lblPointName.Text.Length == 0)
            {
                lblPointName.Text = "Unused";
            }

            mParentForm.ShowBalloonHelp(true);
            UpdateCommandLabels();
            // Pushes the new name to the parent's entry for this point, keyed as lblDO_Name
            // followed by the point id.
            mParentForm.expandos_Update(string.Format("lblDO_Name{0}", mCurPointId), lblPointName.Text, string.Empty);

            // The name is written to the RTU here only while the port is open; otherwise nothing
            // is sent by this handler.
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.SendWriteDigitalOutputName(mCurPointId, lblPointName.Text);
            }
        }

        /// <summary>
        /// Replaces the designer's "xxx" placeholders with the current name; for example the name
        /// Pump gives "'Turn on Pump' - Will turn this output on."
        /// </summary>
        private void UpdateCommandLabels()
        {
            lblDOCmdOn.Text = string.Format("'Turn on {0}' - Will turn this output on.", lblPointName.Text);
            lblDOCmdOff.Text = string.Format("'Turn off {0}' - Will turn this output off.", lblPointName.Text);
            lblDOCmdTog.Text = string.Format("'Toggle {0}' - Will invert the current output state.", lblPointName.Text);
            lblDOCmdPulse.Text = string.Format("'Pulse {0}' - Turns the output on for 1 second and then off again.", lblPointName.Text);
        }

        // The form timer has expired, update the Digital output value
        private void mtmrIOUpdate_Tick(object sender, EventArgs e)
        {
            // Polls only the selected output, once per tick, while the port is open and this panel
            // is showing; the reply updates the title through
            // mPacketHandler_PacketReadDOValuesReply.
            if (!mPacketHandler.IsSerialPortOpen())
                return;

            if (mParentForm.GetCurrentPanel() == MainForm.PanelNames.DigitalOutput)
                mPacketHandler.SendReadDigitalOutputValues(0x01, mCurPointId, mCurPointId);

        }

        //This can be called when sending/receiving any IO update commands, so check to see if the command is for this point only
        void mPacketHandler_PacketReadDOValuesReply(byte errorFlags, byte startPointId, bool[] pointData)
        {
            // Only a reply whose range holds mCurPointId is applied, so a reply still in flight
            // for the previous point, or for another range, does not change the title.
            if (errorFlags != 0 || mCurPointId < startPointId || mCurPointId >= startPointId + pointData.Length)
                return;
            String curValueString = "is currently Off";

            // The index is relative to the reply's start; for example startPointId 2 with
            // mCurPointId 3 reads pointData[1].
            if (pointData[mCurPointId - startPointId])
                curValueString = "is currently On";

            lblPointTitle.Text = string.Format("Digital Output {0} {1}", mCurPointId + 1, curValueString);

        }

        void mPacketHandler_PacketApplicationReadDigitalControlOptions(byte errorFlags, byte pointId, byte controlFlags)
        {
            try
            {
                // An error reply leaves the stored byte as it was.
                if (errorFlags != 0)
                    return;

                _doControlOptions[pointId] = controlFlags;
            }
            finally
            {
                // The finally block also runs when an error reply returns early, so the last
                // output's reply signals completion whether it succeeded or not. Completion is
                // keyed on pointId equal to MaxDigital - 1, not on a count of replies.
                if (Constants.MaxDigital == (pointId + 1))
                {
                    // Update the load RTU data bar to full 
                    mParentForm.LoadRTUDataComplete();
                }
            }

        }

        void mPacketHandler_PacketApplicationWriteDigitalControlOptions(byte errorFlags, byte pointId)
        {
            // errorFlags is not checked; only the last output's reply matters, and it marks the
            // save complete through the same LoadRTUDataComplete call.
            if (Constants.MaxDigital == (pointId + 1))
            {
                // Update the load RTU data bar to full 
                mParentForm.LoadRTUDataComplete();
            }

        }

        private void lblControlProperties_Click(object sender, EventArgs e)
        {
            // Only the confirmation bit changes; the other bits of the point's options are kept.
            byte controlByte = (byte)(_doControlOptions[mCurPointId] & ~0x02);

            // For example a stored 0x07 becomes 0x05 after masking; with the label true it goes
            // back to 0x07, and with it false it stays 0x05.
            if (lblSendSMSConf.LabelValue)
                controlByte |= 0x02;

            _doControlOptions[mCurPointId] = controlByte;

            // The byte is stored even with the port closed, so SaveRTUData or SaveToDisk pick it
            // up later.
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.SendWriteDigitalControlOptions(mCurPointId, controlByte);
            }

        }

        /// <summary>
        /// Writes keys Name_n and Options_n for n from 0 to MaxDigital - 1, with options as decimal
        /// text, for example 2 when only bit 0x02 is set.
        /// </summary>
        public void SaveToDisk(IniFile saveFile)
        {
            for (int loop = 0; loop < Constants.MaxDigital; loop++)
            {
                // Name
                saveFile.IniWriteValue(Category, string.Format("Name_{0}", loop), mOverview.GetDOName(loop));

                // Options
                saveFile.IniWriteValue(Category, string.Format("Options_{0}", loop), _doControlOptions[loop].ToString());
            }
        }

        public void LoadFromDisk(VellazaSerialComms.INI.IniFile loadFile)
        {
            for (int loop = 0; loop < Constants.MaxDigital; loop++)
            {
                // Name
                string Value = loadFile.IniReadValue(Category, string.Format("Name_{0}", loop), "Unused");
                // Names go to the parent's entry for each point rather than straight into
                // lblPointName.
                mParentForm.expandos_Update(string.Format("lblDO_Name{0}", loop), Value, string.Empty, false);

                // Options
                Value = loadFile.IniReadValue(Category, string.Format("Options_{0}", loop), "0");
                // Byte.TryParse stores 0 when the text is not a number from 0 to 255, so "300" or
                // "abc" clears every option bit for that output; a missing key also yields 0
                // through the "0" default.
                Byte.TryParse(Value, out _doControlOptions[loop]);
            }

            // Update the form too
            lblPointName.Text = mOverview.GetDOName(mCurPointId);
            lblSendSMSConf.LabelValue = ((_doControlOptions[mCurPointId] & 0x02) == 0x02);
        }

        /// <summary>
        /// Give the parent form direct access to the name and confirmation labels.
        /// </summary>
        public Control BHGetName()
        {
            return lblPointName;
        }
        public Control BHGetSMSConf()
        {
            return lblSendSMSConf;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. lblSendSMSConf's Click is wired here to lblControlProperties_Click, and
        /// the command labels' "xxx" texts stay placeholders until UpdateCommandLabels runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.label8 = new System.Windows.Forms.Label();
            this.lblPointTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblAlarmHeading = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblDOCmdOff = new System.Windows.Forms.Label();
            this.lblDOCmdOn = new System.Windows.Forms.Label();
            this.lblDOCmdTog = new System.Windows.Forms.Label();
            this.lblDOCmdPulse = new System.Windows.Forms.Label();
            this.lblPointName = new SMSRTUConfig.HelperModules.EditLabel();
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
            this.lblPointTitle.Size = new System.Drawing.Size(113, 16);
            this.lblPointTitle.TabIndex = 21;
            this.lblPointTitle.Text = "Digital Output 1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label1.Location = new System.Drawing.Point(20, 140);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(243, 16);
            this.label1.TabIndex = 26;
            this.label1.Text = "Reply with confirmation of control?";
            // 
            // lblAlarmHeading
            // 
            this.lblAlarmHeading.AutoSize = true;
            this.lblAlarmHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlarmHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblAlarmHeading.Location = new System.Drawing.Point(20, 114);
            this.lblAlarmHeading.Name = "lblAlarmHeading";
            this.lblAlarmHeading.Size = new System.Drawing.Size(57, 16);
            this.lblAlarmHeading.TabIndex = 193;
            this.lblAlarmHeading.Text = "Control";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Gold;
            this.label2.Location = new System.Drawing.Point(20, 200);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(209, 16);
            this.label2.TabIndex = 374;
            this.label2.Text = "Recognised SMS Commands";
            // 
            // lblDOCmdOff
            // 
            this.lblDOCmdOff.AutoSize = true;
            this.lblDOCmdOff.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDOCmdOff.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblDOCmdOff.Location = new System.Drawing.Point(20, 254);
            this.lblDOCmdOff.Name = "lblDOCmdOff";
            this.lblDOCmdOff.Size = new System.Drawing.Size(269, 16);
            this.lblDOCmdOff.TabIndex = 375;
            this.lblDOCmdOff.Text = "'Turn off xxx' - This turns the output off.";
            // 
            // lblDOCmdOn
            // 
            this.lblDOCmdOn.AutoSize = true;
            this.lblDOCmdOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDOCmdOn.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblDOCmdOn.Location = new System.Drawing.Point(20, 226);
            this.lblDOCmdOn.Name = "lblDOCmdOn";
            this.lblDOCmdOn.Size = new System.Drawing.Size(269, 16);
            this.lblDOCmdOn.TabIndex = 376;
            this.lblDOCmdOn.Text = "'Turn on xxx' - This turns the output on.";
            // 
            // lblDOCmdTog
            // 
            this.lblDOCmdTog.AutoSize = true;
            this.lblDOCmdTog.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDOCmdTog.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblDOCmdTog.Location = new System.Drawing.Point(20, 280);
            this.lblDOCmdTog.Name = "lblDOCmdTog";
            this.lblDOCmdTog.Size = new System.Drawing.Size(352, 16);
            this.lblDOCmdTog.TabIndex = 377;
            this.lblDOCmdTog.Text = "'Toggle xxx' - This inverts the current output value.";
            // 
            // lblDOCmdPulse
            // 
            this.lblDOCmdPulse.AutoSize = true;
            this.lblDOCmdPulse.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDOCmdPulse.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblDOCmdPulse.Location = new System.Drawing.Point(20, 306);
            this.lblDOCmdPulse.Name = "lblDOCmdPulse";
            this.lblDOCmdPulse.Size = new System.Drawing.Size(341, 16);
            this.lblDOCmdPulse.TabIndex = 378;
            this.lblDOCmdPulse.Text = "'Pulse xxx' - Turns the output on for 1 second and then off again.";
            // 
            // lblPointName
            // 
            this.lblPointName.Location = new System.Drawing.Point(75, 58);
            this.lblPointName.MaxLen = 32767;
            this.lblPointName.Name = "lblPointName";
            this.lblPointName.NumericsOnly = false;
            this.lblPointName.Size = new System.Drawing.Size(246, 18);
            this.lblPointName.TabIndex = 373;
            this.lblPointName.UseEllipsis = false;
            // 
            // lblSendSMSConf
            // 
            this.lblSendSMSConf.AutoSize = true;
            this.lblSendSMSConf.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSendSMSConf.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSendSMSConf.ForeColor = System.Drawing.Color.White;
            this.lblSendSMSConf.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.OnOff;
            this.lblSendSMSConf.LabelValue = false;
            this.lblSendSMSConf.Location = new System.Drawing.Point(269, 140);
            this.lblSendSMSConf.Name = "lblSendSMSConf";
            this.lblSendSMSConf.Size = new System.Drawing.Size(35, 16);
            this.lblSendSMSConf.TabIndex = 27;
            this.lblSendSMSConf.Tag = "16";
            this.lblSendSMSConf.Text = "Yes";
            this.lblSendSMSConf.Click += new System.EventHandler(this.lblControlProperties_Click);
            // 
            // DisplayDigitalOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
            this.Controls.Add(this.lblDOCmdPulse);
            this.Controls.Add(this.lblDOCmdTog);
            this.Controls.Add(this.lblDOCmdOn);
            this.Controls.Add(this.lblDOCmdOff);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblPointName);
            this.Controls.Add(this.lblAlarmHeading);
            this.Controls.Add(this.lblSendSMSConf);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblPointTitle);
            this.Name = "DisplayDigitalOutput";
            this.Size = new System.Drawing.Size(613, 456);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
