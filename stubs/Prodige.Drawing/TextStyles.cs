// Stand-in for the Prodige.Drawing library (not served by any registry): only the members this program uses.
using System.Collections.Generic;
using System.Drawing;
using Prodige.Drawing.Styles;

namespace Prodige.Drawing.TextStyles
{
	public static class TextPainter
	{
		// Draws text centred in r; appearances are given innermost first, and the first one that sets a
		// colour or size wins. Wrapping, clipping and trimming come from the innermost.
		public static void Draw(Graphics g, string text, RectangleF r, IList<TextAppearance> appearances)
		{
			TextAppearance inner = appearances.Count > 0 ? appearances[0] : new TextAppearance();
			float size = 8.25F;
			Color color = Color.Black;
			for (int i = appearances.Count - 1; i >= 0; --i)
			{
				if (appearances[i].Size > 0)
					size = appearances[i].Size;
				if (appearances[i].Fill != null)
					color = appearances[i].Fill.Color;
			}
			using (Font font = new Font(FontFamily.GenericSansSerif, size))
			using (SolidBrush brush = new SolidBrush(color))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = inner.Trimming;
				if (!inner.Wrap)
					format.FormatFlags |= StringFormatFlags.NoWrap;
				if (!inner.ClipToBounds)
					format.FormatFlags |= StringFormatFlags.NoClip;
				g.DrawString(text, font, brush, r, format);
			}
		}
	}
}
