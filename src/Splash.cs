/*
 * The search runs on a background thread and shares three volatile fields with the UI thread.
 * Callers start it, poll IsSearchComplete, and read GetPort only once that is true. When the form
 * is shown, it starts the search itself and a 200 ms timer polls until the search ends, then
 * closes the form.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using VellazaSerialComms;

namespace SMSRTUConfig
{
	/// <summary>
	/// Start-up splash. Shown modally, it searches the serial ports for an SMS Messenger and
	/// closes when the search is over. MainForm also runs the search without showing it, to find
	/// a device plugged in later.
	/// </summary>
	public class Splash : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts true so the first SearchForDevice call can begin; it stays false while a worker
		/// runs.
		/// </summary>
		private volatile bool _searchComplete = true;
		private volatile string _port = string.Empty;
		private volatile string _lastAttemptedPort = string.Empty;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Timer tmrSearch;

		public Splash()
		{
			InitializeComponent();
		}

		/// <summary>Starts a search on a worker thread unless one is running.</summary>
		public void SearchForDevice()
		{
			// A call during a running search returns at once, and the caller keeps polling the
			// running search.
			if (!_searchComplete) return;
			_searchComplete = false;
			// Cleared so that a port from an earlier search is not reported while this one runs.
			_port = string.Empty;
			Thread search = new Thread(Search);
			// A background thread, so a probe still in progress does not keep the process alive at
			// exit.
			search.IsBackground = true;
			search.Start();
		}

		private void Search()
		{
			foreach (string portName in SerialPort.GetPortNames())
			{
				// Updated before each probe, so it names the port being tried, or after a failed
				// search the last one tried.
				_lastAttemptedPort = portName;
				if (PacketHandler.IsDeviceOnPort(portName))
				{
					_port = portName;
					break;
				}
			}
			// Set after _port, so a poller that sees true reads the final port, or "" when no port
			// answered or none exist.
			_searchComplete = true;
		}

		public bool IsSearchComplete()
		{
			return _searchComplete;
		}

		/// <summary>The port the device answered on, or "" when none did.</summary>
		public string GetPort()
		{
			return _port;
		}

		public string GetLastAttemptedPort()
		{
			return _lastAttemptedPort;
		}

		private void Splash_Shown(object sender, EventArgs e)
		{
			SearchForDevice();
			tmrSearch.Start();
		}

		private void tmrSearch_Tick(object sender, EventArgs e)
		{
			if (!_searchComplete) return;
			tmrSearch.Stop();
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.tmrSearch = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
			this.lblTitle.Location = new System.Drawing.Point(20, 30);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(420, 36);
			this.lblTitle.Text = "SMS Messenger Workbench";
			// 
			// lblStatus
			// 
			this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblStatus.ForeColor = System.Drawing.Color.Gold;
			this.lblStatus.Location = new System.Drawing.Point(22, 90);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(400, 20);
			this.lblStatus.Text = "Searching for SMS Messenger...";
			// 
			// tmrSearch
			// 
			this.tmrSearch.Interval = 200;
			this.tmrSearch.Tick += new System.EventHandler(this.tmrSearch_Tick);
			// 
			// Splash
			// 
			this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
			this.ClientSize = new System.Drawing.Size(460, 140);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Splash";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SMS Messenger Workbench";
			this.Shown += new System.EventHandler(this.Splash_Shown);
			this.ResumeLayout(false);
		}
	}
}
