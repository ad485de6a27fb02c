/*
 * Draws an interactive controller diagram: a background image scaled into a body rectangle, with
 * glows, fills and outlines on top that follow the snapshot given to SetState and the hovered or
 * active part. Positions are kept in a fixed 724 by 509 base space and mapped to client pixels
 * through bodyRect and scale. PaintContent recomputes both on every paint, and HitTest then reuses
 * them. Mouse movement is hit-tested into a Stage value and raises the hover callback when it
 * changes; activation raises the part callback with the hovered part. Static helpers translate
 * between Stage and Channel values and build a display label for a part.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Localization;

namespace App.Controls
{
	internal sealed class CarPanel : ClickableControl
	{
		/// <summary>
		/// Centres of the drawn controls in the 724 by 509 base space of the controller image.
		/// ToScreen maps them to client pixels using bodyRect and scale.
		/// </summary>
		private static readonly PointF TopButtonCenter = new PointF(548.6f, 98.1f);

		private static readonly PointF LeftButtonCenter = new PointF(498.9f, 146f);

		private static readonly PointF RightButtonCenter = new PointF(598.5f, 148f);

		private static readonly PointF BottomButtonCenter = new PointF(548.6f, 195.7f);

		private static readonly PointF LeftStickCenter = new PointF(175.5f, 145.5f);

		private static readonly PointF RightStickCenter = new PointF(456f, 256f);

		private static readonly PointF DpadCenter = new PointF(267f, 261.5f);

		private static readonly PointF BackButtonCenter = new PointF(308.8f, 145.5f);

		private static readonly PointF StartButtonCenter = new PointF(415f, 145f);

		private static readonly PointF GuideButtonCenter = new PointF(361.6f, 74.5f);

		/// <summary>
		/// Polygon outline of the left bumper in base coordinates. The same outline is used to draw
		/// the bumper and to hit-test it.
		/// </summary>
		private static readonly PointF[] LeftBumperOutline = new PointF[13]
		{
			new PointF(244f, 21f),
			new PointF(232f, 12f),
			new PointF(224f, 9f),
			new PointF(197f, 11f),
			new PointF(168f, 17f),
			new PointF(144f, 27f),
			new PointF(125f, 40f),
			new PointF(117f, 49f),
			new PointF(117f, 59f),
			new PointF(147f, 43f),
			new PointF(172f, 34f),
			new PointF(213f, 26f),
			new PointF(244f, 24f)
		};

		/// <summary>
		/// Right bumper outline in the same base space, also shared by drawing and hit testing.
		/// </summary>
		private static readonly PointF[] RightBumperOutline = new PointF[15]
		{
			new PointF(479f, 21f),
			new PointF(479f, 24f),
			new PointF(482f, 25f),
			new PointF(501f, 25f),
			new PointF(525f, 28f),
			new PointF(561f, 37f),
			new PointF(583f, 46f),
			new PointF(608f, 60f),
			new PointF(608f, 51f),
			new PointF(592f, 35f),
			new PointF(571f, 23f),
			new PointF(552f, 16f),
			new PointF(533f, 12f),
			new PointF(499f, 9f),
			new PointF(491f, 12f)
		};

		/// <summary>
		/// Base size of the body. UpdateLayout fits this aspect ratio into the control, so every
		/// base coordinate scales by the same factor.
		/// </summary>
		private const float BaseWidth = 724f;

		private const float BaseHeight = 509f;

		/// <summary>
		/// Drawn radius of the four face buttons. HitTest uses 26.3, so clicks just outside the
		/// drawn circle still count.
		/// </summary>
		private const float FaceButtonRadius = 24.3f;

		private const float StickInnerRadius = 52f;

		/// <summary>
		/// Outer ring radius of both sticks, and also their hit radius in HitTest.
		/// </summary>
		private const float StickRadius = 67f;

		/// <summary>
		/// Largest knob offset from the stick centre on each axis at full deflection.
		/// </summary>
		private const float StickTravel = 30f;

		/// <summary>
		/// Half the width of a D-pad arm and of the central square. DpadArmLength is the distance
		/// from the centre to an arm's outer end.
		/// </summary>
		private const float DpadHalfWidth = 19f;

		private const float DpadArmLength = 50f;

		/// <summary>
		/// Drawn radius of the two small buttons. HitTest uses 18.8 for them, and 29.6 for the
		/// guide button against its drawn 28.6.
		/// </summary>
		private const float SmallButtonRadius = 16.8f;

		private const float GuideButtonRadius = 28.6f;

		/// <summary>
		/// May be null, in which case PaintContent draws the overlays without the body image.
		/// </summary>
		private readonly Image controllerImage;

		/// <summary>
		/// Last snapshot given to SetState. Drawing reads its Flags, stick axes and trigger values.
		/// </summary>
		private Hotspot state;

		/// <summary>
		/// Selects the corner badge; Option0 shows none.
		/// </summary>
		private Tier tier;

		/// <summary>
		/// Part under the pointer. Option0 means none, which matches the value HitTest returns on a
		/// miss.
		/// </summary>
		private Stage hoveredPart = Stage.Option0;

		/// <summary>
		/// Part set from outside through SetActivePart. It is highlighted the same way as the
		/// hovered part.
		/// </summary>
		private Stage activePart = Stage.Option0;

		/// <summary>
		/// Body area in client pixels, set by UpdateLayout. ToScreen and GetDpadRect offset from
		/// its corner.
		/// </summary>
		private RectangleF bodyRect;

		/// <summary>
		/// The trigger bars are placed in client pixels beside the body, not in base coordinates.
		/// </summary>
		private RectangleF leftTriggerRect;

		private RectangleF rightTriggerRect;

		private TextureBrush dotBrush;

		/// <summary>
		/// Palette and scale factor the dot brush was built for. EnsureDotBrush compares against
		/// them to decide whether to rebuild it.
		/// </summary>
		private ThemePalette dotBrushPalette;

		private float dotBrushScale;

		/// <summary>
		/// Multicast delegates, combined with += and removed with -=. Both are invoked with the
		/// null-conditional operator, so having no handler is allowed.
		/// </summary>
		private Action<Stage> hoverChanged;

		private Action<Stage> partClicked;

		public void AddHoverHandler(Action<Stage> handler)
		{
			hoverChanged += handler;
		}

		public void RemoveHoverHandler(Action<Stage> handler)
		{
			hoverChanged -= handler;
		}

		public void AddPartHandler(Action<Stage> handler)
		{
			partClicked += handler;
		}

		public void RemovePartHandler(Action<Stage> handler)
		{
			partClicked -= handler;
		}

		/// <summary>
		/// Base-to-client multiplier. It stays 1 until the first paint runs UpdateLayout.
		/// </summary>
		private float scale = 1f;

		public CarPanel(Image image)
		{
			controllerImage = image;
			// The lambda reads the palette each time it is invoked, so the accent follows theme
			// changes without being set again.
			AccentColor = () => ThemeManager.CurrentPalette.AccentAlt;
			base.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Stores the snapshot and repaints only when the state or the tier differs from the stored
		/// one. Passing the same values again costs no paint.
		/// </summary>
		public void SetState(Hotspot newState, Tier newTier)
		{
			if (!newState.Equals(state) || newTier != tier)
			{
				state = newState;
				this.tier = newTier;
				Invalidate();
			}
		}

		public void SetActivePart(Stage part)
		{
			if (part != activePart)
			{
				activePart = part;
				Invalidate();
			}
		}

		/// <summary>
		/// Maps a Channel to the panel part that shows it. Five channels (Option2, Option3,
		/// Option20, Option21, Option22) share Stage.Option12. Any unlisted channel maps to
		/// Stage.Option13, which is the right stick region in HitTest.
		/// </summary>
		public static Stage ToPanelPart(Channel channel)
		{
			return channel switch
			{
				Channel.Option4 => Stage.Option1, 
				Channel.Option5 => Stage.Option2, 
				Channel.Option6 => Stage.Option3, 
				Channel.Option7 => Stage.Option4, 
				Channel.Option8 => Stage.Option5, 
				Channel.Option9 => Stage.Option6, 
				Channel.Option1 => Stage.Option7, 
				Channel.Option0 => Stage.Option8, 
				Channel.Option11 => Stage.Option9, 
				Channel.Option10 => Stage.Option10, 
				Channel.Option24 => Stage.Option11, 
				Channel.Option12 => Stage.Option14, 
				Channel.Option13 => Stage.Option15, 
				Channel.Option14 => Stage.Option16, 
				Channel.Option15 => Stage.Option17, 
				Channel.Option2 => Stage.Option12, 
				Channel.Option3 => Stage.Option12, 
				Channel.Option20 => Stage.Option12, 
				Channel.Option21 => Stage.Option12, 
				Channel.Option22 => Stage.Option12, 
				_ => Stage.Option13, 
			};
		}

		/// <summary>
		/// Inverse of ToPanelPart for the one-to-one pairs, so Channel.Option4 goes to
		/// Stage.Option1 and back again. Stage.Option12 returns only Channel.Option2, so
		/// Channel.Option3 does not survive a round trip. Stage.Option0, Stage.Option13 and any
		/// other unlisted part give Channel.Option16.
		/// </summary>
		public static Channel ToControlKind(Stage part)
		{
			return part switch
			{
				Stage.Option1 => Channel.Option4, 
				Stage.Option2 => Channel.Option5, 
				Stage.Option3 => Channel.Option6, 
				Stage.Option4 => Channel.Option7, 
				Stage.Option5 => Channel.Option8, 
				Stage.Option6 => Channel.Option9, 
				Stage.Option7 => Channel.Option1, 
				Stage.Option8 => Channel.Option0, 
				Stage.Option9 => Channel.Option11, 
				Stage.Option10 => Channel.Option10, 
				Stage.Option11 => Channel.Option24, 
				Stage.Option14 => Channel.Option12, 
				Stage.Option15 => Channel.Option13, 
				Stage.Option16 => Channel.Option14, 
				Stage.Option17 => Channel.Option15, 
				Stage.Option12 => Channel.Option2, 
				_ => Channel.Option16, 
			};
		}

		/// <summary>
		/// Option12, Option13 and Option11 return fixed strings. Every other part, Option0
		/// included, takes the label that KeyTable holds for the Channel returned by ToControlKind.
		/// </summary>
		public static string PartLabel(Stage part)
		{
			switch (part)
			{
			case Stage.Option12:
				return StringTable.CachedString589();
			case Stage.Option13:
				return StringTable.CachedString590();
			case Stage.Option11:
				return StringTable.GetText64();
			default:
				// The four substring replacements run in sequence, each on the result of the one
				// before. A later replacement can therefore act on text inserted by an earlier
				// one.
				return KeyTable.GetInfo(ToControlKind(part)).Label.Replace(StringTable.LoadString917(), StringTable.CachedString519()).Replace(StringTable.LoadString918(), StringTable.CachedString521())
					.Replace(StringTable.LoadString919(), StringTable.CachedString518())
					.Replace(StringTable.LoadString920(), StringTable.CachedString520());
			}
		}

		/// <summary>
		/// Fits the base body into the client area minus scaled margins of 30 at the top, 40 at the
		/// bottom and 66 on each side, keeping its aspect ratio. It then places the trigger bars
		/// beside the body.
		/// </summary>
		private void UpdateLayout()
		{
			float top = GraphicsHelper.ScaleValue(30f);
			float bottom = GraphicsHelper.ScaleValue(40f);
			float side = GraphicsHelper.ScaleValue(66f);
			float availableWidth = Width - 2f * side;
			float availableHeight = Height - top - bottom;
			// With ScaleValue leaving values unchanged, a 900 by 600 control leaves 768 by 530.
			// Here 768/724 is 1.061 and 530/509 is 1.041, so scale is 1.041 and the body is 753.9
			// by 530. The 0.05 floor keeps scale positive when the control is smaller than its
			// margins.
			scale = Math.Max(0.05f, Math.Min(availableWidth / BaseWidth, availableHeight / BaseHeight));
			float bodyWidth = BaseWidth * scale;
			float bodyHeight = BaseHeight * scale;
			// Centres the body across the full width, and vertically within the band between the
			// margins. With the numbers above, X is 73.05 and Y is 30.
			bodyRect = new RectangleF((Width - bodyWidth) / 2f, top + (availableHeight - bodyHeight) / 2f, bodyWidth, bodyHeight);
			float barWidth = GraphicsHelper.ScaleValue(16f);
			// Trigger bars are 40% of the body height, but never shorter than ScaleValue(60).
			float barHeight = Math.Max(GraphicsHelper.ScaleValue(60f), bodyHeight * 0.4f);
			leftTriggerRect = new RectangleF(bodyRect.X + 70f * scale - barWidth - GraphicsHelper.ScaleValue(26f), bodyRect.Y + GraphicsHelper.ScaleValue(8f), barWidth, barHeight);
			rightTriggerRect = new RectangleF(bodyRect.Right - 70f * scale + GraphicsHelper.ScaleValue(26f), bodyRect.Y + GraphicsHelper.ScaleValue(8f), barWidth, barHeight);
			// Keeps the left bar at least 12 from the control's edge and at least 10 left of the
			// body. Math.Max is applied last, so the edge margin wins when both cannot hold.
			leftTriggerRect.X = Math.Max(GraphicsHelper.ScaleValue(12f), Math.Min(leftTriggerRect.X, bodyRect.X - barWidth - GraphicsHelper.ScaleValue(10f)));
			// Mirror rule for the right bar: at least 10 right of the body. Math.Min is applied
			// last, so staying ScaleValue(34) plus the bar width inside the right edge takes
			// priority.
			rightTriggerRect.X = Math.Min(Width - GraphicsHelper.ScaleValue(34f) - barWidth, Math.Max(rightTriggerRect.X, bodyRect.Right + GraphicsHelper.ScaleValue(10f)));
		}

		/// <summary>
		/// Maps a base-space point to client pixels: the body corner plus the point times scale.
		/// </summary>
		private PointF ToScreen(PointF point)
		{
			return new PointF(bodyRect.X + point.X * scale, bodyRect.Y + point.Y * scale);
		}

		private float ScaleBy(float value)
		{
			return value * scale;
		}

		/// <summary>
		/// Bounding square of a circle, which is the form GDI+ ellipse calls and path methods take.
		/// </summary>
		private static RectangleF CircleRect(PointF center, float radius)
		{
			return new RectangleF(center.X - radius, center.Y - radius, radius * 2f, radius * 2f);
		}

		/// <summary>
		/// Returns one D-pad arm in client pixels. Each arm runs from DpadArmLength out from
		/// DpadCenter inward to 2 base units past the edge of the central square. For Option14, x
		/// is 248, y is 211.5 and the size is 38 by 33, so the arm ends at 244.5 while the square
		/// begins at 242.5.
		/// </summary>
		private RectangleF GetDpadRect(Stage part)
		{
			float halfWidth = DpadHalfWidth;
			float armLength = DpadArmLength;
			float x;
			float y;
			float width;
			float height;
			switch (part)
			{
			case Stage.Option14:
				x = DpadCenter.X - halfWidth;
				y = DpadCenter.Y - armLength;
				width = halfWidth * 2f;
				height = armLength - halfWidth + 2f;
				break;
			case Stage.Option15:
				x = DpadCenter.X - halfWidth;
				y = DpadCenter.Y + halfWidth - 2f;
				width = halfWidth * 2f;
				height = armLength - halfWidth + 2f;
				break;
			case Stage.Option16:
				x = DpadCenter.X - armLength;
				y = DpadCenter.Y - halfWidth;
				width = armLength - halfWidth + 2f;
				height = halfWidth * 2f;
				break;
			// Option17 and any other value land here and get the right-hand arm.
			default:
				x = DpadCenter.X + halfWidth - 2f;
				y = DpadCenter.Y - halfWidth;
				width = armLength - halfWidth + 2f;
				height = halfWidth * 2f;
				break;
			}
			return new RectangleF(bodyRect.X + x * scale, bodyRect.Y + y * scale, width * scale, height * scale);
		}

		/// <summary>
		/// Array form of ToScreen. It fills a new array and leaves the static outlines unchanged.
		/// </summary>
		private PointF[] ToScreen(PointF[] points)
		{
			PointF[] screen = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				screen[i] = ToScreen(points[i]);
			}
			return screen;
		}

		/// <summary>
		/// Maps a client point to the part under it by testing regions in a fixed order and
		/// returning the first match. A point inside two regions therefore reports the earlier one.
		/// It relies on bodyRect and scale from the last paint, and Option0 means nothing was hit.
		/// </summary>
		private Stage HitTest(Point location)
		{
			float x = location.X;
			float y = location.Y;
			if (IsInCircle(BottomButtonCenter, 26.3f, ref x, ref y))
			{
				return Stage.Option1;
			}
			if (IsInCircle(RightButtonCenter, 26.3f, ref x, ref y))
			{
				return Stage.Option2;
			}
			if (IsInCircle(LeftButtonCenter, 26.3f, ref x, ref y))
			{
				return Stage.Option3;
			}
			if (IsInCircle(TopButtonCenter, 26.3f, ref x, ref y))
			{
				return Stage.Option4;
			}
			if (IsInCircle(BackButtonCenter, 18.8f, ref x, ref y))
			{
				return Stage.Option9;
			}
			if (IsInCircle(StartButtonCenter, 18.8f, ref x, ref y))
			{
				return Stage.Option10;
			}
			if (IsInCircle(GuideButtonCenter, 29.6f, ref x, ref y))
			{
				return Stage.Option11;
			}
			RectangleF area;
			// D-pad arms are tested before the sticks, in the order above, below, left and right
			// of the centre as GetDpadRect lays them out.
			foreach (Stage part in new Stage[4]
			{
				Stage.Option14,
				Stage.Option15,
				Stage.Option16,
				Stage.Option17
			})
			{
				area = GetDpadRect(part);
				if (area.Contains(x, y))
				{
					return part;
				}
			}
			if (IsInCircle(LeftStickCenter, StickRadius, ref x, ref y))
			{
				return Stage.Option12;
			}
			if (IsInCircle(RightStickCenter, StickRadius, ref x, ref y))
			{
				return Stage.Option13;
			}
			// Bumper polygons are rebuilt in client coordinates on each call and tested with
			// GraphicsPath.IsVisible.
			using (GraphicsPath leftBumperPath = new GraphicsPath())
			{
				leftBumperPath.AddPolygon(ToScreen(LeftBumperOutline));
				if (leftBumperPath.IsVisible(x, y))
				{
					return Stage.Option5;
				}
			}
			using (GraphicsPath rightBumperPath = new GraphicsPath())
			{
				rightBumperPath.AddPolygon(ToScreen(RightBumperOutline));
				if (rightBumperPath.IsVisible(x, y))
				{
					return Stage.Option6;
				}
			}
			// Trigger areas grow by ScaleValue(6) on each side, a margin that does not change with
			// scale.
			area = RectangleF.Inflate(leftTriggerRect, GraphicsHelper.ScaleValue(6f), GraphicsHelper.ScaleValue(6f));
			if (area.Contains(x, y))
			{
				return Stage.Option7;
			}
			area = RectangleF.Inflate(rightTriggerRect, GraphicsHelper.ScaleValue(6f), GraphicsHelper.ScaleValue(6f));
			if (area.Contains(x, y))
			{
				return Stage.Option8;
			}
			return Stage.Option0;
		}

		/// <summary>
		/// Acts only when the part under the pointer changes. The cursor change, repaint and hover
		/// callback therefore happen once per transition, not on every move.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Stage part = HitTest(e.Location);
			if (part != hoveredPart)
			{
				hoveredPart = part;
				// Any hit part shows the hand cursor; empty space restores the default.
				Cursor = ((part == Stage.Option0) ? Cursors.Default : Cursors.Hand);
				Invalidate();
				this.hoverChanged?.Invoke(part);
			}
		}

		/// <summary>
		/// Resets hover when the pointer's screen position lies outside the control's client area,
		/// converted to screen coordinates for the comparison. It does nothing while no part is
		/// hovered, so repeated calls raise the callback at most once.
		/// </summary>
		public void ClearHoverIfOutside()
		{
			if (hoveredPart != Stage.Option0 && !RectangleToScreen(ClientRectangle).Contains(Cursor.Position))
			{
				hoveredPart = Stage.Option0;
				Invalidate();
				this.hoverChanged?.Invoke(Stage.Option0);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hoveredPart != Stage.Option0)
			{
				hoveredPart = Stage.Option0;
				Invalidate();
				this.hoverChanged?.Invoke(Stage.Option0);
			}
		}

		/// <summary>
		/// Raises the part callback with the part OnMouseMove last found under the pointer. With
		/// nothing hovered, no callback runs.
		/// </summary>
		protected override void OnActivated()
		{
			base.OnActivated();
			if (hoveredPart != Stage.Option0)
			{
				this.partClicked?.Invoke(hoveredPart);
			}
		}

		/// <summary>
		/// Only repaints. The new layout comes from UpdateLayout at the start of PaintContent, so
		/// hit tests before that paint still use the old bodyRect and scale.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		/// <summary>
		/// True when any bit of mask is set in the snapshot's Flags. DrawButtons passes single
		/// bits: 1, 2, 4 and 8 for the D-pad arms, 16 and 32 for the small buttons, and 64 and 128
		/// for the sticks. It also passes 256 and 512 for the bumpers, 1024 for the guide button,
		/// and 4096 through 32768 for the face buttons.
		/// </summary>
		private bool IsPressed(ushort mask)
		{
			return (state.Flags & mask) != 0;
		}

		/// <summary>
		/// Builds a tiled texture brush holding one small dot per tile in the palette's Header
		/// colour. It reuses the brush until the palette or the display scale factor changes.
		/// </summary>
		private void EnsureDotBrush()
		{
			// Scale factors within 0.01 of the cached one count as unchanged, so tiny differences
			// do not force a rebuild.
			if (dotBrush != null && dotBrushPalette == ThemeManager.CurrentPalette && Math.Abs(dotBrushScale - GraphicsHelper.ScaleFactor) < 0.01f)
			{
				return;
			}
			dotBrush?.Dispose();
			// The tile is never smaller than 6 pixels. The dot is drawn at (1,1), and the rest of
			// each tile stays transparent.
			int size = Math.Max(6, GraphicsHelper.RoundToPixels(15f));
			using Bitmap bitmap = new Bitmap(size, size);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.Transparent);
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				float dotSize = Math.Max(1.4f, GraphicsHelper.ScaleValue(1.7f));
				using SolidBrush brush = new SolidBrush(ThemeManager.CurrentPalette.Header);
				graphics.FillEllipse(brush, 1f, 1f, dotSize, dotSize);
			}
			dotBrush = new TextureBrush(bitmap, WrapMode.Tile);
			dotBrushPalette = ThemeManager.CurrentPalette;
			dotBrushScale = GraphicsHelper.ScaleFactor;
		}

		/// <summary>
		/// Paints back to front: gradient, dot pattern, optional glow, soft shadow and controller
		/// image. Then come the button, trigger and steering overlays, the vertical caption and the
		/// tier badge. Later layers cover earlier ones, so reordering calls changes what is
		/// visible.
		/// </summary>
		protected override void PaintContent(Graphics g)
		{
			ThemePalette palette = ThemeManager.CurrentPalette;
			// Layout is recomputed here on every paint, before anything reads bodyRect, scale or
			// the trigger rectangles.
			UpdateLayout();
			using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, palette.Accent, palette.AccentAlt, 65f))
			{
				g.FillRectangle(brush, ClientRectangle);
			}
			EnsureDotBrush();
			g.FillRectangle(dotBrush, ClientRectangle);
			if (palette.IsDark)
			{
				// Dark palettes get an elliptical HeaderAlt glow that fades to transparent at its
				// edge. It extends 12% of the body width and 18% of its height beyond each side.
				RectangleF glowRect = RectangleF.Inflate(bodyRect, bodyRect.Width * 0.12f, bodyRect.Height * 0.18f);
				using GraphicsPath glowPath = new GraphicsPath();
				glowPath.AddEllipse(glowRect);
				using PathGradientBrush glowBrush = new PathGradientBrush(glowPath);
				glowBrush.CenterColor = palette.HeaderAlt;
				glowBrush.SurroundColors = new Color[1] { Color.Transparent };
				g.FillEllipse(glowBrush, glowRect);
			}
			// The shadow ellipse spans the middle 72% of the body width, starting 14% in. It
			// straddles the body's bottom edge, starting 26 base units above it and 44 tall.
			RectangleF shadowRect = new RectangleF(bodyRect.X + bodyRect.Width * 0.14f, bodyRect.Bottom - ScaleBy(26f), bodyRect.Width * 0.72f, ScaleBy(44f));
			using (GraphicsPath shadowPath = new GraphicsPath())
			{
				shadowPath.AddEllipse(shadowRect);
				using PathGradientBrush shadowBrush = new PathGradientBrush(shadowPath);
				// The shadow centre is darker on dark palettes (alpha 90) than on light ones
				// (alpha 55).
				shadowBrush.CenterColor = Color.FromArgb(palette.IsDark ? 90 : 55, 0, 0, 0);
				shadowBrush.SurroundColors = new Color[1] { Color.Transparent };
				g.FillEllipse(shadowBrush, shadowRect);
			}
			if (controllerImage != null)
			{
				g.DrawImage(controllerImage, bodyRect);
			}
			DrawButtons(g);
			DrawTriggers(g);
			DrawSteeringBar(g);
			Font font = FontCache.GetFont(Grade.Option1, 10.5f);
			string text = StringTable.LoadString921();
			// The return value of this first call is taken as the caption's width, which is needed
			// to centre the rotated text.
			float textWidth = GraphicsHelper.DrawSpacedText(g, text, font, palette.Hover, 0f, 0f, GraphicsHelper.ScaleValue(2f), true);
			GraphicsState gstate = g.Save();
			// After the 90-degree rotation the text runs downward from the translated origin.
			// Subtracting its width from Height and halving the result centres it vertically,
			// ScaleValue(14) in from the right edge.
			g.TranslateTransform(Width - GraphicsHelper.ScaleValue(14f), (Height - textWidth) / 2f);
			g.RotateTransform(90f);
			GraphicsHelper.DrawSpacedText(g, text, font, palette.Hover, 0f, 0f, GraphicsHelper.ScaleValue(2f), false);
			// Restoring the saved state undoes the translation and rotation before the badge is
			// drawn.
			g.Restore(gstate);
			// The badge appears for any tier other than Option0. Option2 picks one text, and every
			// other tier picks the other.
			if (tier != Tier.Option0)
			{
				Font badgeFont = FontCache.GetFont(Grade.Option1, 12f);
				string badgeText = ((tier == Tier.Option2) ? StringTable.LoadString923() : StringTable.LoadString922());
				// Badge width is the measured text plus ScaleValue(16). Since the text starts 8
				// in, this leaves 8 of padding on each side.
				float badgeWidth = GraphicsHelper.DrawSpacedText(g, badgeText, badgeFont, palette.TextInverse, 0f, 0f, GraphicsHelper.ScaleValue(0.8f), true) + GraphicsHelper.ScaleValue(16f);
				RectangleF badgeRect = new RectangleF(GraphicsHelper.ScaleValue(12f), GraphicsHelper.ScaleValue(10f), badgeWidth, GraphicsHelper.ScaleValue(22f));
				GraphicsHelper.FillBorderedRect(g, badgeRect, palette.BorderAlt, palette.SurfaceAlt, Math.Max(1.5f, GraphicsHelper.ScaleValue(2f)));
				GraphicsHelper.DrawSpacedText(g, badgeText, badgeFont, palette.TextInverse, badgeRect.X + GraphicsHelper.ScaleValue(8f), badgeRect.Y + badgeRect.Height / 2f, GraphicsHelper.ScaleValue(0.8f), false);
			}
		}

		/// <summary>
		/// A part is outlined when it is hovered or set as active, so two different parts can be
		/// highlighted at once.
		/// </summary>
		private bool IsHighlighted(Stage part)
		{
			if (hoveredPart != part)
			{
				return activePart == part;
			}
			return true;
		}

		/// <summary>
		/// Draws every overlay from the current snapshot. Parts that are neither pressed nor
		/// highlighted draw nothing, leaving the controller image visible. Face buttons come last,
		/// so they sit above the other overlays.
		/// </summary>
		private void DrawButtons(Graphics g)
		{
			ThemePalette palette = ThemeManager.CurrentPalette;
			DrawBumper(g, LeftBumperOutline, IsPressed(256), IsHighlighted(Stage.Option5));
			DrawBumper(g, RightBumperOutline, IsPressed(512), IsHighlighted(Stage.Option6));
			DrawStick(g, LeftStickCenter, state.LeftX, state.LeftY, IsPressed(64), IsHighlighted(Stage.Option12));
			DrawStick(g, RightStickCenter, state.RightX, state.RightY, IsPressed(128), IsHighlighted(Stage.Option13));
			DrawDpadArm(g, Stage.Option14, IsPressed(1));
			DrawDpadArm(g, Stage.Option15, IsPressed(2));
			DrawDpadArm(g, Stage.Option16, IsPressed(4));
			DrawDpadArm(g, Stage.Option17, IsPressed(8));
			DrawRoundButton(g, BackButtonCenter, SmallButtonRadius, IsPressed(32), IsHighlighted(Stage.Option9));
			DrawRoundButton(g, StartButtonCenter, SmallButtonRadius, IsPressed(16), IsHighlighted(Stage.Option10));
			DrawRoundButton(g, GuideButtonCenter, GuideButtonRadius, IsPressed(1024), IsHighlighted(Stage.Option11));
			DrawFaceButton(g, BottomButtonCenter, palette.Overlay, StringTable.GetText10(), IsPressed(4096), IsHighlighted(Stage.Option1));
			DrawFaceButton(g, RightButtonCenter, palette.OverlayAlt, StringTable.GetText12(), IsPressed(8192), IsHighlighted(Stage.Option2));
			DrawFaceButton(g, LeftButtonCenter, palette.Tooltip, StringTable.GetText14(), IsPressed(16384), IsHighlighted(Stage.Option3));
			DrawFaceButton(g, TopButtonCenter, palette.TooltipAlt, StringTable.GetText16(), IsPressed(32768), IsHighlighted(Stage.Option4));
		}

		/// <summary>
		/// Strokes the path three times, from widest and faintest to narrowest and strongest.
		/// Widths are 3, 2 and 1 times width, with alphas 34, 56 and 78, building a soft halo
		/// around the outline.
		/// </summary>
		private void DrawGlow(Graphics g, GraphicsPath path, Color outline, float width)
		{
			for (int ring = 3; ring >= 1; ring--)
			{
				using Pen pen = new Pen(ThemeManager.WithAlpha(outline, 34 + (3 - ring) * 22), width * ring);
				pen.LineJoin = LineJoin.Round;
				g.DrawPath(pen, path);
			}
		}

		/// <summary>
		/// The highlight stroke uses the palette's Text colour and is never thinner than 2 pixels,
		/// however small scale gets.
		/// </summary>
		private void DrawHighlight(Graphics g, GraphicsPath path)
		{
			using Pen pen = new Pen(ThemeManager.CurrentPalette.Text, Math.Max(2f, ScaleBy(3.2f)));
			pen.LineJoin = LineJoin.Round;
			g.DrawPath(pen, path);
		}

		/// <summary>
		/// When pressed, draws a glow, a fill blended 28% toward white, an inner white ring, and
		/// the label with a font sized from the scaled radius. Highlight adds an outline 4 base
		/// units outside the button, and both can apply together.
		/// </summary>
		private void DrawFaceButton(Graphics g, PointF point, Color button, string label, bool pressed, bool highlighted)
		{
			PointF center = ToScreen(point);
			float radius = ScaleBy(FaceButtonRadius);
			if (pressed)
			{
				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddEllipse(CircleRect(center, radius + ScaleBy(1f)));
					DrawGlow(g, path, button, ScaleBy(4f));
				}
				using (SolidBrush brush = new SolidBrush(ThemeManager.Blend(button, Color.White, 0.28f)))
				{
					g.FillEllipse(brush, CircleRect(center, radius + ScaleBy(0.8f)));
				}
				using (Pen pen = new Pen(Color.FromArgb(230, 255, 255, 255), Math.Max(1.5f, ScaleBy(2.2f))))
				{
					g.DrawEllipse(pen, CircleRect(center, radius - ScaleBy(1.6f)));
				}
				Font font = FontCache.GetFontSnapped(Grade.Option6, radius * 1.25f);
				GraphicsHelper.DrawAlignedText(g, label, font, Color.White, CircleRect(center, radius), Kind.Option1, false);
			}
			if (highlighted)
			{
				using GraphicsPath highlightPath = new GraphicsPath();
				highlightPath.AddEllipse(CircleRect(center, radius + ScaleBy(4f)));
				DrawHighlight(g, highlightPath);
			}
		}

		private void DrawRoundButton(Graphics g, PointF center, float diameter, bool pressed, bool highlighted)
		{
			PointF point = ToScreen(center);
			// The diameter argument is scaled and used as the radius, so the circles match the
			// SmallButtonRadius and GuideButtonRadius values DrawButtons passes.
			float radius = ScaleBy(diameter);
			// The pressed state draws a glow, a BorderAlt fill at alpha 165 and a lighter ring 1
			// base unit inside the edge.
			if (pressed)
			{
				ThemePalette palette = ThemeManager.CurrentPalette;
				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddEllipse(CircleRect(point, radius));
					DrawGlow(g, path, palette.BorderAlt, ScaleBy(3.5f));
				}
				using (SolidBrush brush = new SolidBrush(ThemeManager.WithAlpha(palette.BorderAlt, 165)))
				{
					g.FillEllipse(brush, CircleRect(point, radius));
				}
				using Pen pen = new Pen(ThemeManager.Blend(palette.BorderAlt, Color.White, 0.35f), Math.Max(1.5f, ScaleBy(2.2f)));
				g.DrawEllipse(pen, CircleRect(point, radius - ScaleBy(1f)));
			}
			if (highlighted)
			{
				using GraphicsPath highlightPath = new GraphicsPath();
				highlightPath.AddEllipse(CircleRect(point, radius + ScaleBy(4f)));
				DrawHighlight(g, highlightPath);
			}
		}

		/// <summary>
		/// A pressed arm gets a glow, a solid fill and a lighter outline on a rounded rectangle.
		/// Highlighting calls IsHighlighted itself and outlines a copy inflated by 2.5 base units
		/// with a larger corner radius.
		/// </summary>
		private void DrawDpadArm(Graphics g, Stage zone, bool pressed)
		{
			RectangleF armRect = GetDpadRect(zone);
			if (pressed)
			{
				ThemePalette palette = ThemeManager.CurrentPalette;
				using GraphicsPath armPath = GraphicsHelper.CreateRoundedPath(armRect, ScaleBy(4f));
				DrawGlow(g, armPath, palette.BorderAlt, ScaleBy(3.5f));
				using (SolidBrush brush = new SolidBrush(palette.BorderAlt))
				{
					g.FillPath(brush, armPath);
				}
				using Pen pen = new Pen(ThemeManager.Blend(palette.BorderAlt, Color.White, 0.35f), Math.Max(1.2f, ScaleBy(1.8f)));
				g.DrawPath(pen, armPath);
			}
			if (IsHighlighted(zone))
			{
				using GraphicsPath path = GraphicsHelper.CreateRoundedPath(RectangleF.Inflate(armRect, ScaleBy(2.5f), ScaleBy(2.5f)), ScaleBy(5f));
				DrawHighlight(g, path);
			}
		}

		/// <summary>
		/// Shows stick state in up to four layers. An outer ring and glow appear when moved or
		/// touched, a translucent inner disc when touched, a direction arc and knob when moved,
		/// then the highlight outline.
		/// </summary>
		private void DrawStick(Graphics g, PointF center, short x, short y, bool touched, bool highlighted)
		{
			ThemePalette palette = ThemeManager.CurrentPalette;
			PointF point = ToScreen(center);
			// Axis values are divided by 32767, so full deflection is about ±1; -32768 gives just
			// below -1.
			float axisX = x / 32767f;
			float axisY = y / 32767f;
			// Deflection of 2% or less on both axes (about 655 raw) counts as centred, so no arc
			// or knob is drawn.
			bool moved = Math.Abs(axisX) > 0.02f || Math.Abs(axisY) > 0.02f;
			float outerRadius = ScaleBy(StickRadius);
			float innerRadius = ScaleBy(StickInnerRadius);
			if (moved || touched)
			{
				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddEllipse(CircleRect(point, outerRadius));
					DrawGlow(g, path, palette.BorderAlt, ScaleBy(3.5f));
				}
				using Pen pen = new Pen(palette.BorderAlt, Math.Max(2f, ScaleBy(3.5f)));
				g.DrawEllipse(pen, CircleRect(point, outerRadius));
			}
			if (touched)
			{
				using SolidBrush brush = new SolidBrush(ThemeManager.WithAlpha(palette.BorderAlt, 120));
				g.FillEllipse(brush, CircleRect(point, innerRadius));
			}
			if (moved)
			{
				// Y is negated because screen y grows downward while a positive axis value moves
				// the knob up, and GDI+ arc angles run clockwise from the positive x axis. For x 0
				// and y 32767 the angle is -90, so the 44-degree arc spans -112 to -68 at the top
				// of the ring.
				double angle = Math.Atan2(-axisY, axisX) * 180.0 / Math.PI;
				// Diagonal input can exceed a length of 1, so magnitude is clamped. It only grows
				// the knob radius from 10 to 12 base units.
				float magnitude = Math.Min(1f, (float)Math.Sqrt(axisX * axisX + axisY * axisY));
				using (Pen arcPen = new Pen(ThemeManager.Blend(palette.BorderAlt, Color.White, 0.25f), Math.Max(3f, ScaleBy(7f))))
				{
					arcPen.StartCap = LineCap.Round;
					arcPen.EndCap = LineCap.Round;
					g.DrawArc(arcPen, CircleRect(point, outerRadius - ScaleBy(3.5f)), (float)angle - 22f, 44f);
				}
				// With y at 32767, the knob sits StickTravel (30) base units above the stick
				// centre.
				PointF knob = new PointF(point.X + axisX * ScaleBy(StickTravel), point.Y - axisY * ScaleBy(StickTravel));
				float knobRadius = ScaleBy(10f + 2f * magnitude);
				using (SolidBrush knobBrush = new SolidBrush(palette.BorderAlt))
				{
					g.FillEllipse(knobBrush, CircleRect(knob, knobRadius));
				}
				using Pen knobPen = new Pen(Color.White, Math.Max(1.5f, ScaleBy(2.4f)));
				g.DrawEllipse(knobPen, CircleRect(knob, knobRadius));
			}
			if (highlighted)
			{
				using GraphicsPath highlightPath = new GraphicsPath();
				highlightPath.AddEllipse(CircleRect(point, outerRadius + ScaleBy(3f)));
				DrawHighlight(g, highlightPath);
			}
		}

		/// <summary>
		/// One client-space polygon serves the pressed glow, fill and outline as well as the
		/// highlight stroke.
		/// </summary>
		private void DrawBumper(Graphics g, PointF[] points, bool pressed, bool highlighted)
		{
			PointF[] screenPoints = ToScreen(points);
			using GraphicsPath bumperPath = new GraphicsPath();
			bumperPath.AddPolygon(screenPoints);
			if (pressed)
			{
				ThemePalette palette = ThemeManager.CurrentPalette;
				DrawGlow(g, bumperPath, palette.BorderAlt, ScaleBy(4f));
				using (SolidBrush brush = new SolidBrush(palette.BorderAlt))
				{
					g.FillPath(brush, bumperPath);
				}
				using Pen pen = new Pen(ThemeManager.Blend(palette.BorderAlt, Color.White, 0.35f), Math.Max(1.2f, ScaleBy(1.6f)))
				{
					LineJoin = LineJoin.Round
				};
				g.DrawPath(pen, bumperPath);
			}
			if (highlighted)
			{
				DrawHighlight(g, bumperPath);
			}
		}

		private void DrawTriggers(Graphics g)
		{
			// Trigger values are divided by 255, so 255 fills the bar and 128 fills about half of
			// it (0.502).
			DrawTrigger(g, leftTriggerRect, state.LeftTrigger / 255f, StringTable.GetText2(), IsHighlighted(Stage.Option7));
			DrawTrigger(g, rightTriggerRect, state.RightTrigger / 255f, StringTable.GetText0(), IsHighlighted(Stage.Option8));
		}

		/// <summary>
		/// Draws a vertical bar that fills upward from its bottom in proportion to fill, with a
		/// label beneath it.
		/// </summary>
		private void DrawTrigger(Graphics g, RectangleF bar, float fill, string label, bool highlighted)
		{
			ThemePalette palette = ThemeManager.CurrentPalette;
			float borderWidth = Math.Max(1.5f, GraphicsHelper.ScaleValue(2f));
			// Highlight is shown by switching the border to the Text colour and making it 1.5
			// times thicker, not by calling DrawHighlight.
			GraphicsHelper.FillBorderedRect(g, bar, palette.Surface, highlighted ? palette.Text : palette.SurfaceAlt, highlighted ? (borderWidth * 1.5f) : borderWidth);
			// Values of 0.003 or less draw no fill and grey the label. Since 1/255 is 0.0039, any
			// non-zero trigger value shows.
			if (fill > 0.003f)
			{
				RectangleF inner = RectangleF.Inflate(bar, -borderWidth - GraphicsHelper.ScaleValue(1f), -borderWidth - GraphicsHelper.ScaleValue(1f));
				// Fill is anchored at the inner bottom edge, inside the border plus a 1-pixel gap,
				// so 0.5 covers the lower half of that inner area.
				float fillHeight = inner.Height * fill;
				GraphicsHelper.FillRect(g, new RectangleF(inner.X, inner.Bottom - fillHeight, inner.Width, fillHeight), palette.BorderAlt);
			}
			Font font = FontCache.GetFont(Grade.Option0, 13f);
			// The label box is ScaleValue(20) wider than the bar, centred under it, and starts
			// ScaleValue(4) below it.
			GraphicsHelper.DrawAlignedText(g, label, font, (fill > 0.003f) ? palette.BorderAlt : palette.SurfaceAlt, new RectangleF(bar.X - GraphicsHelper.ScaleValue(10f), bar.Bottom + GraphicsHelper.ScaleValue(4f), bar.Width + GraphicsHelper.ScaleValue(20f), GraphicsHelper.ScaleValue(14f)), Kind.Option1, false);
		}

		/// <summary>
		/// Draws a horizontal bar below the body that fills outward from its centre. A caption sits
		/// on its left and a numeric readout on its right.
		/// </summary>
		private void DrawSteeringBar(Graphics g)
		{
			ThemePalette palette = ThemeManager.CurrentPalette;
			float bottom = bodyRect.Bottom;
			float gap = GraphicsHelper.ScaleValue(14f);
			float y = bottom + gap;
			// When the bar's top plus ScaleValue(10) would pass the control's bottom, the bar is
			// pulled up to ScaleValue(14) from that edge.
			if (y + GraphicsHelper.ScaleValue(10f) > Height)
			{
				y = Height - GraphicsHelper.ScaleValue(14f);
			}
			// The bar covers the middle 64% of the body width, inset 18% from each side.
			float x = bodyRect.X + bodyRect.Width * 0.18f;
			float right = bodyRect.Right - bodyRect.Width * 0.18f;
			RectangleF barRect = new RectangleF(x, y, right - x, GraphicsHelper.ScaleValue(9f));
			Font font = FontCache.GetFont(Grade.Option1, 12f);
			string text = StringTable.CachedString526();
			float textWidth = GraphicsHelper.DrawSpacedText(g, text, font, palette.SurfaceAlt, 0f, 0f, GraphicsHelper.ScaleValue(1f), true);
			// The caption uses its measured width so that its end sits ScaleValue(10) left of the
			// bar.
			GraphicsHelper.DrawSpacedText(g, text, font, palette.SurfaceAlt, barRect.X - textWidth - GraphicsHelper.ScaleValue(10f), barRect.Y + barRect.Height / 2f, GraphicsHelper.ScaleValue(1f), false);
			GraphicsHelper.FillBorderedRect(g, barRect, palette.Surface, palette.SurfaceAlt, Math.Max(1f, GraphicsHelper.ScaleValue(1.5f)));
			// Reads the same field as the left stick's horizontal axis. A LeftX of 16384 gives
			// 0.5, which fills a quarter of the inner width to the right of centre and shows a
			// label of 50.
			float steering = state.LeftX / 32767f;
			float centerX = barRect.X + barRect.Width / 2f;
			if (Math.Abs(steering) > 0.003f)
			{
				RectangleF inner = RectangleF.Inflate(barRect, -GraphicsHelper.ScaleValue(2f), -GraphicsHelper.ScaleValue(2f));
				// Half the inner width represents full deflection in each direction. The fill
				// grows from the centre line toward the side the sign points to.
				float fillWidth = Math.Abs(steering) * inner.Width / 2f;
				if (steering > 0f)
				{
					GraphicsHelper.FillRect(g, new RectangleF(centerX, inner.Y, fillWidth, inner.Height), palette.BorderAlt);
				}
				else
				{
					GraphicsHelper.FillRect(g, new RectangleF(centerX - fillWidth, inner.Y, fillWidth, inner.Height), palette.BorderAlt);
				}
			}
			// The centre tick is 2 scaled pixels wide and extends 4 above and below the bar.
			GraphicsHelper.FillRect(g, new RectangleF(centerX - GraphicsHelper.ScaleValue(1f), barRect.Y - GraphicsHelper.ScaleValue(4f), GraphicsHelper.ScaleValue(2f), barRect.Height + GraphicsHelper.ScaleValue(8f)), palette.SurfaceAlt);
			// Values below 0.005 show a fixed neutral string in the Border colour. Otherwise the
			// rounded percentage is followed by a side suffix chosen by sign. Between 0.003 and
			// 0.005, a thin fill is drawn while the neutral string is still shown.
			string valueText = ((Math.Abs(steering) < 0.005f) ? StringTable.LoadString925() : Math.Round(Math.Abs(steering) * 100f).ToString() + StringTable.LoadString924() + ((steering < 0f) ? StringTable.LoadString830() : StringTable.LoadString786()));
			GraphicsHelper.DrawSpacedText(g, valueText, font, (Math.Abs(steering) < 0.005f) ? palette.Border : palette.BorderAlt, barRect.Right + GraphicsHelper.ScaleValue(10f), barRect.Y + barRect.Height / 2f, GraphicsHelper.ScaleValue(1f), false);
		}

		/// <summary>
		/// Releases only the cached dot brush. The image passed to the constructor is not disposed
		/// here and stays with whoever supplied it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				dotBrush?.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Converts the base-space centre to client pixels and compares the squared distance with
		/// the squared scaled radius, which avoids a square root.
		/// </summary>
		private bool IsInCircle(PointF point, float radius, ref float x, ref float y)
		{
			PointF center = ToScreen(point);
			float dx = x - center.X;
			float dy = y - center.Y;
			// The comparison uses <=, so a point exactly on the edge counts as inside.
			return dx * dx + dy * dy <= ScaleBy(radius) * ScaleBy(radius);
		}
	}
}
