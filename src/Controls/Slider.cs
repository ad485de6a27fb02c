/*
 * Integer slider with a title, a value box and a track with a knob. The Value setter clamps the
 * value and snaps it to Step, then raises valueChanged only when the stored value actually
 * changes; SetValueSilently stores the value without the event. A left press captures the mouse,
 * and each move while dragging maps the x position to a value until the button is released.
 * PaintContent fills the track in proportion to the value and places the knob at that point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls {
    sealed class Slider: ClickableControl {
        int currentValue;
        bool dragging;

        public int Minimum;

        event EventHandler valueChanged;
        public string Title = Localization.StringTable.GetText177();
        public int Maximum = 100, Step = 1;
        public string Unit = Localization.StringTable.GetText177();

        public Slider() {
            Cursor = Cursors.Hand;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
        }
        /// <summary>
        /// Hiding the base method means that subscribing through a Slider reference receives value
        /// changes, not clicks.
        /// </summary>
        public new void AddActivated(EventHandler handler) {
            valueChanged += handler;
        }
        public new void RemoveActivated(EventHandler handler) {
            valueChanged -= handler;
        }
        public int Value {
            get {
                return currentValue;
            }
            set {
                // Clamping happens before the comparison, so an out-of-range value that clamps to
                // the current one raises nothing.
                int clamped = Clamp(value);
                if (clamped == currentValue)
                    return;
                currentValue = clamped;
                Invalidate();
                valueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public void SetValueSilently(int newValue) {
            currentValue = Clamp(newValue);
            Invalidate();
        }

        int Clamp(int candidate) {
            candidate = Math.Max(Minimum, Math.Min(Maximum, candidate));
            if (Step > 1) {
                // Values snap to the nearest multiple of Step counted from Minimum. With Minimum 0
                // and Step 5, 52 gives 10.4, which rounds to 10, so 50. Math.Round rounds halves
                // to even, so with Step 2 a value of 5 gives 2.5, which rounds to 2, so 4.
                candidate = Minimum + (int)Math.Round((candidate - Minimum) / (double)Step) * Step;
            }
            // The second clamp is needed because snapping can pass Maximum. With Maximum 99 and
            // Step 5, 98 snaps to 100 and is then clamped to 99.
            return Math.Max(Minimum, Math.Min(Maximum, candidate));
        }
        RectangleF TrackBounds {
            get {
                float margin = GraphicsHelper.ScaleValue(8f), centerY = Height * 0.74f;
                return new RectangleF(margin, centerY - GraphicsHelper.ScaleValue(2.5f), Width - margin * 2f, GraphicsHelper.ScaleValue(5f));
            }
        }
        void SetFromPosition(int x) {
            RectangleF track = TrackBounds;
            // The fraction across the track is clamped to 0..1, and the width is floored at 1 to
            // avoid dividing by zero. For example, with track X 8 and width 184, x 100 gives 0.5,
            // so 50 on a 0..100 range, before the setter snaps it.
            double fraction = Math.Max(0f, Math.Min(1f, (x - track.X) / Math.Max(1f, track.Width)));
            Value = Minimum + (int)Math.Round(fraction * (Maximum - Minimum));
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            dragging = true;
            // Capturing the mouse keeps move events arriving while the drag leaves the control's
            // bounds.
            Capture = true;
            SetFromPosition(e.X);
        }
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            if (dragging) {
                SetFromPosition(e.X);
            }
        }
        protected override void OnMouseUp(MouseEventArgs e) {
            // A release of any button ends the drag; the base call then clears the press state and
            // may raise the base activated event.
            dragging = false;
            Capture = false;
            base.OnMouseUp(e);
        }

        protected override void PaintContent(Graphics graphics) {
            ThemePalette palette = ThemeManager.CurrentPalette;
            Font titleFont = FontCache.GetFont(Grade.Option6, 11.5f), valueFont = FontCache.GetFont(Grade.Option1, 13.5f);
            float titleY = Height * 0.32f;
            string valueText = currentValue.ToString() + Unit;
            float valueWidth = Math.Max(GraphicsHelper.ScaleValue(34f), GraphicsHelper.MeasureText(graphics, valueText, valueFont) + GraphicsHelper.ScaleValue(12f));
            RectangleF valueBox = new RectangleF(Width - valueWidth, titleY - GraphicsHelper.ScaleValue(11f), valueWidth, GraphicsHelper.ScaleValue(22f));
            GraphicsHelper.DrawAlignedText(graphics, Title, titleFont, palette.SurfaceAlt, new RectangleF(0f, titleY - GraphicsHelper.ScaleValue(8f), Width - valueWidth - GraphicsHelper.ScaleValue(8f), GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
            GraphicsHelper.FillBorderedRect(graphics, valueBox, palette.BackgroundAlt, palette.SurfaceAlt, Math.Max(1f, GraphicsHelper.ScaleValue(1f)));
            GraphicsHelper.DrawAlignedText(graphics, valueText, valueFont, palette.SurfaceAlt, valueBox, Kind.Option1, false);
            RectangleF track = TrackBounds;
            // A zero-width range draws an empty fill instead of dividing by zero.
            float fraction = Maximum > Minimum ? (currentValue - Minimum) / (float)(Maximum - Minimum) : 0f;
            GraphicsHelper.FillRect(graphics, track, palette.Danger);
            GraphicsHelper.FillRect(graphics, new RectangleF(track.X, track.Y, track.Width * fraction, track.Height), palette.BorderAlt);
            float knobSize = GraphicsHelper.ScaleValue(17f);
            float knobX = track.X + track.Width * fraction;
            RectangleF knob = new RectangleF(knobX - knobSize / 2f, track.Y + track.Height / 2f - knobSize / 2f, knobSize, knobSize);
            // The knob lightens while hovered or during a drag.
            using (SolidBrush knobBrush = new SolidBrush(IsHovered || dragging ? palette.BackgroundAlt : palette.Surface)) {
                graphics.FillEllipse(knobBrush, knob);
            }
            using (Pen knobPen = new Pen(palette.SurfaceAlt, Math.Max(2f, GraphicsHelper.ScaleValue(3f)))) {
                graphics.DrawEllipse(knobPen, RectangleF.Inflate(knob, -GraphicsHelper.ScaleValue(1.5f), -GraphicsHelper.ScaleValue(1.5f)));
            }
        }
    }
}
