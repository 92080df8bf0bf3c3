using System;

namespace VellazaSerialComms
{
	/// <summary>One analogue input's settings as the device holds them; the trigger is in raw counts.</summary>
	public class AnalogInputSettings
	{
		public const byte Scaled = 0x01;
		public const byte AlarmEnabled = 0x02;
		/// <summary>Set for an Alarm, clear for an Event.</summary>
		public const byte IsAlarm = 0x04;
		/// <summary>The alarm triggers when the input goes above the trigger, else below it.</summary>
		public const byte Above = 0x08;
		public const byte ReturnToNormal = 0x10;
		public const byte PeriodicSend = 0x20;
		/// <summary>The trigger is shown and entered as a percentage of the range; it is still held in raw counts.</summary>
		public const byte Percent = 0x40;

		public byte Flags;
		/// <summary>The scaled values at raw 0 and at raw 1023.</summary>
		public int ScaleLow;
		public int ScaleHigh = 1023;
		public ushort TriggerRaw;
		/// <summary>Address book entry the periodic value goes to; 255 is nobody.</summary>
		public byte PeriodicUser = 255;
		/// <summary>How often the value is sent, as an index into the panel's list.</summary>
		public byte PeriodicWhen;
		public Escalation[] Escalations = new Escalation[] { new Escalation(), new Escalation(), new Escalation(), new Escalation() };

		public bool Has(byte flag) { return (Flags & flag) != 0; }
	}

	public delegate void PacketApplicationReadAnalogInputDelegate(byte errorFlags, byte pointId, string name, string units, AnalogInputSettings settings);
	public delegate void PacketApplicationWriteAnalogInputDelegate(byte errorFlags, byte pointId);

	/// <summary>Analogue input packets: each input's settings, and its name with its units.</summary>
	public partial class PacketHandler
	{
		private const byte CMD_READ_AI_SETTINGS = 0x60;
		private const byte CMD_WRITE_AI_SETTINGS = 0x61;
		private const byte CMD_WRITE_AI_NAME = 0x62;

		public event PacketApplicationReadAnalogInputDelegate PacketApplicationReadAnalogInput;
		public event PacketApplicationWriteAnalogInputDelegate PacketApplicationWriteAnalogInput;

		public void SendReadAnalogInput(byte pointId)
		{
			Send(CMD_READ_AI_SETTINGS, new PacketWriter().Byte(pointId), delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				string name = reply.String();
				string units = reply.String();
				AnalogInputSettings settings = new AnalogInputSettings();
				settings.Flags = reply.Byte();
				settings.ScaleLow = (int)reply.UInt();
				settings.ScaleHigh = (int)reply.UInt();
				settings.TriggerRaw = reply.UShort();
				settings.PeriodicUser = reply.Byte();
				settings.PeriodicWhen = reply.Byte();
				for (int i = 0; i < settings.Escalations.Length; i++) settings.Escalations[i] = reply.Escalation();
				if (PacketApplicationReadAnalogInput != null) PacketApplicationReadAnalogInput(reply.Error, point, name, units, settings);
			});
		}

		public void SendWriteAnalogInput(byte pointId, AnalogInputSettings settings)
		{
			PacketWriter payload = new PacketWriter().Byte(pointId).Byte(settings.Flags).UInt((uint)settings.ScaleLow).UInt((uint)settings.ScaleHigh)
				.UShort(settings.TriggerRaw).Byte(settings.PeriodicUser).Byte(settings.PeriodicWhen);
			foreach (Escalation step in settings.Escalations) payload.Escalation(step);
			Send(CMD_WRITE_AI_SETTINGS, payload, delegate(PacketReader reply)
			{
				byte point = reply.Byte();
				if (PacketApplicationWriteAnalogInput != null) PacketApplicationWriteAnalogInput(reply.Error, point);
			});
		}

		public void SendWriteAnalogInputName(byte pointId, string name, string units)
		{
			Send(CMD_WRITE_AI_NAME, new PacketWriter().Byte(pointId).String(name).String(units), null);
		}
	}
}
