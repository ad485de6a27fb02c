/*
 * Owner-drawn text button whose Style chooses the fill colours, border width and font size.
 * Disabled, accent and plain states are checked in that order, so a disabled button uses the muted
 * colours whatever its style. The text is uppercased and centred, optionally together with an
 * arrow marker after it. Clicks arrive through the inherited activation event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls {
    sealed class TextButton: ClickableControl {
        public Phase Style;
        public bool ShowMarker;
        public TextButton() {
            Cursor = Cursors.Hand;
        }
        /// <summary>
        /// Accent styles use the palette's strong fill colours and inverse text; all other styles
        /// use surface colours.
        /// </summary>
        bool IsAccentStyle() {
            return Style == Phase.Option1 || Style == Phase.Option5 || Style == Phase.Option7 || Style == Phase.Option10;
        }
        
        protected override void PaintContent(Graphics graphics) {
            ThemePalette palette = ThemeManager.CurrentPalette;
            float borderWidth = Style == Phase.Option8 || Style == Phase.Option7 ? GraphicsHelper.ScaleValue(1.5f) : GraphicsHelper.ScaleValue(2f);
            // After DPI scaling the border is kept at least 1 pixel wide.
            borderWidth = Math.Max(1f, borderWidth);
            RectangleF bounds = new RectangleF(0f, 0f, Width, Height);
            Color fill, foreground;
            Color border = palette.SurfaceAlt;
            Font font;
            string text;
            float markerWidth, textWidth, left;
            RectangleF textBounds;
            if (!Enabled) {
                // The disabled fill reuses the AccentColor delegate, which TextButton leaves at
                // the base default unless a caller replaces it.
                fill = AccentColor();
                foreground = palette.ShadowAlt;
                border = palette.DividerAlt;
            } else if (IsAccentStyle()) {
                fill = IsPressed ? ThemeManager.Blend(palette.Divider, Color.Black, 0.1f) : IsHovered ? palette.Divider : palette.BorderAlt;
                foreground = palette.TextInverse;
            } else {
                // Style Option9 idles on BackgroundAlt instead of Surface; the hover and pressed
                // colours are the same as for the other plain styles.
                Color idle = Style == Phase.Option9 ? palette.BackgroundAlt : palette.Surface;
                fill = IsPressed ? palette.Pressed : IsHovered ? palette.HoverAlt : idle;
                foreground = palette.SurfaceAlt;
            }
            GraphicsHelper.FillBorderedRect(graphics, bounds, fill, border, borderWidth);
            switch (Style) {
                case Phase.Option2:
                font = FontCache.GetFont(Grade.Option1, 24);
                break;
                case Phase.Option0:
                case Phase.Option1:
                font = FontCache.GetFont(Grade.Option1, 16);
                break;
                case Phase.Option3:
                case Phase.Option4:
                case Phase.Option5:
                font = FontCache.GetFont(Grade.Option1, 14);
                break;
                case Phase.Option9:
                case Phase.Option10:
                font = FontCache.GetFont(Grade.Option1, 17);
                break;
                default:
                font = FontCache.GetFont(Grade.Option1, 12.5f);
                break;
            }
            text = (Text ?? Localization.StringTable.GetText177()).ToUpperInvariant();
            // The marker reserves 0.9 times the font size and is centred together with the text.
            // For example, text 60 wide at size 14 adds 12.6 for 72.6 in total, so on a 100-wide
            // button it starts at 13.7.
            markerWidth = ShowMarker ? font.Size * 0.9f : 0f;
            textWidth = GraphicsHelper.MeasureText(graphics, text, font) + markerWidth;
            left = (Width - textWidth) / 2f;
            // The text box excludes the marker width, so the marker is drawn in the space to the
            // right of the text.
            textBounds = new RectangleF(left, 0f, textWidth - markerWidth + 1f, Height);
            GraphicsHelper.DrawAlignedText(graphics, text, font, foreground, textBounds, Kind.Option0, false);
            if (ShowMarker) {
                // The arrow is centred 0.35 marker widths in from the right end, with its size and
                // stroke derived from the font size.
                GraphicsHelper.DrawRotatedArrow(graphics, left + textWidth - markerWidth * 0.35f, Height / 2f, font.Size * 0.28f, foreground, Math.Max(1.5f, font.Size * 0.11f), 1);
            }
        }
    }
}
