using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FontStashSharp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Drawing over MonoGame: colours and draw state, primitives, sprites, surfaces, text and the
/// glyphs. The screen is GameApp.SceneTarget; a surface is a render target of its own.
/// </summary>
public partial class GameObject
{
	public static Color BlackColor = Color.Black;
	public static Color WhiteColor = Color.White;
	public static Color GrayColor = new Color(128, 128, 128);
	public static Color LightGrayColor = new Color(192, 192, 192);
	public static double SilverColor = 12632256;
	public static int BlendNormal = 0;
	public static int BlendAdditive = 1;
	public static int BlendOne = (int)Blend.One;
	public static int BlendZero = (int)Blend.Zero;
	public static int DefaultFont = 0;

	public static Color DrawColour = Color.Black;
	public static double DrawAlpha = 1;
	public static double HAlign;
	public static double VAlign;
	public static bool AutoDraw = true;
	public static bool DrawingRoom;
	public static double Target = -1;
	public static List<RenderTarget2D> Surfaces = new List<RenderTarget2D>();
	public static bool ViewEnabled;
	public static Rectangle View;
	public static Vector2 Port;

	private static BlendState CurrentBlend = BlendState.AlphaBlend;
	private static BlendState AddBlend = new BlendState() { ColorSourceBlend = Blend.One, AlphaSourceBlend = Blend.One, ColorDestinationBlend = Blend.One, AlphaDestinationBlend = Blend.One };
	private static bool BatchOpen;
	private static Texture2D Pixel;
	private static Texture2D Disc;
	private static FontSystem Fonts;

	/// <summary>
	/// The sprites the screens draw have no art: each is a plain white placeholder of the size
	/// its drawing code implies, given here as width, height and origin.
	/// </summary>
	public static int PixelSprite = 0, SparkBaseSprite = 1, SparkSprite = 2, KnobSprite = 3, TopStripSprite = 4, FrameBackSprite = 5, Slot3PictureSpriteA = 6, Slot3PictureSpriteC = 7, Slot3TitleSprite = 8, Slot3PictureSpriteD = 9, SlotSprite = 10, TiltedPictureSprite = 11, Slot2TitleSprite = 12, Slot2PictureSpriteB = 13, Slot2PictureSpriteC = 14, Slot4TitleSprite = 15, Slot7PictureSprite = 16, Slot1PictureSprite = 17, Slot5PictureSprite = 18, Slot2PictureSpriteA = 19, Slot3PictureSpriteB = 20, Slot6PictureSpriteA = 21, Slot6PictureSpriteB = 22, FrameFrontSprite = 23, StripSprite = 24, StripImageSprite = 25, CornerSprite = 26, LogoSprite = 27, PanelSprite = 28, ArrowSprite = 29, WheelSprite = 30;

	public sealed class Sprite
	{
		public Texture2D Texture;
		public float Width;
		public float Height;
		public Vector2 Origin;

		public Sprite(Texture2D texture, float width, float height, float originX, float originY)
		{
			Texture = texture;
			Width = width;
			Height = height;
			Origin = new Vector2(originX, originY);
		}
	}

	public static List<Sprite> Sprites = new List<Sprite>()
	{
		new Sprite(null, 1, 1, 0, 0), new Sprite(null, 256, 256, 128, 128), new Sprite(null, 256, 16, 128, 8),
		new Sprite(null, 64, 64, 32, 64), new Sprite(null, 128, 32, 0, 0), new Sprite(null, 1792, 1008, 0, 0),
		new Sprite(null, 256, 192, 128, 96), new Sprite(null, 256, 192, 128, 96), new Sprite(null, 256, 192, 0, 0),
		new Sprite(null, 256, 192, 0, 0), new Sprite(null, 2, 2, 1, 1), new Sprite(null, 256, 256, 128, 128),
		new Sprite(null, 256, 192, 0, 0), new Sprite(null, 256, 192, 128, 96), new Sprite(null, 256, 192, 0, 0),
		new Sprite(null, 256, 192, 0, 0), new Sprite(null, 256, 192, 0, 0), new Sprite(null, 256, 192, 0, 0),
		new Sprite(null, 256, 192, 0, 0), new Sprite(null, 256, 192, 128, 96), new Sprite(null, 256, 192, 128, 96),
		new Sprite(null, 256, 192, 0, 0), new Sprite(null, 256, 192, 0, 0), new Sprite(null, 1792, 96, 0, 0),
		new Sprite(null, 1920, 16, 0, 0), new Sprite(null, 512, 64, 256, 0), new Sprite(null, 256, 256, 128, 128),
		new Sprite(null, 1024, 256, 512, 0), new Sprite(null, 458, 420, 229, 210), new Sprite(null, 64, 64, 32, 32),
		new Sprite(null, 256, 256, 128, 128)
	};

