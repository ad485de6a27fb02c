/*
 * Settings row with a title, an optional caption label, a subtitle and a pill-shaped switch on the
 * right. A left release inside an enabled control reaches OnActivated, which flips IsOn. The IsOn
 * setter raises toggled, subscribed through the hidden AddActivated, only when the state actually
 * changes. SetStateSilently sets the state with a repaint but no event. PaintContent draws the
 * switch as off whenever the control is disabled.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls {
    sealed class ToggleSwitch: ClickableControl {
        bool isOn;
        public string Caption;
        public bool HideTopLine;

        event EventHandler toggled;
        public string TitleText = Localization.StringTable.GetText177(), SubtitleText = Localization.StringTable.GetText177();

        public ToggleSwitch() {
            Cursor = Cursors.Hand;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
        }
        /// <summary>
        /// Hiding the base method means that subscribing through a ToggleSwitch reference receives
        /// state changes.
        /// </summary>
        public new void AddActivated(EventHandler handler) {
            toggled += handler;
        }
        public new void RemoveActivated(EventHandler handler) {
            toggled -= handler;
        }
        public bool IsOn {
            get {
                return isOn;
            }
            set {
                // Setting the same value is a no-op: no repaint and no toggled event.
                if (isOn == value)
                    return;
                isOn = value;
                Invalidate();
                toggled?.Invoke(this, EventArgs.Empty);
            }
        }
        public void SetStateSilently(bool state) {
            isOn = state;
            Invalidate();
        }

        protected override void OnActivated() {
            // The state flips before base.OnActivated, so handlers of the base activated event
            // already see the new value.
            IsOn = !IsOn;
            base.OnActivated();
        }
        protected override void PaintContent(Graphics graphics) {
            ThemePalette palette = ThemeManager.CurrentPalette;
            if (!HideTopLine) {
                GraphicsHelper.FillRect(graphics, new RectangleF(0f, 0f, Width, Math.Max(1f, GraphicsHelper.ScaleValue(1f))), palette.DividerAlt);
            }
            Font titleFont = FontCache.GetFont(Grade.Option6, 11.5f), subtitleFont = FontCache.GetFont(Grade.Option3, 9.5f);
            float trackWidth = GraphicsHelper.ScaleValue(36f), trackHeight = GraphicsHelper.ScaleValue(21f), textWidth = Width - trackWidth - GraphicsHelper.ScaleValue(10f);
            float titleY = Height * 0.36f, subtitleY = Height * 0.7f;
            // A disabled switch is painted off even when isOn is true, though the stored state is
            // unchanged.
            bool on = isOn && Enabled;
            // The returned value is taken as the end of the title text and used to place the
            // caption just after it.
            float titleEnd = GraphicsHelper.DrawAlignedText(graphics, TitleText, titleFont, Enabled ? palette.SurfaceAlt : palette.Border, new RectangleF(0f, titleY - GraphicsHelper.ScaleValue(8f), textWidth, GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
            if (!string.IsNullOrEmpty(Caption)) {
                GraphicsHelper.DrawLabel(graphics, Caption, titleEnd + GraphicsHelper.ScaleValue(7f), titleY - GraphicsHelper.ScaleValue(1f), GraphicsHelper.ScaleValue(14.5f), false);
            }
            GraphicsHelper.DrawAlignedText(graphics, SubtitleText, subtitleFont, palette.Border, new RectangleF(0f, subtitleY - GraphicsHelper.ScaleValue(7f), textWidth, GraphicsHelper.ScaleValue(14f)), Kind.Option0, true);
            RectangleF track = new RectangleF(Width - trackWidth - GraphicsHelper.ScaleValue(1f), (Height - trackHeight) / 2f, trackWidth, trackHeight);
            float outlineWidth = Math.Max(1.5f, GraphicsHelper.ScaleValue(2f));
            // A corner radius of half the track height gives the track fully rounded ends.
            using (GraphicsPath path = GraphicsHelper.CreateRoundedPath(track, track.Height / 2)) {
                // While off, hover lightly blends the track toward SurfaceAlt; a disabled switch
                // shows no hover tint.
                using (SolidBrush brush = new SolidBrush(on ? palette.BorderAlt : IsHovered && Enabled ? ThemeManager.Blend(palette.WarningAlt, palette.SurfaceAlt, 0.08f) : palette.WarningAlt)) {
                    graphics.FillPath(brush, path);
                }
                using (Pen pen = new Pen(Enabled ? palette.SurfaceAlt : palette.Border, outlineWidth)) {
                    graphics.DrawPath(pen, path);
                }
            }
            // The knob is 10 scaled pixels smaller than the track height and sits 5 pixels in from
            // whichever end matches the state.
            float knobSize = track.Height - GraphicsHelper.ScaleValue(10f);
            float knobX = on ? track.Right - knobSize - GraphicsHelper.ScaleValue(5f) : track.X + GraphicsHelper.ScaleValue(5f);
            using (SolidBrush knobBrush = new SolidBrush(on ? palette.Surface : Enabled ? palette.SurfaceAlt : palette.Border)) {
                graphics.FillEllipse(knobBrush, knobX, track.Y + (track.Height - knobSize) / 2, knobSize, knobSize);
            }
        }
    }
}
