/*
 * Loads font files embedded in the assembly, matches them to Grade values by family name, and
 * hands out cached Font objects for a grade and size. LoadEmbeddedFonts fills fontCollection and
 * then families. GetFont reads families, so grades only get their embedded face if
 * LoadEmbeddedFonts ran first; otherwise GetFont builds a fallback font. Every Font created is
 * stored in fonts and returned again on later calls, until DisposeFonts disposes and drops them
 * all. FontScale is shared by all callers and applied inside GetFont; GetFontSnapped sets it to 1
 * for the duration of its own call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Localization;

namespace App
{
	internal static class FontCache
	{
		/// <summary>
		/// Owns the font data added by LoadEmbeddedFonts; the FontFamily values stored in families
		/// come from its Families list.
		/// </summary>
		private static readonly PrivateFontCollection fontCollection = new PrivateFontCollection();
		private static readonly Dictionary <Grade , FontFamily> families = new Dictionary <Grade , FontFamily> ();
		private static readonly Dictionary <long , Font> fonts = new Dictionary <long , Font> ();
		/// <summary>
		/// Multiplies every size passed to GetFont. Changing it leaves older cache entries in
		/// place, still keyed by the sizes they were scaled to.
		/// </summary>
		public static float FontScale = 1f;
		private static readonly Dictionary <Grade , string> resourceNames = new Dictionary <Grade , string>
		{
			{
				Grade . Option0 ,
				StringTable.CachedString748()
			} ,
			{
				Grade . Option1 ,
				StringTable.CachedString749()
			} ,
			{
				Grade . Option2 ,
				StringTable.CachedString762()
			} ,
			{
				Grade . Option3 ,
				StringTable.CachedString763()
			} ,
			{
				Grade . Option4 ,
				StringTable.CachedString750()
			} ,
			{
				Grade . Option5 ,
				StringTable.CachedString764()
			} ,
			{
				Grade . Option6 ,
				StringTable.CachedString765()
			}
		} ;
		private static readonly Dictionary <Grade , string> familyNames = new Dictionary <Grade , string>
		{
			{
				Grade . Option0 ,
				StringTable.CachedString766()
			} ,
			{
				Grade . Option1 ,
				StringTable.CachedString767()
			} ,
			{
				Grade . Option2 ,
				StringTable.CachedString768()
			} ,
			{
				Grade . Option3 ,
				StringTable.CachedString769()
			} ,
			{
				Grade . Option4 ,
				StringTable.CachedString770()
			} ,
			{
				Grade . Option5 ,
				StringTable.CachedString771()
			} ,
			{
				Grade . Option6 ,
				StringTable.CachedString772()
			}
		} ;
		/// <summary>
		/// For each entry in resourceNames, reads the resource named by the CachedString745()
		/// prefix plus the entry's value, registers the bytes with the collection and with GDI, and
		/// then maps grades to the families that appeared. Any failure for one resource is
		/// swallowed and the loop moves on to the next.
		/// </summary>
		public static void LoadEmbeddedFonts()
		{
			Assembly assembly = typeof(FontCache).Assembly;
			foreach (KeyValuePair<Grade,string> entry in resourceNames)
			{
				try
				{
					byte[] fontData;
					using (Stream resource = assembly.GetManifestResourceStream(StringTable.CachedString745() + entry.Value))
					{
						if (resource == null)
						{
							// A missing resource yields a null stream; that grade is skipped and
							// keeps using the fallback in GetFont.
							continue;
						}
						using (MemoryStream memoryStream = new MemoryStream())
						{
							resource.CopyTo(memoryStream);
							fontData = memoryStream.ToArray();
						}
					}
					// AddMemoryFont takes a pointer and length, so the managed bytes are copied
					// into an unmanaged block first.
					IntPtr fontMemory = Marshal.AllocCoTaskMem(fontData.Length);
					Marshal.Copy(fontData, 0, fontMemory, fontData.Length);
					fontCollection.AddMemoryFont(fontMemory, fontData.Length);
					try
					{
						uint fontCount = 0U;
						// Also registers the same bytes with GDI. A failure here is ignored, and
						// the font stays in fontCollection.
						AddFontMemResourceEx(fontMemory, (uint)fontData.Length, IntPtr.Zero, ref fontCount);
					}
					catch (Exception)
					{
					}
				}
				catch (Exception)
				{
				}
			}
			// Names are compared case-insensitively against familyNames. If two grades list the
			// same family name, both map to that family.
			foreach (FontFamily fontFamily in fontCollection.Families)
			{
				foreach (KeyValuePair<Grade,string> entry in familyNames)
				{
					if (string.Equals(fontFamily.Name, entry.Value, StringComparison.OrdinalIgnoreCase))
					{
						families[entry.Key] = fontFamily;
					}
				}
			}
		}
		public static Font GetFont(Grade grade, float size)
		{
			var scaledSize = Math.Max(1f, size * FontScale);
			// The grade goes in the high 32 bits and the scaled size in hundredths in the low
			// bits. For example, size 12 at FontScale 1.25 gives 15, so the low part is 1500.
			// Sizes that truncate to the same hundredth share one Font.
			long key = ((long)grade << 32) | (long)(scaledSize * 100f);
			Font textFont;
			if (fonts.TryGetValue(key, out textFont))
			{
				return textFont;
			}
			FontFamily fontFamily;
			if (families.TryGetValue(grade, out fontFamily))
			{
				textFont = new Font(fontFamily, scaledSize, FontStyle.Regular, GraphicsUnit.Pixel);
			}
			else
			{
				// Fallback when no embedded family was found for the grade. Option0 to Option2 use
				// the face from CachedString761() at 90% of the size, and all other grades use
				// CachedString760(). Every grade except Option3 and Option4 is bold. The result is
				// cached under the same key as an embedded font would be.
				bool reducedSize = grade == Grade.Option0 || grade == Grade.Option1 || grade == Grade.Option2;
				var bold = grade != Grade.Option3 && grade != Grade.Option4;
				textFont = new Font(reducedSize ? StringTable.CachedString761() : StringTable.CachedString760(), scaledSize * (reducedSize ? 0.9f : 1f), bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
			}
			fonts[key] = textFont;
			return textFont;
		}
		public static Font GetFontSnapped(Grade grade , float size)
		{
			// Forces FontScale to 1 and rounds the size to the nearest half point; 11.3 becomes
			// 11.5. Math.Round rounds halves to even, so 11.25 gives 22.5, which rounds to 22,
			// giving 11. The finally block restores FontScale even if GetFont throws.
			var textScale = FontScale;
			FontScale = 1f;
			try
			{
				return GetFont(grade , ( float ) Math . Round ( size * 2f ) / 2f );
			}
			finally
			{
				FontScale = textScale;
			}
		}
		/// <summary>
		/// Disposes every cached Font, ignoring errors from individual fonts, and empties the
		/// cache. families is kept, so later GetFont calls build fresh fonts from the same
		/// families.
		/// </summary>
		public static void DisposeFonts()
		{
			foreach (Font font in fonts.Values)
			{
				try
				{
					font.Dispose();
				}
				catch (Exception)
				{
				}
			}
			fonts.Clear();
		}
		public const float FallbackScale = 0.7f;
		[DllImport ( "gdi32.dll" )]
		private static extern IntPtr AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, ref uint pcFonts);
	}
}
