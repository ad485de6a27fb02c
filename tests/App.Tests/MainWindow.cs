using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App;

/// <summary>
/// The main window as Program.Main builds it behind its required-file check (fonts loaded, then
/// new MainForm()), shown, with HOME in a fresh folder. Dispose exits through the tray menu, as
/// closing only hides the window to the tray, so the mapping worker and the timers end.
/// </summary>
sealed class MainWindow : IDisposable
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
    readonly string home = Path.Combine(Path.GetTempPath(), "home-" + Path.GetRandomFileName());
    readonly string oldHome = Environment.GetEnvironmentVariable("HOME");
    public readonly MainForm Form;

    public MainWindow()
    {
        Directory.CreateDirectory(home);
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
        FontCache.LoadEmbeddedFonts();
        Form = new MainForm();
        Form.Show();
        Pump(100);
    }

    public T Get<T>(string field) => (T)typeof(MainForm).GetField(field, Private).GetValue(Form);

    public object Call(string method, params object[] args) => typeof(MainForm).GetMethod(method, Private).Invoke(Form, args);

    public Settings Config => Get<Settings>("config");

    public ProcessMonitor Monitor => Get<ProcessMonitor>("monitor");

    /// <summary>Runs the message loop, and so the 15 ms poll timer, for a while.</summary>
    public static void Pump(int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(5);
        }
    }

    /// <summary>Waits, pumping, until the condition holds or the time is up.</summary>
    public static bool Until(Func<bool> condition, int milliseconds = 3000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!condition())
        {
            if (DateTime.Now > end)
                return false;
            Pump(20);
        }
        return true;
    }

    /// <summary>Presses a key in the window, as the form receives it.</summary>
    public void Press(Keys key)
    {
        typeof(Control).GetMethod("OnKeyDown", Private).Invoke(Form, new object[] { new KeyEventArgs(key) });
    }

    /// <summary>The drop-down menus open now (Mono keeps every tool strip in ToolStripManager).</summary>
    public static List<ToolStripDropDown> OpenMenus()
    {
        var strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        lock (strips)
            return strips.Select(w => w.Target).OfType<ToolStripDropDown>().Where(m => m.Visible).ToList();
    }

    /// <summary>
    /// Reads a private field of a control (or any object) of the window.
    /// </summary>
    public static T Field<T>(object owner, string field) => (T)owner.GetType().GetField(field, Private).GetValue(owner);

    /// <summary>
    /// Acts on the next modal dialog of type TDialog while it is open: each step runs on a timer
    /// tick inside the dialog's loop once its condition holds, in order.
    /// </summary>
    public static void WhenOpen<TDialog>(params (Func<TDialog, bool> ready, Action<TDialog> act)[] steps) where TDialog : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 40 };
        int next = 0;
        timer.Tick += (sender, e) =>
        {
            TDialog dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault(d => d.Visible);
            if (dialog == null || !steps[next].ready(dialog))
                return;
            steps[next++].act(dialog);
            if (next == steps.Length)
                timer.Dispose();
        };
        timer.Start();
    }

    public void Dispose()
    {
        ToolStripItemCollection tray = Get<NotifyIcon>("trayIcon").ContextMenuStrip.Items;
        tray[tray.Count - 1].PerformClick();
        Form.Dispose();
        Environment.SetEnvironmentVariable("HOME", oldHome);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
        try { Directory.Delete(home, true); } catch (IOException) { }
    }
}
