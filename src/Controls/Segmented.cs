/*
 * Settings-row controls built on ClickableControl. SegmentedTabs picks one of its Labels from
 * where the left button is released. TitledSegmentRow hosts a SegmentedTabs beside a title and
 * subtitle. ActionRow hosts a TextButton beside a title, a subtitle and an optional coloured dot.
 * DirectionalBars draws four labelled bars whose values come in through SetBars. The two hosting
 * rows place their child control in OnResize, and PaintContent draws text in the space to its
 * left. All colours are read from ThemeManager.CurrentPalette at paint time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls {
    sealed class SegmentedTabs: ClickableControl {
        /// <summary>
        /// Assigning this field from outside neither repaints nor raises selectionChanged; only a
        /// mouse selection does both.
        /// </summary>
        public int SelectedIndex;

        event EventHandler selectionChanged;
        public string[] Labels = { Localization.StringTable.GetText177(), Localization.StringTable.GetText177() };
        public float FontSize = 12f, LetterSpacing = 0.6f;
        int hoverIndex = -1;

        public SegmentedTabs() {
            Cursor = Cursors.Hand;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
        }
        /// <summary>
        /// Hiding the base method means that subscribing through a SegmentedTabs reference receives
        /// selection changes. The base activated event still fires on left clicks, but it can only
        /// be reached through a ClickableControl reference.
        /// </summary>
        public new void AddActivated(EventHandler handler) {
            selectionChanged += handler;
        }
        public new void RemoveActivated(EventHandler handler) {
            selectionChanged -= handler;
        }
        int IndexAt(int x) {
            // The x position is divided by the segment width and clamped to a valid index. For
            // example, with Width 300 and two labels each segment is 150 wide: x 200 gives 1.33,
            // which becomes 1; x −5 truncates to 0; x 450 gives 3, which is clamped to 1.
            return Math.Max(0, Math.Min(Labels.Length - 1, (int)(x / ((float)Width / Labels.Length))));
        }
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            int index = IndexAt(e.X);
            if (index != hoverIndex) {
                hoverIndex = index;
                Invalidate();
            }
        }
        /// <summary>
        /// The hover index is cleared before the base call, which invalidates, so the hover tint
        /// disappears in that same repaint.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) {
            hoverIndex = -1;
            base.OnMouseLeave(e);
        }
        protected override void OnMouseUp(MouseEventArgs e) {
            // The index is computed before base.OnMouseUp, which clears the press state and may
            // raise the base activated event.
            int index = IndexAt(e.X);
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left) {
                if (ClientRectangle.Contains(e.Location)) {
                    // Releasing on the segment that is already selected changes nothing and raises
                    // no event.
                    if (index != SelectedIndex) {
                        SelectedIndex = index;
                        Invalidate();
                        selectionChanged?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        protected override void PaintContent(Graphics graphics) {
            ThemePalette palette = ThemeManager.CurrentPalette;
            Font font = FontCache.GetFont(Grade.Option1, FontSize);
            // Each segment gets an equal share of the width, and the divider is never thinner than
            // 1.5 pixels, whatever the DPI scale.
            float segmentWidth = Width / (float)Labels.Length, dividerWidth = Math.Max(1.5f, GraphicsHelper.ScaleValue(2f));
            for (int index = 0; index < Labels.Length; index++) {
                bool selected = index == SelectedIndex;
                RectangleF segment = new RectangleF(index * segmentWidth, 0f, segmentWidth, Height);
                // The selected segment is drawn inverted, with a SurfaceAlt fill and Surface text,
                // or a fixed dark text colour on dark palettes. The hover tint applies only to
                // segments that are not selected.
                Color background = selected ? palette.SurfaceAlt : hoverIndex == index ? palette.HoverAlt : palette.Surface, foreground = selected ? (palette.IsDark ? Color.FromArgb(24, 22, 19) : palette.Surface) : palette.SurfaceAlt;
                GraphicsHelper.FillRect(graphics, segment, background);
                string label = (Labels[index] ?? Localization.StringTable.GetText177()).ToUpperInvariant();
                // This first call is used only for the width it returns, which centres the label
                // horizontally in the second call.
                float labelWidth = GraphicsHelper.DrawSpacedText(graphics, label, font, foreground, 0f, 0f, GraphicsHelper.ScaleValue(LetterSpacing), true);
                GraphicsHelper.DrawSpacedText(graphics, label, font, foreground, segment.X + (segment.Width - labelWidth) / 2f, Height / 2f, GraphicsHelper.ScaleValue(LetterSpacing), false);
                // Dividers sit centred on each boundary between segments, so there is none before
                // the first segment. The outer border is drawn last, over the segment edges.
                if (index > 0) {
                    GraphicsHelper.FillRect(graphics, new RectangleF(segment.X - dividerWidth / 2f, 0f, dividerWidth, Height), palette.SurfaceAlt);
                }
            }
            GraphicsHelper.DrawBorder(graphics, new RectangleF(0f, 0f, Width, Height), palette.SurfaceAlt, dividerWidth);
        }
    }
    sealed class TitledSegmentRow: ClickableControl {
        public string Title = Localization.StringTable.GetText177(), Subtitle = Localization.StringTable.GetText177();
        public readonly SegmentedTabs Segments = new SegmentedTabs();
        public float SegmentRatio = 0.68f;

        public TitledSegmentRow() {
            Cursor = Cursors.Default;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
            // The child's background is set to match the row, so the strip blends into it.
            Segments.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            Controls.Add(Segments);
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // The strip takes SegmentRatio of the width. Its height is 24 scaled pixels, but is
            // reduced if needed to leave 10 pixels of margin. For example, Width 400 gives a strip
            // 272 wide, right-aligned with a 1-pixel gap and centred vertically.
            int width = (int)(Width * SegmentRatio), height = Math.Min(Height - GraphicsHelper.RoundToPixels(10f), GraphicsHelper.RoundToPixels(24f));
            Segments.Bounds = new Rectangle(Width - width - GraphicsHelper.RoundToPixels(1f), (Height - height) / 2, width, height);
        }
        protected override void PaintContent(Graphics graphics) {
            ThemePalette palette = ThemeManager.CurrentPalette;
            GraphicsHelper.FillRect(graphics, new RectangleF(0f, 0f, Width, Math.Max(1f, GraphicsHelper.ScaleValue(1f))), palette.DividerAlt);
            // The text column ends 8 scaled pixels before the strip's left edge, so it depends on
            // OnResize having already positioned Segments.
            float textWidth = Segments.Left - GraphicsHelper.ScaleValue(8f);
            // The title is centred at 36% of the height and the subtitle at 70%, each in a box of
            // fixed height.
            GraphicsHelper.DrawAlignedText(graphics, Title, FontCache.GetFont(Grade.Option6, 11.5f), palette.SurfaceAlt, new RectangleF(0f, Height * 0.36f - GraphicsHelper.ScaleValue(8f), textWidth, GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
            GraphicsHelper.DrawAlignedText(graphics, Subtitle, FontCache.GetFont(Grade.Option3, 9.5f), palette.Border, new RectangleF(0f, Height * 0.7f - GraphicsHelper.ScaleValue(7f), textWidth, GraphicsHelper.ScaleValue(14f)), Kind.Option0, true);
        }
    }
    sealed class ActionRow: ClickableControl {
        public string Title = Localization.StringTable.CachedString500(), Subtitle = Localization.StringTable.GetText177();
        public Color BadgeColor = Color.Empty;
        public int ButtonWidth = 78;

        /// <summary>
        /// The button is public so callers can subscribe to it directly; clicking the row itself
        /// does not trigger the button.
        /// </summary>
        public readonly TextButton ActionButton = new TextButton { Style = Phase.Option4, Text = Localization.StringTable.LoadString926() };

        public ActionRow() {
            Cursor = Cursors.Default;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
            ActionButton.AccentColor = () => ThemeManager.CurrentPalette.Surface;
            Controls.Add(ActionButton);
        }
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // ButtonWidth is read only when the row resizes, so changing it takes effect at the
            // next resize.
            int width = GraphicsHelper.RoundToPixels(ButtonWidth), height = Math.Min(Height - GraphicsHelper.RoundToPixels(8f), GraphicsHelper.RoundToPixels(28f));
            ActionButton.Bounds = new Rectangle(Width - width - GraphicsHelper.RoundToPixels(1f), (Height - height) / 2, width, height);
        }
        protected override void PaintContent(Graphics graphics) {
            ThemePalette palette = ThemeManager.CurrentPalette;
            Font titleFont = FontCache.GetFont(Grade.Option6, 11.5f), subtitleFont = FontCache.GetFont(Grade.Option3, 9.5f);
            // The text width is reserved from ButtonWidth plus 12, not from the button's actual
            // Left.
            float textWidth = Width - GraphicsHelper.ScaleValue(ButtonWidth + 12), titleY = Height * 0.36f, subtitleY = Height * 0.7f;
            GraphicsHelper.DrawAlignedText(graphics, Title, titleFont, palette.SurfaceAlt, new RectangleF(0f, titleY - GraphicsHelper.ScaleValue(8f), textWidth, GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
            float subtitleLeft = 0f;
            // Color.Empty means no badge. Otherwise a 7-pixel dot is drawn at the subtitle's
            // centre line, and the subtitle shifts 11 scaled pixels right to clear it.
            if (!BadgeColor.IsEmpty) {
                using (SolidBrush badgeBrush = new SolidBrush(BadgeColor)) {
                    graphics.FillEllipse(badgeBrush, 0f, subtitleY - GraphicsHelper.ScaleValue(3.5f), GraphicsHelper.ScaleValue(7f), GraphicsHelper.ScaleValue(7f));
                }
                subtitleLeft = GraphicsHelper.ScaleValue(11f);
            }
            GraphicsHelper.DrawAlignedText(graphics, Subtitle, subtitleFont, palette.Border, new RectangleF(subtitleLeft, subtitleY - GraphicsHelper.ScaleValue(7f), textWidth - subtitleLeft, GraphicsHelper.ScaleValue(14f)), Kind.Option0, true);
        }
    }
    sealed class DirectionalBars: ClickableControl {
        /// <summary>
        /// These hold the last values passed to SetBars and are read only while painting.
        /// </summary>
        float centerValue, secondValue, thirdValue, fourthValue;
        bool active, fourthActive = true;

        public bool UseAlternateLabels;
        public DirectionalBars() {
            Cursor = Cursors.Default;
            AccentColor = () => ThemeManager.CurrentPalette.Surface;
        }
        public void SetBars(bool isActive, float center, float second, float third, float fourth, bool isFourthActive) {
            // A call is ignored when both flags match and every value is within 0.004 of the
            // stored one, which avoids repaints for tiny changes.
            if (isActive == active && Math.Abs(center - centerValue) < 0.004f && Math.Abs(second - secondValue) < 0.004f && Math.Abs(third - thirdValue) < 0.004f && Math.Abs(fourth - fourthValue) < 0.004f && isFourthActive == fourthActive)
                return;
            active = isActive;
            centerValue = center;
            secondValue = second;
            thirdValue = third;
            fourthValue = fourth;
            fourthActive = isFourthActive;
            Invalidate();
        }
        protected override void PaintContent(Graphics graphics) {
            ThemePalette palette = ThemeManager.CurrentPalette;
            GraphicsHelper.FillRect(graphics, new RectangleF(0f, 0f, Width, Math.Max(1f, GraphicsHelper.ScaleValue(1f))), palette.DividerAlt);
            Font font = FontCache.GetFont(Grade.Option1, 11);
            // The bars start 58 scaled pixels in, leaving room for the labels. The height minus 8
            // scaled pixels is split into four rows, starting 6 pixels down.
            float barLeft = GraphicsHelper.ScaleValue(58f), rowHeight = (Height - GraphicsHelper.ScaleValue(8f)) / 4, rowTop = GraphicsHelper.ScaleValue(6f);
            string[] labels = UseAlternateLabels ? new[] { Localization.StringTable.CachedString631(), Localization.StringTable.GetText0(), Localization.StringTable.GetText2(), Localization.StringTable.LoadString927() } : new[] { Localization.StringTable.CachedString526(), Localization.StringTable.CachedString632(), Localization.StringTable.CachedString525(), Localization.StringTable.CachedString640() };
            for (int row = 0; row < 4; row++) {
                float centerY = rowTop + rowHeight / 2f;
                // A row is dimmed, and its fill skipped, when the whole control is inactive or
                // when it is the fourth row and that row is switched off.
                bool inactive = !active || (row == 3 && !fourthActive);
                GraphicsHelper.DrawSpacedText(graphics, labels[row], font, inactive ? palette.Border : palette.SurfaceAlt, 0f, centerY, GraphicsHelper.ScaleValue(0.8f), false);
                RectangleF bar = new RectangleF(barLeft, centerY - GraphicsHelper.ScaleValue(5f), Width - barLeft - GraphicsHelper.ScaleValue(2f), GraphicsHelper.ScaleValue(10f));
                GraphicsHelper.FillBorderedRect(graphics, bar, palette.BackgroundAlt, palette.SurfaceAlt, Math.Max(1f, GraphicsHelper.ScaleValue(1f)));
                if (!inactive) {
                    // Row 0 always, and row 3 in alternate-label mode, are drawn as signed bars
                    // growing from the centre. For example, on a 200-wide bar an amount of −0.5
                    // fills 50 pixels to the left of the middle. A tick then marks the centre.
                    if (row == 0 || (UseAlternateLabels && row == 3)) {
                        float amount = row == 0 ? centerValue : fourthValue;
                        float middle = bar.X + bar.Width / 2f;
                        float extent = bar.Width / 2f * Math.Abs(amount);
                        GraphicsHelper.FillRect(graphics, new RectangleF(amount < 0 ? middle - extent : middle, bar.Y, extent, bar.Height), palette.BorderAlt);
                        GraphicsHelper.FillRect(graphics, new RectangleF(middle - GraphicsHelper.ScaleValue(1f), bar.Y - GraphicsHelper.ScaleValue(2f), GraphicsHelper.ScaleValue(2f), bar.Height + GraphicsHelper.ScaleValue(4f)), palette.SurfaceAlt);
                    } else {
                        // The value is used unclamped as the fill fraction from the left edge:
                        // 0.25 on a 200-pixel bar fills 50 pixels. Row 1 always uses the light
                        // palette's TextAlt, whatever the current theme.
                        float fraction = row == 1 ? secondValue : row == 2 ? thirdValue : fourthValue;
                        GraphicsHelper.FillRect(graphics, new RectangleF(bar.X, bar.Y, bar.Width * fraction, bar.Height), row == 1 ? ThemeManager.LightPalette.TextAlt : palette.BorderAlt);
                    }
                }
                rowTop += rowHeight;
            }
        }
    }
}
