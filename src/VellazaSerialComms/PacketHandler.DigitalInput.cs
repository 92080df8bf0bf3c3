using System;

namespace VellazaSerialComms
{
	/// <summary>One digital input's alarm settings as the device holds them.</summary>
	public class DigitalInputSettings
	{
		public const byte AlarmEnabled = 0x01;
		/// <summary>Set for an Alarm, clear for an Event.</summary>
		public const byte IsAlarm = 0x02;
		/// <summary>A plain input triggers when it switches on, else when it switches off.</summary>
		public const byte TriggerOn = 0x04;
		public const byte PulseCounter = 0x08;
		public const byte ResetOnAlarm = 0x10;
		public const byte ReturnToNormal = 0x20;
		public const byte PeriodicSend = 0x40;
		public const byte PeriodicReset = 0x80;

		public byte Flags;
		/// <summary>The count that triggers a pulse counter's alarm.</summary>
		public uint PCTrigger;
		/// <summary>Address book entry the periodic count goes to; 255 is nobody.</summary>
		public byte PeriodicUser = 255;
		/// <summary>How often the count is sent, as an index into the panel's list.</summary>
		public byte PeriodicWhen;
		public Escalation[] Escalations = new Escalation[] { new Escalation(), new Escalation(), new Escalation(), new Escalation() };

		public bool Has(byte flag) { return (Flags & flag) != 0; }
	}

	public delegate void PacketApplicationReadDigitalInputDelegate(byte errorFlags, byte pointId, DigitalInputSettings settings);
	public delegate void PacketApplicationWriteDigitalInputDelegate(byte errorFlags, byte pointId);

	/// <summary>Digital input packets: each input's settings and name.</summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_DI_SETTINGS = 0x40;
		private const byte CMD_WRITE_DI_SETTINGS = 0x41;
		private const byte CMD_WRITE_DI_NAME = 0x42;

		public event PacketApplicationReadDigitalInputDelegate PacketApplicationReadDigitalInput;
		public event PacketApplicationWriteDigitalInputDelegate PacketApplicationWriteDigitalInput;

		public void SendReadDigitalInput(byte pointId)
		{
			Send(CMD_READ_DI_SETTINGS, new PacketWriter().Byte(pointId), delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				DigitalInputSettings settings = new DigitalInputSettings();
				settings.Flags = reply.Byte();
				settings.PCTrigger = reply.UInt();
				settings.PeriodicUser = reply.Byte();
				settings.PeriodicWhen = reply.Byte();
				for (int i = 0; i < settings.Escalations.Length; i++) settings.Escalations[i] = reply.Escalation();
				if (PacketApplicationReadDigitalInput != null) PacketApplicationReadDigitalInput(reply.Error, point, settings);
			});
		}

		public void SendWriteDigitalInput(byte pointId, DigitalInputSettings settings)
		{
			PacketWriter payload = new PacketWriter().Byte(pointId).Byte(settings.Flags).UInt(settings.PCTrigger)
				.Byte(settings.PeriodicUser).Byte(settings.PeriodicWhen);
			foreach (Escalation step in settings.Escalations) payload.Escalation(step);
			Send(CMD_WRITE_DI_SETTINGS, payload, delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				if (PacketApplicationWriteDigitalInput != null) PacketApplicationWriteDigitalInput(reply.Error, point);
			});
		}

		public void SendWriteDigitalInputName(byte pointId, string name)
		{
			Send(CMD_WRITE_DI_NAME, new PacketWriter().Byte(pointId).String(name), null);
		}
	}
}