	private static GraphicsDevice Device
	{
		get { return GameApp.GraphicsManager.GraphicsDevice; }
	}

	private static RenderTarget2D TargetTexture()
	{
		return Target < 0 ? GameApp.SceneTarget : Surfaces[(int)Target];
	}

	/// <summary>
	/// Opens the sprite batch on the current target. On the screen a configured view maps the
	/// room (in the draw events) or the port (outside them) onto the whole scene target.
	/// </summary>
	private static SpriteBatch Batch()
	{
		if (BatchOpen == false)
		{
			if (Pixel == null)
			{
				Pixel = new Texture2D(Device, 1, 1);
				Pixel.SetData(new Color[] { Color.White });
				Color[] disc = new Color[256 * 256];
				for (int i = 0; i < disc.Length; i++)
				{
					disc[i] = (i % 256 - 127.5) * (i % 256 - 127.5) + (i / 256 - 127.5) * (i / 256 - 127.5) <= 128 * 128 ? Color.White : Color.Transparent;
				}
				Disc = new Texture2D(Device, 256, 256);
				Disc.SetData(disc);
			}
			Device.SetRenderTarget(TargetTexture());
			Matrix transform = Matrix.Identity;
			if (Target < 0 && ViewEnabled == true)
			{
				if (DrawingRoom == true)
				{
					transform = Matrix.CreateTranslation(-View.X, -View.Y, 0) * Matrix.CreateScale(GameApp.SceneTarget.Width / (float)View.Width, GameApp.SceneTarget.Height / (float)View.Height, 1);
				}
				else
				{
					transform = Matrix.CreateScale(GameApp.SceneTarget.Width / Port.X, GameApp.SceneTarget.Height / Port.Y, 1);
				}
			}
			GameApp.Batch.Begin(SpriteSortMode.Deferred, CurrentBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone, null, transform);
			BatchOpen = true;
		}
		return GameApp.Batch;
	}

	private static void EndBatch()
	{
		if (BatchOpen == true)
		{
			GameApp.Batch.End();
			BatchOpen = false;
		}
	}

	private static Color Tint(Color colour, double alpha)
	{
		return colour * (float)alpha;
	}

	public static Color MakeColor(double red, double green, double blue)
	{
		return new Color((int)red, (int)green, (int)blue);
	}

	public static Color MergeColor(Color first, Color second, double amount)
	{
		return Color.Lerp(first, second, (float)amount);
	}

	public static void SetDrawColor(Color colour)
	{
		DrawColour = colour;
	}

	public static void SetDrawAlpha(double alpha)
	{
		DrawAlpha = alpha;
	}

	public static void SetBlendMode(int mode)
	{
		EndBatch();
		CurrentBlend = mode == BlendAdditive ? AddBlend : BlendState.AlphaBlend;
	}

	public static void SetBlendFactors(int source, int destination)
	{
		EndBatch();
		CurrentBlend = new BlendState() { ColorSourceBlend = (Blend)source, AlphaSourceBlend = (Blend)source, ColorDestinationBlend = (Blend)destination, AlphaDestinationBlend = (Blend)destination };
	}

	public static void SetAutoDraw(bool enabled)
	{
		AutoDraw = enabled;
	}

	public static void ConfigureView(double room, double view, double visible, double viewX, double viewY, double viewWidth, double viewHeight, double portX, double portY, double portWidth, double portHeight, double borderX, double borderY, double speedX, double speedY, double follow)
	{
		ViewEnabled = visible != 0;
		View = new Rectangle((int)viewX, (int)viewY, (int)viewWidth, (int)viewHeight);
		Port = new Vector2((float)portWidth, (float)portHeight);
	}

