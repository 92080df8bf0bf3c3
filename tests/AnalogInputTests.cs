/*
 * Tests the analogue input settings: the scaled/raw conversions in AnalogScaling, and round trips
 * of a point's settings from the DisplayAnalogInput panel to a Device and back, and to a .Q48 INI
 * file and back. The helpers drive the panel's private controls and handlers through Ui, in the
 * same order a user's clicks and edits would run. Device-side checks read device.State(), and each
 * comes after app.Settle(). Each read-back uses a second App, so the values must come from the
 * device or the file and not from the first App's memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using VellazaSerialComms;
using VellazaSerialComms.INI;
using Xunit;

namespace Tests
{
	public class AnalogInputTests
	{
		/// <summary>
		/// Opens the analogue input panel for the given zero-based point from the overview, then
		/// returns the panel instance the form holds.
		/// </summary>
		private static DisplayAnalogInput Open(App app, int point)
		{
			app.Form.ShowPanelFromOverview(MainForm.PanelNames.AnalogInput, Constants.DefaultLabel, point, MainForm.LabelEdit.None);
			return app.Get<DisplayAnalogInput>("mDisplayAnalogInput");
		}

		/// <summary>
		/// Raises the BooleanLabel's OnClick, as a mouse click on that label would.
		/// </summary>
		private static void Click(DisplayAnalogInput panel, string label)
		{
			Ui.Call(Ui.Field<BooleanLabel>(panel, label), "OnClick", EventArgs.Empty);
		}

		/// <summary>Types into an EditLabel and presses Enter, as a user edits it.</summary>
		private static void Edit(DisplayAnalogInput panel, string label, string text)
		{
			// Runs the label's click handler to start editing, puts the text into its inner
			// txtEdit box, then calls EndEdit(false) to commit the edit.
			EditLabel edit = Ui.Field<EditLabel>(panel, label);
			Ui.Call(edit, "EditLabel_Click", null, EventArgs.Empty);
			Ui.Field<TextBox>(edit, "txtEdit").Text = text;
			Ui.Call(edit, "EndEdit", false);
		}

		private static string Text(DisplayAnalogInput panel, string control)
		{
			return Ui.Field<Control>(panel, control).Text;
		}

		/// <summary>Reads the whole analogue input configuration back from the device, as a new session does.</summary>
		private static DisplayAnalogInput ReadBack(App app, Device device)
		{
			app.Connect(device);
			DisplayAnalogInput panel = app.Get<DisplayAnalogInput>("mDisplayAnalogInput");
			panel.LoadRTUData();
			app.Settle();
			return Open(app, 0);
		}

		/// <summary>
		/// device.State()["ai"] is an ArrayList with one dictionary per input, indexed by point
		/// number.
		/// </summary>
		private static Dictionary<string, object> Input(Device device, int point)
		{
			return (Dictionary<string, object>)((ArrayList)device.State()["ai"])[point];
		}

		private static AnalogProps Scaled(double low, double high)
		{
			AnalogProps props = new AnalogProps();
			props.IsScaling = true;
			props.ScaleLow = low;
			props.ScaleHigh = high;
			return props;
		}

		[Fact]
		public void ScalingConvertsBothWays()
		{
			// On a 0..5 scale, 4 is 4/5 of 1023 = 818.4, stored as 818; the raw 818 reads back as
			// exactly 4.0.
			AnalogProps tank = Scaled(0, 5);
			Assert.Equal(818, AnalogScaling.ScaleToRaw(4, false, tank));
			Assert.Equal(4.0, AnalogScaling.RawToScale(818, false, tank));
			// 7 lies beyond the top of the scale, so the result is held at 1023.
			Assert.Equal(1023, AnalogScaling.ScaleToRaw(7, false, tank));
			// Below zero, and a reading between whole units keeps the decimals that tell it apart.
			AnalogProps temp = Scaled(-20, 80);
			Assert.Equal(0, AnalogScaling.ScaleToRaw(-20, false, temp));
			Assert.Equal(30.0, AnalogScaling.RawToScale(AnalogScaling.ScaleToRaw(30, false, temp), false, temp));
			// 600/1023*5 is about 2.9326, and the expected value keeps it to three decimals.
			Assert.Equal(2.933, AnalogScaling.RawToScale(600, false, tank));

			// Percent of the range, whatever the scaling.
			Assert.Equal(512, AnalogScaling.ScaleToRaw(50, true, tank));
			Assert.Equal(50.0, AnalogScaling.RawToScale(512, true, temp));

			// An unscaled input is in raw counts.
			AnalogProps raw = new AnalogProps();
			Assert.Equal(300, AnalogScaling.ScaleToRaw(300, false, raw));
			Assert.Equal(300.0, AnalogScaling.RawToScale(300, false, raw));
		}

		[Fact]
		public void SettingsGoToTheDeviceAndReadBackAfterARestart()
		{
			using (Device device = new Device())
			{
				using (App app = new App())
				{
					app.Connect(device);
					DisplayAnalogInput panel = Open(app, 0);
					Edit(panel, "lblPointName", "Tank");
					Edit(panel, "lblUnits", "m");
					Click(panel, "lblIsScaling");
					Edit(panel, "lblScaleHigh", "5");
					Click(panel, "lblAlarmEnabled");
					Click(panel, "lblEventAlarm");
					Ui.Field<ComboBox>(panel, "cmbCondition").SelectedIndex = 0;
					Edit(panel, "lblTrigger", "4");
					EscSequence steps = Ui.Field<EscSequence>(panel, "escSequence");
					// Index 1 of the user list is expected to store Constants.LocalRTUId, as the
					// assert on the escalation step's user checks.
					Ui.Field<ComboBox>(steps, "cmbUser1").SelectedIndex = 1;   // this device
					Ui.Field<ComboBox>(steps, "cmbWhen1").SelectedItem = "Immediate";
					Click(panel, "lblSMSRTN");
					Click(panel, "lblPerSend");
					Ui.Field<ComboBox>(panel, "cmbPerWhen").SelectedIndex = 1;
					app.Settle();

					Assert.Equal("Tank", ((ArrayList)((Dictionary<string, object>)device.State()["names"])["AI"])[0]);
					Assert.Equal("m", ((ArrayList)((Dictionary<string, object>)device.State()["units"])["AI"])[0]);
					Dictionary<string, object> ai = Input(device, 0);
					// The percent flag is not set here, because the condition was picked by index
					// 0 and the trigger was entered in scaled units.
					Assert.True((bool)ai["scaled"] && (bool)ai["alarm_enabled"] && (bool)ai["alarm"] && (bool)ai["above"]);
					Assert.True((bool)ai["return_to_normal"] && (bool)ai["periodic"]);
					Assert.Equal(0, ai["scale_low"]);
					Assert.Equal(5, ai["scale_high"]);
					// The trigger of 4 m on the 0..5 scale goes to the device as raw counts: 818,
					// the same number as in ScalingConvertsBothWays.
					Assert.Equal(818, ai["trigger_raw"]);
					Assert.Equal(1, ai["periodic_when"]);
					Dictionary<string, object> step = (Dictionary<string, object>)((ArrayList)ai["escalation"])[0];
					// "Immediate" in cmbWhen1 is stored as a delay of 0.
					Assert.Equal(0, step["delay"]);
					Assert.Equal(Constants.LocalRTUId, step["user"]);
					string rtuName = app.Get<DisplaySystem>("mDisplaySystem").GetRTUName();
					// The example message is built from the RTU name, the point name, the
					// condition, the trigger and the units.
					Assert.Equal(rtuName + ": Alarm - Tank has gone above 4 m", Text(panel, "lblExMessage"));
				}

				using (App app = new App())
				{
					// A fresh App loads everything from the device, so these values prove what the
					// device kept.
					DisplayAnalogInput panel = ReadBack(app, device);
					Assert.Equal("Tank", Text(panel, "lblPointName"));
					Assert.Equal("m", Text(panel, "lblUnits"));
					Assert.Equal("4", Text(panel, "lblTrigger"));
					Assert.True(panel.IsPeriodic());
					// The overview hands the scaling on to Live Status and control programs.
					AnalogProps props = app.Get<DisplayOverview>("mDisplayOverview").GetAIScalingInfo(0);
					Assert.True(props.IsScaling);
					Assert.Equal(5.0, props.ScaleHigh);
					Assert.Equal("m", props.Units);
				}
			}
		}

		[Fact]
		public void PercentTriggerIsKeptOnTheDeviceAndInTheFile()
		{
			// A unique temporary file name, so tests do not share files. The finally block deletes
			// it even when an assert fails.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".Q48");
			try
			{
				using (Device device = new Device())
				{
					using (App app = new App())
					{
						app.Connect(device);
						DisplayAnalogInput panel = Open(app, 0);
						Click(panel, "lblIsScaling");
						Edit(panel, "lblScaleHigh", "5");
						Ui.Field<ComboBox>(panel, "cmbCondition").SelectedItem = "goes above (%)";
						Edit(panel, "lblTrigger", "50");
						app.Settle();
						Dictionary<string, object> ai = Input(device, 0);
						Assert.True((bool)ai["percent"] && (bool)ai["above"]);
						// 50% of 0..1023 is 511.5, rounded to even; the device still holds raw counts.
						Assert.Equal(512, ai["trigger_raw"]);
						Assert.EndsWith("has gone above 50%", Text(panel, "lblExMessage"));
						panel.SaveToDisk(new IniFile(path));
					}
					using (App app = new App())
					{
						DisplayAnalogInput panel = ReadBack(app, device);
						Assert.Equal("goes above (%)", Ui.Field<ComboBox>(panel, "cmbCondition").Text);
						Assert.Equal("50", Text(panel, "lblTrigger"));
					}
				}
				// This App never connects, so the condition and trigger below can only have come
				// from the saved file.
				using (App app = new App())
				{
					DisplayAnalogInput panel = app.Get<DisplayAnalogInput>("mDisplayAnalogInput");
					panel.LoadFromDisk(new IniFile(path));
					Open(app, 0);
					Assert.Equal("goes above (%)", Ui.Field<ComboBox>(panel, "cmbCondition").Text);
					Assert.Equal("50", Text(panel, "lblTrigger"));
					// The file restores the raw count as well as the percent shown, so 50% still
					// maps to 512.
					Assert.Equal(512, Ui.Field<AnalogInputSettings[]>(panel, "mSettings")[0].TriggerRaw);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void NewScalingKeepsTheTriggerInScaledUnits()
		{
			using (App app = new App())
			{
				DisplayAnalogInput panel = Open(app, 1);
				Edit(panel, "lblTrigger", "40");
				// Before scaling is switched on, the trigger is taken as raw counts, so 40 is
				// stored as 40.
				Assert.Equal(40, Ui.Field<AnalogInputSettings[]>(panel, "mSettings")[1].TriggerRaw);
				Click(panel, "lblIsScaling");
				Edit(panel, "lblScaleHigh", "100");
				Assert.Equal("40", Text(panel, "lblTrigger"));
				// After the 0..100 scale is set, the trigger keeps its displayed 40, now in scaled
				// units: 40/100*1023 = 409.2, stored as 409.
				Assert.Equal(409, Ui.Field<AnalogInputSettings[]>(panel, "mSettings")[1].TriggerRaw);
				// A trigger beyond the range is held at its top.
				Edit(panel, "lblTrigger", "250");
				// 250 on a 0..100 scale is held at the top of the range and shown as 100.
				Assert.Equal("100", Text(panel, "lblTrigger"));
			}
		}

		[Fact]
		public void FileKeepsEverySetting()
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".Q48");
			try
			{
				using (App app = new App())
				{
					DisplayAnalogInput panel = Open(app, 1);
					Edit(panel, "lblPointName", "Boiler");
					Edit(panel, "lblUnits", "C");
					Click(panel, "lblIsScaling");
					Edit(panel, "lblScaleLow", "-20");
					Edit(panel, "lblScaleHigh", "80");
					// Index 1 is a different condition from the index 0 used in the device test,
					// so the file must keep the choice itself rather than a default.
					Ui.Field<ComboBox>(panel, "cmbCondition").SelectedIndex = 1;
					// A trigger below zero, inside the -20..80 range, checks that negative scaled
					// values survive the file.
					Edit(panel, "lblTrigger", "-5");
					panel.SaveToDisk(new IniFile(path));
				}
				using (App app = new App())
				{
					DisplayAnalogInput panel = app.Get<DisplayAnalogInput>("mDisplayAnalogInput");
					panel.LoadFromDisk(new IniFile(path));
					Open(app, 1);
					Assert.Equal("Boiler", Text(panel, "lblPointName"));
					Assert.Equal("C", Text(panel, "lblUnits"));
					Assert.Equal("-20", Text(panel, "lblScaleLow"));
					Assert.Equal("-5", Text(panel, "lblTrigger"));
					Assert.Equal(1, Ui.Field<ComboBox>(panel, "cmbCondition").SelectedIndex);
					// Loading the file also updates the overview, which hands the name and scaling
					// to other parts of the program.
					Assert.Equal("Boiler", app.Get<DisplayOverview>("mDisplayOverview").GetAIName(1));
					Assert.Equal(-20.0, app.Get<DisplayOverview>("mDisplayOverview").GetAIScalingInfo(1).ScaleLow);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
