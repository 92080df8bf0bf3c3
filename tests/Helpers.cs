using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using SMSRTUConfig;
using VellazaSerialComms;
using Xunit;

namespace Tests
{
	/// <summary>The device stand-in on a pseudo-terminal of its own, for one test.</summary>
	public sealed class Device : IDisposable
	{
		public readonly string Port;
		public readonly string Inputs;
		private readonly string mDump;
		private readonly Process mSocat;

		public Device() : this("/tmp/smsdev-" + Guid.NewGuid().ToString("N").Substring(0, 8))
		{
		}

		public Device(string port)
		{
			Port = port;
			Inputs = Path.Combine(Path.GetTempPath(), Path.GetFileName(Port)) + ".inputs";
			mDump = Path.Combine(Path.GetTempPath(), Path.GetFileName(Port)) + ".json";
			File.WriteAllText(Inputs, string.Empty);
			string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
			ProcessStartInfo start = new ProcessStartInfo("socat", string.Format("pty,raw,echo=0,link={0} EXEC:\"python3 -u {1}/stubs/device/device.py\"", Port, root));
			start.UseShellExecute = false;
			start.EnvironmentVariables.Remove("LD_PRELOAD");
			start.EnvironmentVariables["SMS_DEVICE_DUMP"] = mDump;
			start.EnvironmentVariables["SMS_DEVICE_INPUTS"] = Inputs;
			mSocat = Process.Start(start);
			Ui.WaitFor(() => File.Exists(Port));
		}

		/// <summary>What the device holds, as it dumped it after its last request.</summary>
		public Dictionary<string, object> State()
		{
			// Mono now and then reads a file just replaced without its first block; a second read is whole.
			try { return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(mDump)); }
			catch (ArgumentException) { return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(File.ReadAllText(mDump)); }
		}

		public void Dispose()
		{
			// As a user stops it: socat then removes its link.
			Process.Start("kill", mSocat.Id.ToString()).WaitForExit();
			mSocat.WaitForExit(2000);
		}
	}

	/// <summary>The main form as the program builds it, with its parts reached by field name.</summary>
	public sealed class App : IDisposable
	{
		public readonly MainForm Form;

		public App()
		{
			Form = new MainForm();
			IntPtr handle = Form.Handle;
		}

		public T Get<T>(string field)
		{
			return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		public PacketHandler Link { get { return Get<PacketHandler>("mPacketHandler"); } }

		/// <summary>Opens the link to the device as OpenPort does once the splash has found it.</summary>
		public void Connect(Device device)
		{
			Assert.True(Link.OpenSerialPort(device.Port));
			typeof(MainForm).GetField("mCommPort", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, device.Port);
		}

		/// <summary>Linked to a device holding ten address-book entries, which the panels hold too; the last choice was Write.</summary>
		public void ConnectWithTenUsersAfterWrite(Device device)
		{
			Connect(device);
			string[] names = new string[10], numbers = new string[10];
			for (int i = 0; i < 10; i++) { names[i] = "User" + i; numbers[i] = "0215551234"; }
			Link.SendWriteAddressBook(names, numbers, new byte[10]);
			Settle();
			Get<DisplayUsers>("mDisplayUsers").LoadRTUData();
			Settle();
			typeof(MainForm).GetField("_loadRTUData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, false);
		}

		/// <summary>Pumps until the link has no request waiting.</summary>
		public void Settle()
		{
			Ui.WaitFor(() => Link.PacketQueueLength == 0);
			Ui.Pump(100);
		}

		public void Dispose()
		{
			Link.CloseSerialPort();
			// MainForm's own timers are not in its components, so they outlive the form.
			Get<System.Windows.Forms.Timer>("_tmrLoadData").Stop();
			Get<System.Windows.Forms.Timer>("_tmrConnectionTest").Stop();
			Form.Dispose();
		}
	}

	public static class Ui
	{
		public static bool WaitFor(Func<bool> condition, int timeoutMs = 5000)
		{
			DateTime until = DateTime.Now.AddMilliseconds(timeoutMs);
			while (!condition())
			{
				if (DateTime.Now > until) return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		public static void Pump(int ms)
		{
			WaitFor(() => false, ms);
		}

		/// <summary>Titles of the dialogs AnswerDialog has answered.</summary>
		public static readonly List<string> Answered = new List<string>();

		/// <summary>Answers the next dialog titled title, once it shows, by clicking its button captioned button.</summary>
		public static void AnswerDialog(string title, string button)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Text != title || !form.Visible) continue;
					foreach (Control control in form.Controls)
					{
						if (control is Button && control.Text == button)
						{
							timer.Stop();
							Answered.Add(title);
							((Button)control).PerformClick();
							return;
						}
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// On Mono the file dialogs are managed forms: once the one titled so is open, its file
		/// name box (the editable combo box) is filled in and its accept button pressed.
		/// </summary>
		public static void AnswerFileDialog(string title, string path)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Text != title) continue;
					timer.Dispose();
					foreach (Control control in form.Controls)
					{
						if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown) control.Text = path;
					}
					((Button)form.AcceptButton).PerformClick();
					return;
				}
			};
			timer.Start();
		}

		public static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
		}

		public static T Field<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
		}
	}
}
