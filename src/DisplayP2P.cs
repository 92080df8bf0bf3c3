/*
 * Shows and edits the device's point-to-point settings: a mode switch, periodic status polling
 * with its period, and a timeout with its period and the output it switches. Replies arrive as
 * PacketHandler events. A read reply puts the values on the panel through ShowSettings, and a load
 * or save started by MainForm ends with a reply that arrives while mCompleteOnReply is set. A user
 * edit sends all six values in one write, but only while the edit handlers are attached;
 * ShowSettings and InitialiseDONames detach them so that values set from code are not written
 * back.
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
    public class DisplayP2P : UserControl
    {
        private const string Category = "P2P";
        /// <summary>
        /// Id kept and sent when no timeout output is chosen; it is also the factory default and
        /// the INI fallback.
        /// </summary>
        private const byte NoOutput = 255;
        // Minutes for each entry of the two period lists, in the lists' order.
        private static readonly ushort[] Periods = { 1, 5, 10, 15, 30, 60, 120, 360, 720, 1440 };

        private MainForm mParentForm;
        private PacketHandler mPacketHandler;
        private DisplayOverview mOverview;
        /// <summary>
        /// True while the six edit handlers are attached, so ShowSettings and InitialiseDONames can
        /// restore the state they found.
        /// </summary>
        private bool mSubscribed;
        /// <summary>
        /// Set by LoadRTUData and SaveRTUData so that the next reply reports completion to MainForm
        /// once; it is cleared when it does.
        /// </summary>
        private bool mCompleteOnReply;
        // The timeout output is kept by point id, so it follows a rename and survives while its
        // name is missing from the list.
        private byte mTimeoutOutput = NoOutput;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblHeading;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private SMSRTUConfig.HelperModules.BooleanLabel lblP2PMode;
        private SMSRTUConfig.HelperModules.BooleanLabel lblPolling;
        private SMSRTUConfig.HelperModules.BooleanLabel lblTimeout;
        private System.Windows.Forms.ComboBox cmbPollingPeriod;
        private System.Windows.Forms.ComboBox cmbTimeoutPeriod;
        private System.Windows.Forms.ComboBox cmbTimeoutOutput;

        public DisplayP2P(MainForm parentForm, PacketHandler packetHandler, DisplayOverview overview)
        {
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;
            mOverview = overview;

            // A read reply shows the device's values; a write reply reports an error or ends a
            // save.
            mPacketHandler.PacketApplicationReadP2P += new PacketApplicationReadP2PDelegate(mPacketHandler_PacketApplicationReadP2P);
            mPacketHandler.PacketApplicationWriteP2P += new PacketApplicationWriteP2PDelegate(mPacketHandler_PacketApplicationWriteP2P);

            // The factory defaults of the device.
            ShowSettings(false, false, 60, false, 120, NoOutput);
            // Attached only after the defaults are shown, so setting them does not fire
            // Setting_Changed and send a write.
            SubscribeToEvents();
        }

        public string PanelName()
        {
            return "P2P Configuration";
        }

        public void LoadRTUData()
        {
            // Offline no reply will come, so the handlers are turned back on here and MainForm is
            // told at once.
            if (!mPacketHandler.IsSerialPortOpen())
            {
                SubscribeToEvents();
                mParentForm.LoadRTUDataComplete();
                return;
            }
            // The reply shows the settings and subscribes the edit handlers again.
            mCompleteOnReply = true;
            mPacketHandler.SendReadP2P();
        }

        public void SaveRTUData()
        {
            // A preceding Read may have left the handlers off, and offline no reply would turn
            // them back on.
            SubscribeToEvents();
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            mCompleteOnReply = true;
            SendSettings();
        }

        /// <summary>
        /// Stops the edit handlers, so settings set while a Read is running are not sent back.
        /// The P2P reply of that Read subscribes them again.
        /// </summary>
        public void UnsubscribeToEvents()
        {
            // Removing a handler that is not attached does nothing, so a second call is harmless.
            lblP2PMode.Click -= new EventHandler(Setting_Changed);
            lblPolling.Click -= new EventHandler(Setting_Changed);
            lblTimeout.Click -= new EventHandler(Setting_Changed);
            cmbPollingPeriod.SelectedIndexChanged -= new EventHandler(Setting_Changed);
            cmbTimeoutPeriod.SelectedIndexChanged -= new EventHandler(Setting_Changed);
            cmbTimeoutOutput.SelectedIndexChanged -= new EventHandler(Setting_Changed);
            mSubscribed = false;
        }

        private void SubscribeToEvents()
        {
            // Without this guard a second call would attach each handler twice, and every edit
            // would send two writes.
            if (mSubscribed) return;
            lblP2PMode.Click += new EventHandler(Setting_Changed);
            lblPolling.Click += new EventHandler(Setting_Changed);
            lblTimeout.Click += new EventHandler(Setting_Changed);
            cmbPollingPeriod.SelectedIndexChanged += new EventHandler(Setting_Changed);
            cmbTimeoutPeriod.SelectedIndexChanged += new EventHandler(Setting_Changed);
            cmbTimeoutOutput.SelectedIndexChanged += new EventHandler(Setting_Changed);
            mSubscribed = true;
        }

        /// <summary>The timeout output is one of this device's named outputs (localNames).</summary>
        public void InitialiseDONames(string[] localNames, string[] remoteNames)
        {
            // Refilling the list changes its selection, so the handlers are off meanwhile; the
            // stored id then reselects the output by its name in the new list.
            bool wasSubscribed = mSubscribed;
            UnsubscribeToEvents();
            cmbTimeoutOutput.Items.Clear();
            cmbTimeoutOutput.Items.AddRange(localNames);
            ShowTimeoutOutput();
            if (wasSubscribed) SubscribeToEvents();
        }

        private void Setting_Changed(object sender, EventArgs e)
        {
            // Only the output list needs converting, from a name to a point id through
            // DisplayOverview; SendSettings reads the other controls directly.
            if (sender == cmbTimeoutOutput)
            {
                mTimeoutOutput = OutputId((string)cmbTimeoutOutput.SelectedItem);
            }
            // Offline the change stays on the panel and reaches the device with the next
            // SaveRTUData.
            if (mPacketHandler.IsSerialPortOpen())
            {
                SendSettings();
            }
        }

        private void SendSettings()
        {
            // List positions become minutes through Periods, so position 5 sends 60 and position 9
            // sends 1440.
            mPacketHandler.SendWriteP2P(lblP2PMode.LabelValue, lblPolling.LabelValue, Periods[cmbPollingPeriod.SelectedIndex],
                lblTimeout.LabelValue, Periods[cmbTimeoutPeriod.SelectedIndex], mTimeoutOutput);
        }

        /// <summary>Shows settings without sending them: the edit handlers are off meanwhile.</summary>
        private void ShowSettings(bool enabled, bool polling, ushort pollingPeriod, bool timeout, ushort timeoutPeriod, byte timeoutOutput)
        {
            bool wasSubscribed = mSubscribed;
            UnsubscribeToEvents();
            lblP2PMode.LabelValue = enabled;
            lblPolling.LabelValue = polling;
            // IndexOf maps minutes to a list position, for example 120 to 6 ('2 Hours'); a value
            // not in Periods gives -1, which leaves no period selected.
            cmbPollingPeriod.SelectedIndex = Array.IndexOf(Periods, pollingPeriod);
            lblTimeout.LabelValue = timeout;
            cmbTimeoutPeriod.SelectedIndex = Array.IndexOf(Periods, timeoutPeriod);
            mTimeoutOutput = timeoutOutput;
            ShowTimeoutOutput();
            if (wasSubscribed) SubscribeToEvents();
        }

        private void ShowTimeoutOutput()
        {
            cmbTimeoutOutput.SelectedItem = OutputName(mTimeoutOutput);
        }

        private byte OutputId(string name)
        {
            return mOverview.GetOutputPointId(name);
        }

        private string OutputName(byte pointId)
        {
            // Ids not below Constants.MaxDigital give null instead of asking the overview for a
            // name.
            return pointId < Constants.MaxDigital ? mOverview.GetOutputPointName(pointId) : null;
        }

        void mPacketHandler_PacketApplicationReadP2P(byte errorFlags, bool enabled, bool polling, ushort pollingPeriod, bool timeout, ushort timeoutPeriod, byte timeoutOutput)
        {
            // On an error the panel keeps its values, but the handlers are still restored and a
            // pending load or save still completes.
            if (errorFlags == 0)
            {
                ShowSettings(enabled, polling, pollingPeriod, timeout, timeoutPeriod, timeoutOutput);
            }
            SubscribeToEvents();
            if (mCompleteOnReply)
            {
                mCompleteOnReply = false;
                mParentForm.LoadRTUDataComplete();
            }
        }

        void mPacketHandler_PacketApplicationWriteP2P(byte errorFlags)
        {
            // Code 2 gets a message naming the Address Book entry, and any other nonzero code is
            // shown as its number. The dialog is modal, so the re-read goes out only after it
            // closes.
            if (errorFlags != 0)
            {
                string message = errorFlags == 2 ? "P2P mode needs an SMSC-P2P entry in the Address Book." : string.Format("P2P update failed with error code:{0}", errorFlags);
                Infobox.InfoBox Dlg = new Infobox.InfoBox("P2P Configuration", message);
                Dlg.ShowDialog();
                // Show what the device kept; that reply also ends a Write sequence.
                mPacketHandler.SendReadP2P();
                return;
            }
            if (mCompleteOnReply)
            {
                mCompleteOnReply = false;
                mParentForm.LoadRTUDataComplete();
            }
        }

        public void SaveToDisk(IniFile saveFile)
        {
            // bool.ToString writes 'True' or 'False', which LoadFromDisk compares against. Periods
            // are stored as minutes and the output as its point id, not as list positions.
            saveFile.IniWriteValue(Category, "Enabled", lblP2PMode.LabelValue.ToString());
            saveFile.IniWriteValue(Category, "Polling", lblPolling.LabelValue.ToString());
            saveFile.IniWriteValue(Category, "PollingPeriod", Periods[cmbPollingPeriod.SelectedIndex].ToString());
            saveFile.IniWriteValue(Category, "Timeout", lblTimeout.LabelValue.ToString());
            saveFile.IniWriteValue(Category, "TimeoutPeriod", Periods[cmbTimeoutPeriod.SelectedIndex].ToString());
            saveFile.IniWriteValue(Category, "TimeoutOutput", mTimeoutOutput.ToString());
        }

        /// <summary>
        /// MainForm calls this before its Write sequence, which sends the settings read from the
        /// file when online.
        /// </summary>
        public void LoadFromDisk(IniFile loadFile)
        {
            // Missing keys fall back to the constructor's defaults, and any text other than 'True'
            // reads as false. Non-numeric period or output text makes Parse throw FormatException.
            ShowSettings(loadFile.IniReadValue(Category, "Enabled", "False") == "True",
                loadFile.IniReadValue(Category, "Polling", "False") == "True",
                ushort.Parse(loadFile.IniReadValue(Category, "PollingPeriod", "60")),
                loadFile.IniReadValue(Category, "Timeout", "False") == "True",
                ushort.Parse(loadFile.IniReadValue(Category, "TimeoutPeriod", "120")),
                byte.Parse(loadFile.IniReadValue(Category, "TimeoutOutput", NoOutput.ToString())));
        }

        public Control GetP2PModeEnabledCtrl()
        {
            return lblP2PMode;
        }

        public Control GetPollingModeEnableCtrl()
        {
            return lblPolling;
        }

        public Control GetPollingPeriodCtrl()
        {
            return cmbPollingPeriod;
        }

        public Control GetTimeoutEnabledCtrl()
        {
            return lblTimeout;
        }

        public Control GetTimeoutPeriodCtrl()
        {
            return cmbTimeoutPeriod;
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
        /// Builds the panel. Both period lists hold ten entries in Periods order, so a list
        /// position is also a Periods index; the output list stays empty until InitialiseDONames
        /// fills it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblHeading = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblP2PMode = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblPolling = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblTimeout = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.cmbPollingPeriod = new System.Windows.Forms.ComboBox();
            this.cmbTimeoutPeriod = new System.Windows.Forms.ComboBox();
            this.cmbTimeoutOutput = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblHeading
            // 
            this.lblHeading.AutoSize = true;
            this.lblHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblHeading.Location = new System.Drawing.Point(20, 28);
            this.lblHeading.Name = "lblHeading";
            this.lblHeading.Size = new System.Drawing.Size(175, 16);
            this.lblHeading.TabIndex = 0;
            this.lblHeading.Text = "Point to Point with SMSC-P2P";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label1.Location = new System.Drawing.Point(20, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "P2P mode enabled?";
            // 
            // lblP2PMode
            // 
            this.lblP2PMode.AutoSize = true;
            this.lblP2PMode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblP2PMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblP2PMode.ForeColor = System.Drawing.Color.White;
            this.lblP2PMode.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblP2PMode.Location = new System.Drawing.Point(300, 58);
            this.lblP2PMode.Name = "lblP2PMode";
            this.lblP2PMode.Size = new System.Drawing.Size(26, 16);
            this.lblP2PMode.TabIndex = 2;
            this.lblP2PMode.Text = "No";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label2.Location = new System.Drawing.Point(20, 88);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(179, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Send status periodically?";
            // 
            // lblPolling
            // 
            this.lblPolling.AutoSize = true;
            this.lblPolling.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPolling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPolling.ForeColor = System.Drawing.Color.White;
            this.lblPolling.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.OnOff;
            this.lblPolling.Location = new System.Drawing.Point(300, 88);
            this.lblPolling.Name = "lblPolling";
            this.lblPolling.Size = new System.Drawing.Size(27, 16);
            this.lblPolling.TabIndex = 4;
            this.lblPolling.Text = "Off";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label3.Location = new System.Drawing.Point(20, 118);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Polling period";
            // 
            // cmbPollingPeriod
            // 
            this.cmbPollingPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPollingPeriod.Items.AddRange(new object[] { "1 Minute", "5 Minutes", "10 Minutes", "15 Minutes", "30 Minutes", "1 Hour", "2 Hours", "6 Hours", "12 Hours", "24 Hours" });
            this.cmbPollingPeriod.Location = new System.Drawing.Point(300, 115);
            this.cmbPollingPeriod.Name = "cmbPollingPeriod";
            this.cmbPollingPeriod.Size = new System.Drawing.Size(150, 21);
            this.cmbPollingPeriod.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label4.Location = new System.Drawing.Point(20, 148);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(239, 16);
            this.label4.TabIndex = 7;
            this.label4.Text = "Time out when nothing arrives?";
            // 
            // lblTimeout
            // 
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeout.ForeColor = System.Drawing.Color.White;
            this.lblTimeout.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.OnOff;
            this.lblTimeout.Location = new System.Drawing.Point(300, 148);
            this.lblTimeout.Name = "lblTimeout";
            this.lblTimeout.Size = new System.Drawing.Size(27, 16);
            this.lblTimeout.TabIndex = 8;
            this.lblTimeout.Text = "Off";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label5.Location = new System.Drawing.Point(20, 178);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(108, 16);
            this.label5.TabIndex = 9;
            this.label5.Text = "Timeout period";
            // 
            // cmbTimeoutPeriod
            // 
            this.cmbTimeoutPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeoutPeriod.Items.AddRange(new object[] { "1 Minute", "5 Minutes", "10 Minutes", "15 Minutes", "30 Minutes", "1 Hour", "2 Hours", "6 Hours", "12 Hours", "24 Hours" });
            this.cmbTimeoutPeriod.Location = new System.Drawing.Point(300, 175);
            this.cmbTimeoutPeriod.Name = "cmbTimeoutPeriod";
            this.cmbTimeoutPeriod.Size = new System.Drawing.Size(150, 21);
            this.cmbTimeoutPeriod.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label6.Location = new System.Drawing.Point(20, 208);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(259, 16);
            this.label6.TabIndex = 11;
            this.label6.Text = "Output switched on during a timeout";
            // 
            // cmbTimeoutOutput
            // 
            this.cmbTimeoutOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeoutOutput.Location = new System.Drawing.Point(300, 205);
            this.cmbTimeoutOutput.Name = "cmbTimeoutOutput";
            this.cmbTimeoutOutput.Size = new System.Drawing.Size(200, 21);
            this.cmbTimeoutOutput.TabIndex = 12;
            // 
            // DisplayP2P
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
            this.Controls.Add(this.cmbTimeoutOutput);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cmbTimeoutPeriod);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblTimeout);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cmbPollingPeriod);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblPolling);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblP2PMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblHeading);
            this.Name = "DisplayP2P";
            this.Size = new System.Drawing.Size(613, 456);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
