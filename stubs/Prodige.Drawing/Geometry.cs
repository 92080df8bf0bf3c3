// Stand-in for the Prodige.Drawing library (not served by any registry): only the members this program uses.
using System;
using System.Drawing;

namespace Prodige.Drawing
{
	public struct Vector
	{
		public float X;
		public float Y;

		public Vector(float x, float y)
		{
			X = x;
			Y = y;
		}
	}

	public struct FSize
	{
		public float Width;
		public float Height;

		public FSize(float width, float height)
		{
			Width = width;
			Height = height;
		}
	}

	public struct FRectangle
	{
		public float Left;
		public float Top;
		public float Width;
		public float Height;

		public FRectangle(float left, float top, float width, float height)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}

		public FRectangle(Vector location, FSize size) : this(location.X, location.Y, size.Width, size.Height)
		{
		}

		public float Right { get { return Left + Width; } }
		public float Bottom { get { return Top + Height; } }

		internal RectangleF ToRectangleF()
		{
			return new RectangleF(Left, Top, Width, Height);
		}

		public static bool operator ==(FRectangle a, FRectangle b)
		{
			return a.Left == b.Left && a.Top == b.Top && a.Width == b.Width && a.Height == b.Height;
		}

		public static bool operator !=(FRectangle a, FRectangle b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is FRectangle && this == (FRectangle)obj;
		}

		public override int GetHashCode()
		{
			return ToRectangleF().GetHashCode();
		}
	}

	// Corner radii of a Rectangle, clockwise from the top left.
	public struct Radii
	{
		public float TopLeft;
		public float TopRight;
		public float BottomRight;
		public float BottomLeft;

		public Radii(float all)
		{
			TopLeft = TopRight = BottomRight = BottomLeft = all;
		}
	}

	[Flags]
	public enum BoundsChanges
	{
		None = 0,
		Location = 1,
		Size = 2
	}

	public enum ShapeDrawAction
	{
		// Outline only.
		None,
		// Outline, and the inside painted with the style's fill.
		Filled
	}
}
