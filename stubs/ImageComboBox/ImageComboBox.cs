// Stand-in for the ImageComboBox library (not served by any registry): only the members this program uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageComboBox
{
	/// <summary>
	/// A drop-down list that draws each ImageComboBoxItem's image from ImageList beside its text.
	/// </summary>
	public class ImageComboBox : System.Windows.Forms.ComboBox
	{
		private const int INDENT = 10;
		private ImageList _imageList;

		public ImageComboBox()
		{
			InitializeComponent();
		}

		public ImageList ImageList
		{
			get { return _imageList; }
			set { _imageList = value; Invalidate(); }
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);
			int imageHeight = _imageList == null ? 0 : _imageList.ImageSize.Height;
			e.ItemHeight = Math.Max(imageHeight, Font.Height) + 2;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				ImageComboBoxItem item = Items[e.Index] as ImageComboBoxItem;
				int x = e.Bounds.X + 1;
				if (item != null)
				{
					x += item.IndentLevel * INDENT;
					Image img = null;
					if (_imageList != null)
					{
						img = item.ImageIndex >= 0 ? _imageList.Images[item.ImageIndex] : _imageList.Images[item.Image];
					}
					if (img != null)
					{
						e.Graphics.DrawImage(img, x, e.Bounds.Y + (e.Bounds.Height - img.Height) / 2, img.Width, img.Height);
						x += img.Width + 2;
					}
				}
				Font font = (item != null && item.Font != null) ? item.Font : e.Font;
				Rectangle r = new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
				TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), font, r, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ImageComboBox
			// 
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// One entry: its text, the image at ImageIndex (or, with ImageIndex -1, the image keyed
	/// Image) and an indent of IndentLevel steps. Item carries the caller's own object.
	/// </summary>
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem()
		{
			Text = string.Empty;
			Image = string.Empty;
			ImageIndex = -1;
		}

		public string Text { get; set; }
		public Font Font { get; set; }
		public string Image { get; set; }
		public int ImageIndex { get; set; }
		public int IndentLevel { get; set; }
		public object Item { get; set; }

		public override string ToString()
		{
			return Text;
		}
	}
}
