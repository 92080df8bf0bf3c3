using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;

namespace SMSRTUConfig
{
	// Skeleton: only what the callers use; its own issue fills it in.
	public class DisplayControlPrograms : UserControl
	{
		private MainForm mParentForm;
		private PacketHandler mPacketHandler;

		public DisplayControlPrograms(MainForm parentForm, PacketHandler packetHandler, DisplayUsers addressBook, DisplayOverview overview)
		{
			mParentForm = parentForm;
			mPacketHandler = packetHandler;
		}

		public string PanelName()
		{
			return "Control Program";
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

		public void InitialiseForm(string name, int programNo, MainForm.LabelEdit labelEdit)
		{
		}

		public Control BHGetName()
		{
			return this;
		}

		public Control BHGetAlarmEnabled()
		{
			return this;
		}

		public Control BHGetEventAlarm()
		{
			return this;
		}

		public Control BHGetConditions()
		{
			return this;
		}

		public Control BHGetGates()
		{
			return this;
		}

		public Control BHGetResult()
		{
			return this;
		}

	}
}
