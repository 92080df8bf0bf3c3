// Stand-in for the Infobox library (not served by any registry): only the members this program uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infobox
{
	/// <summary>
	/// A modal message box. Its buttons run left to right: the first gives DialogResult.OK, the
	/// last DialogResult.Cancel and any between them DialogResult.No. Without button names it has
	/// OK alone, or OK and Cancel for a question.
	/// </summary>
	public class InfoBox : System.Windows.Forms.Form
	{
		public enum IconType
		{
			ICON_QUESTION,
			ICON_EXCLAMATION
		}

		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label lblText;

		public InfoBox(string title, string text)
		{
			InitializeComponent();
			Build(title, text, null, new string[] { "OK" });
		}

		public InfoBox(string title, string text, IconType icon)
		{
			InitializeComponent();
			Build(title, text, icon, icon == IconType.ICON_QUESTION ? new string[] { "OK", "Cancel" } : new string[] { "OK" });
		}

		public InfoBox(string title, string text, IconType icon, string button1, string button2, string button3)
		{
			InitializeComponent();
			Build(title, text, icon, new string[] { button1, button2, button3 });
		}

		private void Build(string title, string text, IconType? icon, string[] buttons)
		{
			Text = title;
			lblText.Text = text;
			int left = 12, top = 12;
			if (icon.HasValue)
			{
				picIcon.Image = (icon.Value == IconType.ICON_QUESTION ? SystemIcons.Question : SystemIcons.Exclamation).ToBitmap();
				picIcon.Visible = true;
				left = picIcon.Right + 12;
				top = picIcon.Bottom;
			}
			lblText.Location = new Point(left, 12);
			lblText.Size = TextRenderer.MeasureText(text, lblText.Font, new Size(360, 0), TextFormatFlags.WordBreak);

			int rowWidth = buttons.Length * 81 - 6;
			int width = Math.Max(lblText.Right, 12 + rowWidth) + 12;
			top = Math.Max(top, lblText.Bottom) + 16;
			for (int i = 0; i < buttons.Length; i++)
			{
				Button btn = new Button();
				btn.Name = "btn" + (i + 1);
				btn.Text = buttons[i];
				btn.Size = new Size(75, 23);
				btn.Location = new Point(width - 12 - rowWidth + i * 81, top);
				btn.TabIndex = i;
				btn.DialogResult = i == 0 ? DialogResult.OK : i == buttons.Length - 1 ? DialogResult.Cancel : DialogResult.No;
				Controls.Add(btn);
			}
			AcceptButton = (Button)Controls["btn1"];
			CancelButton = (Button)Controls["btn" + buttons.Length];
			ClientSize = new Size(width, top + 23 + 12);
		}

		private void InitializeComponent()
		{
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.lblText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(12, 12);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(32, 32);
			this.picIcon.Visible = false;
			// 
			// lblText
			// 
			this.lblText.Name = "lblText";
			// 
			// InfoBox
			// 
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.lblText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfoBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
