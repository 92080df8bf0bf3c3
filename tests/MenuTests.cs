/*
 * Sends the system-menu commands straight to MainForm's protected WndProc and checks what they do:
 * balloon help settings kept in the registry, factory default offline and against the device stub,
 * and the diagnostics log. Registry values outlive a form, so a setting a test changes is put back
 * in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using VellazaSerialComms;
using Xunit;

namespace Tests
{
	/// <summary>The system menu's commands, as they reach MainForm: WM_SYSCOMMAND with the item's id.</summary>
	public class MenuTests
	{
		private const int IDM_RESETBALLOON = 1000;
		private const int IDM_ENABLEBALLOON = 1001;
		private const int IDM_FACTORYDEFAULT = 1002;
		private const int IDM_DIAGNOSTICS = 1003;

		private static void Command(App app, int id)
		{
			// 0x112 is the message; the item's id goes in WParam and LParam stays zero.
			Message m = Message.Create(app.Form.Handle, 0x112, new IntPtr(id), IntPtr.Zero);
			typeof(MainForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(app.Form, new object[] { m });
		}

		[Fact]
		public void DisablingBalloonHelpSurvivesARestart()
		{
			using (App app = new App())
			{
				Assert.True(app.Get<bool>("_useBalloonHelp"));
				// The command turns the setting off, and the next form must read it from the
				// registry.
				Command(app, IDM_ENABLEBALLOON);
			}
			try
			{
				using (App restarted = new App())
				{
					Assert.False(restarted.Get<bool>("_useBalloonHelp"));
				}
			}
			finally
			{
				// Puts the setting back for later tests, through a fresh form since both above are
				// disposed.
				new App().Form.WriteRegistry("DisableBalloonHelp", "0");
			}
		}

		[Fact]
		public void ResetBalloonHelpRestartsTheTourOnThePanelShown()
		{
			// With SBSystem seeded, showing the System panel shows no balloon, so Title starts
			// empty; the reset then brings up the panel's first balloon, "Device Name".
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Constants.RegPath).SetValue("SBSystem", "7");
			using (App app = new App())
			{
				Ui.Call(app.Form, "ShowPanel", MainForm.PanelNames.System, "", 0, MainForm.LabelEdit.None);
				BalloonHelp balloon = app.Get<BalloonHelp>("mBalloon");
				Assert.Equal("", balloon.Title);
				Command(app, IDM_RESETBALLOON);
				Assert.Equal("Device Name", balloon.Title);
			}
		}

		[Fact]
		public void FactoryDefaultOfflineShowsItsError()
		{
			using (App app = new App())
			{
				// Armed before the command: the dialog is modal, so Command returns only after the
				// timer, ticking inside the dialog's message loop, has clicked OK.
				Ui.AnswerDialog("Factory Default Error", "OK");
				Command(app, IDM_FACTORYDEFAULT);
				Assert.Contains("Factory Default Error", Ui.Answered);
			}
		}

		[Fact]
		public void FactoryDefaultOnlineClearsTheDeviceAndReadsItBack()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Form.Show();
				app.ConnectWithTenUsersAfterWrite(device);
				Ui.AnswerDialog("Are you sure?", "OK");
				Command(app, IDM_FACTORYDEFAULT);
				app.Settle();
				// The stub dumps its users as a list of dictionaries; after the factory default
				// the first name is empty and the panel's first row is "Add Entry".
				ArrayList users = (ArrayList)device.State()["users"];
				Assert.Equal("", ((Dictionary<string, object>)users[0])["name"]);
				Assert.Equal("Add Entry", app.Get<DisplayUsers>("mDisplayUsers").GetFirstUser());
				Assert.Null(app.Get<frmPleaseWait>("_frmPleaseWait"));
			}
		}

		[Fact]
		public void LogDiagnosticsNeedsFirmwareAbove12AndWritesTheLog()
		{
			using (App app = new App())
			{
				// Firmware 1.2 is refused and diagnostics stay off; 2.1 turns them on and starts a
				// log named yyyyMMdd.log after today's date.
				app.Form.FirmwareVersion = 1.2;
				Command(app, IDM_DIAGNOSTICS);
				Assert.False(app.Form.LogDiagnostics);
				app.Form.FirmwareVersion = 2.1;
				Command(app, IDM_DIAGNOSTICS);
				Assert.True(app.Form.LogDiagnostics);
				string log = Path.Combine(app.Form.LogDiagnosticsPath, DateTime.Now.ToString("yyyyMMdd") + ".log");
				Assert.Contains("Log Started", File.ReadAllText(log));
			}
		}
	}
}
