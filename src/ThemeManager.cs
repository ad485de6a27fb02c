/*
 * Holds two fixed colour palettes, one light and one dark, and tracks which one is current. The
 * static constructor builds both palettes and starts on the light one. ApplyTheme switches
 * CurrentPalette and calls every registered listener, but only when the palette actually changes.
 * Listeners are added and removed with a compare-and-swap loop on one shared multicast delegate.
 * IsSystemDarkMode reads a value from the user registry to suggest which palette to use, and Blend
 * and WithAlpha derive colours from palette entries.
 */
using System;
using System.Drawing;
using Localization;

namespace App
{
	/// <summary>
	/// A plain set of colour fields. Only the two instances built by ThemeManager are created, and
	/// ApplyTheme tells them apart by reference.
	/// </summary>
	internal sealed class ThemePalette
	{
		public bool IsDark;
		public Color Background;
		public Color BackgroundAlt;
		public Color Surface;
		public Color SurfaceAlt;
		public Color Border;
		public Color BorderAlt;
		public Color Divider;
		public Color DividerAlt;
		public Color Text;
		public Color TextAlt;
		public Color TextInverse;
		public Color TextInverseAlt;
		public Color Accent;
		public Color AccentAlt;
		public Color Header;
		public Color HeaderAlt;
		public Color Hover;
		public Color HoverAlt;
		public Color Pressed;
		public Color PressedAlt;
		public Color Selected;
		public Color SelectedAlt;
		public Color Focus;
		public Color FocusAlt;
		public Color Muted;
		public Color MutedAlt;
		public Color Link;
		public Color LinkAlt;
		public Color Success;
		public Color SuccessAlt;
		public Color Warning;
		public Color WarningAlt;
		public Color Danger;
		public Color DangerAlt;
		public Color Info;
		public Color InfoAlt;
		public Color Shadow;
		public Color ShadowAlt;
		public Color Overlay;
		public Color OverlayAlt;
		public Color Tooltip;
		public Color TooltipAlt;
	}

	internal static class ThemeManager
	{
		public static readonly ThemePalette LightPalette;
		public static readonly ThemePalette DarkPalette;
		/// <summary>
		/// Set by ApplyTheme. Assigning it directly does not notify listeners, and ApplyTheme's
		/// comparison then works from whatever value was assigned.
		/// </summary>
		public static ThemePalette CurrentPalette;
		private static Color Rgb(int rgb)
		{
			// Splits a 0xRRGGBB integer into channels with full alpha; 0x336699 gives R 51, G 102,
			// B 153. The shift binds tighter than &, so each channel is masked after shifting.
			return Color.FromArgb(255, rgb >> 16 & 255, rgb >> 8 & 255, rgb & 255);
		}

		private static Color Rgba(int rgb, int alpha)
		{
			return Color.FromArgb(alpha, rgb >> 16 & 255, rgb >> 8 & 255, rgb & 255);
		}

