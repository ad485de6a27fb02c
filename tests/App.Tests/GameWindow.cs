using System;
using System.Diagnostics;
using System.Threading;

/// <summary>
/// A window of another process standing for the game (xlogo), with its _NET_WM_PID set as a
/// window manager's client library would, focused through xdotool. Dispose closes it.
/// </summary>
sealed class GameWindow : IDisposable
{
    readonly Process process;
    public readonly string Id;

    public GameWindow()
    {
        string name = "game" + Guid.NewGuid().ToString("N").Substring(0, 8);
        process = Process.Start(new ProcessStartInfo("xlogo", "-name " + name) { UseShellExecute = false });
        Id = Run("xdotool", "search --sync --classname " + name).Split('\n')[0];
        Run("xprop", "-id " + Id + " -f _NET_WM_PID 32c -set _NET_WM_PID " + process.Id);
        Focus();
    }

    public int ProcessId => process.Id;

    public void Focus() => Run("xdotool", "windowfocus --sync " + Id);

    /// <summary>Runs a command (xdotool, xprop) and returns what it printed.</summary>
    public static string Run(string file, string arguments)
    {
        var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
        using (Process p = Process.Start(start))
        {
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output.Trim();
        }
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
        Thread.Sleep(100);
    }
}
