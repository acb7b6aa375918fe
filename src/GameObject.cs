using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

/// <summary>
/// The runtime every screen derives from: the instances and their events, the rooms and the
/// frame loop, and the static functions the screens call. Everything is static except the
/// instance fields and the virtual events.
/// </summary>
public partial class GameObject
{
	public double X;
	public double Y;
	public double Depth;
	public double Layer;
	public double Progress;
	public string Tag;
	public double SpriteIndex;
	public double ImageScale;
	public double MaskIndex;
	public double ParentIndex;
	public double ObjectId;

	public static List<GameObject> Instances = new List<GameObject>();
	public static GameObject Centre;
	public static GameObject TopScreen;
	public static GameObject Selection;
	public static GameObject SlotMenu;
	public static GameObject PlatformScreen;
	public static GameObject Browser;
	public static MazeGame Navigator;

	public static double Fps;
	public static double CurrentTime;
	public static double Stage;
	public static double ScreenWidth = 1920;
	public static double ScreenHeight = 1080;
	public static double AppSurface = 1;
	public static double DefaultDisplayMode;
	public static double Option;
	public static double DrawDepth;
	public static double DepthStep;
	public static double TempValue;
	public static double ActiveState;
	public static double FrameLimit;
	public static string Caption;
	public static string CellName;
	public static double CellCode;
	public static double FirstCode;
	public static double SecondCode;
	public static double ThirdCode;
	public static Dictionary<string, CellValue> Globals = new Dictionary<string, CellValue>();
	public static Dictionary<double, string> GlobalSlots = new Dictionary<double, string>();
	public static Random RandomSource = new Random(0);

	public virtual void ResetState()
	{
	}

	public virtual void Initialize()
	{
	}

	public virtual void ProcessInput()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Draw()
	{
	}

	public virtual void Activate()
	{
	}

	public virtual void HandlePhase(double phase)
	{
	}

	/// <summary>
	/// Start: this desktop build is the PC platform, then the boot room runs MainScreen, whose
	/// Initialize loads the data and goes on to the cross room.
	/// </summary>
	public static void Start()
	{
		GameState.IsDesktop = 1d;
		Instances.Clear();
		CreateInstance(0, 0, new MainScreen());
	}

	/// <summary>
	/// One step: input, each instance's ProcessInput and Update, then the end-of-step Draw
	/// (MazeGame's compositor).
	/// </summary>
	public static void Step()
	{
		PollInput();
		foreach (GameObject instance in Instances.ToArray())
		{
			instance.ProcessInput();
			instance.Update();
		}
		foreach (GameObject instance in Instances.ToArray())
		{
			instance.Draw();
		}
		EndBatch();
		Device.SetRenderTarget(null);
	}

	/// <summary>
	/// The draw events, into the screen target GameApp has bound; only while automatic drawing
	/// is on.
	/// </summary>
	public static void DrawRoom()
	{
		if (AutoDraw)
		{
			DrawingRoom = true;
			ClearScreen(BlackColor);
			foreach (GameObject instance in Instances.ToArray())
			{
				instance.Activate();
			}
			EndBatch();
			DrawingRoom = false;
		}
	}

	/// <summary>
	/// Places an instance: its defaults, then its position, then its Create event.
	/// </summary>
	public static void CreateInstance(double x, double y, GameObject instance)
	{
		instance.ResetState();
		instance.X = x;
		instance.Y = y;
		Instances.Add(instance);
		instance.Initialize();
	}

	public static void PerformEvent(GameObject instance, double phase)
	{
		instance.HandlePhase(phase);
	}

	public static void SetStage(double stage)
	{
		Stage = stage;
	}

	/// <summary>
	/// The cross room: MazeGame places the five screens around the centre cell (2,2).
	/// </summary>
	public static void GotoNextRoom()
	{
		Instances.Clear();
		Centre = new CentreScreen();
		TopScreen = new GameObject();
		Browser = new GameScreen2();
		Selection = new SelectionScreen();
		SlotMenu = new SlotMenuScreen();
		Navigator = new MazeGame();
		CreateInstance(0, 0, Navigator);
	}

	/// <summary>
	/// The safe area of a frame, 64 by 36 pixels in from each edge.
	/// </summary>
	public static void ShowFrame(string name, double width, double height)
	{
		GameState.FrameWidth = width;
		GameState.FrameHeight = height;
		GameState.SafeLeft = 64;
		GameState.SafeTop = 36;
		GameState.SafeRight = width - 64;
		GameState.SafeBottom = height - 36;
		GameState.SafeWidth = width - 128;
		GameState.SafeHeight = height - 72;
		GameState.CentreX = width / 2;
		GameState.CentreY = height / 2;
	}

