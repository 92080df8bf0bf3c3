// Stand-in for the Prodige.Drawing library (not served by any registry): only the members this program uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using Prodige.Drawing.Styles;

namespace Prodige.Drawing
{
	// Something drawn on a Canvas. All coordinates, children's included, are canvas coordinates.
	public class Element
	{
		private FRectangle _bounds;

		public event InputEventHandler Click;
		public event ElementMouseEventHandler MouseDown;
		public event ElementMouseEventHandler MouseUp;
		public event ElementMouseEventHandler MouseMove;

		public bool Visible = true;
		// Name of a style defined in an enclosing Picture's Styles.
		public string Style;
		public TextAppearance TextAppearance;

		public Picture Parent { get; internal set; }

		protected virtual FRectangle GetBoundsCore()
		{
			return _bounds;
		}

		// Returns whether the bounds changed.
		protected virtual bool SetBoundsCore(FRectangle newBounds, BoundsChanges changes)
		{
			if (newBounds == _bounds)
				return false;
			_bounds = newBounds;
			return true;
		}

		internal FRectangle Bounds { get { return GetBoundsCore(); } }

		private void SetBounds(float left, float top, float width, float height, BoundsChanges changes)
		{
			SetBoundsCore(new FRectangle(left, top, width, height), changes);
		}

		public Vector Location
		{
			get { return new Vector(Left, Top); }
			set { SetBounds(value.X, value.Y, Width, Height, BoundsChanges.Location); }
		}

		public FSize Size
		{
			get { return new FSize(Width, Height); }
			set { SetBounds(Left, Top, value.Width, value.Height, BoundsChanges.Size); }
		}

		public float Left { get { return Bounds.Left; } }
		public float Top { get { return Bounds.Top; } }

		public float Width
		{
			get { return Bounds.Width; }
			set { SetBounds(Left, Top, value, Height, BoundsChanges.Size); }
		}

		public float Height
		{
			get { return Bounds.Height; }
			set { SetBounds(Left, Top, Width, value, BoundsChanges.Size); }
		}

		// Setting Right, Bottom or CenterY moves the element and keeps its size.
		public float Right
		{
			get { return Bounds.Right; }
			set { SetBounds(value - Width, Top, Width, Height, BoundsChanges.Location); }
		}

		public float Bottom
		{
			get { return Bounds.Bottom; }
			set { SetBounds(Left, value - Height, Width, Height, BoundsChanges.Location); }
		}

		public float CenterX { get { return Left + Width / 2; } }

		public float CenterY
		{
			get { return Top + Height / 2; }
			set { SetBounds(Left, value - Height / 2, Width, Height, BoundsChanges.Location); }
		}

		// The canvas showing this element, or null while it is on none.
		public Canvas GetCanvas()
		{
			Element e = this;
			while (e.Parent != null)
				e = e.Parent;
			Picture root = e as Picture;
			return root == null ? null : root.Canvas;
		}

		// Styles named by Style, each followed by the one it is based on.
		internal List<Style> GetStyles()
		{
			List<Style> styles = new List<Style>();
			for (string name = Style; name != null && Parent != null; name = styles[styles.Count - 1].BasedOn)
			{
				Style s = Parent.FindStyle(name);
				if (s == null || styles.Contains(s))
					break;
				styles.Add(s);
			}
			return styles;
		}

		internal virtual void Draw(Graphics g)
		{
		}

		internal virtual bool Contains(PointF p)
		{
			return Bounds.ToRectangleF().Contains(p);
		}

		// Elements nobody listens to let input through to what lies beneath them.
		internal virtual Element HitTest(PointF p)
		{
			bool listens = Click != null || MouseDown != null || MouseUp != null || MouseMove != null;
			return (Visible && listens && Contains(p)) ? this : null;
		}

		internal void OnClick(InputEventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		internal void OnMouseDown(ElementMouseEventArgs e)
		{
			if (MouseDown != null)
				MouseDown(this, e);
		}

		internal void OnMouseUp(ElementMouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(this, e);
		}

		internal void OnMouseMove(ElementMouseEventArgs e)
		{
			if (MouseMove != null)
				MouseMove(this, e);
		}
	}

	public class ElementCollection : Collection<Element>
	{
		private readonly Picture _owner;

		internal ElementCollection(Picture owner)
		{
			_owner = owner;
		}

		public void AddRange(Element[] elements)
		{
			foreach (Element e in elements)
				Add(e);
		}

		protected override void InsertItem(int index, Element item)
		{
			item.Parent = _owner;
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			this[index].Parent = null;
			base.RemoveItem(index);
		}

		protected override void ClearItems()
		{
			foreach (Element e in this)
				e.Parent = null;
			base.ClearItems();
		}
	}

	// An element made of child elements, drawn in order (the last on top), with styles for them.
	public class Picture : Element, ISupportInitialize
	{
		public readonly ElementCollection Elements;
		public readonly List<Style> Styles = new List<Style>();
		// Set on the hidden root picture of a canvas.
		internal Canvas Canvas;

		public Picture()
		{
			Elements = new ElementCollection(this);
		}

		// Nothing is deferred while designer code fills the picture in.
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		internal Style FindStyle(string name)
		{
			for (Picture p = this; p != null; p = p.Parent)
				foreach (Style s in p.Styles)
					if (s.Name == name)
						return s;
			return null;
		}

		internal override void Draw(Graphics g)
		{
			foreach (Element e in Elements)
				if (e.Visible)
					e.Draw(g);
		}

		internal override Element HitTest(PointF p)
		{
			if (!Visible)
				return null;
			for (int i = Elements.Count - 1; i >= 0; --i)
			{
				Element hit = Elements[i].HitTest(p);
				if (hit != null)
					return hit;
			}
			return base.HitTest(p);
		}
	}
}
