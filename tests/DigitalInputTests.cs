/*
 * Checks the digital input panel against a simulated device: plain alarm settings with escalation
 * steps, pulse counter and periodic settings, the example message, and an INI file round trip.
 * Open shows a point and returns the form's single panel instance, so showing another point
 * reloads the same object that earlier references still hold. Step reaches into the escalation
 * sequence control for a row's combo box, such as cmbUser1 for the first step. Device state comes
 * back as dictionaries: per-input entries under "di", each with its own "escalation" list.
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
	public class DigitalInputTests
	{
		private static DisplayDigitalInput Open(App app, int point)
		{
			// The panel is shown under the default label; which point it shows comes from the
			// point argument.
			app.Form.ShowPanelFromOverview(MainForm.PanelNames.DigitalInput, Constants.DefaultLabel, point, MainForm.LabelEdit.None);
			return app.Get<DisplayDigitalInput>("mDisplayDigitalInput");
		}

		private static void Click(DisplayDigitalInput panel, string label)
		{
			Ui.Call(Ui.Field<BooleanLabel>(panel, label), "OnClick", EventArgs.Empty);
		}

		/// <summary>Types into an EditLabel and presses Enter, as a user edits it.</summary>
		private static void Edit(DisplayDigitalInput panel, string label, string text)
		{
			EditLabel edit = Ui.Field<EditLabel>(panel, label);
			// The click starts the edit, and EndEdit later commits the text typed into the label's
			// own text box.
			Ui.Call(edit, "EditLabel_Click", null, EventArgs.Empty);
			Ui.Field<TextBox>(edit, "txtEdit").Text = text;
			Ui.Call(edit, "EndEdit", false);
		}

		private static ComboBox Step(DisplayDigitalInput panel, string combo)
		{
			// Combo names end in the step number counted from 1, so cmbUser2 and cmbWhen2 belong
			// to escalation step 1 on the device.
			return Ui.Field<ComboBox>(Ui.Field<EscSequence>(panel, "escSequence"), combo);
		}

		private static Dictionary<string, object> Input(Device device, int point)
		{
			return (Dictionary<string, object>)((ArrayList)device.State()["di"])[point];
		}

		[Fact]
		public void PlainInputSettingsGoToTheDevice()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				DisplayDigitalInput panel = Open(app, 0);
				Edit(panel, "lblPointName", "Front Door");
				Click(panel, "lblAlarmEnabled");
				Click(panel, "lblEventAlarm");
				// On and off are separate labels: the on trigger and the return-to-normal message
				// are both stored as true below.
				Click(panel, "lblSendSMSOn");
				Click(panel, "lblSMSOff");
				Step(panel, "cmbUser1").SelectedIndex = 1;   // this device
				Step(panel, "cmbWhen1").SelectedItem = "Immediate";
				app.Settle();

				Dictionary<string, object> di = Input(device, 0);
				Assert.Equal("Front Door", ((ArrayList)((Dictionary<string, object>)device.State()["names"])["DI"])[0]);
				Assert.True((bool)di["alarm_enabled"] && (bool)di["alarm"] && (bool)di["trigger_on"] && (bool)di["return_to_normal"]);
				// Pulse counting was never turned on, so it stays false after the alarm settings
				// are sent.
				Assert.False((bool)di["pulse_counter"]);
				Dictionary<string, object> step = (Dictionary<string, object>)((ArrayList)di["escalation"])[0];
				Assert.Equal(0, step["delay"]);
				Assert.Equal(Constants.LocalRTUId, step["user"]);
				// No output is named yet, so the step switches nothing.
				Assert.Equal(0, step["action"]);
				Assert.False(panel.IsPulseCounter());

				// With a named output chosen, the step switches it.
				app.Form.expandos_Update("lblDO_Name2", "Pump", "");
				// Selecting another index and then back makes the combo raise its change event
				// again, since it is raised only when the index changes, so the step's output list
				// reloads with the new name.
				Step(panel, "cmbUser1").SelectedIndex = 0;
				Step(panel, "cmbUser1").SelectedIndex = 1;
				Step(panel, "cmbWhen1").SelectedItem = "Immediate";
				Step(panel, "cmbRTUPoint1").SelectedItem = "Pump";
				app.Settle();
				step = (Dictionary<string, object>)((ArrayList)Input(device, 0)["escalation"])[0];
				// With "Pump" chosen the step's action becomes 1 and its output 2, the point named
				// above.
				Assert.Equal(1, step["action"]);
				Assert.Equal(2, step["output"]);

				// Another device with no output chosen: that step switches nothing, and shows again.
				DisplayUsers users = app.Get<DisplayUsers>("mDisplayUsers");
				// The users panel is kept shown for the whole block while users are edited.
				using (UsersTests.Show(users))
				{
					Assert.True(UsersTests.Edit(Ui.Field<EditLabel[]>(users, "Users_Name")[0], "Barn"));
					Assert.True(UsersTests.Edit(Ui.Field<EditLabel[]>(users, "Users_Cell")[0], "021 555 1234"));
					// Device type index 1 is chosen for user "Barn", so it is offered as another
					// device rather than a phone.
					Ui.Field<ComboBox[]>(users, "Users_DeviceType")[0].SelectedIndex = 1;
					// Reopening the input reloads the step lists, so "Barn" is offered in the
					// second step.
					panel = Open(app, 0);
					Step(panel, "cmbUser2").SelectedItem = "Barn";
					Step(panel, "cmbWhen2").SelectedItem = "Immediate";
					app.Settle();
					step = (Dictionary<string, object>)((ArrayList)Input(device, 0)["escalation"])[1];
					// For "Barn" with no output chosen, the step stores user 0 with action and
					// output 0.
					Assert.Equal(0, step["user"]);
					Assert.Equal(0, step["action"]);
					Assert.Equal(0, step["output"]);
					// Showing another input and then this one again reloads the panel from the
					// stored settings, so the selection must survive that reload.
					Open(app, 1);
					panel = Open(app, 0);
					Assert.Equal("Barn", Step(panel, "cmbUser2").SelectedItem);
				}
			}
		}

		[Fact]
		public void PulseCounterSettingsGoToTheDeviceAndReadBack()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				DisplayDigitalInput panel = Open(app, 1);
				Click(panel, "lblIsPC");
				// Turning on pulse counting does not on its own make the input periodic.
				Assert.False(panel.IsPeriodic());
				// 250 is the pulse count that triggers the alarm; the device stores it as
				// pc_trigger.
				Edit(panel, "lblPCTrigger", "250");
				Click(panel, "lblResetOnAlarm");
				Click(panel, "lblPerSend");
				// Index 1 of the periodic combo is stored unchanged as periodic_when 1.
				Ui.Field<ComboBox>(panel, "cmbPerWhen").SelectedIndex = 1;
				app.Settle();

				Dictionary<string, object> di = Input(device, 1);
				Assert.True((bool)di["pulse_counter"] && (bool)di["reset_on_alarm"] && (bool)di["periodic"]);
				Assert.Equal(250, di["pc_trigger"]);
				Assert.Equal(1, di["periodic_when"]);
				Assert.True(panel.IsPeriodic());

				// What is shown follows the input: a plain one, then the device's read of this one.
				Open(app, 0);
				Assert.False(panel.IsPulseCounter());
				// Input 1's stored settings are replaced with blank ones, so only the device read
				// below can bring back what is asserted after it.
				Ui.Field<DigitalInputSettings[]>(panel, "mSettings")[1] = new DigitalInputSettings();
				panel.LoadRTUData();
				app.Settle();
				Open(app, 1);
				Assert.True(panel.IsPeriodic());
				Assert.Equal("250", Ui.Field<EditLabel>(panel, "lblPCTrigger").Text);
				Assert.Equal(1, Ui.Field<ComboBox>(panel, "cmbPerWhen").SelectedIndex);
			}
		}

		[Fact]
		public void ExampleMessageFollowsTheSettings()
		{
			using (App app = new App())
			{
				DisplayDigitalInput panel = app.Get<DisplayDigitalInput>("mDisplayDigitalInput");
				// "Pump Shed" is the text that leads the example message, and "Front Door" is the
				// input's name in it.
				panel.InitialiseIOForm("Front Door", 0, MainForm.LabelEdit.None, "Pump Shed");
				Label message = Ui.Field<Label>(panel, "lblExMessage");
				// With no option turned on, the example is an event sent when the input switches
				// off.
				Assert.Equal("Pump Shed: Event - Front Door has switched off", message.Text);
				Click(panel, "lblEventAlarm");
				Click(panel, "lblSendSMSOn");
				Assert.Equal("Pump Shed: Alarm - Front Door has switched on", message.Text);
				Click(panel, "lblIsPC");
				Edit(panel, "lblPCTrigger", "40");
				// As a pulse counter the message names the count instead of on or off.
				Assert.Equal("Pump Shed: Alarm - Front Door has counted 40 pulses", message.Text);
				// A count that is not a number is refused and the last one kept.
				Edit(panel, "lblPCTrigger", "4x");
				Assert.Equal("Pump Shed: Alarm - Front Door has counted 40 pulses", message.Text);
			}
		}

		[Fact]
		public void FileKeepsEverySettingOfEachInput()
		{
			string path = Path.GetTempFileName();
			using (App app = new App())
			{
				DisplayDigitalInput panel = Open(app, 2);
				Click(panel, "lblIsPC");
				// 70000 is above 65535, so the file must keep a count wider than 16 bits.
				Edit(panel, "lblPCTrigger", "70000");
				Click(panel, "lblPerSend");
				Click(panel, "lblPerReset");
				Step(panel, "cmbUser2").SelectedIndex = 1;
				// "In 1 Minute" is stored as a 60 second delay, as the check on timeDelayS below
				// confirms.
				Step(panel, "cmbWhen2").SelectedItem = "In 1 Minute";
				panel.SaveToDisk(new IniFile(path));

				// The panel is moved to another input before loading, so the file has to restore
				// every input, not only the one shown.
				Open(app, 0);
				panel.LoadFromDisk(new IniFile(path));
				DigitalInputSettings[] settings = Ui.Field<DigitalInputSettings[]>(panel, "mSettings");
				Assert.Equal(70000u, settings[2].PCTrigger);
				Assert.Equal(DigitalInputSettings.PulseCounter | DigitalInputSettings.PeriodicSend | DigitalInputSettings.PeriodicReset, settings[2].Flags);
				Assert.Equal(60, settings[2].Escalations[1].timeDelayS);
				Assert.Equal(Constants.LocalRTUId, settings[2].Escalations[1].userId);
				// Input 0 was never edited, and its first step's user reads back from the file as
				// 255.
				Assert.Equal(255, settings[0].Escalations[0].userId);
			}
			File.Delete(path);
		}
	}
}
