/*
 * A WinForms panel that edits one digital input at a time while keeping settings for all
 * Constants.MaxDigital inputs in mSettings. Settings come in from the device through the packet
 * handler's read replies or from an INI file, and go out through SaveRTUData, SaveToDisk and the
 * write that Options_Changed sends on each edit. ShowPoint copies the current input's cached
 * settings into the controls, and Options_Changed rebuilds that cache entry from the controls, so
 * the cache and what is shown stay in step. UpdateLayout switches the rows between plain-input and
 * pulse-counter views and rebuilds the example message. Input names are read from mOverview when
 * saving and pushed out through mParentForm.expandos_Update.
 */
using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig
{
    public class DisplayDigitalInput : UserControl
    {
        /// <summary>
        /// INI section that holds every key SaveToDisk writes and LoadFromDisk reads.
        /// </summary>
        private const string Category = "DigitalInputs";
        private MainForm mParentForm;
        private PacketHandler mPacketHandler;
        private DisplayUsers mAddressBook;
        private DisplayOverview mOverview;
        /// <summary>
        /// Zero-based index of the input on show; ShowPoint, Options_Changed and the name handler
        /// all index with it.
        /// </summary>
        private byte mCurPointId;
        /// <summary>
        /// RTU name, used as the first part of the example message.
        /// </summary>
        private string mRTUName;
        /// <summary>
        /// One settings object per input: read replies and LoadFromDisk replace an entry whole,
        /// while Options_Changed changes the current entry in place.
        /// </summary>
        private DigitalInputSettings[] mSettings = new DigitalInputSettings[Constants.MaxDigital];
        // Set while ShowPoint fills the controls, so their change events do not send anything.
        private bool mShowing;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPointTitle;
        private System.Windows.Forms.Label label8;
        private SMSRTUConfig.HelperModules.EditLabel lblPointName;
        private System.Windows.Forms.Label lblPCText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblIsPC;
        private System.Windows.Forms.Label lblAlarmHeading;
        private System.Windows.Forms.Label lblEnabledText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblAlarmEnabled;
        private System.Windows.Forms.Label lblEventText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblEventAlarm;
        private System.Windows.Forms.Label lblTriggerText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblSendSMSOn;
        private SMSRTUConfig.HelperModules.EditLabel lblPCTrigger;
        private System.Windows.Forms.Label lblResetText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblResetOnAlarm;
        private System.Windows.Forms.Label lblExText;
        private System.Windows.Forms.Label lblExMessage;
        private SMSRTUConfig.EscSequence escSequence;
        private System.Windows.Forms.Label lblRTNText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblSMSOff;
        private System.Windows.Forms.Label lblPerHeading;
        private System.Windows.Forms.Label lblPerSendText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblPerSend;
        private System.Windows.Forms.Label lblPerResetText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblPerReset;
        private System.Windows.Forms.Label lblPerUserText;
        private System.Windows.Forms.ComboBox cmbPerUser;
        private System.Windows.Forms.Label lblPerWhenText;
        private System.Windows.Forms.ComboBox cmbPerWhen;

        public DisplayDigitalInput(MainForm parentForm, PacketHandler packetHandler, DisplayUsers addressBook, DisplayOverview overview)
        {
            // Runs first because escSequence, used by SetColour below, is created here.
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;
            mAddressBook = addressBook;
            mOverview = overview;
            // Every slot gets a default object, so ShowPoint and SaveToDisk work before anything
            // has been loaded.
            for (int i = 0; i < Constants.MaxDigital; i++) mSettings[i] = new DigitalInputSettings();

            mPacketHandler.PacketApplicationReadDigitalInput += new PacketApplicationReadDigitalInputDelegate(mPacketHandler_PacketApplicationReadDigitalInput);
            mPacketHandler.PacketApplicationWriteDigitalInput += new PacketApplicationWriteDigitalInputDelegate(mPacketHandler_PacketApplicationWriteDigitalInput);
            escSequence.SetColour();
        }

        public string PanelName()
        {
            return "Digital Input";
        }

        public void LoadRTUData()
        {
            // With no open port no reply will ever come, so completion is reported at once and the
            // caller does not wait.
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            // Answered through mPacketHandler_PacketApplicationReadDigitalInput; the reply for
            // input 8 completes the load.
            for (byte loop = 0; loop < Constants.MaxDigital; loop++)
            {
                mPacketHandler.SendReadDigitalInput(loop);
            }
        }

        /// <summary>
        /// Sends each input's name and then its settings; the write reply for the last input
        /// reports completion through mPacketHandler_PacketApplicationWriteDigitalInput.
        /// </summary>
        public void SaveRTUData()
        {
            // With the port closed, completion is reported straight away, as LoadRTUData does.
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            for (byte loop = 0; loop < Constants.MaxDigital; loop++)
            {
                bool isDigital = true;
                mPacketHandler.SendWriteDigitalInputName(loop, mOverview.GetDIName(loop, ref isDigital));
                mPacketHandler.SendWriteDigitalInput(loop, mSettings[loop]);
            }
        }

        public void InitialiseIOForm(string name, int pointNo, MainForm.LabelEdit labelEdit, string rtuName)
        {
            // pointNo is zero-based and the title one-based, e.g. pointNo 2 gives "Digital Input
            // 3".
            lblPointTitle.Text = string.Format("Digital Input {0}", pointNo + 1);
            // Set before ShowPoint so the example message that UpdateLayout builds carries the new
            // name.
            lblPointName.Text = name;
            mCurPointId = (byte)pointNo;
            mRTUName = rtuName;
            ShowPoint();

            // Asking for a name edit opens the name label for typing as soon as the point is
            // shown.
            if (labelEdit == MainForm.LabelEdit.Name)
            {
                lblPointName.StartEdit();
            }
        }

        // The tour picks its storyboard from these, so they follow what is shown.
        public bool IsPeriodic()
        {
            // Periodic sending only counts for a pulse counter, matching UpdateLayout, which hides
            // the periodic rows otherwise.
            return lblIsPC.LabelValue && lblPerSend.LabelValue;
        }

        public bool IsPulseCounter()
        {
            return lblIsPC.LabelValue;
        }

        /// <summary>Fills the controls from the shown point's cached settings.</summary>
        private void ShowPoint()
        {
            DigitalInputSettings s = mSettings[mCurPointId];
            // Combo box selection changes raise SelectedIndexChanged, which is wired to
            // Options_Changed; the flag makes that handler return early.
            mShowing = true;
            lblIsPC.LabelValue = s.Has(DigitalInputSettings.PulseCounter);
            lblAlarmEnabled.LabelValue = s.Has(DigitalInputSettings.AlarmEnabled);
            lblEventAlarm.LabelValue = s.Has(DigitalInputSettings.IsAlarm);
            lblSendSMSOn.LabelValue = s.Has(DigitalInputSettings.TriggerOn);
            lblResetOnAlarm.LabelValue = s.Has(DigitalInputSettings.ResetOnAlarm);
            lblSMSOff.LabelValue = s.Has(DigitalInputSettings.ReturnToNormal);
            lblPerSend.LabelValue = s.Has(DigitalInputSettings.PeriodicSend);
            lblPerReset.LabelValue = s.Has(DigitalInputSettings.PeriodicReset);
            lblPCTrigger.Text = s.PCTrigger.ToString();
            escSequence.Populate(s.Escalations, mAddressBook, mOverview);
            // The list is rebuilt each time with a blank first entry, which stands for no periodic
            // user.
            cmbPerUser.Items.Clear();
            cmbPerUser.Items.Add("");
            mAddressBook.FillUserCombo(cmbPerUser);
            // A PeriodicUser of 255 selects the blank entry; any other id is shown by its
            // address-book name.
            cmbPerUser.SelectedItem = (s.PeriodicUser == 255) ? "" : mAddressBook.GetUserName(s.PeriodicUser);
            // PeriodicWhen indexes the four cmbPerWhen items, e.g. 1 selects "Every Day".
            cmbPerWhen.SelectedIndex = s.PeriodicWhen;
            mShowing = false;
            // Called after mShowing is cleared; it only sets texts and visibility.
            UpdateLayout();
        }

        /// <summary>Shows the rows for the kind of input, and the example message.</summary>
        private void UpdateLayout()
        {
            bool pc = lblIsPC.LabelValue;
            bool periodic = IsPeriodic();
            lblTriggerText.Text = pc ? "Start the alarm when the count reaches" : "Send SMS when the input switches on?";
            // lblSendSMSOn and lblPCTrigger sit at the same place, so exactly one of them is
            // visible.
            lblSendSMSOn.Visible = !pc;
            lblPCTrigger.Visible = pc;
            lblResetText.Visible = pc;
            lblResetOnAlarm.Visible = pc;
            lblPerHeading.Visible = pc;
            lblPerSendText.Visible = pc;
            lblPerSend.Visible = pc;
            // The periodic detail rows need both the pulse counter and periodic sending switched
            // on.
            lblPerResetText.Visible = periodic;
            lblPerReset.Visible = periodic;
            lblPerUserText.Visible = periodic;
            cmbPerUser.Visible = periodic;
            lblPerWhenText.Visible = periodic;
            cmbPerWhen.Visible = periodic;

            // For example "Pump Shed: Alarm - Front Door has switched on".
            string trigger = lblSendSMSOn.LabelValue ? "has switched on" : "has switched off";
            if (pc)
            {
                // A pulse counter with a trigger of 50 gives "has counted 50 pulses" in place of
                // the switch text.
                trigger = string.Format("has counted {0} pulses", lblPCTrigger.Text);
            }
            lblExMessage.Text = string.Format("{0}: {1} - {2} {3}", mRTUName, lblEventAlarm.Text, lblPointName.Text, trigger);
        }

        /// <summary>Any setting changed: the cache takes what is shown and the device gets it at once.</summary>
        private void Options_Changed(object sender, EventArgs e)
        {
            if (mShowing) return;
            DigitalInputSettings s = mSettings[mCurPointId];
            // Flags are rebuilt from nothing out of the eight toggles, so any bit these constants
            // don't cover ends up cleared.
            byte flags = 0;
            if (lblAlarmEnabled.LabelValue) flags |= DigitalInputSettings.AlarmEnabled;
            if (lblEventAlarm.LabelValue) flags |= DigitalInputSettings.IsAlarm;
            if (lblSendSMSOn.LabelValue) flags |= DigitalInputSettings.TriggerOn;
            if (lblIsPC.LabelValue) flags |= DigitalInputSettings.PulseCounter;
            if (lblResetOnAlarm.LabelValue) flags |= DigitalInputSettings.ResetOnAlarm;
            if (lblSMSOff.LabelValue) flags |= DigitalInputSettings.ReturnToNormal;
            if (lblPerSend.LabelValue) flags |= DigitalInputSettings.PeriodicSend;
            if (lblPerReset.LabelValue) flags |= DigitalInputSettings.PeriodicReset;
            s.Flags = flags;
            // Edits of this label have already passed lblPCTrigger_EditLabelValidating.
            s.PCTrigger = UInt32.Parse(lblPCTrigger.Text);
            // Index 0 is the blank entry and is stored as 255; other entries are turned back into
            // an id by name.
            s.PeriodicUser = (cmbPerUser.SelectedIndex > 0) ? mAddressBook.GetUserId(cmbPerUser.Text) : (byte)255;
            s.PeriodicWhen = (byte)cmbPerWhen.SelectedIndex;
            s.Escalations = escSequence.GetResult();

            // Keeps the overview's pulse-counter marking in step with this panel.
            mOverview.SetDIPulseCounter(mCurPointId, lblIsPC.LabelValue);
            UpdateLayout();
            // With no open port the change stays only in the cache until SaveRTUData or
            // SaveToDisk.
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.SendWriteDigitalInput(mCurPointId, s);
            }
            // The kind of input decides the tour's storyboard.
            if (sender == lblIsPC || sender == lblPerSend)
            {
                mParentForm.ShowBalloonHelp(false);
            }
        }

        private void escSequence_EscalationChanged()
        {
            // Sends escalation edits through the same path, so the whole settings record is
            // rebuilt and written.
            Options_Changed(escSequence, EventArgs.Empty);
        }

        private void lblPCTrigger_EditLabelValidating(string value, object tag, ref bool cancel)
        {
            uint count;
            // cancel is set for text UInt32.TryParse rejects, e.g. "abc", "-5" or "5000000000".
            cancel = !UInt32.TryParse(value, out count);
        }

        private void lblPCTrigger_EditLabelValidated(string value, object tag)
        {
            Options_Changed(lblPCTrigger, EventArgs.Empty);
        }

        private void lblPointName_EditLabelValidated(string value, object tag)
        {
            // An emptied name falls back to Constants.DefaultLabel.
            if (lblPointName.Text.Length == 0)
            {
                lblPointName.Text = Constants.DefaultLabel;
            }

            mParentForm.ShowBalloonHelp(true);
            UpdateLayout();
            // The key joins the zero-based index, e.g. "lblDI_Name0" for the first input.
            mParentForm.expandos_Update(string.Format("lblDI_Name{0}", mCurPointId), lblPointName.Text, string.Empty);

            if (mPacketHandler.IsSerialPortOpen())
            {
                // The name goes out in its own packet, apart from the settings written by
                // Options_Changed.
                mPacketHandler.SendWriteDigitalInputName(mCurPointId, lblPointName.Text);
            }
        }

        void mPacketHandler_PacketApplicationReadDigitalInput(byte errorFlags, byte pointId, DigitalInputSettings settings)
        {
            try
            {
                // A reply that carries errors leaves the cache as it was, but the finally block
                // still runs.
                if (errorFlags != 0)
                    return;

                // The reply's object replaces the cached entry, and only the input on show is
                // redrawn.
                mSettings[pointId] = settings;
                mOverview.SetDIPulseCounter(pointId, settings.Has(DigitalInputSettings.PulseCounter));
                if (pointId == mCurPointId)
                {
                    ShowPoint();
                }
            }
            finally
            {
                // Completion depends only on the point id, so a failed reply for the last input
                // still ends the load.
                if (Constants.MaxDigital == (pointId + 1))
                {
                    mParentForm.LoadRTUDataComplete();
                }
            }
        }

        void mPacketHandler_PacketApplicationWriteDigitalInput(byte errorFlags, byte pointId)
        {
            // Completion fires on the last input's reply, whatever errorFlags holds.
            if (Constants.MaxDigital == (pointId + 1))
            {
                mParentForm.LoadRTUDataComplete();
            }
        }

        public void SaveToDisk(IniFile saveFile)
        {
            for (int loop = 0; loop < Constants.MaxDigital; loop++)
            {
                bool isDigital = true;
                DigitalInputSettings s = mSettings[loop];
                // Keys carry the zero-based index, e.g. Name_0, Options_0, PCTrigger_0.
                saveFile.IniWriteValue(Category, string.Format("Name_{0}", loop), mOverview.GetDIName(loop, ref isDigital));
                saveFile.IniWriteValue(Category, string.Format("Options_{0}", loop), s.Flags.ToString());
                saveFile.IniWriteValue(Category, string.Format("PCTrigger_{0}", loop), s.PCTrigger.ToString());
                saveFile.IniWriteValue(Category, string.Format("PeriodicUser_{0}", loop), s.PeriodicUser.ToString());
                saveFile.IniWriteValue(Category, string.Format("PeriodicWhen_{0}", loop), s.PeriodicWhen.ToString());
                // Each step as delay,user,action,output; the four steps one after another.
                string steps = string.Empty;
                foreach (Escalation step in s.Escalations)
                {
                    // A comma goes before every step but the first, so four steps of four fields
                    // give 16 numbers, the count LoadFromDisk requires.
                    steps += string.Format("{0}{1},{2},{3},{4}", steps.Length == 0 ? "" : ",", step.timeDelayS, step.userId, step.RTUAction, step.RTUDigitalOutputId);
                }
                saveFile.IniWriteValue(Category, string.Format("Escalation_{0}", loop), steps);
            }
        }

        public void LoadFromDisk(IniFile loadFile)
        {
            for (int loop = 0; loop < Constants.MaxDigital; loop++)
            {
                // Missing keys fall back to the default label, flags 0, trigger 0, user 255 and
                // period 0.
                string name = loadFile.IniReadValue(Category, string.Format("Name_{0}", loop), Constants.DefaultLabel);
                mParentForm.expandos_Update(string.Format("lblDI_Name{0}", loop), name, string.Empty, false);
                // Only the input on show has its name label set directly; ShowPoint does not touch
                // the name.
                if (loop == mCurPointId)
                {
                    lblPointName.Text = name;
                }

                // A fresh object, so any value the file does not supply keeps its default.
                DigitalInputSettings s = new DigitalInputSettings();
                s.Flags = Byte.Parse(loadFile.IniReadValue(Category, string.Format("Options_{0}", loop), "0"));
                s.PCTrigger = UInt32.Parse(loadFile.IniReadValue(Category, string.Format("PCTrigger_{0}", loop), "0"));
                s.PeriodicUser = Byte.Parse(loadFile.IniReadValue(Category, string.Format("PeriodicUser_{0}", loop), "255"));
                s.PeriodicWhen = Byte.Parse(loadFile.IniReadValue(Category, string.Format("PeriodicWhen_{0}", loop), "0"));
                string[] steps = loadFile.IniReadValue(Category, string.Format("Escalation_{0}", loop), string.Empty).Split(',');
                // Escalations are read only when the value splits into exactly 16 fields;
                // "30,2,1,0,…" would give step 0 a delay of 30, user 2, action 1 and output 0.
                for (int i = 0; steps.Length == 16 && i < Constants.MaxEscalations; i++)
                {
                    s.Escalations[i].timeDelayS = UInt16.Parse(steps[i * 4]);
                    s.Escalations[i].userId = Byte.Parse(steps[i * 4 + 1]);
                    s.Escalations[i].RTUAction = Byte.Parse(steps[i * 4 + 2]);
                    s.Escalations[i].RTUDigitalOutputId = Byte.Parse(steps[i * 4 + 3]);
                }
                mSettings[loop] = s;
                mOverview.SetDIPulseCounter((byte)loop, s.Has(DigitalInputSettings.PulseCounter));
            }
            // The controls are redrawn once, after every input has been cached.
            ShowPoint();
        }

        /// <summary>
        /// These BH accessors hand controls to the balloon-help tour so it can point at them.
        /// </summary>
        public Control BHGetName()
        {
            return lblPointName;
        }

        public Control BHGetIsPulseCounter()
        {
            return lblIsPC;
        }

        public Control BHGetAlarmEnabled()
        {
            return lblAlarmEnabled;
        }

        public Control BHGetEventAlarm()
        {
            return lblEventAlarm;
        }

        // A pulse counter's trigger is its count; a plain input's is the switch-on choice.
        public Control BHGetSendSMSOn()
        {
            if (lblIsPC.LabelValue) return lblPCTrigger;
            return lblSendSMSOn;
        }

        public Control BHGetResetOnAlarm()
        {
            return lblResetOnAlarm;
        }

        public Control BHGetExMessage()
        {
            return lblExMessage;
        }

        public Control BHGetSeq()
        {
            return escSequence;
        }

        public Control BHGetSMSOff()
        {
            return lblSMSOff;
        }

        public Control BHGetPerSend()
        {
            return lblPerSend;
        }

        public Control BHGetPerReset()
        {
            return lblPerReset;
        }

        public Control BHGetPerUser()
        {
            return cmbPerUser;
        }

        public Control BHGetPerWhen()
        {
            return cmbPerWhen;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created parts and is released only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires every toggle's Click, both combos'
        /// SelectedIndexChanged, escSequence's change event and the two edit labels to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPointTitle = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblPointName = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblPCText = new System.Windows.Forms.Label();
            this.lblIsPC = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblAlarmHeading = new System.Windows.Forms.Label();
            this.lblEnabledText = new System.Windows.Forms.Label();
            this.lblAlarmEnabled = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblEventText = new System.Windows.Forms.Label();
            this.lblEventAlarm = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblTriggerText = new System.Windows.Forms.Label();
            this.lblSendSMSOn = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblPCTrigger = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblResetText = new System.Windows.Forms.Label();
            this.lblResetOnAlarm = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblExText = new System.Windows.Forms.Label();
            this.lblExMessage = new System.Windows.Forms.Label();
            this.escSequence = new SMSRTUConfig.EscSequence();
            this.lblRTNText = new System.Windows.Forms.Label();
            this.lblSMSOff = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblPerHeading = new System.Windows.Forms.Label();
            this.lblPerSendText = new System.Windows.Forms.Label();
            this.lblPerSend = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblPerResetText = new System.Windows.Forms.Label();
            this.lblPerReset = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblPerUserText = new System.Windows.Forms.Label();
            this.cmbPerUser = new System.Windows.Forms.ComboBox();
            this.lblPerWhenText = new System.Windows.Forms.Label();
            this.cmbPerWhen = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblPointTitle
            // 
            this.lblPointTitle.AutoSize = true;
            this.lblPointTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPointTitle.ForeColor = System.Drawing.Color.Gold;
            this.lblPointTitle.Location = new System.Drawing.Point(20, 28);
            this.lblPointTitle.Name = "lblPointTitle";
            this.lblPointTitle.TabIndex = 0;
            this.lblPointTitle.Text = "Digital Input 1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label8.Location = new System.Drawing.Point(20, 58);
            this.label8.Name = "label8";
            this.label8.TabIndex = 1;
            this.label8.Text = "Name";
            // 
            // lblPCText
            // 
            this.lblPCText.AutoSize = true;
            this.lblPCText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPCText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPCText.Location = new System.Drawing.Point(20, 84);
            this.lblPCText.Name = "lblPCText";
            this.lblPCText.TabIndex = 2;
            this.lblPCText.Text = "Use as pulse counter?";
            // 
            // lblAlarmHeading
            // 
            this.lblAlarmHeading.AutoSize = true;
            this.lblAlarmHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlarmHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblAlarmHeading.Location = new System.Drawing.Point(20, 114);
            this.lblAlarmHeading.Name = "lblAlarmHeading";
            this.lblAlarmHeading.TabIndex = 3;
            this.lblAlarmHeading.Text = "Alarm";
            // 
            // lblEnabledText
            // 
            this.lblEnabledText.AutoSize = true;
            this.lblEnabledText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnabledText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblEnabledText.Location = new System.Drawing.Point(20, 140);
            this.lblEnabledText.Name = "lblEnabledText";
            this.lblEnabledText.TabIndex = 4;
            this.lblEnabledText.Text = "Alarm enabled?";
            // 
            // lblEventText
            // 
            this.lblEventText.AutoSize = true;
            this.lblEventText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEventText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblEventText.Location = new System.Drawing.Point(20, 164);
            this.lblEventText.Name = "lblEventText";
            this.lblEventText.TabIndex = 5;
            this.lblEventText.Text = "Event or alarm?";
            // 
            // lblTriggerText
            // 
            this.lblTriggerText.AutoSize = true;
            this.lblTriggerText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTriggerText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblTriggerText.Location = new System.Drawing.Point(20, 188);
            this.lblTriggerText.Name = "lblTriggerText";
            this.lblTriggerText.TabIndex = 6;
            this.lblTriggerText.Text = "Send SMS when the input switches on?";
            // 
            // lblResetText
            // 
            this.lblResetText.AutoSize = true;
            this.lblResetText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResetText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblResetText.Location = new System.Drawing.Point(20, 212);
            this.lblResetText.Name = "lblResetText";
            this.lblResetText.TabIndex = 7;
            this.lblResetText.Text = "Reset the count when the alarm triggers?";
            // 
            // lblExText
            // 
            this.lblExText.AutoSize = true;
            this.lblExText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblExText.Location = new System.Drawing.Point(20, 240);
            this.lblExText.Name = "lblExText";
            this.lblExText.TabIndex = 8;
            this.lblExText.Text = "Example message";
            // 
            // lblExMessage
            // 
            this.lblExMessage.AutoSize = false;
            this.lblExMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExMessage.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblExMessage.Location = new System.Drawing.Point(20, 262);
            this.lblExMessage.Name = "lblExMessage";
            this.lblExMessage.Size = new System.Drawing.Size(600, 20);
            this.lblExMessage.TabIndex = 9;
            // 
            // lblRTNText
            // 
            this.lblRTNText.AutoSize = true;
            this.lblRTNText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRTNText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblRTNText.Location = new System.Drawing.Point(20, 436);
            this.lblRTNText.Name = "lblRTNText";
            this.lblRTNText.TabIndex = 10;
            this.lblRTNText.Text = "Send SMS on return to normal?";
            // 
            // lblPerHeading
            // 
            this.lblPerHeading.AutoSize = true;
            this.lblPerHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblPerHeading.Location = new System.Drawing.Point(20, 468);
            this.lblPerHeading.Name = "lblPerHeading";
            this.lblPerHeading.TabIndex = 11;
            this.lblPerHeading.Text = "Periodic Reporting";
            // 
            // lblPerSendText
            // 
            this.lblPerSendText.AutoSize = true;
            this.lblPerSendText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerSendText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPerSendText.Location = new System.Drawing.Point(20, 494);
            this.lblPerSendText.Name = "lblPerSendText";
            this.lblPerSendText.TabIndex = 12;
            this.lblPerSendText.Text = "Send the count periodically?";
            // 
            // lblPerResetText
            // 
            this.lblPerResetText.AutoSize = true;
            this.lblPerResetText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerResetText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPerResetText.Location = new System.Drawing.Point(20, 518);
            this.lblPerResetText.Name = "lblPerResetText";
            this.lblPerResetText.TabIndex = 13;
            this.lblPerResetText.Text = "Reset the count after sending?";
            // 
            // lblPerUserText
            // 
            this.lblPerUserText.AutoSize = true;
            this.lblPerUserText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerUserText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPerUserText.Location = new System.Drawing.Point(20, 544);
            this.lblPerUserText.Name = "lblPerUserText";
            this.lblPerUserText.TabIndex = 14;
            this.lblPerUserText.Text = "Send to";
            // 
            // lblPerWhenText
            // 
            this.lblPerWhenText.AutoSize = true;
            this.lblPerWhenText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerWhenText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPerWhenText.Location = new System.Drawing.Point(20, 570);
            this.lblPerWhenText.Name = "lblPerWhenText";
            this.lblPerWhenText.TabIndex = 15;
            this.lblPerWhenText.Text = "Send when";
            // 
            // lblIsPC
            // 
            this.lblIsPC.AutoSize = true;
            this.lblIsPC.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblIsPC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIsPC.ForeColor = System.Drawing.Color.White;
            this.lblIsPC.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblIsPC.LabelValue = false;
            this.lblIsPC.Location = new System.Drawing.Point(340, 84);
            this.lblIsPC.Name = "lblIsPC";
            this.lblIsPC.TabIndex = 16;
            this.lblIsPC.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblAlarmEnabled
            // 
            this.lblAlarmEnabled.AutoSize = true;
            this.lblAlarmEnabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAlarmEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlarmEnabled.ForeColor = System.Drawing.Color.White;
            this.lblAlarmEnabled.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblAlarmEnabled.LabelValue = false;
            this.lblAlarmEnabled.Location = new System.Drawing.Point(340, 140);
            this.lblAlarmEnabled.Name = "lblAlarmEnabled";
            this.lblAlarmEnabled.TabIndex = 17;
            this.lblAlarmEnabled.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblEventAlarm
            // 
            this.lblEventAlarm.AutoSize = true;
            this.lblEventAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEventAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEventAlarm.ForeColor = System.Drawing.Color.White;
            this.lblEventAlarm.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.EventAlarm;
            this.lblEventAlarm.LabelValue = false;
            this.lblEventAlarm.Location = new System.Drawing.Point(340, 164);
            this.lblEventAlarm.Name = "lblEventAlarm";
            this.lblEventAlarm.TabIndex = 18;
            this.lblEventAlarm.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblSendSMSOn
            // 
            this.lblSendSMSOn.AutoSize = true;
            this.lblSendSMSOn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSendSMSOn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSendSMSOn.ForeColor = System.Drawing.Color.White;
            this.lblSendSMSOn.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblSendSMSOn.LabelValue = false;
            this.lblSendSMSOn.Location = new System.Drawing.Point(340, 188);
            this.lblSendSMSOn.Name = "lblSendSMSOn";
            this.lblSendSMSOn.TabIndex = 19;
            this.lblSendSMSOn.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblResetOnAlarm
            // 
            this.lblResetOnAlarm.AutoSize = true;
            this.lblResetOnAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblResetOnAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResetOnAlarm.ForeColor = System.Drawing.Color.White;
            this.lblResetOnAlarm.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblResetOnAlarm.LabelValue = false;
            this.lblResetOnAlarm.Location = new System.Drawing.Point(340, 212);
            this.lblResetOnAlarm.Name = "lblResetOnAlarm";
            this.lblResetOnAlarm.TabIndex = 20;
            this.lblResetOnAlarm.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblSMSOff
            // 
            this.lblSMSOff.AutoSize = true;
            this.lblSMSOff.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSMSOff.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSMSOff.ForeColor = System.Drawing.Color.White;
            this.lblSMSOff.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblSMSOff.LabelValue = false;
            this.lblSMSOff.Location = new System.Drawing.Point(340, 436);
            this.lblSMSOff.Name = "lblSMSOff";
            this.lblSMSOff.TabIndex = 21;
            this.lblSMSOff.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblPerSend
            // 
            this.lblPerSend.AutoSize = true;
            this.lblPerSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPerSend.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerSend.ForeColor = System.Drawing.Color.White;
            this.lblPerSend.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblPerSend.LabelValue = false;
            this.lblPerSend.Location = new System.Drawing.Point(340, 494);
            this.lblPerSend.Name = "lblPerSend";
            this.lblPerSend.TabIndex = 22;
            this.lblPerSend.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblPerReset
            // 
            this.lblPerReset.AutoSize = true;
            this.lblPerReset.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPerReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerReset.ForeColor = System.Drawing.Color.White;
            this.lblPerReset.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblPerReset.LabelValue = false;
            this.lblPerReset.Location = new System.Drawing.Point(340, 518);
            this.lblPerReset.Name = "lblPerReset";
            this.lblPerReset.TabIndex = 23;
            this.lblPerReset.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblPointName
            // 
            this.lblPointName.Location = new System.Drawing.Point(75, 58);
            this.lblPointName.MaxLen = 30;
            this.lblPointName.Name = "lblPointName";
            this.lblPointName.NumericsOnly = false;
            this.lblPointName.Size = new System.Drawing.Size(246, 18);
            this.lblPointName.TabIndex = 24;
            this.lblPointName.UseEllipsis = false;
            this.lblPointName.EditLabelValidated += new SMSRTUConfig.HelperModules.EditLabelValidatedDelegate(this.lblPointName_EditLabelValidated);
            // 
            // lblPCTrigger
            // 
            this.lblPCTrigger.Location = new System.Drawing.Point(340, 188);
            this.lblPCTrigger.MaxLen = 10;
            this.lblPCTrigger.Name = "lblPCTrigger";
            this.lblPCTrigger.NumericsOnly = true;
            this.lblPCTrigger.Size = new System.Drawing.Size(100, 18);
            this.lblPCTrigger.TabIndex = 25;
            this.lblPCTrigger.UseEllipsis = false;
            this.lblPCTrigger.EditLabelValidating += new SMSRTUConfig.HelperModules.EditLabelValidatingDelegate(this.lblPCTrigger_EditLabelValidating);
            this.lblPCTrigger.EditLabelValidated += new SMSRTUConfig.HelperModules.EditLabelValidatedDelegate(this.lblPCTrigger_EditLabelValidated);
            // 
            // escSequence
            // 
            this.escSequence.Location = new System.Drawing.Point(20, 292);
            this.escSequence.Name = "escSequence";
            this.escSequence.Size = new System.Drawing.Size(604, 133);
            this.escSequence.TabIndex = 26;
            this.escSequence.EscalationChanged += new SMSRTUConfig.EscSequence.EscalationChangedDelegate(this.escSequence_EscalationChanged);
            // 
            // cmbPerUser
            // 
            this.cmbPerUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPerUser.Location = new System.Drawing.Point(340, 541);
            this.cmbPerUser.Name = "cmbPerUser";
            this.cmbPerUser.Size = new System.Drawing.Size(180, 21);
            this.cmbPerUser.TabIndex = 27;
            this.cmbPerUser.SelectedIndexChanged += new System.EventHandler(this.Options_Changed);
            // 
            // cmbPerWhen
            // 
            this.cmbPerWhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPerWhen.Items.AddRange(new object[] {
            "Every Hour",
            "Every Day",
            "Every Week",
            "Every Month"});
            this.cmbPerWhen.Location = new System.Drawing.Point(340, 567);
            this.cmbPerWhen.Name = "cmbPerWhen";
            this.cmbPerWhen.Size = new System.Drawing.Size(180, 21);
            this.cmbPerWhen.TabIndex = 28;
            this.cmbPerWhen.SelectedIndexChanged += new System.EventHandler(this.Options_Changed);
            // 
            // DisplayDigitalInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
            this.Controls.Add(this.cmbPerWhen);
            this.Controls.Add(this.lblPerWhenText);
            this.Controls.Add(this.cmbPerUser);
            this.Controls.Add(this.lblPerUserText);
            this.Controls.Add(this.lblPerReset);
            this.Controls.Add(this.lblPerResetText);
            this.Controls.Add(this.lblPerSend);
            this.Controls.Add(this.lblPerSendText);
            this.Controls.Add(this.lblPerHeading);
            this.Controls.Add(this.lblSMSOff);
            this.Controls.Add(this.lblRTNText);
            this.Controls.Add(this.escSequence);
            this.Controls.Add(this.lblExMessage);
            this.Controls.Add(this.lblExText);
            this.Controls.Add(this.lblResetOnAlarm);
            this.Controls.Add(this.lblResetText);
            this.Controls.Add(this.lblPCTrigger);
            this.Controls.Add(this.lblSendSMSOn);
            this.Controls.Add(this.lblTriggerText);
            this.Controls.Add(this.lblEventAlarm);
            this.Controls.Add(this.lblEventText);
            this.Controls.Add(this.lblAlarmEnabled);
            this.Controls.Add(this.lblEnabledText);
            this.Controls.Add(this.lblAlarmHeading);
            this.Controls.Add(this.lblIsPC);
            this.Controls.Add(this.lblPCText);
            this.Controls.Add(this.lblPointName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblPointTitle);
            this.Name = "DisplayDigitalInput";
            this.Size = new System.Drawing.Size(700, 600);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
