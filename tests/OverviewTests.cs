/*
 * Checks the Live Status panel (DisplayOverview) against the device stub: polling only while it is
 * shown, how raw inputs are shown and logged, alarm states, reading point names, and clicks that
 * open a point's panel. Inputs reach the stub as lines such as "DI2 1" written into its inputs
 * file, which it reads as it answers. Private members are reached by reflection through App, Ui
 * and SetField.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using Xunit;

namespace Tests
{
	public class OverviewTests
	{
		private static string Text(DisplayOverview overview, string label)
		{
			// Controls are found by name; a name not in the panel gives null, and reading Text
			// then throws.
			return overview.Controls[label].Text;
		}

		private static void SetField(App app, string field, object value)
		{
			typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app.Form, value);
		}

		/// <summary>Values come from the device once a second while Live Status is on show, and go to the diagnostics log.</summary>
		[Fact]
		public void PollShowsTheDeviceValuesWhileShown()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				DisplayOverview overview = app.Get<DisplayOverview>("mDisplayOverview");
				// Input 2 on, pulse counter 5 at 7, output 3 on, and both analogue points at their
				// raw 1023.
				File.WriteAllText(device.Inputs, "DI2 1\nPC5 7\nDO3 1\nAI0 1023\nAO1 1023\n");
				// DI5 counts pulses, so it shows its count, 7, rather than On or Off.
				overview.SetDIPulseCounter(5, true);
				AnalogProps props = new AnalogProps();
				props.IsScaling = true;
				props.ScaleHigh = 100;
				// With scaling and ScaleHigh 100, the raw 1023 shows as 100 and a raw 0 as 0.
				overview.SetAIScalingInfo(0, props);
				string logDir = device.Port + ".logs";
				Directory.CreateDirectory(logDir);
				// Diagnostics go to a folder beside the pty, into a file named after today's date.
				SetField(app, "_logDiagPath", logDir);
				SetField(app, "_logDiagnostics", true);

				// Not on show: no poll.
				Ui.Pump(1500);
				Assert.Equal("", Text(overview, "lblDI_Value2"));

				Ui.Call(app.Form, "tiOverview_Click", null, EventArgs.Empty);
				Assert.True(Ui.WaitFor(() => Text(overview, "lblDI_Value2") == "On", 3000));
				// Inputs the file does not list read as off, so DI0 shows Off.
				Assert.Equal("Off", Text(overview, "lblDI_Value0"));
				Assert.Equal("7", Text(overview, "lblDI_Value5"));
				Assert.Equal("On", Text(overview, "lblDO_Value3"));
				Assert.Equal("100", Text(overview, "lblAI_Value0"));
				// AO1 has no scaling, so its raw value shows as is.
				Assert.Equal("1023", Text(overview, "lblAO_Value1"));
				AlarmStatus alarm = (AlarmStatus)overview.Controls["asDI_Alarm2"];
				// No alarm is enabled on DI2, so its status settles on Disabled.
				Assert.True(Ui.WaitFor(() => Ui.Field<AlarmStatus.STATE>(alarm, "_oldState") == AlarmStatus.STATE.Disabled));

				File.WriteAllText(device.Inputs, "DI2 0\nAI0 0\n");
				// Waiting on AI0 to change shows that a later poll has been applied before DI2 is
				// checked.
				Assert.True(Ui.WaitFor(() => Text(overview, "lblAI_Value0") == "0", 3000));
				Assert.Equal("Off", Text(overview, "lblDI_Value2"));
				string log = File.ReadAllText(Path.Combine(logDir, DateTime.Now.ToString("yyyyMMdd") + ".log"));
				// The log records each input's shown value, DI5 as its count, and alarm states in
				// lowercase.
				Assert.Contains("DI2=On DI3=Off DI4=Off DI5=7", log);
				Assert.Contains("AI0=0", log);
				Assert.Contains("DI2=disabled", log);
			}
		}

		/// <summary>An alarm enabled on the digital input's panel shows active once the input meets its trigger.</summary>
		[Fact]
		public void AnEnabledAlarmShowsActiveWhenItsInputTriggers()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				DisplayOverview overview = app.Get<DisplayOverview>("mDisplayOverview");
				// Clicking the DI1 name opens its digital-input panel, so the two flags below
				// apply to point 1.
				Ui.Call(overview.Controls["lblDI_Name1"], "OnClick", EventArgs.Empty);
				DisplayDigitalInput digitalInput = app.Get<DisplayDigitalInput>("mDisplayDigitalInput");
				Ui.Call(Ui.Field<BooleanLabel>(digitalInput, "lblAlarmEnabled"), "OnClick", EventArgs.Empty);
				Ui.Call(Ui.Field<BooleanLabel>(digitalInput, "lblSendSMSOn"), "OnClick", EventArgs.Empty);
				// Settle lets the alarm settings reach the device before Live Status polls them.
				app.Settle();
				Ui.Call(app.Form, "tiOverview_Click", null, EventArgs.Empty);
				AlarmStatus alarm = (AlarmStatus)overview.Controls["asDI_Alarm1"];
				Assert.True(Ui.WaitFor(() => Ui.Field<AlarmStatus.STATE>(alarm, "_oldState") == AlarmStatus.STATE.Enabled, 3000));

				// Input 1 going on meets the trigger, so the status moves from Enabled to Esc1.
				File.WriteAllText(device.Inputs, "DI1 1\n");
				Assert.True(Ui.WaitFor(() => Ui.Field<AlarmStatus.STATE>(alarm, "_oldState") == AlarmStatus.STATE.Esc1, 3000));
			}
		}

		/// <summary>The read sequence's first step reads the names the device holds into the overview and the side bar.</summary>
		[Fact]
		public void NamesAreReadWithTheSystemStepAndListedForOtherPanels()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				// The name is written to the device directly, so only a read can bring it into the
				// panels.
				app.Link.SendWriteDigitalOutputName(3, "Pump");
				app.Settle();
				SetField(app, "_loadRTUData", true);
				// One tick with _loadRTUData set runs the read sequence's first step.
				Ui.Call(app.Form, "LoadData_Tick", null, EventArgs.Empty);
				app.Settle();

				DisplayOverview overview = app.Get<DisplayOverview>("mDisplayOverview");
				Assert.Equal("Pump", overview.GetDOName(3));
				// true lists only named outputs; false lists all eight.
				Assert.Equal(new[] { "Pump" }, overview.GetOutputNames(true));
				Assert.Equal(8, overview.GetOutputNames(false).Length);
				Assert.Equal(3, overview.GetOutputPointId("Pump"));
				Assert.True(overview.AreAnyDOsSpecified());
				Assert.False(overview.AreAnyDIsSpecified());
				// Only the named output gets a side-bar item, keyed by its label's name.
				XPExplorerBar.Expando side = app.Get<XPExplorerBar.Expando>("expandoDO");
				Assert.Single(side.Items);
				Assert.Equal("lblDO_Name3", side.Items[0].Name);
				Assert.Equal("Pump", side.Items[0].Text);
			}
		}

		/// <summary>A name opens its point's panel with the name being edited; units open the analogue panel.</summary>
		[Fact]
		public void ClickingANameOpensThePointInNameEdit()
		{
			using (App app = new App())
			{
				DisplayOverview overview = app.Get<DisplayOverview>("mDisplayOverview");
				// With no device, the name is set as a read would set it.
				app.Form.expandos_Update("lblDO_Name6", "Siren", string.Empty);
				Ui.Call(overview.Controls["lblDO_Name6"], "OnClick", EventArgs.Empty);
				Assert.Equal(MainForm.PanelNames.DigitalOutput, app.Form.GetCurrentPanel());
				DisplayDigitalOutput digitalOutput = app.Get<DisplayDigitalOutput>("mDisplayDigitalOutput");
				EditLabel name = Ui.Field<EditLabel>(digitalOutput, "lblPointName");
				Assert.Equal("Siren", name.Text);
				// A running _tmrStart means the name edit is about to begin.
				Assert.True(Ui.Field<Timer>(name, "_tmrStart").Enabled);
				// The label is zero-based and the title one-based: lblDO_Name6 is Digital Output
				// 7.
				Assert.Equal("Digital Output 7", Ui.Field<Label>(digitalOutput, "lblPointTitle").Text);

				Ui.Call(overview.Controls["lblAI_Units1"], "OnClick", EventArgs.Empty);
				Assert.Equal(MainForm.PanelNames.AnalogInput, app.Form.GetCurrentPanel());
			}
		}
	}
}
