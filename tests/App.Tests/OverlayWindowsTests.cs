/*
 * Checks the overlay windows and the card drawing. The first test calls hide and reset before
 * anything is shown and again after show calls that are expected to throw, so both paths must stay
 * harmless. The second test builds the popup rows from a controller state through MainWindow,
 * measures the bitmap DrawCard makes at every Rank, and checks how Zoom turns the view size, scale
 * and maxScale into a drawing factor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using App;
using Xunit;

public class OverlayWindowsTests
{
    [Fact]
    public void NothingShownMeansNothingToHide()
    {
        // Both windows are disposed by the using blocks even after their show calls have thrown.
        using (var toast = new FadeToast())
        using (var card = new InfoPopup())
        {
            toast.HideIfExpired();
            card.Reset();
            // Without a layered-window compositor the show fails; the timer's calls still pass.
            var area = new Rectangle(0, 0, 1280, 720);
            Assert.ThrowsAny<Exception>(() => toast.ShowToast(area, "on", true));
            // Scale 90 with maxScale 100, no rows and an empty note; the call is expected to fail
            // just as the toast does.
            Assert.ThrowsAny<Exception>(() => card.ShowCard(area, Rank.Option0, true, 90, 100, new List<LocalizedStrings>(), "mode", ""));
            toast.HideIfExpired();
            card.Reset();
        }
    }

    [Fact]
    public void TheCardShowsTheWindowsRowsAtEachDetailLevelAndSize()
    {
        using (var window = new MainWindow())
        {
            // Flags 0x1000 with the right trigger fully down must make row 3 and row 0 active out
            // of twelve rows.
            var rows = (List<LocalizedStrings>)window.Call("BuildPopupRows", new Hotspot { Flags = 0x1000, RightTrigger = 255 });
            Assert.Equal(12, rows.Count);
            Assert.True(rows[0].isActive);                 // the accelerator is pressed
            Assert.True(rows[3].isActive);                 // and A
            Assert.False(rows[1].isActive);

            var sizes = new Dictionary<Rank, Size>();
            // Each Rank's card is drawn at scale 1 and disposed once its Size is recorded.
            foreach (Rank rank in Enum.GetValues(typeof(Rank)))
                using (Bitmap card = InfoPopup.DrawCard(rank, 1f, rows, "mode", "note"))
                    sizes[rank] = card.Size;
            // Every row, then without names, then the driving rows alone.
            Assert.True(sizes[Rank.Option0].Width > sizes[Rank.Option1].Width);
            Assert.Equal(sizes[Rank.Option0].Height, sizes[Rank.Option1].Height);
            // Option2 must be shorter than Option0 but as wide, so it drops rows and keeps names.
            Assert.True(sizes[Rank.Option2].Height < sizes[Rank.Option0].Height);
            Assert.Equal(sizes[Rank.Option2].Width, sizes[Rank.Option0].Width);
            Assert.Equal(sizes[Rank.Option3].Width, sizes[Rank.Option1].Width);

            // Scale sets the size, with the game view's height when showOverlay is on; maxScale caps it.
            var hd = new Rectangle(0, 0, 1920, 1080);
            // At 1080 high a scale of 90 gives 0.9; the 540-high view halves it to 0.45, and with
            // showOverlay off the height is ignored. At 2160 high the scale would double to 1.8,
            // but a maxScale of 120 holds it at 1.2.
            Assert.Equal(0.9f, InfoPopup.Zoom(hd, true, 90, 100), 3);
            Assert.Equal(0.45f, InfoPopup.Zoom(new Rectangle(0, 0, 960, 540), true, 90, 100), 3);
            Assert.Equal(0.9f, InfoPopup.Zoom(new Rectangle(0, 0, 960, 540), false, 90, 100), 3);
            Assert.Equal(1.2f, InfoPopup.Zoom(new Rectangle(0, 0, 3840, 2160), true, 90, 120), 3);
            // Scale 45 against 90 must give a card about half as wide; the range allows for
            // rounding in the drawn sizes.
            using (Bitmap small = InfoPopup.DrawCard(Rank.Option0, InfoPopup.Zoom(hd, true, 45, 100), rows, "mode", ""))
            using (Bitmap large = InfoPopup.DrawCard(Rank.Option0, InfoPopup.Zoom(hd, true, 90, 100), rows, "mode", ""))
                Assert.InRange(large.Width / (double)small.Width, 1.9, 2.1);
        }
    }
}
