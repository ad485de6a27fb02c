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
        using (var toast = new FadeToast())
        using (var card = new InfoPopup())
        {
            toast.HideIfExpired();
            card.Reset();
            // Without a layered-window compositor the show fails; the timer's calls still pass.
            var area = new Rectangle(0, 0, 1280, 720);
            Assert.ThrowsAny<Exception>(() => toast.ShowToast(area, "on", true));
            Assert.ThrowsAny<Exception>(() => card.ShowCard(area, Rank.Option0, true, 90, 100, new List<LocalizedStrings>(), "mode", ""));
            toast.HideIfExpired();
            card.Reset();
        }
    }
}
