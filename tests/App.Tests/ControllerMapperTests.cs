using System.Collections.Generic;
using App;
using Xunit;

public class ControllerMapperTests
{
    // Runs the mapper for a number of 10 ms ticks with the given codes held.
    static Hotspot Run(ControllerMapper mapper, Settings settings, HashSet<int> down, int ticks, Tier tier = Tier.Option0)
    {
        Hotspot state = default;
        for (int i = 0; i < ticks; i++)
            state = mapper.Evaluate(down.Contains, 0.01f, 0, 0, settings, tier, default(JoystickState));
        return state;
    }

    [Fact]
    public void PressedKeysBecomeThePadState()
    {
        var settings = Settings.Create();
        var mapper = new ControllerMapper();
        // Space is A, W accelerates (right trigger), A steers left, in the default layout.
        Hotspot state = Run(mapper, settings, new HashSet<int> { 32, 87, 65 }, 50);
        Assert.Equal(0x1000, state.Flags);
        Assert.Equal(255, state.RightTrigger);
        Assert.Equal(0, state.LeftTrigger);
        Assert.Equal(-32767, state.LeftX);

        // Released, everything returns to neutral.
        state = Run(mapper, settings, new HashSet<int>(), 50);
        Assert.True(state.IsEmpty());
    }

    [Fact]
    public void SteeringRampsAndTheLastDirectionPressedWins()
    {
        var settings = Settings.Create();   // LineWidth 30: full lock in 0.15 s
        var mapper = new ControllerMapper();
        Hotspot state = Run(mapper, settings, new HashSet<int> { 68 }, 5);
        Assert.InRange(state.LeftX, 9000, 13000);
        state = Run(mapper, settings, new HashSet<int> { 68, 65 }, 50);
        Assert.Equal(-32767, state.LeftX);
    }

    [Fact]
    public void DirectModeTakesMouseButtonsAsFixedButtons()
    {
        var settings = Settings.Create();
        var mapper = new ControllerMapper();
        // W and the left mouse button both accelerate in the layout; in direct mode the mouse
        // button is A and W moves the stick instead of the trigger.
        Hotspot state = Run(mapper, settings, new HashSet<int> { 1, 87 }, 30, Tier.Option2);
        Assert.Equal(0x1000, state.Flags);
        Assert.Equal(0, state.RightTrigger);
        Assert.InRange(state.LeftY, 17000, 19000);   // 0.55 of full for the first 0.45 s
    }

    [Fact]
    public void MouseSteeringMovesTheAimOffset()
    {
        var settings = Settings.Create();
        var mapper = new ControllerMapper();
        mapper.Evaluate(new HashSet<int>().Contains, 0.01f, 300, settings, true);
        Assert.Equal(300f / settings.GetOuterRadius(), mapper.AimOffset, 3);
        mapper.Evaluate(new HashSet<int>().Contains, 0.01f, 300, settings, false);
        Assert.Equal(0f, mapper.AimOffset);
    }
}
