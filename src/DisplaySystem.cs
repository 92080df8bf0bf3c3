using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;

namespace SMSRTUConfig
{
	// Skeleton: only what the callers use; its own issue fills it in.
	public class DisplaySystem : UserControl
	{
		private MainForm mParentForm;
		private PacketHandler mPacketHandler;

		public DisplaySystem(MainForm parentForm, PacketHandler packetHandler)
		{
			mParentForm = parentForm;
			mPacketHandler = packetHandler;
		}

		public string PanelName()
		{
			return "System Information";
		}

		public void LoadRTUData()
		{
			mParentForm.LoadRTUDataComplete();
		}

		public void SaveRTUData()
		{
			mParentForm.LoadRTUDataComplete();
		}

		public void SaveToDisk(IniFile saveFile)
		{
		}

		public void LoadFromDisk(IniFile loadFile)
		{
		}

		public string GetRTUName()
		{
			return Constants.DefaultRTUName;
		}

		public bool RTUNameHasBeenSpecified()
		{
			return false;
		}

		public double GetRTUFirmwareVer()
		{
			return 0;
		}

		public void SetOnlineState(bool online)
		{
		}

		public Control GetRTUNameLabel()
		{
			return this;
		}

		public Control GetRTUTimeButton()
		{
			return this;
		}

		public Control GetCountryPrefix()
		{
			return this;
		}

		public Control GetServiceProvider()
		{
			return this;
		}

		public Control GetBalanceMessage()
		{
			return this;
		}

	}
}
