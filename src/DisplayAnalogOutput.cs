using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;

namespace SMSRTUConfig
{
	// Skeleton: only what the callers use; its own issue fills it in.
	public class DisplayAnalogOutput : UserControl
	{
		private MainForm mParentForm;
		private PacketHandler mPacketHandler;

		public DisplayAnalogOutput(MainForm parentForm, PacketHandler packetHandler, DisplayOverview overview)
		{
			mParentForm = parentForm;
			mPacketHandler = packetHandler;
		}

		public string PanelName()
		{
			return "Analogue Output";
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

		public void InitialiseIOForm(string name, int pointNo, MainForm.LabelEdit labelEdit)
		{
		}

		public Control BHGetName()
		{
			return this;
		}

		public Control BHGetUnits()
		{
			return this;
		}

		public Control BHGetIsScaling()
		{
			return this;
		}

		public Control BHGetScaleLow()
		{
			return this;
		}

		public Control BHGetScaleHigh()
		{
			return this;
		}

		public Control BHGetSMSConf()
		{
			return this;
		}

	}
}
