/*
 * Edits the device's control programs as a diagram and keeps a cache entry for every program.
 * ShowProgram turns the current entry into boxes and lines on the canvas. ProgramChanged reads the
 * drawing back into bitmasks and sends the program when the serial port is open. A line is drawn
 * in two steps held in mConnectSource: an out-connector click starts it and lights the valid
 * targets, a click on a glowing in-connector ends it, and a mouse release elsewhere can drop it.
 * The cache is filled by read replies from the device or from an INI file, and goes back out as
 * write requests or to the file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Prodige.Drawing;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using SMSRTUConfig.ControlProgram;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig
{
    /// <summary>
    /// A control program drawn on a canvas: up to eight conditions on the left, up to four AND/OR
    /// gates in the middle and the outcome on the right. A line from a condition's out-connector
    /// to a gate's or the outcome's in-connector feeds it; a gate's line feeds the outcome.
    /// </summary>
    public class DisplayControlPrograms : UserControl
    {
        private const string Category = "ControlPrograms";
        /// <summary>
        /// Eight conditions fill the byte masks ResultInputs and Level1Gate.Inputs, one bit each;
        /// past 8 the (byte)(1 &lt;&lt; i) casts give 0, so a ninth condition would set no bit.
        /// </summary>
        private const int MaxConditions = 8;
        private const int MaxGates = 4;

        /// <summary>One program as the device holds it.</summary>
        private class CPData
        {
            public string Name = Constants.DefaultLabel;
            public bool Enabled;
            public bool Alarm;
            /// <summary>
            /// The constructor fills every slot, so any condition, gate or step can be indexed
            /// without a null check; the read handler later replaces these arrays with the ones
            /// received.
            /// </summary>
            public CPCondition[] Conditions = new CPCondition[MaxConditions];
            public Level1Gate[] Gates = new Level1Gate[MaxGates];
            /// <summary>Conditions wired straight to the outcome, bit n for condition n.</summary>
            public byte ResultInputs;
            public Escalation[] Result = new Escalation[Constants.MaxEscalations];
            public bool SmsOnReturn;

            public CPData()
            {
                for (int i = 0; i < MaxConditions; i++) Conditions[i] = new CPCondition();
                for (int i = 0; i < MaxGates; i++) Gates[i] = new Level1Gate();
                for (int i = 0; i < Result.Length; i++) Result[i] = new Escalation();
            }
        }

        private MainForm mParentForm;
        private PacketHandler mPacketHandler;
        /// <summary>
        /// One entry per program, but only mPrograms[mCurProgram] is drawn; the others change
        /// through device replies, InitialiseForm's name or LoadFromDisk.
        /// </summary>
        private CPData[] mPrograms = new CPData[Constants.MaxControlPrograms];
        private int mCurProgram;
        private BoxLabel[] mConditionBoxes = new BoxLabel[MaxConditions];
        private BoxAndOr[] mGateBoxes = new BoxAndOr[MaxGates];
        private BoxLabel mResultBox;
        // The box whose line is being drawn, or null.
        private Element mConnectSource;
        /// <summary>
        /// Whether a line was already in progress at the last press, and where the press was;
        /// canvas_MouseUp uses both to decide whether to drop the line.
        /// </summary>
        private bool mPressedWhileConnecting;
        private Point mPressAt;
        private System.Windows.Forms.Timer mtmrAnimate = new System.Windows.Forms.Timer();

        private System.Windows.Forms.Label lblPointTitle;
        private System.Windows.Forms.Label label8;
        private SMSRTUConfig.HelperModules.EditLabel lblPointName;
        private System.Windows.Forms.Label label1;
        private SMSRTUConfig.HelperModules.BooleanLabel lblEnabled;
        private System.Windows.Forms.Label label2;
        private SMSRTUConfig.HelperModules.BooleanLabel lblEventAlarm;
        private System.Windows.Forms.Label lblConditions;
        private System.Windows.Forms.Label lblGates;
        private System.Windows.Forms.Label lblResult;
        private Prodige.Drawing.Canvas canvas;

        public DisplayControlPrograms(MainForm parentForm, PacketHandler packetHandler, DisplayUsers addressBook, DisplayOverview overview)
        {
            InitializeComponent();

            mParentForm = parentForm;
            mPacketHandler = packetHandler;
            for (int p = 0; p < mPrograms.Length; p++) mPrograms[p] = new CPData();

            lblEnabled.LabelType = BooleanLabel.eLabelType.YesNo;
            lblEventAlarm.LabelType = BooleanLabel.eLabelType.EventAlarm;
            lblPointName.MaxLen = Constants.MaxNameLen;
            lblPointName.EditLabelValidated += new EditLabelValidatedDelegate(lblPointName_EditLabelValidated);

            for (int i = 0; i < MaxConditions; i++)
            {
                // Condition boxes handle only out-connector clicks, so they can start a line but
                // never end one.
                BoxLabel box = mConditionBoxes[i] = new BoxLabel(addressBook, overview);
                box.LabelBoxClick += new BoxLabel.LabelBoxClickDelegate(Box_LabelBoxClick);
                box.LabelBoxSelectComplete += new BoxLabel.LabelBoxSelectCompleteDelegate(Box_LabelBoxSelectComplete);
                box.LabelBoxOutConnectorClick += new BoxLabel.LabelBoxOutConnectorClickDelegate(Box_OutConnectorClick);
                canvas.Elements.Add(box);
            }
            for (int i = 0; i < MaxGates; i++)
            {
                // Gates handle both connector clicks: they take lines from conditions and pass one
                // on to the result.
                BoxAndOr gate = mGateBoxes[i] = new BoxAndOr();
                gate.AndOrBoxClick += new BoxAndOr.AndOrBoxClickDelegate(Gate_AndOrBoxClick);
                gate.AndOrBoxInConnectorClick += new BoxAndOr.AndOrBoxInConnectorClickDelegate(Box_InConnectorClick);
                gate.AndOrBoxOutConnectorClick += new BoxAndOr.AndOrBoxOutConnectorClickDelegate(Box_OutConnectorClick);
                canvas.Elements.Add(gate);
            }
            // The result box takes lines in but has no out-connector handler; ShowProgram never
            // moves it from this place.
            mResultBox = new BoxLabel(addressBook, overview);
            mResultBox.TypeResult = true;
            mResultBox.LabelBoxClick += new BoxLabel.LabelBoxClickDelegate(Box_LabelBoxClick);
            mResultBox.LabelBoxSelectComplete += new BoxLabel.LabelBoxSelectCompleteDelegate(Box_LabelBoxSelectComplete);
            mResultBox.LabelBoxInConnectorClick += new BoxLabel.LabelBoxInConnectorClickDelegate(Box_InConnectorClick);
            canvas.Elements.Add(mResultBox);
            mResultBox.Location = new Vector(430F, 150F);

            mPacketHandler.PacketApplicationReadControlProgram += new PacketApplicationReadControlProgramDelegate(mPacketHandler_PacketApplicationReadControlProgram);
            mPacketHandler.PacketApplicationWriteControlProgram += new PacketApplicationWriteControlProgramDelegate(mPacketHandler_PacketApplicationWriteControlProgram);

            // mCurProgram starts at 0, so program 0 is drawn from the empty entries built above
            // until the device or a file fills them.
            ShowProgram();
            // The boxes' animations (growing into a dialog, the line following the mouse) step on this timer.
            mtmrAnimate.Interval = 25;
            // At 25 ms a tick runs at most 40 times a second.
            mtmrAnimate.Tick += new EventHandler(mtmrAnimate_Tick);
            mtmrAnimate.Enabled = true;
        }

        public string PanelName()
        {
            return "Control Program";
        }

        /// <summary>
        /// The reads go out back to back, and each reply fills its entry. The parent form hears
        /// LoadRTUDataComplete only when the reply for the last program number arrives, or right
        /// here when the port is closed.
        /// </summary>
        public void LoadRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            for (byte p = 0; p < Constants.MaxControlPrograms; p++)
            {
                mPacketHandler.SendReadControlProgram(p);
            }
        }

        /// <summary>
        /// Sends every cached program; completion is reported from the write reply for the last
        /// program, or at once with the port closed, through the same LoadRTUDataComplete call.
        /// </summary>
        public void SaveRTUData()
        {
            if (!mPacketHandler.IsSerialPortOpen())
            {
                mParentForm.LoadRTUDataComplete();
                return;
            }
            for (int p = 0; p < Constants.MaxControlPrograms; p++)
            {
                SendProgram(p);
            }
        }

        /// <summary>
        /// Overwrites the cached name of programNo with name before drawing it; programNo must
        /// index mPrograms or this throws.
        /// </summary>
        public void InitialiseForm(string name, int programNo, MainForm.LabelEdit labelEdit)
        {
            mCurProgram = programNo;
            mPrograms[programNo].Name = name;
            ShowProgram();
            if (labelEdit == MainForm.LabelEdit.Name)
            {
                lblPointName.StartEdit();
            }
        }

        private void SendProgram(int p)
        {
            CPData cp = mPrograms[p];
            // The whole cached entry goes out as one write request, with the index cast to byte
            // for the packet.
            mPacketHandler.SendWriteControlProgram((byte)p, cp.Name, cp.Enabled, cp.Alarm, cp.Conditions, cp.Gates, cp.ResultInputs, cp.Result, cp.SmsOnReturn);
        }

        /// <summary>Draws the current program from its cache.</summary>
        private void ShowProgram()
        {
            CPData cp = mPrograms[mCurProgram];
            lblPointTitle.Text = string.Format("Control Program {0}", mCurProgram + 1);
            lblPointName.Text = cp.Name;
            lblEnabled.LabelValue = cp.Enabled;
            lblEventAlarm.LabelValue = cp.Alarm;

            // Any half-drawn line is dropped, because the boxes are reinitialised below.
            mConnectSource = null;
            for (int i = 0; i < MaxConditions; i++)
            {
                mConditionBoxes[i].Initialise();
                // Conditions stack 40 pixels apart from y 10, so condition 7 sits at y 290; gates
                // stack 75 apart from y 30, so gate 3 sits at y 255.
                mConditionBoxes[i].Location = new Vector(10F, 10F + i * 40);
                mConditionBoxes[i].EncodedCondition = cp.Conditions[i];
            }
            for (int g = 0; g < MaxGates; g++)
            {
                mGateBoxes[g].Initialise();
                mGateBoxes[g].Location = new Vector(300F, 30F + g * 75);
                mGateBoxes[g].GateType = cp.Gates[g].Value;
                mGateBoxes[g].SetConnectedElement(cp.Gates[g].ToResult ? mResultBox : null);
            }
            mResultBox.SetConnectorGlowing(false, true);
            mResultBox.ResultEscalation = cp.Result;
            mResultBox.ResultSendSMSonRTN = cp.SmsOnReturn;
            for (int i = 0; i < MaxConditions; i++)
            {
                // A condition can be marked both in ResultInputs and in gate masks: a gate wins
                // over the result, and a later gate wins over an earlier one. For example, bit
                // 0x04 (condition 2) set in ResultInputs and in Gates[1].Inputs ends up wired to
                // gate 1. With no bit set anywhere, the condition gets no line.
                byte bit = (byte)(1 << i);
                Element target = ((cp.ResultInputs & bit) != 0) ? mResultBox : null;
                for (int g = 0; g < MaxGates; g++)
                {
                    if ((cp.Gates[g].Inputs & bit) != 0) target = mGateBoxes[g];
                }
                mConditionBoxes[i].SetConnectedElement(target);
            }
            UpdateVisibility();
            canvas.Invalidate();
        }

        /// <summary>Reads the current program back from what is drawn, then sends it when online.</summary>
        private void ProgramChanged()
        {
            CPData cp = mPrograms[mCurProgram];
            // The masks are cleared and rebuilt from the drawing, so a removed line leaves no
            // stale bit.
            cp.ResultInputs = 0;
            for (int g = 0; g < MaxGates; g++)
            {
                cp.Gates[g].Value = mGateBoxes[g].GateType;
                cp.Gates[g].Inputs = 0;
                cp.Gates[g].ToResult = mGateBoxes[g].GetConnectedElement() == mResultBox;
            }
            for (int i = 0; i < MaxConditions; i++)
            {
                BoxLabel box = mConditionBoxes[i];
                // A condition box not in use is stored as a fresh CPCondition and adds no bit,
                // even if it still shows a line.
                cp.Conditions[i] = box.IsInUse() ? box.EncodedCondition : new CPCondition();
                if (!box.IsInUse()) continue;
                Element target = box.GetConnectedElement();
                // For example, condition 3 wired to gate 2 gives IndexOf 2, so Gates[2].Inputs
                // gains 0x08; wired to the result, it sets 0x08 in ResultInputs instead. With no
                // line, IndexOf is -1 and nothing is set.
                int g = Array.IndexOf(mGateBoxes, target);
                if (target == mResultBox) cp.ResultInputs |= (byte)(1 << i);
                else if (g >= 0) cp.Gates[g].Inputs |= (byte)(1 << i);
            }
            // The box's escalation array is stored by reference, not copied; a null leaves the
            // cached steps as they were.
            if (mResultBox.ResultEscalation != null) cp.Result = mResultBox.ResultEscalation;
            cp.SmsOnReturn = mResultBox.ResultSendSMSonRTN;
            UpdateVisibility();

            // With the port closed, the change lives only in the cache until SaveRTUData or
            // SaveToDisk.
            if (mPacketHandler.IsSerialPortOpen())
            {
                SendProgram(mCurProgram);
            }
        }

        /// <summary>Boxes in use are shown, and the first unused condition and gate as the place to add one.</summary>
        private void UpdateVisibility()
        {
            // Every box in use stays visible wherever it sits, and only the first unused one is
            // added as a spare. For example, with conditions 0, 1 and 4 in use, boxes 0, 1, 2 and
            // 4 show and 3, 5, 6 and 7 are hidden.
            bool spareShown = false;
            foreach (BoxLabel box in mConditionBoxes)
            {
                box.Visible = box.IsInUse() || !spareShown;
                spareShown |= !box.IsInUse();
            }
            spareShown = false;
            foreach (BoxAndOr gate in mGateBoxes)
            {
                gate.Visible = gate.IsInUse() || !spareShown;
                spareShown |= !gate.IsInUse();
            }
        }

        private void mtmrAnimate_Tick(object sender, EventArgs e)
        {
            // Ticks do nothing while another panel is current; otherwise every box steps once and
            // the canvas repaints.
            if (mParentForm.GetCurrentPanel() != MainForm.PanelNames.Control)
                return;
            foreach (BoxLabel box in mConditionBoxes) box.AnimateTick();
            foreach (BoxAndOr gate in mGateBoxes) gate.AnimateTick();
            mResultBox.AnimateTick();
            canvas.Invalidate();
        }

        private void Box_LabelBoxClick(BoxLabel lb)
        {
            // A box click is ignored while a line is in progress, so it cannot open a dialog
            // mid-line.
            if (mConnectSource != null)
                return;
            // On top, so it covers the others while it grows into its dialog.
            canvas.Elements.Remove(lb);
            canvas.Elements.Add(lb);
            lb.ShowCondition();
        }

        private void Box_LabelBoxSelectComplete(BoxLabel lb)
        {
            // A condition emptied in its dialog loses its line before the save, while the result
            // box keeps its lines whatever its state.
            if (!lb.TypeResult && !lb.IsInUse())
            {
                lb.SetConnectedElement(null);
            }
            ProgramChanged();
        }

        private void Gate_AndOrBoxClick(BoxAndOr box)
        {
            // A click on the spare gate places it; on a placed gate the box has already flipped AND/OR.
            if (box.Ghost)
            {
                box.GateType = Level1Gate.GATEVALUE.AND;
            }
            ProgramChanged();
        }

        /// <summary>A line starts from a condition or a gate; the in-connectors it may end on glow.</summary>
        private void Box_OutConnectorClick(Element box)
        {
            // Clicking the line's own source again changes nothing. Another source first drops the
            // current line through EndConnect(null), which also saves, and then starts anew.
            if (mConnectSource == box)
                return;
            if (mConnectSource != null)
                EndConnect(null);
            mConnectSource = box;
            SetConnectorMode(box, true, null);
            // Gates glow only for a line from a condition, since gates feed only the result. An
            // unused gate or result never glows, so it cannot take the line.
            foreach (BoxAndOr gate in mGateBoxes)
            {
                gate.SetConnectorGlowing(box is BoxLabel && gate.IsInUse(), true);
            }
            mResultBox.SetConnectorGlowing(mResultBox.IsInUse(), true);
        }

        private void Box_InConnectorClick(Element box)
        {
            // The cast assumes the sender is a BoxLabel or a BoxAndOr, as every box wired in the
            // constructor is. Only a target lit by Box_OutConnectorClick ends the line; a click
            // anywhere else leaves it drawing.
            bool glowing = (box is BoxLabel) ? ((BoxLabel)box).IsInConnectorGlowing() : ((BoxAndOr)box).IsInConnectorGlowing();
            if (mConnectSource != null && glowing)
                EndConnect(box);
        }

        /// <summary>Ends the line on target, or with none removes the source's line.</summary>
        private void EndConnect(Element target)
        {
            // Every line ends here, completed on a target or dropped with null. The glows go out
            // and ProgramChanged saves the result either way.
            Element source = mConnectSource;
            mConnectSource = null;
            SetConnectorMode(source, false, target);
            foreach (BoxAndOr gate in mGateBoxes)
            {
                gate.SetConnectorGlowing(false, true);
            }
            mResultBox.SetConnectorGlowing(false, true);
            ProgramChanged();
        }

        private static void SetConnectorMode(Element box, bool turnOn, Element target)
        {
            if (box is BoxLabel)
                ((BoxLabel)box).SetConnectorMode(turnOn, target);
            else
                ((BoxAndOr)box).SetConnectorMode(turnOn, target);
        }

        private void canvas_MouseDown(object sender, MouseEventArgs e)
        {
            // Captured at the press, before any box handles the same click and perhaps starts a
            // line.
            mPressedWhileConnecting = (mConnectSource != null);
            mPressAt = e.Location;
        }

        private void canvas_MouseUp(object sender, MouseEventArgs e)
        {
            // Runs after the boxes have had the release: a drag let go anywhere but on a glowing
            // in-connector, or a second click elsewhere, drops the line.
            Point at = e.Location;
            BeginInvoke(new MethodInvoker(delegate
            {
                // The drag test uses the sum of the x and y moves: a press at (10,10) released at
                // (13,12) gives 3+2=5, over 4, so it counts as a drag. A fresh out-connector
                // click, not dragged and not begun during a line, keeps the line following the
                // mouse.
                bool dragged = Math.Abs(at.X - mPressAt.X) + Math.Abs(at.Y - mPressAt.Y) > 4;
                if (mConnectSource != null && (mPressedWhileConnecting || dragged))
                    EndConnect(null);
            }));
        }

        private void lblPointName_EditLabelValidated(string Value, object Tag)
        {
            // An empty name falls back to the default label, which the label also shows.
            if (lblPointName.Text.Length == 0)
            {
                lblPointName.Text = Constants.DefaultLabel;
            }
            mPrograms[mCurProgram].Name = lblPointName.Text;
            mParentForm.ShowBalloonHelp(true);
            // The parent form's entry keyed lblCP_Name plus the program index takes the new name.
            mParentForm.expandos_Update(string.Format("lblCP_Name{0}", mCurProgram), lblPointName.Text, string.Empty);
            if (mPacketHandler.IsSerialPortOpen())
            {
                SendProgram(mCurProgram);
            }
        }

        private void lblOptions_Click(object sender, EventArgs e)
        {
            // Both yes/no labels share this handler, so a click on either copies both current
            // values into the cache and sends the whole program when online.
            mPrograms[mCurProgram].Enabled = lblEnabled.LabelValue;
            mPrograms[mCurProgram].Alarm = lblEventAlarm.LabelValue;
            if (mPacketHandler.IsSerialPortOpen())
            {
                SendProgram(mCurProgram);
            }
        }

        void mPacketHandler_PacketApplicationReadControlProgram(byte errorFlags, byte programNo, string name, bool enabled, bool alarm,
            CPCondition[] conditions, Level1Gate[] gates, byte resultInputs, Escalation[] result, bool smsOnReturn)
        {
            try
            {
                // A flagged reply leaves the cache untouched, but the finally block still reports
                // completion if it was for the last program.
                if (errorFlags != 0)
                    return;
                CPData cp = mPrograms[programNo];
                cp.Name = name;
                cp.Enabled = enabled;
                cp.Alarm = alarm;
                // The received arrays replace the cached ones as they are; programNo must index
                // mPrograms or this throws before the finally block runs its check.
                cp.Conditions = conditions;
                cp.Gates = gates;
                cp.ResultInputs = resultInputs;
                cp.Result = result;
                cp.SmsOnReturn = smsOnReturn;
                mParentForm.expandos_Update(string.Format("lblCP_Name{0}", programNo), name, string.Empty, false);
                // Other programs only update their cache and name entry; they are drawn when
                // InitialiseForm selects them.
                if (programNo == mCurProgram) ShowProgram();
            }
            finally
            {
                if (programNo == Constants.MaxControlPrograms - 1)
                {
                    mParentForm.LoadRTUDataComplete();
                }
            }
        }

        void mPacketHandler_PacketApplicationWriteControlProgram(byte errorFlags, byte programNo)
        {
            // errorFlags is not checked: the reply for the last program number ends SaveRTUData's
            // round whatever the device answered.
            if (programNo == Constants.MaxControlPrograms - 1)
            {
                mParentForm.LoadRTUDataComplete();
            }
        }

        public void SaveToDisk(IniFile saveFile)
        {
            for (int p = 0; p < Constants.MaxControlPrograms; p++)
            {
                CPData cp = mPrograms[p];
                saveFile.IniWriteValue(Category, string.Format("Name_{0}", p), cp.Name);
                // Options holds Enabled, Alarm, ResultInputs and SmsOnReturn as numbers, so
                // "1,0,5,0" means enabled, alarm off, and conditions 0 and 2 wired straight to the
                // result.
                saveFile.IniWriteValue(Category, string.Format("Options_{0}", p), string.Join(",", new int[] { cp.Enabled ? 1 : 0, cp.Alarm ? 1 : 0, cp.ResultInputs, cp.SmsOnReturn ? 1 : 0 }));
                for (int i = 0; i < MaxConditions; i++)
                {
                    CPCondition c = cp.Conditions[i];
                    saveFile.IniWriteValue(Category, string.Format("Condition_{0}_{1}", p, i), string.Join(",", new uint[] { (uint)c.Condition, c.PointNumber, c.DITrigger, c.AITrigger1, c.AITrigger2, c.PCTrigger }));
                }
                for (int g = 0; g < MaxGates; g++)
                {
                    Level1Gate gate = cp.Gates[g];
                    // A gate row holds its type as the enum's integer, its input mask and ToResult
                    // as 1 or 0.
                    saveFile.IniWriteValue(Category, string.Format("Gate_{0}_{1}", p, g), string.Join(",", new int[] { (int)gate.Value, gate.Inputs, gate.ToResult ? 1 : 0 }));
                }
                for (int s = 0; s < cp.Result.Length; s++)
                {
                    Escalation esc = cp.Result[s];
                    saveFile.IniWriteValue(Category, string.Format("Step_{0}_{1}", p, s), string.Join(",", new int[] { esc.timeDelayS, esc.userId, esc.RTUAction, esc.RTUDigitalOutputId }));
                }
            }
        }

        public void LoadFromDisk(IniFile loadFile)
        {
            for (int p = 0; p < Constants.MaxControlPrograms; p++)
            {
                // Each program is rebuilt in a fresh CPData, and the casts below keep only the low
                // bits of a stored value, so an Options mask of 300 loads as 44.
                CPData cp = mPrograms[p] = new CPData();
                cp.Name = loadFile.IniReadValue(Category, string.Format("Name_{0}", p), Constants.DefaultLabel);
                mParentForm.expandos_Update(string.Format("lblCP_Name{0}", p), cp.Name, string.Empty, false);
                // ReadNumbers returns as many values as its defaults list has, so the fixed
                // indexes below stay inside the array.
                uint[] v = ReadNumbers(loadFile, string.Format("Options_{0}", p), "0,0,0,0");
                cp.Enabled = v[0] != 0;
                cp.Alarm = v[1] != 0;
                cp.ResultInputs = (byte)v[2];
                cp.SmsOnReturn = v[3] != 0;
                for (int i = 0; i < MaxConditions; i++)
                {
                    v = ReadNumbers(loadFile, string.Format("Condition_{0}_{1}", p, i), "0,0,0,0,0,0");
                    CPCondition c = cp.Conditions[i];
                    c.Condition = (CPCondition.CONDITIONTYPE)v[0];
                    c.PointNumber = (byte)v[1];
                    c.DITrigger = (byte)v[2];
                    c.AITrigger1 = (ushort)v[3];
                    c.AITrigger2 = (ushort)v[4];
                    c.PCTrigger = v[5];
                }
                for (int g = 0; g < MaxGates; g++)
                {
                    v = ReadNumbers(loadFile, string.Format("Gate_{0}_{1}", p, g), "0,0,0");
                    cp.Gates[g].Value = (Level1Gate.GATEVALUE)v[0];
                    cp.Gates[g].Inputs = (byte)v[1];
                    cp.Gates[g].ToResult = v[2] != 0;
                }
                for (int s = 0; s < cp.Result.Length; s++)
                {
                    v = ReadNumbers(loadFile, string.Format("Step_{0}_{1}", p, s), "65535,255,0,0");
                    cp.Result[s].timeDelayS = (ushort)v[0];
                    cp.Result[s].userId = (byte)v[1];
                    cp.Result[s].RTUAction = (byte)v[2];
                    cp.Result[s].RTUDigitalOutputId = (byte)v[3];
                }
            }
            // Only the current program is redrawn; the parent's name entries were already updated
            // as each name was read.
            ShowProgram();
        }

        /// <summary>A comma-separated list of numbers; a value missing or not a number reads as 0.</summary>
        private static uint[] ReadNumbers(IniFile file, string key, string defaults)
        {
            // The count of values comes from defaults, not from the stored text: extra stored
            // values are ignored, missing ones stay 0, and a failed TryParse also leaves 0. For
            // example, with defaults "0,0,0", stored "3,x" gives [3,0,0] and stored "1,2,3,4"
            // gives [1,2,3].
            string[] parts = file.IniReadValue(Category, key, defaults).Split(',');
            uint[] values = new uint[defaults.Split(',').Length];
            for (int i = 0; i < values.Length && i < parts.Length; i++)
            {
                UInt32.TryParse(parts[i], out values[i]);
            }
            return values;
        }

        /// <summary>
        /// These getters hand callers the panel's own label controls.
        /// </summary>
        public Control BHGetName()
        {
            return lblPointName;
        }

        public Control BHGetAlarmEnabled()
        {
            return lblEnabled;
        }

        public Control BHGetEventAlarm()
        {
            return lblEventAlarm;
        }

        public Control BHGetConditions()
        {
            return lblConditions;
        }

        public Control BHGetGates()
        {
            return lblGates;
        }

        public Control BHGetResult()
        {
            return lblResult;
        }

        /// <summary>
        /// Lays out the labels and canvas at fixed places. Both yes/no labels send clicks to
        /// lblOptions_Click, and the canvas's press and release feed the line-dropping logic.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPointTitle = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblPointName = new SMSRTUConfig.HelperModules.EditLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblEnabled = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.lblEventAlarm = new SMSRTUConfig.HelperModules.BooleanLabel();
            this.lblConditions = new System.Windows.Forms.Label();
            this.lblGates = new System.Windows.Forms.Label();
            this.lblResult = new System.Windows.Forms.Label();
            this.canvas = new Prodige.Drawing.Canvas();
            this.SuspendLayout();
            // 
            // lblPointTitle
            // 
            this.lblPointTitle.AutoSize = true;
            this.lblPointTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPointTitle.ForeColor = System.Drawing.Color.Gold;
            this.lblPointTitle.Location = new System.Drawing.Point(20, 28);
            this.lblPointTitle.Name = "lblPointTitle";
            this.lblPointTitle.Size = new System.Drawing.Size(130, 16);
            this.lblPointTitle.TabIndex = 0;
            this.lblPointTitle.Text = "Control Program 1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label8.Location = new System.Drawing.Point(20, 58);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 16);
            this.label8.TabIndex = 1;
            this.label8.Text = "Name";
            // 
            // lblPointName
            // 
            this.lblPointName.Location = new System.Drawing.Point(75, 58);
            this.lblPointName.Name = "lblPointName";
            this.lblPointName.NumericsOnly = false;
            this.lblPointName.Size = new System.Drawing.Size(246, 18);
            this.lblPointName.TabIndex = 2;
            this.lblPointName.UseEllipsis = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label1.Location = new System.Drawing.Point(20, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Enabled?";
            // 
            // lblEnabled
            // 
            this.lblEnabled.AutoSize = true;
            this.lblEnabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEnabled.ForeColor = System.Drawing.Color.White;
            this.lblEnabled.Location = new System.Drawing.Point(160, 84);
            this.lblEnabled.Name = "lblEnabled";
            this.lblEnabled.Size = new System.Drawing.Size(26, 16);
            this.lblEnabled.TabIndex = 4;
            this.lblEnabled.Text = "No";
            this.lblEnabled.Click += new System.EventHandler(this.lblOptions_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
            this.label2.Location = new System.Drawing.Point(20, 108);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(121, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Event or Alarm?";
            // 
            // lblEventAlarm
            // 
            this.lblEventAlarm.AutoSize = true;
            this.lblEventAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEventAlarm.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEventAlarm.ForeColor = System.Drawing.Color.White;
            this.lblEventAlarm.Location = new System.Drawing.Point(160, 108);
            this.lblEventAlarm.Name = "lblEventAlarm";
            this.lblEventAlarm.Size = new System.Drawing.Size(45, 16);
            this.lblEventAlarm.TabIndex = 6;
            this.lblEventAlarm.Text = "Event";
            this.lblEventAlarm.Click += new System.EventHandler(this.lblOptions_Click);
            // 
            // lblConditions
            // 
            this.lblConditions.AutoSize = true;
            this.lblConditions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConditions.ForeColor = System.Drawing.Color.Gold;
            this.lblConditions.Location = new System.Drawing.Point(30, 140);
            this.lblConditions.Name = "lblConditions";
            this.lblConditions.Size = new System.Drawing.Size(80, 16);
            this.lblConditions.TabIndex = 7;
            this.lblConditions.Text = "Conditions";
            // 
            // lblGates
            // 
            this.lblGates.AutoSize = true;
            this.lblGates.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGates.ForeColor = System.Drawing.Color.Gold;
            this.lblGates.Location = new System.Drawing.Point(318, 140);
            this.lblGates.Name = "lblGates";
            this.lblGates.Size = new System.Drawing.Size(44, 16);
            this.lblGates.TabIndex = 8;
            this.lblGates.Text = "Logic";
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.ForeColor = System.Drawing.Color.Gold;
            this.lblResult.Location = new System.Drawing.Point(450, 140);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(54, 16);
            this.lblResult.TabIndex = 9;
            this.lblResult.Text = "Result";
            // 
            // canvas
            // 
            this.canvas.Location = new System.Drawing.Point(20, 162);
            this.canvas.Name = "canvas";
            this.canvas.Size = new System.Drawing.Size(670, 335);
            this.canvas.TabIndex = 10;
            this.canvas.MouseDown += new System.Windows.Forms.MouseEventHandler(this.canvas_MouseDown);
            this.canvas.MouseUp += new System.Windows.Forms.MouseEventHandler(this.canvas_MouseUp);
            // 
            // DisplayControlPrograms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
            this.Controls.Add(this.canvas);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.lblGates);
            this.Controls.Add(this.lblConditions);
            this.Controls.Add(this.lblEventAlarm);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblEnabled);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblPointName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblPointTitle);
            this.Name = "DisplayControlPrograms";
            this.Size = new System.Drawing.Size(710, 510);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
