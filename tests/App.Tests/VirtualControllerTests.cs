/*
 * Checks VirtualController through its environment switches. VIGEM_STUB_LOG names a file that gets
 * one line per submitted state, and VIGEM_STUB_BUS set to "absent" makes the connection fail with
 * a notice. Each switch is set before TryConnect and cleared in finally, so later tests see the
 * defaults.
 */
using System;
using System.IO;
using App;
using Localization;
using Nefarius.ViGEm.Client.Targets;
using Xunit;

public class VirtualControllerTests
{
    [Fact]
    public void SubmittedStateReachesThePadInItsSlots()
    {
        string log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("VIGEM_STUB_LOG", log);
        try
        {
            // A successful connect must report Mode.Option0 and no detail text.
            using (VirtualController pad = VirtualController.TryConnect(out Mode mode, out string detail))
            {
                Assert.Equal(Mode.Option0, mode);
                Assert.Null(detail);
                var state = new Hotspot { Flags = 0x1010, LeftX = -32767, LeftY = 1200, RightX = -5, RightY = 32767, LeftTrigger = 40, RightTrigger = 255 };
                Assert.True(pad.SubmitState(state));
            }
            // The first logged line lists every field of the Hotspot in order, with the flags as
            // four hex digits.
            Assert.Equal("buttons=0x1010 lx=-32767 ly=1200 rx=-5 ry=32767 lt=40 rt=255", File.ReadAllLines(log)[0]);
        }
        finally
        {
            Environment.SetEnvironmentVariable("VIGEM_STUB_LOG", null);
            File.Delete(log);
        }
    }

    [Fact]
    public void AMissingBusReportsTheDriverNotice()
    {
        Environment.SetEnvironmentVariable("VIGEM_STUB_BUS", "absent");
        try
        {
            // With the bus absent there is no pad: Mode.Option1 comes back, and the detail is the
            // text from LoadString775.
            Assert.Null(VirtualController.TryConnect(out Mode mode, out string detail));
            Assert.Equal(Mode.Option1, mode);
            Assert.Equal(StringTable.LoadString775(), detail);
        }
        finally
        {
            Environment.SetEnvironmentVariable("VIGEM_STUB_BUS", null);
        }
    }

    [Fact]
    public void RumbleFromTheGameReachesTheCallback()
    {
        using (VirtualController pad = VirtualController.TryConnect(out _, out _))
        {
            byte large = 0, small = 0;
            pad.RumbleCallback = (l, s) => { large = l; small = s; };
            // Feedback of 200 and 30 must reach the callback as its first and second argument.
            Xbox360Controller.LastConnected.SendFeedback(200, 30);
            Assert.Equal((200, 30), (large, small));
            // A failing callback stays inside the pad's event.
            pad.RumbleCallback = (l, s) => throw new InvalidOperationException();
            // The test passes only if the exception thrown by the callback does not reach this
            // call.
            Xbox360Controller.LastConnected.SendFeedback(1, 1);
        }
    }
}
