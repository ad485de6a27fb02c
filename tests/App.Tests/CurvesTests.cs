/*
 * Pins the numbers produced by the Curves helpers: axis scoring against a dead zone and an
 * inversion flag, pedal interpolation between a start and an end that may be in either order, and
 * a steering curve that keeps the input's sign.
 */
using App;
using App.Controls;
using Xunit;

public class CurvesTests
{
    [Fact]
    public void WheelAxisScoresThroughTheDeadZone()
    {
        var binding = new ButtonBinding { Device = 0, Control = 0, Limit = 1000 };
        // With a dead zone of 20, a reading of 550 scores exactly zero, while 800 scores half.
        Assert.Equal(0f, Curves.ScoreFromEntry(new JoystickState { X = 550 }, binding, 20));
        Assert.Equal(0.5f, Curves.ScoreFromEntry(new JoystickState { X = 800 }, binding, 20), 3);
        binding.Inverted = true;
        Assert.Equal(-0.5f, Curves.ScoreFromEntry(new JoystickState { X = 800 }, binding, 20), 3);
        // The same reading scores zero under the default binding.
        Assert.Equal(0f, Curves.ScoreFromEntry(new JoystickState { X = 800 }, ButtonBinding.CreateDefault(), 20));
    }

    [Fact]
    public void PedalTravelInterpolatesEitherWay()
    {
        Assert.Equal(0f, Curves.Interpolate(500, 700, 700, 0));
        // The expected value is written as a ratio, 0.4 / 0.87, not as a rounded literal, and is
        // compared to three places.
        Assert.Equal(0.4f / 0.87f, Curves.Interpolate(500, 0, 1000, 10), 3);
        Assert.Equal(1f, Curves.Interpolate(0, 1000, 0, 0));     // a reversed pedal
        Assert.Equal(0f, Curves.Interpolate(-50, 0, 1000, 0));
    }

    [Fact]
    public void TheSteeringCurveKeepsTheSign()
    {
        // A curve of 0 leaves the input unchanged, while 100 bends -0.5 to about -0.1768 and keeps
        // it negative.
        Assert.Equal(0.5f, Curves.ApplyCurve(0.5f, 0));
        Assert.Equal(-0.1768f, Curves.ApplyCurve(-0.5f, 100), 3);
        // A curve of 500 gives the same result as 100.
        Assert.Equal(-0.1768f, Curves.ApplyCurve(-0.5f, 500), 3);
    }
}
