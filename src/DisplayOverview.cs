/*
 * Builds one row of labels for each device point, grouped by kind. While the panel is on show and
 * the port is open, it polls live values and alarm escalation states once a second and writes each
 * reply into those rows. Point names come back from the device through MainForm and land here in
 * UpdatePoint. Other panels read the names back and push in analogue scaling and pulse-counter
 * flags, which the live-value handler uses to format readings. UpdatePoint and Point_Click parse
 * kind and point number out of the label names that AddRow builds, so that naming format must stay
 * fixed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig
{
	/// <summary>
	/// Live Status: one row per point with its name, its live value and, for inputs and control
	/// programs, the state of its alarm. It holds every point's name (and analogue units) for the
	/// other panels; names reach it through MainForm.expandos_Update, which calls UpdatePoint.
	/// </summary>
	public class DisplayOverview : UserControl
	{
		// The kinds as MainForm spells them in label names ("lblDI_Name3"), in the device's order.
		private static readonly string[] Kinds = { "DI", "DO", "AI", "AO", "CP" };
		/// <summary>
		/// Counts and Panels are indexed by kind, in the same order as Kinds, and Counts sets how
		/// many rows each kind gets.
		/// </summary>
		private static readonly int[] Counts = { Constants.MaxDigital, Constants.MaxDigital, Constants.MaxAnalog, Constants.MaxAnalog, Constants.MaxControlPrograms };
		private static readonly MainForm.PanelNames[] Panels = { MainForm.PanelNames.DigitalInput, MainForm.PanelNames.DigitalOutput,
			MainForm.PanelNames.AnalogInput, MainForm.PanelNames.AnalogOutput, MainForm.PanelNames.Control };
		/// <summary>
		/// These kind indexes address Kinds, Counts, Panels and every jagged array below; they must
		/// keep the Kinds order.
		/// </summary>
		private const int DI = 0, DO = 1, AI = 2, AO = 3, CP = 4;

		private MainForm mParentForm;
		private PacketHandler mPacketHandler;
		/// <summary>
		/// A kind that lacks a column keeps a null row here: no values for CP, units only for AI
		/// and AO, and alarms only for DI, AI and CP.
		/// </summary>
		private Label[][] mNames = new Label[Kinds.Length][];
		private Label[][] mValues = new Label[Kinds.Length][];
		private Label[][] mUnits = new Label[Kinds.Length][];
		private AlarmStatus[][] mAlarms = new AlarmStatus[Kinds.Length][];
		/// <summary>
		/// Fixed at two entries each, indexed by point number by the setters and by the live-value
		/// handler.
		/// </summary>
		private AnalogProps[] mAIProps = { new AnalogProps(), new AnalogProps() };
		private AnalogProps[] mAOProps = { new AnalogProps(), new AnalogProps() };
		/// <summary>
		/// Defaults to false, so every input shows On/Off until the digital input panel marks it as
		/// a pulse counter.
		/// </summary>
		private bool[] mPulseCounter = new bool[Constants.MaxDigital];
		/// <summary>
		/// A Windows Forms timer raises Tick on the UI thread, so its handler can touch the labels
		/// directly.
		/// </summary>
		private System.Windows.Forms.Timer mtmrPoll = new System.Windows.Forms.Timer();

		private System.Windows.Forms.Label lblDIHeading;
		private System.Windows.Forms.Label lblDOHeading;
		private System.Windows.Forms.Label lblAIHeading;
		private System.Windows.Forms.Label lblAOHeading;
		private System.Windows.Forms.Label lblCPHeading;

		public DisplayOverview(MainForm parentForm, PacketHandler packetHandler)
		{
			InitializeComponent();

			mParentForm = parentForm;
			mPacketHandler = packetHandler;

			// The headings are indexed by kind, so this array must follow the Kinds order.
			Label[] headings = { lblDIHeading, lblDOHeading, lblAIHeading, lblAOHeading, lblCPHeading };
			for (int kind = 0; kind < Kinds.Length; kind++)
			{
				mNames[kind] = new Label[Counts[kind]];
				if (kind != CP) mValues[kind] = new Label[Counts[kind]];
				if (kind == AI || kind == AO) mUnits[kind] = new Label[Counts[kind]];
				// Only the arrays created here get a column in AddRow, which checks each for null.
				if (kind == DI || kind == AI || kind == CP) mAlarms[kind] = new AlarmStatus[Counts[kind]];
				for (int point = 0; point < Counts[kind]; point++)
				{
					// Rows start 6 px under the heading and are 22 px apart: a heading whose
					// bottom is 26 puts point 0 at 32 and point 2 at 76.
					AddRow(kind, point, headings[kind].Left, headings[kind].Bottom + 6 + point * 22);
				}
			}

			mPacketHandler.PacketApplicationReadPointNames += new PacketApplicationReadPointNamesDelegate(mPacketHandler_PacketApplicationReadPointNames);
			mPacketHandler.PacketApplicationReadLiveValues += new PacketApplicationReadLiveValuesDelegate(mPacketHandler_PacketApplicationReadLiveValues);
			mPacketHandler.PacketApplicationReadEscalationStates += new PacketApplicationReadEscalationStatesDelegate(mPacketHandler_PacketApplicationReadEscalationStates);

			// The tick only polls while this panel is on show and the port is open.
			mtmrPoll.Tick += new EventHandler(mtmrPoll_Tick);
			mtmrPoll.Interval = 1000;
			mtmrPoll.Enabled = true;
		}

		public string PanelName()
		{
			return "Live Status";
		}

		/// <summary>
		/// Reads every point's name and units. MainForm starts this in the same step as the system
		/// panel, and the system panel reports that step complete: its requests queue behind these,
		/// so its last reply arrives after theirs. A completion from here too would skip a step.
		/// </summary>
		public void LoadRTUData()
		{
			// Each kind is sent as its index in Kinds, and the reply handler looks up Kinds with
			// the kind byte the reply carries.
			for (byte kind = 0; kind < Kinds.Length; kind++)
			{
				mPacketHandler.SendReadPointNames(kind);
			}
		}

		/// <summary>Nothing to write: each point's panel writes its own name and units.</summary>
		public void SaveRTUData()
		{
		}

		/// <summary>Nothing to save: each point's panel saves its own name and units.</summary>
		public void SaveToDisk(IniFile saveFile)
		{
		}

		public void LoadFromDisk(IniFile loadFile)
		{
		}

		/// <summary>expName is a label name as MainForm builds it, e.g. "lblAI_Name1".</summary>
		public void UpdatePoint(string expName, string expText, string expUnits)
		{
			// In "lblAI_Name1", characters 3–4 give "AI", which is kind 2, and everything from
			// index 10 on gives the point number, so "lblDI_Name12" gives 12. An unknown kind
			// gives -1 and the array lookup throws.
			int kind = Array.IndexOf(Kinds, expName.Substring(3, 2).ToUpper());
			int point = Int32.Parse(expName.Substring(10));
			mNames[kind][point].Text = expText;
			// Only analogue kinds have units, and empty units fall back to the default text.
			if (mUnits[kind] != null)
			{
				mUnits[kind][point].Text = string.IsNullOrEmpty(expUnits) ? Constants.DefaultUnits : expUnits;
			}
			// The P2P panel lists the outputs by name.
			if (kind == DO) mParentForm.InitializeDoNames();
		}

		/// <summary>
		/// Local: the named outputs of this device. Otherwise the names a remote device's outputs
		/// are addressed by, which are its point numbers as the escalation steps list them.
		/// </summary>
		public string[] GetOutputNames(bool local)
		{
			List<string> names = new List<string>();
			for (int point = 0; point < Constants.MaxDigital; point++)
			{
				// A remote device's outputs are numbered from one, so point 0 becomes "Digital
				// Output 1".
				if (!local) names.Add(string.Format("Digital Output {0}", point + 1));
				else if (GetDOName(point) != Constants.DefaultLabel) names.Add(GetDOName(point));
			}
			return names.ToArray();
		}

		public string GetDOName(int pointId)
		{
			return mNames[DO][pointId].Text;
		}

		/// <summary>The output with that name; 0 when none has it.</summary>
		public byte GetOutputPointId(string name)
		{
			for (byte point = 0; point < Constants.MaxDigital; point++)
			{
				// When several outputs share a name, the lowest point number wins.
				if (GetDOName(point) == name) return point;
			}
			return 0;
		}

		public string GetOutputPointName(byte pointId)
		{
			return GetDOName(pointId);
		}

		/// <summary>isDigital is false for an input that counts pulses.</summary>
		public string GetDIName(int pointId, ref bool isDigital)
		{
			isDigital = !mPulseCounter[pointId];
			return mNames[DI][pointId].Text;
		}

		public string GetAIName(int pointId)
		{
			return mNames[AI][pointId].Text;
		}

		public HelperModules.AnalogProps GetAIScalingInfo(byte pointId)
		{
			return mAIProps[pointId];
		}

		/// <summary>The analogue input panel hands on each input's scaling.</summary>
		public void SetAIScalingInfo(byte pointId, HelperModules.AnalogProps props)
		{
			mAIProps[pointId] = props;
		}

		/// <summary>The analogue output panel hands on each output's scaling.</summary>
		public void SetAOScalingInfo(byte pointId, HelperModules.AnalogProps props)
		{
			mAOProps[pointId] = props;
		}

		/// <summary>The digital input panel hands on which inputs count pulses.</summary>
		public void SetDIPulseCounter(byte pointId, bool isPulseCounter)
		{
			mPulseCounter[pointId] = isPulseCounter;
		}

		public bool AreAnyDIsSpecified() { return AnyNamed(DI); }
		public bool AreAnyDOsSpecified() { return AnyNamed(DO); }
		public bool AreAnyAIsSpecified() { return AnyNamed(AI); }
		public bool AreAnyAOsSpecified() { return AnyNamed(AO); }
		public bool AreAnyCPsSpecified() { return AnyNamed(CP); }

		public Control GetFirstDILabel() { return mNames[DI][0]; }
		public Control GetFirstDOLabel() { return mNames[DO][0]; }
		public Control GetFirstAILabel() { return mNames[AI][0]; }
		public Control GetFirstAOLabel() { return mNames[AO][0]; }
		public Control GetFirstCPLabel() { return mNames[CP][0]; }

		private bool AnyNamed(int kind)
		{
			// Returns true as soon as one label differs from the default label; an all-default
			// kind returns false.
			foreach (Label name in mNames[kind])
			{
				if (name.Text != Constants.DefaultLabel) return true;
			}
			return false;
		}

		private void mtmrPoll_Tick(object sender, EventArgs e)
		{
			// Nothing is sent unless both checks pass, so a hidden panel or a closed port costs no
			// traffic.
			if (!mPacketHandler.IsSerialPortOpen() || mParentForm.GetCurrentPanel() != MainForm.PanelNames.Overview)
				return;
			mPacketHandler.SendReadLiveValues();
			mPacketHandler.SendReadEscalationStates();
		}

		void mPacketHandler_PacketApplicationReadPointNames(byte errorFlags, byte kind, string[] names, string[] units)
		{
			// A reply with error flags is dropped whole, and the labels keep their previous text.
			if (errorFlags != 0) return;
			for (int point = 0; point < names.Length; point++)
			{
				// Rebuilds the same label name that AddRow gives, so UpdatePoint can parse it
				// back.
				mParentForm.expandos_Update(string.Format("lbl{0}_Name{1}", Kinds[kind], point), names[point], units[point], false);
			}
		}

		void mPacketHandler_PacketApplicationReadLiveValues(byte errorFlags, bool[] diLevels, uint[] pulseCounts, bool[] doStates, ushort[] aiRaw, ushort[] aoRaw)
		{
			if (errorFlags != 0) return;
			// One loop fills both DI and DO by diLevels' length, so doStates and pulseCounts are
			// read at the same indexes.
			for (int point = 0; point < diLevels.Length; point++)
			{
				mValues[DI][point].Text = mPulseCounter[point] ? pulseCounts[point].ToString() : OnOff(diLevels[point]);
				mValues[DO][point].Text = OnOff(doStates[point]);
			}
			for (int point = 0; point < aiRaw.Length; point++)
			{
				// Scaling uses whatever props the analogue panels last set, or the defaults if
				// they never did.
				mValues[AI][point].Text = AnalogScaling.RawToScale(aiRaw[point], false, mAIProps[point]).ToString();
				mValues[AO][point].Text = AnalogScaling.RawToScale(aoRaw[point], false, mAOProps[point]).ToString();
			}
			string line = "Values";
			// Covers DI through AO because those indexes run 0 to 3 in a row; CP has no value
			// column. Produces text such as "Values DI0=On DI1=17 …".
			for (int kind = DI; kind <= AO; kind++)
			{
				for (int point = 0; point < Counts[kind]; point++)
				{
					line += string.Format(" {0}{1}={2}", Kinds[kind], point, mValues[kind][point].Text);
				}
			}
			Log(line);
		}

		void mPacketHandler_PacketApplicationReadEscalationStates(byte errorFlags, EscalationState[] diStates, EscalationState[] aiStates, EscalationState[] cpStates)
		{
			if (errorFlags != 0) return;
			// The null slots for DO and AO keep each array at its kind index, and the loop skips
			// them.
			EscalationState[][] states = { diStates, null, aiStates, null, cpStates };
			string line = "Alarms";
			for (int kind = 0; kind < Kinds.Length; kind++)
			{
				if (states[kind] == null) continue;
				for (int point = 0; point < states[kind].Length; point++)
				{
					EscalationState state = states[kind][point];
					mAlarms[kind][point].SetState(state, false);
					line += string.Format(" {0}{1}={2}", Kinds[kind], point,
						state.IsDisabled ? "disabled" : state.IsActive ? string.Format("step{0}:{1}s", state.escalationNo + 1, state.escalationTimeS) : "enabled");
				}
			}
			Log(line);
		}

		/// <summary>While Log Diagnostics is on, a poll's readings go to the day's log file MainForm starts.</summary>
		private void Log(string line)
		{
			if (!mParentForm.LogDiagnostics) return;
			// Appends to a file named by the day, such as 20240115.log, in the diagnostics folder;
			// AppendAllText creates the file if it is absent.
			File.AppendAllText(Path.Combine(mParentForm.LogDiagnosticsPath, DateTime.Now.ToString("yyyyMMdd") + ".log"),
				string.Format("{0} Live Status {1}\n", DateTime.Now.ToString("HH:mm:ss"), line));
		}

		private static string OnOff(bool on)
		{
			return on ? "On" : "Off";
		}

		private void Point_Click(object sender, EventArgs e)
		{
			Label label = (Label)sender;
			// No ToUpper is needed here, because AddRow builds every clickable name with the
			// upper-case kind.
			int kind = Array.IndexOf(Kinds, label.Name.Substring(3, 2));
			// Tag holds the boxed point number that AddRow stored.
			int point = (int)label.Tag;
			// A units label opens its point's panel for a units edit, while the name label opens
			// it for a name edit.
			MainForm.LabelEdit edit = label.Name.Contains("_Units") ? MainForm.LabelEdit.Units : MainForm.LabelEdit.Name;
			mParentForm.ShowPanelFromOverview(Panels[kind], mNames[kind][point].Text, point, edit);
		}

		/// <summary>A point's row: its name, its value, its units (analogue) and its alarm (inputs and control programs).</summary>
		private void AddRow(int kind, int point, int x, int y)
		{
			Label name = new Label();
			name.AutoEllipsis = true;
			name.Cursor = System.Windows.Forms.Cursors.Hand;
			name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
			name.ForeColor = System.Drawing.Color.White;
			name.Location = new System.Drawing.Point(x, y);
			// UpdatePoint and Point_Click parse this format, so changing it breaks both.
			name.Name = string.Format("lbl{0}_Name{1}", Kinds[kind], point);
			name.Size = new System.Drawing.Size(130, 18);
			name.Tag = point;
			name.Text = Constants.DefaultLabel;
			name.Click += new System.EventHandler(this.Point_Click);
			mNames[kind][point] = name;
			Controls.Add(name);

			if (mValues[kind] != null)
			{
				Label value = new Label();
				value.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
				value.ForeColor = System.Drawing.Color.FromArgb(214, 223, 150);
				// The columns sit at fixed offsets from the name: value at +135, units at +205 and
				// alarm at +262, raised 4 px.
				value.Location = new System.Drawing.Point(x + 135, y);
				value.Name = string.Format("lbl{0}_Value{1}", Kinds[kind], point);
				value.Size = new System.Drawing.Size(70, 18);
				mValues[kind][point] = value;
				Controls.Add(value);
			}

			if (mUnits[kind] != null)
			{
				Label units = new Label();
				units.Cursor = System.Windows.Forms.Cursors.Hand;
				units.Font = name.Font;
				units.ForeColor = System.Drawing.Color.White;
				units.Location = new System.Drawing.Point(x + 205, y);
				units.Name = string.Format("lbl{0}_Units{1}", Kinds[kind], point);
				units.Size = new System.Drawing.Size(55, 18);
				units.Tag = point;
				units.Text = Constants.DefaultUnits;
				units.Click += new System.EventHandler(this.Point_Click);
				mUnits[kind][point] = units;
				Controls.Add(units);
			}

			if (mAlarms[kind] != null)
			{
				AlarmStatus alarm = new AlarmStatus();
				alarm.Location = new System.Drawing.Point(x + 262, y - 4);
				alarm.Name = string.Format("as{0}_Alarm{1}", Kinds[kind], point);
				mAlarms[kind][point] = alarm;
				Controls.Add(alarm);
			}
		}

		private void InitializeComponent()
		{
			this.lblDIHeading = new System.Windows.Forms.Label();
			this.lblDOHeading = new System.Windows.Forms.Label();
			this.lblAIHeading = new System.Windows.Forms.Label();
			this.lblAOHeading = new System.Windows.Forms.Label();
			this.lblCPHeading = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblDIHeading
			// 
			this.lblDIHeading.AutoSize = true;
			this.lblDIHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDIHeading.ForeColor = System.Drawing.Color.Gold;
			this.lblDIHeading.Location = new System.Drawing.Point(10, 10);
			this.lblDIHeading.Name = "lblDIHeading";
			this.lblDIHeading.Size = new System.Drawing.Size(104, 16);
			this.lblDIHeading.TabIndex = 0;
			this.lblDIHeading.Text = "Digital Inputs";
			// 
			// lblDOHeading
			// 
			this.lblDOHeading.AutoSize = true;
			this.lblDOHeading.Font = this.lblDIHeading.Font;
			this.lblDOHeading.ForeColor = System.Drawing.Color.Gold;
			this.lblDOHeading.Location = new System.Drawing.Point(360, 10);
			this.lblDOHeading.Name = "lblDOHeading";
			this.lblDOHeading.Size = new System.Drawing.Size(113, 16);
			this.lblDOHeading.TabIndex = 1;
			this.lblDOHeading.Text = "Digital Outputs";
			// 
			// lblAIHeading
			// 
			this.lblAIHeading.AutoSize = true;
			this.lblAIHeading.Font = this.lblDIHeading.Font;
			this.lblAIHeading.ForeColor = System.Drawing.Color.Gold;
			this.lblAIHeading.Location = new System.Drawing.Point(10, 210);
			this.lblAIHeading.Name = "lblAIHeading";
			this.lblAIHeading.Size = new System.Drawing.Size(122, 16);
			this.lblAIHeading.TabIndex = 2;
			this.lblAIHeading.Text = "Analogue Inputs";
			// 
			// lblAOHeading
			// 
			this.lblAOHeading.AutoSize = true;
			this.lblAOHeading.Font = this.lblDIHeading.Font;
			this.lblAOHeading.ForeColor = System.Drawing.Color.Gold;
			this.lblAOHeading.Location = new System.Drawing.Point(360, 210);
			this.lblAOHeading.Name = "lblAOHeading";
			this.lblAOHeading.Size = new System.Drawing.Size(131, 16);
			this.lblAOHeading.TabIndex = 3;
			this.lblAOHeading.Text = "Analogue Outputs";
			// 
			// lblCPHeading
			// 
			this.lblCPHeading.AutoSize = true;
			this.lblCPHeading.Font = this.lblDIHeading.Font;
			this.lblCPHeading.ForeColor = System.Drawing.Color.Gold;
			this.lblCPHeading.Location = new System.Drawing.Point(10, 290);
			this.lblCPHeading.Name = "lblCPHeading";
			this.lblCPHeading.Size = new System.Drawing.Size(132, 16);
			this.lblCPHeading.TabIndex = 4;
			this.lblCPHeading.Text = "Control Programs";
			// 
			// DisplayOverview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
			this.Controls.Add(this.lblCPHeading);
			this.Controls.Add(this.lblAOHeading);
			this.Controls.Add(this.lblAIHeading);
			this.Controls.Add(this.lblDOHeading);
			this.Controls.Add(this.lblDIHeading);
			this.Name = "DisplayOverview";
			this.Size = new System.Drawing.Size(613, 456);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
