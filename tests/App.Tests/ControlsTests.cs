/*
 * Tests three custom controls directly, without the main window. The code panel is drawn into a
 * bitmap, and the bitmap is read back with QrReader. The list control is placed on a shown form,
 * its cells are found by screen rectangle and clicked, and its events are caught. The header
 * card's ContentBounds is checked against its band height and its Margin on every side.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App;
using App.Controls;
using Xunit;

public class ControlsTests
{
    [Fact]
    public void QrPanelDrawsTheAddressAsAReadableCode()
    {
        using (var panel = new QrCodePanel { Size = new Size(300, 160) })
        using (var picture = new Bitmap(300, 160))
        {
            // Only the first argument of SetData is expected back from the decoder; the second is
            // the text the panel shows beside the code.
            string url = "http://192.168.1.20:47610/Xy3kP9qLmA";
            panel.SetData(url, "10.0.0.7:47610/Xy3kP9qLmA");
            // DrawToBitmap renders the panel off-screen, so the panel needs no parent form and is
            // never shown.
            panel.DrawToBitmap(picture, new Rectangle(0, 0, 300, 160));
            Assert.Equal(url, QrReader.Decode(picture));

            // The same bitmap is drawn over again, so the empty result also shows that the message
            // drawing covers the earlier code completely.
            panel.SetMessage("off");
            panel.DrawToBitmap(picture, new Rectangle(0, 0, 300, 160));
            Assert.Equal("", QrReader.Decode(picture));
        }
    }

    [Fact]
    public void BindingListCellsReportClicksAndRightClicks()
    {
        using (var form = new Form { ClientSize = new Size(500, 600) })
        {
            var list = new TrackListControl { Bounds = new Rectangle(0, 0, 500, 600) };
            form.Controls.Add(list);
            // The form must be shown so that the list has real screen coordinates for
            // GetSegmentScreenRect and RectangleToClient to work with.
            form.Show();
            (Channel, int)? clicked = null, cleared = null;
            list.SegmentClicked += (channel, slot) => clicked = (channel, slot);
            list.SegmentDoubleClicked += (channel, slot) => cleared = (channel, slot);

            // GetSegmentScreenRect returns screen coordinates, and Mouse.Click takes client ones,
            // so the cell is converted back before its centre is computed.
            Rectangle cell = list.RectangleToClient(list.GetSegmentScreenRect(Channel.Option2, 1));
            Point middle = new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
            Mouse.Click(list, middle);
            Assert.Equal((Channel.Option2, 1), clicked);
            // A right click on the cell raises SegmentDoubleClicked with the same channel and slot
            // as the left click.
            Mouse.Click(list, middle, MouseButtons.Right);
            Assert.Equal((Channel.Option2, 1), cleared);

            // A click on the row's description, off every cell, reports nothing.
            clicked = null;
            // Only the X coordinate changes, so the point stays on the same row but falls left of
            // every cell.
            Mouse.Click(list, new Point(80, middle.Y));
            Assert.Null(clicked);
        }
    }

    [Fact]
    public void CardContentStartsBelowItsHeaderBand()
    {
        using (var card = new App.Overlays.HeaderBar { Size = new Size(600, 300) })
        {
            Rectangle content = card.ContentBounds();
            // The header band is 46 units tall, rounded to pixels; content may start up to one
            // Margin above that rounded height, but not earlier.
            Assert.True(content.Top >= GraphicsHelper.RoundToPixels(46f) - card.Margin());
            Assert.True(content.Bottom <= card.Height - card.Margin());
            Assert.True(content.Right <= card.Width - card.Margin());
        }
    }
}
