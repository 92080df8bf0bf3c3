using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace VellazaSerialComms
{
	public delegate void PacketReplyFailureDelegate(string errorMessage);
	public delegate void USBDisconnectedDelegate();

	/// <summary>
	/// The link to the SMS Messenger over its USB serial port. Requests wait in a queue and only
	/// the head is on the wire; its reply sends the next one. A request with no reply is sent
	/// again, and after the last try the queue is dropped and PacketReplyFailure raised. Replies
	/// are read on a worker thread and every event is raised on the thread that opened the port.
	/// Each panel's packets are in a PacketHandler.*.cs file of their own.
	/// </summary>
	public partial class PacketHandler
	{
		public enum eApplicationType
		{
			Application = 0,
			Programming = 1
		}

		private const byte CMD_IDENTIFY = 0x01;
		private const byte CMD_WORKSHOP_DEFAULTS = 0x02;
		private const byte CMD_USER_DEFAULTS = 0x03;

		public const int BaudRate = 57600;
		public const int ReplyTimeoutMs = 1000;
		public const int MaxTries = 3;

		private class Request
		{
			public byte Command;
			public byte[] Frame;
			public Action<PacketReader> OnReply;
			public DateTime SentAt;
			public int Tries;
		}

		private readonly object mLock = new object();
		private readonly Queue<Request> mQueue = new Queue<Request>();
		private SerialPort mPort;
		private string mPortName = string.Empty;
		private SynchronizationContext mContext;
		private System.Threading.Timer mReplyTimer;

		public event PacketReplyFailureDelegate PacketReplyFailure;
		public event USBDisconnectedDelegate USBDisconnected;

		/// <summary>Requests waiting, the one on the wire included.</summary>
		public int PacketQueueLength
		{
			get { lock (mLock) return mQueue.Count; }
		}

		public bool OpenSerialPort(string portName)
		{
			CloseSerialPort();
			SerialPort port = new SerialPort(portName, BaudRate, Parity.None, 8, StopBits.One);
			port.ReadTimeout = 100;
			try
			{
				port.Open();
			}
			catch (Exception)
			{
				return false;
			}
			mContext = SynchronizationContext.Current ?? new SynchronizationContext();
			lock (mLock)
			{
				mPort = port;
				mPortName = portName;
			}
			Thread reader = new Thread(ReadLoop);
			reader.IsBackground = true;
			reader.Start(port);
			mReplyTimer = new System.Threading.Timer(ReplyTimer_Tick, port, 100, 100);
			return true;
		}

		public bool IsSerialPortOpen()
		{
			lock (mLock) return mPort != null;
		}

		public void CloseSerialPort()
		{
			CloseSerialPort(false);
		}

		/// <summary>
		/// Closes the port. With notify set (a device was removed) only the open port's removal
		/// counts: it is closed, and USBDisconnected follows, once its name is no longer listed.
		/// </summary>
		public void CloseSerialPort(bool notify)
		{
			if (notify && (!IsSerialPortOpen() || Array.IndexOf(SerialPort.GetPortNames(), mPortName) >= 0)) return;
			SerialPort port;
			lock (mLock)
			{
				port = mPort;
				mPort = null;
				mQueue.Clear();
			}
			if (mReplyTimer != null) mReplyTimer.Dispose();
			if (port != null)
			{
				try { port.Close(); } catch (Exception) { }
			}
			if (notify) Raise(delegate { if (USBDisconnected != null) USBDisconnected(); });
		}

		/// <summary>The number at the end of the port's name, e.g. 7 for "COM7"; 0 when there is none.</summary>
		public int GetPortNumber()
		{
			int start = mPortName.Length;
			while (start > 0 && char.IsDigit(mPortName[start - 1])) start--;
			int number;
			Int32.TryParse(mPortName.Substring(start), out number);
			return number;
		}

		/// <summary>
		/// Opens the port, sends the identify request and waits for the device's answer. Used by
		/// the splash while it searches the ports.
		/// </summary>
		public static bool IsDeviceOnPort(string portName)
		{
			SerialPort port = new SerialPort(portName, BaudRate, Parity.None, 8, StopBits.One);
			port.ReadTimeout = 100;
			try
			{
				port.Open();
				byte[] frame = Packet.Encode(CMD_IDENTIFY, new byte[0]);
				port.Write(frame, 0, frame.Length);
				PacketDecoder decoder = new PacketDecoder();
				byte[] buffer = new byte[256];
				DateTime until = DateTime.Now.AddMilliseconds(ReplyTimeoutMs);
				while (DateTime.Now < until)
				{
					int count;
					try { count = port.Read(buffer, 0, buffer.Length); }
					catch (TimeoutException) { continue; }
					foreach (KeyValuePair<byte, byte[]> reply in decoder.Add(buffer, count))
					{
						if (reply.Key == CMD_IDENTIFY && new PacketReader(reply.Value).Error == 0) return true;
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				try { port.Close(); } catch (Exception) { }
			}
			return false;
		}

		public void SendWorkshopFactoryDefaults(eApplicationType applicationType)
		{
			Send(CMD_WORKSHOP_DEFAULTS, new PacketWriter().Byte((byte)applicationType), null);
		}

		public void SendUserFactoryDefaults()
		{
			Send(CMD_USER_DEFAULTS, new PacketWriter(), null);
		}

		/// <summary>Queues a request; onReply runs on the opening thread with the reply's payload.</summary>
		private void Send(byte command, PacketWriter payload, Action<PacketReader> onReply)
		{
			Request request = new Request();
			request.Command = command;
			request.Frame = Packet.Encode(command, payload.ToArray());
			request.OnReply = onReply;
			lock (mLock)
			{
				if (mPort == null) return;
				mQueue.Enqueue(request);
				if (mQueue.Count == 1) Transmit(request);
			}
		}

		// Called with mLock held.
		private void Transmit(Request request)
		{
			SerialPort port = mPort;
			request.SentAt = DateTime.Now;
			request.Tries++;
			try
			{
				port.Write(request.Frame, 0, request.Frame.Length);
			}
			catch (Exception)
			{
				ThreadPool.QueueUserWorkItem(delegate { Disconnected(port); });
			}
		}

		private void ReadLoop(object state)
		{
			SerialPort port = (SerialPort)state;
			PacketDecoder decoder = new PacketDecoder();
			byte[] buffer = new byte[1024];
			while (true)
			{
				int count;
				try
				{
					count = port.Read(buffer, 0, buffer.Length);
				}
				catch (TimeoutException)
				{
					continue;
				}
				catch (Exception)
				{
					Disconnected(port);
					return;
				}
				foreach (KeyValuePair<byte, byte[]> frame in decoder.Add(buffer, count))
				{
					Request answered = null;
					lock (mLock)
					{
						if (mPort != port) return;
						if (mQueue.Count > 0 && mQueue.Peek().Command == frame.Key)
						{
							answered = mQueue.Dequeue();
							if (mQueue.Count > 0) Transmit(mQueue.Peek());
						}
					}
					if (answered != null && answered.OnReply != null)
					{
						PacketReader reader = new PacketReader(frame.Value);
						Raise(delegate { answered.OnReply(reader); });
					}
				}
			}
		}

		private void ReplyTimer_Tick(object state)
		{
			SerialPort port = (SerialPort)state;
			bool failed = false;
			lock (mLock)
			{
				if (mPort != port) return;
				// A pseudo-terminal's link disappears when the device side goes away.
				if (mPortName.StartsWith("/") && !File.Exists(mPortName))
				{
					ThreadPool.QueueUserWorkItem(delegate { Disconnected(port); });
					return;
				}
				if (mQueue.Count == 0) return;
				Request head = mQueue.Peek();
				if ((DateTime.Now - head.SentAt).TotalMilliseconds < ReplyTimeoutMs) return;
				if (head.Tries < MaxTries)
				{
					Transmit(head);
					return;
				}
				mQueue.Clear();
				failed = true;
			}
			if (failed)
			{
				Raise(delegate { if (PacketReplyFailure != null) PacketReplyFailure("The SMS Messenger did not reply."); });
			}
		}

		private void Disconnected(SerialPort port)
		{
			lock (mLock)
			{
				if (mPort != port || port == null) return;
			}
			CloseSerialPort(true);
		}

		private void Raise(SendOrPostCallback callback)
		{
			(mContext ?? new SynchronizationContext()).Post(callback, null);
		}
	}
}
