/*
 * Lets the user edit a control program's outcome in a fixed dialog. SetResult loads the escalation
 * steps and the return-to-normal choice into the embedded escalation editor and a yes/no label,
 * and GetResult reads both back from those controls; OK and Cancel set the matching DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VellazaSerialComms;
using SMSRTUConfig.HelperModules;

namespace SMSRTUConfig.ControlProgram
{
	/// <summary>
	/// The outcome of a control program: the escalation steps that start when its logic is true,
	/// and whether an SMS is sent when it returns to normal.
	/// </summary>
	public class frmEditResult : Form
	{
		private DisplayUsers mAddressBook;
		private DisplayOverview mOverview;

		private EscSequence escSequence;
		private Label lblReturnToNormalText;
		private BooleanLabel lblReturnToNormal;
		private Button btnOK;
		private Button btnCancel;

		public frmEditResult(DisplayUsers addressBook, DisplayOverview overview)
		{
			InitializeComponent();
			mAddressBook = addressBook;
			mOverview = overview;
			lblReturnToNormal.LabelType = BooleanLabel.eLabelType.YesNo;
			escSequence.SetColour();
		}

		public void SetResult(Escalation[] result, bool smsOnReturn)
		{
			escSequence.Populate(result, mAddressBook, mOverview);
			lblReturnToNormal.LabelValue = smsOnReturn;
		}

		public void GetResult(out Escalation[] result, out bool smsOnReturn)
		{
			// Reads the controls as they stand, whichever button closed the dialog.
			result = escSequence.GetResult();
			smsOnReturn = lblReturnToNormal.LabelValue;
		}

		private void InitializeComponent()
		{
			this.escSequence = new SMSRTUConfig.EscSequence();
			this.lblReturnToNormalText = new System.Windows.Forms.Label();
			this.lblReturnToNormal = new SMSRTUConfig.HelperModules.BooleanLabel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// escSequence
			// 
			this.escSequence.Location = new System.Drawing.Point(10, 10);
			this.escSequence.Name = "escSequence";
			this.escSequence.Size = new System.Drawing.Size(604, 133);
			this.escSequence.TabIndex = 0;
			// 
			// lblReturnToNormalText
			// 
			this.lblReturnToNormalText.AutoSize = true;
			this.lblReturnToNormalText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblReturnToNormalText.ForeColor = System.Drawing.Color.FromArgb(214, 223, 245);
			this.lblReturnToNormalText.Location = new System.Drawing.Point(13, 152);
			this.lblReturnToNormalText.Name = "lblReturnToNormalText";
			this.lblReturnToNormalText.Size = new System.Drawing.Size(292, 16);
			this.lblReturnToNormalText.TabIndex = 1;
			this.lblReturnToNormalText.Text = "Send an SMS when it returns to normal?";
			// 
			// lblReturnToNormal
			// 
			this.lblReturnToNormal.AutoSize = true;
			this.lblReturnToNormal.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblReturnToNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblReturnToNormal.ForeColor = System.Drawing.Color.White;
			this.lblReturnToNormal.Location = new System.Drawing.Point(320, 152);
			this.lblReturnToNormal.Name = "lblReturnToNormal";
			this.lblReturnToNormal.Size = new System.Drawing.Size(26, 16);
			this.lblReturnToNormal.TabIndex = 2;
			this.lblReturnToNormal.Text = "No";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(458, 185);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(539, 185);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// frmEditResult
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(99, 117, 214);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(624, 218);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblReturnToNormal);
			this.Controls.Add(this.lblReturnToNormalText);
			this.Controls.Add(this.escSequence);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditResult";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Control Program Outcome";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
