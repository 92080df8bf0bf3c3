/*
 * Drives PacketHandler against the device stub, or against a silent socat pty that only logs what
 * it receives, to check queueing, retries, frame decoding and the report of a lost device. Each
 * test opens its own pty and link, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SMSRTUConfig;
using VellazaSerialComms;
using Xunit;

namespace Tests
{
	public class LinkTests
	{
		[Fact]
		public void RequestIsAnsweredThroughTheQueue()
		{
			using (Device device = new Device())
			{
				PacketHandler link = new PacketHandler();
				Assert.True(link.OpenSerialPort(device.Port));
				byte[] flags = null;
				link.PacketApplicationReadAddressBook += (err, names, numbers, f) => flags = f;
				// Both reads are queued before any reply is handled, so the count is 2 right after
				// sending; WaitFor then pumps until a reply has arrived and the queue is empty.
				link.SendReadAddressBook();
				link.SendReadAddressBook();
				Assert.Equal(2, link.PacketQueueLength);
				Assert.True(Ui.WaitFor(() => flags != null && link.PacketQueueLength == 0));
				// The address book holds ten entries, so a reply carries ten flag bytes.
				Assert.Equal(10, flags.Length);
				link.CloseSerialPort();
			}
		}

		[Fact]
		public void UnansweredRequestIsRetriedThenReportsFailure()
		{
			string port = "/tmp/smsdev-silent-" + Guid.NewGuid().ToString("N").Substring(0, 6);
			string log = port + ".log";
			// cat writes every byte the link sends into the log and never answers, so each try
			// times out.
			ProcessStartInfo start = new ProcessStartInfo("socat", string.Format("pty,raw,echo=0,link={0} SYSTEM:\"cat > {1}\"", port, log));
			start.UseShellExecute = false;
			start.EnvironmentVariables.Remove("LD_PRELOAD");
			Process silent = Process.Start(start);
			try
			{
				Assert.True(Ui.WaitFor(() => File.Exists(port)));
				PacketHandler link = new PacketHandler();
				Assert.True(link.OpenSerialPort(port));
				string failure = null;
				link.PacketReplyFailure += message => failure = message;
				link.SendReadAddressBook();
				// Waits 6000 ms, longer than WaitFor's default 5000, to leave room for every retry
				// before the failure.
				Assert.True(Ui.WaitFor(() => failure != null, 6000));
				Assert.Equal(0, link.PacketQueueLength);
				byte[] sent = File.ReadAllBytes(log);
				// Each try sends the same five-byte request, so the log holds MaxTries × 5 bytes;
				// with 3 tries that would be 15.
				Assert.Equal(PacketHandler.MaxTries * 5, sent.Length);
				link.CloseSerialPort();
			}
			finally
			{
				Process.Start("kill", silent.Id.ToString()).WaitForExit();
			}
		}

		[Fact]
		public void DecoderDropsAFrameWithABadChecksumAndKeepsTheNext()
		{
			byte[] bad = Packet.Encode(0x20, new byte[] { 1, 5, 3 });
			// XOR with 0x55 always changes the last byte, so this frame fails its check while its
			// framing stays intact.
			bad[bad.Length - 1] ^= 0x55;
			byte[] good = Packet.Encode(0x21, new byte[] { 0, 9 });
			// The leading 0x41 is a stray byte the decoder has to pass over before the first
			// frame.
			byte[] stream = new byte[] { 0x41 }.Concat(bad).Concat(good).ToArray();
			List<KeyValuePair<byte, byte[]>> frames = new PacketDecoder().Add(stream, stream.Length);
			Assert.Single(frames);
			Assert.Equal(0x21, frames[0].Key);
			Assert.Equal(new byte[] { 0, 9 }, frames[0].Value);
		}

		[Fact]
		public void DeviceGoingAwayRaisesUSBDisconnected()
		{
			Device device = new Device();
			PacketHandler link = new PacketHandler();
			Assert.True(link.OpenSerialPort(device.Port));
			bool disconnected = false;
			link.USBDisconnected += () => disconnected = true;
			// Killing socat removes the pty under the open link, which has to notice this by
			// itself.
			device.Dispose();
			Assert.True(Ui.WaitFor(() => disconnected));
			Assert.False(link.IsSerialPortOpen());
		}
	}
}
