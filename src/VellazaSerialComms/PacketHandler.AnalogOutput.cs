/*
 * Builds each analogue output request with PacketWriter and passes it to Send with its command
 * code and a reply handler. Each handler reads the reply with PacketReader in the device's field
 * order, then raises the matching event with the reply's error code when it has subscribers. The
 * point id in each event comes from the reply, not from the request.
 */
using System;

namespace VellazaSerialComms
{
	public delegate void PacketApplicationReadAnalogOutputSettingsDelegate(byte errorFlags, byte pointId, string name, string units, byte flags, int scaleLow, int scaleHigh);
	public delegate void PacketApplicationWriteAnalogOutputSettingsDelegate(byte errorFlags, byte pointId);
	public delegate void PacketReadAOValueReplyDelegate(byte errorFlags, byte pointId, ushort rawValue);

	/// <summary>
	/// Analogue output packets: each output's name and units, its settings (flags 0x01 scaled,
	/// 0x02 reply with confirmation, and the scaled values at the bottom and top of the raw range,
	/// sent as 32-bit two's complement) and its current raw value.
	/// </summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_AO_SETTINGS = 0x70;
		private const byte CMD_WRITE_AO_SETTINGS = 0x71;
		private const byte CMD_WRITE_AO_NAME = 0x72;
		private const byte CMD_READ_AO_VALUE = 0x73;

		public event PacketApplicationReadAnalogOutputSettingsDelegate PacketApplicationReadAnalogOutputSettings;
		public event PacketApplicationWriteAnalogOutputSettingsDelegate PacketApplicationWriteAnalogOutputSettings;
		public event PacketReadAOValueReplyDelegate PacketReadAOValueReply;

		public void SendReadAnalogOutputSettings(byte pointId)
		{
			Send(CMD_READ_AO_SETTINGS, new PacketWriter().Byte(pointId), delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				string name = reply.String();
				string units = reply.String();
				byte flags = reply.Byte();
				// Casting the unsigned value to int restores negative limits: bytes 9C FF FF FF
				// read as 0xFFFFFF9C, which becomes -100.
				int low = (int)reply.UInt();
				int high = (int)reply.UInt();
				if (PacketApplicationReadAnalogOutputSettings != null) PacketApplicationReadAnalogOutputSettings(reply.Error, point, name, units, flags, low, high);
			});
		}

		public void SendWriteAnalogOutputSettings(byte pointId, byte flags, int scaleLow, int scaleHigh)
		{
			// The casts to uint keep the bit pattern, so a low limit of -100 is sent as 9C FF FF
			// FF.
			Send(CMD_WRITE_AO_SETTINGS, new PacketWriter().Byte(pointId).Byte(flags).UInt((uint)scaleLow).UInt((uint)scaleHigh), delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				if (PacketApplicationWriteAnalogOutputSettings != null) PacketApplicationWriteAnalogOutputSettings(reply.Error, point);
			});
		}

		public void SendWriteAnalogOutputName(byte pointId, string name, string units)
		{
			// No reply handler is passed, so no event follows this write.
			Send(CMD_WRITE_AO_NAME, new PacketWriter().Byte(pointId).String(name).String(units), null);
		}

		public void SendReadAnalogOutputValue(byte pointId)
		{
			Send(CMD_READ_AO_VALUE, new PacketWriter().Byte(pointId), delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				// The raw value is two bytes, low byte first.
				ushort raw = reply.UShort();
				if (PacketReadAOValueReply != null) PacketReadAOValueReply(reply.Error, point, raw);
			});
		}
	}
}
