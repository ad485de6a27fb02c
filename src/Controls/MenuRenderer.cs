/*
 * Paints menus and tool strips with flat fills from ThemeManager.CurrentPalette, replacing the
 * base renderer's gradients piece by piece. Each override paints one element: background, border,
 * image margin, item highlight, separator and check mark. The palette is read again on every
 * paint, so a theme change shows at the next repaint without a new renderer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>Draws the profile and tray menus flat, in the current palette.</summary>
    internal sealed class MenuRenderer : ToolStripProfessionalRenderer
    {
        public MenuRenderer()
        {
            // With this off, the professional renderer draws square corners, so they match the
            // square fills and border below.
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            GraphicsHelper.FillRect(e.Graphics, e.AffectedBounds, ThemeManager.CurrentPalette.Surface);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            Rectangle bounds = new Rectangle(Point.Empty, e.ToolStrip.Size);
            // Math.Max keeps the border at least one unit wide whatever ScaleValue returns; for
            // example, 0.6 becomes 1.
            GraphicsHelper.DrawBorder(e.Graphics, bounds, ThemeManager.CurrentPalette.SurfaceAlt, Math.Max(1f, GraphicsHelper.ScaleValue(2f)));
        }

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            GraphicsHelper.FillRect(e.Graphics, e.AffectedBounds, ThemeManager.CurrentPalette.Surface);
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
            // A disabled item keeps the plain surface colour even under the pointer, so the
            // highlight only appears on items that can be chosen.
            GraphicsHelper.FillRect(e.Graphics, bounds, e.Item.Selected && e.Item.Enabled ? t.HoverAlt : t.Surface);
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            float y = e.Item.Height / 2f;
            // The line is inset 6 scaled units on each side and starts at half the item height.
            // Unscaled, a 100-wide, 9-high item gets a line from x 6, 88 wide, at y 4.5.
            GraphicsHelper.FillRect(e.Graphics, new RectangleF(GraphicsHelper.ScaleValue(6f), y, e.Item.Width - GraphicsHelper.ScaleValue(12f), Math.Max(1f, GraphicsHelper.ScaleValue(1f))), ThemeManager.CurrentPalette.DividerAlt);
        }

        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            Rectangle r = e.ImageRectangle;
            // The mark is a filled square half the image rectangle's shorter side, centred. For a
            // 16×20 rectangle, size 8 sits 4 in from the left and 6 down.
            float size = Math.Min(r.Width, r.Height) * 0.5f;
            GraphicsHelper.FillRect(e.Graphics, new RectangleF(r.X + (r.Width - size) / 2f, r.Y + (r.Height - size) / 2f, size, size), ThemeManager.CurrentPalette.BorderAlt);
        }
    }
}
