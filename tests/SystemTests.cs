/*
 * Checks the System panel (DisplaySystem) against the device stub: edits reach the device, a new
 * session's full read brings them back, Set Clock, saving and loading a configuration file through
 * the dialogs, and the default name. Edit and Choose act as a user does, so each change goes
 * through the panel's own handlers to the link; app.Settle waits for the queue to empty before
 * Held reads the stub's "system" dump. ReadAll runs the same load sequence MainForm runs on
 * starting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using Xunit;

namespace Tests
{
	public class SystemTests
	{
		/// <summary>Types a value into one of the panel's EditLabels and presses Enter.</summary>
		private static void Edit(DisplaySystem panel, string label, string value)
		{
			EditLabel edit = Ui.Field<EditLabel>(panel, label);
			// The click starts the edit, so txtEdit is the box in use when EndEdit takes its text.
			Ui.Call(edit, "EditLabel_Click", null, EventArgs.Empty);
			Ui.Field<TextBox>(edit, "txtEdit").Text = value;
			Ui.Call(edit, "EndEdit", false);
		}

		/// <summary>Picks an entry of one of the panel's combo boxes as a user does.</summary>
		private static void Choose(DisplaySystem panel, string combo, int index)
		{
			ComboBox box = Ui.Field<ComboBox>(panel, combo);
			box.SelectedIndex = index;
			// Setting SelectedIndex in code does not raise SelectionChangeCommitted, which
			// WinForms raises only on user changes, so it is raised here by hand.
			Ui.Call(box, "OnSelectionChangeCommitted", EventArgs.Empty);
		}

		private static Dictionary<string, object> Held(Device device)
		{
			return (Dictionary<string, object>)device.State()["system"];
		}

		/// <summary>Runs MainForm's load sequence, as it does on starting, to its end.</summary>
		private static void ReadAll(App app)
		{
			Ui.Call(app.Form, "TimerLoadOn");
			// The sequence has ended when its timer turns itself off; 20 s leaves room for every
			// step.
			Assert.True(Ui.WaitFor(() => !app.Get<Timer>("_tmrLoadData").Enabled, 20000));
		}

		[Fact]
		public void EditsAreWrittenAndANewSessionReadsThemBack()
		{
			using (Device device = new Device())
			{
				using (App app = new App())
				{
					app.Connect(device);
					DisplaySystem panel = app.Get<DisplaySystem>("mDisplaySystem");
					Edit(panel, "lblRTUName", "Pump Shed");
					// Country index 1 is held as prefix 61 and shows as "61" after reading.
					Choose(panel, "cboCountry", 1);
					Choose(panel, "cboProvider", 4);
					Edit(panel, "lblSMSC", "61400111222");
					Edit(panel, "lblBalanceMessage", "Bal");
					Edit(panel, "lblBalanceNumber", "333");
					app.Settle();
					Dictionary<string, object> held = Held(device);
					Assert.Equal("Pump Shed", held["name"]);
					Assert.Equal(61, held["prefix"]);
					Assert.Equal("61400111222", held["smsc"]);
					Assert.Equal("Bal", held["balance_message"]);
					Assert.Equal("333", held["balance_number"]);
				}
				// A fresh form starts without these values, so what it shows can only come from
				// the device.
				using (App app = new App())
				{
					app.Connect(device);
					DisplaySystem panel = app.Get<DisplaySystem>("mDisplaySystem");
					ReadAll(app);
					Assert.Equal("Pump Shed", panel.GetRTUName());
					Assert.Equal("61", app.Form.CountryPrefix);
					// After reading, provider index 4 shows as Constants.SP_Other.
					Assert.Equal(Constants.SP_Other, Ui.Field<ComboBox>(panel, "cboProvider").Text);
					Assert.Equal("61400111222", Ui.Field<EditLabel>(panel, "lblSMSC").Text);
					Assert.Equal("Bal", Ui.Field<EditLabel>(panel, "lblBalanceMessage").Text);
					// The firmware read from the stub is compared to 2.10 to two decimal places.
					Assert.Equal(2.10, app.Form.FirmwareVersion, 2);
					Ui.Call(app.Form, "tiOverview_Click", null, EventArgs.Empty);
					// The Live Status heading carries the RTU name read from the device.
					Assert.Equal("Live Status - Pump Shed", app.Get<Label>("panelHeading").Text);
				}
			}
		}

		[Fact]
		public void SetClockIsOnlineOnlyAndSetsTheDeviceToThisComputersTime()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				DisplaySystem panel = app.Get<DisplaySystem>("mDisplaySystem");
				Button setClock = (Button)panel.GetRTUTimeButton();
				// Offline the button is off; UpdateConnectionMode(true) enables it.
				Assert.False(setClock.Enabled);
				app.Connect(device);
				Ui.Call(app.Form, "UpdateConnectionMode", true);
				Assert.True(setClock.Enabled);
				app.Link.SendWriteClock(DateTime.Now.AddHours(-3));
				app.Settle();
				// Three hours behind is about −10800 s, 3 × 3600; the range allows two seconds
				// either way for the time taken.
				Assert.InRange(Convert.ToDouble(Held(device)["clock_offset"]), -10802, -10798);
				Ui.Call(setClock, "OnClick", EventArgs.Empty);
				app.Settle();
				// The click sets the device to this computer's time, so the offset goes to about
				// zero on the device and in the panel.
				Assert.InRange(Convert.ToDouble(Held(device)["clock_offset"]), -2, 2);
				Assert.InRange(Ui.Field<TimeSpan>(panel, "mClockOffset").TotalSeconds, -2, 2);
			}
		}

		[Fact]
		public void FileSavedAndLoadedThroughTheDialogsRestoresEveryPanelAndWritesTheDevice()
		{
			// Kept afterwards: the program remembers it as the folder its dialogs open next.
			string folder = Path.Combine(Path.GetTempPath(), "q48-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			using (Device device = new Device())
			using (App app = new App())
			{
				// Mono's dialog refuses any name while it shows a folder that does not exist, as the
				// remembered one may no longer.
				app.Form.WriteRegistry("LastConfigFolder", folder);
				app.Connect(device);
				DisplaySystem panel = app.Get<DisplaySystem>("mDisplaySystem");
				ReadAll(app);
				Edit(panel, "lblRTUName", "Pump Shed");
				Choose(panel, "cboProvider", 3);
				Edit(panel, "lblBalanceMessage", "Bal");
				app.Form.expandos_Update("lblDO_Name2", "Gate", string.Empty);
				app.Settle();
				Ui.AnswerFileDialog("Save Configuration File", Path.Combine(folder, "a.Q48"));
				app.Form.ButtonSave();
				// The firmware version read in is written into the file and read back from it as
				// 2.10.
				Assert.Equal(2.10, app.Get<DisplayUsers>("mDisplayUsers").GetFirmwareVersionFromConfigurationFile(new VellazaSerialComms.INI.IniFile(Path.Combine(folder, "a.Q48"))), 2);

				// These changes are written to the device, so the load below must put the saved
				// values back.
				Edit(panel, "lblRTUName", "Barn");
				Choose(panel, "cboProvider", 0);
				app.Form.expandos_Update("lblDO_Name2", "Unused", string.Empty);
				app.Settle();
				Assert.Equal("Barn", Held(device)["name"]);

				// Online, loading runs MainForm's write sequence under its modal wait dialog.
				Timer guard = new Timer();
				guard.Interval = 30000;
				guard.Tick += delegate { guard.Dispose(); Ui.Call(app.Form, "ClosePleaseWaitWindow"); };
				guard.Start();
				Ui.AnswerFileDialog("Select a Configuration File", Path.Combine(folder, "a.Q48"));
				app.Form.ButtonLoad();
				guard.Dispose();
				app.Settle();
				Assert.Equal("Pump Shed", panel.GetRTUName());
				// Provider index 3 shows as Constants.SP_Telstra, and the device then holds that
				// provider's SMSC.
				Assert.Equal(Constants.SP_Telstra, Ui.Field<ComboBox>(panel, "cboProvider").Text);
				Dictionary<string, object> held = Held(device);
				Assert.Equal("Pump Shed", held["name"]);
				Assert.Equal(Constants.SP_TelstraSMSC.ToString(), held["smsc"]);
				// The DO name saved in the file is written back as well: entry 2 of the stub's
				// "DO" names.
				Assert.Equal("Gate", ((System.Collections.IList)((Dictionary<string, object>)device.State()["names"])["DO"])[2]);

				Ui.AnswerFileDialog("Save Configuration File", Path.Combine(folder, "b.Q48"));
				app.Form.ButtonSave();
				// Saving again gives the same text, so loading kept everything that was saved.
				Assert.Equal(File.ReadAllText(Path.Combine(folder, "a.Q48")), File.ReadAllText(Path.Combine(folder, "b.Q48")));
			}
		}

		[Fact]
		public void EmptiedNameGoesBackToTheDefaultAndCountsAsUnnamed()
		{
			using (App app = new App())
			{
				DisplaySystem panel = app.Get<DisplaySystem>("mDisplaySystem");
				Edit(panel, "lblRTUName", "Pump Shed");
				Assert.True(panel.RTUNameHasBeenSpecified());
				// An empty name is replaced by Constants.DefaultRTUName, which counts as not
				// specified.
				Edit(panel, "lblRTUName", "");
				Assert.Equal(Constants.DefaultRTUName, panel.GetRTUName());
				Assert.False(panel.RTUNameHasBeenSpecified());
			}
		}
	}
}
