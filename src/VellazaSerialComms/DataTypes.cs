using System;

namespace VellazaSerialComms
{
	/// <summary>One step of an alarm's escalation sequence as the device holds it.</summary>
	public class Escalation
	{
		/// <summary>Seconds to wait before this step; 65535 means no step.</summary>
		public ushort timeDelayS = 65535;
		/// <summary>Address book entry notified; 255 is nobody and 10 (Constants.LocalRTUId) this device.</summary>
		private byte _userId = 255;
		/// <summary>Action on a device's output, 1-based; 0 is none.</summary>
		public byte RTUAction;
		public byte RTUDigitalOutputId;

		public byte userId
		{
			get { return _userId; }
			set { _userId = value; }
		}
	}

	/// <summary>Where an alarm's escalation stands on the device.</summary>
	public class EscalationState
	{
		public bool IsDisabled;
		public bool IsActive;
		/// <summary>The step running, 0 to 3.</summary>
		public byte escalationNo;
		/// <summary>Seconds into the step; 65533 means acknowledged, 65534 and up complete.</summary>
		public uint escalationTimeS;
	}

	/// <summary>A control program's condition as the device holds it.</summary>
	public class CPCondition
	{
		public enum CONDITIONTYPE
		{
			NONE = 0,
			IFDI,
			IFAN,
			IFANP,
			IFAL,
			IFALP,
			IFANL,
			IFANLP,
			IFAX,
			IFAXP,
			IFPC1,
			IFPC2,
			IFAT
		}

		/// <summary>The time of an IFAT condition, in the order frmEditCondition lists them.</summary>
		public enum CONDITIONTIME
		{
			ONTHEHOUR = 0,
			FIVEPAST,
			QUARTERPAST,
			HALFPAST,
			QUARTERTO,
			FIVETO,
			MIDNIGHT,
			SPECIFIEDTIME
		}

		public CONDITIONTYPE Condition = CONDITIONTYPE.NONE;
		/// <summary>The point a condition reads; a time condition keeps its CONDITIONTIME in the same byte.</summary>
		public byte PointNumber;
		public byte DITrigger;
		public ushort AITrigger1;
		public ushort AITrigger2;
		public uint PCTrigger;

		public CONDITIONTIME AtTime
		{
			get { return (CONDITIONTIME)PointNumber; }
			set { PointNumber = (byte)value; }
		}
	}

	/// <summary>A first-level gate of a control program.</summary>
	public class Level1Gate
	{
		public enum GATEVALUE
		{
			NONE = 0,
			AND = 1,
			OR = 2
		}

		public GATEVALUE Value = GATEVALUE.NONE;
		/// <summary>The conditions feeding this gate, bit n for condition n.</summary>
		public byte Inputs;
		/// <summary>Whether the gate's output feeds the program's outcome.</summary>
		public bool ToResult;
	}
}
