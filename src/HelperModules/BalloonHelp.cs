/*
 * Title and Description read and write the two labels' text directly. Show sets the control's size
 * and place, then raises it. Clicking the "X" label only raises ClickClose, so hiding the balloon
 * is left to whoever subscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SMSRTUConfig.HelperModules
{
	/// <summary>
	/// A help balloon, a child control of the main form, that hangs below a point on the form and
	/// shows one step of the balloon tour. Its close box raises ClickClose.
	/// </summary>
	public class BalloonHelp : System.Windows.Forms.UserControl
	{
		public delegate void ClickCloseDelegate();
		public event ClickCloseDelegate ClickClose;

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblClose;

		public BalloonHelp()
		{
			InitializeComponent();
		}

		public string Title
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		public string Description
		{
			get { return lblDescription.Text; }
			set { lblDescription.Text = value; }
		}

		/// <summary>Shows the balloon with its top-left corner at pt, in the parent's client coordinates.</summary>
		public void Show(Point pt, int width, int height)
		{
			// The given width and height replace the 200 by 100 design size; the anchored labels
			// stretch with it.
			Bounds = new Rectangle(pt, new Size(width, height));
			Visible = true;
			// Raised above sibling controls so it is not drawn beneath them.
			BringToFront();
		}

		private void lblClose_Click(object sender, EventArgs e)
		{
			// With no subscriber the click does nothing, and the balloon stays visible.
			if (ClickClose != null) ClickClose();
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblClose = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(8, 6);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(160, 16);
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.lblDescription.Location = new System.Drawing.Point(8, 26);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(184, 66);
			// 
			// lblClose
			// 
			this.lblClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblClose.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblClose.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblClose.Location = new System.Drawing.Point(178, 4);
			this.lblClose.Name = "lblClose";
			this.lblClose.Size = new System.Drawing.Size(16, 16);
			this.lblClose.Text = "X";
			this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
			// 
			// BalloonHelp
			// 
			this.BackColor = System.Drawing.Color.FromArgb(255, 255, 225);
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.lblClose);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblTitle);
			this.Name = "BalloonHelp";
			this.Size = new System.Drawing.Size(200, 100);
			this.ResumeLayout(false);
		}
	}
}
