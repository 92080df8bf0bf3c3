using System;
using System.Windows.Forms;
using VellazaSerialComms;
using VellazaSerialComms.INI;

namespace SMSRTUConfig
{
	// Skeleton: only what the callers use; its own issue fills it in.
	public class DisplayOverview : UserControl
	{
		private MainForm mParentForm;
		private PacketHandler mPacketHandler;

		public DisplayOverview(MainForm parentForm, PacketHandler packetHandler)
		{
			mParentForm = parentForm;
			mPacketHandler = packetHandler;
		}

		public string PanelName()
		{
			return "Live Status";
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

		public void UpdatePoint(string expName, string expText, string expUnits)
		{
		}

		public string[] GetOutputNames(bool local)
		{
			return new string[0];
		}

		public string GetDOName(int pointId)
		{
			return Constants.DefaultLabel;
		}

		public byte GetOutputPointId(string name)
		{
			return 0;
		}

		public string GetOutputPointName(byte pointId)
		{
			return Constants.DefaultLabel;
		}

		public string GetDIName(int pointId, ref bool isDigital)
		{
			isDigital = true;
			return Constants.DefaultLabel;
		}

		public string GetAIName(int pointId)
		{
			return Constants.DefaultLabel;
		}

		public HelperModules.AnalogProps GetAIScalingInfo(byte pointId)
		{
			return new HelperModules.AnalogProps();
		}

		/// <summary>The analogue input panel hands on each input's scaling.</summary>
		public void SetAIScalingInfo(byte pointId, HelperModules.AnalogProps props)
		{
		}

		/// <summary>The analogue output panel hands on each output's scaling.</summary>
		public void SetAOScalingInfo(byte pointId, HelperModules.AnalogProps props)
		{
		}

		/// <summary>The digital input panel hands on which inputs count pulses.</summary>
		public void SetDIPulseCounter(byte pointId, bool isPulseCounter)
		{
		}

		public bool AreAnyDIsSpecified() { return false; }
		public bool AreAnyDOsSpecified() { return false; }
		public bool AreAnyAIsSpecified() { return false; }
		public bool AreAnyAOsSpecified() { return false; }
		public bool AreAnyCPsSpecified() { return false; }

		public Control GetFirstDILabel()
		{
			return this;
		}

		public Control GetFirstDOLabel()
		{
			return this;
		}

		public Control GetFirstAILabel()
		{
			return this;
		}

		public Control GetFirstAOLabel()
		{
			return this;
		}

		public Control GetFirstCPLabel()
		{
			return this;
		}

	}
}
