/*
 * Paints three themed header and footer strips built on ClickableControl, with colours read from
 * ThemeManager.CurrentPalette on each PaintContent call, so a theme switch shows on the next
 * repaint. DropdownHeader and CaptionBar host TextButton children. Their OnLayout pins the buttons
 * to the right edge, placing them from right to left. Their painting then reads the buttons' Left
 * positions to bound the text, so text widths depend on layout having run first. TitleBanner has
 * no children and only draws a two-colour title and a wrapped subtitle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Controls;
using Localization;

namespace App.Overlays
{
    internal sealed class DropdownHeader : ClickableControl
    {
        /// <summary>
        /// Heading is drawn upper-cased with a fixed suffix appended. Value is drawn right after it
        /// in a lighter font, and only in whatever width is left over.
        /// </summary>
        public string Heading = StringTable.GetText177();
        public string Value = StringTable.GetText177();
        public readonly TextButton ExtraButton = new TextButton { Style = Phase.Option7 };
        public readonly TextButton MainButton = new TextButton { Style = Phase.Option8, Text = StringTable.LoadString970() };

        public DropdownHeader()
        {
            // One delegate is shared by both buttons. It reads CurrentPalette on each call, so the
            // accent follows theme changes without being reassigned.
            Func<Color> color = () => ThemeManager.CurrentPalette.SuccessAlt;
            MainButton.AccentColor = color;
            ExtraButton.AccentColor = color;
            Controls.Add(ExtraButton);
            Controls.Add(MainButton);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Both buttons share height h and are vertically centred, nudged down one pixel.
            // Example, if each rounded value equals its argument and the header is 500 by 40: y is
            // 8, MainButton starts at 404, and ExtraButton at 404 - 6 - 118 = 280.
            int h = GraphicsHelper.RoundToPixels(26f);
            int y = (Height - h) / 2 + GraphicsHelper.RoundToPixels(1f);
            int swatch = GraphicsHelper.RoundToPixels(84f);
            int statusW = ExtraButton.Visible ? GraphicsHelper.RoundToPixels(118f) : 0;
            MainButton.Bounds = new Rectangle(Width - GraphicsHelper.RoundToPixels(12f) - swatch, y, swatch, h);
            if (ExtraButton.Visible)
                ExtraButton.Bounds = new Rectangle(MainButton.Left - GraphicsHelper.RoundToPixels(6f) - statusW, y, statusW, h);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Re-running layout here recomputes the button bounds when the header is shown, since
            // OnLayout reads ExtraButton.Visible.
            PerformLayout();
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            GraphicsHelper.FillRect(g, ClientRectangle, t.SuccessAlt);
            GraphicsHelper.FillRect(g, new RectangleF(0, 0, Width, Math.Max(1.5f, GraphicsHelper.ScaleValue(2f))), t.SurfaceAlt);

            float cy = Height / 2f + GraphicsHelper.ScaleValue(1f);
            float s = GraphicsHelper.ScaleValue(7f);
            // A diamond centred 20 scaled units from the left, with half-diagonal s, filled in
            // BorderAlt and outlined in SurfaceAlt.
            PointF[] diamond = { new PointF(GraphicsHelper.ScaleValue(20f), cy - s), new PointF(GraphicsHelper.ScaleValue(20f) + s, cy), new PointF(GraphicsHelper.ScaleValue(20f), cy + s), new PointF(GraphicsHelper.ScaleValue(20f) - s, cy) };
            using (var dg = new SolidBrush(t.BorderAlt)) g.FillPolygon(dg, diamond);
            using (var pen = new Pen(t.SurfaceAlt, Math.Max(1.5f, GraphicsHelper.ScaleValue(2f)))) g.DrawPolygon(pen, diamond);

            float labelX = GraphicsHelper.ScaleValue(36f);
            // maxX is a width budget measured from labelX, not an x coordinate; it ends 10 units
            // before the leftmost visible button. Example at unit scale with ExtraButton.Left at
            // 280: 280 - 10 - 36 = 234.
            float maxX = (ExtraButton.Visible ? ExtraButton.Left : MainButton.Left) - GraphicsHelper.ScaleValue(10f) - labelX;
            Font bf = FontCache.GetFont(Grade.Option6, 10.5f), sf = FontCache.GetFont(Grade.Option4, 10.5f);
            float wv = GraphicsHelper.MeasureText(g, Heading.ToUpperInvariant() + StringTable.GetText208(), bf);
            GraphicsHelper.DrawAlignedText(g, Heading.ToUpperInvariant() + StringTable.GetText208(), bf, t.SurfaceAlt,
                          new RectangleF(labelX, cy - GraphicsHelper.ScaleValue(8f), Math.Min(wv, maxX), GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
            // The value is drawn only when the heading leaves room, in the strip from labelX + wv
            // to the same right limit. With a 150-wide heading and a budget of 234, that strip is
            // 84 wide.
            if (wv < maxX)
                GraphicsHelper.DrawAlignedText(g, Value, sf, t.SurfaceAlt, new RectangleF(labelX + wv, cy - GraphicsHelper.ScaleValue(8f), maxX - wv, GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
        }
    }

    internal sealed class TitleBanner : ClickableControl
    {
        public TitleBanner()
        {
            AccentColor = () => ThemeManager.CurrentPalette.LinkAlt;
            Cursor = Cursors.Default;
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            float lh = Math.Max(1.5f, GraphicsHelper.ScaleValue(2f));
            GraphicsHelper.FillRect(g, new RectangleF(0, Height - lh, Width, lh), t.SurfaceAlt);
            Font f = FontCache.GetFont(Grade.Option1, 20f);
            float firstWidth = GraphicsHelper.DrawAlignedText(g, StringTable.LoadString971(), f, t.SurfaceAlt, new RectangleF(GraphicsHelper.ScaleValue(14f), GraphicsHelper.ScaleValue(9f), GraphicsHelper.ScaleValue(300f), GraphicsHelper.ScaleValue(20f)), Kind.Option0, false);
            // firstWidth puts the second title part flush after the first.
            GraphicsHelper.DrawAlignedText(g, StringTable.LoadString972(), f, t.BorderAlt, new RectangleF(GraphicsHelper.ScaleValue(14f) + firstWidth, GraphicsHelper.ScaleValue(9f), GraphicsHelper.ScaleValue(300f), GraphicsHelper.ScaleValue(20f)), Kind.Option0, false);
            // The subtitle wraps with 1.4 line spacing inside a box inset 14 units on each side,
            // starting below the title row.
            GraphicsHelper.DrawWrappedText(g, StringTable.LoadString973(), FontCache.GetFont(Grade.Option3, 10.5f), t.Success, new RectangleF(GraphicsHelper.ScaleValue(14f), GraphicsHelper.ScaleValue(33f), Width - GraphicsHelper.ScaleValue(28f), Height), 1.4f, false);
        }
    }

    internal sealed class CaptionBar : ClickableControl
    {
        public string Description;
        public readonly TextButton SecondaryButton;
        public readonly TextButton PrimaryButton;

        public CaptionBar()
        {
            Description = StringTable.GetText177();
            SecondaryButton = new TextButton { Style = Phase.Option4, Text = StringTable.LoadString974() };
            PrimaryButton = new TextButton { Style = Phase.Option5, Text = StringTable.LoadString975(), ShowMarker = true };
            Func<Color> color = () => ThemeManager.CurrentPalette.TextInverseAlt;
            PrimaryButton.AccentColor = color;
            SecondaryButton.AccentColor = color;
            Controls.Add(SecondaryButton);
            Controls.Add(PrimaryButton);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // PrimaryButton is placed from the right edge first, and SecondaryButton to its left.
            // Example with each rounded value equal to its argument and a 600 by 50 bar: y is 10,
            // PrimaryButton starts at 447, and SecondaryButton at 447 - 7 - 84 = 356.
            int h = GraphicsHelper.RoundToPixels(32f);
            int y = (Height - h) / 2 + GraphicsHelper.RoundToPixels(1f);
            int primaryW = GraphicsHelper.RoundToPixels(140f);
            int secondaryW = GraphicsHelper.RoundToPixels(84f);
            PrimaryButton.Bounds = new Rectangle(Width - GraphicsHelper.RoundToPixels(13f) - primaryW, y, primaryW, h);
            SecondaryButton.Bounds = new Rectangle(PrimaryButton.Left - GraphicsHelper.RoundToPixels(7f) - secondaryW, y, secondaryW, h);
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            GraphicsHelper.FillRect(g, ClientRectangle, t.TextInverseAlt);
            GraphicsHelper.FillRect(g, new RectangleF(0, 0, Width, Math.Max(2f, GraphicsHelper.ScaleValue(3f))), t.SurfaceAlt);
            // The width is SecondaryButton's left edge minus 24 units, measured from x 0. With the
            // text starting at 13, the box ends 11 units before the button.
            RectangleF textRect = new RectangleF(GraphicsHelper.ScaleValue(13f), GraphicsHelper.ScaleValue(10f), SecondaryButton.Left - GraphicsHelper.ScaleValue(24f), Height - GraphicsHelper.ScaleValue(12f));
            Font f = FontCache.GetFont(Grade.Option4, 10f);
            // The clip stops wrapped lines that overflow the box from painting outside it.
            // ResetClip afterwards keeps the restriction from carrying into later drawing on this
            // Graphics.
            using (var clip = new Region(textRect))
            {
                g.Clip = clip;
                GraphicsHelper.DrawWrappedText(g, Description, f, t.Border, textRect, 1.35f, false);
                g.ResetClip();
            }
        }
    }
}
