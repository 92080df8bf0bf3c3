/*
 * Builds a control program on the panel's drawing canvas with simulated mouse presses and by
 * filling boxes as their dialogs would, then checks what a simulated device receives. It also
 * checks that a second App reads the program back and redraws it, that an INI file keeps it, and
 * that the canvas refuses some connections. Build and AssertDrawn work as a pair: AssertDrawn
 * checks exactly the picture Build makes, whether it comes back from the device or from the file.
 * The fixed canvas points below only fit the layout that Open leaves on screen, so a layout change
 * moves every drag target. The last test checks the text shown for each kind of condition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Prodige.Drawing;
using SMSRTUConfig;
using SMSRTUConfig.ControlProgram;
using SMSRTUConfig.HelperModules;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using Xunit;

namespace Tests
{
	public class ControlProgramTests
	{
		// Canvas points of the drawing: condition n's out-connector, gate 0, its connectors, the outcome's in-connector.
		private static readonly System.Drawing.Point Gate = new System.Drawing.Point(325, 55);
		private static readonly System.Drawing.Point GateIn = new System.Drawing.Point(300, 55);
		private static readonly System.Drawing.Point GateOut = new System.Drawing.Point(350, 55);
		private static readonly System.Drawing.Point ResultIn = new System.Drawing.Point(430, 165);
		/// <summary>
		/// Condition boxes are stacked 40 pixels apart from y 25, so ConditionOut(0) is (230, 25)
		/// and ConditionOut(1) is (230, 65).
		/// </summary>
		private static System.Drawing.Point ConditionOut(int n) { return new System.Drawing.Point(230, 25 + 40 * n); }

		private static DisplayControlPrograms Open(App app)
		{
			DisplayControlPrograms panel = app.Get<DisplayControlPrograms>("mDisplayControlPrograms");
			// Runs MainForm's own initialise step for the panel, so a connected App reads the
			// program from the device here before the panel is shown.
			Ui.Call(app.Form, "InitialisePanel", panel);
			app.Settle();
			// The panel is shown under the name it already holds, which after a read is the
			// device's name for the program.
			app.Form.ShowPanelFromOverview(MainForm.PanelNames.Control, Ui.Field<EditLabel>(panel, "lblPointName").Text, 0, MainForm.LabelEdit.None);
			return panel;
		}

		private static void Drag(DisplayControlPrograms panel, System.Drawing.Point from, System.Drawing.Point to)
		{
			Canvas canvas = Ui.Field<Canvas>(panel, "canvas");
			// A press and a release at the same point act as a click, and at different points they
			// act as a drag that draws a line between connectors.
			Ui.Call(canvas, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
			Ui.Call(canvas, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
			// The short pump lets the canvas handle the mouse messages before the next drag
			// starts.
			Ui.Pump(50);
		}

		/// <summary>What the condition dialog leaves in a box when OK is pressed.</summary>
		private static void SetCondition(DisplayControlPrograms panel, int n, CPCondition condition)
		{
			BoxLabel box = Ui.Field<BoxLabel[]>(panel, "mConditionBoxes")[n];
			// The box is filled first and the completion handler runs second, the order in which
			// the dialog's OK would leave them.
			box.EncodedCondition = condition;
			Ui.Call(panel, "Box_LabelBoxSelectComplete", box);
		}

		private static CPCondition Condition(CPCondition.CONDITIONTYPE type, byte point, byte di, ushort ai1, ushort ai2, uint pc)
		{
			CPCondition c = new CPCondition();
			c.Condition = type; c.PointNumber = point; c.DITrigger = di; c.AITrigger1 = ai1; c.AITrigger2 = ai2; c.PCTrigger = pc;
			return c;
		}

		/// <summary>Two conditions into an OR gate, the gate into the outcome: switch this device's output 3 on.</summary>
		private static void Build(DisplayControlPrograms panel)
		{
			EditLabel name = Ui.Field<EditLabel>(panel, "lblPointName");
			name.Text = "Pump logic";
			// Setting the label's text alone does not reach the program; the validated handler is
			// what stores the name.
			Ui.Call(panel, "lblPointName_EditLabelValidated", name.Text, null);
			Ui.Call(Ui.Field<BooleanLabel>(panel, "lblEnabled"), "OnClick", EventArgs.Empty);
			Ui.Call(Ui.Field<BooleanLabel>(panel, "lblEventAlarm"), "OnClick", EventArgs.Empty);
			// Condition 0 watches DI2 for trigger value 1, and condition 1 watches AI0 for a raw
			// value above 500; the same pair appears in the theory rows below.
			SetCondition(panel, 0, Condition(CPCondition.CONDITIONTYPE.IFDI, 2, 1, 0, 0, 0));
			SetCondition(panel, 1, Condition(CPCondition.CONDITIONTYPE.IFAN, 0, 0, 500, 0, 0));
			// One click on an unplaced gate makes it an AND gate (the last test shows this), and a
			// second click on the same gate turns it to OR, which AssertDrawn expects.
			Drag(panel, Gate, Gate);
			Drag(panel, Gate, Gate);
			// Both conditions' out-connectors are dragged to the gate's one in-connector, so the
			// gate has two inputs.
			Drag(panel, ConditionOut(0), GateIn);
			Drag(panel, ConditionOut(1), GateIn);
			Escalation step = new Escalation();
			// A single step with no delay, for this device, with action 1 on digital output 3.
			step.timeDelayS = 0; step.userId = Constants.LocalRTUId; step.RTUAction = 1; step.RTUDigitalOutputId = 3;
			BoxLabel result = Ui.Field<BoxLabel>(panel, "mResultBox");
			// The outcome holds four escalation steps, so the other three are left as empty ones.
			result.ResultEscalation = new Escalation[] { step, new Escalation(), new Escalation(), new Escalation() };
			result.ResultSendSMSonRTN = true;
			Ui.Call(panel, "Box_LabelBoxSelectComplete", result);
			// The outcome is filled before the line is drawn, so the gate connects to a box that
			// already holds its action.
			Drag(panel, GateOut, ResultIn);
		}

		private static void AssertDrawn(DisplayControlPrograms panel)
		{
			BoxLabel[] conditions = Ui.Field<BoxLabel[]>(panel, "mConditionBoxes");
			BoxAndOr gate = Ui.Field<BoxAndOr[]>(panel, "mGateBoxes")[0];
			BoxLabel result = Ui.Field<BoxLabel>(panel, "mResultBox");
			Assert.Equal("Pump logic", Ui.Field<EditLabel>(panel, "lblPointName").Text);
			Assert.True(Ui.Field<BooleanLabel>(panel, "lblEnabled").LabelValue);
			Assert.True(Ui.Field<BooleanLabel>(panel, "lblEventAlarm").LabelValue);
			Assert.Equal(CPCondition.CONDITIONTYPE.IFDI, conditions[0].EncodedCondition.Condition);
			Assert.Equal(500, conditions[1].EncodedCondition.AITrigger1);
			// GetConnectedElement returns the box a connector's line ends on; both conditions must
			// end on the same gate object.
			Assert.Same(gate, conditions[0].GetConnectedElement());
			Assert.Same(gate, conditions[1].GetConnectedElement());
			Assert.Equal(Level1Gate.GATEVALUE.OR, gate.GateType);
			Assert.Same(result, gate.GetConnectedElement());
			Assert.Equal(3, result.ResultEscalation[0].RTUDigitalOutputId);
			Assert.True(result.ResultSendSMSonRTN);
			// After two conditions are placed, the next spare box, index 2, is shown and index 3
			// stays hidden.
			Assert.True(conditions[2].Visible && !conditions[3].Visible);
		}

		private static Dictionary<string, object> Item(object list, int i)
		{
			// The device's lists hold one dictionary per entry, so this reads entry i of any of
			// the program's lists.
			return (Dictionary<string, object>)((IList)list)[i];
		}

		[Fact]
		public void ProgramGoesToTheDeviceAndReadRedrawsIt()
		{
			using (Device device = new Device())
			{
				using (App app = new App())
				{
					app.Connect(device);
					Build(Open(app));
					app.Settle();
					Dictionary<string, object> state = device.State();
					Dictionary<string, object> cp = Item(state["cp"], 0);
					// The program's name is kept in the shared names list under "CP", not in the
					// program's own entry.
					Assert.Equal("Pump logic", ((IList)((Dictionary<string, object>)state["names"])["CP"])[0]);
					Assert.Equal(true, cp["enabled"]);
					Assert.Equal(true, cp["alarm"]);
					Assert.Equal(1, Item(cp["conditions"], 0)["type"]);
					Assert.Equal(2, Item(cp["conditions"], 0)["point"]);
					Assert.Equal(500, Item(cp["conditions"], 1)["ai1"]);
					// On the device the OR gate is stored as value 2.
					Assert.Equal(2, Item(cp["gates"], 0)["value"]);
					Assert.Equal(3, Item(cp["gates"], 0)["inputs"]);
					Assert.Equal(true, Item(cp["gates"], 0)["to_result"]);
					// Both conditions feed the gate rather than the outcome, so the outcome has no
					// direct inputs and the gate is marked as going to it.
					Assert.Equal(0, cp["result_inputs"]);
					// The step was built with Constants.LocalRTUId, which the device stores as
					// user 10.
					Assert.Equal(10, Item(cp["result"], 0)["user"]);
					Assert.Equal(1, Item(cp["result"], 0)["action"]);
					Assert.Equal(true, cp["return_to_normal"]);
				}
				using (App app = new App())
				{
					app.Connect(device);
					// A fresh App reads the program during Open and must redraw the same picture
					// Build made.
					AssertDrawn(Open(app));
				}
			}
		}

		[Fact]
		public void Q48FileKeepsTheProgram()
		{
			string file = Path.GetTempFileName();
			using (App app = new App())
			{
				// No device is connected, so the program exists only in the panel until it is
				// saved to the file.
				Build(Open(app));
				app.Get<DisplayControlPrograms>("mDisplayControlPrograms").SaveToDisk(new IniFile(file));
			}
			using (App app = new App())
			{
				DisplayControlPrograms panel = Open(app);
				// The program is loaded into a panel that Open has already shown, and the redraw
				// has to follow the file.
				panel.LoadFromDisk(new IniFile(file));
				AssertDrawn(panel);
			}
			File.Delete(file);
		}

		[Fact]
		public void LinesEndOnlyOnGlowingConnectorsAndALineLetGoElsewhereIsRemoved()
		{
			using (App app = new App())
			{
				DisplayControlPrograms panel = Open(app);
				Build(panel);
				BoxAndOr[] gates = Ui.Field<BoxAndOr[]>(panel, "mGateBoxes");
				// The spare gate below the placed one is shown and placed by a click.
				Assert.True(gates[1].Visible && !gates[2].Visible);
				// The spare gate sits 75 pixels below gate 0, so clicking at (325, 130) places it
				// as an AND gate.
				Drag(panel, new System.Drawing.Point(325, 130), new System.Drawing.Point(325, 130));
				Assert.Equal(Level1Gate.GATEVALUE.AND, gates[1].GateType);
				// A gate does not feed another gate: the line is dropped.
				Drag(panel, new System.Drawing.Point(350, 130), GateIn);
				Assert.Null(gates[1].GetConnectedElement());
				// A condition moved straight onto the outcome, then let go on empty canvas.
				BoxLabel condition = Ui.Field<BoxLabel[]>(panel, "mConditionBoxes")[1];
				Drag(panel, ConditionOut(1), ResultIn);
				// A condition may go straight to the outcome without a gate.
				Assert.Same(Ui.Field<BoxLabel>(panel, "mResultBox"), condition.GetConnectedElement());
				// Letting go at (600, 320), on empty canvas, removes the line instead of keeping
				// it.
				Drag(panel, ConditionOut(1), new System.Drawing.Point(600, 320));
				Assert.Null(condition.GetConnectedElement());
				// A condition cleared in its dialog leaves the spare box in its place.
				SetCondition(panel, 0, new CPCondition());
				Assert.True(Ui.Field<BoxLabel[]>(panel, "mConditionBoxes")[0].Visible && !Ui.Field<BoxLabel[]>(panel, "mConditionBoxes")[2].Visible);
			}
		}

		/// <summary>
		/// Each row gives a condition's fields and the text expected for it. Percentage kinds read
		/// the raw value on a 0 to 1023 scale, so 512 shows as 50% and 1023 as 100%. The IFAT row
		/// with 870 shows as 14:30, which is 14 × 60 + 30 minutes, and an empty condition gives an
		/// empty string.
		/// </summary>
		[Theory]
		[InlineData(CPCondition.CONDITIONTYPE.IFDI, 2, 1, 0, 0, 0, "When DI2 goes on")]
		[InlineData(CPCondition.CONDITIONTYPE.IFDI, 2, 0, 0, 0, 0, "When DI2 goes off")]
		[InlineData(CPCondition.CONDITIONTYPE.IFAN, 0, 0, 500, 0, 0, "When AI0 goes above 500")]
		[InlineData(CPCondition.CONDITIONTYPE.IFANP, 1, 0, 512, 0, 0, "When AI1 goes above 50%")]
		[InlineData(CPCondition.CONDITIONTYPE.IFAL, 0, 0, 100, 0, 0, "When AI0 goes below 100")]
		[InlineData(CPCondition.CONDITIONTYPE.IFALP, 0, 0, 1023, 0, 0, "When AI0 goes below 100%")]
		[InlineData(CPCondition.CONDITIONTYPE.IFANL, 0, 0, 100, 200, 0, "When AI0 falls between 100 and 200")]
		[InlineData(CPCondition.CONDITIONTYPE.IFANLP, 0, 0, 0, 1023, 0, "When AI0 falls between 0% and 100%")]
		[InlineData(CPCondition.CONDITIONTYPE.IFAX, 0, 0, 100, 200, 0, "When AI0 falls outside 100 and 200")]
		[InlineData(CPCondition.CONDITIONTYPE.IFAXP, 0, 0, 0, 1023, 0, "When AI0 falls outside 0% and 100%")]
		[InlineData(CPCondition.CONDITIONTYPE.IFPC1, 3, 0, 0, 0, 40, "When PC3 is below 40")]
		[InlineData(CPCondition.CONDITIONTYPE.IFPC2, 3, 0, 0, 0, 70000, "When PC3 goes above 70000")]
		[InlineData(CPCondition.CONDITIONTYPE.IFAT, 6, 4, 0, 0, 0, "At midnight Monday")]
		[InlineData(CPCondition.CONDITIONTYPE.IFAT, 7, 0, 870, 0, 0, "On weekdays 14:30")]
		[InlineData(CPCondition.CONDITIONTYPE.NONE, 0, 0, 0, 0, 0, "")]
		public void ConditionToTextForEachKind(CPCondition.CONDITIONTYPE type, byte point, byte di, ushort ai1, ushort ai2, uint pc, string text)
		{
			using (App app = new App())
			{
				// ConditionToText is static but takes the running App's overview panel along with
				// the condition.
				Assert.Equal(text, frmEditCondition.ConditionToText(Condition(type, point, di, ai1, ai2, pc), app.Get<DisplayOverview>("mDisplayOverview")));
			}
		}
	}
}
