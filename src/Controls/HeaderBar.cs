using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>
    /// The profile button in the window's top bar: the active profile's name over a smaller state
    /// line, with a chevron that tells a click opens the profile menu.
    /// </summary>
    internal sealed class HeaderBar : ClickableControl
    {
        public string TitleText = Localization.StringTable.GetText177();
        public string SubtitleText = Localization.StringTable.GetText177();

        public HeaderBar()
        {
            Cursor = Cursors.Hand;
            AccentColor = () => IsPressed ? ThemeManager.CurrentPalette.Pressed : IsHovered ? ThemeManager.CurrentPalette.HoverAlt : ThemeManager.CurrentPalette.Surface;
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            GraphicsHelper.DrawBorder(g, new RectangleF(0f, 0f, Width, Height), t.SurfaceAlt, System.Math.Max(1f, GraphicsHelper.ScaleValue(2f)));
            float pad = GraphicsHelper.ScaleValue(14f);
            float arrowSpace = GraphicsHelper.ScaleValue(34f);
            float textWidth = Width - pad - arrowSpace;
            bool twoLines = !string.IsNullOrEmpty(SubtitleText);
            // Without a state line the name is centred in the full height.
            RectangleF titleRect = twoLines
                ? new RectangleF(pad, Height * 0.38f - GraphicsHelper.ScaleValue(10f), textWidth, GraphicsHelper.ScaleValue(20f))
                : new RectangleF(pad, 0f, textWidth, Height);
            GraphicsHelper.DrawAlignedText(g, (TitleText ?? string.Empty).ToUpperInvariant(), FontCache.GetFont(Grade.Option1, 17f), t.SurfaceAlt, titleRect, Kind.Option0, true);
            if (twoLines)
                GraphicsHelper.DrawAlignedText(g, SubtitleText, FontCache.GetFont(Grade.Option3, 10f), t.BorderAlt, new RectangleF(pad, Height * 0.72f - GraphicsHelper.ScaleValue(7f), textWidth, GraphicsHelper.ScaleValue(14f)), Kind.Option0, true);
            GraphicsHelper.DrawDownArrow(g, Width - arrowSpace / 2f, Height / 2f, GraphicsHelper.ScaleValue(5f), t.SurfaceAlt, System.Math.Max(1.5f, GraphicsHelper.ScaleValue(2f)));
        }
    }
}
