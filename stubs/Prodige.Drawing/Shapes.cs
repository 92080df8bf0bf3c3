// Stand-in for the Prodige.Drawing library (not served by any registry): only the members this program uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Prodige.Drawing.Styles;
using Prodige.Drawing.TextStyles;

namespace Prodige.Drawing
{
	// An outlined, filled shape with optional centred text. Stroke and fill not set on the shape come
	// from its style; with neither, the outline is thin black and the inside unpainted.
	public abstract class Shape : Element
	{
		public Stroke Stroke;
		public string Text = string.Empty;

		internal abstract GraphicsPath CreatePath();

		internal virtual bool IsFilled { get { return true; } }

		internal override void Draw(Graphics g)
		{
			List<Style> styles = GetStyles();
			Stroke stroke = Stroke;
			SolidFill fill = null;
			List<TextAppearance> text = new List<TextAppearance>();
			if (TextAppearance != null)
				text.Add(TextAppearance);
			foreach (Style s in styles)
			{
				if (stroke == null)
					stroke = s.Stroke;
				if (fill == null)
					fill = s.Fill;
				if (s.TextAppearance != null)
					text.Add(s.TextAppearance);
			}
			for (Picture p = Parent; p != null; p = p.Parent)
				if (p.TextAppearance != null)
					text.Add(p.TextAppearance);

			using (GraphicsPath path = CreatePath())
			{
				if (fill != null && IsFilled)
					using (SolidBrush brush = new SolidBrush(fill.Color))
						g.FillPath(brush, path);
				using (Pen pen = stroke != null ? stroke.CreatePen() : new Pen(Color.Black))
					g.DrawPath(pen, path);
			}
			if (!string.IsNullOrEmpty(Text))
				TextPainter.Draw(g, Text, Bounds.ToRectangleF(), text);
		}

		internal override bool Contains(PointF p)
		{
			using (GraphicsPath path = CreatePath())
				return path.IsVisible(p);
		}
	}

	public class Rectangle : Shape
	{
		public Radii CornerRadii;

		internal override GraphicsPath CreatePath()
		{
			RectangleF r = Bounds.ToRectangleF();
			float max = Math.Min(r.Width, r.Height) / 2;
			GraphicsPath path = new GraphicsPath();
			Corner(path, r.Right, r.Top, -1, 1, Math.Min(CornerRadii.TopRight, max), 270);
			Corner(path, r.Right, r.Bottom, -1, -1, Math.Min(CornerRadii.BottomRight, max), 0);
			Corner(path, r.Left, r.Bottom, 1, -1, Math.Min(CornerRadii.BottomLeft, max), 90);
			Corner(path, r.Left, r.Top, 1, 1, Math.Min(CornerRadii.TopLeft, max), 180);
			path.CloseFigure();
			return path;
		}

		// A quarter circle of the given radius in the corner at (x, y); (dx, dy) point into the rectangle.
		private static void Corner(GraphicsPath path, float x, float y, int dx, int dy, float radius, float startAngle)
		{
			if (radius <= 0)
			{
				path.AddLine(x, y, x, y);
				return;
			}
			float left = dx > 0 ? x : x - 2 * radius;
			float top = dy > 0 ? y : y - 2 * radius;
			path.AddArc(left, top, 2 * radius, 2 * radius, startAngle, 90);
		}
	}

	public class Ellipse : Shape
	{
		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(Bounds.ToRectangleF());
			return path;
		}
	}

	// A line through Points; its bounds follow the points.
	public class Polyline : Shape
	{
		public readonly List<Vector> Points = new List<Vector>();
		public ShapeDrawAction DrawAction;

		internal override bool IsFilled { get { return DrawAction == ShapeDrawAction.Filled; } }

		protected override FRectangle GetBoundsCore()
		{
			if (Points.Count == 0)
				return new FRectangle();
			float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
			foreach (Vector v in Points)
			{
				left = Math.Min(left, v.X);
				top = Math.Min(top, v.Y);
				right = Math.Max(right, v.X);
				bottom = Math.Max(bottom, v.Y);
			}
			return new FRectangle(left, top, right - left, bottom - top);
		}

		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			PointF[] points = new PointF[Points.Count];
			for (int i = 0; i < points.Length; ++i)
				points[i] = new PointF(Points[i].X, Points[i].Y);
			if (points.Length > 1)
				path.AddLines(points);
			return path;
		}

		// Hit within a few pixels of the line.
		internal override bool Contains(PointF p)
		{
			using (GraphicsPath path = CreatePath())
			using (Pen pen = new Pen(Color.Black, Math.Max(Stroke != null ? Stroke.Width : 1F, 5F)))
				return path.PointCount > 1 && path.IsOutlineVisible(p, pen);
		}
	}
}
