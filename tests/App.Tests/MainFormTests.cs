/*
 * Builds the MainWindow against a stubbed pad bus and checks what the user sees and changes. It
 * covers connecting at start, the missing-driver notice and retry, key capture into a cell,
 * settings toggles and tabs, the layout menu, the status link, the theme, the mouse wheel as a
 * short press, and names for override buttons. The stub is steered through environment variables,
 * which are set before the window is created and cleared in finally blocks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App;
using App.Controls;
using Xunit;

public class MainFormTests
{
    [Fact]
    public void StartConnectsThePadAndTheWorkerFeedsIt()
    {
        string log = Path.GetTempFileName();
        // The log path must be set before the window is built, so the stub records the reports the
        // worker sends.
        Environment.SetEnvironmentVariable("VIGEM_STUB_LOG", log);
        try
        {
            using (var window = new MainWindow())
            {
                Assert.Equal(Mode.Option0, window.Get<Mode>("controllerStatus"));
                Assert.False(window.Get<bool>("driverNoticeVisible"));
                // The worker's first pass hands the pad a neutral report.
                Assert.True(MainWindow.Until(() => File.ReadAllText(log).Contains("buttons=0x0000 lx=0 ly=0 rx=0 ry=0 lt=0 rt=0")));
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("VIGEM_STUB_LOG", null);
            File.Delete(log);
        }
    }

    [Fact]
    public void WithoutTheDriverTheNoticeShowsAndRetryConnects()
    {
        // With the bus marked absent, the window starts in Option1 and shows the driver notice.
        Environment.SetEnvironmentVariable("VIGEM_STUB_BUS", "absent");
        try
        {
            using (var window = new MainWindow())
            {
                Assert.Equal(Mode.Option1, window.Get<Mode>("controllerStatus"));
                var notice = window.Get<App.Overlays.DropdownHeader>("driverNotice");
                Assert.True(notice.Visible);
                // The install button lies inside the notice, left of retry, and a click on it runs the install.
                Rectangle install = notice.ExtraButton.Bounds;
                // The install bounds are passed as the message, so a failing layout reports where
                // the button actually lies.
                Assert.True(notice.ClientRectangle.Contains(install) && install.Right <= notice.MainButton.Left, install.ToString());
                var toast = window.Get<ToastPopup>("toast");
                Assert.False(toast.Visible);
                Mouse.Click(notice.ExtraButton);
                Assert.True(toast.Visible);   // the installer pattern and web page are blank here, so it tells of the failure
                // The variable is cleared before retry, so the next connection attempt succeeds
                // and the notice hides.
                Environment.SetEnvironmentVariable("VIGEM_STUB_BUS", null);
                Mouse.Click(notice.MainButton);
                Assert.Equal(Mode.Option0, window.Get<Mode>("controllerStatus"));
                Assert.False(notice.Visible);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("VIGEM_STUB_BUS", null);
        }
    }

    [Fact]
    public void AKeyPressedForACellIsBoundAndShown()
    {
        using (var window = new MainWindow())
        {
            var list = window.Get<TrackListControl>("bindingList");
            Rectangle cell = list.RectangleToClient(list.GetSegmentScreenRect(Channel.Option6, 1));
            Mouse.Click(list, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
            // The click selects the cell, so the next key press is taken as its binding.
            window.Press(Keys.K);

            Assert.Equal((int)Keys.K, window.Config.Sections[(int)Channel.Option6][1]);
            // The list holds its own copy of the table in primaryTable, and that copy must be
            // updated too.
            int[][] shown = MainWindow.Field<int[][]>(list, "primaryTable");
            Assert.Equal((int)Keys.K, shown[(int)Channel.Option6][1]);

            // A right click on the cell clears it again.
            Mouse.Click(list, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2), MouseButtons.Right);
            // Only slot 1 is cleared to 0; slot 0 keeps the layout's code of 81.
            Assert.Equal(new[] { 81, 0 }, window.Config.Sections[(int)Channel.Option6]);
        }
    }

    [Fact]
    public void ASettingsToggleChangesItsSetting()
    {
        using (var window = new MainWindow())
        {
            bool before = window.Config.ShowMarkers;
            Mouse.Click(window.Get<ToggleSwitch>("markersToggle"));
            Assert.Equal(!before, window.Config.ShowMarkers);

            // The overlay tab's detail level follows its segments.
            Mouse.Click(window.Get<SegmentedTabs>("sectionTabs"), new Point(window.Get<SegmentedTabs>("sectionTabs").Width * 5 / 8, 5));
            var quality = window.Get<TitledSegmentRow>("qualityRow").Segments;
            Assert.True(quality.Visible);
            // Clicking seven-eighths of the way across selects the last segment, detail level 3.
            Mouse.Click(quality, new Point(quality.Width * 7 / 8, quality.Height / 2));
            Assert.Equal(3, window.Config.Quality);
        }
    }

    [Fact]
    public void ChoosingABuiltInLayoutAppliesItsBindings()
    {
        using (var window = new MainWindow())
        {
            Mouse.Click(window.Get<App.Controls.HeaderBar>("profileHeader"));
            // Single makes the test fail unless exactly one menu opened.
            ToolStripDropDown menu = MainWindow.OpenMenus().Single();
            // A heading, then the four built-in layouts.
            menu.Items.OfType<ToolStripMenuItem>().ElementAt(2).PerformClick();
            Assert.True(KeyProfile.TablesEqual(KeyLayouts.Layouts[2].Bindings, window.Config.Sections));
            // Assert.Same requires the built-in layout object itself to become the active profile,
            // not a copy of it.
            Assert.Same(KeyLayouts.Layouts[2], window.Get<KeyProfile>("activeProfile"));
        }
    }

    [Fact]
    public void TheStatusBarTurnsMappingOffAndOn()
    {
        using (var window = new MainWindow())
        {
            var status = window.Get<App.Overlays.ActionLink>("statusLink");
            Mouse.Click(status);
            Assert.False(window.Monitor.isEnabled);
            Assert.False(status.IsOn);
            Mouse.Click(status);
            Assert.True(window.Monitor.isEnabled);
        }
    }

    [Fact]
    public void TheThemeButtonSwitchesThePalette()
    {
        using (var window = new MainWindow())
        {
            bool dark = ThemeManager.CurrentPalette.IsDark;
            Mouse.Click(window.Get<TextButton>("themeButton"));
            Assert.Equal(!dark, ThemeManager.CurrentPalette.IsDark);
            Assert.True(window.Get<ToastPopup>("toast").Visible);
            // The second click restores the palette, because ThemeManager.CurrentPalette is static
            // and later tests read it.
            Mouse.Click(window.Get<TextButton>("themeButton"));
        }
    }

    [Fact]
    public void AWheelTurnIsAShortPress()
    {
        // No window is needed here; IsInputDown is private and is reached by reflection.
        var monitor = new ProcessMonitor(Settings.Create());
        var isDown = typeof(ProcessMonitor).GetMethod("IsInputDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        // A positive delta of 120 counts as WheelUp only.
        monitor.AddWheel(120);
        Assert.True((bool)isDown.Invoke(monitor, new object[] { KeyNames.WheelUp }));
        Assert.False((bool)isDown.Invoke(monitor, new object[] { KeyNames.WheelDown }));
        monitor.AddWheel(-240);
        Assert.True((bool)isDown.Invoke(monitor, new object[] { KeyNames.WheelDown }));
        // After 250 ms both directions read as released, so a wheel turn holds a key down for less
        // than that.
        System.Threading.Thread.Sleep(250);
        Assert.False((bool)isDown.Invoke(monitor, new object[] { KeyNames.WheelUp }));
        Assert.False((bool)isDown.Invoke(monitor, new object[] { KeyNames.WheelDown }));
    }

    [Fact]
    public void OverrideButtonsAreNamedForTheDevicesZone()
    {
        using (var window = new MainWindow())
        {
            // The zone is chosen from OriginX and OriginY, so both are set before the name is
            // asked for.
            window.Config.OriginX = StatTables.GroupOneCode;
            window.Config.OriginY = 49762;
            Assert.Equal(StatTables.ModeLabel(5, Flag.Option1), window.Call("OverrideKeyName", 5));
            // A button the zone has no name for is shown by its number.
            Assert.EndsWith("42", (string)window.Call("OverrideKeyName", 42));
        }
    }
}
