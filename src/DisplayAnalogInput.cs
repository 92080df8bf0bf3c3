/*
 * Holds an analogue-input settings panel that keeps a per-point cache of name, units with scaling,
 * and settings, and shows one point at a time. It keeps that cache, the overview and the device in
 * step. LoadRTUData and SaveRTUData send a read, or a name write and a settings write, for each
 * input. Replies come back through the packet handler events, and the reply for the last input
 * tells the main form the transfer is done. Edits run through Options_Changed or the name and
 * units handlers, which update the cache, push scaling to the overview and write to the device at
 * once when the serial port is open. SaveToDisk and LoadFromDisk move the same cache to and from
 * one INI section, and each loaded point goes through SetPoint just as a device reply does.
 */
using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig
{
    public class DisplayAnalogInput : UserControl
    {
        /// <summary>
        /// INI section used by SaveToDisk and LoadFromDisk; each key inside ends in the point
        /// index, such as Name_0.
        /// </summary>
        private const string Category = "AnalogInputs";
        private MainForm mParentForm;
        private PacketHandler mPacketHandler;
        private DisplayUsers mAddressBook;
        private DisplayOverview mOverview;
        /// <summary>
        /// Index of the shown point into the three cache arrays; every edit handler writes to this
        /// point only.
        /// </summary>
        private byte mCurPointId;
        /// <summary>
        /// Only used as the prefix of the example message.
        /// </summary>
        private string mRTUName;
        // Per-point cache: name, scaling (its Units are the point's units, "" until set) and settings.
        private string[] mNames = { Constants.DefaultLabel, Constants.DefaultLabel };
        private AnalogProps[] mProps = { new AnalogProps(), new AnalogProps() };
        private AnalogInputSettings[] mSettings = { new AnalogInputSettings(), new AnalogInputSettings() };
        // Set while ShowPoint fills the controls, so their change events do not send anything.
        private bool mShowing;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblPointTitle;
        private System.Windows.Forms.Label label8;
        private SMSRTUConfig.HelperModules.EditLabel lblPointName;
        private System.Windows.Forms.Label lblUnitsText;
        private SMSRTUConfig.HelperModules.EditLabel lblUnits;
        private System.Windows.Forms.Label lblScalingText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblIsScaling;
        private System.Windows.Forms.Label lblScaleLowText;
        private SMSRTUConfig.HelperModules.EditLabel lblScaleLow;
        private System.Windows.Forms.Label lblScaleHighText;
        private SMSRTUConfig.HelperModules.EditLabel lblScaleHigh;
        private System.Windows.Forms.Label lblAlarmHeading;
        private System.Windows.Forms.Label lblEnabledText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblAlarmEnabled;
        private System.Windows.Forms.Label lblEventText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblEventAlarm;
        private System.Windows.Forms.Label lblConditionText;
        private System.Windows.Forms.ComboBox cmbCondition;
        private SMSRTUConfig.HelperModules.EditLabel lblTrigger;
        private System.Windows.Forms.Label lblTriggerUnits;
        private System.Windows.Forms.Label lblExText;
        private System.Windows.Forms.Label lblExMessage;
        private SMSRTUConfig.EscSequence escSequence;
        private System.Windows.Forms.Label lblRTNText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblSMSRTN;
        private System.Windows.Forms.Label lblPerHeading;
        private System.Windows.Forms.Label lblPerSendText;
        private SMSRTUConfig.HelperModules.BooleanLabel lblPerSend;
        private System.Windows.Forms.Label lblPerUserText;
        private System.Windows.Forms.ComboBox cmbPerUser;
        private System.Windows.Forms.Label lblPerWhenText;
        private System.Windows.Forms.ComboBox cmbPerWhen;

        public DisplayAnalogInput(MainForm parentForm, PacketHandler packetHandler, DisplayUsers addressBook, DisplayOverview overview)
        {
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;
            mAddressBook = addressBook;
            mOverview = overview;
            // Set after InitializeComponent, as MaxLen also sizes the edit box.
            lblPointName.MaxLen = Constants.MaxNameLen;
            lblUnits.MaxLen = Constants.MaxUnitsLen;

            // Read and write replies from the packet handler arrive at these two handlers, which
            // also report load and save completion.
            mPacketHandler.PacketApplicationReadAnalogInput += new PacketApplicationReadAnalogInputDelegate(mPacketHandler_PacketApplicationReadAnalogInput);
            mPacketHandler.PacketApplicationWriteAnalogInput += new PacketApplicationWriteAnalogInputDelegate(mPacketHandler_PacketApplicationWriteAnalogInput);
            escSequence.SetColour();
        }

        public string PanelName()
        {
            return "Analogue Input";
        }

        public void LoadRTUData()
        {
            // With the port closed nothing is sent and no reply will come, so completion is
            // reported here at once instead.
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            // Answered through mPacketHandler_PacketApplicationReadAnalogInput; the reply for the
            // last input completes the load.
            for (byte loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                mPacketHandler.SendReadAnalogInput(loop);
            }
        }

        public void SaveRTUData()
        {
            // Same early completion as LoadRTUData; with the port open, the write reply handler
            // makes the same LoadRTUDataComplete call.
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            for (byte loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                // Units come from mProps rather than lblUnits, so the placeholder shown for empty
                // units is never written to the device.
                mPacketHandler.SendWriteAnalogInputName(loop, mNames[loop], mProps[loop].Units);
                mPacketHandler.SendWriteAnalogInput(loop, mSettings[loop]);
            }
        }

        public void InitialiseIOForm(string name, int pointNo, MainForm.LabelEdit labelEdit, string rtuName)
        {
            // pointNo counts from zero, so point 0 is titled Analogue Input 1.
            lblPointTitle.Text = string.Format("Analogue Input {0}", pointNo + 1);
            // The name shown is the panel's own copy, which every rename, read and file load keeps.
            mCurPointId = (byte)pointNo;
            mRTUName = rtuName;
            ShowPoint();

            // The editor opens after ShowPoint, so it starts from the point's current text.
            if (labelEdit == MainForm.LabelEdit.Name)
            {
                lblPointName.StartEdit();
            }
            else if (labelEdit == MainForm.LabelEdit.Units)
            {
                lblUnits.StartEdit();
            }
        }

        // The tour picks its storyboard from this, so it follows what is shown.
        public bool IsPeriodic()
        {
            return lblPerSend.LabelValue;
        }

        /// <summary>Fills the controls from the shown point's cached settings.</summary>
        private void ShowPoint()
        {
            AnalogInputSettings s = mSettings[mCurPointId];
            AnalogProps props = mProps[mCurPointId];
            // Setting SelectedIndex from code raises SelectedIndexChanged, which is wired to
            // Options_Changed; the flag makes that handler return so filling never sends the point
            // back.
            mShowing = true;
            lblPointName.Text = mNames[mCurPointId];
            // Empty units show the default placeholder; lblUnits_EditLabelValidated turns that
            // placeholder back into an empty string.
            lblUnits.Text = props.Units.Length == 0 ? Constants.DefaultUnits : props.Units;
            lblIsScaling.LabelValue = s.Has(AnalogInputSettings.Scaled);
            lblScaleLow.Text = s.ScaleLow.ToString();
            lblScaleHigh.Text = s.ScaleHigh.ToString();
            lblAlarmEnabled.LabelValue = s.Has(AnalogInputSettings.AlarmEnabled);
            lblEventAlarm.LabelValue = s.Has(AnalogInputSettings.IsAlarm);
            // The list is "goes above", "goes below", then the same two as percentages of the range.
            cmbCondition.SelectedIndex = (s.Has(AnalogInputSettings.Above) ? 0 : 1) + (s.Has(AnalogInputSettings.Percent) ? 2 : 0);
            // The trigger is held as a raw count and shown converted through the point's scaling,
            // or as a percentage of the range.
            lblTrigger.Text = AnalogScaling.RawToScale(s.TriggerRaw, s.Has(AnalogInputSettings.Percent), props).ToString();
            lblSMSRTN.LabelValue = s.Has(AnalogInputSettings.ReturnToNormal);
            lblPerSend.LabelValue = s.Has(AnalogInputSettings.PeriodicSend);
            escSequence.Populate(s.Escalations, mAddressBook, mOverview);
            // The user list is refilled on every show; the blank first entry stands for no user,
            // which the settings hold as 255.
            cmbPerUser.Items.Clear();
            cmbPerUser.Items.Add("");
            mAddressBook.FillUserCombo(cmbPerUser);
            cmbPerUser.SelectedItem = (s.PeriodicUser == 255) ? "" : mAddressBook.GetUserName(s.PeriodicUser);
            // PeriodicWhen indexes the four cmbPerWhen entries directly.
            cmbPerWhen.SelectedIndex = s.PeriodicWhen;
            // Cleared before UpdateLayout, which only reads the controls.
            mShowing = false;
            UpdateLayout();
        }

        /// <summary>Enables the rows that apply, and shows the units and the example message.</summary>
        private void UpdateLayout()
        {
            bool periodic = IsPeriodic();
            // The scale ends are editable only while scaling is on; the periodic user and time
            // rows are hidden while periodic sending is off.
            lblScaleLow.Enabled = lblIsScaling.LabelValue;
            lblScaleHigh.Enabled = lblIsScaling.LabelValue;
            lblPerUserText.Visible = periodic;
            cmbPerUser.Visible = periodic;
            lblPerWhenText.Visible = periodic;
            cmbPerWhen.Visible = periodic;

            bool percent = cmbCondition.SelectedIndex >= 2;
            // A percent condition swaps the units for %, both beside the trigger and in the
            // example message.
            string units = percent ? "%" : mProps[mCurPointId].Units;
            lblTriggerUnits.Text = units;
            // Keeps the units label 4 pixels to the right of the trigger box, whatever its width.
            lblTriggerUnits.Left = lblTrigger.Right + 4;
            // For example "Pump Shed: Alarm - Tank has gone above 4 m", or "... above 50%".
            lblExMessage.Text = string.Format("{0}: {1} - {2} has gone {3} {4}{5}", mRTUName, lblEventAlarm.Text, lblPointName.Text,
                cmbCondition.SelectedIndex % 2 == 0 ? "above" : "below", lblTrigger.Text, percent ? units : " " + units).TrimEnd();
        }

        /// <summary>Hands the point's scaling and units on to the overview, which Live Status and control programs read.</summary>
        private void UpdateProps(int point)
        {
            AnalogInputSettings s = mSettings[point];
            // Only the scaling fields are copied here; Units is set by the units handler and
            // SetPoint.
            mProps[point].IsScaling = s.Has(AnalogInputSettings.Scaled);
            mProps[point].ScaleLow = s.ScaleLow;
            mProps[point].ScaleHigh = s.ScaleHigh;
            mOverview.SetAIScalingInfo((byte)point, mProps[point]);
        }

        /// <summary>
        /// Any setting changed: the cache takes what is shown and the device gets it at once. The
        /// trigger stays what the user sees in scaled units, so a new scaling moves its raw count.
        /// </summary>
        private void Options_Changed(object sender, EventArgs e)
        {
            // Without this guard, showing a point would send its settings straight back to the
            // device.
            if (mShowing) return;
            AnalogInputSettings s = mSettings[mCurPointId];
            // Flags are rebuilt from zero out of the seven controls, so any bit those controls do
            // not cover is cleared on every change.
            byte flags = 0;
            if (lblIsScaling.LabelValue) flags |= AnalogInputSettings.Scaled;
            if (lblAlarmEnabled.LabelValue) flags |= AnalogInputSettings.AlarmEnabled;
            if (lblEventAlarm.LabelValue) flags |= AnalogInputSettings.IsAlarm;
            // Even indexes (0 and 2) are the above conditions, and indexes 2 and 3 are the
            // percentage ones.
            if (cmbCondition.SelectedIndex % 2 == 0) flags |= AnalogInputSettings.Above;
            if (cmbCondition.SelectedIndex >= 2) flags |= AnalogInputSettings.Percent;
            if (lblSMSRTN.LabelValue) flags |= AnalogInputSettings.ReturnToNormal;
            if (lblPerSend.LabelValue) flags |= AnalogInputSettings.PeriodicSend;
            s.Flags = flags;
            // The scale labels only accept text that Int32.TryParse takes, so these parses match
            // what validation let through.
            s.ScaleLow = Int32.Parse(lblScaleLow.Text);
            s.ScaleHigh = Int32.Parse(lblScaleHigh.Text);
            // UpdateProps must run before the trigger conversion, so that ScaleToRaw uses the
            // scaling just read.
            UpdateProps(mCurPointId);
            s.TriggerRaw = AnalogScaling.ScaleToRaw(Double.Parse(lblTrigger.Text), s.Has(AnalogInputSettings.Percent), mProps[mCurPointId]);
            // Converting back shows the value the stored raw count gives, which can differ from
            // what was typed once it is held as a whole count.
            lblTrigger.Text = AnalogScaling.RawToScale(s.TriggerRaw, s.Has(AnalogInputSettings.Percent), mProps[mCurPointId]).ToString();
            // Index 0 is the blank entry and is stored as 255 for no user; other entries are
            // looked up by their shown name.
            s.PeriodicUser = (cmbPerUser.SelectedIndex > 0) ? mAddressBook.GetUserId(cmbPerUser.Text) : (byte)255;
            s.PeriodicWhen = (byte)cmbPerWhen.SelectedIndex;
            // The escalation editor's steps replace the cached ones on every change, not just
            // escalation edits.
            s.Escalations = escSequence.GetResult();

            UpdateLayout();
            // With the port closed, the change stays in the cache until SaveRTUData or SaveToDisk.
            if (mPacketHandler.IsSerialPortOpen())
            {
                mPacketHandler.SendWriteAnalogInput(mCurPointId, s);
            }
            // Periodic reporting decides the tour's storyboard.
            if (sender == lblPerSend)
            {
                mParentForm.ShowBalloonHelp(false);
            }
        }

        private void escSequence_EscalationChanged()
        {
            // Escalation edits take the same path as any other setting, so the whole point is
            // rebuilt and sent.
            Options_Changed(escSequence, EventArgs.Empty);
        }

        private void Number_EditLabelValidating(string value, object tag, ref bool cancel)
        {
            double number;
            // Cancels the edit when the text is not a number, so the Double.Parse in
            // Options_Changed is not reached with it.
            cancel = !Double.TryParse(value, out number);
        }

        private void Scale_EditLabelValidating(string value, object tag, ref bool cancel)
        {
            int number;
            // Scale ends must be whole numbers because Options_Changed reads them with
            // Int32.Parse; 12.5 is refused here.
            cancel = !Int32.TryParse(value, out number);
        }

        private void Number_EditLabelValidated(string value, object tag)
        {
            // Passes the panel as sender, so the periodic-send check at the end of Options_Changed
            // does not fire.
            Options_Changed(this, EventArgs.Empty);
        }

        private void lblPointName_EditLabelValidated(string value, object tag)
        {
            // An emptied name falls back to the default label before it is cached and sent.
            if (lblPointName.Text.Length == 0)
            {
                lblPointName.Text = Constants.DefaultLabel;
            }
            mNames[mCurPointId] = lblPointName.Text;
            NameChanged();
        }

        private void lblUnits_EditLabelValidated(string value, object tag)
        {
            // Stored before the placeholder is put back, so the placeholder never reaches the
            // cache: clearing the box stores an empty string and shows DefaultUnits.
            mProps[mCurPointId].Units = lblUnits.Text == Constants.DefaultUnits ? string.Empty : lblUnits.Text;
            if (lblUnits.Text.Length == 0)
            {
                lblUnits.Text = Constants.DefaultUnits;
            }
            // Units live in the same props as the scaling, so the overview gets them through
            // SetAIScalingInfo.
            mOverview.SetAIScalingInfo(mCurPointId, mProps[mCurPointId]);
            NameChanged();
        }

        /// <summary>The name or units changed: the side bar, the overview and the device follow.</summary>
        private void NameChanged()
        {
            mParentForm.ShowBalloonHelp(true);
            UpdateLayout();
            // The side bar entry is keyed by lblAI_Name plus the point index, such as lblAI_Name0.
            mParentForm.expandos_Update(string.Format("lblAI_Name{0}", mCurPointId), mNames[mCurPointId], mProps[mCurPointId].Units);

            if (mPacketHandler.IsSerialPortOpen())
            {
                // Name and units go in their own packet, separate from the settings sent by
                // SendWriteAnalogInput.
                mPacketHandler.SendWriteAnalogInputName(mCurPointId, mNames[mCurPointId], mProps[mCurPointId].Units);
            }
        }

        /// <summary>A point's name, units and settings arrived from the device or a file.</summary>
        private void SetPoint(int point, string name, string units, AnalogInputSettings settings)
        {
            mNames[point] = name;
            mProps[point].Units = units;
            mSettings[point] = settings;
            // Derives the overview's scaling from the new settings; units were set just above, so
            // both reach the overview together.
            UpdateProps(point);
            mParentForm.expandos_Update(string.Format("lblAI_Name{0}", point), name, units, false);
            // For other points only the cache and side bar change; their controls are filled when
            // the point is next shown.
            if (point == mCurPointId)
            {
                ShowPoint();
            }
        }

        void mPacketHandler_PacketApplicationReadAnalogInput(byte errorFlags, byte pointId, string name, string units, AnalogInputSettings settings)
        {
            try
            {
                // A reply with error flags leaves that point's cache as it was.
                if (errorFlags != 0)
                    return;

                SetPoint(pointId, name, units, settings);
            }
            finally
            {
                // This sits in finally so the last input's reply signals completion even when it
                // carries an error or SetPoint throws.
                if (Constants.MaxAnalog == (pointId + 1))
                {
                    mParentForm.LoadRTUDataComplete();
                }
            }
        }

        void mPacketHandler_PacketApplicationWriteAnalogInput(byte errorFlags, byte pointId)
        {
            // The reply's error flags are not read; only the last point's reply matters, and it
            // reports completion.
            if (Constants.MaxAnalog == (pointId + 1))
            {
                mParentForm.LoadRTUDataComplete();
            }
        }

        public void SaveToDisk(IniFile saveFile)
        {
            for (int loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                AnalogInputSettings s = mSettings[loop];
                saveFile.IniWriteValue(Category, string.Format("Name_{0}", loop), mNames[loop]);
                saveFile.IniWriteValue(Category, string.Format("Units_{0}", loop), mProps[loop].Units);
                saveFile.IniWriteValue(Category, string.Format("Options_{0}", loop), s.Flags.ToString());
                saveFile.IniWriteValue(Category, string.Format("ScaleLow_{0}", loop), s.ScaleLow.ToString());
                saveFile.IniWriteValue(Category, string.Format("ScaleHigh_{0}", loop), s.ScaleHigh.ToString());
                saveFile.IniWriteValue(Category, string.Format("Trigger_{0}", loop), s.TriggerRaw.ToString());
                saveFile.IniWriteValue(Category, string.Format("PeriodicUser_{0}", loop), s.PeriodicUser.ToString());
                saveFile.IniWriteValue(Category, string.Format("PeriodicWhen_{0}", loop), s.PeriodicWhen.ToString());
                // Each step as delay,user,action,output; the four steps one after another.
                string steps = string.Empty;
                foreach (Escalation step in s.Escalations)
                {
                    // For example, a step with delay 30, user 2, action 1 and output 0 gives
                    // 30,2,1,0, and the next step follows after another comma.
                    steps += string.Format("{0}{1},{2},{3},{4}", steps.Length == 0 ? "" : ",", step.timeDelayS, step.userId, step.RTUAction, step.RTUDigitalOutputId);
                }
                saveFile.IniWriteValue(Category, string.Format("Escalation_{0}", loop), steps);
            }
        }

        public void LoadFromDisk(IniFile loadFile)
        {
            // Points are read in index order and each passes through SetPoint; a value that does
            // not parse throws and ends the loop, leaving the points before it loaded.
            for (int loop = 0; loop < Constants.MaxAnalog; loop++)
            {
                AnalogInputSettings s = new AnalogInputSettings();
                // Missing keys take defaults: no flags, a scale of 0 to RawMax, trigger count 0,
                // no periodic user (255) and the first PeriodicWhen entry.
                s.Flags = Byte.Parse(loadFile.IniReadValue(Category, string.Format("Options_{0}", loop), "0"));
                s.ScaleLow = Int32.Parse(loadFile.IniReadValue(Category, string.Format("ScaleLow_{0}", loop), "0"));
                s.ScaleHigh = Int32.Parse(loadFile.IniReadValue(Category, string.Format("ScaleHigh_{0}", loop), AnalogScaling.RawMax.ToString()));
                s.TriggerRaw = UInt16.Parse(loadFile.IniReadValue(Category, string.Format("Trigger_{0}", loop), "0"));
                s.PeriodicUser = Byte.Parse(loadFile.IniReadValue(Category, string.Format("PeriodicUser_{0}", loop), "255"));
                s.PeriodicWhen = Byte.Parse(loadFile.IniReadValue(Category, string.Format("PeriodicWhen_{0}", loop), "0"));
                string[] steps = loadFile.IniReadValue(Category, string.Format("Escalation_{0}", loop), string.Empty).Split(',');
                // Only exactly 16 fields, four per step, are read. Any other count, including a
                // missing key's empty string, which splits into one field, keeps the steps of a
                // new AnalogInputSettings.
                for (int i = 0; steps.Length == 16 && i < Constants.MaxEscalations; i++)
                {
                    s.Escalations[i].timeDelayS = UInt16.Parse(steps[i * 4]);
                    s.Escalations[i].userId = Byte.Parse(steps[i * 4 + 1]);
                    s.Escalations[i].RTUAction = Byte.Parse(steps[i * 4 + 2]);
                    s.Escalations[i].RTUDigitalOutputId = Byte.Parse(steps[i * 4 + 3]);
                }
                // A missing name falls back to the default label, and missing units to an empty
                // string.
                SetPoint(loop, loadFile.IniReadValue(Category, string.Format("Name_{0}", loop), Constants.DefaultLabel),
                    loadFile.IniReadValue(Category, string.Format("Units_{0}", loop), string.Empty), s);
            }
        }

        /// <summary>
        /// The getters below each hand out one of the panel's controls and change nothing.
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

        public Control BHGetAlarmEnabled()
        {
            return lblAlarmEnabled;
        }

        public Control BHGetEventAlarm()
        {
            return lblEventAlarm;
        }

        public Control BHGetCondition()
        {
            return cmbCondition;
        }

        public Control BHGetTrigger()
        {
            return lblTrigger;
        }

        public Control BHGetExMessage()
        {
            return lblExMessage;
        }

        public Control BHGetSeq()
        {
            return escSequence;
        }

        public Control BHGetSMSRTN()
        {
            return lblSMSRTN;
        }

        public Control BHGetPerSend()
        {
            return lblPerSend;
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the yes/no label clicks, combo box changes, edit validations and escalation
        /// changes to the handlers above; the combo boxes also fire when ShowPoint sets them from
        /// code.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPointTitle = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblPointName = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblUnitsText = new System.Windows.Forms.Label();
            this.lblUnits = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblScalingText = new System.Windows.Forms.Label();
            this.lblIsScaling = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblScaleLowText = new System.Windows.Forms.Label();
            this.lblScaleLow = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblScaleHighText = new System.Windows.Forms.Label();
            this.lblScaleHigh = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblAlarmHeading = new System.Windows.Forms.Label();
            this.lblEnabledText = new System.Windows.Forms.Label();
            this.lblAlarmEnabled = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblEventText = new System.Windows.Forms.Label();
            this.lblEventAlarm = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblConditionText = new System.Windows.Forms.Label();
            this.cmbCondition = new System.Windows.Forms.ComboBox();
            this.lblTrigger = new SMSRTUConfig.HelperModules.EditLabel();
            this.lblTriggerUnits = new System.Windows.Forms.Label();
            this.lblExText = new System.Windows.Forms.Label();
            this.lblExMessage = new System.Windows.Forms.Label();
            this.escSequence = new SMSRTUConfig.EscSequence();
            this.lblRTNText = new System.Windows.Forms.Label();
            this.lblSMSRTN = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblPerHeading = new System.Windows.Forms.Label();
            this.lblPerSendText = new System.Windows.Forms.Label();
            this.lblPerSend = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblPerUserText = new System.Windows.Forms.Label();
            this.cmbPerUser = new System.Windows.Forms.ComboBox();
            this.lblPerWhenText = new System.Windows.Forms.Label();
            this.cmbPerWhen = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblPointTitle
            // 
            this.lblPointTitle.AutoSize = true;
            this.lblPointTitle.ForeColor = System.Drawing.Color.Gold;
            this.lblPointTitle.Location = new System.Drawing.Point(20, 28);
            this.lblPointTitle.Name = "lblPointTitle";
            this.lblPointTitle.TabIndex = 0;
            this.lblPointTitle.Text = "Analogue Input 1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label8.Location = new System.Drawing.Point(20, 58);
            this.label8.Name = "label8";
            this.label8.TabIndex = 1;
            this.label8.Text = "Name";
            // 
            // lblUnitsText
            // 
            this.lblUnitsText.AutoSize = true;
            this.lblUnitsText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblUnitsText.Location = new System.Drawing.Point(20, 84);
            this.lblUnitsText.Name = "lblUnitsText";
            this.lblUnitsText.TabIndex = 2;
            this.lblUnitsText.Text = "Units";
            // 
            // lblScalingText
            // 
            this.lblScalingText.AutoSize = true;
            this.lblScalingText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblScalingText.Location = new System.Drawing.Point(20, 110);
            this.lblScalingText.Name = "lblScalingText";
            this.lblScalingText.TabIndex = 3;
            this.lblScalingText.Text = "Scale the raw range 0 to 1023?";
            // 
            // lblScaleLowText
            // 
            this.lblScaleLowText.AutoSize = true;
            this.lblScaleLowText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblScaleLowText.Location = new System.Drawing.Point(20, 134);
            this.lblScaleLowText.Name = "lblScaleLowText";
            this.lblScaleLowText.TabIndex = 4;
            this.lblScaleLowText.Text = "Scaled value at the bottom (0)";
            // 
            // lblScaleHighText
            // 
            this.lblScaleHighText.AutoSize = true;
            this.lblScaleHighText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblScaleHighText.Location = new System.Drawing.Point(20, 158);
            this.lblScaleHighText.Name = "lblScaleHighText";
            this.lblScaleHighText.TabIndex = 5;
            this.lblScaleHighText.Text = "Scaled value at the top (1023)";
            // 
            // lblAlarmHeading
            // 
            this.lblAlarmHeading.AutoSize = true;
            this.lblAlarmHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblAlarmHeading.Location = new System.Drawing.Point(20, 188);
            this.lblAlarmHeading.Name = "lblAlarmHeading";
            this.lblAlarmHeading.TabIndex = 6;
            this.lblAlarmHeading.Text = "Alarm";
            // 
            // lblEnabledText
            // 
            this.lblEnabledText.AutoSize = true;
            this.lblEnabledText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblEnabledText.Location = new System.Drawing.Point(20, 212);
            this.lblEnabledText.Name = "lblEnabledText";
            this.lblEnabledText.TabIndex = 7;
            this.lblEnabledText.Text = "Alarm enabled?";
            // 
            // lblEventText
            // 
            this.lblEventText.AutoSize = true;
            this.lblEventText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblEventText.Location = new System.Drawing.Point(20, 236);
            this.lblEventText.Name = "lblEventText";
            this.lblEventText.TabIndex = 8;
            this.lblEventText.Text = "Event or alarm?";
            // 
            // lblConditionText
            // 
            this.lblConditionText.AutoSize = true;
            this.lblConditionText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblConditionText.Location = new System.Drawing.Point(20, 260);
            this.lblConditionText.Name = "lblConditionText";
            this.lblConditionText.TabIndex = 9;
            this.lblConditionText.Text = "Send SMS when the value";
            // 
            // lblTriggerUnits
            // 
            this.lblTriggerUnits.AutoSize = true;
            this.lblTriggerUnits.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblTriggerUnits.Location = new System.Drawing.Point(500, 260);
            this.lblTriggerUnits.Name = "lblTriggerUnits";
            this.lblTriggerUnits.TabIndex = 10;
            // 
            // lblExText
            // 
            this.lblExText.AutoSize = true;
            this.lblExText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblExText.Location = new System.Drawing.Point(20, 286);
            this.lblExText.Name = "lblExText";
            this.lblExText.TabIndex = 11;
            this.lblExText.Text = "Example message";
            // 
            // lblExMessage
            // 
            this.lblExMessage.AutoSize = false;
            this.lblExMessage.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
            this.lblExMessage.Location = new System.Drawing.Point(20, 308);
            this.lblExMessage.Name = "lblExMessage";
            this.lblExMessage.Size = new System.Drawing.Size(600, 20);
            this.lblExMessage.TabIndex = 12;
            // 
            // lblRTNText
            // 
            this.lblRTNText.AutoSize = true;
            this.lblRTNText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblRTNText.Location = new System.Drawing.Point(20, 476);
            this.lblRTNText.Name = "lblRTNText";
            this.lblRTNText.TabIndex = 13;
            this.lblRTNText.Text = "Send SMS on return to normal?";
            // 
            // lblPerHeading
            // 
            this.lblPerHeading.AutoSize = true;
            this.lblPerHeading.ForeColor = System.Drawing.Color.Gold;
            this.lblPerHeading.Location = new System.Drawing.Point(20, 506);
            this.lblPerHeading.Name = "lblPerHeading";
            this.lblPerHeading.TabIndex = 14;
            this.lblPerHeading.Text = "Periodic Reporting";
            // 
            // lblPerSendText
            // 
            this.lblPerSendText.AutoSize = true;
            this.lblPerSendText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPerSendText.Location = new System.Drawing.Point(20, 530);
            this.lblPerSendText.Name = "lblPerSendText";
            this.lblPerSendText.TabIndex = 15;
            this.lblPerSendText.Text = "Send the value periodically?";
            // 
            // lblPerUserText
            // 
            this.lblPerUserText.AutoSize = true;
            this.lblPerUserText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPerUserText.Location = new System.Drawing.Point(20, 556);
            this.lblPerUserText.Name = "lblPerUserText";
            this.lblPerUserText.TabIndex = 16;
            this.lblPerUserText.Text = "Send to";
            // 
            // lblPerWhenText
            // 
            this.lblPerWhenText.AutoSize = true;
            this.lblPerWhenText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.lblPerWhenText.Location = new System.Drawing.Point(20, 582);
            this.lblPerWhenText.Name = "lblPerWhenText";
            this.lblPerWhenText.TabIndex = 17;
            this.lblPerWhenText.Text = "Send when";
            // 
            // lblIsScaling
            // 
            this.lblIsScaling.AutoSize = true;
            this.lblIsScaling.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblIsScaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIsScaling.ForeColor = System.Drawing.Color.White;
            this.lblIsScaling.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblIsScaling.LabelValue = false;
            this.lblIsScaling.Location = new System.Drawing.Point(340, 110);
            this.lblIsScaling.Name = "lblIsScaling";
            this.lblIsScaling.TabIndex = 18;
            this.lblIsScaling.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblAlarmEnabled
            // 
            this.lblAlarmEnabled.AutoSize = true;
            this.lblAlarmEnabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAlarmEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlarmEnabled.ForeColor = System.Drawing.Color.White;
            this.lblAlarmEnabled.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblAlarmEnabled.LabelValue = false;
            this.lblAlarmEnabled.Location = new System.Drawing.Point(340, 212);
            this.lblAlarmEnabled.Name = "lblAlarmEnabled";
            this.lblAlarmEnabled.TabIndex = 19;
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
            this.lblEventAlarm.Location = new System.Drawing.Point(340, 236);
            this.lblEventAlarm.Name = "lblEventAlarm";
            this.lblEventAlarm.TabIndex = 20;
            this.lblEventAlarm.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblSMSRTN
            // 
            this.lblSMSRTN.AutoSize = true;
            this.lblSMSRTN.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSMSRTN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSMSRTN.ForeColor = System.Drawing.Color.White;
            this.lblSMSRTN.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblSMSRTN.LabelValue = false;
            this.lblSMSRTN.Location = new System.Drawing.Point(340, 476);
            this.lblSMSRTN.Name = "lblSMSRTN";
            this.lblSMSRTN.TabIndex = 21;
            this.lblSMSRTN.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblPerSend
            // 
            this.lblPerSend.AutoSize = true;
            this.lblPerSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPerSend.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPerSend.ForeColor = System.Drawing.Color.White;
            this.lblPerSend.LabelType = SMSRTUConfig.HelperModules.BooleanLabel.eLabelType.YesNo;
            this.lblPerSend.LabelValue = false;
            this.lblPerSend.Location = new System.Drawing.Point(340, 530);
            this.lblPerSend.Name = "lblPerSend";
            this.lblPerSend.TabIndex = 22;
            this.lblPerSend.Click += new System.EventHandler(this.Options_Changed);
            // 
            // lblPointName
            // 
            this.lblPointName.Location = new System.Drawing.Point(75, 58);
            this.lblPointName.Name = "lblPointName";
            this.lblPointName.NumericsOnly = false;
            this.lblPointName.Size = new System.Drawing.Size(246, 18);
            this.lblPointName.TabIndex = 23;
            this.lblPointName.UseEllipsis = false;
            this.lblPointName.EditLabelValidated += new SMSRTUConfig.HelperModules.EditLabelValidatedDelegate(this.lblPointName_EditLabelValidated);
            // 
            // lblUnits
            // 
            this.lblUnits.Location = new System.Drawing.Point(75, 84);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.NumericsOnly = false;
            this.lblUnits.Size = new System.Drawing.Size(100, 18);
            this.lblUnits.TabIndex = 24;
            this.lblUnits.UseEllipsis = false;
            this.lblUnits.EditLabelValidated += new SMSRTUConfig.HelperModules.EditLabelValidatedDelegate(this.lblUnits_EditLabelValidated);
            // 
            // lblScaleLow
            // 
            this.lblScaleLow.Location = new System.Drawing.Point(340, 134);
            this.lblScaleLow.MaxLen = 7;
            this.lblScaleLow.Name = "lblScaleLow";
            this.lblScaleLow.NumericsOnly = true;
            this.lblScaleLow.Size = new System.Drawing.Size(100, 18);
            this.lblScaleLow.TabIndex = 25;
            this.lblScaleLow.UseEllipsis = false;
            this.lblScaleLow.EditLabelValidating += new SMSRTUConfig.HelperModules.EditLabelValidatingDelegate(this.Scale_EditLabelValidating);
            this.lblScaleLow.EditLabelValidated += new SMSRTUConfig.HelperModules.EditLabelValidatedDelegate(this.Number_EditLabelValidated);
            // 
            // lblScaleHigh
            // 
            this.lblScaleHigh.Location = new System.Drawing.Point(340, 158);
            this.lblScaleHigh.MaxLen = 7;
            this.lblScaleHigh.Name = "lblScaleHigh";
            this.lblScaleHigh.NumericsOnly = true;
            this.lblScaleHigh.Size = new System.Drawing.Size(100, 18);
            this.lblScaleHigh.TabIndex = 26;
            this.lblScaleHigh.UseEllipsis = false;
            this.lblScaleHigh.EditLabelValidating += new SMSRTUConfig.HelperModules.EditLabelValidatingDelegate(this.Scale_EditLabelValidating);
            this.lblScaleHigh.EditLabelValidated += new SMSRTUConfig.HelperModules.EditLabelValidatedDelegate(this.Number_EditLabelValidated);
            // 
            // lblTrigger
            // 
            this.lblTrigger.Location = new System.Drawing.Point(490, 260);
            this.lblTrigger.MaxLen = 7;
            this.lblTrigger.Name = "lblTrigger";
            this.lblTrigger.NumericsOnly = true;
            this.lblTrigger.Size = new System.Drawing.Size(60, 18);
            this.lblTrigger.TabIndex = 27;
            this.lblTrigger.UseEllipsis = false;
            this.lblTrigger.EditLabelValidating += new SMSRTUConfig.HelperModules.EditLabelValidatingDelegate(this.Number_EditLabelValidating);
            this.lblTrigger.EditLabelValidated += new SMSRTUConfig.HelperModules.EditLabelValidatedDelegate(this.Number_EditLabelValidated);
            // 
            // cmbCondition
            // 
            this.cmbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCondition.Items.AddRange(new object[] {
            "goes above",
            "goes below",
            "goes above (%)",
            "goes below (%)"});
            this.cmbCondition.Location = new System.Drawing.Point(340, 257);
            this.cmbCondition.Name = "cmbCondition";
            this.cmbCondition.Size = new System.Drawing.Size(140, 21);
            this.cmbCondition.TabIndex = 28;
            this.cmbCondition.SelectedIndexChanged += new System.EventHandler(this.Options_Changed);
            // 
            // escSequence
            // 
            this.escSequence.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.escSequence.Location = new System.Drawing.Point(20, 336);
            this.escSequence.Name = "escSequence";
            this.escSequence.Size = new System.Drawing.Size(604, 133);
            this.escSequence.TabIndex = 29;
            this.escSequence.EscalationChanged += new SMSRTUConfig.EscSequence.EscalationChangedDelegate(this.escSequence_EscalationChanged);
            // 
            // cmbPerUser
            // 
            this.cmbPerUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPerUser.Location = new System.Drawing.Point(340, 553);
            this.cmbPerUser.Name = "cmbPerUser";
            this.cmbPerUser.Size = new System.Drawing.Size(180, 21);
            this.cmbPerUser.TabIndex = 30;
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
            this.cmbPerWhen.Location = new System.Drawing.Point(340, 579);
            this.cmbPerWhen.Name = "cmbPerWhen";
            this.cmbPerWhen.Size = new System.Drawing.Size(180, 21);
            this.cmbPerWhen.TabIndex = 31;
            this.cmbPerWhen.SelectedIndexChanged += new System.EventHandler(this.Options_Changed);
            // 
            // DisplayAnalogInput
            // 
            // Laid out in the panel's own bold font, so it is not scaled again for that font.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
            this.Controls.Add(this.cmbPerWhen);
            this.Controls.Add(this.lblPerWhenText);
            this.Controls.Add(this.cmbPerUser);
            this.Controls.Add(this.lblPerUserText);
            this.Controls.Add(this.lblPerSend);
            this.Controls.Add(this.lblPerSendText);
            this.Controls.Add(this.lblPerHeading);
            this.Controls.Add(this.lblSMSRTN);
            this.Controls.Add(this.lblRTNText);
            this.Controls.Add(this.escSequence);
            this.Controls.Add(this.lblExMessage);
            this.Controls.Add(this.lblExText);
            this.Controls.Add(this.lblTriggerUnits);
            this.Controls.Add(this.lblTrigger);
            this.Controls.Add(this.cmbCondition);
            this.Controls.Add(this.lblConditionText);
            this.Controls.Add(this.lblEventAlarm);
            this.Controls.Add(this.lblEventText);
            this.Controls.Add(this.lblAlarmEnabled);
            this.Controls.Add(this.lblEnabledText);
            this.Controls.Add(this.lblAlarmHeading);
            this.Controls.Add(this.lblScaleHigh);
            this.Controls.Add(this.lblScaleHighText);
            this.Controls.Add(this.lblScaleLow);
            this.Controls.Add(this.lblScaleLowText);
            this.Controls.Add(this.lblIsScaling);
            this.Controls.Add(this.lblScalingText);
            this.Controls.Add(this.lblUnits);
            this.Controls.Add(this.lblUnitsText);
            this.Controls.Add(this.lblPointName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblPointTitle);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DisplayAnalogInput";
            this.Size = new System.Drawing.Size(700, 610);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
