// Stand-in for the XPExplorerBar library (not served by any registry): only the members this program uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XPExplorerBar
{
	/// <summary>A borderless, link-coloured button shown as one line of an expando.</summary>
	public class TaskItem : System.Windows.Forms.Button
	{
		public TaskItem()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Drawn here rather than by Button: Mono's button leaves no room for its text at the
		/// 16-pixel height the side bar uses.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			int x = 0;
			if (Image != null)
			{
				e.Graphics.DrawImage(Image, 0, (Height - Image.Height) / 2, Image.Width, Image.Height);
				x = Image.Width + 4;
			}
			TextFormatFlags flags = TextFormatFlags.EndEllipsis;
			if ((TextAlign & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) flags |= TextFormatFlags.HorizontalCenter;
			if ((TextAlign & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) flags |= TextFormatFlags.Right;
			if ((TextAlign & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) flags |= TextFormatFlags.VerticalCenter;
			if ((TextAlign & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) flags |= TextFormatFlags.Bottom;
			TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, Width - x, Height), ForeColor, flags);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TaskItem
			// 
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.FlatAppearance.BorderSize = 0;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ForeColor = System.Drawing.Color.FromArgb(33, 93, 198);
			this.Size = new System.Drawing.Size(163, 16);
			this.ResumeLayout(false);
		}
	}
}
