/*
 * Owner-drawn control base that tracks hover and press state and raises its own activation and
 * right-click events instead of the WinForms Click events. The mouse handlers update IsHovered and
 * IsPressed and invalidate. OnMouseUp then treats a release as activation (left button) or as a
 * right click, but only while the pointer is still inside and the control is enabled. OnPaint
 * fills the client area with the colour from the AccentColor delegate and then hands drawing to
 * the subclass's PaintContent. Subclasses replace AccentColor in their constructors and can
 * override OnActivated to act before the activated handlers run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App {
    abstract class ClickableControl: Control {
        protected bool IsHovered;
        protected bool IsPressed;

        /// <summary>
        /// The delegate is called on every paint, so the background follows whatever palette is
        /// current after a theme change without being reassigned.
        /// </summary>
        public Func<Color> AccentColor = () => ThemeManager.CurrentPalette.BackgroundAlt;

        protected ClickableControl() {
            // With StandardClick and StandardDoubleClick off, the base Control does not raise
            // Click or DoubleClick, so consumers subscribe through AddActivated and
            // AddRightClicked instead.
            SetStyle(ControlStyles.StandardClick | ControlStyles.Selectable | ControlStyles.StandardDoubleClick, false);
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            TabStop = false;
        }
        event EventHandler activated;
        event EventHandler rightClicked;

        public void AddActivated(EventHandler handler) {
            activated += handler;
        }
        public void RemoveActivated(EventHandler handler) {
            activated -= handler;
        }
        public void AddRightClicked(EventHandler handler) {
            rightClicked += handler;
        }
        public void RemoveRightClicked(EventHandler handler) {
            rightClicked -= handler;
        }

        protected override void OnMouseEnter(EventArgs e) {
            IsHovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }
        protected override void OnMouseLeave(EventArgs e) {
            IsHovered = false;
            IsPressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }
        protected override void OnMouseDown(MouseEventArgs e) {
            if (e.Button == MouseButtons.Left) {
                IsPressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e) {
            // The position is captured before the press state is cleared, so a press that is
            // dragged off the control and released outside cancels the activation.
            bool inside = ClientRectangle.Contains(e.Location);
            IsPressed = false;
            Invalidate();
            base.OnMouseUp(e);
            // Disabled controls still update their hover and press visuals but raise neither
            // event.
            if (!inside || !Enabled)
                return;
            if (e.Button == MouseButtons.Left)
                OnActivated();
            else if (e.Button == MouseButtons.Right)
                rightClicked?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Subclasses override this to change their own state first, so handlers invoked by the
        /// base call see the updated state.
        /// </summary>
        protected virtual void OnActivated() {
            activated?.Invoke(this, EventArgs.Empty);
        }
        protected override void OnPaint(PaintEventArgs e) {
            Graphics graphics = e.Graphics;
            GraphicsHelper.EnableQualityRendering(graphics);
            GraphicsHelper.FillRect(graphics, ClientRectangle, AccentColor());
            PaintContent(graphics);
        }
        protected abstract void PaintContent(Graphics graphics);
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            Invalidate();
        }
        protected override void OnEnabledChanged(EventArgs e) {
            Cursor = Enabled ? Cursors.Hand : Cursors.Default;
            base.OnEnabledChanged(e);
            Invalidate();
        }
    }
}
