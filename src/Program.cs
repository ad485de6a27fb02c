using System;
using Localization;

namespace App
{
    /// <summary>
    /// Program entry point.
    /// </summary>
    static class Program
    {
        public const string ShowWindowEventName = "AzimuthMapper.ShowWindow";

        [STAThread]
        static void Main()
        {
            bool created;
            // The using keeps the mutex owned for the whole Application.Run.
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(true, StringTable.CachedString751(), out created))
            {
                // Another instance holds the mutex. Signalling its event asks it to show its
                // window; if the event cannot be opened, a message is shown instead. Either way
                // this process exits.
                if (!created)
                {
                    try
                    {
                        using (System.Threading.EventWaitHandle h = System.Threading.EventWaitHandle.OpenExisting(StringTable.CachedString600()))
                            h.Set();
                        return;
                    }
                    catch (Exception) { }
                    System.Windows.Forms.MessageBox.Show(StringTable.CachedString752(), StringTable.GetText336(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                // Handlers are attached before any form is created, so startup failures also reach
                // ShowCrash.
                System.Windows.Forms.Application.ThreadException += OnThreadException;
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                if (!System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.CachedString753())))
                {
                    System.Windows.Forms.MessageBox.Show(StringTable.CachedString754(), StringTable.GetText336(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                FontCache.LoadEmbeddedFonts();
                CleanupPreviousVersionPedalDlls();
                System.Windows.Forms.Application.Run(new MainForm());
            }
        }

        static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) { ShowCrash(e.Exception); }
        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) { ShowCrash(e.ExceptionObject as Exception); }

        static void ShowCrash(Exception ex)
        {
            // Runs inside crash handlers, so its own failure is swallowed.
            try
            {
                System.Windows.Forms.MessageBox.Show(StringTable.CachedString755() + ((ex != null ? ex.Message : null) ?? StringTable.CachedString756()), StringTable.GetText336(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch (Exception) { }
        }

        /// <summary>Deletes the temporary folders left over from earlier runs.</summary>
        static void CleanupPreviousVersionPedalDlls()
        {
            try
            {
                string root = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), StringTable.GetText332());
                if (!System.IO.Directory.Exists(root)) return;
                foreach (string d in System.IO.Directory.GetDirectories(root, StringTable.CachedString757()))
                    try { System.IO.Directory.Delete(d, true); } catch (Exception) { }
                try
                {
                    // The root is removed only when nothing is left in it.
                    if (System.IO.Directory.GetFileSystemEntries(root).Length == 0)
                        System.IO.Directory.Delete(root);
                }
                catch (Exception) { }
            }
            catch (Exception) { }
        }
    }
}
