/*
 * Draws a scrollable, owner-painted list of key bindings grouped under headings, and reports
 * hover, left-activation and right-click on the binding cells through events. The constructor lays
 * out every row once from KeyTable.Groups in unscaled units. Painting, hit-testing and scrolling
 * all turn those units into pixels with GraphicsHelper.ScaleValue and subtract scrollOffset, so
 * GetRowRect and GetSegmentRect supply the geometry for both drawing and UpdateHover. Callers push
 * data in through SetSegmentStates and Configure, mark a cell as capturing with SetActiveSegment,
 * and can scroll to and flash a row with RevealItem. A 120 ms timer drives the capture blink and
 * the flash timeout, and two small attribute types are declared alongside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    /// <summary>
    /// Carries no data; it is applied both to its own declaration and to ModuleTagAttribute below.
    /// </summary>
    [Marker]
    internal sealed class MarkerAttribute : Attribute
    {
    }

    /// <summary>
    /// Holds one integer. AttributeUsage limits it to module targets, allows at most one instance
    /// per module, and sets Inherited to false.
    /// </summary>
    [Marker]
    [AttributeUsage(AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class ModuleTagAttribute : Attribute
    {
        /// <summary>
        /// Assigned only in the constructor and readonly afterwards.
        /// </summary>
        public readonly int Tag;

        public ModuleTagAttribute(int tag)
        {
            Tag =
                tag;
        }
    }
}

namespace App.Controls
{
    /// <summary>
    /// Rows are only added in the constructor and never removed, so a row index held in hoveredRow
    /// stays valid for the life of the control. Row positions are kept in unscaled units, while
    /// scrollOffset and all rectangles are in scaled pixels.
    /// </summary>
    internal sealed class TrackListControl : ClickableControl
    {
        /// <summary>
        /// For each group the order is: one Group heading row, then one Footer row that draws the
        /// column headers, then one Segment row per key in group.Keys.
        /// </summary>
        private readonly List<RowEntry> rows =
            new List<RowEntry>();

        /// <summary>
        /// This is the sum of all row heights plus bottomPadding, in unscaled units. MaxScroll and
        /// GetThumbRect scale it each time they use it, so it tracks the current scale without
        /// being rebuilt.
        /// </summary>
        private readonly float contentHeight;

        /// <summary>
        /// Indexed as [(int)channel][column] for columns 0 and 1. A value of 0 draws the empty-cell
        /// text, and any other value is drawn through KeyNames.DescriptionOf.
        /// </summary>
        private int[][] primaryTable =
            KeyProfile.CreateTable();

        /// <summary>
        /// Each channel's row holds a pair. Index 0 is always shown, and index 1 is appended after
        /// a separator only when it is nonzero; both being 0 means the cell is empty. It is read
        /// only by DrawSecondarySegment for column 2.
        /// </summary>
        private int[][] secondaryTable =
            KeyProfile.CreateTable();

        /// <summary>
        /// When set, three cell columns are drawn and hit-tested instead of two, segments are
        /// narrower, and cell text uses 11.5 instead of 13.
        /// </summary>
        private bool compact;

        /// <summary>
        /// Changes only the empty state of Channel.Option8's column-2 cell, swapping its text and
        /// colour.
        /// </summary>
        private bool leftBumperOnAxis;

        private Func<int, string> valueFormatter =
            value => value.ToString();

        /// <summary>
        /// A non-null result replaces the column-2 content for that channel and takes precedence
        /// over the values in secondaryTable. The default returns null for every channel, so no row
        /// has a label until Configure supplies a formatter.
        /// </summary>
        private Func<Channel, string> itemLabelFormatter =
            item => null;

        private string secondaryHeader =
            Localization.StringTable.CachedString495();

        /// <summary>
        /// This is in scaled pixels. ScrollTo keeps it within 0 to MaxScroll(), and OnResize
        /// re-clamps it when the height changes.
        /// </summary>
        private float scrollOffset;

        /// <summary>
        /// hoveredRow is an index into rows and only ever points at a Segment row, or is -1.
        /// hoveredColumn is -1 when the pointer is over a segment row but not over any cell.
        /// </summary>
        private int hoveredRow =
            -1,
            hoveredColumn =
            -1;

        /// <summary>
        /// While true, UpdateHover reports no hover, and mouse moves scroll the list instead of
        /// hit-testing it.
        /// </summary>
        private bool draggingThumb;

        /// <summary>
        /// These are captured once at mouse down. Each move computes the new offset from them
        /// rather than adding deltas, so rounding errors do not accumulate during a drag.
        /// </summary>
        private float dragStartY,
                     dragStartOffset;

        /// <summary>
        /// Marks the cell drawn in the blinking capture style. Only activeColumn on this channel's
        /// row is affected.
        /// </summary>
        private Channel? activeItem;

        private int activeColumn;

        /// <summary>
        /// The row given to RevealItem is tinted until flashUntil. AdvanceBlink then clears it.
        /// </summary>
        private Channel? flashItem;

        private DateTime flashUntil;

        /// <summary>
        /// Set from outside through SetHoveredItem. The matching row is drawn like a hovered row,
        /// but the hover fields and the cursor are unchanged.
        /// </summary>
        private Channel? linkedItem;

        /// <summary>
        /// Toggled by AdvanceBlink; it picks between the two border and text colours of a capturing
        /// cell.
        /// </summary>
        private bool blinkOn;

        private DateTime lastBlink;

        /// <summary>
        /// The 120 ms tick is finer than the 420 ms blink period, so each toggle lands on the first
        /// tick after 420 ms has passed.
        /// </summary>
        private readonly Timer blinkTimer =
            new Timer
            {
				Interval =
				    120
			};

        /// <summary>
        /// Row heights, like bottomPadding, are unscaled and are scaled only when rectangles are
        /// built.
        /// </summary>
        private const float groupRowHeight = 36f;

        private const float footerRowHeight = 22f;

        private const float segmentRowHeight = 40f;

        private const float bottomPadding = 12f;

        /// <summary>
        /// Raised from OnActivated with the hovered channel and column, and only when the pointer
        /// is over a cell.
        /// </summary>
        public event Action<Channel, int> SegmentClicked;

        /// <summary>
        /// Raised by ActivateCurrent, which the constructor also wires to right-click.
        /// </summary>
        public event Action<Channel, int> SegmentDoubleClicked;

        /// <summary>
        /// Raised only when the hovered row changes, not the column. It carries null when no
        /// segment row is under the pointer.
        /// </summary>
        public event Action<Channel?> HoverChanged;

        /// <summary>
        /// Builds the complete row layout once. Example: one group with three keys gives rows at
        /// tops 0 (group), 36 (footer), 58, 98 and 138, and contentHeight 178 + 12 = 190.
        /// </summary>
        public TrackListControl()
        {
            AccentColor =
                () => ThemeManager.CurrentPalette.Surface;
            Cursor =
                Cursors.Default;

            // Running top edge in unscaled units; each added row advances it by that row's height.
            float top =
                0f;

            foreach (KeyGroup
                      group in
                      KeyTable.Groups)
            {
                rows.Add(
                    new RowEntry
                    {
                        Kind =
                            RowKind.Group,
                        Group =
                            group,
                        Top =
                            top,
                        Height =
                            groupRowHeight
                    });
                top +=
                    groupRowHeight;

                rows.Add(
                    new RowEntry
                    {
                        Kind =
                            RowKind.Footer,
                        Group =
                            group,
                        Top =
                            top,
                        Height =
                            footerRowHeight
                    });
                top +=
                    footerRowHeight;

                foreach (Channel
                          phys in
                          group.Keys)
                {
                    rows.Add(
                        new RowEntry
                        {
                            Kind =
                                RowKind.Segment,
                            Group =
                                group,
                            Item =
                                phys,
                            Top =
                                top,
                            Height =
                                segmentRowHeight
                        });
                    top +=
                        segmentRowHeight;
                }
            }

            // The padding leaves space below the last segment row when scrolled fully down.
            contentHeight =
                top +
                bottomPadding;

            // The timer runs for the life of the control and is stopped only by being disposed in
            // Dispose.
            blinkTimer.Tick +=
                 OnBlinkTimerTick;
            blinkTimer.Start();

            // Right-click goes through ActivateCurrent, so it raises SegmentDoubleClicked rather
            // than SegmentClicked.
            AddRightClicked(
             OnRightClicked);
        }

        /// <summary>
        /// Stores the table returned by KeyProfile.CloneTable for value, then repaints. Only
        /// columns 0 and 1 of each channel row are read.
        /// </summary>
        public void SetSegmentStates(int[][] value)
        {
            primaryTable =
                KeyProfile.CloneTable(value);
            Invalidate();
        }

        /// <summary>
        /// Replaces all display settings at once. A null labelFormatter is replaced with one that
        /// returns null, so HasItemLabel never has to check for null.
        /// </summary>
        public void Configure(bool compactMode, int[][] secondary, Func<int, string> formatter, bool bumperOnAxis, string header, Func<Channel, string> labelFormatter)
        {
            compact =
                compactMode;
            secondaryTable =
                KeyProfile.CloneTable(secondary);
            valueFormatter =
                formatter;
            leftBumperOnAxis =
                bumperOnAxis;
            secondaryHeader =
                header;
            itemLabelFormatter =
                labelFormatter ??
                (item => null);

            // The column count and segment widths may have just changed, so the cell under a still
            // pointer is found again from the current cursor position.
            UpdateHover(PointToClient(
                  Cursor.Position));

            Invalidate();
        }

        public bool IsCompact()
        {
            return compact;
        }

        /// <summary>
        /// Columns 0 and 1 always exist, and column 2 (the secondary cell) only exists in compact
        /// mode.
        /// </summary>
        private int VisibleColumnCount()
        {
            return compact ?
                   3 :
                   2;
        }

        /// <summary>
        /// True exactly when the current label formatter returns a non-null string for phys, which
        /// is the case where DrawSecondarySegment shows that label.
        /// </summary>
        public bool HasItemLabel(Channel phys)
        {
            return itemLabelFormatter(phys) !=
                   null;
        }

        /// <summary>
        /// Resetting blinkOn to false and lastBlink to now makes every new capture start in the
        /// same colour and wait a full blink period before its first toggle.
        /// </summary>
        public void SetActiveSegment(Channel? phys, int column)
        {
            activeItem =
                phys;
            activeColumn =
                column;
            blinkOn =
                false;
            lastBlink =
                DateTime.Now;
            Invalidate();
        }

        public void SetHoveredItem(Channel? phys)
        {
            // Compares both the value and HasValue so that null and a default-valued channel are
            // not treated as equal. Returning early avoids a repaint when nothing changed.
            Channel? previous = linkedItem, next = phys;
            if (previous.GetValueOrDefault() == next.GetValueOrDefault() &&
                previous.HasValue == next.HasValue)
                return;
            linkedItem = phys;
            Invalidate();
        }

        /// <summary>
        /// Scrolls only if the target's segment row is not fully visible, then flashes it for 1300
        /// ms. The flash is set even when no segment row matches.
        /// </summary>
        public void RevealItem(Channel target)
        {
            foreach (RowEntry item in rows)
            {
                if (item.Kind !=
                     RowKind.Segment ||
                     !item.Item.Equals(target))
                    continue;

                // y and bottom are in content pixels, not shifted by scrollOffset, and are
                // compared against the visible window from scrollOffset to scrollOffset + Height.
                // newScroll places the row 58 scaled units below the top edge, so the group
                // heading and column headers above it tend to stay in view; ScrollTo clamps it.
                float y =
                    GraphicsHelper.ScaleValue(item.Top),
                      bottom =
                    GraphicsHelper.ScaleValue(item.Top + item.Height),
                      newScroll =
                    y -
                    GraphicsHelper.ScaleValue(58f);

                if (y < scrollOffset ||
                     bottom > scrollOffset +
                     Height)
                {
                    ScrollTo(newScroll);
                }

                break;
            }

            flashItem =
               target;
            flashUntil =
               DateTime.Now.AddMilliseconds(1300);

            Invalidate();
        }

        /// <summary>
        /// Returns the cell's bounds in screen coordinates, rounded to whole pixels, at the current
        /// scroll position. It returns Rectangle.Empty when phys has no segment row.
        /// </summary>
        public Rectangle GetSegmentScreenRect(Channel phys, int column)
        {
            foreach (RowEntry item in rows)
            {
                if (item.Kind !=
                     RowKind.Segment ||
                     !item.Item.Equals(phys))
                    continue;

                RectangleF rect =
                    GetSegmentRect(item,
                      column);

                return
                    RectangleToScreen(
                        Rectangle.Round(rect));
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// Clears hover only when the cursor is really outside the control. Unlike OnMouseLeave, a
        /// call while the pointer is still over the control leaves the hover state alone.
        /// </summary>
        public void ClearHover()
        {
            if (hoveredRow == -1)
                return;

            // Both the client rectangle and Cursor.Position are compared in screen coordinates.
            if (RectangleToScreen(
                         ClientRectangle)
                   .Contains(
                    Cursor.Position))
            {
                return;
            }

            hoveredRow =
                -1;
            hoveredColumn =
                -1;
            Invalidate();
            HoverChanged?.Invoke(null);
        }

        /// <summary>
        /// One notch of 120 moves two and a half segment rows. Example at a scale where ScaleValue
        /// returns its input: delta 120 gives 1 × 40 × 2.5 = 100 pixels, and a positive delta
        /// lowers the offset, which scrolls up.
        /// </summary>
        public void ScrollByWheel(int delta)
        {
            ScrollTo(
                scrollOffset -
                delta /
                120f *
                GraphicsHelper.ScaleValue(segmentRowHeight) *
                2.5f);
        }

        /// <summary>
        /// Example with a content height of 900 scaled pixels and a Height of 300: the result is
        /// 600. It is 0 whenever everything fits.
        /// </summary>
        private float MaxScroll()
        {
            return Math.Max(
                0f,
                GraphicsHelper.ScaleValue(contentHeight) - Height);
        }

        /// <summary>
        /// The 0.5 px threshold keeps a sub-pixel overflow from turning on the scrollbar and the
        /// extra right padding.
        /// </summary>
        private bool CanScroll()
        {
            return MaxScroll() > 0.5f;
        }

        /// <summary>
        /// Every scroll path (wheel, drag, paging and RevealItem) goes through here, so the clamp
        /// to 0 to MaxScroll and the hover refresh apply to all of them.
        /// </summary>
        private void ScrollTo(float value)
        {
            float
               clamped =
                Math.Max(
                    0f,
                    Math.Min(MaxScroll(), value));

            // Changes under 0.1 px are ignored, which skips both the hover refresh and the
            // repaint.
            if (Math.Abs(clamped -
                          scrollOffset) < 0.1f)
                return;

            scrollOffset =
               clamped;

            // The content moved under a still pointer, so the hovered cell is found again without
            // waiting for a mouse move.
            UpdateHover(PointToClient(
                  Cursor.Position));

            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A taller control can shrink MaxScroll below the current offset, so the offset is
            // pulled back into range here without going through ScrollTo.
            scrollOffset =
                Math.Max(
                    0f,
                    Math.Min(MaxScroll(), scrollOffset));
        }

        private float LeftPadding()
        {
            return GraphicsHelper.ScaleValue(13f);
        }
        /// <summary>
        /// Six extra scaled units are reserved for the scrollbar only while CanScroll is true, so
        /// the cell columns move left when scrolling becomes possible.
        /// </summary>
        private float RightPadding()
        {
            return GraphicsHelper.ScaleValue(13f) +
                   (CanScroll() ?
                    GraphicsHelper.ScaleValue(6f) :
                    0f);
        }
        private float BadgeWidth()
        {
            return GraphicsHelper.ScaleValue(44f);
        }
        private float ColumnGap()
        {
            return GraphicsHelper.ScaleValue(7f);
        }

        /// <summary>
        /// Example at unit scale with Width 400 and no scrollbar: available = 374. Normal mode
        /// gives 374 × 0.27 ≈ 101, which lies within 70–118. Compact mode gives (374 − 44 − 28 −
        /// 112) / 3 ≈ 63.3, which lies within 62–100.
        /// </summary>
        private float SegmentWidth()
        {
            float available =
                Width -
                LeftPadding() -
                RightPadding();

            if (compact)
            {
                return Math.Min(
                    GraphicsHelper.ScaleValue(100f),
                    Math.Max(
                        GraphicsHelper.ScaleValue(62f),
                        (available -
                       BadgeWidth() -
                       ColumnGap() * 4f -
                       GraphicsHelper.ScaleValue(112f)) /
                       3f));
            }

            return Math.Min(
                GraphicsHelper.ScaleValue(118f),
                Math.Max(GraphicsHelper.ScaleValue(70f),
                          available * 0.27f));
        }
        /// <summary>
        /// The row spans the full width. Its top is the scaled layout position minus scrollOffset,
        /// so rows above the view get negative Y.
        /// </summary>
        private RectangleF GetRowRect(RowEntry item)
        {
            return new RectangleF(0f,
                                GraphicsHelper.ScaleValue(item.Top) -
                                scrollOffset,
                                Width,
                                GraphicsHelper.ScaleValue(item.Height));
        }

        /// <summary>
        /// Cells are placed from the right edge leftwards. In normal mode column 1 sits at the
        /// right and column 0 one gap to its left. In compact mode column 2 takes the right-most
        /// slot and columns 1 and 0 shift one slot left. The X position depends only on column,
        /// never on the row.
        /// </summary>
        private RectangleF GetSegmentRect(RowEntry item, int column)
        {
            RectangleF
               row =
                GetRowRect(item);

            float
               w =
                SegmentWidth(),
               h =
                GraphicsHelper.ScaleValue(29f),
               right =
                Width -
                RightPadding() -
                w,
               current =
                compact ?
                right -
                ColumnGap() -
                w :
                right,
               mapping =
                current -
                ColumnGap() -
                w,
               left;

            switch (column)
            {
                case 1:
                    left = current;
                    break;

                case 0:
                    left = mapping;
                    break;

                default:
                    left = right;
                    break;
            }

            // The cell is centred vertically in the row, raised by one scaled unit, and made two
            // scaled units narrower than the slot so that the shadow drawn at +2 stays inside the
            // slot.
            return new RectangleF(left,
                                row.Y +
                                (row.Height -
                                 h) / 2f -
                                GraphicsHelper.ScaleValue(1f),
                                w -
                                GraphicsHelper.ScaleValue(2f),
                                h);
        }
        /// <summary>
        /// The thumb's share of the track equals the visible share of the content, with a minimum
        /// of 30 scaled units. Example: Height 300 and content 900 give a thumb of 100, a travel of
        /// 200, and at scrollOffset 300 of a MaxScroll of 600 a thumbY of 100.
        /// </summary>
        private RectangleF GetThumbRect()
        {
            float
               total =
                GraphicsHelper.ScaleValue(contentHeight),
               thumbHeight =
                Math.Max(
                    GraphicsHelper.ScaleValue(30f),
                    Height *
                    Height /
                    total),
               maxThumbY =
                Height -
                thumbHeight,
               thumbY =
                MaxScroll() <= 0f
                ? 0f
                :
                maxThumbY *
                (scrollOffset /
                 MaxScroll());

            return new RectangleF(
                Width -
                GraphicsHelper.ScaleValue(8f),
                thumbY,
                GraphicsHelper.ScaleValue(5f),
                thumbHeight);
        }

        /// <summary>
        /// Finds the segment row whose band holds the point, and the cell within it, then updates
        /// the hover fields, the cursor and HoverChanged only when something changed.
        /// </summary>
        private void UpdateHover(Point point)
        {
            int index = -1,
                picked = -1;

            // During a thumb drag, or with the point outside the client area, the result stays at
            // -1/-1, which clears any hover.
            if (ClientRectangle.Contains(
                    point) &&
                !draggingThumb)
            {
                for (int curr = 0;
                     curr <
                     rows.Count;
                     curr++)
                {
                    RowEntry item =
                        rows[curr];

                    if (item.Kind !=
                         RowKind.Segment)
                    {
                        continue;
                    }

                    RectangleF row =
                        GetRowRect(item);

                    // The band is half-open (top included, bottom excluded), so a point on a
                    // boundary between rows matches only the lower row.
                    if (point.Y <
                         row.Y ||
                         point.Y >=
                         row.Bottom)
                    {
                        continue;
                    }

                    index =
                        curr;

                    // If no cell contains the point, picked stays -1 while index still names the
                    // row, so row highlighting works between cells.
                    for (int column = 0;
                         column < VisibleColumnCount();
                         column++)
                    {
                        if (GetSegmentRect(item,
                              column)
                            .Contains(
                                point))
                        {
                            picked =
                                column;
                        }
                    }

                    break;
                }
            }

            // Repaint and cursor updates happen only on a change, which keeps ordinary mouse moves
            // inside one cell cheap.
            if (index != hoveredRow ||
                 picked != hoveredColumn)
            {
                bool
                   rowChanged =
                    index !=
                    hoveredRow;

                hoveredRow =
                    index;

                hoveredColumn =
                    picked;

                Cursor =
                    picked >=
                    0 ?
                        Cursors.Hand :
                        Cursors.Default;

                Invalidate();

                // Moving between cells of the same row repaints but does not raise HoverChanged.
                if (rowChanged)
                {
                    HoverChanged?.Invoke(
                        index < 0 ?
                        (Channel?)
                        null :
                        rows[index].Item);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (draggingThumb)
            {
                RectangleF thumb =
                    GetThumbRect();

                // Maps pointer travel to scroll range. Example: travel 200 and MaxScroll 600 mean
                // a 50 px drag moves the offset by 150 from dragStartOffset.
                float
                   travel =
                    Height -
                    thumb.Height;

                if (travel > 0f)
                {
                    ScrollTo(
                        dragStartOffset +
                        (e.Y -
                         dragStartY) /
                        travel *
                        MaxScroll());
                }

                return;
            }

            UpdateHover(e.Location);
        }

        /// <summary>
        /// Clears hover without the cursor-position check that ClearHover does.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (hoveredRow != -1)
            {
                hoveredRow =
                    -1;
                hoveredColumn =
                    -1;
                Invalidate();
                HoverChanged?.Invoke(null);
            }
        }

        /// <summary>
        /// Only left presses in the right-most 12 scaled units are handled, and only while
        /// scrolling is possible. A press on the thumb starts a drag, and a press elsewhere on the
        /// track pages by 80% of the height toward the press.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button ==
                 MouseButtons.Left &&
                 CanScroll() &&
                 e.X >=
                 Width -
                 GraphicsHelper.ScaleValue(12f))
            {
                RectangleF thumb =
                    GetThumbRect();

                // The hit test uses a fixed x at Width − 6, inside the thumb's horizontal span, so
                // only the press's vertical position decides whether it is on the thumb.
                if (thumb.Contains(new PointF(Width -
                                            GraphicsHelper.ScaleValue(6f),
                                            e.Y)))
                {
                    draggingThumb =
                        true;

                    dragStartY =
                        e.Y;

                    dragStartOffset =
                        scrollOffset;

                    // Capturing the mouse keeps move and up events coming to this control while
                    // the pointer is dragged outside it.
                    Capture =
                        true;
                }
                else
                {
                    ScrollTo(
                        scrollOffset +
                        (e.Y <
                         thumb.Y ?
                         -Height * 0.8f :
                         Height * 0.8f));
                }
            }
        }

        /// <summary>
        /// The release that ends a thumb drag returns before base.OnMouseUp, so it is not passed on
        /// to the base class.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (draggingThumb)
            {
                draggingThumb =
                    false;
                Capture =
                    false;
                return;
            }
            base.OnMouseUp(e);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // The hovered row and column only hold valid values together when the pointer is on a
            // cell, so both must be non-negative before rows is indexed.
            if (hoveredRow >= 0 &
                hoveredColumn >= 0)
            {
                SegmentClicked?.Invoke(rows[hoveredRow].Item,
                            hoveredColumn);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollByWheel(e.Delta);
        }

        /// <summary>
        /// Raises SegmentDoubleClicked for the hovered cell, if any. It can be called directly, and
        /// right-click reaches it through OnRightClicked.
        /// </summary>
        public void ActivateCurrent()
        {
            if (hoveredRow >= 0 &
                hoveredColumn >= 0)
            {
                SegmentDoubleClicked?.Invoke(rows[hoveredRow].Item,
                            hoveredColumn);
            }
        }

        /// <summary>
        /// Called on each timer tick. It repaints only when the capture blink toggled or a flash is
        /// active or just expired.
        /// </summary>
        private void AdvanceBlink()
        {
            bool changed = false;

            if (activeItem.HasValue)
            {
                // This toggle runs only while a cell is capturing; once activeItem is cleared,
                // blinkOn keeps whatever value it last had.
                if ((DateTime.Now -
                     lastBlink)
                    .TotalMilliseconds >=
                    420)
                {
                    blinkOn =
                        !blinkOn;
                    lastBlink =
                        DateTime.Now;
                    changed =
                        true;
                }
            }

            // While a flash is set, the control repaints on every tick, and the tick that clears
            // it repaints once more to remove the tint.
            if (flashItem.HasValue)
            {
                if (DateTime.Now >= flashUntil)
                    flashItem =
                        null;

                changed =
                    true;
            }

            if (changed)
                Invalidate();
        }
        /// <summary>
        /// Gives the badge label colour for a channel. Some channels have fixed colours, Option0
        /// and Option1 share one, and all others use the palette's Info colour.
        /// </summary>
        private static Color ChannelColor(Channel phys)
        {
            switch (phys)
            {
                case Channel.Option4:
                    return
                        Color.FromArgb(164,
                                     210,
                                     148);

                case Channel.Option5:
                    return
                        Color.FromArgb(244,
                                     113,
                                     115);

                case Channel.Option6:
                    return
                        Color.FromArgb(127,
                                     184,
                                     245);

                case Channel.Option7:
                    return
                        Color.FromArgb(251,
                                     227,
                                     110);

                case Channel.Option0:
                case Channel.Option1:
                    return
                        Color.FromArgb(239,
                                     201,
                                     86);

                default:
                    return
                        ThemeManager.CurrentPalette
                          .Info;
            }
        }
        /// <summary>
        /// Paints the background, then every row that overlaps the view, then the scrollbar on top
        /// of everything.
        /// </summary>
        protected override void PaintContent(Graphics g)
        {
            ThemePalette theme =
                ThemeManager.CurrentPalette;

            GraphicsHelper.FillRect(g,
                   ClientRectangle,
                   theme.Surface);

            for (int curr = 0;
                 curr < rows.Count;
                 curr++)
            {
                RowEntry item =
                    rows[curr];
                RectangleF rect =
                    GetRowRect(item);

                // Rows entirely above or below the client area are skipped; the row index is still
                // counted so hover comparisons use the right index.
                if (rect.Bottom < 0f ||
                     rect.Y >
                     Height)
                    continue;

                switch (item.Kind)
                {
                    case RowKind.Group:
                        DrawGroupRow(g,
                          item,
                          rect);
                        break;

                    case RowKind.Footer:
                        DrawColumnHeaders(g,
                          rect);
                        break;

                    case RowKind.Segment:
                        DrawSegmentRow(g,
                          item,
                          rect,
                          curr);
                        break;
                }
            }

            // The track is drawn at the thumb's x over the full height using SurfaceAlt at alpha
            // 25, and the solid thumb is drawn over it.
            if (CanScroll())
            {
                RectangleF
                   thumb =
                    GetThumbRect();

                GraphicsHelper.FillRect(g,
                     new RectangleF(
                         thumb.X,
                         0f,
                         thumb.Width,
                         Height),
                     ThemeManager.WithAlpha(
                         theme.SurfaceAlt,
                         25));

                GraphicsHelper.FillRect(g,
                       thumb,
                       theme.SurfaceAlt);
            }
        }

        /// <summary>
        /// Draws the upper-cased group title, a pill holding the group's key count, and a rule
        /// filling the rest of the row up to the right padding.
        /// </summary>
        private void DrawGroupRow(Graphics g, RowEntry item, RectangleF rect)
        {
            ThemePalette theme =
                ThemeManager.CurrentPalette;

            Font
               heading =
                FontCache.GetFont(
                    Grade.Option0,
                    16f);

            float
               baseline =
                rect.Y +
                rect.Height *
                0.62f;

            RectangleF
               textArea =
                new RectangleF(
                    LeftPadding(),
                    baseline -
                    GraphicsHelper.ScaleValue(9f),
                    Width -
                    LeftPadding() -
                    RightPadding() -
                    GraphicsHelper.ScaleValue(60f),
                    GraphicsHelper.ScaleValue(18f));

            // The code treats the returned value as the title's extent measured from the left
            // padding, and uses it to place the count pill just after the text.
            float
               end =
                GraphicsHelper.DrawAlignedText(g,
                       item.Group
                          .Title
                          .ToUpperInvariant(),
                       heading,
                       theme.SurfaceAlt,
                       textArea,
                       Kind.Option0,
                       true);

            Font
               count =
                FontCache.GetFont(
                    Grade.Option1,
                    10.5f);

            // The count is the number of keys in the group, formatted with a format string taken
            // from the localization table.
            string
               countText =
                item.Group
                     .Keys
                     .Length
                     .ToString(
                         Localization.StringTable.LoadString909());

            // Ten extra scaled units give the count text some room inside its pill.
            float
               labelw =
                GraphicsHelper.MeasureText(g,
                       countText,
                       count) +
                GraphicsHelper.ScaleValue(10f);

            RectangleF
               pill =
                new RectangleF(
                    LeftPadding() +
                    end +
                    GraphicsHelper.ScaleValue(9f),
                    baseline -
                    GraphicsHelper.ScaleValue(8f),
                    labelw,
                    GraphicsHelper.ScaleValue(16f));

            GraphicsHelper.FillBorderedRect(g,
                   pill,
                   theme.BackgroundAlt,
                   theme.SurfaceAlt,
                   Math.Max(1f,
                             GraphicsHelper.ScaleValue(1f)));

            GraphicsHelper.DrawAlignedText(g,
                   countText,
                   count,
                   theme.SurfaceAlt,
                   pill,
                   Kind.Option1,
                   false);

            float
               left =
                pill.Right +
                GraphicsHelper.ScaleValue(9f);

            // The rule is skipped when a long title pushes the pill past the right padding.
            if (left < Width - RightPadding())
            {
                GraphicsHelper.FillRect(g,
                       new RectangleF(
                           left,
                           baseline -
                           GraphicsHelper.ScaleValue(1f),
                           Width -
                           RightPadding() -
                           left,
                           Math.Max(1.5f,
                                     GraphicsHelper.ScaleValue(2f))),
                       theme.SurfaceAlt);
            }
        }

        /// <summary>
        /// Two fixed headings sit over the badge and description columns, and one heading per
        /// visible cell column is centred over that column.
        /// </summary>
        private void DrawColumnHeaders(Graphics g, RectangleF rect)
        {
            ThemePalette theme =
                ThemeManager.CurrentPalette;

            Font
               label =
                FontCache.GetFont(
                    Grade.Option6,
                    9f);

            float
               middle =
                rect.Y +
                rect.Height /
                2f;

            GraphicsHelper.DrawSpacedText(g,
                   Localization.StringTable.CachedString496(),
                   label,
                   theme.Border,
                   LeftPadding(),
                   middle,
                   GraphicsHelper.ScaleValue(1f),
                   false);

            GraphicsHelper.DrawSpacedText(g,
                   Localization.StringTable.LoadString910(),
                   label,
                   theme.Border,
                   LeftPadding() +
                   BadgeWidth() +
                   ColumnGap(),
                   middle,
                   GraphicsHelper.ScaleValue(1f),
                   false);

            // The first segment row is used only for X positions. Cell X depends only on the
            // column, so any segment row gives the same horizontal placement.
            RowEntry
               showHeader =
                rows.Find(
                    row => row.Kind == RowKind.Segment);

            for (int column = 0;
                 column < VisibleColumnCount();
                 column++)
            {
                string
                   text;

                // Column 2 uses the caller's secondaryHeader from Configure, while columns 0 and 1
                // use fixed localized strings.
                switch (column)
                {
                    case 1:
                        text = Localization.StringTable.LoadString911();
                        break;

                    case 0:
                        text = Localization.StringTable.LoadString912();
                        break;

                    default:
                        text = secondaryHeader;
                        break;
                }

                // Called with origin 0,0 and true as the last argument only for its returned
                // width, which the next call uses to centre the heading.
                float
                   width =
                    GraphicsHelper.DrawSpacedText(g,
                           text,
                           label,
                           theme.Border,
                           0f,
                           0f,
                           GraphicsHelper.ScaleValue(1f),
                           true);

                RectangleF
                   centre =
                    GetSegmentRect(showHeader,
                      column);

                GraphicsHelper.DrawSpacedText(g,
                       text,
                       label,
                       theme.Border,
                       centre.X +
                       (centre.Width -
                        width) /
                       2f,
                       middle,
                       GraphicsHelper.ScaleValue(1f),
                       false);
            }
        }

        /// <summary>
        /// Draws one binding row: background and left accent, separator, badge, description, then
        /// each visible cell. Column 2 goes to DrawSecondarySegment.
        /// </summary>
        private void DrawSegmentRow(Graphics g, RowEntry item, RectangleF rect, int index)
        {
            ThemePalette theme =
                ThemeManager.CurrentPalette;

            // A row counts as hovered when the pointer is on it or when it matches linkedItem from
            // SetHoveredItem.
            bool
               flashing =
                flashItem.HasValue &&
                flashItem.Value.Equals(item.Item),
               hovered =
                index ==
                hoveredRow ||
                linkedItem.HasValue &&
                linkedItem.Value ==
                item.Item;

            // The flash tint wins over the hover tint, though both cases draw the left accent bar
            // below.
            if (flashing)
            {
                GraphicsHelper.FillRect(g,
                       rect,
                       theme.MutedAlt);
            }
            else if (hovered)
            {
                GraphicsHelper.FillRect(g,
                       rect,
                       theme.Muted);
            }

            // A one-pixel line at the top edge of each segment row separates it from the row
            // above.
            GraphicsHelper.FillRect(g,
                   new RectangleF(
                       0f,
                       rect.Y,
                       Width,
                       Math.Max(
                           1f,
                           GraphicsHelper.ScaleValue(1f))),
                   theme.Link);

            if (flashing ||
                 hovered)
            {
                GraphicsHelper.FillRect(g,
                       new RectangleF(
                           0f,
                           rect.Y,
                           GraphicsHelper.ScaleValue(4f),
                           rect.Height),
                       theme.BorderAlt);
            }

            KeyDefinition
               descriptor =
                KeyTable.GetInfo(item.Item);

            // The badge is a fixed-size block, 28 scaled units high, centred vertically at the
            // left padding.
            RectangleF
               pill =
                new RectangleF(
                    LeftPadding(),
                    rect.Y +
                    (rect.Height -
                     GraphicsHelper.ScaleValue(28f)) /
                    2f,
                    BadgeWidth(),
                    GraphicsHelper.ScaleValue(28f));

            GraphicsHelper.FillRect(g,
                   pill,
                   theme.DangerAlt);

            DrawBadgeLabel(g,
              descriptor.Label,
              pill,
              ChannelColor(item.Item));

            float
               labx =
                LeftPadding() +
                BadgeWidth() +
                ColumnGap();

            RectangleF
               bz =
                GetSegmentRect(item,
                  0);

            // The description fills the space between the badge and one gap before column 0,
            // wherever column 0 ends up in the current mode.
            GraphicsHelper.DrawAlignedText(g,
                   descriptor.Description,
                   FontCache.GetFont(
                       Grade.Option6,
                       11.5f),
                   theme.SurfaceAlt,
                   new RectangleF(
                       labx,
                       rect.Y,
                       bz.X -
                       ColumnGap() -
                       labx,
                       rect.Height),
                   Kind.Option0,
                   true);

            // Compact mode uses a smaller font so that labels fit the narrower cells.
            float
               font =
                compact ?
                    11.5f :
                    13f;

            for (int column = 0;
                 column < VisibleColumnCount();
                 column++)
            {
                RectangleF
                   area =
                    GetSegmentRect(item,
                      column);

                if (column == 2)
                {
                    DrawSecondarySegment(g,
                       item,
                       area,
                       index);
                    continue;
                }

                // Requires primaryTable to have a row for every channel value and at least two
                // entries per row. This is read only for columns 0 and 1.
                int
                   action =
                    primaryTable[(int)item.Item][
                        column];

                bool
                   capturing =
                    activeItem.HasValue &&
                    activeItem.Value ==
                    item.Item &&
                    activeColumn ==
                    column;

                bool
                   buttonHovered =
                    index ==
                    hoveredRow &&
                    column ==
                    hoveredColumn;

                float
                   offset =
                    GraphicsHelper.ScaleValue(2f);

                // A shadow offset by two scaled units is drawn first so that the bordered cell
                // drawn after it sits on top.
                GraphicsHelper.FillRect(g,
                       new RectangleF(
                           area.X +
                           offset,
                           area.Y +
                           offset,
                           area.Width,
                           area.Height),
                       capturing ?
                           theme.SurfaceAlt :
                           theme.SelectedAlt);

                Color border,
                      fore;

                string text;

                // Precedence is capture first, then an empty binding (action 0), then the named
                // action. Hover changes only the border colour in the last two cases.
                if (capturing)
                {
                    border =
                        blinkOn ?
                            theme.SurfaceAlt :
                            theme.BorderAlt;

                    fore =
                        blinkOn ?
                            theme.IsDark ?
                                Color.FromArgb(24,
                                             22,
                                             19) :
                                theme.Surface :
                            theme.TextInverse;

                    text =
                        Localization.StringTable.LoadString913();
                }
                else if (action ==
                          0)
                {
                    border =
                        buttonHovered ?
                            theme.Selected :
                            theme.Focus;

                    fore =
                        theme.FocusAlt;

                    text =
                        Localization.StringTable.GetText170();
                }
                else
                {
                    border =
                        buttonHovered ?
                            theme.Selected :
                            theme.PressedAlt;

                    fore =
                        theme.SurfaceAlt;

                    text =
                        KeyNames.DescriptionOf(action);
                }

                GraphicsHelper.FillBorderedRect(g,
                       area,
                       border,
                       theme.SurfaceAlt,
                       Math.Max(1f,
                                 GraphicsHelper.ScaleValue(1.5f)));

                GraphicsHelper.DrawAlignedText(g,
                       text,
                       FontCache.GetFont(
                           Grade.Option1,
                           font),
                       fore,
                       RectangleF.Inflate(
                           area,
                           -GraphicsHelper.ScaleValue(5f),
                           0f),
                       Kind.Option1,
                       true);
            }
        }
        /// <summary>
        /// Draws column 2 for a row, using the same shadow, border and capture blink scheme as
        /// DrawSegmentRow but with its own text rules and a font that shrinks to fit.
        /// </summary>
        private void DrawSecondarySegment(Graphics g, RowEntry item, RectangleF rect, int index)
        {
            ThemePalette theme =
                ThemeManager.CurrentPalette;

            bool
               capturing =
                activeItem.HasValue &&
                activeItem.Value ==
                item.Item &&
                activeColumn ==
                2;

            bool
               hovered =
                index ==
                hoveredRow &&
                hoveredColumn ==
                2;

            float
               offset =
                GraphicsHelper.ScaleValue(2f);

            string
               text;

            Color
               border,
               fore;

            // Requires secondaryTable to have a row for every channel value with at least two
            // entries.
            int[]
               display =
                secondaryTable[(int)item.Item];

            bool
               physical =
                HasItemLabel(item.Item);

            // Precedence: capture first, then an item label from itemLabelFormatter, then an empty
            // pair (both 0), then the formatted values. The left bumper shows its own empty-state text
            // while leftBumperOnAxis is set.
            if (capturing)
            {
                border =
                    blinkOn ?
                        theme.SurfaceAlt :
                        theme.BorderAlt;

                fore =
                    blinkOn ?
                        theme.IsDark ?
                            Color.FromArgb(24,
                                         22,
                                         19) :
                            theme.Surface :
                        theme.TextInverse;

                text =
                    Localization.StringTable.LoadString914() +
                    secondaryHeader +
                    Localization.StringTable.LoadString773();
            }
            else if (physical)
            {
                border =
                    hovered ?
                        theme.Selected :
                        theme.BackgroundAlt;

                fore =
                    theme.Border;

                text =
                    itemLabelFormatter(item.Item);
            }
            else if (display[0] ==
                      0 &&
                      display[1] ==
                      0)
            {
                border =
                    hovered ?
                        theme.Selected :
                        theme.Focus;

                bool
                   bumperOnAxis =
                    item.Item ==
                    Channel.Option8 &&
                    leftBumperOnAxis;

                fore =
                    bumperOnAxis ?
                        theme.Border :
                        theme.FocusAlt;

                text =
                    bumperOnAxis ?
                        Localization.StringTable.LoadString915() :
                        Localization.StringTable.GetText170();
            }
            else
            {
                border =
                    hovered ?
                        theme.Selected :
                        theme.PressedAlt;

                fore =
                    theme.SurfaceAlt;

                // Example: a pair (3, 0) shows only valueFormatter(3), while (3, 5) shows both
                // formatted values joined by the localized separator.
                text =
                    display[1] !=
                        0 ?
                    valueFormatter(
                        display[0]) +
                    Localization.StringTable.LoadString916() +
                    valueFormatter(
                        display[1]) :
                    valueFormatter(
                        display[0]);
            }

            GraphicsHelper.FillRect(g,
                   new RectangleF(
                       rect.X +
                       offset,
                       rect.Y +
                       offset,
                       rect.Width,
                       rect.Height),
                   capturing ?
                       theme.SurfaceAlt :
                       theme.SelectedAlt);

            GraphicsHelper.FillBorderedRect(g,
                   rect,
                   border,
                   theme.SurfaceAlt,
                   Math.Max(1f,
                             GraphicsHelper.ScaleValue(1.5f)));

            float
               size =
                11.5f;

            // Shrinks the font half a point at a time until the text fits ten scaled units inside
            // the cell, stopping at 8.5. Example: text that first fits at 10.5 takes two steps
            // from 11.5. Text still too wide at 8.5 is drawn at 8.5.
            while (size > 8.5f &&
                    GraphicsHelper.MeasureText(
                        g,
                        text,
                        FontCache.GetFont(
                            Grade.Option1,
                            size)) >
                    rect.Width -
                    GraphicsHelper.ScaleValue(10f))
            {
                size -=
                    .5f;
            }

            GraphicsHelper.DrawAlignedText(g,
                   text,
                   FontCache.GetFont(
                       Grade.Option1,
                       size),
                   fore,
                   RectangleF.Inflate(
                       rect,
                       -GraphicsHelper.ScaleValue(5f),
                       0f),
                   Kind.Option1,
                   true);
        }

        /// <summary>
        /// Draws a badge label centred in rect. A trailing arrow character is removed from the text
        /// and drawn as a rotated arrow marker after it.
        /// </summary>
        private static void DrawBadgeLabel(Graphics g, string label, RectangleF rect, Color fore)
        {
            int d = -1;

            string text =
                label;

            // Only the last character is checked. An up, right, down or left arrow maps d to 0, 1,
            // 2 or 3, which is the direction value passed to DrawRotatedArrow, and -1 means no
            // marker.
            if (label.Length > 0)
            {
                char last =
                    label[
                        label.Length -
                        1];

                if (last == '\u2191')
                {
                    d = 0;
                }
                else if (last == '\u2192')
                {
                    d = 1;
                }
                else if (last == '\u2193')
                {
                    d = 2;
                }
                else if (last == '\u2190')
                {
                    d = 3;
                }

                if (d >= 0)
                {
                    text = label
                           .Substring(0,
                                      label.Length -
                                      1)
                           .Trim();
                }
            }

            // Labels longer than three characters after trimming use the smaller size so they fit
            // the fixed-width badge.
            Font
               labelFont =
                FontCache.GetFont(
                    Grade.Option0,
                    text.Length > 3 ?
                        12.5f :
                        15f);

            // The text, gap and marker are centred as one group. Example at unit scale: a 44-wide
            // badge with 20 px of text and a marker leaves (44 − 20 − 10 − 3) / 2 = 5.5 on each
            // side.
            float
               textWidth =
                GraphicsHelper.MeasureText(
                    g,
                    text,
                    labelFont),
               markerWidth =
                d >= 0 ?
                    GraphicsHelper.ScaleValue(10f) :
                    0f,
               gap =
                d >= 0 ?
                    GraphicsHelper.ScaleValue(3f) :
                    0f,
               left =
                rect.X +
                (rect.Width -
                 textWidth -
                 markerWidth -
                 gap) / 2f;

            GraphicsHelper.DrawAlignedText(g,
                   text,
                   labelFont,
                   fore,
                   new RectangleF(
                       left,
                       rect.Y,
                       textWidth +
                       1f,
                       rect.Height),
                   Kind.Option0,
                   false);

            if (d >= 0)
            {
                // The arrow is centred within the marker's ten-unit slot, halfway down the badge.
                GraphicsHelper.DrawRotatedArrow(g,
                       left +
                       textWidth +
                       gap +
                       markerWidth /
                       2f,
                       rect.Y +
                       rect.Height /
                       2f,
                       GraphicsHelper.ScaleValue(4.5f),
                       fore,
                       Math.Max(1.4f,
                                 GraphicsHelper.ScaleValue(1.8f)),
                       d);
            }
        }

        /// <summary>
        /// The timer was started in the constructor, so disposing it here stops the ticks that
        /// would otherwise keep calling Invalidate.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                blinkTimer.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Forwards every timer tick to AdvanceBlink.
        /// </summary>
        private void OnBlinkTimerTick(object sender,
                             EventArgs e)
        {
            AdvanceBlink();
        }

        private void OnRightClicked(object sender,
                             EventArgs e)
        {
            ActivateCurrent();
        }

        /// <summary>
        /// One laid-out line of the list. Top and Height are unscaled, and Item is meaningful only
        /// for Segment rows.
        /// </summary>
        private sealed class RowEntry
        {
            public RowKind Kind;

            public KeyGroup Group;

            public Channel Item;

            public float Top,
                        Height;
        }

        /// <summary>
        /// Group draws a heading, Footer draws column headers, and Segment draws a key's badge and
        /// cells; only Segment rows can be hovered.
        /// </summary>
        private enum RowKind
        {
            Group,

            Footer,

            Segment
        }
    }
}
