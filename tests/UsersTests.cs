/*
 * Tests of the address book panel (DisplayUsers): each test opens the panel in an App linked to a
 * Device, types entries into it, lets the traffic settle and then checks the entry list the Device
 * holds. Private controls and handlers are reached through Ui by name. Those are the same calls a
 * user's clicks and keystrokes would trigger. Dialogs must exist before any step that raises an
 * InfoBox, because it answers each box and keeps its text for the asserts. A Device can outlive an
 * App, so a later App reads back what an earlier one wrote.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using Xunit;

namespace Tests
{
	/// <summary>Answers every InfoBox with its first button (OK), keeping the texts shown.</summary>
	public sealed class Dialogs : IDisposable
	{
		/// <summary>
		/// Texts are kept in the order the boxes were answered, so tests index them by the order
		/// the boxes appeared.
		/// </summary>
		public readonly List<string> Texts = new List<string>();
		private readonly Timer mTimer = new Timer();

		public Dialogs()
		{
			// A Windows Forms timer raises Tick on the UI thread only while messages are pumped,
			// so boxes are answered during Ui.Pump, Ui.WaitFor or a modal loop rather than on
			// another thread.
			mTimer.Interval = 50;
			mTimer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					// Hidden InfoBoxes are passed over, so a box already answered but still in
					// OpenForms is not counted twice.
					if (!(form is Infobox.InfoBox) || !form.Visible) continue;
					Texts.Add(form.Controls["lblText"].Text);
					form.DialogResult = DialogResult.OK;
					// At most one box is answered per tick; a second box waits for the next tick,
					// about 50 ms later.
					return;
				}
			};
			mTimer.Start();
		}

		public void Dispose()
		{
			mTimer.Dispose();
		}
	}

	public class UsersTests
	{
		// As a user types into an edit label and presses Return; false when the panel refused it.
		internal static bool Edit(EditLabel label, string text)
		{
			Ui.Pump(100);
			Ui.Call(label, "EditLabel_Click", null, EventArgs.Empty);
			Ui.Field<TextBox>(label, "txtEdit").Text = text;
			// EndEdit runs the panel's checks, and its bool result is what callers assert; each
			// refusal in these tests also raises an InfoBox that Dialogs records.
			return (bool)Ui.Call(label, "EndEdit", false);
		}

		private static T Row<T>(DisplayUsers users, string field, int slot)
		{
			// Reads a private per-slot control array by field name and returns its element for the
			// given slot.
			return Ui.Field<T[]>(users, field)[slot];
		}

		// The panel as the load sequence leaves it at start (offline), then linked to the device.
		private static DisplayUsers Start(App app, Device device)
		{
			// LoadRTUData runs before Connect, so the panel first fills while offline and only
			// then gets the link.
			DisplayUsers users = app.Get<DisplayUsers>("mDisplayUsers");
			users.LoadRTUData();
			app.Connect(device);
			return users;
		}

		private static void Add(DisplayUsers users, int slot, string name, string number)
		{
			Assert.True(Edit(Row<EditLabel>(users, "Users_Name", slot), name));
			Assert.True(Edit(Row<EditLabel>(users, "Users_Cell", slot), number));
		}

		private static void Tick(DisplayUsers users, string field, int slot)
		{
			// OnClick flips the CheckBox as a mouse click would, which also fires the panel's
			// change handling.
			Ui.Call(Row<CheckBox>(users, field, slot), "OnClick", EventArgs.Empty);
		}

		private static Dictionary<string, object> Held(Device device, int slot)
		{
			// The Device keeps one dictionary per slot under "users"; slot is an index into that
			// list.
			return (Dictionary<string, object>)((ArrayList)device.State()["users"])[slot];
		}

		// Visible only counts on a shown form; MainForm itself is not shown as its Load scans the ports.
		internal static Form Show(Control panel)
		{
			Form host = new Form();
			host.Controls.Add(panel);
			host.Show();
			return host;
		}

		[Fact]
		public void EntriesAreWrittenAndReadBackSorted()
		{
			// One Device serves both App instances, so the second block sees only what the first
			// one sent.
			using (Device device = new Device())
			{
				using (App app = new App())
				using (Dialogs dialogs = new Dialogs())
				{
					DisplayUsers users = Start(app, device);
					Add(users, 0, "Zed", "+64 21 555 1234");
					Add(users, 1, "Anna", "0215551234");
					app.Settle();
					// No InfoBox may appear: both numbers, with and without the plus and spaces,
					// pass the checks.
					Assert.Empty(dialogs.Texts);
					Assert.Equal("Zed", Held(device, 0)["name"]);
					Assert.Equal("+64 21 555 1234", Held(device, 0)["number"]);
					Assert.Equal("Anna", Held(device, 1)["name"]);
					// A slot never edited is held with an empty name.
					Assert.Equal("", Held(device, 2)["name"]);
				}
				using (App app = new App())
				{
					// Here the link is made before LoadRTUData, so the load reads from the Device.
					app.Connect(device);
					DisplayUsers users = app.Get<DisplayUsers>("mDisplayUsers");
					users.LoadRTUData();
					app.Settle();
					// Zed sits in slot 0, yet Anna comes first, so the read-back is ordered by
					// name.
					Assert.Equal("Anna", users.GetFirstUser());
					Assert.Equal("0215551234", users.GetCellLabel().Text);
					// Sorting the display leaves each entry's id as its slot on the Device: Zed
					// stays 0.
					Assert.Equal(0, users.GetUserId("Zed"));
					Assert.Equal(users.LocalRTUName, users.GetUserName(users.GetUserId(users.LocalRTUName)));
					Assert.Equal("", Row<EditLabel>(users, "Users_Cell", 2).Text);
				}
			}
		}

		[Fact]
		public void RefusedEntriesAreNotSent()
		{
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				Assert.False(Edit(Row<EditLabel>(users, "Users_Name", 0), ""));
				Assert.True(Edit(Row<EditLabel>(users, "Users_Name", 0), "Zed"));
				Assert.False(Edit(Row<EditLabel>(users, "Users_Cell", 0), "02155"));
				// Eight digits pass the length check, so this refusal comes from the format check
				// and gives the third text.
				Assert.False(Edit(Row<EditLabel>(users, "Users_Cell", 0), "12345678"));
				Ui.WaitFor(() => dialogs.Texts.Count == 3);
				Assert.StartsWith("The user's name cannot be left blank.", dialogs.Texts[0]);
				Assert.StartsWith("The user's phone number is too short.", dialogs.Texts[1]);
				Assert.StartsWith("Invalid Phone number", dialogs.Texts[2]);
				app.Settle();
				// No refused number reached the Device, so slot 0 still holds an empty number.
				Assert.Equal("", Held(device, 0)["number"]);
			}
		}

		[Fact]
		public void TestReplyAndTheDeviceEntryTick()
		{
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				// Show gives the panel a shown form, without which Test_Icon.Visible would read
				// false.
				using (Show(users))
				{
					Add(users, 0, "Box", "021 555 1234");
					Row<ComboBox>(users, "Users_DeviceType", 0).SelectedIndex = 1;
					app.Settle();
					Ui.Call(Row<Button>(users, "Test_Cell", 0), "OnClick", EventArgs.Empty);
					Assert.True(Ui.WaitFor(() => dialogs.Texts.Count == 1));
					Assert.StartsWith("A test SMS message has been sent.", dialogs.Texts[0]);
					// Device type 1 gives bit 2, and the sent test adds bit 4: 2 | 4 = 6.
					Assert.Equal(2 | 4, Held(device, 0)["flags"]);

					// The background read shows the tick, and the next write keeps the tested bit.
					app.Link.SendReadAddressBook();
					app.Settle();
					Assert.True(Row<PictureBox>(users, "Test_Icon", 0).Visible);
					Tick(users, "Users_CheckBox", 0);
					app.Settle();
					// The tick adds bit 1 while bits 2 and 4 are kept: 1 | 2 | 4 = 7.
					Assert.Equal(1 | 2 | 4, Held(device, 0)["flags"]);

					// An entry with no number cannot be sent to.
					app.Link.SendTestAddressBook(5);
					Assert.True(Ui.WaitFor(() => dialogs.Texts.Count == 2));
					// Slot 5 was never filled, so the test send fails and error code 2 is shown as
					// the text.
					Assert.Equal("SMS Send failure with error code:2", dialogs.Texts[1]);
				}
			}
		}

		[Fact]
		public void FlagsThePanelSendsKeepOneP2P()
		{
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				Add(users, 0, "Box", "021 555 1234");
				Add(users, 1, "Hub", "021 555 4321");
				Add(users, 2, "Zed", "021 555 9999");
				Tick(users, "Users_CheckBox", 0);
				Tick(users, "Users_Balance", 0);
				Row<ComboBox>(users, "Users_DeviceType", 0).SelectedIndex = 2;
				app.Settle();
				// The tick gives 1, device type 2 (P2P) gives 2 and 16, and the Balance box gives
				// 8: total 27.
				Assert.Equal(1 | 2 | 8 | 16, Held(device, 0)["flags"]);

				// Another entry made a device leaves the P2P one alone; made P2P, it takes over.
				Row<ComboBox>(users, "Users_DeviceType", 1).SelectedIndex = 1;
				app.Settle();
				Assert.Equal(1 | 2 | 8 | 16, Held(device, 0)["flags"]);
				Row<ComboBox>(users, "Users_DeviceType", 1).SelectedIndex = 2;
				app.Settle();
				// When slot 1 becomes P2P, slot 0 loses only 16 and keeps its device bit 2.
				Assert.Equal(1 | 2 | 8, Held(device, 0)["flags"]);
				Assert.Equal(2 | 16, Held(device, 1)["flags"]);
				// Slot 2 has no ticks and no device type, so its flags are 0.
				Assert.Equal(0, Held(device, 2)["flags"]);
			}
		}

		[Fact]
		public void EscapeOnANumberKeepsTheEntry()
		{
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				Add(users, 0, "Zed", "021 555 1234");
				EditLabel cell = Row<EditLabel>(users, "Users_Cell", 0);
				Ui.Call(cell, "EditLabel_Click", null, EventArgs.Empty);
				// Escape closes the editor without EndEdit's checks, and the text and the held
				// entry stay as they were.
				Ui.Call(cell, "txtEdit_KeyDown", null, new KeyEventArgs(Keys.Escape));
				app.Settle();
				Assert.Equal("021 555 1234", cell.Text);
				Assert.Equal("Zed", Held(device, 0)["name"]);
				Assert.Equal("021 555 1234", Held(device, 0)["number"]);
			}
		}

		[Fact]
		public void ADeletedP2PEntryLeavesNoFlags()
		{
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				Add(users, 0, "Box", "021 555 1234");
				Row<ComboBox>(users, "Users_DeviceType", 0).SelectedIndex = 2;
				app.Settle();
				Ui.Call(Row<Button>(users, "User_Delete", 0), "OnClick", EventArgs.Empty);
				app.Settle();
				Assert.Equal("", Held(device, 0)["name"]);
				// Delete clears both the name and every flag bit, P2P included.
				Assert.Equal(0, Held(device, 0)["flags"]);

				// P2P mode then has no entry to work with.
				Ui.Call(app.Form, "tiP2P_Click", null, EventArgs.Empty);
				// The tiP2P_Click handler brings up the P2P page, and the click on lblP2PMode then
				// asks for P2P mode.
				Ui.Call(Ui.Field<BooleanLabel>(app.Get<DisplayP2P>("mDisplayP2P"), "lblP2PMode"), "OnClick", EventArgs.Empty);
				app.Settle();
				// Contains is used rather than an index, since other boxes may come first.
				Assert.True(Ui.WaitFor(() => dialogs.Texts.Contains("P2P mode needs an SMSC-P2P entry in the Address Book.")));
			}
		}

		[Fact]
		public void ANumberWithExtraDigitsIsRefused()
		{
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				Assert.True(Edit(Row<EditLabel>(users, "Users_Name", 0), "Zed"));
				Assert.False(Edit(Row<EditLabel>(users, "Users_Cell", 0), "021555123499999"));
				Assert.True(Ui.WaitFor(() => dialogs.Texts.Count == 1));
				Assert.StartsWith("Invalid Phone number", dialogs.Texts[0]);
			}
		}

		[Fact]
		public void OlderFirmwareGetsInternationalNumbersWithoutThePlus()
		{
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				// The private firmware version is set to 2.05 after Start, so later writes are
				// formatted for that version.
				typeof(DisplaySystem).GetField("mFirmwareVersion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(app.Get<DisplaySystem>("mDisplaySystem"), 2.05);
				Add(users, 0, "Zed", "+6421555123");
				Add(users, 1, "Ann", "021555123");
				app.Settle();
				// With 2.05 the plus is dropped: "+6421555123" is sent as "6421555123".
				Assert.Equal("6421555123", Held(device, 0)["number"]);
				// The local form "021555123" loses its leading 0 and gains 64, giving the same
				// number as slot 0.
				Assert.Equal("6421555123", Held(device, 1)["number"]);
			}
		}

		[Fact]
		public void AFileKeepsUnmatchedAndEmptyNumbers()
		{
			string path = System.IO.Path.GetTempFileName();
			// Each line reads slot=name,number,bool,device type,bool; the name "Smith, J" itself
			// contains a comma.
			System.IO.File.WriteAllText(path, "[Users]\n0=Ann,12345,False,0,False\n1=Bob,,False,0,False\n2=Cy,021 555 1234,False,1,False\n" +
				"3=Smith, J,0215551234,True,0,True\n4=Dee,(09) 555 1234,False,0,False\n");
			using (Device device = new Device())
			using (App app = new App())
			using (Dialogs dialogs = new Dialogs())
			{
				DisplayUsers users = Start(app, device);
				int writes = 0;
				// Counts write packets, so the file load can be shown to send nothing by itself.
				app.Link.PacketApplicationWriteAddressBook += error => writes++;
				// As ButtonLoad does online: the file into the panel, then the panel to the device.
				users.LoadFromDisk(new VellazaSerialComms.INI.IniFile(path));
				app.Settle();
				// LoadFromDisk only fills the panel; SaveRTUData is the step that sends the
				// entries.
				Assert.Equal(0, writes);
				users.SaveRTUData();
				app.Settle();
				// "12345" is kept from the file although typing it would be refused as too short.
				Assert.Equal("12345", Row<EditLabel>(users, "Users_Cell", 0).Text);
				Assert.Equal("", Row<EditLabel>(users, "Users_Cell", 1).Text);
				Assert.Equal("021 555 1234", Row<EditLabel>(users, "Users_Cell", 2).Text);
				Assert.Equal("12345", Held(device, 0)["number"]);
				// Device type 1 from the file gives flag 2, as it does when chosen in the combo
				// box.
				Assert.Equal(2, Held(device, 2)["flags"]);
				// A comma in a name, and a number that does not start with a digit.
				Assert.Equal("Smith, J", Held(device, 3)["name"]);
				Assert.Equal("0215551234", Held(device, 3)["number"]);
				// The first bool gives 1 and the last bool gives 8: 1 | 8 = 9.
				Assert.Equal(1 | 8, Held(device, 3)["flags"]);
				Assert.Equal("(09) 555 1234", Held(device, 4)["number"]);
			}
			// The temporary file is deleted only after the panel and Device have been disposed.
			System.IO.File.Delete(path);
		}
	}
}
