// Stand-in for the XPExplorerBar library (not served by any registry): only the members this program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XPExplorerBar
{
	/// <summary>
	/// A group with a title bar (TitleImage and Text) over a list of items. Collapsed, only the
	/// title bar shows; a click on it toggles when CanCollapse. Changes are immediate: Animate is
	/// kept but nothing is animated.
	/// </summary>
	public class Expando : System.Windows.Forms.Control, ISupportInitialize
	{
		private const int PADDING = 12;
		private const int ITEM_GAP = 4;
		private ItemCollection _items;
		private HeaderSettings _headerSettings = new HeaderSettings();
		private Image _titleImage;
		private bool _collapsed;
		private bool _canCollapse = true;
		private bool _autoLayout;
		private bool _specialGroup;
		private bool _animate;
		private int _expandedHeight = 100;
		private bool _initialising;

		public Expando()
		{
			_items = new ItemCollection(this);
			InitializeComponent();
		}

		public ItemCollection Items
		{
			get { return _items; }
		}

		public HeaderSettings CustomHeaderSettings
		{
			get { return _headerSettings; }
		}

		public Image TitleImage
		{
			get { return _titleImage; }
			set { _titleImage = value; PerformLayout(); Invalidate(); }
		}

		public bool Collapsed
		{
			get { return _collapsed; }
			set { _collapsed = value; PerformLayout(); }
		}

		public bool CanCollapse
		{
			get { return _canCollapse; }
			set { _canCollapse = value; Invalidate(); }
		}

		/// <summary>Items stacked under the title bar, and ExpandedHeight made to fit them.</summary>
		public bool AutoLayout
		{
			get { return _autoLayout; }
			set { _autoLayout = value; PerformLayout(); }
		}

		/// <summary>A special group has a dark title bar with white text.</summary>
		public bool SpecialGroup
		{
			get { return _specialGroup; }
			set { _specialGroup = value; Invalidate(); }
		}

		public bool Animate
		{
			get { return _animate; }
			set { _animate = value; }
		}

		public int ExpandedHeight
		{
			get { return _expandedHeight; }
			set { _expandedHeight = value; PerformLayout(); }
		}

		/// <summary>SpecialBorder insets the title bar's image and text.</summary>
		private int HeaderHeight
		{
			get
			{
				Border b = _headerSettings.SpecialBorder;
				int h = Math.Max(Font.Height + 10, _titleImage == null ? 0 : _titleImage.Height);
				return h + b.Top + b.Bottom;
			}
		}

		public void BeginInit()
		{
			_initialising = true;
		}

		public void EndInit()
		{
			_initialising = false;
			Arrange();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			Arrange();
		}

		/// <summary>Called from EndInit too: the designer's SuspendLayout would hold back PerformLayout.</summary>
		private void Arrange()
		{
			if (_initialising) return;
			if (_autoLayout)
			{
				int y = HeaderHeight + PADDING;
				foreach (Control ctl in _items)
				{
					ctl.SetBounds(PADDING, y, Width - 2 * PADDING, ctl.Height);
					y += ctl.Height + ITEM_GAP;
				}
				_expandedHeight = y - ITEM_GAP + PADDING;
			}
			Height = _collapsed ? HeaderHeight : _expandedHeight;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_canCollapse && e.Button == MouseButtons.Left && e.Y < HeaderHeight) Collapsed = !_collapsed;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Border b = _headerSettings.SpecialBorder;
			int h = HeaderHeight;
			Color back = _specialGroup ? Color.FromArgb(33, 93, 198) : Color.FromArgb(239, 243, 255);
			Color fore = _specialGroup ? Color.White : Color.FromArgb(33, 93, 198);
			using (Brush brush = new SolidBrush(back))
			{
				e.Graphics.FillRectangle(brush, 0, 0, Width, h);
			}
			int x = b.Left;
			if (_titleImage != null)
			{
				e.Graphics.DrawImage(_titleImage, x, b.Top + (h - b.Top - b.Bottom - _titleImage.Height) / 2);
				x += _titleImage.Width + 4;
			}
			using (Font bold = new Font(Font, FontStyle.Bold))
			{
				Rectangle r = new Rectangle(x, b.Top, Width - x - b.Right - 24, h - b.Top - b.Bottom);
				TextRenderer.DrawText(e.Graphics, Text, bold, r, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			if (_canCollapse)
			{
				// A small arrow at the right of the title bar: up to collapse, down to expand.
				int cx = Width - 14, cy = h / 2;
				Point[] arrow = _collapsed
					? new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) }
					: new Point[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 2) };
				using (Brush brush = new SolidBrush(fore))
				{
					e.Graphics.FillPolygon(brush, arrow);
				}
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Expando
			// 
			this.BackColor = System.Drawing.Color.FromArgb(214, 223, 247);
			this.DoubleBuffered = true;
			this.Size = new System.Drawing.Size(185, 100);
			this.ResumeLayout(false);
		}

		/// <summary>The expando's items in display order; each is also one of its child controls.</summary>
		public class ItemCollection : IEnumerable
		{
			private Expando _owner;
			private List<Control> _list = new List<Control>();

			internal ItemCollection(Expando owner)
			{
				_owner = owner;
			}

			public int Count
			{
				get { return _list.Count; }
			}

			public Control this[int index]
			{
				get { return _list[index]; }
			}

			public void Add(Control value)
			{
				_list.Add(value);
				_owner.Controls.Add(value);
				_owner.PerformLayout();
			}

			public void AddRange(Control[] values)
			{
				foreach (Control value in values) Add(value);
			}

			public void Remove(Control value)
			{
				_list.Remove(value);
				_owner.Controls.Remove(value);
				_owner.PerformLayout();
			}

			public void Move(Control value, int index)
			{
				_list.Remove(value);
				_list.Insert(index, value);
				_owner.PerformLayout();
			}

			public IEnumerator GetEnumerator()
			{
				return _list.GetEnumerator();
			}
		}
	}

	public class HeaderSettings
	{
		private Border _specialBorder = new Border(4, 0, 0, 0);

		public Border SpecialBorder
		{
			get { return _specialBorder; }
			set { _specialBorder = value; }
		}
	}

	/// <summary>Widths of the four sides, in pixels.</summary>
	public class Border
	{
		public Border(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
	}
}
