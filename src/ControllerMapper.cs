/*
 * Turns one frame of input into a virtual controller state. Key bindings, mouse motion and an
 * optional JoystickState are read through a per-call MappingContext, shaped by time-based
 * smoothing kept in fields between calls, and packed into a Hotspot with flag bits, four signed
 * short axes and two byte triggers. Evaluate must be called once per frame with the elapsed time,
 * because steering, triggers, the movement ramp and mouse smoothing all advance by deltaTime.
 * Tier.Option2 is a direct mode where keys drive movement and mouse velocity drives look; the
 * other tiers steer through steerValue and aimOffset.
 */
using System;
using System.Runtime.InteropServices;
using App.Controls;

namespace App;

public sealed class ControllerMapper
{
	/// <summary>
	/// Holds the values one Evaluate call hands to IsChannelActive; it is passed by ref so every
	/// channel check in that call sees the same settings, callback, mode and joystick.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	private struct MappingContext
	{
		public Settings Snapshot;

		public bool isDirectMode;

		public Func<int, bool> isButtonPressed;

		/// <summary>
		/// True only when the joystick is valid, ShowDebugMarks is set and the bounds check passes;
		/// it gates the joystick overrides in IsChannelActive and all Curves scores.
		/// </summary>
		public bool isActive;

		public JoystickState Settings;
	}

	public const int LeftTriggerCode = 4353;

	public const int RightTriggerCode = 4354;

	public const float BaseRamp = 0.55f;

	public const float RampStart = 0.45f;

	public const float RampSpan = 0.35f;

	/// <summary>
	/// Horizontal steer in [-1, 1] that Approach moves toward the held direction; it is held at 0
	/// in direct mode.
	/// </summary>
	private float steerValue;

	private float leftTriggerValue;

	private float rightTriggerValue;

	/// <summary>
	/// Accumulated mouse aim in [-1, 1], scaled by the outer radius; it is non-zero only while
	/// mouse steering.
	/// </summary>
	private float aimOffset;

	/// <summary>
	/// Exponentially smoothed mouse velocity in counts per second, used only in direct mode.
	/// </summary>
	private float smoothedX;

	private float smoothedY;

	/// <summary>
	/// Seconds that direct-mode movement keys have been held without a break; it drives the speed
	/// ramp.
	/// </summary>
	private float rampTime;

	private bool leftWasDown;

	private bool rightWasDown;

	/// <summary>
	/// Which of the two steer channels went down most recently (-1 or 1), so holding both follows
	/// the newest press.
	/// </summary>
	private int lastDirection;

	public float AimOffset
	{
		get
		{
			return aimOffset;
		}
	}

	public void Reset()
	{
		steerValue = leftTriggerValue = rightTriggerValue = aimOffset = 0f;
		smoothedX = (smoothedY = 0f);
		rampTime = 0f;
		leftWasDown = (rightWasDown = false);
		lastDirection = 0;
	}

	public void ResetOffset()
	{
		aimOffset = 0f;
	}

	/// <summary>
	/// Passes deltaY as 0; mouseSteer selects Tier.Option1, otherwise Tier.Option0.
	/// </summary>
	public Hotspot Evaluate(Func<int, bool> isDown, float deltaTime, int deltaX, Settings settings, bool mouseSteer)
	{
		return Evaluate(isDown, deltaTime, deltaX, 0, settings, mouseSteer ? Tier.Option1 : Tier.Option0);
	}

	public Hotspot Evaluate(Func<int, bool> isDown, float deltaTime, int deltaX, int deltaY, Settings settings, Tier tier)
	{
		return Evaluate(isDown, deltaTime, deltaX, deltaY, settings, tier, default(JoystickState));
	}

