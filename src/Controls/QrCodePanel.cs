/*
 * Two custom-painted controls that draw their content in PaintContent. CaptionLabel wraps one
 * string across its whole area. QrCodePanel is given either an address, which it encodes into a
 * module grid, or a plain message. SetData and SetMessage only store state and call Invalidate;
 * all layout happens at paint time from the current size. When the module grid is null,
 * PaintContent draws only the message text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>Text drawn wrapped across the control's width.</summary>
    internal sealed class CaptionLabel : ClickableControl
    {
        /// <summary>
        /// Assigning this field does not repaint by itself, so call Invalidate after changing it.
        /// </summary>
        public string Caption = Localization.StringTable.GetText177();

        public CaptionLabel()
        {
            Cursor = Cursors.Default;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
        }

        protected override void PaintContent(Graphics g)
        {
            GraphicsHelper.DrawWrappedText(g, Caption, FontCache.GetFont(Grade.Option3, 10.5f), ThemeManager.CurrentPalette.Border, new RectangleF(0f, 0f, Width, Height), 1.4f, false);
        }
    }

    /// <summary>
    /// The phone remote's QR code with its address and further text beside it, or a message in its
    /// place. The code is always dark on light, with a four-module quiet zone, as scanners expect.
    /// </summary>
    internal sealed class QrCodePanel : ClickableControl
    {
        private const int QuietModules = 4;
        private bool[,] modules;
        private string url = Localization.StringTable.GetText177();
        private string extra = Localization.StringTable.GetText177();
        private string message = Localization.StringTable.GetText177();

        public QrCodePanel()
        {
            Cursor = Cursors.Default;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
        }

        public void SetData(string address, string extraText)
        {
            url = address ?? Localization.StringTable.GetText177();
            extra = extraText ?? Localization.StringTable.GetText177();
            // The grid is built again on every call, even for an unchanged address.
            modules = QrCodeEncoder.Encode(url);
            // An address too long for a code is shown as text alone.
            message = modules == null ? url : Localization.StringTable.GetText177();
            Invalidate();
        }

        public void SetMessage(string text)
        {
            // Clearing the grid makes PaintContent take the text-only branch even after an earlier
            // SetData.
            modules = null;
            message = text ?? Localization.StringTable.GetText177();
            Invalidate();
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            if (modules == null)
            {
                GraphicsHelper.DrawWrappedText(g, message, FontCache.GetFont(Grade.Option3, 10.5f), t.Border, new RectangleF(0f, GraphicsHelper.ScaleValue(8f), Width, Height), 1.4f, false);
                return;
            }
            // The side in modules includes a quiet zone on both sides; a 25-module code spans 33.
            // Only the first dimension is used here, so the grid is taken to be square.
            int count = modules.GetLength(0) + QuietModules * 2;
            // Whole pixels per module keep every module edge sharp for the camera.
            int cell = Math.Max(1, Math.Min(Height, Width / 2) / count);
            // For example, with Height 200, Width 300 and 33 modules, the cell is min(200, 150) /
            // 33 = 4, the side is 132 and top is 34. The code is capped at half the width so the
            // text has the right half.
            int side = cell * count;
            int top = (Height - side) / 2;
            // Both colours come from LightPalette rather than CurrentPalette, so a dark theme does
            // not invert the code.
            using (var light = new SolidBrush(ThemeManager.LightPalette.Surface))
            using (var dark = new SolidBrush(ThemeManager.LightPalette.SurfaceAlt))
            {
                g.FillRectangle(light, 0, top, side, side);
                // The first index is the column and the second the row. Module (x, y) lands at ((x
                // + 4) × cell, top + (y + 4) × cell), inside the light square.
                for (int x = 0; x < modules.GetLength(0); x++)
                    for (int y = 0; y < modules.GetLength(1); y++)
                        if (modules[x, y])
                            g.FillRectangle(dark, (x + QuietModules) * cell, top + (y + QuietModules) * cell, cell, cell);
            }
            float textLeft = side + GraphicsHelper.ScaleValue(12f);
            float textWidth = Width - textLeft;
            // The returned height positions the extra text 10 scaled units below the address,
            // however many lines the address wrapped to.
            float used = GraphicsHelper.DrawWrappedText(g, url, FontCache.GetFont(Grade.Option1, 12f), t.SurfaceAlt, new RectangleF(textLeft, top + GraphicsHelper.ScaleValue(4f), textWidth, Height), 1.35f, false);
            GraphicsHelper.DrawWrappedText(g, extra, FontCache.GetFont(Grade.Option3, 10.5f), t.Border, new RectangleF(textLeft, top + GraphicsHelper.ScaleValue(10f) + used, textWidth, Height), 1.4f, false);
        }
    }
}
