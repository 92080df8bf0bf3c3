using System;
using System.Collections.Generic;
using System.Text;

namespace VellazaSerialComms
{
	/// <summary>
	/// One frame on the wire: STX, command, payload length (2 bytes, low first), payload, checksum.
	/// The checksum makes the byte sum of command, length, payload and checksum zero. A reply
	/// carries the command it answers and starts its payload with an error code (0 = success).
	/// </summary>
	public static class Packet
	{
		public const byte STX = 0x02;

		public static byte[] Encode(byte command, byte[] payload)
		{
			byte[] frame = new byte[payload.Length + 5];
			frame[0] = STX;
			frame[1] = command;
			frame[2] = (byte)(payload.Length & 0xFF);
			frame[3] = (byte)(payload.Length >> 8);
			Array.Copy(payload, 0, frame, 4, payload.Length);
			int sum = 0;
			for (int i = 1; i < frame.Length - 1; i++) sum += frame[i];
			frame[frame.Length - 1] = (byte)(-sum);
			return frame;
		}
	}

	/// <summary>
	/// Collects received bytes into frames. Bytes before an STX are skipped, and a frame whose
	/// checksum does not add up is dropped; the search for the next STX restarts after its first
	/// byte.
	/// </summary>
	public class PacketDecoder
	{
		private readonly List<byte> mBuffer = new List<byte>();

		/// <summary>Adds bytes and returns each complete, valid frame as (command, payload).</summary>
		public List<KeyValuePair<byte, byte[]>> Add(byte[] data, int count)
		{
			List<KeyValuePair<byte, byte[]>> frames = new List<KeyValuePair<byte, byte[]>>();
			for (int i = 0; i < count; i++) mBuffer.Add(data[i]);
			while (true)
			{
				int start = mBuffer.IndexOf(Packet.STX);
				if (start < 0) { mBuffer.Clear(); break; }
				mBuffer.RemoveRange(0, start);
				if (mBuffer.Count < 5) break;
				int length = mBuffer[2] | (mBuffer[3] << 8);
				if (mBuffer.Count < length + 5) break;
				int sum = 0;
				for (int i = 1; i < length + 5; i++) sum += mBuffer[i];
				if ((sum & 0xFF) != 0)
				{
					mBuffer.RemoveAt(0);
					continue;
				}
				frames.Add(new KeyValuePair<byte, byte[]>(mBuffer[1], mBuffer.GetRange(4, length).ToArray()));
				mBuffer.RemoveRange(0, length + 5);
			}
			return frames;
		}
	}

	/// <summary>Builds a request payload. Numbers go low byte first; strings as a length byte and Latin-1 text.</summary>
	public class PacketWriter
	{
		private readonly List<byte> mData = new List<byte>();

		public PacketWriter Byte(byte value) { mData.Add(value); return this; }
		public PacketWriter Bool(bool value) { mData.Add(value ? (byte)1 : (byte)0); return this; }
		public PacketWriter UShort(ushort value) { mData.Add((byte)value); mData.Add((byte)(value >> 8)); return this; }
		public PacketWriter UInt(uint value) { UShort((ushort)value); return UShort((ushort)(value >> 16)); }

		public PacketWriter String(string value)
		{
			byte[] text = Encoding.GetEncoding(28591).GetBytes(value ?? string.Empty);
			mData.Add((byte)Math.Min(text.Length, 255));
			for (int i = 0; i < text.Length && i < 255; i++) mData.Add(text[i]);
			return this;
		}

		/// <summary>An escalation step: delay, user, action, output.</summary>
		public PacketWriter Escalation(Escalation step)
		{
			return UShort(step.timeDelayS).Byte(step.userId).Byte(step.RTUAction).Byte(step.RTUDigitalOutputId);
		}

		public byte[] ToArray() { return mData.ToArray(); }
	}

	/// <summary>Reads a reply payload in the order PacketWriter writes it. The first byte is the error code.</summary>
	public class PacketReader
	{
		private readonly byte[] mData;
		private int mPos;

		public PacketReader(byte[] data)
		{
			mData = data;
			Error = data.Length > 0 ? data[0] : (byte)0xFF;
			mPos = 1;
		}

		public byte Error { get; private set; }
		public bool AtEnd { get { return mPos >= mData.Length; } }
		public byte Byte() { return mPos < mData.Length ? mData[mPos++] : (byte)0; }
		public bool Bool() { return Byte() != 0; }
		public ushort UShort() { return (ushort)(Byte() | (Byte() << 8)); }
		public uint UInt() { return UShort() | ((uint)UShort() << 16); }

		/// <summary>An escalation step as PacketWriter.Escalation writes it.</summary>
		public Escalation Escalation()
		{
			Escalation step = new Escalation();
			step.timeDelayS = UShort();
			step.userId = Byte();
			step.RTUAction = Byte();
			step.RTUDigitalOutputId = Byte();
			return step;
		}

		public string String()
		{
			int length = Math.Min(Byte(), mData.Length - mPos);
			string value = Encoding.GetEncoding(28591).GetString(mData, mPos, length);
			mPos += length;
			return value;
		}
	}
}
