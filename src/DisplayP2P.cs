using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;

namespace SMSRTUConfig
{
	// Skeleton: only what the callers use; its own issue fills it in.
	public class DisplayP2P : UserControl
	{
		private MainForm mParentForm;
		private PacketHandler mPacketHandler;

		public DisplayP2P(MainForm parentForm, PacketHandler packetHandler)
		{
			mParentForm = parentForm;
			mPacketHandler = packetHandler;
		}

		public string PanelName()
		{
			return "P2P Configuration";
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

		public void InitiliazeDONames(string[] localNames, string[] remoteNames)
		{
		}

		public void UnsubscribeToEvents()
		{
		}

		public Control GetP2PModeEnabledCtrl()
		{
			return this;
		}

		public Control GetPollingModeEnableCtrl()
		{
			return this;
		}

		public Control GetPollingPeriodCtrl()
		{
			return this;
		}

		public Control GetTimeoutEnabledCtrl()
		{
			return this;
		}

		public Control GetTimeoutPeriodCtrl()
		{
			return this;
		}

	}
}
