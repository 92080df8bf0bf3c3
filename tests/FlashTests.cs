using System;
using System.Collections.Generic;
using System.IO;
using SMSRTUConfig.HelperModules;
using Xunit;

namespace Tests
{
	/// <summary>The firmware upgrade's sequence through FlashMagicHandler, as MainForm.FirmwareUpdate starts it.</summary>
	public class FlashTests
	{
		private static string HexFile(string lastLine)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, ":100000000102030405060708090A0B0C0D0E0F1068\n:10100000AABBCCDDEEFF00112233445566778899E8\n" + lastLine + "\n");
			return path;
		}

		private static FlashMagicHandler Flash(string hexFile, List<FlashMagicHandler.FMStateMachine> steps)
		{
			// Built as on MainForm's UI thread, so its events come back through the message loop.
			System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
			FlashMagicHandler handler = new FlashMagicHandler();
			System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
			bool complete = false;
			handler.FlashProgress += (state, value) => { lock (steps) steps.Add(state); };
			handler.FlashComplete += () => complete = true;
			handler.FMInitialise(hexFile, 3, true);
			Assert.True(Ui.WaitFor(() => complete, 10000));
			return handler;
		}

		[Fact]
		public void ValidFileIsErasedProgrammedAndVerified()
		{
			List<FlashMagicHandler.FMStateMachine> steps = new List<FlashMagicHandler.FMStateMachine>();
			FlashMagicHandler handler = Flash(HexFile(":00000001FF"), steps);
			Assert.Equal(string.Empty, handler.GetLastError());
			Assert.Contains(FlashMagicHandler.FMStateMachine.Erase, steps);
			Assert.Contains(FlashMagicHandler.FMStateMachine.Program, steps);
			Assert.Contains(FlashMagicHandler.FMStateMachine.Verify, steps);
		}

		[Fact]
		public void MalformedFileFailsWithTheReason()
		{
			List<FlashMagicHandler.FMStateMachine> steps = new List<FlashMagicHandler.FMStateMachine>();
			FlashMagicHandler handler = Flash(HexFile(":00000001FE"), steps);
			Assert.Contains("checksum", handler.GetLastError());
			Assert.DoesNotContain(FlashMagicHandler.FMStateMachine.Program, steps);
		}
	}
}
