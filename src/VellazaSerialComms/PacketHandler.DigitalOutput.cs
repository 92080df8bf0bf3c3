/*
 * Reads and writes each digital output's control byte, writes its name, and reads the on/off
 * states of a run of outputs. Every request is built with PacketWriter and passed to Send with a
 * reply handler that decodes the answer with PacketReader and raises the matching event when it
 * has subscribers.
 */
using System;

namespace VellazaSerialComms
{
	public delegate void PacketApplicationReadDigitalControlOptionsDelegate(byte errorFlags, byte pointId, byte controlFlags);
	public delegate void PacketApplicationWriteDigitalControlOptionsDelegate(byte errorFlags, byte pointId);
	public delegate void PacketReadDOValuesReplyDelegate(byte errorFlags, byte startPointId, bool[] pointData);

	/// <summary>Digital output packets: each output's control byte and name, and the outputs' on/off states.</summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_DO_OPTIONS = 0x50;
		private const byte CMD_WRITE_DO_OPTIONS = 0x51;
		private const byte CMD_WRITE_DO_NAME = 0x52;
		private const byte CMD_READ_DO_VALUES = 0x53;

		public event PacketApplicationReadDigitalControlOptionsDelegate PacketApplicationReadDigitalControlOptions;
		public event PacketApplicationWriteDigitalControlOptionsDelegate PacketApplicationWriteDigitalControlOptions;
		public event PacketReadDOValuesReplyDelegate PacketReadDOValuesReply;

		public void SendReadDigitalControlOptions(byte pointId)
		{
			Send(CMD_READ_DO_OPTIONS, new PacketWriter().Byte(pointId), delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				// The control byte is passed on as received, without decoding its bits.
				byte flags = reply.Byte();
				if (PacketApplicationReadDigitalControlOptions != null) PacketApplicationReadDigitalControlOptions(reply.Error, point, flags);
			});
		}

		public void SendWriteDigitalControlOptions(byte pointId, byte controlFlags)
		{
			Send(CMD_WRITE_DO_OPTIONS, new PacketWriter().Byte(pointId).Byte(controlFlags), delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				if (PacketApplicationWriteDigitalControlOptions != null) PacketApplicationWriteDigitalControlOptions(reply.Error, point);
			});
		}

		public void SendWriteDigitalOutputName(byte pointId, string name)
		{
			// No reply handler is passed, so no event follows this write.
			Send(CMD_WRITE_DO_NAME, new PacketWriter().Byte(pointId).String(name), null);
		}

		/// <summary>Reads the on/off state of outputs startPointId to endPointId; valueType 0x01 is the current state.</summary>
		public void SendReadDigitalOutputValues(byte valueType, byte startPointId, byte endPointId)
		{
			Send(CMD_READ_DO_VALUES, new PacketWriter().Byte(valueType).Byte(startPointId).Byte(endPointId), delegate(PacketReader reply)
			{
				byte start = reply.Byte();
				// The array's length is the reply's count byte, not the requested range, and
				// values[i] belongs to output start + i; a start of 3 with a count of 4 covers
				// outputs 3 to 6.
				bool[] values = new bool[reply.Byte()];
				// Each state is one byte, any nonzero value meaning on.
				for (int i = 0; i < values.Length; i++) values[i] = reply.Bool();
				if (PacketReadDOValuesReply != null) PacketReadDOValuesReply(reply.Error, start, values);
			});
		}
	}
}
