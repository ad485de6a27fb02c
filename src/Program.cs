/*
 * Starts the desktop application as a single instance. A later launch signals the running instance
 * and exits. The first launch installs crash handlers and exits early if a file it requires is
 * missing next to the executable. It then loads embedded fonts, removes leftover temporary
 * folders, and runs the main form. The named mutex is owned for the whole of Application.Run,
 * because the using block ends only when the main form's message loop returns.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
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
            // created is false when another process already owns a mutex of this name, which makes
            // this launch the second instance.
            using (Mutex mutex = new Mutex(true, StringTable.CachedString751(), out created))
            {
                if (!created)
                {
                    try
                    {
                        // Setting the named event tells the running instance to act. The process
                        // then exits at once.
                        using (EventWaitHandle h = EventWaitHandle.OpenExisting(StringTable.CachedString600()))
                            h.Set();
                        return;
                    }
                    catch (Exception) { }
                    // Reached only when OpenExisting or Set throws, for example when the event
                    // does not exist yet. The user is then told why nothing else happens.
                    MessageBox.Show(StringTable.CachedString752(), StringTable.GetText336(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Handlers are attached before any form is created, so startup failures also reach
                // ShowCrash.
                Application.ThreadException += OnThreadException;
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

                // The file is looked up in the application's base directory, not the current
                // working directory. Without it, a warning is shown and the program exits before
                // any form is created.
                if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.CachedString753())))
                {
                    MessageBox.Show(StringTable.CachedString754(), StringTable.GetText336(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                FontCache.LoadEmbeddedFonts();
                // Cleanup runs before the main form exists, so nothing this run creates can be
                // deleted by it.
                CleanupPreviousVersionPedalDlls();
                Application.Run(new MainForm());
            }
        }

        static void OnThreadException(object sender, ThreadExceptionEventArgs e) { ShowCrash(e.Exception); }
        static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) { ShowCrash(e.ExceptionObject as Exception); }

        /// <summary>
        /// Used by both crash handlers. A null exception, or one without a message, shows a fixed
        /// fallback text. Failures while showing the box are swallowed so the handler itself never
        /// throws.
        /// </summary>
        static void ShowCrash(Exception ex)
        {
            try
            {
                MessageBox.Show(StringTable.CachedString755() + ((ex != null ? ex.Message : null) ?? StringTable.CachedString756()), StringTable.GetText336(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception) { }
        }

        /// <summary>Deletes the temporary folders left over from earlier runs.</summary>
        static void CleanupPreviousVersionPedalDlls()
        {
            try
            {
                // The root is a subfolder of the user's local application data. Only subfolders
                // whose names match the search pattern are deleted, each recursively.
                string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringTable.GetText332());
                if (!Directory.Exists(root)) return;
                // Each deletion has its own try block, so a folder that is locked or in use is
                // skipped and the rest are still tried.
                foreach (string d in Directory.GetDirectories(root, StringTable.CachedString757()))
                    try { Directory.Delete(d, true); } catch (Exception) { }
                try
                {
                    // The root itself is removed only when nothing at all is left in it.
                    if (Directory.GetFileSystemEntries(root).Length == 0)
                        Directory.Delete(root);
                }
                catch (Exception) { }
            }
            catch (Exception) { }
        }
    }
}
