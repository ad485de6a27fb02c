using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

static class QrReader
{
    /// <summary>Reads a QR code from the picture with zbarimg (Debian zbar-tools).</summary>
    public static string Decode(Bitmap picture)
    {
        string file = Path.Combine(Path.GetTempPath(), "qr-" + Path.GetRandomFileName() + ".png");
        picture.Save(file, ImageFormat.Png);
        var start = new ProcessStartInfo("zbarimg", "--raw -q \"" + file + "\"") { RedirectStandardOutput = true, UseShellExecute = false };
        using (Process p = Process.Start(start))
        {
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            File.Delete(file);
            return text.TrimEnd('\n');
        }
    }
}

static class Mouse
{
    static void Raise(Control control, string handler, MouseEventArgs e)
    {
        typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
    }

    /// <summary>Moves onto the point and clicks there with the button, as the control sees a user do it.</summary>
    public static void Click(Control control, Point point, MouseButtons button = MouseButtons.Left)
    {
        Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
        Raise(control, "OnMouseDown", new MouseEventArgs(button, 1, point.X, point.Y, 0));
        Raise(control, "OnMouseUp", new MouseEventArgs(button, 1, point.X, point.Y, 0));
    }

    /// <summary>Clicks the middle of a control.</summary>
    public static void Click(Control control, MouseButtons button = MouseButtons.Left)
    {
        Click(control, new Point(control.Width / 2, control.Height / 2), button);
    }
}
