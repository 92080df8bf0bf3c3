using System;

namespace VellazaSerialComms
{
	public delegate void PacketApplicationReadSystemDelegate(byte errorFlags, string rtuName, ushort countryPrefix, string smscNumber, string balanceMessage, string balanceNumber, double firmwareVersion);
	public delegate void PacketApplicationReadClockDelegate(byte errorFlags, DateTime clock);

	/// <summary>
	/// System packets: the device's name, country prefix, message-centre number, prepay balance
	/// request and firmware version (read as one block, written as one block without the version),
	/// and the device's clock.
	/// </summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_SYSTEM = 0x10;
		private const byte CMD_WRITE_SYSTEM = 0x11;
		private const byte CMD_READ_CLOCK = 0x12;
		private const byte CMD_WRITE_CLOCK = 0x13;

		public event PacketApplicationReadSystemDelegate PacketApplicationReadSystem;
		/// <summary>Raised by the replies to both clock requests: the device answers a set with its clock as now set.</summary>
		public event PacketApplicationReadClockDelegate PacketApplicationReadClock;

		/// <summary>The firmware version comes as major and minor bytes, e.g. 2 and 10 for 2.10.</summary>
		public void SendReadSystem()
		{
			Send(CMD_READ_SYSTEM, new PacketWriter(), delegate(PacketReader reply)
			{
				string name = reply.String();
				ushort prefix = reply.UShort();
				string smsc = reply.String();
				string message = reply.String();
				string number = reply.String();
				double version = reply.Byte() + reply.Byte() / 100.0;
				if (PacketApplicationReadSystem != null) PacketApplicationReadSystem(reply.Error, name, prefix, smsc, message, number, version);
			});
		}

		public void SendWriteSystem(string rtuName, ushort countryPrefix, string smscNumber, string balanceMessage, string balanceNumber)
		{
			Send(CMD_WRITE_SYSTEM, new PacketWriter().String(rtuName).UShort(countryPrefix).String(smscNumber).String(balanceMessage).String(balanceNumber), null);
		}

		public void SendReadClock()
		{
			Send(CMD_READ_CLOCK, new PacketWriter(), ClockReply);
		}

		/// <summary>Clock fields: year (2 bytes), month, day, hour, minute, second.</summary>
		public void SendWriteClock(DateTime clock)
		{
			PacketWriter payload = new PacketWriter().UShort((ushort)clock.Year).Byte((byte)clock.Month).Byte((byte)clock.Day);
			Send(CMD_WRITE_CLOCK, payload.Byte((byte)clock.Hour).Byte((byte)clock.Minute).Byte((byte)clock.Second), ClockReply);
		}

		private void ClockReply(PacketReader reply)
		{
			DateTime clock = DateTime.MinValue;
			if (reply.Error == 0) clock = new DateTime(reply.UShort(), reply.Byte(), reply.Byte(), reply.Byte(), reply.Byte(), reply.Byte());
			if (PacketApplicationReadClock != null) PacketApplicationReadClock(reply.Error, clock);
		}
	}
}
