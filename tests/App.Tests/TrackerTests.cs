using App;
using App.Controls;
using Xunit;

public class TrackerTests
{
    static JoystickState Axes(int x, int y, int z) => new JoystickState { IsValid = true, X = x, Y = y, Z = z };

    [Fact]
    public void PicksTheAxisThatMovedMostOfItsRangeAndReportsItsExtreme()
    {
        // Axis 2 is excluded and axis 5 disabled: neither can win, however far it moves.
        var tracker = new Tracker(Axes(500, 500, 500), new[] { 1000, 4000, 1000, 1, 1, 1 },
            new[] { true, true, true, true, true, false }, new[] { 2 });
        tracker.Observe(Axes(500, 100, 500));
        JoystickState now = Axes(800, 1500, 0);
        tracker.Observe(now);

        // X moved 300 of 1000 (0.3), Y 1000 of 4000 (0.25): X wins, at its largest value seen.
        Assert.Equal(0, tracker.FindLargestDeviation(now, 0.2f, out float deviation, out int extreme));
        Assert.Equal(0.3f, deviation, 3);
        Assert.Equal(800, extreme);

        // Y below its baseline reports the smallest value seen; a threshold above the move finds nothing.
        JoystickState down = Axes(500, 100, 500);
        Assert.Equal(1, tracker.FindLargestDeviation(down, 0.05f, out _, out extreme));
        Assert.Equal(100, extreme);
        Assert.Equal(-1, tracker.FindLargestDeviation(down, 0.5f, out deviation, out _));
        Assert.Equal(0.1f, deviation, 3);
    }
}