		/// <summary>
		/// One multicast delegate holding every listener, replaced as a whole on each add or
		/// remove.
		/// </summary>
		private static Action changeListeners;
		public static void AddChangeListener(Action listener)
		{
			// Builds the combined delegate from the value last read and stores it only if the
			// field still holds that value. If another thread changed the field in between, the
			// loop retries with the newer value, so no concurrent add is lost.
			Action action = ThemeManager.changeListeners;
			Action previous;
			do
			{
				previous = action;
				Action updated = (Action)Delegate.Combine(previous, listener);
				action = System.Threading.Interlocked.CompareExchange(ref ThemeManager.changeListeners, updated, previous);
			}
			while (action != previous);
		}
		public static void RemoveChangeListener(Action listener)
		{
			Action action = ThemeManager.changeListeners;
			Action previous;
			do
			{
				previous = action;
				// Delegate.Remove drops the last occurrence of the listener. When nothing is left
				// the field becomes null, and ApplyTheme checks for that.
				Action updated = (Action)Delegate.Remove(previous, listener);
				action = System.Threading.Interlocked.CompareExchange(ref ThemeManager.changeListeners, updated, previous);
			}
			while (action != previous);
		}
		public static void ApplyTheme(bool dark)
		{
			// The palettes are compared by reference, so asking for the theme already current
			// returns without calling any listener.
			ThemePalette palette = (dark ? DarkPalette : LightPalette);
			if (palette == CurrentPalette)
			{
				return;
			}
			CurrentPalette = palette;
			// The field is read into a local once, so a removal between the null check and the
			// call cannot leave a null delegate to invoke. If a listener throws, the listeners
			// after it are not called, and CurrentPalette has already changed.
			Action action = ThemeManager.changeListeners;
			if (action == null)
			{
				return;
			}
			action();
		}
		/// <summary>
		/// Returns true only when the value read under the key from CachedString758(), named by
		/// CachedString759(), is an int equal to 0. A missing key or value, a non-int value, or any
		/// exception all give false.
		/// </summary>
		public static bool IsSystemDarkMode()
		{
			try
			{
				using (Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(StringTable.CachedString758()))
				{
					object value = ((registryKey != null) ? registryKey.GetValue(StringTable.CachedString759()) : null);
					if (value is int)
					{
						return (int)value == 0;
					}
				}
			}
			catch (Exception)
			{
			}
			return false;
		}
		public static Color Blend(Color from, Color to, float amount)
		{
			// Clamps amount to 0–1 and interpolates each channel, including alpha, truncating
			// toward zero. Blending R 0 towards R 200 at 0.25 gives 50.
			amount = Math.Max(0f, Math.Min(1f, amount));
			return Color.FromArgb((int)(from.A + (to.A - from.A) * amount), (int)(from.R + (to.R - from.R) * amount), (int)(from.G + (to.G - from.G) * amount), (int)(from.B + (to.B - from.B) * amount));
		}
		public static Color WithAlpha(Color color, int alpha)
		{
			// Keeps the RGB channels and clamps alpha into 0–255, so 300 becomes 255 and −5
			// becomes 0.
			return Color.FromArgb(Math.Max(0, Math.Min(255, alpha)), (int)color.R, (int)color.G, (int)color.B);
		}
		/// <summary>
		/// Both palettes are fully built before CurrentPalette is set, so any code touching
		/// ThemeManager sees complete palettes. Because the start is light, a first
		/// ApplyTheme(false) changes nothing and calls no listeners.
		/// </summary>
		static ThemeManager()
		{
			var light = new ThemePalette();
			light.IsDark = false;
			light.Background = Rgb(14275781);
			light.BackgroundAlt = Rgb(15920865);
			light.Surface = Rgb(16579055);
			light.SurfaceAlt = Rgb(1644821);
			light.Border = Rgb(7630693);
			light.BorderAlt = Rgb(14231342);
			light.Divider = Rgb(11869991);
			light.DividerAlt = Rgb(14143677);
			light.Text = Rgb(15714646);
			light.TextAlt = Rgb(4169306);
			light.TextInverse = Color.White;
			light.TextInverseAlt = Rgb(15327952);
			light.Accent = Rgb(16381673);
			light.AccentAlt = Rgb(15591383);
			// Header is translucent; Rgba sets its alpha below 255 while every Rgb colour is
			// opaque.
			light.Header = Rgba(1644821, 28);
			light.HeaderAlt = Color.Transparent;
			light.Hover = Rgb(9866102);
			light.HoverAlt = Rgb(15064521);
			light.Pressed = Rgb(14208952);
			light.PressedAlt = Rgb(16776695);
			light.Selected = Rgb(16046030);
			light.SelectedAlt = Rgb(12038305);
			light.Focus = Rgb(15723230);
			light.FocusAlt = Rgb(10787724);
			light.Muted = Rgb(15920345);
			light.MutedAlt = Rgb(16178376);
			light.Link = Rgb(14998991);
			light.LinkAlt = Rgb(15656917);
			light.Success = Rgb(6643283);
			light.SuccessAlt = Rgb(16244692);
			light.Warning = Rgb(15327949);
			light.WarningAlt = Rgb(13617334);
			light.Danger = Rgb(13683129);
			light.DangerAlt = Rgb(1644821);
			light.Info = Rgb(16579055);
			light.InfoAlt = Rgb(1644821);
			light.Shadow = Rgb(16313042);
			light.ShadowAlt = Rgb(11775132);
			light.Overlay = Rgb(7323482);
			light.OverlayAlt = Rgb(14829631);
			light.Tooltip = Rgb(4032216);
			light.TooltipAlt = Rgb(15385146);
			LightPalette = light;
			var dark = new ThemePalette();
			dark.IsDark = true;
			dark.Background = Rgb(854793);
			dark.BackgroundAlt = Rgb(1578515);
			dark.Surface = Rgb(2236186);
			dark.SurfaceAlt = Rgb(15722192);
			dark.Border = Rgb(10985099);
			dark.BorderAlt = Rgb(14697535);
			dark.Divider = Rgb(12529969);
			dark.DividerAlt = Rgb(4011823);
			dark.Text = Rgb(15714646);
			dark.TextAlt = Rgb(6079098);
			dark.TextInverse = Color.White;
			dark.TextInverseAlt = Rgb(1841429);
			dark.Accent = Rgb(2499100);
			dark.AccentAlt = Rgb(1315343);
			dark.Header = Rgba(16183519, 16);
			dark.HeaderAlt = Rgba(7234902, 175);
			dark.Hover = Rgb(8156004);
			dark.HoverAlt = Rgb(3156514);
			dark.Pressed = Rgb(3814186);
			dark.PressedAlt = Rgb(2762272);
			dark.Selected = Rgb(4860454);
			dark.SelectedAlt = Rgb(328964);
			dark.Focus = Rgb(1907222);
			dark.FocusAlt = Rgb(7103575);
			dark.Muted = Rgb(2762272);
			dark.MutedAlt = Rgb(4204063);
			dark.Link = Rgb(3025444);
			dark.LinkAlt = Rgb(1907222);
			dark.Success = Rgb(12169372);
			dark.SuccessAlt = Rgb(3809052);
			dark.Warning = Rgb(2762272);
			dark.WarningAlt = Rgb(4866872);
			dark.Danger = Rgb(4866872);
			dark.DangerAlt = Rgb(920586);
			dark.Info = Rgb(15722192);
			dark.InfoAlt = Rgb(920586);
			dark.Shadow = Rgb(15722192);
			dark.ShadowAlt = Rgb(6116939);
			dark.Overlay = Rgb(7323482);
			dark.OverlayAlt = Rgb(14829631);
			dark.Tooltip = Rgb(4032216);
			dark.TooltipAlt = Rgb(15385146);
			DarkPalette = dark;
			CurrentPalette = LightPalette;
		}
	}
}
