using System;
using System.Collections.Generic;
using System.Drawing;

namespace App
{
    /// <summary>
    /// A short status message over the game (the hotkey flash), centred near the top of the game
    /// area, green when the switched state is on and red when off. It hides itself once its time
    /// is up, checked on every tick through HideIfExpired.
    /// </summary>
    internal sealed class FadeToast : LayeredForm
    {
        private const double ShowSeconds = 1.6;
        private bool shown;
        private DateTime hideAt;

        public void ShowToast(Rectangle area, string message, bool active)
        {
            float zoom = Math.Max(0.75f, Math.Min(2f, area.Height / 1080f));
            using (Bitmap bitmap = DrawToast(message, active, zoom))
                SetBitmap(bitmap, new Point(area.X + (area.Width - bitmap.Width) / 2, area.Y + area.Height / 8), 100);
            // Marked shown only once the window took its bitmap, so a failed show leaves nothing
            // for HideIfExpired to hide.
            shown = true;
            hideAt = DateTime.Now.AddSeconds(ShowSeconds);
        }

        public void HideIfExpired()
        {
            if (!shown || DateTime.Now < hideAt)
                return;
            shown = false;
            Hide();
        }

        internal static Bitmap DrawToast(string message, bool active, float zoom)
        {
            ThemePalette t = ThemeManager.DarkPalette;
            string text = (message ?? string.Empty).ToUpperInvariant();
            Font font = FontCache.GetFontSnapped(Grade.Option1, 22f * zoom);
            float width;
            using (var probe = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(probe))
                width = GraphicsHelper.MeasureText(g, text, font);
            float pad = 22f * zoom, bar = 6f * zoom;
            var bitmap = new Bitmap((int)Math.Ceiling(width + pad * 2 + bar), (int)Math.Ceiling(54f * zoom));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                GraphicsHelper.EnableQualityRendering(g);
                g.Clear(Color.Transparent);
                GraphicsHelper.FillRect(g, new RectangleF(0f, 0f, bitmap.Width, bitmap.Height), ThemeManager.WithAlpha(t.Surface, 225));
                GraphicsHelper.FillRect(g, new RectangleF(0f, 0f, bar, bitmap.Height), active ? ThemeManager.LightPalette.TextAlt : t.BorderAlt);
                GraphicsHelper.DrawAlignedText(g, text, font, t.SurfaceAlt, new RectangleF(bar + pad, 0f, width + 1f, bitmap.Height), Kind.Option0, false);
            }
            return bitmap;
        }
    }

    /// <summary>
    /// The key card over the game: the mode line, one row per pad input with its chip, its name
    /// and the keys that drive it (a pressed row lights up), and a note under them. The detail
    /// level picks what shows: Rank.Option0 every row with names, Option1 every row without
    /// names, Option2 the three driving rows with names, Option3 those rows without names.
    /// </summary>
    internal sealed class InfoPopup : LayeredForm
    {
        /// <summary>The card's sizes are designed for a game view this many pixels high.</summary>
        private const float DesignHeight = 1080f;
        private const int DrivingRows = 3;
        private bool shown;

        /// <summary>
        /// The card is drawn at scale percent; when showOverlay is on it also grows and shrinks
        /// with the game view's height. It never passes maxScale percent.
        /// </summary>
        internal static float Zoom(Rectangle area, bool showOverlay, int scale, int maxScale)
        {
            float zoom = scale / 100f * (showOverlay ? area.Height / DesignHeight : 1f);
            return Math.Max(0.1f, Math.Min(maxScale / 100f, zoom));
        }

        public void ShowCard(Rectangle area, Rank rank, bool showOverlay, int scale, int maxScale, List<LocalizedStrings> rows, string mode, string note)
        {
            float zoom = Zoom(area, showOverlay, scale, maxScale);
            using (Bitmap card = DrawCard(rank, zoom, rows, mode, note))
                SetBitmap(card, new Point(area.X + (int)(24f * zoom), area.Y + Math.Max(0, (area.Height - card.Height) / 2)), 100);
            shown = true;
        }

        public void Reset()
        {
            if (!shown)
                return;
            shown = false;
            Hide();
        }

        internal static Bitmap DrawCard(Rank rank, float zoom, List<LocalizedStrings> rows, string mode, string note)
        {
            ThemePalette t = ThemeManager.DarkPalette;
            bool names = rank == Rank.Option0 || rank == Rank.Option2;
            int count = rank == Rank.Option0 || rank == Rank.Option1 ? rows.Count : Math.Min(DrivingRows, rows.Count);
            float pad = 14f * zoom, rowHeight = 30f * zoom, chipWidth = 46f * zoom, nameWidth = names ? 130f * zoom : 0f, keysWidth = 130f * zoom;
            float width = pad * 2 + chipWidth + 8f * zoom + nameWidth + keysWidth;
            Font modeFont = FontCache.GetFontSnapped(Grade.Option1, 15f * zoom);
            Font chipFont = FontCache.GetFontSnapped(Grade.Option0, 14f * zoom);
            Font nameFont = FontCache.GetFontSnapped(Grade.Option6, 12f * zoom);
            Font keyFont = FontCache.GetFontSnapped(Grade.Option1, 13f * zoom);
            Font noteFont = FontCache.GetFontSnapped(Grade.Option3, 11f * zoom);
            float noteHeight = 0f;
            if (!string.IsNullOrEmpty(note))
            {
                using (var probe = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(probe))
                    noteHeight = GraphicsHelper.DrawWrappedText(g, note, noteFont, t.Border, new RectangleF(0f, 0f, width - pad * 2, 9999f), 1.35f, true) + 6f * zoom;
            }
            float height = pad + 26f * zoom + count * rowHeight + noteHeight + pad;
            var bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(width)), Math.Max(1, (int)Math.Ceiling(height)));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                GraphicsHelper.EnableQualityRendering(g);
                g.Clear(Color.Transparent);
                GraphicsHelper.FillRect(g, new RectangleF(0f, 0f, width, height), ThemeManager.WithAlpha(t.Surface, 215));
                GraphicsHelper.FillRect(g, new RectangleF(0f, 0f, width, Math.Max(1f, 3f * zoom)), t.BorderAlt);
                float y = pad;
                GraphicsHelper.DrawAlignedText(g, (mode ?? string.Empty).ToUpperInvariant(), modeFont, t.BorderAlt, new RectangleF(pad, y, width - pad * 2, 20f * zoom), Kind.Option0, true);
                y += 26f * zoom;
                for (int i = 0; i < count; i++)
                {
                    LocalizedStrings row = rows[i];
                    if (row.isActive)
                        GraphicsHelper.FillRect(g, new RectangleF(0f, y, width, rowHeight), ThemeManager.WithAlpha(t.BorderAlt, 150));
                    RectangleF chip = new RectangleF(pad, y + 4f * zoom, chipWidth, rowHeight - 8f * zoom);
                    GraphicsHelper.FillBorderedRect(g, chip, t.DangerAlt, t.SurfaceAlt, Math.Max(1f, zoom));
                    GraphicsHelper.DrawAlignedText(g, row.Code, chipFont, t.SurfaceAlt, chip, Kind.Option1, true);
                    float x = chip.Right + 8f * zoom;
                    if (names)
                    {
                        GraphicsHelper.DrawAlignedText(g, row.Name, nameFont, row.isActive ? t.TextInverse : t.Border, new RectangleF(x, y, nameWidth, rowHeight), Kind.Option0, true);
                        x += nameWidth;
                    }
                    string keys = string.Join(" / ", row.GetValues() ?? new string[0]);
                    GraphicsHelper.DrawAlignedText(g, keys, keyFont, row.isActive ? t.TextInverse : t.SurfaceAlt, new RectangleF(x, y, keysWidth, rowHeight), Kind.Option0, true);
                    y += rowHeight;
                }
                if (noteHeight > 0f)
                    GraphicsHelper.DrawWrappedText(g, note, noteFont, t.Border, new RectangleF(pad, y + 6f * zoom, width - pad * 2, noteHeight), 1.35f, false);
            }
            return bitmap;
        }
    }
}
