/*
 * Runs the input code against a real X display, driven with xdotool and a GameWindow.
 * ProcessMonitor must track the focused window, pass held keys to the pad only while the game is
 * in front, and move the cursor into the game when mouse steering is on. Joystick must list and
 * read a wheel described in the key=value file that WINMM_STUB_DEVICE names. MainWindow.Until
 * re-checks a condition, and each test needs it to become true, since the monitor and the display
 * act on their own time.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using App;
using Xunit;

public class Win32StandInTests
{
    [Fact]
    public void AHeldKeyReachesThePadWhileTheGameIsInFront()
    {
        string log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("VIGEM_STUB_LOG", log);
        // The pad is made before the try block so that finally can dispose it after the monitor.
        VirtualController pad = VirtualController.TryConnect(out _, out _);
        var monitor = new ProcessMonitor(Settings.Create());
        try
        {
            using (var game = new GameWindow())
            {
                // The sink is set before Start, and the check below expects the first logged line
                // to be neutral.
                monitor.SetSink(pad);
                monitor.Start();
                // Keys are sent only once the game is known to be in front.
                Assert.True(MainWindow.Until(() => monitor.isForeground));
                // Space is the A button in the default layout.
                GameWindow.Run("xdotool", "keydown space sleep 0.4 keyup space");
                const string Pressed = "buttons=0x1000 lx=0 ly=0 rx=0 ry=0 lt=0 rt=0";
                const string Neutral = "buttons=0x0000 lx=0 ly=0 rx=0 ry=0 lt=0 rt=0";
                // Neutral while nothing is held, A while Space is, then neutral again.
                Assert.True(MainWindow.Until(() =>
                {
                    string[] lines = File.ReadAllLines(log);
                    int pressed = Array.IndexOf(lines, Pressed);
                    // The press must come after at least one line, so pressed > 0, with the first
                    // line neutral and a neutral line somewhere after the press.
                    return pressed > 0 && lines[0] == Neutral && lines.Skip(pressed + 1).Contains(Neutral);
                }));
            }
        }
        finally
        {
            monitor.Dispose();
            pad.Dispose();
            Environment.SetEnvironmentVariable("VIGEM_STUB_LOG", null);
            File.Delete(log);
        }
    }

    [Fact]
    public void ForegroundFollowsTheFocusedWindow()
    {
        var monitor = new ProcessMonitor(Settings.Create());
        try
        {
            monitor.Start();
            using (var game = new GameWindow())
            {
                Assert.True(MainWindow.Until(() => monitor.isForeground));
                // The monitor's window handle, as a decimal number, must equal the game window's
                // id.
                Assert.Equal(game.Id, ((long)monitor.ForegroundWindow).ToString());
            }
            // With the game gone, focus returns to the root: no window is in front.
            Assert.True(MainWindow.Until(() => !monitor.isForeground));
        }
        finally
        {
            monitor.Dispose();
        }
    }

    static (int X, int Y) Cursor()
    {
        string[] at = GameWindow.Run("xdotool", "getmouselocation --shell").Split('\n');
        // xdotool's --shell output puts "X=" and "Y=" on the first two lines; Substring(2) drops
        // those prefixes.
        return (int.Parse(at[0].Substring(2)), int.Parse(at[1].Substring(2)));
    }

    [Fact]
    public void MouseSteeringLocksTheCursorToTheGame()
    {
        var monitor = new ProcessMonitor(Settings.Create());    // the cursor lock is on by default
        try
        {
            using (var game = new GameWindow())
            {
                GameWindow.Run("xdotool", "mousemove 400 300");
                // Mouse steering is turned on before Start, so the lock applies from the monitor's
                // first pass.
                monitor.SetLeft(true);        // F7, mouse steering
                monitor.Start();
                // xlogo's 100 x 100 window sits at the top left: the cursor goes to its centre.
                Assert.True(MainWindow.Until(() => Cursor() != (400, 300)));
                // The window's centre is 50, 50; the range allows for window decorations and
                // placement.
                Assert.InRange(Cursor().X, 45, 56);
                Assert.InRange(Cursor().Y, 45, 56);
            }
        }
        finally
        {
            monitor.Dispose();
        }
    }

    [Fact]
    public void TheWheelIsListedAndReadFromItsFile()
    {
        string file = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("WINMM_STUB_DEVICE", file);
        try
        {
            // Axes are given as min,max,value; pressed lists button numbers; pov is in hundredths
            // of a degree.
            File.WriteAllText(file, "vendor=3767\nproduct=256\nname=Test wheel\nbuttons=12\nx=0,65535,32767\ny=0,1023,1023\nz=0,1023,0\npressed=1,12\npov=9000\n");
            JoystickInfo wheel = Joystick.GetDevices().Single();
            Assert.Equal((3767, 256, 12), (wheel.ManufacturerId, wheel.ProductId, wheel.ButtonCount));
            // Only the three axes in the file are present.
            Assert.Equal(new[] { true, true, true, false, false, false }, wheel.AxisPresent);
            Assert.Equal(1023, wheel.AxisMax[1]);
            // Index 4 is an absent axis, so it gets the default range of 65535.
            Assert.Equal(65535, wheel.GetAxisRange(4));    // an absent axis gets the full range

            Assert.True(Joystick.TryGetState(wheel.Id, out JoystickState state));
            Assert.Equal((32767, 1023, 0), (state.X, state.Y, state.Z));
            // Pressed buttons come first, then the hat direction, with 9000 read as PovEast.
            Assert.Equal(new[] { 1, 12, PovDirections.PovEast }, state.GetPressedButtons());

            // The file is read again on every call: the wheel turns.
            File.WriteAllText(file, "vendor=3767\nproduct=256\nx=0,65535,100\n");
            // The rewritten file has no pov line, so Pov is -1. FindDeviceId must match the same
            // wheel by vendor and product.
            Assert.True(Joystick.TryGetState(wheel.Id, out state));
            Assert.Equal(100, state.X);
            Assert.Equal(-1, state.Pov);
            Assert.Equal(wheel.Id, Joystick.FindDeviceId(3767, 256));

            File.Delete(file);
            // With the file gone no device is listed; the later Delete in finally is harmless,
            // since File.Delete does not throw for a missing file.
            Assert.Empty(Joystick.GetDevices());
        }
        finally
        {
            Environment.SetEnvironmentVariable("WINMM_STUB_DEVICE", null);
            File.Delete(file);
        }
    }
}
