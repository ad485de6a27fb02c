/*
 * Runs a background loop that, about every 2 ms, turns keyboard, mouse and joystick input into a
 * controller state and hands it to a VirtualController. Other threads feed it through AddPending,
 * AddWheel, SetInput, SetSink and the toggle setters, and read back the public volatile flags, the
 * status text and the locked LastOutput and LastSettings. Each pass reads hotkey edges, rechecks
 * the foreground window every 0.25 s, drains pending mouse deltas, calls ControllerMapper.Evaluate
 * and merges any WebSocketHost state. It submits only when the result changed or a send is forced.
 * Start launches the loop; Dispose stops it, and the loop sends a zeroed state on exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace App;

internal sealed class ProcessMonitor : IDisposable
{
	private static readonly uint OwnProcessId = (uint)Process.GetCurrentProcess().Id;

	/// <summary>
	/// Process names that IsTargetWindow rejects, unless the name contains one of its two marker
	/// texts.
	/// </summary>
	private static readonly HashSet<string> ExcludedProcesses = new HashSet<string>
	{
		Localization.StringTable.GetText311(), Localization.StringTable.GetText312(), Localization.StringTable.GetText313(), Localization.StringTable.GetText314(), Localization.StringTable.GetText315(), Localization.StringTable.GetText316(), Localization.StringTable.GetText305(), Localization.StringTable.GetText317(), Localization.StringTable.GetText318(), Localization.StringTable.GetText319(),
		Localization.StringTable.GetText320(), Localization.StringTable.GetText321(), Localization.StringTable.GetText322(), Localization.StringTable.GetText323(), Localization.StringTable.GetText324(), Localization.StringTable.GetText325(), Localization.StringTable.GetText326(), Localization.StringTable.GetText327(), Localization.StringTable.GetText328(), Localization.StringTable.GetText329(),
		Localization.StringTable.GetText330()
	};

	private Thread worker;

	/// <summary>
	/// Checked by the loop on each pass; Dispose clears it to end the loop.
	/// </summary>
	private volatile bool running;

	private readonly ControllerMapper mapper = new ControllerMapper();

	private readonly Stopwatch clock = Stopwatch.StartNew();

	private readonly object stateLock = new object();

	/// <summary>
	/// Always a private copy, replaced whole by SetInput, so the loop sees either the old or the
	/// new settings object.
	/// </summary>
	private volatile Settings currentSettings;

	public volatile bool isEnabled = true;

	public volatile bool leftToggled;

	public volatile bool rightToggled;

	public volatile bool rightRelease;

	private bool restoreLeft;

	private volatile VirtualController sink;

	/// <summary>
	/// Flags from the previous active pass, which HandleButtonEdges compares against to find newly
	/// pressed bits; zero while inactive.
	/// </summary>
	private ushort previousFlags;

	public volatile bool altToggled;

	public volatile bool isHoldActive;

	public volatile int pressCount;

	/// <summary>
	/// Loop time in seconds when F5 went down, used to tell a tap from a hold.
	/// </summary>
	private double holdStart;

	private bool holdTriggered;

	public volatile bool sinkRejected;

	public volatile bool isForeground;

	public volatile string statusText = Localization.StringTable.GetText177();

	private nint foregroundHandle = IntPtr.Zero;

	public volatile int messageCount;

	private double nextForegroundCheck;

	public volatile bool isFiring = false;

	/// <summary>
	/// Mouse counts added by AddPending and taken with Interlocked.Exchange once per pass.
	/// </summary>
	private int pendingX;

	private int pendingY;

	/// <summary>
	/// Stopwatch tick deadlines; a code reads pressed until clock.ElapsedTicks reaches its
	/// deadline.
	/// </summary>
	private long leftPulseUntil;

	private long rightPulseUntil;

	private long leftTriggerUntil;

	private long rightTriggerUntil;

	private JoystickState lastJoystick;

	private volatile bool isLookupPending;

	private double nextLookupTime;

	private int originX;

	/// <summary>
	/// Cached device id, -1 while none is known; the thread-pool lookup in PollJoystick writes it.
	/// </summary>
	private volatile int joystickId = -1;

	private int originY;

	public volatile bool isProfileMatched;

	public volatile WebSocketHost fallbackSource;

	/// <summary>
	/// Set by SetSink so the next pass submits even an unchanged state.
	/// </summary>
	private bool forceSend = true;

	private Hotspot lastOutput;

	private Hotspot lastSent;

	/// <summary>
	/// Process names cached by (process id, window handle); the cache is emptied once it holds more
	/// than 200 entries.
	/// </summary>
	private readonly Dictionary<(uint, nint), string> processNames = new Dictionary<(uint, nint), string>();

	private bool shouldCenter;

	private nint lastCenterWindow = IntPtr.Zero;

	private long lastCenterCheck;

	/// <summary>
	/// Set by the toggle setters and handled by the loop, which then clears the mapper's aim
	/// offset.
	/// </summary>
	private volatile bool resetRequested;

	public nint ForegroundWindow
	{
		get
		{
			return foregroundHandle;
		}
	}

	/// <summary>
	/// Mouse steering (leftToggled) and altToggled start from the given settings.
	/// </summary>
	public ProcessMonitor(Settings settings)
	{
		currentSettings = settings.Copy();
		leftToggled = settings.EnableSecondary;
		altToggled = settings.EnableFilter;
	}

	public void SetInput(Settings settings)
	{
		currentSettings = settings.Copy();
	}

	/// <summary>
	/// A new sink clears any earlier rejection and forces the next state to be sent.
	/// </summary>
	public void SetSink(VirtualController controller)
	{
		sink = controller;
		sinkRejected = false;
		forceSend = true;
	}

	/// <summary>
	/// Read under the same lock as the loop's writes, so a reader gets the lastOutput of one whole
	/// pass.
	/// </summary>
	public Hotspot LastOutput
	{
		get
		{
			lock (stateLock)
			{
				return lastOutput;
			}
		}
	}

	public JoystickState LastSettings
	{
		get
		{
			lock (stateLock)
			{
				return lastJoystick;
			}
		}
	}

	/// <summary>
	/// Makes PollJoystick look up a device again on its next call.
	/// </summary>
	public void ResetScan()
	{
		joystickId = -1;
		nextLookupTime = 0.0;
	}

	public void AddPending(int deltaX, int deltaY)
	{
		if (deltaX != 0)
		{
			Interlocked.Add(ref pendingX, deltaX);
		}
		if (deltaY != 0)
		{
			Interlocked.Add(ref pendingY, deltaY);
		}
	}

	/// <summary>
	/// A wheel turn up makes code WheelUp read pressed for a short pulse, a turn down WheelDown. Each
	/// turn restarts its pulse.
	/// </summary>
	public void AddWheel(int delta)
	{
		// Frequency / 10 ticks is 0.1 s on this monitor's clock.
		long until = clock.ElapsedTicks + Stopwatch.Frequency / 10;
		if (delta > 0)
		{
			Interlocked.Exchange(ref leftPulseUntil, until);
		}
		else if (delta < 0)
		{
			Interlocked.Exchange(ref rightPulseUntil, until);
		}
	}

	/// <summary>
	/// Mouse steering and the direct tier are exclusive; turning mouse steering on clears
	/// rightToggled.
	/// </summary>
	public void SetLeft(bool value)
	{
		if (value)
		{
			rightToggled = false;
		}
		leftToggled = value;
		resetRequested = true;
	}

	public void SetRight(bool value)
	{
		// Clearing rightRelease first means a manual change always ends the temporary direct mode
		// that HandleButtonEdges sets up.
		rightRelease = false;
		if (value)
		{
			leftToggled = false;
		}
		rightToggled = value;
		resetRequested = true;
	}

	public void MarkDirty()
	{
		resetRequested = true;
	}

	public void Start()
	{
		running = true;
		worker = new Thread(RunLoop)
		{
			IsBackground = true,
			Name = Localization.StringTable.GetText291(),
			Priority = ThreadPriority.AboveNormal
		};
		worker.Start();
	}

	/// <summary>
	/// Wheel codes read the pulses from AddWheel and the two trigger codes read their deadlines;
	/// every other code is polled as a key.
	/// </summary>
	private bool IsInputDown(int code)
	{
		if (code == KeyNames.WheelUp)
		{
			return clock.ElapsedTicks < Interlocked.Read(ref leftPulseUntil);
		}
		if (code == KeyNames.WheelDown)
		{
			return clock.ElapsedTicks < Interlocked.Read(ref rightPulseUntil);
		}
		if (code == ControllerMapper.LeftTriggerCode)
		{
			return clock.ElapsedTicks < Interlocked.Read(ref leftTriggerUntil);
		}
		if (code == ControllerMapper.RightTriggerCode)
		{
			return clock.ElapsedTicks < Interlocked.Read(ref rightTriggerUntil);
		}
		return NativeMethods.IsKeyDown(code);
	}

	private void RunLoop()
	{
		try
		{
			// Requests 1 ms timer resolution so Sleep(2) stays close to 2 ms; timeEndPeriod undoes
			// it after the loop.
			NativeMethods.timeBeginPeriod(1u);
		}
		catch (Exception)
		{
		}
		double lastTime = clock.Elapsed.TotalSeconds;
		// Starting states are read first, so a key already held when the loop starts is not taken
		// as a press.
		bool wasF9Down = NativeMethods.IsKeyDown(120);
		bool wasF5Down = NativeMethods.IsKeyDown(116);
		bool wasF6Down = NativeMethods.IsKeyDown(117);
		bool wasF7Down = NativeMethods.IsKeyDown(118);
		bool wasF8Down = NativeMethods.IsKeyDown(119);
		Func<int, bool> isDown = IsInputDown;
		while (running)
		{
			double now = clock.Elapsed.TotalSeconds;
			float deltaTime = (float)(now - lastTime);
			lastTime = now;
			bool f8Down = NativeMethods.IsKeyDown(119);
			bool f7Down = NativeMethods.IsKeyDown(118);
			bool f6Down = NativeMethods.IsKeyDown(117);
			bool f5Down = NativeMethods.IsKeyDown(116);
			bool f9Down = NativeMethods.IsKeyDown(120);
			if (f8Down && !wasF8Down)
			{
				isEnabled = !isEnabled;
				Beep(isEnabled);
				SetStatus(Localization.StringTable.GetText292());
			}
			// With Quality 3, F5 toggles only on release after a short press; held past 0.3 s, it
			// sets isHoldActive until release instead. A 0.2 s tap toggles; a 0.5 s hold does not.
			bool holdMode = currentSettings.Quality == 3;
			if (f5Down && !wasF5Down)
			{
				holdStart = now;
				holdTriggered = false;
				if (!holdMode)
				{
					altToggled = !altToggled;
					Beep(altToggled);
					SetStatus(Localization.StringTable.GetText293());
				}
			}
			if (f5Down && holdMode && !holdTriggered && now - holdStart > 0.3)
			{
				holdTriggered = true;
				isHoldActive = true;
			}
			if (!f5Down && wasF5Down && holdMode)
			{
				if (holdTriggered)
				{
					isHoldActive = false;
				}
				else
				{
					altToggled = !altToggled;
					Beep(altToggled);
					SetStatus(Localization.StringTable.GetText293());
				}
				holdTriggered = false;
			}
			if (!f5Down)
			{
				isHoldActive = false;
			}
			if (f9Down && !wasF9Down)
			{
				pressCount++;
				Beep(true);
				SetStatus(Localization.StringTable.GetText294());
			}
			if (f7Down && !wasF7Down)
			{
				SetLeft(!leftToggled);
				Beep(leftToggled);
				SetStatus(Localization.StringTable.GetText295());
			}
			if (f6Down && !wasF6Down)
			{
				SetRight(!rightToggled);
				Beep(rightToggled);
				SetStatus(Localization.StringTable.GetText296());
			}
			wasF8Down = f8Down;
			wasF7Down = f7Down;
			wasF6Down = f6Down;
			wasF5Down = f5Down;
			wasF9Down = f9Down;
			// An unresponsive window keeps the last decision, and foregroundHandle only changes to
			// a window that passed IsTargetWindow.
			if (now >= nextForegroundCheck)
			{
				nextForegroundCheck = now + 0.25;
				nint window = NativeMethods.GetForegroundHandle();
				if (!NativeMethods.IsUnresponsive(window))
				{
					bool isTarget = window != IntPtr.Zero && IsTargetWindow(window);
					if (isTarget)
					{
						foregroundHandle = window;
					}
					isForeground = isTarget;
				}
			}
			if (resetRequested)
			{
				resetRequested = false;
				mapper.ResetOffset();
			}
			bool ownForeground = NativeMethods.IsOwnProcessForeground();
			bool active = isEnabled && !ownForeground && isForeground;
			// Deltas are drained even when inactive and then dropped, so motion made while
			// inactive is not applied later.
			int deltaX = Interlocked.Exchange(ref pendingX, 0);
			int deltaY = Interlocked.Exchange(ref pendingY, 0);
			if (!active)
			{
				deltaX = deltaY = 0;
			}
			Settings snapshot = currentSettings;
			// The direct tier takes precedence when both toggles are set.
			Tier tier = (rightToggled ? Tier.Option2 : (leftToggled ? Tier.Option1 : Tier.Option0));
			bool hasTier = tier != Tier.Option0;
			JoystickState joystick = PollJoystick(snapshot, now);
			Hotspot mapped = mapper.Evaluate(isDown, deltaTime, deltaX, deltaY, snapshot, tier, joystick);
			Hotspot remote = default(Hotspot);
			WebSocketHost host = fallbackSource;
			bool hasRemote = host != null && host.TryGetState(out remote);
			if (!hasRemote)
			{
				remote = default(Hotspot);
			}
			else
			{
				mapped = StateCodec.Merge(mapped, remote);
			}
			lock (stateLock)
			{
				lastOutput = mapped;
				lastJoystick = joystick;
			}
			// HandleButtonEdges runs before previousFlags is updated, so it compares against the
			// last pass.
			if (active && snapshot.EnableHints)
			{
				HandleButtonEdges(mapped.Flags);
			}
			// Zero while inactive, so a button already held when input becomes active counts as a
			// fresh press.
			previousFlags = (active ? mapped.Flags : ((ushort)0));
			VirtualController controller = sink;
			Hotspot output;
			// When inactive but enabled with a target window in front, only the remote state is
			// sent; otherwise a zeroed state.
			if (!active)
			{
				if (!(isEnabled && hasRemote && isForeground))
				{
					output = default(Hotspot);
				}
				else
				{
					output = remote;
				}
			}
			else
			{
				output = mapped;
			}
			Hotspot toSend = output;
			if (controller != null)
			{
				// A rejected submit leaves lastSent and forceSend as they were, so the state is
				// tried again on a later pass; sinkRejected stays set until SetSink.
				if (forceSend || !toSend.Equals(lastSent))
				{
					if (controller.SubmitState(toSend))
					{
						lastSent = toSend;
						forceSend = false;
					}
					else
					{
						sinkRejected = true;
					}
				}
			}
			// Reports sending only while local or remote output would go out, a sink exists and it
			// has not rejected a state.
			isFiring = (active || (isEnabled && hasRemote && isForeground)) && controller != null && !sinkRejected;
			if (active && hasTier && snapshot.ShowMarkers)
			{
				CenterCursorIfNeeded();
			}
			Thread.Sleep(2);
		}
		// A zeroed state is sent on exit so the controller does not stay on the last input.
		try
		{
			sink?.SubmitState(default(Hotspot));
		}
		catch (Exception)
		{
		}
		try
		{
			NativeMethods.timeEndPeriod(1u);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Returns a default state unless ShowDebugMarks and the bounds check hold. A cached device id
	/// is polled directly; when polling fails, the id is dropped and a new lookup waits 0.5 s.
	/// </summary>
	private JoystickState PollJoystick(Settings settings, double now)
	{
		if (!settings.ShowDebugMarks || !settings.HasValidBounds())
		{
			isProfileMatched = false;
			return default(JoystickState);
		}
		if (settings.OriginX != originX || settings.OriginY != originY)
		{
			originX = settings.OriginX;
			originY = settings.OriginY;
			joystickId = -1;
			nextLookupTime = 0.0;
		}
		int deviceId = joystickId;
		if (deviceId >= 0)
		{
			JoystickState result;
			if (Joystick.TryGetState(deviceId, out result))
			{
				isProfileMatched = true;
				return result;
			}
			joystickId = -1;
			nextLookupTime = now + 0.5;
		}
		isProfileMatched = false;
		// At most one lookup runs at a time, spaced at least 2 s apart; it runs on the thread pool
		// so a slow search does not stall the loop.
		if (!isLookupPending && now >= nextLookupTime)
		{
			isLookupPending = true;
			nextLookupTime = now + 2.0;
			int profileKey = originX;
			int profileSubKey = originY;
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					int foundId = Joystick.FindDeviceId(profileKey, profileSubKey);
					// The result is kept only if the origin has not changed since the lookup
					// began.
					if (profileKey == originX && profileSubKey == originY)
					{
						joystickId = foundId;
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					isLookupPending = false;
				}
			});
		}
		return default(JoystickState);
	}

	/// <summary>
	/// messageCount rises with every status, so a reader can tell a repeated text from an old one.
	/// </summary>
	private void SetStatus(string text)
	{
		statusText = text;
		messageCount++;
	}

	/// <summary>
	/// pressed holds bits set now but not in previousFlags. Pressing 0x20 outside the direct tier
	/// enters it temporarily and remembers leftToggled; while that temporary mode is on, a new
	/// press of 0x20 or 0x2000 leaves it and restores mouse steering if it was on.
	/// </summary>
	private void HandleButtonEdges(ushort flags)
	{
		ushort pressed = (ushort)(flags & ~previousFlags);
		bool primaryPressed = (pressed & 0x20) != 0;
		bool secondaryPressed = (pressed & 0x2000) != 0;
		if (!rightToggled && primaryPressed)
		{
			restoreLeft = leftToggled;
			SetRight(value: true);
			// Set after SetRight, because SetRight clears it.
			rightRelease = true;
			Beep(high: true);
			SetStatus(Localization.StringTable.GetText297());
		}
		else if (rightToggled && rightRelease && (primaryPressed || secondaryPressed))
		{
			rightRelease = false;
			rightToggled = false;
			if (restoreLeft)
			{
				leftToggled = true;
			}
			resetRequested = true;
			Beep(high: false);
			SetStatus(Localization.StringTable.GetText297());
		}
	}

	/// <summary>
	/// The monitor's own process is never a target. A process name containing either marker text
	/// wins over the exclusion list; otherwise the lowercased title decides.
	/// </summary>
	private bool IsTargetWindow(nint window)
	{
		uint processId = NativeMethods.GetWindowProcessId(window);
		if (processId == OwnProcessId)
		{
			return false;
		}
		string processName = GetProcessName(processId, window);
		if (processName.Contains(Localization.StringTable.GetText298()) || processName.Contains(Localization.StringTable.GetText299()))
		{
			return true;
		}
		if (ExcludedProcesses.Contains(processName))
		{
			return false;
		}
		string title = NativeMethods.GetWindowTitle(window).ToLowerInvariant();
		return (title.Contains(Localization.StringTable.GetText298()) && !title.Contains(Localization.StringTable.GetText300())) || title.Contains(Localization.StringTable.GetText299());
	}

	/// <summary>
	/// Beeps only when ShowPoints is set; the 90 ms beep runs on the thread pool so the loop is not
	/// held up. The high tone is twice the frequency of the low one.
	/// </summary>
	private void Beep(bool high)
	{
		if (currentSettings.ShowPoints)
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				try
				{
					Console.Beep((high ? 1046 : 523), 90);
				}
				catch (Exception)
				{
				}
			});
		}
	}

	/// <summary>
	/// The centering decision is cached per window and renewed when the foreground window changes
	/// or after one second; while it holds, the cursor is centered on every pass.
	/// </summary>
	private void CenterCursorIfNeeded()
	{
		IntPtr window = NativeMethods.GetForegroundHandle();
		if (window == IntPtr.Zero)
		{
			return;
		}
		long elapsedTicks = clock.ElapsedTicks;
		if (window != lastCenterWindow || elapsedTicks - lastCenterCheck > Stopwatch.Frequency)
		{
			lastCenterWindow = window;
			lastCenterCheck = elapsedTicks;
			shouldCenter = ShouldCenterCursor(window);
		}
		if (shouldCenter)
		{
			NativeMethods.CenterCursor(window);
		}
	}

	/// <summary>
	/// Listed class names and process names are never centered; marker texts in the process name or
	/// title always are; any other window is centered only if the monitor check passes.
	/// </summary>
	private bool ShouldCenterCursor(nint window)
	{
		string className = NativeMethods.GetWindowClassName(window);
		if (className == Localization.StringTable.GetText301() || className == Localization.StringTable.GetText302() || className == Localization.StringTable.GetText303() || className == Localization.StringTable.GetText304())
		{
			return false;
		}
		string processName = GetProcessName(NativeMethods.GetWindowProcessId(window), window);
		if (processName == Localization.StringTable.GetText305() || processName == Localization.StringTable.GetText306() || processName == Localization.StringTable.GetText307() || processName == Localization.StringTable.GetText308() || processName == Localization.StringTable.GetText309() || processName == Localization.StringTable.GetText310())
		{
			return false;
		}
		if (processName.Contains(Localization.StringTable.GetText298()) || processName.Contains(Localization.StringTable.GetText299()))
		{
			return true;
		}
		string title = NativeMethods.GetWindowTitle(window).ToLowerInvariant();
		if (title.Contains(Localization.StringTable.GetText298()) || title.Contains(Localization.StringTable.GetText299()))
		{
			return true;
		}
		return NativeMethods.IsWindowWithinMonitor(window);
	}

	private string GetProcessName(uint processId, nint window)
	{
		// An id of 0 returns the same default text that statusText starts with, without caching.
		if (processId == 0)
		{
			return Localization.StringTable.GetText177();
		}
		// Names are kept per process id and window, so an id that a new process reuses is
		// looked up again for that process's window.
		if (processNames.TryGetValue((processId, window), out var name))
		{
			return name;
		}
		// A failed lookup is cached under that default text, so it is not retried for the same id
		// and window.
		try
		{
			name = Process.GetProcessById((int)processId).ProcessName.ToLowerInvariant();
		}
		catch (Exception)
		{
			name = Localization.StringTable.GetText177();
		}
		if (processNames.Count > 200)
		{
			processNames.Clear();
		}
		processNames[(processId, window)] = name;
		return name;
	}

	/// <summary>
	/// Waits up to 500 ms for the loop; because the worker is a background thread, it does not keep
	/// the process alive if it is still running.
	/// </summary>
	public void Dispose()
	{
		running = false;
		try
		{
			worker?.Join(500);
		}
		catch (Exception)
		{
		}
	}
}
