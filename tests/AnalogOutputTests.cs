/*
 * Drives the analogue output panel as a user would, by editing labels and clicking yes/no labels,
 * then checks what a simulated device holds, what the side bar and command help show, and how the
 * title follows the raw value the device reports. The device's state comes back as nested
 * dictionaries and lists: per-output settings sit under "ao", and names and units sit under their
 * own key with an "AO" list indexed by point. The second test saves panel settings to an INI file,
 * writes them to the device from a fresh App and reads them back in a third App. Before each write
 * or read step it forces MainForm's load sequence into Busy so the step's completion can be seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using VellazaSerialComms.INI;
using Xunit;

namespace Tests
{
	public class AnalogOutputTests
	{
		private static DisplayAnalogOutput Panel(App app)
		{
			return app.Get<DisplayAnalogOutput>("mDisplayAnalogOutput");
		}

		// As a user types into an edit label and presses Return.
		private static void Edit(DisplayAnalogOutput panel, string label, string text)
		{
			EditLabel edit = Ui.Field<EditLabel>(panel, label);
			// The click has to come first: it starts the edit that EndEdit later ends, and the
			// typed text goes into the edit's own text box in between.
			Ui.Call(edit, "EditLabel_Click", null, EventArgs.Empty);
			Ui.Field<TextBox>(edit, "txtEdit").Text = text;
			Ui.Call(edit, "EndEdit", false);
		}

		private static void Click(DisplayAnalogOutput panel, string label)
		{
			// Each call flips the label once, so one call turns on an option that starts off, as
			// lblIsScaling does before it reads "Yes" in the second test.
			Ui.Call(Ui.Field<BooleanLabel>(panel, label), "OnClick", EventArgs.Empty);
		}

		private static Dictionary<string, object> Point(Device device, int point)
		{
			// The device keeps one dictionary per analogue output in the "ao" list, indexed from
			// zero, so point 1 is the panel's "Analogue Output 2".
			return (Dictionary<string, object>)((ArrayList)device.State()["ao"])[point];
		}

		private static string Shared(Device device, string kind, int point)
		{
			// Names and units are not kept per point but in lists shared by kind; for example
			// Shared(device, "names", 1) reads entry 1 of names["AO"].
			return (string)((ArrayList)((Dictionary<string, object>)device.State()[kind])["AO"])[point];
		}

		// Puts MainForm's load sequence in Busy, as InitialisePanel finds it, and tells whether the
		// panel has since reported its step complete.
		private static void SetBusy(App app)
		{
			FieldInfo state = typeof(MainForm).GetField("_loadState", BindingFlags.NonPublic | BindingFlags.Instance);
			// The enum type is private to MainForm, so the value is parsed from its name using the
			// field's own type.
			state.SetValue(app.Form, Enum.Parse(state.FieldType, "Busy"));
			// With End as the next state, a panel that reports its step complete moves the form
			// out of Busy, which is what StepComplete looks for.
			typeof(MainForm).GetField("_nextLoadState", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(app.Form, Enum.Parse(state.FieldType, "End"));
		}

		private static bool StepComplete(App app)
		{
			// Any state other than Busy counts as done; with SetBusy's setup that is End.
			return app.Get<object>("_loadState").ToString() != "Busy";
		}

		[Fact]
		public void EditsGoToTheDeviceAndTheTitleFollowsTheOutput()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				// The simulated device reads its raw input values from this file; 1023 is written
				// before connecting so the first read already reports the top of the range.
				File.WriteAllText(device.Inputs, "AO0 1023\n");
				app.Connect(device);
				DisplayAnalogOutput panel = Panel(app);
				app.Form.ShowPanelFromOverview(MainForm.PanelNames.AnalogOutput, "Unused", 0, MainForm.LabelEdit.None);
				Edit(panel, "lblPointName", "Valve");
				Edit(panel, "lblUnits", "%");
				// Scaling has to be on before the scale values are edited, so that the scale high
				// edit takes effect.
				Click(panel, "lblIsScaling");
				Edit(panel, "lblScaleHigh", "100");
				Click(panel, "lblSendSMSConf");
				app.Settle();

				Assert.Equal("Valve", Shared(device, "names", 0));
				Assert.Equal("%", Shared(device, "units", 0));
				Dictionary<string, object> ao = Point(device, 0);
				// Only two options were turned on above, scaling and the SMS confirmation, and
				// together they store as 3.
				Assert.Equal(3, ao["flags"]);
				// Only the high end was edited, so the low end keeps 0; the help text below shows
				// the resulting 0 to 100 range.
				Assert.Equal(0, ao["scale_low"]);
				Assert.Equal(100, ao["scale_high"]);
				Assert.Equal("Valve", app.Get<XPExplorerBar.Expando>("expandoAO").Items[0].Text);
				Assert.Equal("'Set Valve n' - Will set this output to n %, from 0 to 100.", Ui.Field<Label>(panel, "lblAOCmdSet").Text);

				// The top of the raw range is the top of the 0 to 100 scale.
				Label title = Ui.Field<Label>(panel, "lblPointTitle");
				// The title only changes when the device is next read, so this polls for up to
				// 3000 ms and reports the last title if it never matches.
				Assert.True(Ui.WaitFor(() => title.Text == "Analogue Output 1 is currently 100 %", 3000), title.Text);
				// Rewriting the raw value to 0 must move the title to the bottom of the scale,
				// which is 0 %.
				File.WriteAllText(device.Inputs, "AO0 0\n");
				Assert.True(Ui.WaitFor(() => title.Text == "Analogue Output 1 is currently 0 %", 3000), title.Text);
			}
		}

		/// <summary>A file's settings (a negative scale value on the second output) are written by the
		/// write pass and read back by a freshly started program; each pass ends its load step.</summary>
		[Fact]
		public void FileSettingsAreWrittenAndReadBackAfterARestart()
		{
			string file = Path.GetTempFileName();
			using (Device device = new Device())
			{
				using (App app = new App())
				{
					DisplayAnalogOutput panel = Panel(app);
					// Point 1 is the second output; the negative low scale checks that a signed
					// value survives the file and the link.
					app.Form.ShowPanelFromOverview(MainForm.PanelNames.AnalogOutput, "Unused", 1, MainForm.LabelEdit.None);
					Edit(panel, "lblPointName", "Damper");
					Click(panel, "lblIsScaling");
					Edit(panel, "lblScaleLow", "-50");
					Edit(panel, "lblScaleHigh", "50");
					// Offline, the write step ends at once.
					SetBusy(app);
					panel.SaveRTUData();
					Assert.True(StepComplete(app));
					// Settings go to the INI file only after the device step, from an App that
					// never connected.
					panel.SaveToDisk(new IniFile(file));
				}
				using (App app = new App())
				{
					app.Connect(device);
					DisplayAnalogOutput panel = Panel(app);
					// Loading from the file fills the panel's settings without touching the
					// device; the SaveRTUData call below is what sends them.
					panel.LoadFromDisk(new IniFile(file));
					SetBusy(app);
					panel.SaveRTUData();
					// Connected, the write goes over the link, so completion arrives later and has
					// to be waited for rather than asserted at once.
					Assert.True(Ui.WaitFor(() => StepComplete(app)));
					app.Settle();
				}
				Assert.Equal("Damper", Shared(device, "names", 1));
				Assert.Equal(-50, Point(device, 1)["scale_low"]);

				using (App app = new App())
				{
					app.Connect(device);
					DisplayAnalogOutput panel = Panel(app);
					SetBusy(app);
					// This App reads from the device, not the file, so what the panel shows below
					// came back over the link.
					panel.LoadRTUData();
					Assert.True(Ui.WaitFor(() => StepComplete(app)));
					app.Settle();
					app.Form.ShowPanelFromOverview(MainForm.PanelNames.AnalogOutput, "Damper", 1, MainForm.LabelEdit.None);
					Assert.Equal("Yes", Ui.Field<BooleanLabel>(panel, "lblIsScaling").Text);
					Assert.Equal("-50", Ui.Field<EditLabel>(panel, "lblScaleLow").Text);
					Assert.Equal("50", Ui.Field<EditLabel>(panel, "lblScaleHigh").Text);
					// Output 1 is the only named analogue output, so it is the side bar's first
					// item.
					Assert.Equal("Damper", app.Get<XPExplorerBar.Expando>("expandoAO").Items[0].Text);
				}
			}
			File.Delete(file);
		}
	}
}
