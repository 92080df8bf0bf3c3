/*
 * Checks the point-to-point panel (DisplayP2P) against the device stub: edits are written, a new
 * session reads them back, a read writes nothing, the device refuses P2P without a suitable
 * address-book entry, and a saved file is sent on loading. Held reads the stub's "p2p" dump after
 * its last request. AddP2PEntry writes the entry the stub needs before it accepts P2P mode; the
 * refusal test leaves it out. Timeout outputs are picked by name, so the digital-output names are
 * set with expandos_Update before the panel is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using VellazaSerialComms.INI;
using Xunit;

namespace Tests
{
	public class P2PTests
	{
		private static DisplayP2P Panel(App app)
		{
			return app.Get<DisplayP2P>("mDisplayP2P");
		}

		private static BooleanLabel Flag(App app, string name)
		{
			return Ui.Field<BooleanLabel>(Panel(app), name);
		}

		private static ComboBox Combo(App app, string name)
		{
			return Ui.Field<ComboBox>(Panel(app), name);
		}

		private static void Click(App app, string name)
		{
			Ui.Call(Flag(app, name), "OnClick", EventArgs.Empty);
		}

		private static void Open(App app)
		{
			Ui.Call(app.Form, "tiP2P_Click", null, EventArgs.Empty);
		}

		private static Dictionary<string, object> Held(Device device)
		{
			return (Dictionary<string, object>)device.State()["p2p"];
		}

		private static void AddP2PEntry(App app)
		{
			string[] names = new string[10], numbers = new string[10];
			byte[] flags = new byte[10];
			for (int i = 0; i < 10; i++) { names[i] = ""; numbers[i] = ""; }
			// Only entry 0 is filled, with flag byte 2 | 16 = 18; the other nine are empty with
			// flags 0.
			names[0] = "Pump Shed"; numbers[0] = "64211234567"; flags[0] = 2 | 16;
			app.Link.SendWriteAddressBook(names, numbers, flags);
			app.Settle();
		}

		[Fact]
		public void SettingsGoToTheDeviceAndComeBackInARead()
		{
			using (Device device = new Device())
			{
				using (App app = new App())
				{
					app.Connect(device);
					AddP2PEntry(app);
					// Names DO 2, so "Pump" can be chosen as the timeout output.
					app.Form.expandos_Update("lblDO_Name2", "Pump", "");
					Open(app);
					Click(app, "lblP2PMode");
					Click(app, "lblPolling");
					// Index 2 is written as 10 and read back as "10 Minutes"; index 7 below is
					// written as 360 and read back as "6 Hours".
					Combo(app, "cmbPollingPeriod").SelectedIndex = 2;
					Click(app, "lblTimeout");
					Combo(app, "cmbTimeoutPeriod").SelectedIndex = 7;
					Combo(app, "cmbTimeoutOutput").SelectedItem = "Pump";
					app.Settle();
					Dictionary<string, object> held = Held(device);
					Assert.Equal(true, held["enabled"]);
					Assert.Equal(true, held["polling"]);
					Assert.Equal(10, held["polling_period"]);
					Assert.Equal(true, held["timeout"]);
					Assert.Equal(360, held["timeout_period"]);
					// The output is held by its point number, 2, not by its name.
					Assert.Equal(2, held["timeout_output"]);
					// A rename keeps the same output chosen.
					app.Form.expandos_Update("lblDO_Name2", "Main Pump", "");
					Assert.Equal("Main Pump", Combo(app, "cmbTimeoutOutput").SelectedItem);
				}
				using (App app = new App())
				{
					app.Connect(device);
					// The new form must know DO 2's name before the read, so the stored output 2
					// can show as "Main Pump".
					app.Form.expandos_Update("lblDO_Name2", "Main Pump", "");
					Panel(app).LoadRTUData();
					app.Settle();
					Assert.True(Flag(app, "lblP2PMode").LabelValue);
					Assert.True(Flag(app, "lblPolling").LabelValue);
					Assert.Equal("10 Minutes", Combo(app, "cmbPollingPeriod").SelectedItem);
					Assert.True(Flag(app, "lblTimeout").LabelValue);
					Assert.Equal("6 Hours", Combo(app, "cmbTimeoutPeriod").SelectedItem);
					Assert.Equal("Main Pump", Combo(app, "cmbTimeoutOutput").SelectedItem);
				}
			}
		}

		[Fact]
		public void ReadSendsNothingBackAndLaterEditsAreSent()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				AddP2PEntry(app);
				// Settings put straight on the device: P2P and polling on, timeout of 30 on output
				// 3.
				app.Link.SendWriteP2P(true, true, 5, true, 30, 3);
				app.Settle();
				int writes = 0;
				app.Link.PacketApplicationWriteP2P += error => writes++;
				// As MainForm reads: the panel is told first, then names and settings arrive.
				Panel(app).UnsubscribeToEvents();
				app.Form.expandos_Update("lblDO_Name3", "Siren", "");
				Ui.Call(app.Form, "InitialisePanel", Panel(app));
				app.Settle();
				Assert.Equal(0, writes);
				// Output 3 shows by the name given to lblDO_Name3, and the period 30 as "30
				// Minutes".
				Assert.Equal("Siren", Combo(app, "cmbTimeoutOutput").SelectedItem);
				Assert.Equal("30 Minutes", Combo(app, "cmbTimeoutPeriod").SelectedItem);
				Click(app, "lblPolling");
				app.Settle();
				Assert.Equal(1, writes);
				// The click turns polling off with exactly one write, and the timeout output stays
				// 3.
				Assert.Equal(false, Held(device)["polling"]);
				Assert.Equal(3, Held(device)["timeout_output"]);
			}
		}

		[Fact]
		public void DeviceRefusesP2PWithoutAnSMSCP2PEntry()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Connect(device);
				Open(app);
				// Without AddP2PEntry the device refuses P2P mode, and the panel reports it in
				// this dialog.
				Ui.AnswerDialog("P2P Configuration", "OK");
				Click(app, "lblP2PMode");
				Assert.True(Ui.WaitFor(() => Ui.Answered.Contains("P2P Configuration")));
				app.Settle();
				// After the refusal the flag is back off and the device still holds P2P disabled.
				Assert.False(Flag(app, "lblP2PMode").LabelValue);
				Assert.Equal(false, Held(device)["enabled"]);
			}
		}

		[Fact]
		public void LoadedFileIsSentWhenOnline()
		{
			// Kept afterwards: the program remembers it as the folder its dialogs open next.
			string folder = Path.Combine(Path.GetTempPath(), "q48-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "p2p.Q48");
			using (Device device = new Device())
			{
				using (App app = new App())
				{
					app.Form.WriteRegistry("LastConfigFolder", folder);
					app.Form.expandos_Update("lblDO_Name5", "Fan", "");
					Open(app);
					Click(app, "lblTimeout");
					Combo(app, "cmbTimeoutOutput").SelectedItem = "Fan";
					// Saved offline: P2P off, timeout on with output "Fan", which is DO 5.
					Ui.AnswerFileDialog("Save Configuration File", path);
					app.Form.ButtonSave();
					// The device meanwhile works point-to-point.
					app.Connect(device);
					AddP2PEntry(app);
					// Then the device is set otherwise: P2P on with its entry, timeout off, output
					// 255.
					app.Link.SendWriteP2P(true, false, 60, false, 120, 255);
					app.Settle();
				}
				using (App app = new App())
				using (Dialogs dialogs = new Dialogs())
				{
					app.Connect(device);
					// Read in as MainForm does once the device is found.
					Ui.Call(app.Form, "TimerLoadOn");
					// The load sequence has ended when its timer stops, and P2P mode is then read
					// as on.
					Assert.True(Ui.WaitFor(() => !app.Get<Timer>("_tmrLoadData").Enabled, 20000));
					Assert.True(Flag(app, "lblP2PMode").LabelValue);
					// The file has P2P mode off and no SMSC-P2P entry: the device takes both, and
					// refuses nothing on the way.
					Ui.AnswerFileDialog("Select a Configuration File", path);
					app.Form.ButtonLoad();
					app.Settle();
					// No dialog text is recorded during the load, so nothing was refused.
					Assert.Empty(dialogs.Texts);
					Assert.Equal(false, Held(device)["enabled"]);
					Assert.Equal(true, Held(device)["timeout"]);
					// The file's output is sent as point 5 and shown again as "Fan".
					Assert.Equal(5, Held(device)["timeout_output"]);
					Assert.Equal("Fan", Combo(app, "cmbTimeoutOutput").SelectedItem);
				}
			}
		}
	}
}
