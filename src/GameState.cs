/// <summary>
/// Holds the program's shared global state as static fields, plus small wrapper types for
/// fixed-size arrays and a bool-like flag. GameState keeps scalar settings as doubles, along with
/// strings, XNA colors, DrawFlags switches and a set of preallocated tables and grids, so every
/// caller reads and writes the same instances. FlagTable, ColorTable and ScrollTrack wrap
/// one-dimensional arrays whose accessors take double indexes and truncate them to int. ByteMatrix
/// and ColorMatrix expose public two-dimensional arrays sized by their constructors. DrawFlags
/// stores a bool and converts implicitly to and from double and bool, so flags can be used in
/// numeric expressions.
/// </summary>
public sealed class GameState {
    /// <summary>
    /// These string fields have no initializer, so they stay null until assigned.
    /// </summary>
    public static string SaveContainerName;
    public static string SaveFile;
    public static string SaveStatus;
    /// <summary>
    /// The Color fields start as default(Color), which has every channel at zero (transparent
    /// black), until assigned.
    /// </summary>
    public static Microsoft.Xna.Framework.Color PrimaryColor;
    public static Microsoft.Xna.Framework.Color SecondaryColor;
    public static Microsoft.Xna.Framework.Color AccentColor;
    public static Microsoft.Xna.Framework.Color HighlightColor;
    public static Microsoft.Xna.Framework.Color ShadowColor;
    public static Microsoft.Xna.Framework.Color BorderColor;
    public static Microsoft.Xna.Framework.Color BackgroundColor;
    public static Microsoft.Xna.Framework.Color ForegroundColor;
    public static Microsoft.Xna.Framework.Color SelectionColor;
    public static Microsoft.Xna.Framework.Color HoverColor;
    public static Microsoft.Xna.Framework.Color DisabledColor;
    public static Microsoft.Xna.Framework.Color ErrorColor;
    public static Microsoft.Xna.Framework.Color WarningColor;
    public static Microsoft.Xna.Framework.Color SuccessColor;
    public static Microsoft.Xna.Framework.Color InfoColor;
    public static Microsoft.Xna.Framework.Color GridColor;
    public static Microsoft.Xna.Framework.Color CursorColor;
    public static Microsoft.Xna.Framework.Color TextColor;
    public static Microsoft.Xna.Framework.Color LinkColor;
    public static string CaptionText;
    public static string HoveredButton;
    public static string SaveFileName;
    public static string CurrentScreen;
    public static string TargetScreen;
    public static string TrialTitle;
    public static string TrialBody;
    public static string BrowserTrialText;
    public static string SoundFolder;
    public static string FontName;
    public static string SelectionTrialText;
    /// <summary>
    /// The double fields below start at 0 until assigned.
    /// </summary>
    public static double ViewSafeArea;
    public static double ViewMarginX;
    public static double ViewMarginY;
    public static double ArrowCount;
    public static double ArrowSpacingX;
    public static double ArrowSpacingY;
    public static double ArrowReachY;
    public static double ArrowReachX;
    public static double MouseMode;
    public static double DamageScale;
    public static double SurfaceWanted;
    public static double Surface;
    public static double SceneWidth;
    public static double SceneHeight;
    public static double PortWidth;
    public static double PortHeight;
    public static double PortScale;
    public static double SurfaceActive;
    public static double KeyLayout;
    public static double CameraZoom;
    public static double WordCount;
    public static double KanjiCount;
    public static double HiraganaCount;
    public static double KatakanaCount;
    public static double GlyphCount;
    public static double PulseRate;
    public static double ShakeStrength;
    public static double ShakeDuration;
    public static double WindStrength;
    public static double RainIntensity;
    public static double FogDensity;
    public static double LightRadius;
    public static double ShadowOpacity;
    public static double KanjiOrderA;
    public static double KanjiOrderB;
    public static double KanaSounds;
    public static double PairFirsts;
    public static double PairSeconds;
    public static double PairReadings;
    public static double ScreenRow;
    public static double ScreenColumn;
    public static double FrameWidth;
    public static double FrameHeight;
    public static double SafeLeft;
    public static double SafeTop;
    public static double CentreX;
    public static double CentreY;
    public static double SafeWidth;
    public static double SafeHeight;
    public static double SafeRight;
    public static double SafeBottom;
    public static double EffectsVolume;
    public static double VoiceVolume;
    public static double AmbientVolume;
    public static double UiScale;
    public static double TextScale;
    public static double LineSpacing;
    public static double TooltipDelay;
    public static double MessageDuration;
    public static double NotificationTime;
    public static double LoadingProgress;
    public static double RetryLimit;
    public static double TimeoutSeconds;
    public static double PingInterval;
    public static double StrokeSpeed;
    public static string LevelName;
    public static string Platform;
    /// <summary>
    /// A default DrawFlags has Value false, so these flags read as false and as 0 until set;
    /// implicit conversions let them be assigned a bool or a double directly.
    /// </summary>
    public static DrawFlags IsRunning;
    public static DrawFlags IsVisible;
    public static DrawFlags ExitRequested;
    public static DrawFlags IsDesktop;
    public static DrawFlags IsDirty;
    public static DrawFlags IsDebug;
    public static DrawFlags IsSelected;
    /// <summary>
    /// Every member is static, so an instance created here carries no state of its own.
    /// </summary>
    public GameState() {
    }
    /// <summary>
    /// TimeScale and IsWindowActive get explicit starting values (1 and false), unlike the
    /// uninitialized fields above.
    /// </summary>
    public static double TimeScale = 1;
    public static bool IsWindowActive = false;
    /// <summary>
    /// Each ColorTable here uses the parameterless constructor, so it holds 128 colors with valid
    /// indexes 0 to 127.
    /// </summary>
    public static ColorTable ArrowColors = new ColorTable();
    public static ColorTable TrailPalette = new ColorTable();
    public static ColorTable TerrainPalette = new ColorTable();
    public static ColorTable WaterPalette = new ColorTable();
    public static ColorTable KindColors = new ColorTable();
    public static ColorTable KindMidColors = new ColorTable();
    public static ColorTable MenuPalette = new ColorTable();
    public static ColorTable StripColors = new ColorTable();
    public static ColorTable BackdropColors = new ColorTable();
    /// <summary>
    /// These containers are built when the class's static fields are initialized; the constructor
    /// arguments size them, and many of the glyph and word lists share the argument 2500.
    /// </summary>
    public static ShortArray FireTimer = new ShortArray(10);
    public static ShortArray SheetSprites = new ShortArray(10);
    public static ShortArray GlyphSheets = new ShortArray(2500);
    public static ShortArray GlyphColumns = new ShortArray(2500);
    public static ShortArray GlyphRows = new ShortArray(2500);
    public static ShortArray StrokeCounts = new ShortArray(2500);
    public static StringList ComboTimer = new StringList(2500);
    public static StringList Captions = new StringList(2500);
    public static ShortArray GlyphKinds = new ShortArray(2500);
    public static ShortArray GlyphCodes = new ShortArray(2500);
    public static ShortArray IsSmallKana = new ShortArray(2500);
    public static StringList Headwords = new StringList(2500);
    public static StringList WordSounds = new StringList(2500);
    public static StringList DebugTexts = new StringList(2500);
    public static ShortArray TutorialTimer = new ShortArray(2500);
    public static StringList SearchTerms = new StringList(2500);
    public static ShortArray SearchWordIds = new ShortArray(2500);
    public static StringList KindNames = new StringList(8);
    public static StringList IdleTimer = new StringList(30);
    public static StringList TimeoutTimer = new StringList(30);
    public static ShortArray HiraganaBandLists = new ShortArray(3);
    public static ShortArray KatakanaBandLists = new ShortArray(3);
    public static SampleBuffer ChaseCounter = new SampleBuffer(8);
    public static SampleBuffer EscapeCounter = new SampleBuffer(8);
    public static ShortArray StrokeLengths = new ShortArray(2500);
    public static SampleBuffer WaveCounter = new SampleBuffer(60);
    public static SampleBuffer KillCounter = new SampleBuffer(60);
    public static SampleBuffer ScoreCounter = new SampleBuffer(60);
    public static StringList RoundTimer = new StringList(60);
    public static SampleBuffer StageCounter = new SampleBuffer(60);
    /// <summary>
    /// Grid constructors take two size arguments, for example 50 by 50 here and 60 by 200 for
    /// ScreenSize.
    /// </summary>
    public static ShortGrid PlayerSize = new ShortGrid(50, 50);
    public static ShortGrid ScreenSize = new ShortGrid(60, 200);
    /// <summary>
    /// StrokePoints and MapSize are both built as 2330 by 1500, the same first argument used by the
    /// reading and word grids below.
    /// </summary>
    public static TenthGrid StrokePoints = new TenthGrid(2330, 1500);
    public static TenthGrid MapSize = new TenthGrid(2330, 1500);
    public static ShortGrid FirstReadingCodes = new ShortGrid(2330, 100);
    public static ShortGrid FirstReadingGlyphs = new ShortGrid(2330, 100);
    public static ShortGrid FirstReadingSheets = new ShortGrid(2330, 100);
    public static ShortGrid FirstReadingColumns = new ShortGrid(2330, 100);
    public static ShortGrid FirstReadingRows = new ShortGrid(2330, 100);
    public static ShortGrid SecondReadingCodes = new ShortGrid(2330, 100);
    public static ShortGrid SecondReadingGlyphs = new ShortGrid(2330, 100);
    public static ShortGrid SecondReadingSheets = new ShortGrid(2330, 100);
    public static ShortGrid SecondReadingColumns = new ShortGrid(2330, 100);
    public static ShortGrid SecondReadingRows = new ShortGrid(2330, 100);
    public static ShortGrid WordKanaCodes = new ShortGrid(2330, 100);
    public static ShortGrid WordKanaGlyphs = new ShortGrid(2330, 100);
    public static ShortGrid WordKanjiCodes = new ShortGrid(2330, 100);
    public static ShortGrid WordKanjiGlyphs = new ShortGrid(2330, 100);
    public static ShortGrid IndexCounts = new ShortGrid(32000, 2);
    /// <summary>
    /// For HeadwordIndex and SearchIndex, 20501 and 2034 multiply to 41,699,034 positions each, far
    /// more than any other container here.
    /// </summary>
    public static ShortGrid HeadwordIndex = new ShortGrid(20501, 2034);
    public static ShortGrid SearchIndex = new ShortGrid(20501, 2034);
    public static ShortGrid TileSize = new ShortGrid(5, 32000);
    public static ShortGrid GlyphSlots = new ShortGrid(5, 32000);
    /// <summary>
    /// The hiragana and katakana groups each pair six ShortGrids with a StringGrid chart, all with
    /// the same 6 by 30 arguments.
    /// </summary>
    public static ShortGrid HiraganaBases = new ShortGrid(6, 30);
    public static ShortGrid HiraganaSeconds = new ShortGrid(6, 30);
    public static ShortGrid HiraganaThirds = new ShortGrid(6, 30);
    public static ShortGrid HiraganaReadFirst = new ShortGrid(6, 30);
    public static ShortGrid HiraganaReadSecond = new ShortGrid(6, 30);
    public static ShortGrid HiraganaReadThird = new ShortGrid(6, 30);
    public static StringGrid HiraganaChart = new StringGrid(6, 30);
    public static ShortGrid KatakanaBases = new ShortGrid(6, 30);
    public static ShortGrid KatakanaSeconds = new ShortGrid(6, 30);
    public static ShortGrid KatakanaThirds = new ShortGrid(6, 30);
    public static ShortGrid KatakanaReadFirst = new ShortGrid(6, 30);
    public static ShortGrid KatakanaReadSecond = new ShortGrid(6, 30);
    public static ShortGrid KatakanaReadThird = new ShortGrid(6, 30);
    public static StringGrid KatakanaChart = new StringGrid(6, 30);
    public static StringGrid ScreenGrid = new StringGrid(5, 5);
    /// <summary>
    /// A 4 by 50 array of Keys; every element starts as Keys.None, whose value is 0, until
    /// assigned.
    /// </summary>
    public static Microsoft.Xna.Framework.Input.Keys[,] KeyBindings = new Microsoft.Xna.Framework.Input.Keys[4, 50];
    public static double MaxFps = 30;
    public static double MinFps = 10;
    public static int MaxTextureSize = 32000;
    public static double ChunkWidth = 256;
    /// <summary>
    /// Static field initializers run in textual order, so ChunkWidth is already 256 here and
    /// ChunkCenter becomes 128; placed above ChunkWidth it would compute 0. Later changes to
    /// ChunkWidth don't update ChunkCenter.
    /// </summary>
    public static int ChunkCenter = (int)(ChunkWidth / 2);
    public static int PlayerCount = 0;
    public static int EnemyCount = 0;
    public static double ElapsedSeconds = 0;
    /// <summary>
    /// A new Stopwatch is not running and reads zero elapsed time until Start is called on it.
    /// </summary>
    public static System.Diagnostics.Stopwatch FrameTimer = new System.Diagnostics.Stopwatch();
    public static long FrameCount = 0;
}
/// <summary>
/// Byte table indexed by double. Index and value are cast on each access, so callers can pass
/// doubles straight from the numeric fields of GameState.
/// </summary>
public sealed class FlagTable {
    public byte[] Data;
    public FlagTable() {
        // The parameterless constructor allocates 3200 entries, all zero.
        Data = new byte[3200];
    }
    public FlagTable(double size) {
        // The size is truncated toward zero, so 10.9 allocates 10 entries.
        Data = new byte[(int)size];
    }
    /// <summary>
    /// The cast truncates toward zero, so 2.7 reads element 2; an index below 0 or at or beyond
    /// Data.Length throws IndexOutOfRangeException.
    /// </summary>
    public double GetValue(double index) {
        return Data[(int)index];
    }
    public void SetValue(double index, double value) {
        // The fraction is dropped, so 3.9 is stored as 3; only whole values from 0 through 255
        // read back unchanged.
        Data[(int)index] = (byte)value;
    }
}
/// <summary>
/// Two-dimensional byte array exposed directly; callers index ByteGrid themselves.
/// </summary>
public sealed class ByteMatrix {
    public byte[,] ByteGrid;
    public ByteMatrix() {
        ByteGrid = new byte[512, 512];
    }
    public ByteMatrix(double rows) {
        // With only a row count, the column count is fixed at 50.
        ByteGrid = new byte[(int)rows, 50];
    }
    public ByteMatrix(double rows, double columns) {
        ByteGrid = new byte[(int)rows, (int)columns];
    }
}
/// <summary>
/// Color array indexed by double; both accessors truncate the index to int, as FlagTable does.
/// </summary>
public sealed class ColorTable {
    public Microsoft.Xna.Framework.Color[] Colors;
    public ColorTable() {
        Colors = new Microsoft.Xna.Framework.Color[128];
    }
    public ColorTable(double size) {
        Colors = new Microsoft.Xna.Framework.Color[(int)size];
    }
    public Microsoft.Xna.Framework.Color GetColor(double index) {
        return Colors[(int)index];
    }
    public void SetColor(double index, Microsoft.Xna.Framework.Color value) {
        Colors[(int)index] = value;
    }
}
/// <summary>
/// Wraps a bool so a flag can mix with doubles: it converts to 1 or 0, and any double converts back
/// to a flag.
/// </summary>
public struct DrawFlags {
    /// <summary>
    /// Ready-made true value; because DrawFlags is a struct, each assignment from it copies the
    /// value.
    /// </summary>
    public static DrawFlags Enabled = new DrawFlags(true);
    public bool Value;
    public DrawFlags(bool value) {
        Value = value;
    }
    public DrawFlags(double value) {
        // Only exactly 0 gives false; any other value, including negatives and NaN (NaN == 0 is
        // false), gives true.
        if (value == 0) {
            Value = false;
        } else {
            Value = true;
        }
    }
    /// <summary>
    /// true gives 1 and false gives 0, so converting a flag to double and back preserves it.
    /// </summary>
    public static implicit operator double(DrawFlags flag) {
        if (flag.Value) {
            return 1;
        } else {
            return 0;
        }
    }
    public static implicit operator bool(DrawFlags flag) {
        return flag.Value;
    }
    public static implicit operator DrawFlags(double value) {
        return new DrawFlags(value);
    }
    public static implicit operator DrawFlags(bool value) {
        return new DrawFlags(value);
    }
    /// <summary>
    /// Comparing with a bool compares the stored Value directly.
    /// </summary>
    public static bool operator ==(DrawFlags flag, bool other) {
        if (flag.Value == other) {
            return true;
        } else {
            return false;
        }
    }
    public static bool operator !=(DrawFlags flag, bool other) {
        if (flag.Value != other) {
            return true;
        } else {
            return false;
        }
    }
    public static bool operator ==(DrawFlags flag, int other) {
        // && binds tighter than ||, so a true flag matches only positive ints and a false flag
        // matches only 0. For example, a flag built from -1 is true, yet flag == -1 is false and
        // flag != -1 is true.
        if (!flag.Value && other == 0 || flag.Value && other > 0) {
            return true;
        } else {
            return false;
        }
    }
    public static bool operator !=(DrawFlags flag, int other) {
        // Exact negation of the == test above, so for any int exactly one of == and != holds.
        if (!flag.Value && other == 0 || flag.Value && other > 0) {
            return false;
        } else {
            return true;
        }
    }
    public static bool operator ==(DrawFlags flag, DrawFlags other) {
        if (flag.Value == other.Value) {
            return true;
        } else {
            return false;
        }
    }
    public static bool operator !=(DrawFlags flag, DrawFlags other) {
        if (flag.Value != other.Value) {
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Hashes the stored bool, matching Equals, which also compares only Value.
    /// </summary>
    public override int GetHashCode() {
        return Value.GetHashCode();
    }
    public override bool Equals(object obj) {
        // A boxed bool has a different type, so flag.Equals(true) returns false even when flag ==
        // true is true.
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }
        DrawFlags other = (DrawFlags)obj;
        return Value == other.Value;
    }
}
/// <summary>
/// Two-dimensional color array exposed directly, like ByteMatrix.
/// </summary>
public sealed class ColorMatrix {
    public Microsoft.Xna.Framework.Color[,] ColorGrid;
    public ColorMatrix() {
        // The parameterless constructor allocates 128 by 128; the one-argument form keeps 128
        // columns.
        ColorGrid = new Microsoft.Xna.Framework.Color[128, 128];
    }
    public ColorMatrix(double rows) {
        ColorGrid = new Microsoft.Xna.Framework.Color[(int)rows, 128];
    }
    public ColorMatrix(double rows, double columns) {
        ColorGrid = new Microsoft.Xna.Framework.Color[(int)rows, (int)columns];
    }
}
/// <summary>
/// Float array indexed by double, following the FlagTable pattern.
/// </summary>
public sealed class ScrollTrack {
    public float[] Values;
    public ScrollTrack() {
        // The parameterless constructor allocates 512 entries, all 0.
        Values = new float[512];
    }
    public ScrollTrack(double size) {
        Values = new float[(int)size];
    }
    public double GetValue(double index) {
        // Widens the stored float back to double, so a value that was narrowed on write keeps its
        // rounding; 0.1 reads back as about 0.10000000149.
        return Values[(int)index];
    }
    public void SetValue(double index, double value) {
        // Narrows to float, losing precision beyond about seven significant digits.
        Values[(int)index] = (float)value;
    }
}
