/*
 * Shows a short upper-cased message over an owner control. Show sizes it to the text, places it
 * and restarts a single-shot timer; the timer's tick hides it again. One instance is reused, and
 * each new message replaces the one showing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>
    /// A short message over the window: centred across its owner above a given line, hidden again
    /// after a few seconds. Each new message restarts the time.
    /// </summary>
    internal sealed class ToastPopup : ClickableControl
    {
        private const int ShowMilliseconds = 2600;
        private readonly Timer hideTimer = new Timer { Interval = ShowMilliseconds };
        private string message = Localization.StringTable.GetText177();

        public ToastPopup()
        {
            Visible = false;
            Cursor = Cursors.Default;
            AccentColor = () => ThemeManager.CurrentPalette.SurfaceAlt;
            hideTimer.Tick += OnHideTimerTick;
        }

        public void Show(string text, Control owner, int bottomY)
        {
            message = text ?? Localization.StringTable.GetText177();
            Font font = FontCache.GetFont(Grade.Option1, 14f);
            float textWidth;
            // A throwaway 1×1 bitmap supplies a Graphics for measuring, so sizing does not depend
            // on this control having been painted. The upper-cased text is measured because that
            // is what PaintContent draws.
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
                textWidth = GraphicsHelper.MeasureText(g, message.ToUpperInvariant(), font);
            // The width is the text width plus 40 padding, capped at the owner's width less 40.
            // With an owner 400 wide and text 500 wide, min(360, 540) gives 360, placed at x 20.
            int width = Math.Min(owner.ClientSize.Width - GraphicsHelper.RoundToPixels(40f), (int)Math.Ceiling(textWidth) + GraphicsHelper.RoundToPixels(40f));
            int height = GraphicsHelper.RoundToPixels(40f);
            // The popup's bottom edge sits exactly on bottomY.
            Bounds = new Rectangle((owner.ClientSize.Width - width) / 2, bottomY - height, width, height);
            Visible = true;
            BringToFront();
            Invalidate();
            // Start alone does not reset a running WinForms timer, so stopping first gives each
            // message the full interval.
            hideTimer.Stop();
            hideTimer.Start();
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            float bar = GraphicsHelper.ScaleValue(5f);
            GraphicsHelper.FillRect(g, new RectangleF(0f, 0f, bar, Height), t.BorderAlt);
            GraphicsHelper.DrawAlignedText(g, message.ToUpperInvariant(), FontCache.GetFont(Grade.Option1, 14f), t.Surface, new RectangleF(bar, 0f, Width - bar, Height), Kind.Option1, true);
        }

        private void OnHideTimerTick(object sender, EventArgs e)
        {
            // Stopping makes the tick single-shot; otherwise it would keep firing every interval
            // while hidden.
            hideTimer.Stop();
            Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is released only on the disposing path, before the base class releases the
            // control.
            if (disposing)
                hideTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