	public static void SetDisplayMode(double mode, double width, double height, double frequency)
	{
	}

	public static double DisplayWidth()
	{
		return Microsoft.Xna.Framework.Graphics.GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
	}

	public static void SetOption(DrawFlags option)
	{
		Option = option;
	}

	public static void SetCaption(string caption)
	{
		Caption = caption;
	}

	public static void DefineGlobal(string name, CellValue value)
	{
		Globals[name] = value;
	}

	public static void SetGlobal(string name, CellValue value)
	{
		Globals[name] = value;
	}

	public static void RegisterGlobal(double index, string name)
	{
		GlobalSlots[index] = name;
	}

	public static void SetFrameLimit(double limit)
	{
		FrameLimit = limit;
	}

	/// <summary>
	/// 1 while the game's window is active, which GameApp records each step.
	/// </summary>
	public static double WindowActive()
	{
		return GameState.IsWindowActive == true ? 1 : 0;
	}

	public static void CheckState(double state)
	{
	}

	/// <summary>
	/// In trial mode the marketplace opens; the purchase it answers with is what unlocks the game.
	/// </summary>
	public static void CheckTrialPurchase()
	{
		if (Guide.IsTrialMode == true)
		{
			Guide.ShowMarketplace(PlayerIndex.One);
		}
	}

	public static void Randomize()
	{
		RandomSource = new Random();
	}

	public static double RandomRange(double range)
	{
		return RandomSource.NextDouble() * range;
	}

	public static double Choose(double a, double b)
	{
		return RandomSource.Next(2) == 0 ? a : b;
	}

	public static double LengthDirX(double length, double direction)
	{
		return length * Math.Cos(direction * Math.PI / 180d);
	}

	public static double LengthDirY(double length, double direction)
	{
		return -length * Math.Sin(direction * Math.PI / 180d);
	}

	public static double Floor(double value)
	{
		return Math.Floor(value);
	}

	public static double Ceiling(double value)
	{
		return Math.Ceiling(value);
	}

	public static double Absolute(double value)
	{
		return Math.Abs(value);
	}

	public static double Max(double a, double b)
	{
		return Math.Max(a, b);
	}

	public static double Min(double a, double b)
	{
		return Math.Min(a, b);
	}

	/// <summary>
	/// The result takes the sign of the dividend, so -1 mod 27 is -1.
	/// </summary>
	public static double Mod(double a, double b)
	{
		return a % b;
	}

	public static double IntDiv(double a, double b)
	{
		return Math.Truncate(a / b);
	}

	public static double Median(double a, double b, double c)
	{
		return Math.Max(Math.Min(a, b), Math.Min(Math.Max(a, b), c));
	}

	public static double PointDistance(double x1, double y1, double x2, double y2)
	{
		return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
	}

	/// <summary>
	/// Whole numbers print without decimals, others with two, as GameMaker's string() does.
	/// </summary>
	public static string ToText(double value)
	{
		return value.ToString(value == Math.Floor(value) ? "0" : "0.00", CultureInfo.InvariantCulture);
	}

	public static string ToText(CellValue value)
	{
		return value;
	}

	public static string Chr(double code)
	{
		return ((char)code).ToString();
	}

	public static double Ord(string text)
	{
		return text.Length == 0 ? 0 : text[0];
	}

	/// <summary>
	/// Positions are 1-based; a copy past the end gives the part that exists, or "".
	/// </summary>
	public static string SubString(string text, double position, double length)
	{
		int start = Math.Max(0, (int)position - 1);
		if (start >= text.Length || length <= 0)
		{
			return string.Empty;
		}
		return text.Substring(start, Math.Min((int)length, text.Length - start));
	}

	public static string CharAt(string text, double position)
	{
		return SubString(text, position, 1);
	}

	public static string ReplaceAll(string text, string find, string replacement)
	{
		return find.Length == 0 ? text : text.Replace(find, replacement);
	}

	public static string ToUpper(string text)
	{
		return text.ToUpperInvariant();
	}

	public static double StringLength(string text)
	{
		return text.Length;
	}