	public static void EnableSurfaceDraw(double room, double enabled)
	{
		ViewEnabled = enabled != 0;
	}

	private static void Fill(double x1, double y1, double x2, double y2, Color colour)
	{
		Batch().Draw(Pixel, new Vector2((float)x1, (float)y1), null, Tint(colour, DrawAlpha), 0, Vector2.Zero, new Vector2((float)(x2 - x1), (float)(y2 - y1)), SpriteEffects.None, 0);
	}

	public static void DrawCircle(double x, double y, double radius, DrawFlags outline)
	{
		Batch().Draw(Disc, new Vector2((float)x, (float)y), null, Tint(DrawColour, DrawAlpha), 0, new Vector2(128, 128), (float)(radius / 128), SpriteEffects.None, 0);
	}

	public static void DrawRectangle(double x1, double y1, double x2, double y2, CellValue outline)
	{
		Fill(x1, y1, x2, y2, DrawColour);
	}

	/// <summary>
	/// A vertical gradient from the top colours to the bottom ones, drawn in 4-pixel bands.
	/// </summary>
	public static void DrawGradient(double x1, double y1, double x2, double y2, Color topLeft, Color topRight, Color bottomRight, Color bottomLeft, double outline)
	{
		for (double y = y1; y < y2; y += 4)
		{
			Fill(x1, y, x2, Math.Min(y + 4, y2), Color.Lerp(topLeft, bottomLeft, (float)((y - y1) / (y2 - y1))));
		}
	}

