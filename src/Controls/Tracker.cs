/*
 * Watches six axes from a starting snapshot to find which one has been moved. The constructor
 * records each axis's baseline and range, and Observe widens the seen minimum and maximum.
 * FindLargestDeviation picks the enabled, non-excluded axis farthest from its baseline relative to
 * its range, and reports the extreme seen on that side.
 */
using System;
using System.Collections.Generic;

namespace App.Controls;

public sealed class Tracker
{
    private const int AxisCount = 6;

    private readonly int[] baseline = new int[AxisCount];
    private readonly int[] minimum = new int[AxisCount];
    private readonly int[] maximum = new int[AxisCount];
    private readonly int[] range = new int[AxisCount];
    private readonly bool[] enabled = new bool[AxisCount];
    private readonly HashSet<int> excluded = new();

    public Tracker(JoystickState initial, int[] ranges, bool[] enabledAxes, IEnumerable<int>? excludedAxes)
    {
        for (var i = 0; i < AxisCount; i++)
        {
            baseline[i] = minimum[i] = maximum[i] = initial.GetAxis(i);
            // Range is floored at 1 so the deviation never divides by zero. ranges and enabledAxes
            // need at least six entries.
            range[i] = Math.Max(1, ranges[i]);
            enabled[i] = enabledAxes[i];
        }

        if (excludedAxes is not null)
        {
            foreach (var index in excludedAxes)
            {
                excluded.Add(index);
            }
        }
    }

    public void Observe(JoystickState state)
    {
        for (var i = 0; i < AxisCount; i++)
        {
            var value = state.GetAxis(i);
            if (value < minimum[i])
            {
                minimum[i] = value;
            }

            if (value > maximum[i])
            {
                maximum[i] = value;
            }
        }
    }

    public int FindLargestDeviation(JoystickState state, float threshold, out float deviation, out int extreme)
    {
        var index = -1;
        var best = 0f;
        extreme = 0;

        for (var i = 0; i < AxisCount; i++)
        {
            if (!enabled[i] || excluded.Contains(i))
            {
                continue;
            }

            // Example: baseline 32768, range 65535 and value 49152 give 0.25. Ties keep the lower
            // axis because the comparison is strict.
            var normalized = (float)Math.Abs(state.GetAxis(i) - baseline[i]) / range[i];
            if (normalized > best)
            {
                best = normalized;
                index = i;
            }
        }

        deviation = best;
        if (index < 0 || best < threshold)
        {
            return -1;
        }

        // This state is not folded into minimum or maximum, so pass it to Observe first if extreme
        // should include it.
        extreme = state.GetAxis(index) >= baseline[index] ? maximum[index] : minimum[index];
        return index;
    }

    public int InitialValue(int axis)
        => baseline[axis];
}
