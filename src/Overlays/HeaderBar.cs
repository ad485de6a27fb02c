using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Overlays
{
    /// <summary>
    /// A card: a bordered face over a drop shadow, with a header band that shows the Tag text in a
    /// small chip, the Title, and on the right either the Status (with its colour dot) or the
    /// Hint. Children go in ContentBounds, below the band.
    /// </summary>
    internal sealed class HeaderBar : ClickableControl
    {
        public string Title = Localization.StringTable.GetText177();
        public string Hint = Localization.StringTable.GetText177();
        public string Status = Localization.StringTable.GetText177();
        public Color StatusColor = Color.Empty;

        public HeaderBar()
        {
            Cursor = Cursors.Default;
            AccentColor = () => ThemeManager.CurrentPalette.BackgroundAlt;
        }

        /// <summary>The shadow's offset to the right and below the face, in pixels.</summary>
        public new int Margin()
        {
            return GraphicsHelper.RoundToPixels(5f);
        }

        private int BorderWidth()
        {
            return Math.Max(2, GraphicsHelper.RoundToPixels(2.5f));
        }

        /// <summary>Height of the header band, measured from the card's top edge.</summary>
        private int HeaderHeight()
        {
            return GraphicsHelper.RoundToPixels(46f) - Margin();
        }

        /// <summary>The area inside the border below the header band, in this control's coordinates.</summary>
        public Rectangle ContentBounds()
        {
            int border = BorderWidth();
            int top = HeaderHeight() + border;
            return new Rectangle(border, top, Width - Margin() - border * 2, Height - Margin() - top - border);
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            int m = Margin(), border = BorderWidth(), header = HeaderHeight();
            GraphicsHelper.FillRect(g, new RectangleF(m, m, Width - m, Height - m), t.SurfaceAlt);
            RectangleF face = new RectangleF(0f, 0f, Width - m, Height - m);
            GraphicsHelper.FillBorderedRect(g, face, t.Surface, t.SurfaceAlt, border);
            GraphicsHelper.FillRect(g, new RectangleF(border, border, face.Width - border * 2, header - border), t.Accent);
            GraphicsHelper.FillRect(g, new RectangleF(0f, header, face.Width, border), t.SurfaceAlt);

            float cy = header / 2f + border / 2f;
            float x = GraphicsHelper.ScaleValue(14f);
            string tag = Tag as string;
            if (!string.IsNullOrEmpty(tag))
                x += GraphicsHelper.DrawLabel(g, tag, x, cy, GraphicsHelper.ScaleValue(19f), false) + GraphicsHelper.ScaleValue(8f);
            float right = face.Width - GraphicsHelper.ScaleValue(14f);
            Font small = FontCache.GetFont(Grade.Option6, 10f);
            if (!string.IsNullOrEmpty(Status))
            {
                float w = GraphicsHelper.DrawSpacedText(g, Status, small, t.Border, 0f, 0f, GraphicsHelper.ScaleValue(0.6f), true);
                float sx = right - w;
                GraphicsHelper.DrawSpacedText(g, Status, small, t.Border, sx, cy, GraphicsHelper.ScaleValue(0.6f), false);
                if (!StatusColor.IsEmpty)
                {
                    float d = GraphicsHelper.ScaleValue(8f);
                    using (var brush = new SolidBrush(StatusColor))
                        g.FillEllipse(brush, sx - d - GraphicsHelper.ScaleValue(7f), cy - d / 2f, d, d);
                    sx -= d + GraphicsHelper.ScaleValue(7f);
                }
                right = sx - GraphicsHelper.ScaleValue(14f);
            }
            else if (!string.IsNullOrEmpty(Hint))
            {
                float w = Math.Min(GraphicsHelper.MeasureText(g, Hint, small), (right - x) / 2f);
                GraphicsHelper.DrawAlignedText(g, Hint, small, t.Border, new RectangleF(right - w, cy - GraphicsHelper.ScaleValue(8f), w, GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
                right -= w + GraphicsHelper.ScaleValue(14f);
            }
            GraphicsHelper.DrawAlignedText(g, (Title ?? string.Empty).ToUpperInvariant(), FontCache.GetFont(Grade.Option0, 22f), t.SurfaceAlt, new RectangleF(x, cy - GraphicsHelper.ScaleValue(12f), Math.Max(0f, right - x), GraphicsHelper.ScaleValue(24f)), Kind.Option0, true);
        }
    }
}
