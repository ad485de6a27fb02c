/*
 * Serves embedded resources from the application assembly, keeping each one in memory after its
 * first read. GetFile loads only names in a fixed allow list, GetLogo loads one fixed resource,
 * and GetPage decodes one resource as UTF-8 text and keeps that string for later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Localization;

namespace App
{
    /// <summary>Loads the phone page and the allowed files from the embedded resources.</summary>
    static class Assets
    {
        static string page;
        /// <summary>
        /// Keyed by manifest resource name and guarded by its own lock, so the first load of each
        /// resource happens on one thread at a time.
        /// </summary>
        static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        static readonly string[] allowedFiles = new string[] { StringTable.CachedString748(), StringTable.CachedString749(), StringTable.CachedString750() };

        /// <summary>
        /// Returns the cached bytes, or copies the whole manifest stream into an array. It returns
        /// null when no such resource exists, and that null is not cached, so a later call tries
        /// the assembly again.
        /// </summary>
        static byte[] LoadResource(string name)
        {
            lock (cache)
            {
                byte[] data;
                if (cache.TryGetValue(name, out data)) return data;
                using (Stream s = typeof(Assets).Assembly.GetManifestResourceStream(name))
                {
                    if (s == null) return null;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        data = ms.ToArray();
                    }
                }
                cache[name] = data;
                return data;
            }
        }

        public static string GetPage()
        {
            if (page == null)
            {
                byte[] data = LoadResource(StringTable.CachedString743());
                // A missing resource yields a fixed fallback string instead of null. Either result
                // is kept in page, so the resource is read at most once after it has loaded.
                page = data == null ? StringTable.CachedString744() : Encoding.UTF8.GetString(data);
            }
            return page;
        }

        public static byte[] GetFile(string name)
        {
            // The name must match an allow-list entry exactly before it is appended to the
            // resource prefix, so any other name returns null without touching the assembly.
            if (Array.IndexOf(allowedFiles, name) < 0) return null;
            return LoadResource(StringTable.CachedString745() + name);
        }

        public static byte[] GetLogo()
        {
            return LoadResource(StringTable.CachedString746());
        }

        public static string GetFallbackText()
        {
            return StringTable.CachedString747();
        }
    }
}