	public Hotspot Evaluate(Func<int, bool> isDown, float deltaTime, int deltaX, int deltaY, Settings settings, Tier tier, JoystickState joystick)
	{
		MappingContext context = default(MappingContext);
		context.Snapshot = settings;
		context.isButtonPressed = isDown;
		context.Settings = joystick;
		context.isActive = context.Settings.IsValid && context.Snapshot.ShowDebugMarks && context.Snapshot.HasValidBounds();
		bool useRegions = context.isActive && context.Snapshot.IsAlternateLayout();
		bool mouseSteer = tier == Tier.Option1;
		context.isDirectMode = tier == Tier.Option2;
		// Frame time is kept in [0, 0.1], so a stall of half a second advances the ramps and
		// Approach by only 0.1 s.
		if (deltaTime < 0f)
		{
			deltaTime = 0f;
		}
		if (deltaTime > 0.1f)
		{
			deltaTime = 0.1f;
		}
		Hotspot result = default(Hotspot);
		// Each bound channel that reads active ORs its table flags into the result; entries with
		// no flags are skipped without a check.
		foreach (KeyDefinition definition in KeyTable.Definitions)
		{
			if (definition.Flags != 0 && IsChannelActive(definition.Code, ref context))
			{
				result.Flags |= definition.Flags;
			}
		}
		// Direct mode reads codes 1, 2, 5 and 6 as buttons here, which is why IsChannelActive
		// ignores those codes in this mode.
		if (context.isDirectMode)
		{
			if (context.isButtonPressed(1))
			{
				result.Flags |= 4096;
			}
			if (context.isButtonPressed(2))
			{
				result.Flags |= 8192;
			}
			if (context.isButtonPressed(5))
			{
				result.Flags |= 256;
			}
			if (context.isButtonPressed(6))
			{
				result.Flags |= 512;
			}
		}
		bool leftDown = IsChannelActive(Channel.Option2, ref context);
		bool rightDown = IsChannelActive(Channel.Option3, ref context);
		if (leftDown && !leftWasDown)
		{
			lastDirection = -1;
		}
		if (rightDown && !rightWasDown)
		{
			lastDirection = 1;
		}
		leftWasDown = leftDown;
		rightWasDown = rightDown;
		float direction = 0f;
		// With both held, the later press wins: left then right gives 1, and releasing right gives
		// -1.
		if (leftDown && rightDown)
		{
			direction = lastDirection;
		}
		else if (leftDown)
		{
			direction = -1f;
		}
		else if (rightDown)
		{
			direction = 1f;
		}
		float moveX = 0f;
		float moveY = 0f;
		if (context.isDirectMode)
		{
			bool upDown = IsChannelActive(Channel.Option0, ref context);
			bool downDown = IsChannelActive(Channel.Option1, ref context);
			moveX = direction;
			// In direct mode the steer keys become the horizontal move axis, and direction is
			// cleared so steerValue goes to 0.
			moveY = ((upDown ? 1 : 0) - (downDown ? 1 : 0));
			direction = 0f;
			if (moveX != 0f || moveY != 0f)
			{
				rampTime += deltaTime;
				// Magnitude is 0.55 for the first 0.45 s, then rises linearly to 1 at 0.80 s; at
				// 0.60 s it is 0.55 + 0.45 × 0.15 / 0.35 ≈ 0.74.
				float magnitude = ((rampTime <= RampStart) ? BaseRamp : Math.Min(1f, BaseRamp + RampStart * (rampTime - RampStart) / RampSpan));
				// Dividing by length keeps diagonals at the same magnitude, so (1, 1) at 0.55
				// becomes about (0.39, 0.39). length cannot be 0 here because one axis is
				// non-zero.
				float length = (float)Math.Sqrt(moveX * moveX + moveY * moveY);
				moveX = moveX / length * magnitude;
				moveY = moveY / length * magnitude;
			}
			else
			{
				rampTime = 0f;
			}
		}
		else
		{
			rampTime = 0f;
		}
		float strokeWidth = context.Snapshot.GetStrokeWidth();
		float releaseWidth = strokeWidth * 0.5f;
		// Returning toward centre or reversing uses half the duration and so moves twice as fast:
		// with width 0.2 and a 0.01 s frame the step is 0.1 instead of 0.05.
		bool releasing = direction == 0f || steerValue * direction < 0f;
		steerValue = (context.isDirectMode ? 0f : Approach(steerValue, direction, (releasing ? releaseWidth : strokeWidth), deltaTime));
		if (mouseSteer)
		{
			if (deltaX != 0)
			{
				// Each mouse count adds 1 / outer radius. With no motion the offset holds, or,
				// with EnableTertiary, drifts back to 0 at one unit per 1.25 s.
				aimOffset = Clamp(aimOffset + deltaX / context.Snapshot.GetOuterRadius(), -1f, 1f);
			}
			else if (context.Snapshot.EnableTertiary)
			{
				aimOffset = Approach(aimOffset, 0f, 1.25f, deltaTime);
			}
		}
		else
		{
			aimOffset = 0f;
		}
		float lookX = 0f;
		float lookY = 0f;
		if (context.isDirectMode && deltaTime > 0f)
		{
			// One-pole low pass with a 0.035 s time constant; at a 2 ms frame each update moves
			// about 5.6% of the way to the new velocity.
			float smoothing = 1f - (float)Math.Exp(-deltaTime / 0.035f);
			smoothedX += (deltaX / deltaTime - smoothedX) * smoothing;
			smoothedY += (deltaY / deltaTime - smoothedY) * smoothing;
			float innerRadius = context.Snapshot.GetInnerRadius();
			lookX = Clamp(smoothedX / innerRadius, -1f, 1f);
			// Y is negated, so a positive mouse deltaY pushes lookY negative.
			lookY = Clamp(-smoothedY / innerRadius, -1f, 1f);
			float lookLength = (float)Math.Sqrt(lookX * lookX + lookY * lookY);
			// Below 0.02 look is zeroed; above it the curve starts at 0.2 and reaches 1 at full
			// length, e.g. length 0.5 gives 0.2 + 0.8 × 0.5^1.45 ≈ 0.49.
			if (lookLength < 0.02f)
			{
				lookX = (lookY = 0f);
			}
			else
			{
				float lookMagnitude = Math.Min(1f, 0.2f + 0.8f * (float)Math.Pow(Math.Min(1f, lookLength), 1.45));
				lookX = lookX / lookLength * lookMagnitude;
				lookY = lookY / lookLength * lookMagnitude;
			}
		}
		else
		{
			smoothedX = (smoothedY = 0f);
		}
		float distanceScore = (context.isActive && !useRegions) ? Curves.ScoreDistance(context.Settings, context.Snapshot) : 0f;
		float regionOne = 0f;
		float regionTwo = 0f;
		float regionThree = 0f;
		float regionFour = 0f;
		if (useRegions)
		{
			regionOne = Curves.ScoreFromEntry(context.Settings, context.Snapshot.RegionOne, context.Snapshot.Margin);
			regionTwo = Curves.ScoreFromEntry(context.Settings, context.Snapshot.RegionTwo, context.Snapshot.Margin);
			regionThree = Curves.ScoreFromEntry(context.Settings, context.Snapshot.RegionThree, context.Snapshot.Margin);
			regionFour = Curves.ScoreFromEntry(context.Settings, context.Snapshot.RegionFour, context.Snapshot.Margin);
		}
		float curvedOffset = Curves.ApplyCurve(aimOffset, context.Snapshot.Tolerance);
		// All horizontal sources are summed before a single clamp, so steer 0.8 plus look 0.5
		// saturates at 1.
		float stickX = Clamp(steerValue + curvedOffset + lookX + moveX + distanceScore + regionOne, -1f, 1f);
		float stickY = Clamp(((IsChannelActive(Channel.Option20, ref context) ? 1 : 0) - (IsChannelActive(Channel.Option21, ref context) ? 1 : 0)) + lookY + moveY + regionTwo, -1f, 1f);
		float rightX = Clamp(((IsChannelActive(Channel.Option17, ref context) ? 1 : 0) - (IsChannelActive(Channel.Option16, ref context) ? 1 : 0)) + regionThree, -1f, 1f);
		float rightY = Clamp(((IsChannelActive(Channel.Option18, ref context) ? 1 : 0) - (IsChannelActive(Channel.Option19, ref context) ? 1 : 0)) + regionFour, -1f, 1f);
		float pointRadius = context.Snapshot.GetPointRadius();
		if (context.isDirectMode)
		{
			rightTriggerValue = context.isButtonPressed(LeftTriggerCode) ? 1 : 0;
			leftTriggerValue = context.isButtonPressed(RightTriggerCode) ? 1 : 0;
		}
		else
		{
			// The trigger rises over pointRadius seconds while its channel is held and falls over
			// half that once released.
			rightTriggerValue = Approach(rightTriggerValue, IsChannelActive(Channel.Option0, ref context) ? 1 : 0, IsChannelActive(Channel.Option0, ref context) ? pointRadius : (pointRadius * 0.5f), deltaTime);
			leftTriggerValue = Approach(leftTriggerValue, IsChannelActive(Channel.Option1, ref context) ? 1 : 0, IsChannelActive(Channel.Option1, ref context) ? pointRadius : (pointRadius * 0.5f), deltaTime);
		}
		result.LeftX = ToShortAxis(stickX);
		result.LeftY = ToShortAxis(stickY);
		result.RightX = ToShortAxis(rightX);
		result.RightY = ToShortAxis(rightY);
		float leftTrigger = leftTriggerValue;
		float rightTrigger = rightTriggerValue;
		// Joystick scores can raise a trigger but never lower the key-driven value.
		if (useRegions)
		{
			rightTrigger = Math.Max(rightTrigger, Curves.ScoreFromStep(context.Settings, context.Snapshot.SecondaryBand, context.Snapshot.Spacing));
			leftTrigger = Math.Max(leftTrigger, Curves.ScoreFromStep(context.Settings, context.Snapshot.PrimaryBand, context.Snapshot.Spacing));
		}
		else if (context.isActive)
		{
			rightTrigger = Math.Max(rightTrigger, Curves.ScoreAnchor(context.Settings, context.Snapshot));
			leftTrigger = Math.Max(leftTrigger, Curves.ScoreSecondary(context.Settings, context.Snapshot));
			if (context.Snapshot.EnableSmoothing && context.Snapshot.AnchorFirst >= 0 && Curves.ScoreTertiary(context.Settings, context.Snapshot) > 0.5f)
			{
				result.Flags |= 256;
			}
		}
		result.LeftTrigger = ToByteTrigger(leftTrigger);
		result.RightTrigger = ToByteTrigger(rightTrigger);
		return result;
	}