	/// <summary>
	/// A filled rectangle with corners rounded by quarter discs of up to 16 pixels.
	/// </summary>
	public static void DrawRoundRectangle(double x1, double y1, double x2, double y2)
	{
		float radius = (float)Math.Min(16, Math.Min(x2 - x1, y2 - y1) / 2);
		Fill(x1 + radius, y1, x2 - radius, y2, DrawColour);
		Fill(x1, y1 + radius, x1 + radius, y2 - radius, DrawColour);
		Fill(x2 - radius, y1 + radius, x2, y2 - radius, DrawColour);
		Rectangle quarter = new Rectangle(0, 0, 128, 128);
		Vector2 scale = new Vector2(radius / 128);
		Color tint = Tint(DrawColour, DrawAlpha);
		Batch().Draw(Disc, new Vector2((float)x1, (float)y1), quarter, tint, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
		Batch().Draw(Disc, new Vector2((float)x2 - radius, (float)y1), quarter, tint, 0, Vector2.Zero, scale, SpriteEffects.FlipHorizontally, 0);
		Batch().Draw(Disc, new Vector2((float)x1, (float)y2 - radius), quarter, tint, 0, Vector2.Zero, scale, SpriteEffects.FlipVertically, 0);
		Batch().Draw(Disc, new Vector2((float)x2 - radius, (float)y2 - radius), quarter, tint, 0, Vector2.Zero, scale, SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically, 0);
	}

	/// <summary>
	/// Loads the sprite from its file where one exists; otherwise a 1280 by 1280 placeholder,
	/// room for a sheet of 20 by 20 cells of 64 pixels.
	/// </summary>
	public static double AddSprite(string name, double frames, double removeBack, double smooth, double originX, double originY)
	{
		Texture2D texture = File.Exists(DataPath(name)) ? Texture2D.FromFile(Device, DataPath(name)) : null;
		Sprites.Add(new Sprite(texture, texture == null ? 1280 : texture.Width, texture == null ? 1280 : texture.Height, (float)originX, (float)originY));
		return Sprites.Count - 1;
	}

	/// <summary>
	/// Draws the part (left, top, width, height) of a sprite; a placeholder is the white pixel
	/// stretched to that part's size.
	/// </summary>
	private static void DrawSpritePart(double sprite, double left, double top, double width, double height, Vector2 origin, double x, double y, double xscale, double yscale, double angle, Color colour, double alpha)
	{
		SpriteBatch batch = Batch();
		Sprite image = Sprites[(int)sprite];
		Texture2D texture = image.Texture;
		Rectangle? source = new Rectangle((int)left, (int)top, (int)width, (int)height);
		Vector2 scale = new Vector2((float)xscale, (float)yscale);
		if (texture == null)
		{
			texture = Pixel;
			source = null;
			origin = new Vector2(origin.X / (float)width, origin.Y / (float)height);
			scale = new Vector2((float)(width * xscale), (float)(height * yscale));
		}
		batch.Draw(texture, new Vector2((float)x, (float)y), source, Tint(colour, alpha), (float)(-angle * Math.PI / 180), origin, scale, SpriteEffects.None, 0);
	}

	public static void DrawSpriteExt(double sprite, double frame, double x, double y, double xscale, double yscale, double angle, Color colour, double alpha)
	{
		Sprite image = Sprites[(int)sprite];
		DrawSpritePart(sprite, 0, 0, image.Width, image.Height, image.Origin, x, y, xscale, yscale, angle, colour, alpha);
	}

	public static void DrawSprite(double sprite, double frame, double x, double y)
	{
		DrawSpriteExt(sprite, frame, x, y, 1, 1, 0, WhiteColor, 1);
	}

	public static void DrawImage(double sprite, double x, double y)
	{
		DrawSpriteExt(sprite, 0, x, y, 1, 1, 0, WhiteColor, 1);
	}

	public static void DrawSpritePartExt(double sprite, double frame, double left, double top, double width, double height, double x, double y, double xscale, double yscale, Color colour, double alpha)
	{
		DrawSpritePart(sprite, left, top, width, height, Vector2.Zero, x, y, xscale, yscale, 0, colour, alpha);
	}

	public static double CreateSurface(double width, double height)
	{
		Surfaces.Add(new RenderTarget2D(Device, (int)width, (int)height, false, SurfaceFormat.Color, DepthFormat.None, 0, RenderTargetUsage.PreserveContents));
		return Surfaces.Count - 1;
	}

	/// <summary>
	/// A surface stops existing when its render target is disposed, as when the device is lost.
	/// </summary>
	public static double SurfaceExists(double surface)
	{
		return surface >= 0 && surface < Surfaces.Count && Surfaces[(int)surface].IsDisposed == false ? 1 : 0;
	}

	public static void SetRenderTarget(double surface)
	{
		EndBatch();
		Target = surface;
	}

	public static void ResetRenderTarget()
	{
		EndBatch();
		Target = -1;
	}

	public static void ClearScreen(Color colour)
	{
		ClearAlpha(colour, 1);
	}

	public static void ClearAlpha(Color colour, double alpha)
	{
		EndBatch();
		Device.SetRenderTarget(TargetTexture());
		Device.Clear(Tint(colour, alpha));
	}

	public static void RefreshScreen()
	{
		EndBatch();
	}

	public static void DrawSurface(double surface, double x, double y, double xscale, double yscale, double angle, Color colour, double alpha)
	{
		Batch().Draw(Surfaces[(int)surface], new Vector2((float)x, (float)y), null, Tint(colour, alpha), (float)(-angle * Math.PI / 180), Vector2.Zero, new Vector2((float)xscale, (float)yscale), SpriteEffects.None, 0);
	}

	public static void DrawSurfaceStretched(double surface, double x, double y, double width, double height)
	{
		Batch().Draw(Surfaces[(int)surface], new Rectangle((int)x, (int)y, (int)width, (int)height), Color.White);
	}

	public static void DrawSurfacePart(double surface, double left, double top, double width, double height, double x, double y, double xscale, double yscale, Color colour, double alpha)
	{
		Batch().Draw(Surfaces[(int)surface], new Vector2((float)x, (float)y), new Rectangle((int)left, (int)top, (int)width, (int)height), Tint(colour, alpha), 0, Vector2.Zero, new Vector2((float)xscale, (float)yscale), SpriteEffects.None, 0);
	}

	/// <summary>
	/// The colour of one pixel of the current target.
	/// </summary>
	public static Color GetPixel(double x, double y)
	{
		EndBatch();
		Color[] pixel = new Color[1];
		TargetTexture().GetData(0, new Rectangle((int)x, (int)y, 1, 1), pixel, 0, 1);
		return pixel[0];
	}

	/// <summary>
	/// DefaultFont is DejaVu Sans at 99 pixels; text at a size is drawn at size / 99 of that.
	/// </summary>
	public static SpriteFontBase Font()
	{
		if (Fonts == null)
		{
			Fonts = new FontSystem();
			Fonts.AddFont(File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"));
		}
		return Fonts.GetFont(99);
	}

	public static void SetFont(int font)
	{
	}

	public static void SetTextStyle(int font, Color colour, double halign, double valign)
	{
		DrawColour = colour;
		HAlign = halign;
		VAlign = valign;
	}

	public static void SetHAlign(double halign)
	{
		HAlign = halign;
	}

	public static void SetVAlign(double valign)
	{
		VAlign = valign;
	}

	/// <summary>
	/// Draws text aligned by halign and valign (0, 1, 2: left or top, centre, right or bottom).
	/// </summary>
	private static void DrawText(double x, double y, string text, double xscale, double yscale, double angle, Color colour, double halign, double valign)
	{
		text = text ?? string.Empty;
		Vector2 size = Font().MeasureString(text);
		Vector2 origin = new Vector2((float)(size.X * halign / 2), (float)(size.Y * valign / 2));
		Font().DrawText(Batch(), text, new Vector2((float)x, (float)y), Tint(colour, DrawAlpha), (float)(-angle * Math.PI / 180), origin, new Vector2((float)xscale, (float)yscale));
	}

	public static void DrawTextSized(double x, double y, string text, double size)
	{
		DrawText(x, y, text, size / 99, size / 99, 0, DrawColour, HAlign, VAlign);
	}

	public static void DrawTextTransformed(double x, double y, string text, double xscale, double yscale, double angle)
	{
		DrawText(x, y, text, xscale, yscale, angle, DrawColour, HAlign, VAlign);
	}

	public static void DrawTextExtTransformed(double x, double y, string text, double separation, double width, double xscale, double yscale, double angle)
	{
		DrawText(x, y, text, xscale, yscale, angle, DrawColour, HAlign, VAlign);
	}

	/// <summary>
	/// Text at a size, wrapped at spaces so that no line is wider than width.
	/// </summary>
	public static void DrawTextWrapped(double x, double y, string text, double size, double width)
	{
		StringBuilder wrapped = new StringBuilder();
		string line = string.Empty;
		foreach (string word in (text ?? string.Empty).Split(' '))
		{
			if (line.Length > 0 && StringWidth(line + " " + word) * size / 99 > width)
			{
				wrapped.Append(line).Append('\n');
				line = word;
			}
			else
			{
				line = line.Length > 0 ? line + " " + word : word;
			}
		}
		DrawText(x, y, wrapped.Append(line).ToString(), size / 99, size / 99, 0, DrawColour, HAlign, VAlign);
	}

	public static double StringWidth(string text)
	{
		return Font().MeasureString(text ?? string.Empty).X;
	}

	/// <summary>
	/// The badge in a screen's top-right corner: the text right-aligned at the point.
	/// </summary>
	public static void DrawBadge(double x, double y, double variant, string text)
	{
		DrawText(x, y, text, 32 / 99d, 32 / 99d, 0, DrawColour, 2, 0);
	}

	public static void DrawPrompt(double x, double y, string button, string label, double size, double halign)
	{
		DrawPrompt(x, y, button, label, size, halign, -1);
	}

	/// <summary>
	/// A button prompt: a blank square for the button, then its label in HighlightColor. The
	/// prompt spans width (or its drawn width when width is -1) and is anchored by halign; while
	/// the pointer is over it, HoveredButton is its button name.
	/// </summary>
	public static void DrawPrompt(double x, double y, string button, string label, double size, double halign, double width)
	{
		if (width < 0)
		{
			width = size + (label.Length == 0 ? 0 : size / 4 + StringWidth(label) * size / 99);
		}
		double left = x - width * halign / 2;
		Fill(left, y, left + size, y + size, WhiteColor);
		DrawText(left + size * 1.25, y, label, size / 99, size / 99, 0, GameState.HighlightColor, 0, 0);
		if (PointInRectangle(MouseX, MouseY, left, y, left + width, y + size) == true)
		{
			GameState.HoveredButton = button;
		}
	}

	/// <summary>
	/// Draws a glyph slot's 64-pixel cell from its sheet in SecondaryColor.
	/// </summary>
	public static void DrawGlyph(double x, double y, double glyph, double scale)
	{
		DrawSpritePartExt(GameState.GlyphSheets.GetValue(glyph), 0, GameState.GlyphColumns.GetValue(glyph) * 64, GameState.GlyphRows.GetValue(glyph) * 64, 64, 64, x, y, scale, scale, GameState.SecondaryColor, DrawAlpha);
	}

	/// <summary>
	/// Fills a glyph's entry in the stroke-path store on first use, from the stroke file: one
	/// line per character, the character, then its strokes separated by "/", each stroke a list
	/// of x y points in a 100 by 100 box. StrokePoints(glyph, 0) is the point count (-199: not
	/// loaded yet); each point is x, y and 1 where a stroke starts. StrokeLengths is the length of
	/// all strokes, which is also the time their animation takes.
	/// </summary>
	public static void LoadStrokes(double glyph)
	{
		if (GameState.StrokePoints.GetEntry(glyph, 0) != -199)
		{
			return;
		}
		string character = Chr(GameState.GlyphCodes.GetValue(glyph));
		double points = 0;
		double length = 0;
		foreach (string line in File.ReadAllLines(DataPath("strokes.txt")))
		{
			if (line.StartsWith(character + " ") == false)
			{
				continue;
			}
			foreach (string stroke in line.Substring(character.Length + 1).Split('/'))
			{
				string[] numbers = stroke.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i + 1 < numbers.Length; i += 2)
				{
					GameState.StrokePoints.SetEntry(glyph, 1 + points * 3, ToReal(numbers[i]));
					GameState.StrokePoints.SetEntry(glyph, 2 + points * 3, ToReal(numbers[i + 1]));
					GameState.StrokePoints.SetEntry(glyph, 3 + points * 3, i == 0 ? 1 : 0);
					if (i > 0)
					{
						length += PointDistance(ToReal(numbers[i - 2]), ToReal(numbers[i - 1]), ToReal(numbers[i]), ToReal(numbers[i + 1]));
					}
					points++;
				}
			}
		}
		GameState.StrokePoints.SetEntry(glyph, 0, points);
		GameState.StrokeLengths.SetValue(glyph, Math.Round(length));
	}

	public static void DrawPath(double glyph, double x, double y, double size)
	{
		DrawPathUpTo(glyph, x, y, size, double.MaxValue);
	}

	/// <summary>
	/// Draws a glyph's strokes in PrimaryColor as far as time has come: the pen moves one unit
	/// of the 100-unit box per unit of time.
	/// </summary>
	public static void DrawPathUpTo(double glyph, double x, double y, double size, double time)
	{
		if (glyph < 0)
		{
			return;
		}
		LoadStrokes(glyph);
		double scale = size / 100;
		for (double point = 1; point < GameState.StrokePoints.GetEntry(glyph, 0) && time > 0; point++)
		{
			if (GameState.StrokePoints.GetEntry(glyph, 3 + point * 3) == 1)
			{
				continue;
			}
			Vector2 start = new Vector2((float)GameState.StrokePoints.GetEntry(glyph, point * 3 - 2), (float)GameState.StrokePoints.GetEntry(glyph, point * 3 - 1));
			Vector2 end = new Vector2((float)GameState.StrokePoints.GetEntry(glyph, point * 3 + 1), (float)GameState.StrokePoints.GetEntry(glyph, point * 3 + 2));
			float length = Vector2.Distance(start, end);
			if (time < length)
			{
				end = start + (end - start) * (float)(time / length);
			}
			time -= length;
			Batch().Draw(Pixel, new Vector2((float)(x + start.X * scale), (float)(y + start.Y * scale)), null, Tint(GameState.PrimaryColor, DrawAlpha), (float)Math.Atan2(end.Y - start.Y, end.X - start.X), new Vector2(0, 0.5f), new Vector2(Vector2.Distance(start, end) * (float)scale, (float)(size / 16)), SpriteEffects.None, 0);
		}
	}
}
