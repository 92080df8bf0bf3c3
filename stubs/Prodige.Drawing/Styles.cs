// Stand-in for the Prodige.Drawing library (not served by any registry): only the members this program uses.
using System;
using System.Drawing;

namespace Prodige.Drawing.Styles
{
	public class SolidFill
	{
		public Color Color;

		public SolidFill(Color color)
		{
			Color = color;
		}

		// A grey from 0 (black) to 1 (white).
		public SolidFill(float grey)
		{
			int v = (int)Math.Round(grey * 255);
			Color = Color.FromArgb(v, v, v);
		}
	}

	public class Stroke
	{
		public SolidFill Fill;
		public float Width = 1F;
		// Whether the width scales with the drawing; the canvas never scales, so it has no effect.
		public bool TransformWidth = true;

		public Stroke(Color color) : this(new SolidFill(color))
		{
		}

		public Stroke(SolidFill fill)
		{
			Fill = fill;
		}

		internal Pen CreatePen()
		{
			return new Pen(Fill.Color, Width);
		}
	}

	// Settings left at null / 0 are taken from the next appearance out (style, then enclosing pictures).
	public class TextAppearance
	{
		public SolidFill Fill;
		public float Size;
		public bool Wrap;
		public bool ClipToBounds;
		public StringTrimming Trimming = StringTrimming.None;

		public TextAppearance()
		{
		}

		public TextAppearance(SolidFill fill)
		{
			Fill = fill;
		}
	}

	// A named look that elements pick by their Style name; parts left null come from the style named basedOn.
	public class Style
	{
		public string Name;
		public Stroke Stroke;
		public SolidFill Fill;
		public TextAppearance TextAppearance;
		public string BasedOn;

		public Style(string name, Stroke stroke, SolidFill fill, TextAppearance textAppearance, string basedOn)
		{
			Name = name;
			Stroke = stroke;
			Fill = fill;
			TextAppearance = textAppearance;
			BasedOn = basedOn;
		}
	}
}
