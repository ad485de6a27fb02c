/*
 * Wraps GDI+ drawing so callers can scale sizes by the shared DPI factor and draw text, borders,
 * labels, rounded paths and arrows. Every text call uses one shared typographic StringFormat, so
 * measurement and drawing agree on widths and anchors. DrawAlignedText, DrawLabel and
 * DrawWrappedText build on MeasureText and on the font-ascent correction, which places glyphs by
 * their ink rather than by the em box. The fill and border helpers turn antialiasing off while
 * they draw and then restore the caller's SmoothingMode, so any quality settings applied earlier
 * stay in place for later shapes.
 */
using Localization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace App
{
    // GDI+ drawing helpers: DPI scaling, text drawing and measuring, rectangle and arrow shapes.
    internal static class GraphicsHelper
    {
        /// <summary>
        /// Scales a logical size by ScaleFactor and rounds it to whole pixels; with ScaleFactor
        /// 1.5, a value of 7 becomes 10.5 and then rounds to 10 (Math.Round rounds halves to even).
        /// </summary>
        public static int RoundToPixels(float value)
        {
            return (int)Math.Round(value * ScaleFactor);
        }

        /// <summary>
        /// Same scaling as RoundToPixels but without rounding, for sub-pixel layout such as pads,
        /// shadows and pen widths.
        /// </summary>
        public static float ScaleValue(float value)
        {
            return value * ScaleFactor;
        }

        // Text format: GenericTypographic + MeasureTrailingSpaces + NoWrap, with no trimming.
        private static readonly StringFormat GraphicsTextFmt = BuildTextFormat();

        private static StringFormat BuildTextFormat()
        {
            StringFormat fmt = (StringFormat)StringFormat.GenericTypographic.Clone();
            // MeasureTrailingSpaces makes the trailing spaces count toward the measured width, and
            // NoWrap keeps each draw call on one line, since DrawWrappedText does its own line
            // breaking.
            fmt.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            fmt.Trimming = StringTrimming.None;
            return fmt;
        }

        // Called once when a drawing pass starts; later shapes inherit the whole set of quality settings.
        public static void EnableQualityRendering(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        }

        /// <summary>
        /// An empty or null string returns 0 without calling GDI+, so callers can add the result to
        /// a running width without checking.
        /// </summary>
        public static float MeasureText(Graphics g, string text, Font font)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0f;
            }
            // GenericTypographic layout with the MeasureTrailingSpaces flag: the width includes trailing spaces and no extra layout padding.
            return g.MeasureString(text, font, PointF.Empty, GraphicsTextFmt).Width;
        }

        // The font's ascent offset. GenericTypographic DrawString anchors at the top of the em box,
        // so this value moves the top of the ink area onto the anchor for exact centring.
        private static float Ascent(Font font)
        {
            FontFamily ff = font.FontFamily;
            // Scales the em-unit cell ascent to the font size; for example, size 12 with cell
            // ascent 1854 and em height 2048 gives about 10.86.
            return font.Size * ff.GetCellAscent(FontStyle.Regular) / ff.GetEmHeight(FontStyle.Regular);
        }

        public static float DrawAlignedText(Graphics g, string text, Font font, Color color, RectangleF rect, Kind align = Kind.Option0, bool clip = true)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0f;
            }
            float width = MeasureText(g, text, font);
            // Clips only when the text is wider than the rectangle by more than half a pixel, so
            // rounding noise does not truncate text that just fits.
            if (clip && width > rect.Width + 0.5f)
            {
                string s = text;
                // Drops one trailing character at a time until the text plus the table suffix
                // fits; the loop stops at one character, so a very narrow rectangle can still
                // overflow.
                while (s.Length > 1 && MeasureText(g, s + StringTable.LoadString773(), font) > rect.Width)
                {
                    s = s.Substring(0, s.Length - 1);
                }
                // Trims trailing whitespace before adding the suffix and measures again, so the
                // returned width and the alignment use the clipped text.
                text = s.TrimEnd() + StringTable.LoadString773();
                width = MeasureText(g, text, font);
            }
            float x;
            // Option1 centres the text, Option0 aligns it left, and any other Kind aligns it to
            // the right edge; for example, width 30 in a 100-wide rectangle at X 10 starts at 45
            // when centred and at 80 when right-aligned.
            switch (align)
            {
                case Kind.Option1:
                    x = rect.X + (rect.Width - width) / 2f;
                    break;
                case Kind.Option0:
                    x = rect.X;
                    break;
                default:
                    x = rect.Right - width;
                    break;
            }
            // Estimates the ink area from the font size, centres it vertically in the rectangle, then subtracts the ascent at the GenericTypographic anchor.
            float y = rect.Y + rect.Height / 2f + font.Size * 0.7f / 2f - Ascent(font);
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, x, y, GraphicsTextFmt);
            }
            // Returns the width of the text actually drawn, after any clipping, so callers can lay
            // out what follows.
            return width;
        }

        // Draws character by character with a fixed spacing after each; returns the total width without the trailing spacing.
        public static float DrawSpacedText(Graphics g, string text, Font font, Color color, float xStart, float baselineY, float spacing, bool measureOnly = false)
        {
            if (string.IsNullOrEmpty(text)) return 0f;
            // Applies the same vertical correction as DrawAlignedText, so baselineY acts as the
            // vertical centre of the ink.
            float yDraw = baselineY + font.Size * 0.7f / 2f - Ascent(font);
            float x = xStart;
            using (SolidBrush brush = new SolidBrush(color))
            {
                foreach (char ch in text)
                {
                    string s = ch.ToString();
                    if (!measureOnly)
                    {
                        g.DrawString(s, font, brush, xStart, yDraw, GraphicsTextFmt);
                    }
                    float cw = MeasureText(g, s, font);
                    // Each glyph is measured on its own, so the spacing replaces kerning; for "ab"
                    // with widths 5 and 6 and spacing 2, the result is 5 + 2 + 6 = 13.
                    xStart += cw + spacing;
                }
            }
            return xStart - x - spacing;
        }

        /// <summary>
        /// Word-wraps the text into the rectangle's width and returns the height it used; with
        /// measureOnly it returns that height without drawing, so the layout can be sized first.
        /// </summary>
        public static float DrawWrappedText(Graphics g, string text, Font font, Color color, RectangleF rect, float lineFactor = 1.35f, bool measureOnly = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0f;
            }
            float lineHeight = font.Size * lineFactor;
            float y = rect.Y;
            using (SolidBrush brush = new SolidBrush(color))
            {
                // Each newline-separated paragraph starts on a new line, and even an empty
                // paragraph advances the height by one line.
                foreach (string paragraph in text.Split('\n'))
                {
                    // When a paragraph starts with the table prefix, its continuation lines are
                    // indented by that prefix's width so they line up under the text after it.
                    float indent = paragraph.StartsWith(StringTable.LoadString774()) ? MeasureText(g, StringTable.LoadString774(), font) : 0f;
                    string[] words = paragraph.Split(' ');
                    string currentLine = StringTable.GetText177();
                    bool firstLine = true;
                    foreach (string word in words)
                    {
                        string testLine = currentLine.Length == 0 ? word : currentLine + StringTable.GetText208() + word;
                        float maxWidth = rect.Width - (firstLine ? 0f : indent);
                        // A line breaks only when it already holds something, so a single word
                        // wider than maxWidth is drawn alone on its own line and overflows rather
                        // than looping.
                        if (currentLine.Length > 0 && MeasureText(g, testLine, font) > maxWidth)
                        {
                            if (!measureOnly)
                            {
                                g.DrawString(currentLine, font, brush, rect.X + (firstLine ? 0f : indent), y, GraphicsTextFmt);
                            }
                            y += lineHeight;
                            currentLine = word;
                            firstLine = false;
                        }
                        else
                        {
                            currentLine = testLine;
                        }
                    }
                    // Flushes the last line of the paragraph, which the loop leaves pending.
                    if (!measureOnly)
                    {
                        g.DrawString(currentLine, font, brush, rect.X + (firstLine ? 0f : indent), y, GraphicsTextFmt);
                    }
                    y += lineHeight;
                }
            }
            // For example, three lines at font size 10 with the default factor 1.35 give 3 × 13.5
            // = 40.5.
            return y - rect.Y;
        }

        public static void FillBorderedRect(Graphics g, RectangleF r, Color fill, Color border, float borderWidth)
        {
            using (SolidBrush brush = new SolidBrush(fill))
            {
                g.FillRectangle(brush, r);
            }
            if (borderWidth > 0f)
            {
                DrawBorder(g, r, border, borderWidth);
            }
        }

        /// <summary>
        /// Draws the border as four filled strips inside the rectangle, so its outer size stays r;
        /// turning antialiasing off keeps the edges sharp, and the caller's mode is restored
        /// afterwards.
        /// </summary>
        public static void DrawBorder(Graphics g, RectangleF r, Color color, float width)
        {
            SmoothingMode save = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.None;
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, r.X, r.Y, r.Width, width);
                g.FillRectangle(brush, r.X, r.Bottom - width, r.Width, width);
                g.FillRectangle(brush, r.X, r.Y, width, r.Height);
                g.FillRectangle(brush, r.Right - width, r.Y, width, r.Height);
            }
            g.SmoothingMode = save;
        }

        public static void FillRect(Graphics g, RectangleF r, Color color)
        {
            SmoothingMode save = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.None;
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, r);
            }
            g.SmoothingMode = save;
        }

        // A label with a drop shadow: its width follows the text; returns the total width including the shadow offset.
        public static float DrawLabel(Graphics g, string text, float x, float y, float height, bool measureOnly = false)
        {
            ThemePalette th = ThemeManager.CurrentPalette;
            Font f = FontCache.GetFont(Grade.Option1, 12f);
            float pad = ScaleValue(5f);
            float shadow = ScaleValue(2f);
            // The label is at least 22 scaled units wide; otherwise it is the text width plus 5
            // units of padding on each side.
            float w = Math.Max(ScaleValue(22f), MeasureText(g, text, f) + pad * 2f);
            if (measureOnly)
            {
                return w + shadow;
            }
            RectangleF rect = new RectangleF(x, y - height / 2f, w, height);
            // The shadow is filled first and offset down and right, so the bordered label drawn
            // over it leaves only the offset edge showing.
            FillRect(g, new RectangleF(rect.X + shadow, rect.Y + shadow, rect.Width, rect.Height), th.SurfaceAlt);
            FillBorderedRect(g, rect, th.Surface, th.SurfaceAlt, Math.Max(1f, ScaleValue(1f)));
            DrawAlignedText(g, text, f, th.SurfaceAlt, rect, Kind.Option1, false);
            return w + shadow;
        }

        public static GraphicsPath CreateRoundedPath(RectangleF r, float radius)
        {
            // Clamps the corner diameter to the shorter side; for a 40×10 rectangle with radius 8,
            // d = min(16, 10) = 10, so the short ends become full semicircles.
            float d = Math.Min(radius * 2f, Math.Min(r.Width, r.Height));
            GraphicsPath path = new GraphicsPath();
            // With an almost zero diameter the arcs would be degenerate, so a plain rectangle is
            // returned instead.
            if (d <= 0.5f)
            {
                path.AddRectangle(r);
                return path;
            }
            // The arcs are added clockwise from the top-left corner, and GDI+ joins consecutive
            // arcs with straight edges; CloseFigure adds the last edge.
            path.AddArc(r.X, r.Y, d, d, 180f, 90f);
            path.AddArc(r.Right - d, r.Y, d, d, 270f, 90f);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0f, 90f);
            path.AddArc(r.X, r.Bottom - d, d, d, 90f, 90f);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Draws an open V that is 2 × size wide and size tall, centred on (cx, cy), with rounded
        /// caps and joins.
        /// </summary>
        public static void DrawDownArrow(Graphics g, float cx, float cy, float size, Color color, float width)
        {
            using (Pen pen = new Pen(color, width) { StartCap = LineCap.Round, EndCap = LineCap.Round, LineJoin = LineJoin.Round })
            {
                g.DrawLines(pen, new[]
                {
                    new PointF(cx - size, cy - size / 2f),
                    new PointF(cx, cy + size / 2f),
                    new PointF(cx + size, cy - size / 2f)
                });
            }
        }

        /// <summary>
        /// Shared static factor read by RoundToPixels and ScaleValue, so it must be set before a
        /// drawing pass for every helper to use the same scale.
        /// </summary>
        public static float ScaleFactor = 1f;

        // Arrow: a unit shape with its tip at (0,-1), turned steps times by 90°, then scaled by size and moved to (cx, cy).
        public static void DrawRotatedArrow(Graphics g, float cx, float cy, float size, Color color, float width, int steps)
        {
            // Each step maps (x, y) to (−y, x); with y pointing down on screen this turns the tip
            // clockwise: steps 0 points up, 1 right, 2 down, 3 left, and 4 brings it back up.
            PointF TracePoint(float px, float py)
            {
                for (int i = 0; i < steps; i++)
                {
                    float t = px;
                    px = -py;
                    py = t;
                }
                return new PointF(cx + px * size, cy + py * size);
            }

            using (Pen pen = new Pen(color, width) { StartCap = LineCap.Round, EndCap = LineCap.Round, LineJoin = LineJoin.Round })
            {
                // The shaft runs from the unit point opposite the tip to the tip, and the head is
                // a two-segment V ending at the tip.
                g.DrawLine(pen, TracePoint(0f, 1f), TracePoint(0f, -1f));
                g.DrawLines(pen, new[]
                {
                    TracePoint(-0.6f, -0.35f),
                    TracePoint(0f, -1f),
                    TracePoint(0.6f, -0.35f)
                });
            }
        }
    }
}
