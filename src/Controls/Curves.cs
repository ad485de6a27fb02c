/*
 * Maps raw joystick axis readings to control scores: centred axes give −1…+1 and one-sided axes
 * give 0…1. ScoreDistance and ScoreFromEntry centre, clamp and optionally invert a reading. The
 * other Score methods pass a min, a max and a dead-zone percent to Interpolate. A negative axis
 * index disables a score, which then returns 0.
 */
using System;

namespace App.Controls;

public static class Curves
{
    /// <summary>
    /// Converts a physical value into a normalized value (−1.0 … +1.0).
    /// </summary>
    public static float ScoreByPosition(int raw, Settings settings)
    {
        // Example: RegionMid 0 and RegionEnd 65535 give center and half of 32767.5, so raw 49151
        // maps to about 0.5. The floor of 1 on half keeps a zero-width range from dividing by
        // zero.
        float center = (settings.RegionMid + settings.RegionEnd) / 2f;
        float half = Math.Max(1f, (settings.RegionEnd - settings.RegionMid) / 2f);
        float normalized = ControllerMapper.Clamp((raw - center) / half, -1f, 1f);
        if (settings.RegionFlag) normalized = -normalized;

        // Gain is HoldTime over FadeTime, with FadeTime floored at 30. HoldTime 900 and FadeTime
        // 450 give 2, so the 0.5 above saturates at 1 before the curve is applied.
        float scale = (float)settings.HoldTime / Math.Max(30, settings.FadeTime);
        return ApplyCurve(ControllerMapper.Clamp(normalized * scale, -1f, 1f), settings.Threshold);
    }

    /// <summary>Non-linear curve applied to the value.</summary>
    public static float ApplyCurve(float gx, int strength)
    {
        if (strength <= 0 || gx == 0f) return gx;
        // Strength 1..100 maps the exponent to 1.015..2.5, and larger strengths are capped at 100.
        // With strength 100, input 0.5 becomes 0.5^2.5 ≈ 0.18, and the sign is put back
        // afterwards.
        float exp = 1f + 1.5f * Math.Min(100, strength) / 100f;
        return Math.Sign(gx) * (float)Math.Pow(Math.Abs(gx), exp);
    }

    public static float ScoreFromEntry(JoystickState abs, ButtonBinding binding, int deadZonePercent)
    {
        if (binding.Device < 0) return 0f;
        float center = (binding.Control + binding.Limit) / 2f;
        float half = Math.Max(1f, (binding.Limit - binding.Control) / 2f);
        float normalized = ControllerMapper.Clamp((abs.GetAxis(binding.Device) - center) / half, -1f, 1f);
        if (binding.Inverted) normalized = -normalized;
        float deadZone = Math.Max(0, Math.Min(40, deadZonePercent)) / 100f;
        float amag = Math.Abs(normalized);
        if (amag <= deadZone)
            return 0f;
        return Math.Sign(normalized) * Math.Min(1f, (amag - deadZone) / (1f - deadZone));
    }

    public static float ScoreFromStep(JoystickState abs, AxisBinding binding, int deadZonePercent)
    {
        if (binding.Device >= 0) return Interpolate(abs.GetAxis(binding.Device), binding.Index, binding.Offset, deadZonePercent);
        return 0f;
    }

    public static float Interpolate(int value, int min, int max, int deadZonePercent)
    {
        if (max == min) return 0f;
        // Max may be below min, and the fraction then runs the other way. Example: min 0, max
        // 1000, value 500 and dead 10 give (0.5−0.1)/0.87 ≈ 0.46. With no dead zone the output
        // reaches 1 at 97% of travel.
        float frac = (float)(value - min) / (max - min);
        float dead = Math.Max(0, Math.Min(40, deadZonePercent)) / 100f;
        return ControllerMapper.Clamp((frac - dead) / Math.Max(0.05f, 1f - dead - 0.03f), 0f, 1f);
    }

    public static float ScoreAnchor(JoystickState abs, Settings settings)
    {
        if (settings.PointFirst >= 0) return Interpolate(abs.GetAxis(settings.PointFirst), settings.PointSecond, settings.PointThird, settings.Spacing);
        return 0f;
    }

    public static float ScoreSecondary(JoystickState abs, Settings settings)
    {
        if (settings.SegmentStart >= 0) return Interpolate(abs.GetAxis(settings.SegmentStart), settings.SegmentMid, settings.SegmentEnd, settings.Spacing);
        return 0f;
    }

    public static float ScoreTertiary(JoystickState abs, Settings settings)
    {
        if (settings.AnchorFirst >= 0) return Interpolate(abs.GetAxis(settings.AnchorFirst), settings.AnchorSecond, settings.AnchorThird, settings.Spacing);
        return 0f;
    }

    public static float ScoreDistance(JoystickState abs, Settings settings)
    {
        if (settings.RegionStart >= 0) return ScoreByPosition(abs.GetAxis(settings.RegionStart), settings);
        return 0f;
    }
}