	/// <summary>
	/// Text that is not a number, "" among it, gives 0.
	/// </summary>
	public static double ToReal(string text)
	{
		double value;
		return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static List<List<CellValue>> Lists = new List<List<CellValue>>();

	public static double CreateList()
	{
		Lists.Add(new List<CellValue>());
		return Lists.Count - 1;
	}

	public static void ListAdd(double list, CellValue value)
	{
		Lists[(int)list].Add(value);
	}

	public static double ListSize(double list)
	{
		return Lists[(int)list].Count;
	}

	/// <summary>
	/// A position outside the list reads as 0.
	/// </summary>
	public static CellValue ListGet(double list, double index)
	{
		List<CellValue> values = Lists[(int)list];
		return index >= 0 && index < values.Count ? values[(int)index] : new CellValue();
	}

	/// <summary>
	/// Data files are read from the program's own folder.
	/// </summary>
	public static string DataPath(string name)
	{
		return Path.Combine(AppContext.BaseDirectory, name);
	}

	private sealed class OpenedFile
	{
		public byte[] Bytes;
		public string Text;
		public int Position;
	}

	private static List<OpenedFile> Files = new List<OpenedFile>();

	private static double AddFile(OpenedFile file)
	{
		Files.Add(file);
		return Files.Count - 1;
	}

	public static double OpenTextFile(string name)
	{
		return AddFile(new OpenedFile() { Text = File.ReadAllText(DataPath(name)) });
	}

	/// <summary>
	/// Reads up to the end of the line without passing it; at the end of the file it gives "".
	/// </summary>
	public static string ReadLine(double handle)
	{
		OpenedFile file = Files[(int)handle];
		int end = file.Text.IndexOf('\n', file.Position);
		if (end < 0)
		{
			end = file.Text.Length;
		}
		return file.Text.Substring(file.Position, end - file.Position).TrimEnd('\r');
	}

	public static void AdvanceLine(double handle)
	{
		OpenedFile file = Files[(int)handle];
		int end = file.Text.IndexOf('\n', file.Position);
		file.Position = end < 0 ? file.Text.Length : end + 1;
	}

	public static void CloseTextFile(double handle)
	{
		Files[(int)handle] = null;
	}

	public static double OpenFile(string name, double mode)
	{
		return AddFile(new OpenedFile() { Bytes = File.ReadAllBytes(DataPath(name)) });
	}

	public static void SeekFile(double handle, double position)
	{
		Files[(int)handle].Position = (int)position;
	}

	/// <summary>
	/// Past the end of the file a read gives 0.
	/// </summary>
	public static double ReadByte(double handle)
	{
		OpenedFile file = Files[(int)handle];
		return file.Position < file.Bytes.Length ? file.Bytes[file.Position++] : 0;
	}

	public static double FilePosition(double handle)
	{
		return Files[(int)handle].Position;
	}

	public static double FileSize(double handle)
	{
		return Files[(int)handle].Bytes.Length;
	}

	public static void CloseBinaryFile(double handle)
	{
		Files[(int)handle] = null;
	}

	public static ShortGrid Map = new ShortGrid(2340, 210);
	public static ShortGrid DataRows = new ShortGrid(50, 400);
	public static ShortGrid DataChars = new ShortGrid(50, 400);

	/// <summary>
	/// Reads a UTF-16 file with a byte-order mark into DataChars (the code of each character,
	/// one row per line) and DataRows (its glyph slot, -999 after the last character). A row
	/// starting with -999 ends the data.
	/// </summary>
	public static void LoadFileData(string name)
	{
		byte[] bytes = File.ReadAllBytes(DataPath(name));
		string[] lines = Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2).Split('\n');
		for (int row = 0; row < lines.Length; row++)
		{
			string line = lines[row].TrimEnd('\r');
			for (int column = 0; column < line.Length; column++)
			{
				DataChars.SetCell(row, column, line[column]);
				DataRows.SetCell(row, column, GlyphIndex(line[column]));
			}
			DataRows.SetCell(row, line.Length, -999);
		}
		DataRows.SetCell(lines.Length, 0, -999);
	}

	public static double GlyphIndex(double code)
	{
		return GameState.GlyphSlots.GetCell(IntDiv(code, 32000), Mod(code, 32000));
	}

	public static double GlyphKind(double glyph)
	{
		return GameState.GlyphKinds.GetValue(glyph);
	}

	/// <summary>
	/// The reading the chart gives to a pair of glyphs (such as a small ya after ki), or "".
	/// </summary>
	public static string PairReading(double first, double second)
	{
		for (double index = 0; index < ListSize(GameState.PairFirsts); index++)
		{
			if (ListGet(GameState.PairFirsts, index) == (CellValue)first && ListGet(GameState.PairSeconds, index) == (CellValue)second)
			{
				return ListGet(GameState.PairReadings, index);
			}
		}
		return string.Empty;
	}
}
