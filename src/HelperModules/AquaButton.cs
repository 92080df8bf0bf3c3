using System;
using System.Drawing;
using System.Windows.Forms;

namespace SMSRTUConfig.HelperModules
{
	/// <summary>
	/// A flat rounded button. With SizeToLabel set it sizes itself to its text; otherwise its
	/// width is the one given.
	/// </summary>
	public class AquaButton : System.Windows.Forms.Button
	{
		private bool _sizeToLabel = true;

		public AquaButton()
		{
			InitializeComponent();
		}

		public bool SizeToLabel
		{
			get { return _sizeToLabel; }
			set
			{
				_sizeToLabel = value;
				AutoSize = value;
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AquaButton
			// 
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.FromArgb(70, 130, 200);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(214, 223, 245);
			this.Size = new System.Drawing.Size(74, 22);
			this.UseVisualStyleBackColor = false;
			this.ResumeLayout(false);
		}
	}
}
