/*
 * End-to-end tests that build the whole MainWindow and drive it as a user would. They send hotkeys
 * to a game window through xdotool, click tray menu items and buttons, answer modal dialogs, and
 * feed in a stub joystick described by a file. State is read back through Get, Field, Call, Config
 * and the ProcessMonitor. The mapping loop works asynchronously, so MainWindow.Until polls each
 * condition instead of checking it once. The dialog steps given to WhenOpen are registered before
 * the click that opens the dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App;
using App.Controls;
using Xunit;

public class MainFormJobsTests
{
    /// <summary>
    /// Presses and releases the key with a 0.1 second hold between, so the key arrives as a real
    /// keystroke in the window that has focus.
    /// </summary>
    static void Key(string key) => GameWindow.Run("xdotool", "keydown " + key + " sleep 0.1 keyup " + key);

    [Fact]
    public void HotkeysInTheGameSwitchMappingModesAndOverlay()
    {
        using (var window = new MainWindow())
        using (var game = new GameWindow())
        {
            ProcessMonitor monitor = window.Monitor;
            // Hotkeys are sent only after the monitor sees the game window in front.
            Assert.True(MainWindow.Until(() => monitor.isForeground));
            // The first F8 turns mapping off, as shown by the status link; the second turns it
            // back on.
            Key("F8");
            Assert.True(MainWindow.Until(() => !window.Get<App.Overlays.ActionLink>("statusLink").IsOn));
            Key("F8");
            Assert.True(MainWindow.Until(() => monitor.isEnabled));
            Key("F9");   // next overlay detail level, which also turns the overlay on
            Assert.True(MainWindow.Until(() => window.Config.Quality == 1 && window.Config.EnableFilter));
            Key("F5");   // overlay off again
            Assert.True(MainWindow.Until(() => !window.Config.EnableFilter));
            Key("F7");   // mouse steering, shown on its switch and kept
            // After F7, both the primaryToggle switch and the saved EnableSecondary setting must
            // show the change.
            Assert.True(MainWindow.Until(() => window.Get<ToggleSwitch>("primaryToggle").IsOn && window.Config.EnableSecondary));
            Key("F6");   // direct mode replaces mouse steering
            // F6 turns on secondaryToggle and clears leftToggled, so the two modes exclude each
            // other.
            Assert.True(MainWindow.Until(() => window.Get<ToggleSwitch>("secondaryToggle").IsOn && !monitor.leftToggled));
        }
    }

    [Fact]
    public void TheTrayMenuDrivesTheWindowMappingAndOverlay()
    {
        using (var window = new MainWindow())
        {
            // The tray items are reached by position: item 2 switches mapping, item 3 switches the
            // overlay, and item 0 shows the window.
            ToolStripItemCollection tray = window.Get<NotifyIcon>("trayIcon").ContextMenuStrip.Items;
            tray[2].PerformClick();
            Assert.False(window.Monitor.isEnabled);
            tray[3].PerformClick();
            Assert.True(window.Config.EnableFilter);
            // The overlay item sets EnableFilter in the settings and also sets altToggled on the
            // monitor.
            Assert.True(window.Monitor.altToggled);

            // Closing hides the window to the tray; the tray shows it again.
            window.Form.Close();
            // Close only hides the form; the window object stays alive, so the tray can show the
            // form again.
            Assert.False(window.Form.Visible);
            tray[0].PerformClick();
            Assert.True(window.Form.Visible);
        }
    }

    [Fact]
    public void AProfileIsSavedAsNamedThenSavedRevertedAndDeleted()
    {
        using (var window = new MainWindow())
        {
            // Path.Combine throws when XDG_CONFIG_HOME is unset, so the test environment must
            // provide it. The expected file name comes from the same MakeSafeFileName the app
            // uses.
            string file = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), KeyProfile.MakeSafeFileName("Rally"));
            // Two prompt steps: a blank name is confirmed first, then "Rally".
            MainWindow.WhenOpen<ModalForm>(
                (dialog => true, dialog => { MainWindow.Field<TextBox>(dialog, "inputBox").Text = " "; Mouse.Click(MainWindow.Field<TextButton>(dialog, "confirmButton")); }),
                // An empty name is refused: the same prompt is still open for the next step.
                (dialog => true, dialog => { MainWindow.Field<TextBox>(dialog, "inputBox").Text = "Rally"; Mouse.Click(MainWindow.Field<TextButton>(dialog, "confirmButton")); }));
            Mouse.Click(window.Get<TextButton>("newProfileButton"));
            // Creating the profile writes its file at once, with the name taken from the prompt.
            Assert.Equal("Rally", KeyProfile.Parse(File.ReadAllText(file), "").ProfileName);
            Assert.Equal("Rally", window.Get<KeyProfile>("activeProfile").ProfileName);

            // A change, saved into the profile's file.
            window.Call("AssignKey", Channel.Option7, 1, (int)Keys.Y);
            // The change must enable the save button before it is clicked.
            Assert.True(window.Get<TextButton>("saveProfileButton").Enabled);
            Mouse.Click(window.Get<TextButton>("saveProfileButton"));
            Assert.Equal((int)Keys.Y, KeyProfile.Parse(File.ReadAllText(file), "").Bindings[7][1]);

            // Another change, reverted to the saved profile.
            window.Call("AssignKey", Channel.Option7, 1, (int)Keys.U);
            // The footer's SecondaryButton reloads the saved profile, so Config.Sections returns
            // to Y and drops the unsaved U.
            Mouse.Click(window.Get<App.Overlays.CaptionBar>("bindingsFooter").SecondaryButton);
            Assert.Equal((int)Keys.Y, window.Config.Sections[7][1]);

            // Delete asks first.
            MainWindow.WhenOpen<ModalForm>((dialog => true, dialog => Mouse.Click(MainWindow.Field<TextButton>(dialog, "confirmButton"))));
            Mouse.Click(window.Get<TextButton>("deleteProfileButton"));
            Assert.False(File.Exists(file));
            // After the file is deleted, no profile remains active.
            Assert.Null(window.Get<KeyProfile>("activeProfile"));
        }
    }

    [Fact]
    public void APadPartLightsAndRevealsItsBindingRow()
    {
        using (var window = new MainWindow())
        {
            var car = window.Get<CarPanel>("carPanel");
            var list = window.Get<TrackListControl>("bindingList");
            // The private static LeftStickCenter and the private ToScreen are read by reflection,
            // so renaming either one or changing its signature breaks this test.
            var centre = (PointF)typeof(CarPanel).GetField("LeftStickCenter", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var onScreen = (PointF)typeof(CarPanel).GetMethod("ToScreen", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(PointF) }, null).Invoke(car, new object[] { centre });
            Mouse.Click(car, Point.Round(onScreen));
            // The left stick stands for steering: its row lights up and flashes into view.
            Assert.Equal(Channel.Option2, MainWindow.Field<Channel?>(list, "linkedItem"));
            Assert.Equal(Channel.Option2, MainWindow.Field<Channel?>(list, "flashItem"));
        }
    }

    [Fact]
    public void TheWheelWizardSetsUpTheDeviceThatThenSteers()
    {
        // The temporary file describes the stub wheel. Its path is set in WINMM_STUB_DEVICE before
        // the window is created, and the test rewrites the file between wizard steps to simulate
        // moving the x, y and z axes one at a time.
        string file = Path.GetTempFileName();
        const string Wheel = "vendor=3767\nproduct=256\nbuttons=12\n";
        File.WriteAllText(file, Wheel + "x=0,65535,32767\ny=0,1023,1023\nz=0,1023,1023\n");
        Environment.SetEnvironmentVariable("WINMM_STUB_DEVICE", file);
        try
        {
            using (var window = new MainWindow())
            {
                TextButton Next(PickerDialog d) => MainWindow.Field<TextButton>(d, "_nextButton");
                int Detected(PickerDialog d) => MainWindow.Field<int>(d, "_detectedAxis");
                // The steps run in order. First the only device is picked, then enough rest
                // samples are awaited, then each axis is moved in turn, and each step waits for
                // the wizard to detect the expected axis index before it clicks Next.
                MainWindow.WhenOpen<PickerDialog>(
                    (d => MainWindow.Field<System.Collections.Generic.List<TextButton>>(d, "_deviceButtons").Count == 1,
                     d => Mouse.Click(MainWindow.Field<System.Collections.Generic.List<TextButton>>(d, "_deviceButtons")[0])),
                    // Rest calibration, then each step: the axis the user moves is taken.
                    (d => MainWindow.Field<System.Collections.IList>(d, "_samples").Count >= 5, d => Mouse.Click(Next(d))),
                    (d => true, d => File.WriteAllText(file, Wheel + "x=0,65535,45000\ny=0,1023,1023\nz=0,1023,1023\n")),
                    (d => Detected(d) == 0, d => { Mouse.Click(Next(d)); File.WriteAllText(file, Wheel + "x=0,65535,45000\ny=0,1023,0\nz=0,1023,1023\n"); }),
                    (d => Detected(d) == 1, d => { Mouse.Click(Next(d)); File.WriteAllText(file, Wheel + "x=0,65535,45000\ny=0,1023,0\nz=0,1023,0\n"); }),
                    (d => Detected(d) == 2, d => Mouse.Click(Next(d))),
                    // The fourth pedal is optional.
                    (d => MainWindow.Field<TextButton>(d, "_skipButton").Visible, d => Mouse.Click(MainWindow.Field<TextButton>(d, "_skipButton"))),
                    (d => Next(d).Visible && !MainWindow.Field<TextButton>(d, "_skipButton").Visible, d => Mouse.Click(Next(d))));
                // The preset row's action button opens the wizard, and the steps registered above
                // then drive it.
                Mouse.Click(window.Get<ActionRow>("presetRow").ActionButton);

                Settings config = window.Config;
                // The first two lines of the file end up in OriginX and OriginY.
                Assert.Equal((3767, 256), (config.OriginX, config.OriginY));
                // Each triple begins with the axis index that was taught: x is 0, y is 1 and z is
                // 2. The skipped fourth step leaves AnchorFirst at -1.
                Assert.Equal((0, 0, 65535), (config.RegionStart, config.RegionMid, config.RegionEnd));
                Assert.Equal((1, 1023, 0), (config.PointFirst, config.PointSecond, config.PointThird));
                Assert.Equal((2, 1023, 0), (config.SegmentStart, config.SegmentMid, config.SegmentEnd));
                Assert.Equal(-1, config.AnchorFirst);
                Assert.True(config.ShowDebugMarks && config.HasValidBounds());

                // The mapping loop finds the wheel; turned the way the first step was taught, it steers that way.
                Assert.True(MainWindow.Until(() => window.Monitor.isProfileMatched, 5000));
                Assert.True(MainWindow.Until(() => window.Monitor.LastOutput.LeftX < -10000));
                Assert.Equal(255, window.Monitor.LastOutput.RightTrigger);    // the pedal pressed in step two
            }
        }
        finally
        {
            // Clearing the variable and deleting the file keeps the stub device from reaching
            // later tests.
            Environment.SetEnvironmentVariable("WINMM_STUB_DEVICE", null);
            File.Delete(file);
        }
    }
}
