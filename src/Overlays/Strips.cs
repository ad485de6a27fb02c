/*
 * Four themed strips built on ClickableControl, each painting itself from
 * ThemeManager.CurrentPalette in PaintContent, with sizes scaled through GraphicsHelper.
 * AvatarBadge only paints, and SeparatorFooter adds just two right-aligned TextButtons. ActionLink
 * is interactive: each paint pass records the hit rectangles of its toggle area, centre button and
 * optional action. Its mouse handlers test those stored rectangles to update hover state and the
 * cursor and to raise events, so hit testing reflects the last paint. KeyHintPanel draws a
 * right-aligned caption and, to its left, as many key-hint entries as fit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App.Controls;
using Localization;

namespace App.Overlays
{
    internal sealed class AvatarBadge : ClickableControl
    {
        public Image Picture;
        public const float StripHeight = 102f;

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            GraphicsHelper.FillRect(g, ClientRectangle, t.BackgroundAlt);
            float ah = GraphicsHelper.ScaleValue(4f);
            GraphicsHelper.FillRect(g, new RectangleF(0, Height - ah, Width, ah), t.SurfaceAlt);

            float bsz = GraphicsHelper.ScaleValue(62f);
            float bx = GraphicsHelper.ScaleValue(24f);
            // by centres the picture in the area above the bottom accent. Example at unit scale
            // with Height 102: (102 - 4 - 62) / 2 = 18.
            float by = (Height - ah - bsz) / 2f;

            // State is saved so the translation and the -2 degree tilt apply only to the picture
            // block. Restore returns the untransformed Graphics before the text is drawn.
            GraphicsState st = g.Save();
            g.TranslateTransform(bx + bsz / 2f, by + bsz / 2f);
            g.RotateTransform(-2f);
            RectangleF r = new RectangleF(-bsz / 2f, -bsz / 2f, bsz, bsz);
            float off = GraphicsHelper.ScaleValue(4f);
            // The offset copy is filled first, so it shows as a drop shadow down and to the right
            // of the picture.
            using (var sh = new SolidBrush(t.SurfaceAlt)) g.FillRectangle(sh, r.X + off, r.Y + off, r.Width, r.Height);
            if (Picture != null) g.DrawImage(Picture, r);
            else using (var b = new SolidBrush(t.BorderAlt)) g.FillRectangle(b, r);
            using (var pen = new Pen(t.SurfaceAlt, Math.Max(2f, GraphicsHelper.ScaleValue(3f)))) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            g.Restore(st);

            // Text starts 17 units right of the picture block; at unit scale that is 24 + 62 + 17
            // = 103.
            float tx = bx + bsz + GraphicsHelper.ScaleValue(17f);
            GraphicsHelper.DrawSpacedText(g, StringTable.LoadString961(), FontCache.GetFont(Grade.Option6, 9f), t.BorderAlt, tx, GraphicsHelper.ScaleValue(25f), GraphicsHelper.ScaleValue(1.8f), false);
            Font title = FontCache.GetFont(Grade.Option0, 46f);
            // The width returned by this call is the x offset at which the differently coloured
            // second part begins.
            float firstWidth = GraphicsHelper.DrawAlignedText(g, StringTable.LoadString962(), title, t.SurfaceAlt, new RectangleF(tx, GraphicsHelper.ScaleValue(34f), GraphicsHelper.ScaleValue(600f), GraphicsHelper.ScaleValue(36f)), Kind.Option0, false);
            GraphicsHelper.DrawAlignedText(g, StringTable.LoadString963(), title, t.BorderAlt, new RectangleF(tx + firstWidth, GraphicsHelper.ScaleValue(34f), GraphicsHelper.ScaleValue(400f), GraphicsHelper.ScaleValue(36f)), Kind.Option0, false);
            GraphicsHelper.DrawAlignedText(g, StringTable.LoadString964(), FontCache.GetFont(Grade.Option4, 10f), t.Border, new RectangleF(tx + GraphicsHelper.ScaleValue(1f), GraphicsHelper.ScaleValue(74f), GraphicsHelper.ScaleValue(400f), GraphicsHelper.ScaleValue(14f)), Kind.Option0, true);
        }
    }

    internal sealed class SeparatorFooter : ClickableControl
    {
        public readonly TextButton LeftButton = new TextButton { Style = Phase.Option6, Text = StringTable.LoadString976() };
        public readonly TextButton RightButton = new TextButton { Style = Phase.Option6, Text = StringTable.LoadString977() };

        public SeparatorFooter()
        {
            Controls.Add(LeftButton);
            Controls.Add(RightButton);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int h = GraphicsHelper.RoundToPixels(24f);
            // Example with each rounded value equal to its argument and an 800 by 40 footer: y is
            // 9, RightButton starts at 800 - 22 - 96 = 682, and LeftButton at 682 - 6 - 70 = 606.
            int y = (Height - h) / 2 + GraphicsHelper.RoundToPixels(1f);
            int rightW = GraphicsHelper.RoundToPixels(96f);
            int leftW = GraphicsHelper.RoundToPixels(70f);
            RightButton.Bounds = new Rectangle(Width - GraphicsHelper.RoundToPixels(22f) - rightW, y, rightW, h);
            LeftButton.Bounds = new Rectangle(RightButton.Left - GraphicsHelper.RoundToPixels(6f) - leftW, y, leftW, h);
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            GraphicsHelper.FillRect(g, ClientRectangle, t.BackgroundAlt);
            GraphicsHelper.FillRect(g, new RectangleF(0, 0, Width, Math.Max(2f, GraphicsHelper.ScaleValue(3f))), t.SurfaceAlt);
            float cy = Height / 2f + GraphicsHelper.ScaleValue(1f);
            Font txt = FontCache.GetFont(Grade.Option6, 9.5f);
            float x = GraphicsHelper.ScaleValue(22f);
            // The left text is a run of pieces. Each DrawSpacedText returns its width, which
            // advances x so the next piece starts flush after it.
            x += GraphicsHelper.DrawSpacedText(g, StringTable.LoadString978(), txt, t.SurfaceAlt, x, cy, GraphicsHelper.ScaleValue(0.4f), false);
            GraphicsHelper.DrawSpacedText(g, string.Concat(StringTable.LoadString979(), StringTable.LoadString980().ToUpperInvariant(), StringTable.LoadString981()), txt, t.Border, x, cy, GraphicsHelper.ScaleValue(0.4f), false);

            string hot = StringTable.LoadString982();
            // This call at origin 0,0 with the final flag true is used for its returned width hw,
            // which centres the text drawn by the next call.
            float hw = GraphicsHelper.DrawSpacedText(g, hot, txt, t.Border, 0, 0, GraphicsHelper.ScaleValue(0.4f), true);
            float left = (Width - hw) / 2f;
            GraphicsHelper.DrawSpacedText(g, hot, txt, t.Border, left, cy, GraphicsHelper.ScaleValue(0.4f), false);
            // Two 22-unit rules flank the centred text, one ending and the other starting 8 units
            // from it, so the gaps match on both sides.
            GraphicsHelper.FillRect(g, new RectangleF(left - GraphicsHelper.ScaleValue(30f), cy - GraphicsHelper.ScaleValue(1f), GraphicsHelper.ScaleValue(22f), Math.Max(1.5f, GraphicsHelper.ScaleValue(2f))), t.BorderAlt);
            GraphicsHelper.FillRect(g, new RectangleF(left + hw + GraphicsHelper.ScaleValue(8f), cy - GraphicsHelper.ScaleValue(1f), GraphicsHelper.ScaleValue(22f), Math.Max(1.5f, GraphicsHelper.ScaleValue(2f))), t.BorderAlt);
        }
    }

    internal sealed class ActionLink : ClickableControl
    {
        public bool IsExpanded;
        /// <summary>
        /// hover tracks the pointer over the centre button, and nudgeHover tracks it over the
        /// optional action. Both change only in OnMouseMove.
        /// </summary>
        bool nudgeHover, hover;
        public bool IsOn = true;
        public bool IsClickable = true;
        public string ValueText = StringTable.GetText177();
        public Color BadgeColor = Color.Empty;
        public ActionKind Kind;
        public string ActionText = StringTable.GetText177();
        /// <summary>
        /// Activated fires for a click in the toggle area, ButtonClicked for the centre button, and
        /// ActionClicked for the optional action. The new keyword hides the inherited member of the
        /// same name.
        /// </summary>
        public new event EventHandler Activated;
        public event EventHandler ButtonClicked;
        public event EventHandler ActionClicked;

        public void AddActionClicked(EventHandler handler)
        {
            ActionClicked += handler;
        }
        /// <summary>
        /// These rectangles are written during PaintContent and read by the mouse handlers. Until
        /// the first paint they are empty, so no click or hover registers.
        /// </summary>
        RectangleF hintRect, btnRect, nudgeRect;

        public ActionLink()
        {
            AccentColor = () => ThemeManager.CurrentPalette.InfoAlt;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Only Dropdown, Badge and Indicator actions respond to the pointer. Waiting still paints
        /// a dot and text but is never hot or clickable.
        /// </summary>
        bool HasAction
        {
            get { return Kind == ActionKind.Dropdown || Kind == ActionKind.Badge || Kind == ActionKind.Indicator; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool overButton = btnRect.Contains(e.Location);
            // Invalidate runs only when a hover state flips, so plain movement does not repaint on
            // every event.
            if (overButton != hover)
            {
                hover = overButton;

                Invalidate();
            }
            bool overNudge = HasAction && nudgeRect.Contains(e.Location);
            if (overNudge != this.nudgeHover)
            {
                this.nudgeHover = overNudge;

                Invalidate();
            }
            // The hand cursor shows over the toggle area only while IsClickable, and over the
            // button or an active action regardless of it.
            Cursor = ((IsClickable && hintRect.Contains(e.Location)) || overButton || overNudge) ? Cursors.Hand : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Only left-button releases count. The three tests are independent, so a point inside
            // more than one rectangle raises each matching event.
            if (e.Button != MouseButtons.Left) return;
            if (IsClickable && hintRect.Contains(e.Location)) Activated?.Invoke(this, EventArgs.Empty);
            if (btnRect.Contains(e.Location)) ButtonClicked?.Invoke(this, EventArgs.Empty);
            if (HasAction && nudgeRect.Contains(e.Location)) ActionClicked?.Invoke(this, EventArgs.Empty);
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            if (t.IsDark)
                GraphicsHelper.FillRect(g, new RectangleF(0, Height - GraphicsHelper.ScaleValue(1f), Width, GraphicsHelper.ScaleValue(1f)), t.DividerAlt);
            float cy = Height / 2f;

            // Toggle pill and state text (left)
            Font pf = FontCache.GetFont(Grade.Option0, 15f);
            Font hf = FontCache.GetFont(Grade.Option1, 13f);
            float hintLeft = GraphicsHelper.ScaleValue(24f);
            // When the control is not clickable, the pill shows the same text as the off state.
            // Only a clickable control that is on gets the other text.
            string pill = !IsClickable ? StringTable.CachedString646() : IsOn ? StringTable.CachedString647() : StringTable.CachedString646();
            float pillW = GraphicsHelper.MeasureText(g, pill, pf) + GraphicsHelper.ScaleValue(16f);
            RectangleF pillRect = new RectangleF(hintLeft, cy - GraphicsHelper.ScaleValue(12f), pillW, GraphicsHelper.ScaleValue(24f));
            bool pillHot = IsClickable && IsHovered;
            // Clickable and on: BorderAlt, or Divider on hover. Otherwise a blend of InfoAlt with
            // Shadow, weighted 0.35 when hovered and 0.22 when not; hover counts only while
            // IsClickable.
            GraphicsHelper.FillRect(g, pillRect, IsClickable && IsOn ? (pillHot ? t.Divider : t.BorderAlt) : ThemeManager.Blend(t.InfoAlt, t.Shadow, pillHot ? 0.35f : 0.22f));
            GraphicsHelper.DrawAlignedText(g, pill, pf, IsClickable && IsOn ? t.TextInverse : t.Shadow, pillRect, App.Kind.Option1, false);
            // State text is chosen in order: not clickable, off, expanded, then the default.
            // IsClickable false therefore wins over every other flag.
            string state = !IsClickable ? StringTable.LoadString968() : !IsOn ? StringTable.LoadString967() : IsExpanded ? StringTable.LoadString966() : StringTable.LoadString965();
            float hintW = GraphicsHelper.DrawSpacedText(g, state, hf, t.Shadow, pillRect.Right + GraphicsHelper.ScaleValue(10f), cy, GraphicsHelper.ScaleValue(1f), false);
            // hintRect is the clickable toggle area. It spans the full height, from 4 units left
            // of the pill to 18 units past the state text.
            hintRect = new RectangleF(pillRect.X - GraphicsHelper.ScaleValue(4f), 0, pillRect.Width + hintW + GraphicsHelper.ScaleValue(18f), Height);

            // Run button (centre)
            Font af = FontCache.GetFont(Grade.Option0, 15f);
            string label = StringTable.LoadString969();
            // The button is the label's measured width plus 44 units of padding, which covers the
            // 14-unit inset, the play triangle and the margins. It is centred horizontally.
            float bw = GraphicsHelper.DrawSpacedText(g, label, af, t.TextInverse, 0, 0, GraphicsHelper.ScaleValue(1.2f), true) + GraphicsHelper.ScaleValue(44f);
            btnRect = new RectangleF((Width - bw) / 2f, cy - GraphicsHelper.ScaleValue(13f), bw, GraphicsHelper.ScaleValue(26f));
            GraphicsHelper.FillRect(g, btnRect, hover ? t.Divider : t.BorderAlt);
            float px = btnRect.X + GraphicsHelper.ScaleValue(14f);
            float ps = GraphicsHelper.ScaleValue(10f);
            // The triangle is ps tall and 0.86 ps wide, close to equilateral, pointing right with
            // its tip on cy.
            using (var sb = new SolidBrush(t.TextInverse))
                g.FillPolygon(sb, new[] {
                    new PointF(px, cy - ps / 2f),
                    new PointF(px + ps * 0.86f, cy),
                    new PointF(px, cy + ps / 2f)});
            GraphicsHelper.DrawSpacedText(g, label, af, t.TextInverse, px + GraphicsHelper.ScaleValue(17f), cy, GraphicsHelper.ScaleValue(1.2f), false);

            // Optional action beside the button
            nudgeRect = RectangleF.Empty;
            // nudgeRect was cleared just above, so a removed or emptied action stops responding.
            // Only a kind other than None with non-empty text draws anything here.
            if (Kind != ActionKind.None && !string.IsNullOrEmpty(ActionText))
            {
                Font nf = FontCache.GetFont(Grade.Option1, 12.5f);
                float nx = btnRect.Right + GraphicsHelper.ScaleValue(16f);
                float nw = GraphicsHelper.DrawSpacedText(g, ActionText, nf, t.Shadow, 0, 0, GraphicsHelper.ScaleValue(0.9f), true);
                if (Kind == ActionKind.Dropdown)
                {
                    // The dropdown box is the text width plus 40 units; the arrow sits 14 units in
                    // and the text starts 28 units in.
                    RectangleF nb = new RectangleF(nx, cy - GraphicsHelper.ScaleValue(13f), nw + GraphicsHelper.ScaleValue(40f), GraphicsHelper.ScaleValue(26f));
                    // On hover the fill moves a quarter of the way toward white.
                    Color fill = nudgeHover ? ThemeManager.Blend(t.Text, Color.White, 0.25f) : t.Text;
                    GraphicsHelper.FillRect(g, nb, fill);
                    float ax = nb.X + GraphicsHelper.ScaleValue(14f);
                    float aw = GraphicsHelper.ScaleValue(9f);
                    // The arrow and the text both use a fixed dark colour, not a palette entry.
                    using (var pen = new Pen(Color.FromArgb(25, 23, 20), Math.Max(1.6f, GraphicsHelper.ScaleValue(2.2f))))
                    {
                        g.DrawLine(pen, ax, cy - GraphicsHelper.ScaleValue(6f), ax, cy + GraphicsHelper.ScaleValue(4f));
                        g.DrawLine(pen, ax - aw / 2f, cy, ax, cy + GraphicsHelper.ScaleValue(5f));
                        g.DrawLine(pen, ax + aw / 2f, cy, ax, cy + GraphicsHelper.ScaleValue(5f));
                    }
                    GraphicsHelper.DrawSpacedText(g, ActionText, nf, Color.FromArgb(25, 23, 20), nb.X + GraphicsHelper.ScaleValue(28f), cy, GraphicsHelper.ScaleValue(0.9f), false);
                    nudgeRect = nb;
                }
                else
                {
                    float dot = GraphicsHelper.ScaleValue(7f);
                    // Dot colour: Indicator uses LightPalette.TextAlt whatever the current theme,
                    // Badge uses t.Text, and any other kind, here Waiting, a translucent Shadow.
                    using (var db = new SolidBrush(Kind == ActionKind.Indicator ? ThemeManager.LightPalette.TextAlt : Kind == ActionKind.Badge ? t.Text : ThemeManager.WithAlpha(t.Shadow, 120)))
                        g.FillEllipse(db, nx, cy - dot / 2f, dot, dot);
                    Color fore = nudgeHover ? t.Shadow : ThemeManager.WithAlpha(t.Shadow, 185);
                    GraphicsHelper.DrawSpacedText(g, ActionText, nf, fore, nx + dot + GraphicsHelper.ScaleValue(8f), cy, GraphicsHelper.ScaleValue(0.9f), false);
                    // The hit area starts 4 units left of the dot and spans the dot, the gap and
                    // the text, at the button's height.
                    nudgeRect = new RectangleF(nx - GraphicsHelper.ScaleValue(4f), cy - GraphicsHelper.ScaleValue(13f), nw + dot + GraphicsHelper.ScaleValue(16f), GraphicsHelper.ScaleValue(26f));
                }
            }

            // Value text and badge (right)
            Font vf = FontCache.GetFont(Grade.Option6, 10f);
            float vw = GraphicsHelper.DrawSpacedText(g, ValueText, vf, t.Shadow, 0, 0, GraphicsHelper.ScaleValue(0.6f), true);
            float vx = Width - GraphicsHelper.ScaleValue(24f) - vw;
            GraphicsHelper.DrawSpacedText(g, ValueText, vf, t.Shadow, vx, cy, GraphicsHelper.ScaleValue(0.6f), false);
            // A non-empty BadgeColor adds an outlined 8-unit circle placed 8 units left of the
            // value text.
            if (!BadgeColor.IsEmpty)
            {
                float r = GraphicsHelper.ScaleValue(8f);
                using (var db = new SolidBrush(BadgeColor)) g.FillEllipse(db, vx - r - GraphicsHelper.ScaleValue(8f), cy - r / 2f, r, r);
                using (var pen = new Pen(t.Shadow, Math.Max(1f, GraphicsHelper.ScaleValue(1f)))) g.DrawEllipse(pen, vx - r - GraphicsHelper.ScaleValue(8f), cy - r / 2f, r, r);
            }
        }

        public enum ActionKind
        {
            None,
            Waiting,
            Indicator,
            Dropdown,
            Badge
        }
    }

    internal sealed class KeyHintPanel : ClickableControl
    {
        /// <summary>
        /// Each entry pairs an array of key labels, drawn one after another with DrawLabel, with a
        /// description. Entries are drawn left to right in list order.
        /// </summary>
        public List<KeyValuePair<string[], string>> Entries = new List<KeyValuePair<string[], string>>();
        public string Caption = StringTable.CachedString582();
        public Color MarkerColor = Color.Empty;

        public KeyHintPanel()
        {
            AccentColor = () => ThemeManager.CurrentPalette.TextInverseAlt;
            Cursor = Cursors.Default;
        }

        protected override void PaintContent(Graphics g)
        {
            ThemePalette t = ThemeManager.CurrentPalette;
            GraphicsHelper.FillRect(g, new RectangleF(0, 0, Width, Math.Max(1.5f, GraphicsHelper.ScaleValue(2f))), t.SurfaceAlt);
            float cy = Height / 2f + GraphicsHelper.ScaleValue(1f);
            Font cf = FontCache.GetFont(Grade.Option6, 10f);
            float x = GraphicsHelper.ScaleValue(14f);
            Font liveF = FontCache.GetFont(Grade.Option6, 10f);
            float liveW = GraphicsHelper.DrawSpacedText(g, Caption, liveF, t.SurfaceAlt, 0, 0, GraphicsHelper.ScaleValue(0.4f), true);
            // The caption is capped at 48% of the width. A wider caption goes through
            // DrawAlignedText in a box exactly liveMax wide; a narrower one is drawn spaced. Both
            // end 14 units from the right.
            float liveMax = Width * 0.48f;
            float liveEdge = Width - GraphicsHelper.ScaleValue(14f) - Math.Min(liveW, liveMax);
            if (liveW > liveMax)
                GraphicsHelper.DrawAlignedText(g, Caption, liveF, t.SurfaceAlt, new RectangleF(liveEdge, cy - GraphicsHelper.ScaleValue(8f), liveMax, GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
            else
                GraphicsHelper.DrawSpacedText(g, Caption, liveF, t.SurfaceAlt, liveEdge, cy, GraphicsHelper.ScaleValue(0.4f), false);
            if (!MarkerColor.IsEmpty)
            {
                float r = GraphicsHelper.ScaleValue(3.5f);
                // The dot is 7 units across, vertically centred on cy, and starts 14 units left of
                // the caption.
                using (var db = new SolidBrush(MarkerColor)) g.FillEllipse(db, liveEdge - GraphicsHelper.ScaleValue(14f), cy - r, GraphicsHelper.ScaleValue(7f), GraphicsHelper.ScaleValue(7f));
            }
            // Entries must end 24 units before the caption. Example at unit scale, Width 1000 and
            // a 200-wide caption: liveEdge is 786 and maxX is 762.
            float maxX = liveEdge - GraphicsHelper.ScaleValue(24f);
            foreach (var kv in Entries)
            {
                float w = GraphicsHelper.ScaleValue(8f);
                string[] keys = kv.Key;
                // The whole entry is measured first: start from 8 units, add 4 plus the width of
                // each key label, then add the description width.
                for (int i = 0; i < keys.Length; i++) w += GraphicsHelper.ScaleValue(4f) + GraphicsHelper.DrawLabel(g, keys[i], 0, 0, 0, true);
                w += GraphicsHelper.DrawSpacedText(g, kv.Value, cf, t.SurfaceAlt, 0, 0, GraphicsHelper.ScaleValue(0.3f), true);
                // Drawing stops at the first entry that does not fit, so later entries are skipped
                // even if they are shorter.
                if (x + w > maxX) return;
                for (int i = 0; i < keys.Length; i++) x += GraphicsHelper.DrawLabel(g, keys[i], x, cy, GraphicsHelper.ScaleValue(19f), false) + GraphicsHelper.ScaleValue(4f);
                x += GraphicsHelper.ScaleValue(3f);
                // The description then advances x by its width plus 14 units of spacing before the
                // next entry.
                x += GraphicsHelper.DrawSpacedText(g, kv.Value, cf, t.SurfaceAlt, x, cy, GraphicsHelper.ScaleValue(0.3f), false) + GraphicsHelper.ScaleValue(14f);
            }
        }
    }
}
