using System;
using System.Drawing;
using System.Windows.Forms;

namespace SMSRTUConfig.HelperModules
{
	/// <summary>
	/// Modal "please wait" box shown while the configuration is read or written or firmware is
	/// programmed. It has no buttons: MainForm closes it when the work is done.
	/// </summary>
	public class frmPleaseWait : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ProgressBar pbWait;

		public frmPleaseWait()
		{
			InitializeComponent();
		}

		/// <summary>True while the configuration is read from the device, false while it is written.</summary>
		public void SetLoading(bool reading)
		{
			SetTitle(reading ? "Reading configuration from the SMS Messenger..." : "Writing configuration to the SMS Messenger...");
		}

		public void SetTitle(string title)
		{
			lblTitle.Text = title;
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.pbWait = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
			this.lblTitle.Location = new System.Drawing.Point(12, 15);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(376, 20);
			this.lblTitle.Text = "Please wait...";
			// 
			// pbWait
			// 
			this.pbWait.Location = new System.Drawing.Point(12, 45);
			this.pbWait.MarqueeAnimationSpeed = 30;
			this.pbWait.Name = "pbWait";
			this.pbWait.Size = new System.Drawing.Size(376, 18);
			this.pbWait.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// frmPleaseWait
			// 
			this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
			this.ClientSize = new System.Drawing.Size(400, 80);
			this.ControlBox = false;
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pbWait);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmPleaseWait";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Please Wait";
			this.ResumeLayout(false);
		}
	}
}
