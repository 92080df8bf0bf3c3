/*
 * Moves a whole control program in one fixed-layout payload, which the writer and the reply
 * handler lay out in the same order. Each condition takes 11 bytes (type, point, digital trigger,
 * two 2-byte analogue triggers and a 4-byte count trigger), each gate 3 bytes and each escalation
 * step 5. The handler builds new objects for every field and hands them all to the read event.
 */
using System;

namespace VellazaSerialComms
{
	public delegate void PacketApplicationReadControlProgramDelegate(byte errorFlags, byte programNo, string name, bool enabled, bool alarm,
		CPCondition[] conditions, Level1Gate[] gates, byte resultInputs, Escalation[] result, bool smsOnReturn);
	public delegate void PacketApplicationWriteControlProgramDelegate(byte errorFlags, byte programNo);

	/// <summary>
	/// Control program packets: a whole program in one. Its name, enabled, event or alarm, eight
	/// conditions, four gates (with the conditions feeding each), the conditions wired straight to
	/// the outcome (resultInputs, bit n for condition n), and the outcome's four escalation steps
	/// with the return-to-normal flag.
	/// </summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_CP = 0x80;
		private const byte CMD_WRITE_CP = 0x81;

		public event PacketApplicationReadControlProgramDelegate PacketApplicationReadControlProgram;
		public event PacketApplicationWriteControlProgramDelegate PacketApplicationWriteControlProgram;

		public void SendReadControlProgram(byte programNo)
		{
			Send(CMD_READ_CP, new PacketWriter().Byte(programNo), delegate(PacketReader reply)
			{
				byte program = reply.Byte();
				string name = reply.String();
				bool enabled = reply.Bool();
				bool alarm = reply.Bool();
				// The counts are fixed at eight conditions, four gates and four steps, whatever
				// the reply's length; fields past its end read as zero, so a short reply gives
				// NONE conditions and gates.
				CPCondition[] conditions = new CPCondition[8];
				for (int i = 0; i < conditions.Length; i++)
				{
					CPCondition c = conditions[i] = new CPCondition();
					// Casting the byte does not check its range, so a type above IFAT (12) stays
					// as an unnamed enum value.
					c.Condition = (CPCondition.CONDITIONTYPE)reply.Byte();
					c.PointNumber = reply.Byte();
					c.DITrigger = reply.Byte();
					c.AITrigger1 = reply.UShort();
					c.AITrigger2 = reply.UShort();
					c.PCTrigger = reply.UInt();
				}
				Level1Gate[] gates = new Level1Gate[4];
				for (int i = 0; i < gates.Length; i++)
				{
					gates[i] = new Level1Gate();
					gates[i].Value = (Level1Gate.GATEVALUE)reply.Byte();
					gates[i].Inputs = reply.Byte();
					gates[i].ToResult = reply.Bool();
				}
				// For example, 0x05 wires conditions 0 and 2 straight to the outcome.
				byte resultInputs = reply.Byte();
				Escalation[] result = new Escalation[4];
				for (int i = 0; i < result.Length; i++) result[i] = reply.Escalation();
				bool smsOnReturn = reply.Bool();
				if (PacketApplicationReadControlProgram != null)
					PacketApplicationReadControlProgram(reply.Error, program, name, enabled, alarm, conditions, gates, resultInputs, result, smsOnReturn);
			});
		}

		public void SendWriteControlProgram(byte programNo, string name, bool enabled, bool alarm,
			CPCondition[] conditions, Level1Gate[] gates, byte resultInputs, Escalation[] result, bool smsOnReturn)
		{
			PacketWriter w = new PacketWriter().Byte(programNo).String(name).Bool(enabled).Bool(alarm);
			// The arrays are written as given, so they must hold eight conditions, four gates and
			// four steps to line up with the layout the reader expects.
			foreach (CPCondition c in conditions)
				w.Byte((byte)c.Condition).Byte(c.PointNumber).Byte(c.DITrigger).UShort(c.AITrigger1).UShort(c.AITrigger2).UInt(c.PCTrigger);
			foreach (Level1Gate g in gates)
				w.Byte((byte)g.Value).Byte(g.Inputs).Bool(g.ToResult);
			w.Byte(resultInputs);
			foreach (Escalation e in result)
				w.Escalation(e);
			w.Bool(smsOnReturn);
			Send(CMD_WRITE_CP, w, delegate(PacketReader reply)
			{
				byte program = reply.Byte();
				if (PacketApplicationWriteControlProgram != null) PacketApplicationWriteControlProgram(reply.Error, program);
			});
		}
	}
}
