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
	}
}
