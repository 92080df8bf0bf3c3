/*
 * Reads and writes the point-to-point settings as one 8-byte payload in a single order: enable
 * flag, polling flag, 2-byte polling period, timeout flag, 2-byte timeout period and the output
 * driven on timeout. The write's reply carries only its error code.
 */
using System;

namespace VellazaSerialComms
{
	public delegate void PacketApplicationReadP2PDelegate(byte errorFlags, bool p2pEnabled, bool pollingEnabled, ushort pollingPeriodMin, bool timeoutEnabled, ushort timeoutPeriodMin, byte timeoutOutputId);
	public delegate void PacketApplicationWriteP2PDelegate(byte errorFlags);

	/// <summary>P2P packets: all the point-to-point settings are read and written at once. Periods are in minutes; output 255 is none.</summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_P2P = 0x90;
		private const byte CMD_WRITE_P2P = 0x91;

		public event PacketApplicationReadP2PDelegate PacketApplicationReadP2P;
		public event PacketApplicationWriteP2PDelegate PacketApplicationWriteP2P;

		public void SendReadP2P()
		{
			Send(CMD_READ_P2P, new PacketWriter(), delegate(PacketReader reply)
			{
				// Fields past the end of a short reply read as false or 0.
				bool enabled = reply.Bool();
				bool polling = reply.Bool();
				// Periods travel low byte first, so 90 minutes is 5A 00.
				ushort pollingPeriod = reply.UShort();
				bool timeout = reply.Bool();
				ushort timeoutPeriod = reply.UShort();
				byte output = reply.Byte();
				if (PacketApplicationReadP2P != null) PacketApplicationReadP2P(reply.Error, enabled, polling, pollingPeriod, timeout, timeoutPeriod, output);
			});
		}

		public void SendWriteP2P(bool p2pEnabled, bool pollingEnabled, ushort pollingPeriodMin, bool timeoutEnabled, ushort timeoutPeriodMin, byte timeoutOutputId)
		{
			// This order must match the order the read handler uses.
			PacketWriter payload = new PacketWriter().Bool(p2pEnabled).Bool(pollingEnabled).UShort(pollingPeriodMin)
				.Bool(timeoutEnabled).UShort(timeoutPeriodMin).Byte(timeoutOutputId);
			Send(CMD_WRITE_P2P, payload, delegate(PacketReader reply)
			{
				if (PacketApplicationWriteP2P != null) PacketApplicationWriteP2P(reply.Error);
			});
		}
	}
}
