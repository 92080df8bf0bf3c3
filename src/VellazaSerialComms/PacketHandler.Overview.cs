using System;

namespace VellazaSerialComms
{
	public delegate void PacketApplicationReadPointNamesDelegate(byte errorFlags, byte kind, string[] names, string[] units);
	public delegate void PacketApplicationReadLiveValuesDelegate(byte errorFlags, bool[] diLevels, uint[] pulseCounts, bool[] doStates, ushort[] aiRaw, ushort[] aoRaw);
	public delegate void PacketApplicationReadEscalationStatesDelegate(byte errorFlags, EscalationState[] diStates, EscalationState[] aiStates, EscalationState[] cpStates);

	/// <summary>
	/// Live Status packets: the points' names and units, the live values of the inputs and outputs,
	/// and the escalation state of each input's and control program's alarm.
	/// </summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_POINT_NAMES = 0x30;
		private const byte CMD_READ_LIVE_VALUES = 0x31;
		private const byte CMD_READ_ESCALATION_STATES = 0x32;

		public event PacketApplicationReadPointNamesDelegate PacketApplicationReadPointNames;
		public event PacketApplicationReadLiveValuesDelegate PacketApplicationReadLiveValues;
		public event PacketApplicationReadEscalationStatesDelegate PacketApplicationReadEscalationStates;

		/// <summary>Reads the name and units of every point of one kind: 0 DI, 1 DO, 2 AI, 3 AO, 4 CP.</summary>
		public void SendReadPointNames(byte kind)
		{
			Send(CMD_READ_POINT_NAMES, new PacketWriter().Byte(kind), delegate(PacketReader reply)
			{
				byte replyKind = reply.Byte();
				string[] names = new string[reply.Byte()];
				string[] units = new string[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = reply.String();
					units[i] = reply.String();
				}
				if (PacketApplicationReadPointNames != null) PacketApplicationReadPointNames(reply.Error, replyKind, names, units);
			});
		}

		/// <summary>Reads the digital inputs' levels and pulse counts, the outputs' states and the analogue raw values.</summary>
		public void SendReadLiveValues()
		{
			Send(CMD_READ_LIVE_VALUES, new PacketWriter(), delegate(PacketReader reply)
			{
				int digital = reply.Byte();
				bool[] diLevels = new bool[digital];
				uint[] pulseCounts = new uint[digital];
				bool[] doStates = new bool[digital];
				for (int i = 0; i < digital; i++) diLevels[i] = reply.Bool();
				for (int i = 0; i < digital; i++) pulseCounts[i] = reply.UInt();
				for (int i = 0; i < digital; i++) doStates[i] = reply.Bool();
				int analog = reply.Byte();
				ushort[] aiRaw = new ushort[analog];
				ushort[] aoRaw = new ushort[analog];
				for (int i = 0; i < analog; i++) aiRaw[i] = reply.UShort();
				for (int i = 0; i < analog; i++) aoRaw[i] = reply.UShort();
				if (PacketApplicationReadLiveValues != null) PacketApplicationReadLiveValues(reply.Error, diLevels, pulseCounts, doStates, aiRaw, aoRaw);
			});
		}

		/// <summary>Reads the escalation states of the digital inputs', analogue inputs' and control programs' alarms.</summary>
		public void SendReadEscalationStates()
		{
			Send(CMD_READ_ESCALATION_STATES, new PacketWriter(), delegate(PacketReader reply)
			{
				EscalationState[] di = ReadEscalationStates(reply);
				EscalationState[] ai = ReadEscalationStates(reply);
				EscalationState[] cp = ReadEscalationStates(reply);
				if (PacketApplicationReadEscalationStates != null) PacketApplicationReadEscalationStates(reply.Error, di, ai, cp);
			});
		}

		private static EscalationState[] ReadEscalationStates(PacketReader reply)
		{
			EscalationState[] states = new EscalationState[reply.Byte()];
			for (int i = 0; i < states.Length; i++)
			{
				states[i] = new EscalationState();
				states[i].IsDisabled = reply.Bool();
				states[i].IsActive = reply.Bool();
				states[i].escalationNo = reply.Byte();
				states[i].escalationTimeS = reply.UInt();
			}
			return states;
		}
	}
}
