using System;
using System.Windows.Forms;
using SMSRTUConfig;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		/// <summary>The splash finds the device on a port GetPortNames lists; the read sequence runs to its end.</summary>
		[Fact]
		public void StartsConnectedAndReadsTheDevice()
		{
			using (Device device = new Device("/dev/ttyUSB7"))
			using (App app = new App())
			{
				app.Form.Show();
				Assert.True(Ui.WaitFor(() => app.Get<SMSRTUConfig.HelperModules.frmPleaseWait>("_frmPleaseWait") == null, 20000));
				Assert.Equal("SMS Messenger Workbench - Connected", app.Form.Text);
				Assert.Equal("/dev/ttyUSB7", app.Get<Splash>("mSplashScreen").GetPort());
			}
		}

		[Fact]
		public void StartsDisconnectedWithoutADevice()
		{
			using (App app = new App())
			{
				app.Form.Show();
				Ui.Pump(200);
				Assert.Equal("SMS Messenger Workbench - Disconnected", app.Form.Text);
			}
		}

		/// <summary>Found after the start, answered Read; the address book read fails, and the search finds the device again.</summary>
		[Fact]
		public void AfterAFailedReadTheDeviceIsFoundAgain()
		{
			App app = new App();
			app.Form.Show();
			int asked = Ui.Answered.FindAll(title => title == "SMS Messenger detected").Count;
			Ui.AnswerDialog("SMS Messenger detected", "Read");
			Ui.AnswerDialog("Address Book", "OK");
			using (Device device = new Device("/dev/ttyUSB7"))
			{
				using (app)
				{
					System.IO.File.WriteAllText(device.Inputs, "ERR20 1\n");
					Assert.True(Ui.WaitFor(() => Ui.Answered.Contains("Address Book") && app.Form.Text.EndsWith("Disconnected"), 20000));
					System.IO.File.WriteAllText(device.Inputs, string.Empty);
					Ui.AnswerDialog("SMS Messenger detected", "Cancel");
					Assert.True(Ui.WaitFor(() => Ui.Answered.FindAll(title => title == "SMS Messenger detected").Count == asked + 2, 20000));
					Assert.Equal("SMS Messenger Workbench - Connected", app.Form.Text);
				}
			}
		}

		/// <summary>WM_DEVICECHANGE's removal closes the link only when the device's own port is gone.</summary>
		[Fact]
		public void OnlyTheDevicesOwnRemovalDropsTheLink()
		{
			Message removal = Message.Create(IntPtr.Zero, 0x0219, new IntPtr(0x8004), IntPtr.Zero);
			System.Reflection.MethodInfo wndProc = typeof(MainForm).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			using (Device listed = new Device("/dev/ttyUSB7"))
			using (Device gone = new Device())
			using (App app = new App())
			{
				app.Connect(listed);
				Ui.Call(app.Form, "UpdateConnectionMode", true);
				Ui.AnswerDialog("SMS Messenger disconnected", "OK");
				wndProc.Invoke(app.Form, new object[] { removal });
				Ui.Pump(300);
				Assert.True(app.Link.IsSerialPortOpen());
				Assert.Equal("SMS Messenger Workbench - Connected", app.Form.Text);

				// A port GetPortNames no longer lists, as a removed device's.
				app.Connect(gone);
				wndProc.Invoke(app.Form, new object[] { removal });
				Assert.True(Ui.WaitFor(() => Ui.Answered.Contains("SMS Messenger disconnected")));
				Assert.False(app.Link.IsSerialPortOpen());
				Assert.Equal("SMS Messenger Workbench - Disconnected", app.Form.Text);
			}
		}
	}
}