	/// <summary>
	/// duration is the seconds needed to cover one unit; the step is deltaTime / duration and the
	/// result never passes target. A duration at or below 0.0001 jumps straight to target.
	/// </summary>
	public static float Approach(float current, float target, float duration, float deltaTime)
	{
		if (duration <= 0.0001f)
		{
			return target;
		}
		float step = deltaTime / duration;
		if (current < target)
		{
			return Math.Min(target, current + step);
		}
		if (current > target)
		{
			return Math.Max(target, current - step);
		}
		return current;
	}

	/// <summary>
	/// NaN fails both comparisons and is returned unchanged.
	/// </summary>
	public static float Clamp(float value, float min, float max)
	{
		if (!(value < min))
		{
			if (!(value > max))
			{
				return value;
			}
			return max;
		}
		return min;
	}

	/// <summary>
	/// Values map to -32767..32767; Math.Round rounds halves to even, so 0.5 × 32767 = 16383.5
	/// becomes 16384.
	/// </summary>
	public static short ToShortAxis(float value)
	{
		value = Clamp(value, -1f, 1f);
		return (short)Math.Round(value * 32767f);
	}

	/// <summary>
	/// 0..1 maps to 0..255; 0.5 gives 127.5, which rounds to even, 128.
	/// </summary>
	public static byte ToByteTrigger(float value)
	{
		value = Clamp(value, 0f, 1f);
		return (byte)Math.Round(value * 255f);
	}

	/// <summary>
	/// A channel is active if any non-zero bound code reads down through the callback, or, only
	/// when the context is active, any joystick override code reads pressed. Sections and Overrides
	/// are indexed by the channel's integer value.
	/// </summary>
	private static bool IsChannelActive(Channel channel, ref MappingContext context)
	{
		int[] codes = context.Snapshot.Sections[(int)channel];
		foreach (int code in codes)
		{
			if (code != 0 && (!context.isDirectMode || (code != 1 && code != 2 && code != 5 && code != 6 && code != KeyNames.WheelUp && code != KeyNames.WheelDown)) && context.isButtonPressed(code))
			{
				return true;
			}
		}
		if (context.isActive)
		{
			codes = context.Snapshot.Overrides[(int)channel];
			for (int i = 0; i < codes.Length; i++)
			{
				if (context.Settings.IsPressed(codes[i]))
				{
					return true;
				}
			}
		}
		return false;
	}
}
