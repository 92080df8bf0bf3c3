using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;

namespace SMSRTUConfig
{
	// Skeleton: only what the callers use; its own issue fills it in.
	public class DisplayDigitalInput : UserControl
	{
		private MainForm mParentForm;
		private PacketHandler mPacketHandler;

		public DisplayDigitalInput(MainForm parentForm, PacketHandler packetHandler, DisplayUsers addressBook, DisplayOverview overview)
		{
			mParentForm = parentForm;
			mPacketHandler = packetHandler;
		}

		public string PanelName()
		{
			return "Digital Input";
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

		public void InitialiseIOForm(string name, int pointNo, MainForm.LabelEdit labelEdit, string rtuName)
		{
		}

		public bool IsPeriodic() { return false; }
		public bool IsPulseCounter() { return false; }

		public Control BHGetName()
		{
			return this;
		}

		public Control BHGetIsPulseCounter()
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

		public Control BHGetSendSMSOn()
		{
			return this;
		}

		public Control BHGetResetOnAlarm()
		{
			return this;
		}

		public Control BHGetExMessage()
		{
			return this;
		}

		public Control BHGetSeq()
		{
			return this;
		}

		public Control BHGetSMSOff()
		{
			return this;
		}

		public Control BHGetPerSend()
		{
			return this;
		}

		public Control BHGetPerReset()
		{
			return this;
		}

		public Control BHGetPerUser()
		{
			return this;
		}

		public Control BHGetPerWhen()
		{
			return this;
		}

	}
}
