/*
 * Provides a shaded overlay plus a themed modal dialog used for text prompts, confirmations and
 * scrollable item lists, together with Win32 helpers and a topmost layered-window base class.
 * MessageDialogs fills a ModalForm.DialogOptions, shows a ShadeForm over the owner's client area,
 * centres the ModalForm on it, and returns the DialogResult or the entered text. ModalForm
 * measures everything once in LayoutContent to fix its size and the stored layout offsets, which
 * OnPaint then reuses, so the two must use the same spacing. NativeMethods wraps user32, dwmapi
 * and winmm calls and turns exceptions into neutral results such as false, zero or
 * Rectangle.Empty. LayeredForm pushes a finished bitmap to the screen through UpdateLayeredWindow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using App.Controls;
using Localization;

namespace App.Controls
{
    /// <summary>
    /// ClickableControl whose accent colour is supplied by a delegate, so the colour is re-read
    /// from the delegate rather than fixed at construction.
    /// </summary>
    internal sealed class TintedPanel : ClickableControl
    {
        /// <summary>
        /// Kept alongside AccentColor; both hold the same delegate instance passed to the
        /// constructor.
        /// </summary>
        private readonly Func<Color> colorSource;

        public TintedPanel(Func<Color> colorSource)
        {
            this.colorSource = colorSource;
            // Assigning the delegate, not its current value, lets a theme change be picked up the
            // next time the accent is evaluated.
            this.AccentColor = colorSource;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Left empty, so the panel adds no drawing of its own on top of whatever ClickableControl
        /// paints.
        /// </summary>
        protected override void PaintContent(Graphics graphics)
        {
        }
    }
}

namespace App
{
    // A section of the object list - a coloured header strip + the objects inside.
    internal sealed class DialogItem
    {
        /// <summary>
        /// Drawn upper-cased in the left column of a list row; a null header is replaced by
        /// StringTable.GetText177() when painted.
        /// </summary>
        public string Header;
        public string Body;

        /// <summary>
        /// A null body is replaced by StringTable.GetText177(), and TrimEnd with an empty array
        /// strips trailing whitespace, so a body ending in newlines does not add blank wrapped
        /// lines to the row height.
        /// </summary>
        public DialogItem(string header, string body)
        {
            this.Header = header;
            this.Body = (body ?? StringTable.GetText177()).TrimEnd(Array.Empty<char>());
        }
    }

    /// <summary>
    /// Entry points that build a DialogOptions and run it through ShowModal; each returns its own
    /// reading of the DialogResult.
    /// </summary>
    internal static class MessageDialogs
    {
        /// <summary>
        /// Returns null when the dialog is not closed with OK, otherwise options.result, which
        /// Submit sets to the sanitized input only after the validator returns null.
        /// </summary>
        public static string ShowTextPrompt(Form owner, string title, string detail, string heading, string inputText, string inputLabel, string confirmText, Func<string, string> validator)
        {
            // The validator receives the sanitized name and returns an error message to keep the
            // dialog open, or null to accept it.
            ModalForm.DialogOptions options = new ModalForm.DialogOptions { Title = title, Detail = detail, Heading = heading, hasInput = true, InputText = inputText, InputLabel = inputLabel, ConfirmText = confirmText, CancelText = StringTable.CachedString458(), validator = validator, DialogWidth = 470f };
            if (ShowModal(owner, options) != DialogResult.OK) return null;
            return options.result;
        }

        /// <summary>
        /// Returns true only for OK; the cancel button and Escape both yield Cancel, so either
        /// counts as false.
        /// </summary>
        public static bool ShowConfirm(Form owner, string title, string detail, string heading, string confirmText, string cancelText = "Cancel")
        {
            ModalForm.DialogOptions options = new ModalForm.DialogOptions { Title = title, Detail = detail, Heading = heading, ConfirmText = confirmText, CancelText = cancelText, DialogWidth = 470f };
            return ShowModal(owner, options) == DialogResult.OK;
        }

        /// <summary>
        /// Returns true only when the dialog ends with Retry, which happens only from the
        /// cancel-position button when retryText is given. Escape always sets Cancel and confirm
        /// sets OK, so both return false.
        /// </summary>
        public static bool ShowListRetry(Form owner, string title, string detail, string heading, List<DialogItem> items, string retryText = null, int width = 600)
        {
            // With retryText null the cancel button is not created, leaving confirm and Escape as
            // the only ways out.
            ModalForm.DialogOptions options = new ModalForm.DialogOptions { Title = title, Detail = detail, Heading = heading, listItems = items, ConfirmText = StringTable.CachedString706(), CancelText = retryText, isRetry = retryText != null, DialogWidth = width };
            return ShowModal(owner, options) == DialogResult.Retry;
        }

        /// <summary>
        /// Both forms are disposed by the using blocks when the dialog returns, including when
        /// ShowDialog throws.
        /// </summary>
        private static DialogResult ShowModal(Form owner, ModalForm.DialogOptions options)
        {
            using (var shade = new ShadeForm(owner))
            using (var dialog = new ModalForm(options))
            {
                // The shade is shown first, owned by the owner, so it sits above the owner and
                // below the dialog that is later shown with the shade as its owner.
                shade.Show(owner);
                // Client area in screen coordinates; the dialog is centred on this, not on the
                // owner's outer frame.
                var ownerBounds = owner.RectangleToScreen(owner.ClientRectangle);
                dialog.StartPosition = FormStartPosition.Manual;
                // Horizontally centred, and vertically centred but never closer to the top than
                // the rounded 20-unit margin. Example at unit scale: client at (100,100) sized
                // 800x600 and dialog 470x300 gives x = 100 + 330/2 = 265 and y = 100 + max(20,
                // 150) = 250.
                dialog.Location = new Point(ownerBounds.X + (ownerBounds.Width - dialog.Width) / 2, ownerBounds.Y + Math.Max(GraphicsHelper.RoundToPixels(20f), (ownerBounds.Height - dialog.Height) / 2));
                // ModalForm sizes itself in its constructor, so dialog.Width and Height are
                // already final when the position is computed above.
                var result = dialog.ShowDialog(shade);
                // The shade is closed before reactivating the owner so focus returns to the owner
                // and not to the closing shade.
                shade.Close();
                owner.Activate();
                return result;
            }
        }
    }

    /// <summary>
    /// Borderless, taskbar-less dimming layer laid over the owner's client area while a dialog is
    /// up.
    /// </summary>
    internal sealed class ShadeForm : Form
    {
        public ShadeForm(Form owner)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            // A near-black fill; the dimming strength comes from Opacity below.
            BackColor = Color.FromArgb(14, 12, 10);
            // Dark palettes get a slightly stronger shade, 0.62 against 0.55.
            Opacity = ThemeManager.CurrentPalette.IsDark ? 0.62 : 0.55;
            // Bounds are captured once at construction; the shade does not follow the owner if it
            // moves or resizes afterwards.
            Bounds = owner.RectangleToScreen(owner.ClientRectangle);
        }

        /// <summary>
        /// Showing the shade does not take activation, so focus stays with the owner until the
        /// dialog opens.
        /// </summary>
        protected override bool ShowWithoutActivation => true;
    }

    /// <summary>
    /// Borderless themed dialog with a title, optional wrapped text, optional scrollable item list,
    /// optional single-line input with error text, and one or two buttons.
    /// </summary>
    internal sealed class ModalForm : Form
    {
        /// <summary>
        /// Plain option bag filled by MessageDialogs; result is written back by Submit, so the
        /// caller reads it after ShowModal returns.
        /// </summary>
        internal sealed class DialogOptions
        {
            public string Title = StringTable.GetText177();
            public string Detail = StringTable.GetText177();
            public string Heading = StringTable.GetText177();
            /// <summary>
            /// Turns on the input box, the confirm button's marker, the extra confirm width, and
            /// validation in Submit.
            /// </summary>
            public bool hasInput;
            public string InputText = StringTable.GetText177();
            public string InputLabel = StringTable.GetText177();
            public string ConfirmText = StringTable.CachedString462();
            public string CancelText = StringTable.CachedString458();
            /// <summary>
            /// When null or empty, no list area is laid out or painted.
            /// </summary>
            public List<DialogItem> listItems;
            public float DialogWidth = 470f;
            /// <summary>
            /// Makes the cancel-position button return Retry instead of Cancel; Escape is not
            /// affected.
            /// </summary>
            public bool isRetry;
            /// <summary>
            /// Returns null to accept the sanitized name, or a message to show under the input box.
            /// </summary>
            public Func<string, string> validator;
            public string result;
        }
        private readonly DialogOptions options;
        private readonly TextBox inputBox;
        private readonly TextButton confirmButton;
        private readonly TextButton cancelButton;
        /// <summary>
        /// Shown under the input box while non-empty; cleared on the next text change.
        /// </summary>
        private string errorText = StringTable.GetText177();
        /// <summary>
        /// Overwritten by LayoutContent, which starts the fit search at 40 and shrinks by 1 down to
        /// 22.
        /// </summary>
        private float titleFontSize = 38f;
        /// <summary>
        /// Layout offsets in pixels from the form's top, computed by LayoutContent and only read by
        /// OnPaint.
        /// </summary>
        private float detailTop;
        private float detailHeight;
        private float listTop;
        private float listContentHeight;
        private float listViewHeight;
        private float inputTop;
        private float errorTop;
        private float buttonTop;
        /// <summary>
        /// Scroll position of the list in pixels, kept within 0 to listContentHeight minus
        /// listViewHeight by OnMouseWheel.
        /// </summary>
        private float listScroll;
        /// <summary>
        /// Width of the shadow strip on the right and bottom; the card occupies the rest of the
        /// form.
        /// </summary>
        private readonly int shadowOffset;
        /// <summary>
        /// At least 3 pixels however small the scale.
        /// </summary>
        private readonly int borderWidth;

        /// <summary>
        /// Controls are created before LayoutContent runs at the end, because LayoutContent sets
        /// their Bounds and would fail on a missing confirm button.
        /// </summary>
        public ModalForm(DialogOptions dialogOptions)
        {
            options = dialogOptions;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            // Lets ProcessDialogKey handle Enter and Escape even while the input box has focus.
            KeyPreview = true;
            DoubleBuffered = true;
            BackColor = ThemeManager.CurrentPalette.Surface;
            AutoScaleMode = AutoScaleMode.None;
            shadowOffset = GraphicsHelper.RoundToPixels(10f);
            // Border is at least 3 pixels, rising with scale past that.
            borderWidth = Math.Max(3, GraphicsHelper.RoundToPixels(4f));
            SetStyle(ControlStyles.ResizeRedraw, true);

            this.confirmButton = new TextButton
            {
                Style = Phase.Option10,
                Text = dialogOptions.ConfirmText,
                ShowMarker = dialogOptions.hasInput,
                AccentColor = () => ThemeManager.CurrentPalette.Surface,
            };
            // Clicking confirm runs the same Submit path as pressing Enter.
            this.confirmButton.AddActivated(delegate { this.Submit(); });
            Controls.Add(this.confirmButton);
            // A null or empty CancelText means no cancel button; layout and key handling then skip
            // it.
            if (!string.IsNullOrEmpty(dialogOptions.CancelText))
            {
                cancelButton = new TextButton
                {
                    Style = Phase.Option9,
                    Text = dialogOptions.CancelText,
                    AccentColor = () => ThemeManager.CurrentPalette.Surface,
                };
                cancelButton.AddActivated(delegate
                {
                    // Retry is returned only when isRetry is set, so this button has a different
                    // meaning in list dialogs.
                    DialogResult = (dialogOptions.isRetry ? DialogResult.Retry : DialogResult.Cancel);
                    Close();
                });
                Controls.Add(cancelButton);
            }

            // The TextBox is created only for prompts; other code checks inputBox for null rather
            // than options.hasInput.
            if (dialogOptions.hasInput)
            {
                // Input is capped at 40 characters by MaxLength before Submit sanitizes it.
                inputBox = new TextBox
                {
                    BorderStyle = BorderStyle.None,
                    BackColor = ThemeManager.CurrentPalette.BackgroundAlt,
                    ForeColor = ThemeManager.CurrentPalette.SurfaceAlt,
                    Font = FontCache.GetFont(Grade.Option6, 15f),
                    Text = dialogOptions.InputText ?? StringTable.GetText177(),
                    MaxLength = 40,
                };
                // Any edit clears a shown validation error, repainting only when there was one.
                inputBox.TextChanged += delegate
                {
                    if (errorText.Length > 0)
                    {
                        errorText = StringTable.GetText177();
                        Invalidate();
                    }
                };
                Controls.Add(inputBox);
            }

            // Fixes the form Size, control Bounds and window Region, so it must follow creation of
            // all child controls.
            LayoutContent();
        }

        /// <summary>
        /// The card excludes the shadow strip, so it is shadowOffset narrower and shorter than the
        /// form.
        /// </summary>
        private RectangleF GetCardBounds() => new RectangleF(0f, 0f, Width - shadowOffset, Height - shadowOffset);

        private float ContentInset() => GraphicsHelper.ScaleValue(28f);

        /// <summary>
        /// Measuring pass that mirrors OnPaint: it walks the same vertical bands, records their
        /// tops, sizes the form to fit, then places the buttons, the input box and the window
        /// shape.
        /// </summary>
        private void LayoutContent()
        {
            float dialogWidth = GraphicsHelper.ScaleValue(options.DialogWidth);
            // A 1x1 scratch bitmap gives a Graphics to measure text against before the form is
            // shown.
            using (var bitmap = new Bitmap(1, 1))
            using (var gr = Graphics.FromImage(bitmap))
            {
                GraphicsHelper.EnableQualityRendering(gr);
                // Same value OnPaint later uses as contentWidth, since card width equals dialog
                // width minus shadowOffset.
                float textWidth = dialogWidth - ContentInset() * 2f - shadowOffset;
                float y = ContentInset();
                // The 14 and 10 units here add up to the 24 units OnPaint advances for the small
                // caption; changing one side alone shifts the title.
                y += GraphicsHelper.ScaleValue(14f) + GraphicsHelper.ScaleValue(10f);
                titleFontSize = 40f;
                // Shrinks the large title font one point at a time until the upper-cased Detail
                // fits textWidth or the size reaches 22. Example: if it still overflows at 23, the
                // loop ends at 22 and the text may overflow.
                while (titleFontSize > 22f && GraphicsHelper.MeasureText(gr, options.Detail.ToUpperInvariant(), FontCache.GetFont(Grade.Option0, titleFontSize)) > textWidth)
                {
                    titleFontSize -= 1f;
                }
                // Title band height is 0.92 of the font size, matching the box OnPaint draws the
                // title in.
                y += GraphicsHelper.ScaleValue(titleFontSize * 0.92f) + GraphicsHelper.ScaleValue(14f);
                detailTop = y;
                // Heading takes no space when null or empty; otherwise its wrapped height is
                // measured, the trailing true matching how DrawItems passes its measureOnly flag.
                detailHeight = string.IsNullOrEmpty(options.Heading) ? 0f : GraphicsHelper.DrawWrappedText(gr, options.Heading, FontCache.GetFont(Grade.Option3, 13f), Color.Black, new RectangleF(0f, 0f, textWidth, 9999f), 1.5f, true);
                y += detailHeight;
                // Only a non-empty list adds a band and gets a listTop; otherwise the list fields
                // stay zero.
                if (options.listItems != null && options.listItems.Count > 0)
                {
                    y += GraphicsHelper.ScaleValue(12f);
                    listTop = y;
                    listContentHeight = DrawItems(gr, textWidth, true);
                    // The visible list is capped at 560 scaled units; anything taller is reached
                    // by scrolling.
                    float maxListHeight = GraphicsHelper.ScaleValue(560f);
                    // Example at unit scale: content 800 and cap 560 gives a 560 view and a scroll
                    // range of 240.
                    listViewHeight = Math.Min(listContentHeight, maxListHeight);
                    y += listViewHeight;
                }
                // Input band is 46 units for the box, then the error line starts 4 units below it,
                // with 24 units reserved for that line.
                if (options.hasInput)
                {
                    y += GraphicsHelper.ScaleValue(14f);
                    inputTop = y;
                    y += GraphicsHelper.ScaleValue(46f);
                    errorTop = y + GraphicsHelper.ScaleValue(4f);
                    y += GraphicsHelper.ScaleValue(24f);
                }
                else
                {
                    // Without input only a 22-unit gap separates the content from the buttons.
                    y += GraphicsHelper.ScaleValue(22f);
                }
                buttonTop = y;
                // 42 units of button height plus the bottom inset close the card.
                y += GraphicsHelper.ScaleValue(42f) + ContentInset();
                // Height adds shadowOffset for the shadow strip; width already includes it, since
                // dialogWidth was reduced by it for textWidth.
                Size = new Size((int)dialogWidth, (int)y + shadowOffset);
            }
            RectangleF card = GetCardBounds();
            int buttonHeight = GraphicsHelper.RoundToPixels(42f);
            // Confirm is at least 110 units wide, otherwise 40 units of padding plus the
            // upper-cased text width, plus 18 when the marker is shown. Example at unit scale:
            // 60-pixel text without input gives max(110, 100) = 110.
            int confirmWidth = Math.Max(GraphicsHelper.RoundToPixels(110f), GraphicsHelper.RoundToPixels(40f) + (int)MeasureButtonText(options.ConfirmText, 17f) + ((options.hasInput) ? GraphicsHelper.RoundToPixels(18f) : 0));
            // Right-aligned to the card's inner edge at the shared button row.
            confirmButton.Bounds = new Rectangle((int)(card.Right - ContentInset() - confirmWidth), (int)buttonTop, confirmWidth, buttonHeight);
            if (cancelButton != null)
            {
                int cancelWidth = Math.Max(GraphicsHelper.RoundToPixels(96f), GraphicsHelper.RoundToPixels(36f) + (int)MeasureButtonText(options.CancelText, 17f));
                // Cancel sits 10 units left of confirm, with a 96-unit minimum width.
                cancelButton.Bounds = new Rectangle(confirmButton.Left - GraphicsHelper.RoundToPixels(10f) - cancelWidth, (int)buttonTop, cancelWidth, buttonHeight);
            }
            if (inputBox != null)
            {
                int preferredHeight = inputBox.PreferredHeight;
                // The box sits 12 units inside the drawn field on each side and is vertically
                // centred in the 46-unit field using its preferred height.
                inputBox.Bounds = new Rectangle((int)(ContentInset() + GraphicsHelper.ScaleValue(12f)), (int)(inputTop + (GraphicsHelper.ScaleValue(46f) - preferredHeight) / 2f), (int)(card.Width - ContentInset() * (float)2 - GraphicsHelper.ScaleValue(24f)), preferredHeight);
            }
            // Union of the card rectangle and the same rectangle moved down-right by shadowOffset,
            // which leaves the top-right and bottom-left corner squares outside the window shape.
            Region region = new Region(new Rectangle(0, 0, Width - shadowOffset, Height - shadowOffset));
            region.Union(new Rectangle(shadowOffset, shadowOffset, Width - shadowOffset, Height - shadowOffset));
            Region = region;
        }

        /// <summary>
        /// Measures the upper-cased text with the button font on a scratch bitmap; null is treated
        /// as StringTable.GetText177().
        /// </summary>
        private float MeasureButtonText(string text, float size)
        {
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
            {
                return GraphicsHelper.MeasureText(g, (text ?? StringTable.GetText177()).ToUpperInvariant(), FontCache.GetFont(Grade.Option1, size));
            }
        }

        /// <summary>
        /// Lays out list rows top to bottom and returns their total height. With measureOnly true
        /// it only measures bodies; otherwise it also paints dividers and headers, offsetting every
        /// row by offsetY.
        /// </summary>
        private float DrawItems(Graphics g, float width, bool measureOnly, float offsetY = 0f)
        {
            ThemePalette palette = ThemeManager.CurrentPalette;
            float headerWidth = GraphicsHelper.ScaleValue(118f);
            float y = 0f;
            Font headerFont = FontCache.GetFont(Grade.Option1, 13.5f);
            Font bodyFont = FontCache.GetFont(Grade.Option3, 12.5f);
            foreach (DialogItem item in options.listItems)
            {
                float rowTop = y;
                y += GraphicsHelper.ScaleValue(9f);
                // Body text sits right of a 118-unit header column; its measured height drives the
                // row height.
                float bodyHeight = GraphicsHelper.DrawWrappedText(g, item.Body, bodyFont, palette.Border, new RectangleF(ContentInset() + headerWidth, offsetY + y, width - headerWidth, 9999f), 1.5f, measureOnly);
                // Divider lines and header labels are painted only in drawing mode, so the
                // measuring pass in LayoutContent leaves no marks.
                if (!measureOnly)
                {
                    GraphicsHelper.FillRect(g, new RectangleF(ContentInset(), offsetY + rowTop, width, Math.Max(1f, GraphicsHelper.ScaleValue(1f))), palette.DividerAlt);
                    GraphicsHelper.DrawAlignedText(g, (item.Header ?? StringTable.GetText177()).ToUpperInvariant(), headerFont, palette.SurfaceAlt, new RectangleF(ContentInset(), offsetY + y - GraphicsHelper.ScaleValue(2f), headerWidth - GraphicsHelper.ScaleValue(10f), GraphicsHelper.ScaleValue(18f)), Kind.Option0, true);
                }
                // Each row is 9 units of top padding plus the larger of the body height and 18
                // units, plus 5 units below. Example at unit scale: a 40-pixel body gives 9 + 40 +
                // 5 = 54.
                y += Math.Max(bodyHeight, GraphicsHelper.ScaleValue(18f)) + GraphicsHelper.ScaleValue(5f);
            }
            // Total content height, used as listContentHeight for scroll limits and the thumb
            // size.
            return y;
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        /// <summary>
        /// Message id sent to the input box to show InputLabel as placeholder text.
        /// </summary>
        private const int EmSetCueBanner = 5377;

        /// <summary>
        /// Focus and placeholder are set here rather than in the constructor because both need the
        /// TextBox handle to exist.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (inputBox != null)
            {
                try
                {
                    // Failures are swallowed, so a missing placeholder never stops the dialog from
                    // opening.
                    SendMessage(inputBox.Handle, EmSetCueBanner, new IntPtr(1), options.InputLabel ?? StringTable.GetText177());
                }
                catch (Exception)
                {
                }
                // SelectAll lets typing replace the prefilled InputText.
                inputBox.Focus();
                inputBox.SelectAll();
            }
        }

        /// <summary>
        /// Enter always goes through Submit, so validation still applies; other keys fall through
        /// to the base handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                Submit();
                return true;
            }
            // Escape always closes with Cancel, even when the cancel button would return Retry.
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Wheel scrolling only applies when the list is taller than its view.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (listContentHeight > listViewHeight)
            {
                // 120 wheel units move 60 scaled units; a positive delta scrolls up. Example: view
                // 560, content 800, scroll 0, delta -120 gives min(240, 60) = 60.
                listScroll = Math.Max(0f, Math.Min(listContentHeight - listViewHeight, listScroll - e.Delta / 120f * GraphicsHelper.ScaleValue(60f)));
                Invalidate();
            }
        }

        /// <summary>
        /// Shared by the confirm button and Enter; closes with OK unless validation fails.
        /// </summary>
        private void Submit()
        {
            if (options.hasInput)
            {
                // The validator and the stored result both see the sanitized name, not the raw
                // text.
                string name = KeyProfile.SanitizeName(inputBox.Text);
                // With no validator the error is null and any sanitized input is accepted.
                string error = options.validator?.Invoke(name);
                // A non-null error keeps the dialog open, paints the message and returns focus to
                // the box; options.result is left untouched.
                if (error != null)
                {
                    errorText = error;
                    Invalidate();
                    inputBox.Focus();
                    return;
                }
                // Written before closing so ShowTextPrompt can read it once ShowModal returns OK.
                options.result = name;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Paints shadow, bordered card, caption, title, optional wrapped text, clipped list with
        /// scrollbar, and input field, using the offsets stored by LayoutContent.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            ThemePalette palette = ThemeManager.CurrentPalette;
            GraphicsHelper.EnableQualityRendering(g);
            RectangleF card = GetCardBounds();
            // Shadow is the card-sized rectangle moved by shadowOffset; the card drawn next covers
            // all but its right and bottom strips.
            GraphicsHelper.FillRect(g, new RectangleF(shadowOffset, shadowOffset, Width - shadowOffset, Height - shadowOffset), palette.BorderAlt);
            GraphicsHelper.FillBorderedRect(g, card, palette.Surface, palette.SurfaceAlt, borderWidth);
            float contentWidth = card.Width - ContentInset() * 2f;
            float y = ContentInset();
            // The small caption is the upper-cased Title, letter-spaced, placed 7 units below the
            // inset.
            GraphicsHelper.DrawSpacedText(g, (options.Title ?? StringTable.GetText177()).ToUpperInvariant(), FontCache.GetFont(Grade.Option6, 11f), palette.BorderAlt, ContentInset(), y + GraphicsHelper.ScaleValue(7f), GraphicsHelper.ScaleValue(2f), false);
            y += GraphicsHelper.ScaleValue(24f);
            Font titleFont = FontCache.GetFont(Grade.Option0, titleFontSize);
            // Uses the font size chosen in LayoutContent so the upper-cased Detail fits the
            // measured band.
            GraphicsHelper.DrawAlignedText(g, options.Detail.ToUpperInvariant(), titleFont, palette.SurfaceAlt, new RectangleF(ContentInset(), y, contentWidth, GraphicsHelper.ScaleValue(titleFontSize * 0.92f)), Kind.Option0, false);
            // detailHeight is zero when Heading was null or empty, so nothing is drawn then.
            if (detailHeight > 0f)
            {
                GraphicsHelper.DrawWrappedText(g, options.Heading, FontCache.GetFont(Grade.Option3, 13f), palette.Success, new RectangleF(ContentInset(), detailTop, contentWidth, detailHeight + 10f), 1.5f, false);
            }
            if (options.listItems != null && options.listItems.Count > 0)
            {
                RectangleF listRect = new RectangleF(0f, listTop, card.Width, listViewHeight);
                // The current clip is kept and restored in finally, so later painting is not
                // limited to the list rectangle even if DrawItems throws.
                System.Drawing.Region region = g.Clip;
                try
                {
                    g.SetClip(listRect);
                    // Rows start at listTop minus listScroll, so scrolling by 60 moves every row
                    // up 60 and the clip hides what leaves the view.
                    DrawItems(g, contentWidth, false, listTop - listScroll);
                }
                finally
                {
                    g.Clip = region;
                    region.Dispose();
                }
                // The scrollbar appears only when content exceeds the view.
                if (listContentHeight > listViewHeight)
                {
                    // Thumb height is view squared over content, at least 24 units. Example: 560 x
                    // 560 / 800 = 392.
                    float thumbHeight = Math.Max(GraphicsHelper.ScaleValue(24f), listViewHeight * listViewHeight / listContentHeight);
                    // Thumb moves in proportion to scroll. Example: view 560, thumb 392, scroll
                    // 120 of 240 gives listTop + 168 x 0.5 = listTop + 84.
                    float thumbTop = listTop + (listViewHeight - thumbHeight) * (listScroll / (listContentHeight - listViewHeight));
                    // Faint track at alpha 25, with the solid thumb drawn over it.
                    GraphicsHelper.FillRect(g, new RectangleF(card.Right - GraphicsHelper.ScaleValue(14f), listTop, GraphicsHelper.ScaleValue(4f), listViewHeight), ThemeManager.WithAlpha(palette.SurfaceAlt, 25));
                    GraphicsHelper.FillRect(g, new RectangleF(card.Right - GraphicsHelper.ScaleValue(14f), thumbTop, GraphicsHelper.ScaleValue(4f), thumbHeight), palette.SurfaceAlt);
                }
            }
            // The field outline is painted behind the borderless TextBox, which sits inside it.
            if (inputBox != null)
            {
                RectangleF rect = new RectangleF(ContentInset(), inputTop, contentWidth, GraphicsHelper.ScaleValue(46f));
                GraphicsHelper.FillBorderedRect(g, rect, palette.BackgroundAlt, palette.SurfaceAlt, Math.Max(1.5f, GraphicsHelper.ScaleValue(2f)));
                if (errorText.Length > 0)
                {
                    GraphicsHelper.DrawAlignedText(g, errorText, FontCache.GetFont(Grade.Option5, 11.5f), palette.BorderAlt, new RectangleF(ContentInset(), errorTop, contentWidth, GraphicsHelper.ScaleValue(16f)), Kind.Option0, true);
                }
            }
        }
    }

    /// <summary>
    /// Win32 wrappers that catch exceptions and return neutral values: false, zero, IntPtr.Zero,
    /// Rectangle.Empty or StringTable.GetText177().
    /// </summary>
    internal static class NativeMethods
    {
        public struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        public struct NativePoint
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct MonitorInfo
        {
            public int Size;
            public NativeRect Monitor;
            public NativeRect WorkArea;
            public uint Flags;
        }

        public struct RawInputDevice
        {
            public ushort UsagePage;
            public ushort Usage;
            public uint Flags;
            public IntPtr Target;
        }

        /// <summary>
        /// Public constant not read elsewhere in this class.
        /// </summary>
        public const int MaxPathLength = 255;

        private const uint RawInputSinkFlag = 0x0100u;

        private const uint RawInputCommand = 0x10000003u;

        private const uint MouseInputType = 0u;

        private const ushort MouseMoveAbsolute = 1;

        private const ushort MouseWheelFlag = 0x0400;

        private const uint MonitorDefaultToNearest = 2u;

        private const int RawInputBufferSize = 128;

        /// <summary>
        /// Latches to false after the first exception in IsKeyDown, after which every call returns
        /// false without calling the API.
        /// </summary>
        private static bool keyStateAvailable = true;
        /// <summary>
        /// Read once when the class is first initialised and compared against the foreground
        /// window's process.
        /// </summary>
        private static readonly uint currentProcessId = (uint)Process.GetCurrentProcess().Id;
        /// <summary>
        /// Unmanaged buffer allocated lazily by ReadRawInputPosition and kept for the process
        /// lifetime.
        /// </summary>
        private static IntPtr rawInputBuffer = IntPtr.Zero;
        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")]
        private static extern short GetAsyncKeyState(int key);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        [DllImport("user32.dll", EntryPoint = "GetClientRect")]
        private static extern bool GetClientRect(IntPtr hWnd, out NativeRect rect);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr hWnd, out NativeRect rect);

        [DllImport("user32.dll", EntryPoint = "ClientToScreen")]
        private static extern bool ClientToScreen(IntPtr hWnd, ref NativePoint point);

        [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        private static extern bool SetCursorPos(int x, int y);

        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        private static extern bool GetCursorPos(out NativePoint point);

        [DllImport("user32.dll", EntryPoint = "MonitorFromWindow")]
        private static extern IntPtr MonitorFromWindow(IntPtr hWnd, uint flags);

        [DllImport("user32.dll", EntryPoint = "GetMonitorInfo", CharSet = CharSet.Unicode)]
        private static extern bool GetMonitorInfo(IntPtr monitor, ref MonitorInfo info);

        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder buffer, int maxCount);

        [DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder buffer, int maxCount);

        /// <summary>
        /// Applies the window theme named by StringTable.CachedString707(); errors are ignored.
        /// </summary>
        public static void ApplyEmptyTheme(IntPtr handle)
        {
            try
            {
                SetWindowTheme(handle, StringTable.CachedString707(), null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets a DWM attribute to 1 or 0; if the first attribute id returns non-zero, the same
        /// value is retried with the second id. Errors are ignored.
        /// </summary>
        public static void SetImmersiveDarkMode(IntPtr handle, bool enabled)
        {
            try
            {
                int value = enabled ? 1 : 0;
                if (DwmSetWindowAttribute(handle, 20, ref value, 4) != 0)
                {
                    DwmSetWindowAttribute(handle, 19, ref value, 4);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reports whether the key is held now by testing the high bit of the async key state.
        /// </summary>
        public static bool IsKeyDown(int key)
        {
            if (!keyStateAvailable)
            {
                return false;
            }
            try
            {
                // Only the high bit is tested; the low bit of the result is ignored.
                return (GetAsyncKeyState(key) & 0x8000) != 0;
            }
            catch (Exception)
            {
                // Once an exception occurs the check is disabled for the rest of the process.
                keyStateAvailable = false;
                return false;
            }
        }

        /// <summary>
        /// Outer window rectangle in screen coordinates, or Rectangle.Empty on failure.
        /// </summary>
        public static Rectangle GetWindowRectangle(IntPtr handle)
        {
            try
            {
                if (!GetWindowRect(handle, out var rect))
                {
                    return Rectangle.Empty;
                }
                return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }
            catch (Exception)
            {
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Client rectangle moved to screen coordinates: the size comes from GetClientRect and the
        /// origin from converting client point (0,0).
        /// </summary>
        public static Rectangle GetClientScreenRectangle(IntPtr handle)
        {
            try
            {
                if (!GetClientRect(handle, out var rect))
                {
                    return Rectangle.Empty;
                }
                // Starts at (0,0) so ClientToScreen returns the client area's top-left on screen.
                NativePoint origin = default;
                if (!ClientToScreen(handle, ref origin))
                {
                    return Rectangle.Empty;
                }
                // Example: client rect (0,0,800,600) with origin (120,80) gives Rectangle(120, 80,
                // 800, 600).
                return new Rectangle(origin.X, origin.Y, rect.Right - rect.Left, rect.Bottom - rect.Top);
            }
            catch (Exception)
            {
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero if the call throws.
        /// </summary>
        public static IntPtr GetForegroundHandle()
        {
            try
            {
                return GetForegroundWindow();
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returns the owning process id; zero if the call throws.
        /// </summary>
        public static uint GetWindowProcessId(IntPtr handle)
        {
            try
            {
                GetWindowThreadProcessId(handle, out var processId);
                return processId;
            }
            catch (Exception)
            {
                return 0u;
            }
        }

        /// <summary>
        /// False when there is no foreground window; otherwise compares its process with this one.
        /// </summary>
        public static bool IsOwnProcessForeground()
        {
            IntPtr handle = GetForegroundHandle();
            if (handle == IntPtr.Zero)
            {
                return false;
            }
            return GetWindowProcessId(handle) == currentProcessId;
        }

        public static bool IsUnresponsive(IntPtr handle)
        {
            return false;
        }

        /// <summary>
        /// Window class name truncated to the 256-character buffer; an empty result is possible if
        /// the call fails.
        /// </summary>
        public static string GetWindowClassName(IntPtr handle)
        {
            try
            {
                StringBuilder buffer = new StringBuilder(256);
                GetClassName(handle, buffer, buffer.Capacity);
                return buffer.ToString();
            }
            catch (Exception)
            {
                return StringTable.GetText177();
            }
        }

        /// <summary>
        /// Same pattern as GetWindowClassName for the window text, limited to 256 characters.
        /// </summary>
        public static string GetWindowTitle(IntPtr handle)
        {
            try
            {
                StringBuilder buffer = new StringBuilder(256);
                GetWindowText(handle, buffer, buffer.Capacity);
                return buffer.ToString();
            }
            catch (Exception)
            {
                return StringTable.GetText177();
            }
        }

        /// <summary>
        /// Returns true only when the window rectangle covers the whole bounds of its nearest
        /// monitor, edges included; a window smaller than the monitor returns false.
        /// </summary>
        public static bool IsWindowWithinMonitor(IntPtr handle)
        {
            try
            {
                if (!GetWindowRect(handle, out var rect))
                {
                    return false;
                }
                // MonitorDefaultToNearest makes a window that is off every screen still
                // resolve to a monitor.
                IntPtr monitor = MonitorFromWindow(handle, MonitorDefaultToNearest);
                MonitorInfo info = new MonitorInfo
                {
                    Size = Marshal.SizeOf(typeof(MonitorInfo))
                };
                if (!GetMonitorInfo(monitor, ref info))
                {
                    return false;
                }
                // Compares against the full monitor bounds, not the work area, so the taskbar
                // region must also be covered.
                return rect.Left <= info.Monitor.Left && rect.Top <= info.Monitor.Top && rect.Right >= info.Monitor.Right && rect.Bottom >= info.Monitor.Bottom;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Moves the cursor to the centre of the window's client area, converted to screen
        /// coordinates. Does nothing for clients under 4 pixels in either dimension or when any
        /// call fails.
        /// </summary>
        public static void CenterCursor(IntPtr handle)
        {
            try
            {
                if (!GetClientRect(handle, out var rect) || rect.Right - rect.Left < 4 || rect.Bottom - rect.Top < 4)
                {
                    return;
                }
                // Example: a 1920x1080 client gives (960, 540) before conversion to screen
                // coordinates.
                var center = new NativePoint
                {
                    X = (rect.Right - rect.Left) / 2,
                    Y = (rect.Bottom - rect.Top) / 2
                };
                if (!ClientToScreen(handle, ref center))
                {
                    return;
                }
                // Already centred: nothing to do.
                if (GetCursorPos(out NativePoint current) && Math.Abs(current.X - center.X) <= 1 && Math.Abs(current.Y - center.Y) <= 1)
                {
                    return;
                }
                // Only reached when the cursor is more than 1 pixel away on at least one axis.
                SetCursorPos(center.X, center.Y);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Registers a single raw input device for the given window and returns the API result, or
        /// false on exception.
        /// </summary>
        public static bool RegisterRawMouse(IntPtr handle)
        {
            try
            {
                RawInputDevice[] devices = new RawInputDevice[1];
                RawInputDevice device = default;
                device.UsagePage = 1;
                device.Usage = 2;
                // RawInputSinkFlag delivers input to the target window even when it is not in the
                // foreground, so Target must be a real window handle.
                device.Flags = RawInputSinkFlag;
                device.Target = handle;
                devices[0] = device;
                // The size argument is the managed struct's marshalled size, one entry long.
                return RegisterRawInputDevices(devices, 1u, (uint)Marshal.SizeOf(typeof(RawInputDevice)));
            }
            catch (Exception)
            {
                return false;
            }
        }

        [DllImport("user32.dll", EntryPoint = "RegisterRawInputDevices", SetLastError = true)]
        private static extern bool RegisterRawInputDevices([In] RawInputDevice[] devices, uint count, uint size);

        [DllImport("user32.dll", EntryPoint = "GetRawInputData")]
        private static extern uint GetRawInputData(IntPtr rawInput, uint command, IntPtr data, ref uint size, uint headerSize);

        /// <summary>
        /// Reads one raw input record into the shared buffer and extracts relative motion and wheel
        /// amount. All outputs are zero unless set below, and it returns false on API failure,
        /// short data or a non-mouse record.
        /// </summary>
        public static bool ReadRawInputPosition(IntPtr rawInput, out int deltaX, out int deltaY, out int wheelDelta)
        {
            // Cleared first so every false return leaves zeros in the outputs.
            deltaX = deltaY = wheelDelta = 0;
            try
            {
                // A single RawInputBufferSize-byte buffer is allocated on first use and
                // reused by every later call.
                if (rawInputBuffer == IntPtr.Zero)
                {
                    rawInputBuffer = Marshal.AllocHGlobal(RawInputBufferSize);
                }
                // Header size depends on pointer width. Example: 8 + 2 x 8 = 24 bytes in a 64-bit
                // process, 16 bytes in a 32-bit one.
                int headerSize = 8 + 2 * IntPtr.Size;
                uint size = RawInputBufferSize;
                uint copied = GetRawInputData(rawInput, RawInputCommand, rawInputBuffer, ref size, (uint)headerSize);
                // uint.MaxValue signals failure; the data must also reach 24 bytes past the header
                // because the last field read ends 20 bytes in.
                if (copied == uint.MaxValue || copied < headerSize + 24)
                {
                    return false;
                }
                // The first header field is the device type, and only MouseInputType is
                // decoded; keyboard or other records return false.
                if (Marshal.ReadInt32(rawInputBuffer, 0) != MouseInputType)
                {
                    return false;
                }
                // Mouse fields start right after the header, so every offset below is relative to
                // headerSize.
                int offset = headerSize;
                ushort moveFlags = (ushort)Marshal.ReadInt16(rawInputBuffer, offset);
                ushort buttonFlags = (ushort)Marshal.ReadInt16(rawInputBuffer, offset + 4);
                short buttonData = Marshal.ReadInt16(rawInputBuffer, offset + 6);
                int lastX = Marshal.ReadInt32(rawInputBuffer, offset + 12);
                int lastY = Marshal.ReadInt32(rawInputBuffer, offset + 16);
                // Position is copied only when the absolute-move bit is clear, so absolute records
                // still return true but with zero deltas.
                if ((moveFlags & MouseMoveAbsolute) == 0)
                {
                    deltaX = lastX;
                    deltaY = lastY;
                }
                // The wheel amount is taken only when the MouseWheelFlag bit is set; it
                // is signed, so scrolling the other way gives a negative value.
                if ((buttonFlags & MouseWheelFlag) != 0)
                {
                    wheelDelta = buttonData;
                }
                // True means a mouse record was read, even if both deltas and the wheel are zero.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme", CharSet = CharSet.Unicode)]
        private static extern int SetWindowTheme(IntPtr hWnd, string subAppName, string subIdList);

        [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
        private static extern int DwmSetWindowAttribute(IntPtr hWnd, int attribute, ref int value, int size);

        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod")]
        public static extern uint timeBeginPeriod(uint period);

        [DllImport("winmm.dll", EntryPoint = "timeEndPeriod")]
        public static extern uint timeEndPeriod(uint period);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr insertAfter, int x, int y, int width, int height, uint flags);
    }

    /// <summary>
    /// Holds a language's code, name and string values; isActive is stored only.
    /// </summary>
    internal sealed class LocalizedStrings
    {
        public string Code;
        public string Name;
        public string[] defaultValues;
        public string[] values;
        public bool isActive;

        /// <summary>
        /// values wins when set; otherwise defaultValues is returned, which may itself be null.
        /// </summary>
        public string[] GetValues() => values ?? defaultValues;
    }

    /// <summary>
    /// Borderless, topmost, non-activating form whose contents are supplied as a whole bitmap
    /// through SetBitmap rather than painted in OnPaint.
    /// </summary>
    internal abstract class LayeredForm : Form
    {
        [DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow")]
        private static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr screenDc, ref PointStruct destination, ref SizeStruct size, IntPtr sourceDc, ref PointStruct source, int colorKey, ref BlendFunction blend, int flags);

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr dc);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        private static extern IntPtr CreateCompatibleDC(IntPtr dc);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDC(IntPtr dc);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        private static extern IntPtr SelectObject(IntPtr dc, IntPtr obj);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr obj);
        private struct PointStruct
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct BlendFunction
        {
            public byte BlendOp;
            public byte BlendFlags;
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        private struct SizeStruct
        {
            public int Width;
            public int Height;
        }

        /// <summary>
        /// Manual start position and no auto-scaling, so callers place and size it in raw pixels.
        /// </summary>
        protected LayeredForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            AutoScaleMode = AutoScaleMode.None;
        }

        /// <summary>
        /// Showing the window does not steal focus from the active window.
        /// </summary>
        protected override bool ShowWithoutActivation => true;

        /// <summary>
        /// Read when the handle is created, so the added extended styles apply only to handles
        /// created after the form is set up.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 134742184;
                return createParams;
            }
        }

        /// <summary>
        /// Pushes a bitmap to the screen at a screen location with overall opacity. GDI objects are
        /// created, selected, used and then released in reverse order in finally, even if the
        /// update fails.
        /// </summary>
        protected void SetBitmap(Bitmap bitmap, Point location, int opacityPercent)
        {
            // Screen DC acquired here is released at the end of finally.
            IntPtr screenDc = GetDC(IntPtr.Zero);
            IntPtr memoryDc = CreateCompatibleDC(screenDc);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;
            try
            {
                // A new GDI bitmap handle is made on each call, so it is deleted in finally to
                // avoid a handle leak.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                oldBitmap = SelectObject(memoryDc, hBitmap);
                SizeStruct size = new SizeStruct
                {
                    Width = bitmap.Width,
                    Height = bitmap.Height
                };
                PointStruct source = default;
                PointStruct destination = new PointStruct
                {
                    X = location.X,
                    Y = location.Y
                };
                // opacityPercent is scaled to 0-255 and clamped. Example: 50 gives 127, 150 gives
                // 382 and is clamped to 255, and a negative value gives 0.
                BlendFunction blend = new BlendFunction
                {
                    BlendOp = 0,
                    BlendFlags = 0,
                    SourceConstantAlpha = (byte)Math.Max(0, Math.Min(255, opacityPercent * 255 / 100)),
                    AlphaFormat = 1
                };
                // The form's position and size come from destination and size, so the bitmap
                // dimensions become the window size.
                UpdateLayeredWindow(Handle, screenDc, ref destination, ref size, memoryDc, ref source, 0, ref blend, 2);
            }
            finally
            {
                // The previous bitmap is restored into the memory DC before the new one is
                // deleted, since a bitmap still selected into a DC should not be deleted.
                if (oldBitmap != IntPtr.Zero)
                {
                    SelectObject(memoryDc, oldBitmap);
                }
                if (hBitmap != IntPtr.Zero)
                {
                    DeleteObject(hBitmap);
                }
                // Memory DC deleted and screen DC released last, matching the order they were
                // acquired.
                DeleteDC(memoryDc);
                ReleaseDC(IntPtr.Zero, screenDc);
            }
            // Show is called only the first time; later calls just refresh the layered contents.
            if (!Visible)
            {
                Show();
            }
            // Re-asserts the window's z-order after each update using fixed flag values, with zero
            // position and size arguments.
            NativeMethods.SetWindowPos(Handle, new IntPtr(-1), 0, 0, 0, 0, 0x0013u);
        }
    }
}
