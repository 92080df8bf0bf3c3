using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SMSRTUConfig;
using SMSRTUConfig.HelperModules;
using Xunit;

namespace Tests
{
	/// <summary>The firmware upgrade's sequence through FlashMagicHandler, as MainForm.FirmwareUpdate starts it.</summary>
	public class FlashTests
	{
		private static string HexFile(string lastLine)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, ":100000000102030405060708090A0B0C0D0E0F1068\n:10100000AABBCCDDEEFF00112233445566778899E8\n" + lastLine + "\n");
			return path;
		}

		private static FlashMagicHandler Flash(string hexFile, List<FlashMagicHandler.FMStateMachine> steps)
		{
			// Built as on MainForm's UI thread, so its events come back through the message loop.
			System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
			FlashMagicHandler handler = new FlashMagicHandler();
			System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
			bool complete = false;
			handler.FlashProgress += (state, value) => { lock (steps) steps.Add(state); };
			handler.FlashComplete += () => complete = true;
			handler.FMInitialise(hexFile, 3, true);
			Assert.True(Ui.WaitFor(() => complete, 10000));
			return handler;
		}

		[Fact]
		public void ValidFileIsErasedProgrammedAndVerified()
		{
			List<FlashMagicHandler.FMStateMachine> steps = new List<FlashMagicHandler.FMStateMachine>();
			FlashMagicHandler handler = Flash(HexFile(":00000001FF"), steps);
			Assert.Equal(string.Empty, handler.GetLastError());
			Assert.Contains(FlashMagicHandler.FMStateMachine.Erase, steps);
			Assert.Contains(FlashMagicHandler.FMStateMachine.Program, steps);
			Assert.Contains(FlashMagicHandler.FMStateMachine.Verify, steps);
		}

		/// <summary>
		/// From the menu: the file chosen is flashed, then the port is reopened, the device gets
		/// its workshop defaults and the configuration is read. Windows names the port "COM3",
		/// where FirmwareUpdate takes the port number from; a Linux port name gives 0 and stops it.
		/// </summary>
		[Fact]
		public void FirmwareUpdateFlashesThenSendsTheDefaultsAndReads()
		{
			using (Device device = new Device())
			using (App app = new App())
			{
				app.Form.Show();
				app.ConnectWithTenUsersAfterWrite(device);
				Splash splash = app.Get<Splash>("mSplashScreen");
				typeof(Splash).GetField("_lastAttemptedPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(splash, "COM3");
				typeof(Splash).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(splash, device.Port);
				Ui.AnswerFileDialog("Load Firmware", HexFile(":00000001FF"));
				Ui.Call(app.Form, "FirmwareUpdate");
				Assert.True(Ui.WaitFor(() => app.Link.IsSerialPortOpen() && app.Get<System.Windows.Forms.Timer>("_tmrLoadData").Enabled == false, 15000));
				app.Settle();
				Assert.Equal("SMS Messenger Workbench - Connected", app.Form.Text);
				Dictionary<string, object> user = (Dictionary<string, object>)((System.Collections.ArrayList)device.State()["users"])[0];
				Assert.Equal("", user["name"]);
			}
		}

		[Fact]
		public void MalformedFileFailsWithTheReason()
		{
			List<FlashMagicHandler.FMStateMachine> steps = new List<FlashMagicHandler.FMStateMachine>();
			FlashMagicHandler handler = Flash(HexFile(":00000001FE"), steps);
			Assert.Contains("checksum", handler.GetLastError());
			Assert.DoesNotContain(FlashMagicHandler.FMStateMachine.Program, steps);
		}
	}
}
