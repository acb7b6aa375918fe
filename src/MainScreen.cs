/*
 * Prepares the program at start. Initialize sets save names, the display, the view and an
 * off-screen surface, and fills shared GameState defaults. It then runs HandlePhase in a fixed
 * order to load glyph tables, vocabulary and letter indexes, two charts, sound resources, mode
 * texts and palettes, and finally moves to the next room. The loaders pass data through fields
 * shared by the whole class, such as CursorIndex, StreamHandle, LineText and the Map grid, so one
 * helper's leftover values feed the next and helpers cannot be interleaved. ParseDictionary calls
 * back into HandlePhase once per entry, and StoreEntry reads that entry's position from EntryRow
 * and EntryCol.
 */
using System;
using Microsoft.Xna.Framework;

public sealed class MainScreen : GameObject
{
    /// <summary>
    /// Code values whose glyph slots get flagged in IsSmallKana. LoadCharacterTables turns each one
    /// into a slot with GlyphIndex, so every value here needs a slot mapping by the time that loop
    /// runs.
    /// </summary>
    private static readonly double[] SmallKana = new double[] {
        12353d, 12355d, 12357d, 12359d, 12361d, 12387d, 12419d, 12421d, 12423d, 12430d,
        12449d, 12451d, 12453d, 12455d, 12457d, 12483d, 12515d, 12517d, 12519d, 12526d
    };

    /// <summary>
    /// Resolver keys for the names in KanaSounds. RegisterResources resolves them in array order,
    /// so a name's position in that list is its position here.
    /// </summary>
    private static readonly int[] EmitterKeys = new int[] {
        -1904386054, -1904382339, -1904382364, -1904382381, -1904382374, -1904382399, -1904382392, -1904382281,
        -1904382274, -1904382299, -1904382292, -1904382309, -1904382334, -1904382327, -1904382224, -1904382209,
        -1904382235, -1904382253, -1904382247, -1904382265, -1904382259, -1904382149, -1904382175, -1904382161,
        -1904382186, -1904382180, -1904382198, -1904382094, -1904382087, -1904382105, -1904382099, -1904382124,
        -1904382141, -1904382134, -1904382031, -1904382024, -1904382041, -1904382034, -1904382059, -1904382051,
        -1904382076, -1904381965, -1904381959, -1904381984, -1904381969, -1904381994, -1904381987, -1904382012,
        -1904383949, -1904383942, -1904383967, -1904383960, -1904383978, -1904383972, -1904383990, -1904383888,
        -1904383874, -1904383900, -1904383918, -1904383912, -1904383929, -1904383923, -1904387980, -1904383813,
        -1904383838, -1904383831, -1904383856, -1904383841, -1904383866, -1904383859, -1904383756, -1904383773,
        -1904383766, -1904383791, -1904383784, -1904383801, -1904383793, -1904383690, -1904383683, -1904383708,
        -1904383725, -1904383718, -1904383743, -1904383736, -1904383625, -1904383618, -1904383643, -1904383636,
        -1904383653, -1904383678, -1904383671, -1904383561, -1904383555, -1904383573, -1904383599, -1904383585,
        -1904383611, -1904383501, -1904383495, -1904383520, -1904383506, -1904383532
    };

    /// <summary>
    /// Keys for the TimeoutTimer texts, read by index in LoadVocabulary. Each IdleTimer slot from 0
    /// to 24 that still holds the default text copies the TimeoutTimer text with the same index, so
    /// this array has to keep at least 25 entries.
    /// </summary>
    private static readonly int[] TimeoutKeys = new int[] {
        -1904383072, -1904383083, -1904383094, -1904382988, -1904383007, -1904383022, -1904384986, -1904384910,
        -1904391893, -1904384897, -1904384931, -1904384945, -1904384839, -1904384853, -1904384875, -1904384889,
        -1904384781, -1904384795, -1904384808, -1904384721, -1904384748, -1904384762, -1904384656, -1904384670,
        -1904384682
    };

    public Color HighlightColor;
    /// <summary>
    /// Scratch text shared by several loaders. It holds a whole one-line file in
    /// LoadCharacterTables and LoadVocabulary, and the reading being built in ParseDictionary and
    /// StoreEntry.
    /// </summary>
    public string LineText;
    /// <summary>
    /// Input to IndexEntry. Callers set it to a headword or a search term just before each call.
    /// </summary>
    public string EntryText;
    public string Syllable;
    public string ModeName;
    public double Layer0Offset;
    public double Layer1Offset;
    public double Layer2Offset;
    public double Layer3Offset;
    public double Layer4Offset;
    public double Layer5Offset;
    public double Padding;
    public double Spacing;
    public double ItemCount;
    public double ColumnCount;
    public double RowStride;
    /// <summary>
    /// Loop counter shared by nearly every method here. Helpers leave it at their end value, and
    /// some callers resume from that value, as LoadCharacterTables does after ReadTextLines and
    /// around AddKanaRange. Changing whether a helper touches it changes the callers' results.
    /// </summary>
    public double CursorIndex;
    /// <summary>
    /// Holds the one open file. Each reader opens and closes its file before the next reader runs,
    /// because a second open would overwrite this handle.
    /// </summary>
    public double StreamHandle;
    /// <summary>
    /// Serves two uses: the byte column within the current row in ReadWideLines, and the code
    /// counter in AddKanaRange.
    /// </summary>
    public double CodePoint;
    /// <summary>
    /// Progress through the four-byte line break in ReadWideLines. It runs from 0, when nothing has
    /// matched, to 3, when three of the four bytes have matched.
    /// </summary>
    public double MatchState;
    public double CurrentByte;
    public double GlyphId;
    public double LeadIndex;
    public double MedialIndex;
    public double FinalIndex;
    /// <summary>
    /// Row of the index grid that AddToAtlas writes to. IndexEntry sets it before each call.
    /// </summary>
    public double SlotIndex;
    /// <summary>
    /// Last row index that ParseDictionary clears. Phase 4 sets it to 28, so rows 0 through 28 are
    /// reset.
    /// </summary>
    public double MaxRow;
    public double RowIndex;
    public double ColIndex;
    /// <summary>
    /// Position counters for ParseDictionary. OpenState counts codes after code 40 and CloseState
    /// counts codes after code 47. A value of -1 means the counter is inactive.
    /// </summary>
    public double OpenState;
    public double CloseState;
    /// <summary>
    /// The cell ParseDictionary is filling. StoreEntry reads these two fields when HandlePhase 5 or
    /// 6 runs, because it receives no row or column arguments.
    /// </summary>
    public double EntryRow;
    public double EntryCol;
    public double CharCode;
    public double ColumnBand;
    public double ShadeFactor;
    public double ChannelLow;
    public double ChannelMid;
    public double ChannelHigh;
    public double ChannelMax;
    public double ChannelSoft;
    public double ChannelBright;
    public double ChannelFull;
    public double ChannelAlpha;
    public double ToneHigh;
    public double ToneMid;
    public double ToneLow;
    public double ToneDark;
    public double PulseRate;
    public double OffsetZ;
    public double OffsetW;
    public double Gap;
    public double Margin;
    public double Inset;
    public double Bias;
    public double Threshold;
    public double Weight2;
    public double Limit;
    /// <summary>
    /// Byte buffer for the binary code file. LoadCharacterTables fills it and then reads it back in
    /// pairs.
    /// </summary>
    public FlagTable Generator = new FlagTable(4272d);

    /// <summary>
    /// Runs once when the screen starts. Every load phase reads GameState fields set above it, such
    /// as GlyphCount and WordCount, so those assignments have to stay ahead of the HandlePhase
    /// calls.
    /// </summary>
    public override void Initialize()
    {
        GameState.SaveContainerName = StringResolver.LookupString(-1904382805);
        GameState.SaveFile = StringResolver.LookupString(-1904382832);
        Randomize();
        // This compares against the same resolved string that RegisterResources checks, so the
        // display mode call and the resource naming follow one platform test.
        if (GameState.Platform == StringResolver.LookupString(-1904386776)) {
            SetDisplayMode(DefaultDisplayMode, 0d, 0d, 0d);
            RefreshScreen();
        }
        // The same global is defined and set to 1, then registered at index 0.
        DefineGlobal(StringResolver.LookupString(-1904388006), (CellValue)1d);
        SetGlobal(StringResolver.LookupString(-1904388006), (CellValue)1d);
        SetFrameLimit(-999d);
        RegisterGlobal(0d, StringResolver.LookupString(-1904388006));
        // The frame uses the 1920 by 1080 size that SceneWidth and SceneHeight repeat below for
        // desktop.
        ShowFrame(StringResolver.LookupString(-1904386099), 1920d, 1080d);
        GameState.AccentColor = MakeColor(64d, 64d, 64d);
        GameState.CaptionText = StringResolver.LookupString(-1904382842);
        GameState.ViewSafeArea = 1d;
        GameState.ViewMarginX = 64d;
        GameState.ViewMarginY = 36d;
        GameState.ArrowCount = 8d;
        GameState.ArrowSpacingX = 114d;
        GameState.ArrowSpacingY = 64d;
        // 64 * (8 / 2) = 256. The ArrowReachX below works out the same way to 114 * 4 = 456.
        GameState.ArrowReachY = GameState.ArrowSpacingY * (GameState.ArrowCount / 2d);
        GameState.ArrowReachX = GameState.ArrowSpacingX * (GameState.ArrowCount / 2d);
        GameState.MouseMode = GameState.IsDesktop;
        GameState.DamageScale = -1d;
        GameState.HoveredButton = string.Empty;
        // The surface, view and auto-draw setup only happens when IsDesktop is 1.
        if (GameState.IsDesktop == 1) {
            GameState.FireTimer.SetValue(0d, 0d);
            GameState.SurfaceWanted = 1d;
            GameState.Surface = -1d;
            GameState.SceneWidth = 1920d;
            GameState.SceneHeight = 1080d;
            // The port is three quarters of the display width, with a 16:9 height. A 2560-wide
            // display gives 1920 by 1080 and PortScale 1, which takes the first branch below. A
            // 1920-wide display gives 1440 by 810 and PortScale 0.75.
            GameState.PortWidth = DisplayWidth() * 0.75;
            GameState.PortHeight = GameState.PortWidth / 16d * 9d;
            GameState.PortScale = 1d / GameState.SceneWidth * GameState.PortWidth;
            // When the scaled width already equals 1920, no view is configured and the surface is
            // not created, because SurfaceWanted drops to 0.
            if (GameState.SceneWidth == GameState.PortWidth) {
                EnableSurfaceDraw(AppSurface, 0d);
                GameState.SurfaceWanted = 0d;
            } else if (GameState.ViewSafeArea == 1d) {
                ConfigureView(AppSurface, 0d, 1d,
                    GameState.SafeLeft - GameState.ViewMarginX, GameState.SafeTop - GameState.ViewMarginY,
                    GameState.SafeWidth + GameState.ViewMarginX * 2d, GameState.SafeHeight + GameState.ViewMarginY * 2d,
                    0d, 0d, GameState.PortWidth, GameState.PortHeight, 0d, 0d, 0d, 0d, -1d);
            } else {
                // Without the safe area, the view shows the port-sized region at the origin, one
                // to one.
                ConfigureView(AppSurface, 0d, 1d, 0d, 0d, GameState.PortWidth, GameState.PortHeight,
                    0d, 0d, GameState.PortWidth, GameState.PortHeight, 0d, 0d, 0d, 0d, -1d);
            }
            // The surface is scene-sized, 1920 by 1080, whatever the port size. It stays at -1
            // when SurfaceWanted was cleared.
            if (GameState.SurfaceWanted == 1d) {
                GameState.Surface = CreateSurface(GameState.SceneWidth, GameState.SceneHeight);
            }
            // SurfaceActive records whether the off-screen surface exists. Automatic drawing is only
            // turned on when it does not.
            if (SurfaceExists(GameState.Surface) == 0d) {
                GameState.SurfaceActive = 0d;
                SetAutoDraw(true);
            } else {
                GameState.SurfaceActive = 1d;
                SetAutoDraw(false);
            }
        }
        // The counts below size every table that the load phases build.
        GameState.KeyLayout = 1d;
        GameState.CameraZoom = 1d;
        GameState.StrokeSpeed = 1.5;
        GameState.WordCount = 2033d;
        GameState.KanjiCount = 2136d;
        GameState.HiraganaCount = 96d;
        GameState.KatakanaCount = 96d;
        // 2136 + 96 + 96 = 2328 slots. Slots 0 to 2135 form the KanjiCount block, followed by two
        // bands of 96 starting at 2136 and 2232.
        GameState.GlyphCount = GameState.KanjiCount + GameState.HiraganaCount + GameState.KatakanaCount;
        GameState.HighlightColor = BlackColor;
        GameState.PulseRate = 1d;
        GameState.ShakeStrength = SilverColor;
        GameState.PrimaryColor = WhiteColor;
        GameState.ShakeDuration = 1d;
        GameState.SecondaryColor = BlackColor;
        GameState.WindStrength = 1d;
        GameState.RainIntensity = 1d;
        GameState.FogDensity = CreateList();
        GameState.LightRadius = CreateList();
        GameState.ShadowOpacity = CreateList();
        // The phase order matters. Phase 2 fills WordSounds before phase 1 registers resources
        // from it, and phase 4 relies on the slot tables that phase 0 builds.
        HandlePhase(0d);
        HandlePhase(2d);
        HandlePhase(10d);
        HandlePhase(4d);
        HandlePhase(1d);
        // Phases 7 and 14 read none of the loaded tables, so they only need to run before the
        // stage starts.
        HandlePhase(7d);
        HandlePhase(14d);
        // On desktop, the screen is cleared to black and shown once before the room change.
        if (GameState.IsDesktop == 1) {
            ClearScreen(BlackColor);
            RefreshScreen();
        }
        SetStage(1d);
        GotoNextRoom();
    }

    /// <summary>
    /// Dispatches by exact value with independent if tests, so a phase matching no test does
    /// nothing. Phases 5 and 6 are the per-entry callbacks from ParseDictionary. Phase 15 is a
    /// drawing pass, not a load step.
    /// </summary>
    public override void HandlePhase(double phase)
    {
        if (phase == 0d) {
            LoadCharacterTables();
        }
        if (phase == 1d) {
            RegisterResources();
        }
        if (phase == 2d) {
            LoadVocabulary();
        }
        if (phase == 4d) {
            // This has to be set before either ParseDictionary call, because it bounds the rows
            // they clear.
            MaxRow = 28d;
            // The pair lists are created fresh before parsing, because StoreEntry only appends to
            // them.
            GameState.PairFirsts = CreateList();
            GameState.PairSeconds = CreateList();
            GameState.PairReadings = CreateList();
            // There are three band lists per set, one for each ColumnBand value (0, 1, 2) that
            // StoreEntry can choose.
            for (CursorIndex = 0d; CursorIndex < 3d; CursorIndex++) {
                GameState.HiraganaBandLists.SetValue(CursorIndex, CreateList());
                GameState.KatakanaBandLists.SetValue(CursorIndex, CreateList());
            }
            // Each LoadFileData call sits right before the ParseDictionary that reads DataRows and
            // DataChars. The first set passes entry phase 6 and the second passes phase 5, so each
            // entry is stored into the grids of the set being parsed.
            LoadFileData(StringResolver.LookupString(-1904384694));
            ParseDictionary(GameState.HiraganaBases, GameState.HiraganaSeconds, GameState.HiraganaThirds,
                GameState.HiraganaReadFirst, GameState.HiraganaReadSecond, GameState.HiraganaReadThird, GameState.HiraganaChart.SetTextCell, 6d);
            LoadFileData(StringResolver.LookupString(-1904384599));
            ParseDictionary(GameState.KatakanaBases, GameState.KatakanaSeconds, GameState.KatakanaThirds,
                GameState.KatakanaReadFirst, GameState.KatakanaReadSecond, GameState.KatakanaReadThird, GameState.KatakanaChart.SetTextCell, 5d);
        }
        if (phase == 5d) {
            // Reads the current EntryRow and EntryCol, so this phase only has meaning while
            // ParseDictionary walks the second set.
            StoreEntry(GameState.KatakanaBases, GameState.KatakanaSeconds, GameState.KatakanaReadFirst, GameState.KatakanaReadSecond,
                GameState.KatakanaReadThird, GameState.KatakanaBandLists.GetValue, -1904384632);
        }
        if (phase == 6d) {
            // Same as phase 5, but for the first set's grids, band lists and label key.
            StoreEntry(GameState.HiraganaBases, GameState.HiraganaSeconds, GameState.HiraganaReadFirst, GameState.HiraganaReadSecond,
                GameState.HiraganaReadThird, GameState.HiraganaBandLists.GetValue, -1904384521);
        }
        if (phase == 7d) {
            // IsDesktop is checked first, then IsDirty. If neither is 1, ModeName keeps its
            // earlier value, which starts as null. C# concatenation treats null as empty, so in
            // that case each text below is just its prefix and suffix.
            if (GameState.IsDesktop == 1) {
                ModeName = StringResolver.LookupString(-1904393457);
            } else if (GameState.IsDirty == 1) {
                ModeName = StringResolver.LookupString(-1904393354);
            }
            GameState.TrialTitle = StringResolver.LookupString(-1904384514);
            // Each of these texts is a fixed prefix, then ModeName, then a fixed suffix.
            GameState.TrialBody = StringResolver.LookupString(-1904384535) + ModeName + StringResolver.LookupString(-1904384469);
            GameState.BrowserTrialText = StringResolver.LookupString(-1904384191) + ModeName + StringResolver.LookupString(-1904384123);
            GameState.SoundFolder = StringResolver.LookupString(-1904385758) + ModeName + StringResolver.LookupString(-1904385685);
            GameState.FontName = StringResolver.LookupString(-1904385379) + ModeName + StringResolver.LookupString(-1904385337);
            GameState.SelectionTrialText = StringResolver.LookupString(-1904403339) + ModeName + StringResolver.LookupString(-1904403272);
        }
        if (phase == 14d) {
            SetUpPalettes();
        }
        if (phase == 15d) {
            // The path is drawn additively into Layer1Offset, and then each DrawHalfScale draws
            // the previous layer at half size into the next. Content 1024 wide in Layer1Offset
            // lands 512 wide in Layer2Offset, 256 in Layer3Offset, 128 in Layer4Offset and 64 in
            // Layer5Offset.
            SetRenderTarget(Layer1Offset);
            ClearAlpha(WhiteColor, 0d);
            SetBlendMode(BlendAdditive);
            DrawPath(Layer0Offset, 0d, 0d, 1024d);
            SetBlendMode(BlendNormal);
            // The target is reset before the DrawHalfScale chain because that helper sets its own
            // target and resets it afterwards.
            ResetRenderTarget();
            DrawHalfScale(Layer2Offset, Layer1Offset);
            DrawHalfScale(Layer3Offset, Layer2Offset);
            DrawHalfScale(Layer4Offset, Layer3Offset);
            SetRenderTarget(Layer5Offset);
            ClearAlpha(WhiteColor, 0d);
            // PulseRate is set just before CheckState(ActiveState). The final half-size draw then
            // uses normal blending, unlike the additive DrawHalfScale passes.
            PulseRate = 0.33;
            CheckState(ActiveState);
            DrawSurface(Layer4Offset, 0d, 0d, 0.5, 0.5, 0d, WhiteColor, 1d);
            ResetRenderTarget();
        }
    }

    public override void ResetState()
    {
        // Fixed defaults for this object's properties, with ObjectId 27 and a resolved tag.
        SpriteIndex = -1d;
        Depth = 0d;
        ImageScale = 1d;
        Layer = 0d;
        Progress = 0d;
        MaskIndex = -1d;
        ParentIndex = -1d;
        ObjectId = 27d;
        Tag = StringResolver.LookupString(-1904388701);
    }

    private void LoadCharacterTables()
    {
        // Six sheet sprites of 400 slots each, laid out 20 per row. Each sheet holds 20 rows, and
        // six sheets cover 2400 slots, enough for the 2328 in GlyphCount.
        ItemCount = 6d;
        ColumnCount = 20d;
        RowStride = 400d;
        for (CursorIndex = 0d; CursorIndex < ItemCount; CursorIndex++) {
            // Each sprite name is a prefix, the sheet number, then a suffix.
            GameState.SheetSprites.SetValue(CursorIndex, AddSprite(StringResolver.LookupString(-1904382777) + ToText(CursorIndex) + StringResolver.LookupString(-1904382662), 1, 0, 0, 0, 0));
        }
        for (CursorIndex = 0d; CursorIndex < GameState.GlyphCount; CursorIndex++) {
            // Worked example for slot 2327: sheet 2327 div 400 = 5, offset 2327 - 2000 = 327,
            // column 327 mod 20 = 7, row 327 div 20 = 16.
            GameState.GlyphSheets.SetValue(CursorIndex, GameState.SheetSprites.GetValue(IntDiv(CursorIndex, RowStride)));
            GameState.GlyphColumns.SetValue(CursorIndex, Mod(CursorIndex - IntDiv(CursorIndex, RowStride) * RowStride, ColumnCount));
            GameState.GlyphRows.SetValue(CursorIndex, IntDiv(CursorIndex - IntDiv(CursorIndex, RowStride) * RowStride, ColumnCount));
        }
        // The stroke file is one line with two characters per slot. SubString counts from 1, so
        // slot 3 reads characters 7 and 8.
        StreamHandle = OpenTextFile(StringResolver.LookupString(-1904382681));
        LineText = ReadLine(StreamHandle);
        CloseTextFile(StreamHandle);
        for (CursorIndex = 0d; CursorIndex < GameState.GlyphCount; CursorIndex++) {
            GameState.StrokeCounts.SetValue(CursorIndex, ToReal(SubString(LineText, 1d + CursorIndex * 2d, 2d)));
        }
        // ComboTimer gets one line per slot, then Captions gets one line per KanjiCount slot.
        ReadTextLines(-1904382709, GameState.GlyphCount, GameState.ComboTimer.SetItem);
        ReadTextLines(-1904382616, GameState.KanjiCount, GameState.Captions.SetItem);
        // CursorIndex resumes at KanjiCount after ReadTextLines, so only the slots the file did
        // not cover are blanked. The next two loops then overwrite those 2136..2327 slots in two
        // bands of 96.
        for (; CursorIndex < GameState.GlyphCount; CursorIndex++) {
            GameState.Captions.SetItem(CursorIndex, string.Empty);
        }
        // Slots 2136 to 2231 get one fixed caption and slots 2232 to 2327 get another. Phase 4
        // later overwrites the captions of slots matched by single-code bases with their readings.
        for (CursorIndex = GameState.KanjiCount; CursorIndex < GameState.KanjiCount + GameState.HiraganaCount; CursorIndex++) {
            GameState.Captions.SetItem(CursorIndex, StringResolver.LookupString(-1904393451));
        }
        for (CursorIndex = GameState.KanjiCount + GameState.HiraganaCount; CursorIndex < GameState.KanjiCount + GameState.HiraganaCount + GameState.KatakanaCount; CursorIndex++) {
            GameState.Captions.SetItem(CursorIndex, StringResolver.LookupString(-1904393432));
        }
        // The kind file holds one character per KanjiCount slot. The remaining slots start at 0,
        // and AddKanaRange below replaces all but the last of them with 8 or 9.
        StreamHandle = OpenTextFile(StringResolver.LookupString(-1904382642));
        LineText = ReadLine(StreamHandle);
        CloseTextFile(StreamHandle);
        for (CursorIndex = 0d; CursorIndex < GameState.KanjiCount; CursorIndex++) {
            GameState.GlyphKinds.SetValue(CursorIndex, ToReal(SubString(LineText, 1d + CursorIndex, 1d)));
        }
        for (; CursorIndex < GameState.GlyphCount; CursorIndex++) {
            GameState.GlyphKinds.SetValue(CursorIndex, 0d);
        }
        // Every code below 512 first points at slot GlyphCount - 1, the last one. Any such code
        // the binary file leaves unset keeps that fallback.
        for (CursorIndex = 0d; CursorIndex < 512d; CursorIndex++) {
            GameState.GlyphCodes.SetValue(CursorIndex, GameState.GlyphCount - 1d);
            GameState.GlyphSlots.SetCell(0d, CursorIndex, GameState.GlyphCount - 1d);
        }
        // The first two bytes are skipped before the byte pairs start.
        StreamHandle = OpenFile(StringResolver.LookupString(-1904382573), 0d);
        SeekFile(StreamHandle, 2d);
        // Reads KanjiCount * 2 bytes, one pair per slot. Generator was created with room for
        // 4272 = 2136 * 2 of them.
        for (CursorIndex = 0d; CursorIndex < GameState.KanjiCount * 2d; CursorIndex++) {
            Generator.SetValue(CursorIndex, ReadByte(StreamHandle));
        }
        CloseBinaryFile(StreamHandle);
        for (CursorIndex = 0d; CursorIndex < GameState.KanjiCount; CursorIndex++) {
            // Each code is two bytes, low byte first, so bytes 0x42 and 0x30 give 0x42 + 0x30 *
            // 256 = 12354. The code is then written into GlyphSlots at row code / 32000 and column
            // code % 32000, which gives a reverse lookup from character code to slot. For 12354
            // that is row 0, column 12354.
            TempValue = Generator.GetValue(CursorIndex * 2d) + Generator.GetValue(CursorIndex * 2d + 1d) * 256d;
            GameState.GlyphCodes.SetValue(CursorIndex, TempValue);
            GameState.GlyphSlots.SetCell(IntDiv(TempValue, 32000d), Mod(TempValue, 32000d), CursorIndex);
        }
        // This continues from CursorIndex 2136, left there by the loop above. The first range has
        // 95 codes of kind 8 and fills slots 2136 to 2230. The second has 96 codes of kind 9 and
        // fills slots 2231 to 2326.
        AddKanaRange(12353d, 12447d, 8d);
        AddKanaRange(12448d, 12543d, 9d);
        // After the ranges, CodePoint is 12544 and CursorIndex is 2327, which is GlyphCount - 1.
        // The last slot therefore maps 12544, so the range sizes and GlyphCount must stay in
        // step.
        GameState.GlyphCodes.SetValue(CursorIndex, CodePoint);
        GameState.GlyphSlots.SetCell(IntDiv(CodePoint, 32000d), Mod(CodePoint, 32000d), CursorIndex);
        // Adds an extra reverse entry so that code 45 also leads to slot 2322. GlyphCodes for slot
        // 2322 keeps the code that AddKanaRange set.
        GameState.GlyphSlots.SetCell(0d, 45d, 2322d);
        GameState.Captions.SetItem(2322d, StringResolver.LookupString(-1904387120));
        // The slots of these two codes share one caption. GlyphIndex is used only here, after
        // every code above has its slot.
        GameState.Captions.SetItem(GlyphIndex(12483d), StringResolver.LookupString(-1904393412));
        GameState.Captions.SetItem(GlyphIndex(12387d), StringResolver.LookupString(-1904393412));
        // Each slot's first StrokePoints entry starts at -199.
        for (CursorIndex = 0d; CursorIndex < GameState.GlyphCount; CursorIndex++) {
            GameState.StrokePoints.SetEntry(CursorIndex, 0d, -199d);
        }
        // Flags are first cleared for every slot, so only the SmallKana slots end at 1.
        for (CursorIndex = 0d; CursorIndex < GameState.GlyphCount; CursorIndex++) {
            GameState.IsSmallKana.SetValue(CursorIndex, 0d);
        }
        foreach (double kana in SmallKana) {
            GameState.IsSmallKana.SetValue(GlyphIndex(kana), 1d);
        }
        // Map holds one file at a time, and each ReadWideLines call replaces it, so each
        // ParseLines has to follow its own read. The reading grids also get the sheet, column and
        // row for each code.
        ReadWideLines(-1904382579);
        ParseLines(GameState.FirstReadingCodes, GameState.FirstReadingGlyphs, GameState.FirstReadingSheets, GameState.FirstReadingColumns, GameState.FirstReadingRows);
        ReadWideLines(-1904382505);
        ParseLines(GameState.SecondReadingCodes, GameState.SecondReadingGlyphs, GameState.SecondReadingSheets, GameState.SecondReadingColumns, GameState.SecondReadingRows);
        // Two order lists, each filled with KanjiCount numbers.
        GameState.KanjiOrderA = CreateList();
        ReadNumberList(-1904382407, GameState.KanjiOrderA);
        GameState.KanjiOrderB = CreateList();
        ReadNumberList(-1904382433, GameState.KanjiOrderB);
    }

    /// <summary>
    /// Builds KanaSounds, registers it and every WordSounds entry into one group, then preloads. It
    /// needs phase 2 to have filled WordSounds for every index below WordCount.
    /// </summary>
    private void RegisterResources()
    {
        GameState.KanaSounds = CreateList();
        foreach (int key in EmitterKeys) {
            ListAdd(GameState.KanaSounds, (CellValue)StringResolver.LookupString(key));
        }
        string group = StringResolver.LookupString(-1904387602);
        // On the matching platform, the sound names are used unchanged as resource names.
        // Otherwise the kana names get a resolved prefix, the word names pass through ReplaceAll,
        // and seven extra resources with flag 1 are added.
        if (GameState.Platform == StringResolver.LookupString(-1904386776)) {
            for (CursorIndex = 0d; CursorIndex < ListSize(GameState.KanaSounds); CursorIndex++) {
                // In both branches, a kana sound's file is a fixed prefix plus its name.
                RegisterResource(group, ListGet(GameState.KanaSounds, CursorIndex),
                    (string)((CellValue)StringResolver.LookupString(-1904393621) + ListGet(GameState.KanaSounds, CursorIndex)), (CellValue)0d);
            }
            for (CursorIndex = 0d; CursorIndex < GameState.WordCount; CursorIndex++) {
                // Here the word resource name gets a prefix, and the file is the plain WordSounds
                // entry.
                RegisterResource(group, (CellValue)(StringResolver.LookupString(-1904383524) + GameState.WordSounds.GetItem(CursorIndex)),
                    GameState.WordSounds.GetItem(CursorIndex), (CellValue)0d);
            }
        } else {
            for (CursorIndex = 0d; CursorIndex < ListSize(GameState.KanaSounds); CursorIndex++) {
                RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383537) + ListGet(GameState.KanaSounds, CursorIndex),
                    (string)((CellValue)StringResolver.LookupString(-1904393621) + ListGet(GameState.KanaSounds, CursorIndex)), (CellValue)0d);
            }
            for (CursorIndex = 0d; CursorIndex < GameState.WordCount; CursorIndex++) {
                RegisterResource(group,
                    (CellValue)ReplaceAll(GameState.WordSounds.GetItem(CursorIndex), StringResolver.LookupString(-1904393523), StringResolver.LookupString(-1904387120)),
                    GameState.WordSounds.GetItem(CursorIndex), (CellValue)0d);
            }
            RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383433), StringResolver.LookupString(-1904388888), (CellValue)1d);
            RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383456), StringResolver.LookupString(-1904388904), (CellValue)1d);
            RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383469), StringResolver.LookupString(-1904388812), (CellValue)1d);
            RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383485), StringResolver.LookupString(-1904388837), (CellValue)1d);
            RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383375), StringResolver.LookupString(-1904388743), (CellValue)1d);
            RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383392), StringResolver.LookupString(-1904388780), (CellValue)1d);
            RegisterResource(group, (CellValue)StringResolver.LookupString(-1904383405), StringResolver.LookupString(-1904388794), (CellValue)1d);
        }
        PreloadGroup(StringResolver.LookupString(-1904387473));
    }

    /// <summary>
    /// Loads per-word tables, all indexed 0 to WordCount - 1, then builds the two letter indexes
    /// and the timer texts. The three ReadTextLines files each need at least WordCount lines, in
    /// the same word order.
    /// </summary>
    private void LoadVocabulary()
    {
        ReadTextLines(-1904383393, GameState.WordCount, GameState.Headwords.SetItem);
        ReadTextLines(-1904383328, GameState.WordCount, GameState.WordSounds.SetItem);
        ReadTextLines(-1904383353, GameState.WordCount, GameState.DebugTexts.SetItem);
        // A one-line file with two characters per word. CursorIndex steps by 2 and the word index
        // is half of it, so word 5 uses CursorIndex 10 and reads characters 11 and 12.
        StreamHandle = OpenTextFile(StringResolver.LookupString(-1904383249));
        LineText = ReadLine(StreamHandle);
        CloseTextFile(StreamHandle);
        for (CursorIndex = 0d; CursorIndex < GameState.WordCount * 2d; CursorIndex += 2d) {
            GameState.TutorialTimer.SetValue(CursorIndex / 2d, ToReal(SubString(LineText, 1d + CursorIndex, 2d)));
        }
        // These ParseLines calls pass no sheet grids, so only codes and slots are kept.
        ReadWideLines(-1904383182);
        ParseLines(GameState.WordKanaCodes, GameState.WordKanaGlyphs);
        ReadWideLines(-1904383187);
        ParseLines(GameState.WordKanjiCodes, GameState.WordKanjiGlyphs);
        // For letters A to Z, IndexEntry can produce slots up to 25 + 26 * 26 + 26 * 676 = 18277,
        // so rows 0 to 18277 cover every such slot. Row 20500, which every indexed entry also goes
        // into, has its counters cleared separately.
        for (CursorIndex = 0d; CursorIndex < 18278d; CursorIndex++) {
            GameState.IndexCounts.SetCell(CursorIndex, 0d, 0d);
            GameState.IndexCounts.SetCell(CursorIndex, 1d, 0d);
        }
        GameState.IndexCounts.SetCell(20500d, 0d, 0d);
        GameState.IndexCounts.SetCell(20500d, 1d, 0d);
        // Headwords go into column 0, with their own word index as the value.
        for (CursorIndex = 0d; CursorIndex < GameState.WordCount; CursorIndex++) {
            EntryText = GameState.Headwords.GetItem(CursorIndex);
            IndexEntry(GameState.HeadwordIndex, 0d, CursorIndex);
        }
        StreamHandle = OpenTextFile(StringResolver.LookupString(-1904383110));
        // The search file alternates a term line and a word id line, so each record takes two
        // reads.
        for (CursorIndex = 0d; CursorIndex < GameState.WordCount; CursorIndex++) {
            GameState.SearchTerms.SetItem(CursorIndex, ReadLine(StreamHandle));
            AdvanceLine(StreamHandle);
            GameState.SearchWordIds.SetValue(CursorIndex, ToReal(ReadLine(StreamHandle)));
            AdvanceLine(StreamHandle);
        }
        CloseTextFile(StreamHandle);
        // Search terms go into column 1 with the id read from the file, so several terms can point
        // to one word.
        for (CursorIndex = 0d; CursorIndex < GameState.WordCount; CursorIndex++) {
            EntryText = GameState.SearchTerms.GetItem(CursorIndex);
            IndexEntry(GameState.SearchIndex, 1d, GameState.SearchWordIds.GetValue(CursorIndex));
        }
        // KindNames 0 to 6 are a prefix plus the digit, and entry 7 gets its own text.
        for (CursorIndex = 0d; CursorIndex < 7d; CursorIndex++) {
            GameState.KindNames.SetItem(CursorIndex, StringResolver.LookupString(-1904383138) + ToText(CursorIndex));
        }
        GameState.KindNames.SetItem(7d, StringResolver.LookupString(-1904383159));
        // All 25 IdleTimer slots start with a default text. Slots 5, 6, 9 and 18 then get their
        // own text, and every slot still equal to the default takes the TimeoutTimer text with the
        // same index.
        for (CursorIndex = 0d; CursorIndex < 25d; CursorIndex++) {
            GameState.IdleTimer.SetItem(CursorIndex, StringResolver.LookupString(-1904383045));
        }
        for (CursorIndex = 0d; CursorIndex < TimeoutKeys.Length; CursorIndex++) {
            GameState.TimeoutTimer.SetItem(CursorIndex, StringResolver.LookupString(TimeoutKeys[(int)CursorIndex]));
        }
        GameState.IdleTimer.SetItem(5d, StringResolver.LookupString(-1904383026));
        GameState.IdleTimer.SetItem(6d, StringResolver.LookupString(-1904384994));
        GameState.IdleTimer.SetItem(9d, StringResolver.LookupString(-1904384918));
        GameState.IdleTimer.SetItem(18d, StringResolver.LookupString(-1904384713));
        for (CursorIndex = 0d; CursorIndex < 25d; CursorIndex++) {
            if (GameState.IdleTimer.GetItem(CursorIndex) == StringResolver.LookupString(-1904383045)) {
                GameState.IdleTimer.SetItem(CursorIndex, GameState.TimeoutTimer.GetItem(CursorIndex));
            }
        }
    }

    /// <summary>
    /// Fills the color tables. Several entries are derived from others, so the order of the
    /// assignments matters.
    /// </summary>
    private void SetUpPalettes()
    {
        GameState.ShadowColor = MakeColor(32d, 96d, 127d);
        GameState.BorderColor = MakeColor(160d, 224d, 255d);
        GameState.BackgroundColor = MakeColor(224d, 224d, 192d);
        GameState.ForegroundColor = MakeColor(48d, 144d, 80d);
        GameState.SelectionColor = MakeColor(32d, 128d, 64d);
        GameState.HoverColor = MakeColor(16d, 112d, 48d);
        GameState.ArrowColors.SetColor(0d, MakeColor(64d, 64d, 64d));
        GameState.ArrowColors.SetColor(1d, MakeColor(192d, 192d, 192d));
        GameState.TrailPalette.SetColor(0d, MakeColor(192d, 192d, 192d));
        GameState.TrailPalette.SetColor(1d, MakeColor(255d, 255d, 255d));
        GameState.TerrainPalette.SetColor(0d, MakeColor(240d, 96d, 48d));
        GameState.TerrainPalette.SetColor(1d, MakeColor(240d, 240d, 72d));
        GameState.TerrainPalette.SetColor(2d, MakeColor(0d, 128d, 240d));
        GameState.TerrainPalette.SetColor(3d, MakeColor(128d, 240d, 0d));
        // Slots 4 to 10 share one light gray.
        for (CursorIndex = 4d; CursorIndex < 11d; CursorIndex++) {
            GameState.TerrainPalette.SetColor(CursorIndex, MakeColor(224d, 224d, 224d));
        }
        // Each water color mixes its terrain color with white at 0.5, so TerrainPalette has to be
        // complete first.
        for (CursorIndex = 0d; CursorIndex < 11d; CursorIndex++) {
            GameState.WaterPalette.SetColor(CursorIndex, MergeColor(GameState.TerrainPalette.GetColor(CursorIndex), WhiteColor, 0.5));
        }
        // This one factor gives four base colors a lighter partner by mixing each one with white.
        ShadeFactor = 0.66;
        GameState.ErrorColor = MakeColor(255d, 0d, 128d);
        GameState.DisabledColor = MergeColor(GameState.ErrorColor, WhiteColor, ShadeFactor);
        GameState.WarningColor = MakeColor(255d, 128d, 0d);
        GameState.SuccessColor = MergeColor(GameState.WarningColor, WhiteColor, ShadeFactor);
        GameState.InfoColor = MakeColor(128d, 0d, 255d);
        GameState.GridColor = MergeColor(GameState.InfoColor, WhiteColor, ShadeFactor);
        GameState.TextColor = MakeColor(96d, 96d, 96d);
        GameState.LinkColor = MergeColor(GameState.TextColor, WhiteColor, ShadeFactor);
        // Named channel levels used by the KindColors pairs below.
        ChannelLow = 32d;
        ChannelMid = 96d;
        ChannelHigh = 176d;
        ChannelMax = 240d;
        ChannelSoft = 64d;
        ChannelBright = 160d;
        ChannelFull = 255d;
        ChannelAlpha = 255d;
        // KindColors pairs index k (0 to 7) with k + 8. Both colors in a pair follow the same
        // channel pattern, and the lower index uses the higher levels.
        GameState.KindColors.SetColor(0d, MakeColor(255d, 224d, 96d));
        GameState.KindColors.SetColor(8d, MakeColor(255d, 128d, 0d));
        GameState.KindColors.SetColor(1d, MakeColor(ChannelMax, ChannelMax, ChannelMid));
        GameState.KindColors.SetColor(9d, MakeColor(ChannelHigh, ChannelHigh, ChannelLow));
        GameState.KindColors.SetColor(2d, MakeColor(ChannelBright, ChannelAlpha, ChannelBright));
        GameState.KindColors.SetColor(10d, MakeColor(ChannelSoft, ChannelAlpha, ChannelSoft));
        GameState.KindColors.SetColor(3d, MakeColor(ChannelMax, ChannelMid, ChannelMax));
        GameState.KindColors.SetColor(11d, MakeColor(ChannelHigh, ChannelLow, ChannelHigh));
        GameState.KindColors.SetColor(4d, MakeColor(ChannelAlpha, ChannelBright, ChannelBright));
        GameState.KindColors.SetColor(12d, MakeColor(ChannelAlpha, ChannelSoft, ChannelSoft));
        GameState.KindColors.SetColor(5d, MakeColor(ChannelMid, ChannelMax, ChannelMax));
        GameState.KindColors.SetColor(13d, MakeColor(ChannelLow, ChannelHigh, ChannelHigh));
        GameState.KindColors.SetColor(6d, MakeColor(ChannelBright, ChannelBright, ChannelAlpha));
        GameState.KindColors.SetColor(14d, MakeColor(ChannelSoft, ChannelSoft, ChannelAlpha));
        GameState.KindColors.SetColor(7d, MakeColor(192d, 192d, 192d));
        GameState.KindColors.SetColor(15d, MakeColor(144d, 144d, 144d));
        HighlightColor = MakeColor(160d, 224d, 255d);
        // Each lower index is mixed with HighlightColor at 0.333 and each upper index at 0.171717.
        // This runs only after all sixteen colors are set.
        for (CursorIndex = 0d; CursorIndex < 8d; CursorIndex++) {
            GameState.KindColors.SetColor(CursorIndex, MergeColor(GameState.KindColors.GetColor(CursorIndex), HighlightColor, 0.333));
            GameState.KindColors.SetColor(CursorIndex + 8d, MergeColor(GameState.KindColors.GetColor(CursorIndex + 8d), HighlightColor, 0.171717));
        }
        // Each mid color lies halfway between the two colors of its pair, taken after that
        // adjustment.
        for (CursorIndex = 0d; CursorIndex < 8d; CursorIndex++) {
            GameState.KindMidColors.SetColor(CursorIndex, MergeColor(GameState.KindColors.GetColor(CursorIndex), GameState.KindColors.GetColor(CursorIndex + 8d), 0.5));
        }
        ToneHigh = 255d;
        ToneMid = 170d;
        ToneLow = 85d;
        ToneDark = 42d;
        // Fifteen fixed colors built from the four tone levels.
        Color[] menuColors = new Color[] {
            MakeColor(ToneHigh, ToneDark, ToneDark),
            MakeColor(ToneDark, ToneHigh, ToneDark),
            MakeColor(ToneDark, ToneDark, ToneHigh),
            MakeColor(ToneMid, ToneLow, ToneDark),
            MakeColor(ToneDark, ToneMid, ToneLow),
            MakeColor(ToneLow, ToneDark, ToneMid),
            MakeColor(ToneMid, ToneDark, ToneLow),
            MakeColor(ToneLow, ToneMid, ToneDark),
            MakeColor(ToneDark, ToneLow, ToneMid),
            MakeColor(ToneMid, ToneDark, ToneMid),
            MakeColor(ToneDark, ToneMid, ToneMid),
            MakeColor(ToneMid, ToneMid, ToneDark),
            MakeColor(ToneHigh, ToneMid, ToneDark),
            MakeColor(ToneDark, ToneHigh, ToneMid),
            MakeColor(ToneMid, ToneDark, ToneHigh)
        };
        // The 15 colors repeat for CursorIndex 0, 15, 30 and 45, so MenuPalette gets entries 0 to
        // 59. The bound of 50 is only checked at the start of each block.
        for (CursorIndex = 0d; CursorIndex < 50d; CursorIndex += 15d) {
            for (int i = 0; i < menuColors.Length; i++) {
                GameState.MenuPalette.SetColor(CursorIndex + i, menuColors[i]);
            }
        }
    }

    /// <summary>
    /// Reads count lines from the resolved file and passes each line, with its index, to store. It
    /// leaves CursorIndex equal to count, which LoadCharacterTables relies on when it blanks the
    /// captions past KanjiCount.
    /// </summary>
    private void ReadTextLines(int fileKey, double count, Action<double, string> store)
    {
        StreamHandle = OpenTextFile(StringResolver.LookupString(fileKey));
        for (CursorIndex = 0d; CursorIndex < count; CursorIndex++) {
            store(CursorIndex, ReadLine(StreamHandle));
            AdvanceLine(StreamHandle);
        }
        CloseTextFile(StreamHandle);
    }

    /// <summary>
    /// Reads one number per line for KanjiCount lines.
    /// </summary>
    private void ReadNumberList(int fileKey, double list)
    {
        // Appends rather than writing by index, so the list has to start empty.
        // LoadCharacterTables creates each list right before the call.
        StreamHandle = OpenTextFile(StringResolver.LookupString(fileKey));
        for (CursorIndex = 0d; CursorIndex < GameState.KanjiCount; CursorIndex++) {
            ListAdd(list, (CellValue)ToReal(ReadLine(StreamHandle)));
            AdvanceLine(StreamHandle);
        }
        CloseTextFile(StreamHandle);
    }

    /// <summary>
    /// Assigns the inclusive code range first to last to consecutive slots, starting at the current
    /// CursorIndex, and writes the kind, code and reverse lookup for each. It leaves CursorIndex
    /// one past the last slot written and CodePoint at last + 1, and the caller uses both
    /// afterwards.
    /// </summary>
    private void AddKanaRange(double first, double last, double kind)
    {
        for (CodePoint = first; CodePoint <= last; CodePoint++) {
            GameState.GlyphKinds.SetValue(CursorIndex, kind);
            GameState.GlyphCodes.SetValue(CursorIndex, CodePoint);
            GameState.GlyphSlots.SetCell(IntDiv(CodePoint, 32000d), Mod(CodePoint, 32000d), CursorIndex);
            CursorIndex++;
        }
    }

    // Splits a UTF-16 file into rows of bytes; each row ends after its CR LF pair.
    private void ReadWideLines(int fileKey)
    {
        // Limit is the row being filled, and CodePoint is the byte position within it.
        Limit = 0d;
        CodePoint = 0d;
        MatchState = 0d;
        StreamHandle = OpenFile(StringResolver.LookupString(fileKey), 0d);
        // Skips the first two bytes, as the reader of the code file does.
        SeekFile(StreamHandle, 2d);
        CursorIndex = 0d;
        while (FilePosition(StreamHandle) < FileSize(StreamHandle)) {
            CurrentByte = ReadByte(StreamHandle);
            // Every byte is stored, including the line break bytes themselves.
            Map.SetCell(Limit, CodePoint, CurrentByte);
            // MatchState walks the byte sequence 13, 0, 10, 0. Any byte that does not continue the
            // sequence resets the state to 0.
            if (CurrentByte == 13d && MatchState == 0d) {
                MatchState++;
            } else if (CurrentByte == 0d && MatchState == 1d) {
                MatchState++;
            } else if (CurrentByte == 10d && MatchState == 2d) {
                MatchState++;
            } else if (CurrentByte == 0d && MatchState == 3d) {
                // After the fourth byte, -999 is written just past it, the row advances, and
                // CodePoint becomes -1 so that the increment below starts the new row at 0. A row
                // holding two characters and then the break has bytes in columns 0 to 7 and -999
                // in column 8.
                MatchState = 0d;
                Map.SetCell(Limit, CodePoint + 1d, -999d);
                Limit++;
                CodePoint = -1d;
            } else {
                MatchState = 0d;
            }
            CodePoint++;
            CursorIndex++;
        }
        // Closes the last row, and a row starting with -999 after it marks the end for ParseLines.
        // If the file ends with a line break, the last row is already empty and itself stops
        // ParseLines.
        Map.SetCell(Limit, CodePoint, -999d);
        Map.SetCell(Limit + 1d, 0d, -999d);
        CloseBinaryFile(StreamHandle);
    }

    /// <summary>
    /// Turns each Map row into codes and glyph slots, one per byte pair, and optionally into sheet
    /// positions. The three optional grids go together: passing sprites requires columns and rows
    /// as well.
    /// </summary>
    private void ParseLines(ShortGrid codes, ShortGrid glyphs, ShortGrid sprites = null, ShortGrid columns = null, ShortGrid rows = null)
    {
        // Rows are read until one starts with -999. Within a row, bytes are read two at a time,
        // stopping when the low-byte cell holds -999.
        for (Limit = 0d; Map.GetCell(Limit, 0d) != -999d; Limit++) {
            for (CursorIndex = 0d; Map.GetCell(Limit, CursorIndex) != -999d; CursorIndex += 2d) {
                double code = Map.GetCell(Limit, CursorIndex) + Map.GetCell(Limit, CursorIndex + 1d) * 256d;
                GlyphId = GlyphIndex(code);
                codes.SetCell(Limit, CursorIndex / 2d, code);
                glyphs.SetCell(Limit, CursorIndex / 2d, GlyphId);
                if (sprites != null) {
                    sprites.SetCell(Limit, CursorIndex / 2d, GameState.GlyphSheets.GetValue(GlyphId));
                    // Column and row are scaled by 64 from the values LoadCharacterTables stored.
                    columns.SetCell(Limit, CursorIndex / 2d, GameState.GlyphColumns.GetValue(GlyphId) * 64d);
                    rows.SetCell(Limit, CursorIndex / 2d, GameState.GlyphRows.GetValue(GlyphId) * 64d);
                }
            }
            // The glyph row ends two pairs before the data ends, which drops the two line-break
            // code units. In the earlier example, four pairs put the terminator at position 2. Max
            // keeps the position at 0 for rows shorter than two pairs.
            glyphs.SetCell(Limit, Max(0d, CursorIndex / 2d - 2d), -999d);
        }
        // Marks the row after the last one as empty.
        glyphs.SetCell(Limit, 0d, -999d);
        // Rows from KanjiCount up to GlyphCount are marked empty so that leftover data past
        // that point is not read as lines.
        for (Limit = GameState.KanjiCount; Limit < GameState.GlyphCount; Limit++) {
            glyphs.SetCell(Limit, 0d, -999d);
        }
    }

    /// <summary>
    /// Adds value to target under up to four slots: row 20500, the slot of the first letter, the
    /// slot of the first two letters and the slot of the first three letters.
    /// </summary>
    private void IndexEntry(ShortGrid target, double column, double value)
    {
        // Upper-cases EntryText and removes two resolved strings before the letters are read.
        Syllable = ReplaceAll(ToUpper(EntryText), StringResolver.LookupString(-1904386592), string.Empty);
        Syllable = ReplaceAll(Syllable, StringResolver.LookupString(-1904383118), string.Empty);
        // CharAt counts from 1. The lead is the first letter's offset from 65, the second letter
        // adds (offset + 1) * 26, and the third adds (offset + 1) * 676. For CAT the parts are 2,
        // 26 and 20 * 676 = 13520, giving slots 2, 28 and 13548.
        LeadIndex = Ord(CharAt(Syllable, 1d)) - 65d;
        MedialIndex = (1d + (Ord(CharAt(Syllable, 2d)) - 65d)) * 26d;
        if (CharAt(Syllable, 2d) == StringResolver.LookupString(-1904386592)) {
            MedialIndex = -1d;
        }
        FinalIndex = (1d + (Ord(CharAt(Syllable, 3d)) - 65d)) * 676d;
        if (CharAt(Syllable, 3d) == StringResolver.LookupString(-1904386592)) {
            FinalIndex = -1d;
        }
        // An entry whose first character is below 65 gives a negative lead and is not indexed at
        // all.
        if (LeadIndex >= 0d) {
            SlotIndex = 20500d;
            AddToAtlas(target, column, value);
            SlotIndex = LeadIndex;
            AddToAtlas(target, column, value);
            // The length tests use EntryText, not Syllable, and the 20000 bound keeps the deeper
            // slots below row 20500.
            if (StringLength(EntryText) > 1 && MedialIndex >= 0d && MedialIndex < 20000d) {
                SlotIndex = LeadIndex + MedialIndex;
                AddToAtlas(target, column, value);
            }
            if (StringLength(EntryText) > 2 && FinalIndex >= 0d && FinalIndex < 20000d) {
                SlotIndex = LeadIndex + MedialIndex + FinalIndex;
                AddToAtlas(target, column, value);
            }
        }
    }

    /// <summary>
    /// Columns 0 and 1 keep separate counters per slot, matching the headword and search indexes.
    /// </summary>
    private void AddToAtlas(ShortGrid target, double column, double value)
    {
        // The counter in IndexCounts is the next free position for that slot. The value is
        // stored there and the counter moves up by one, so entries keep the order they were
        // indexed in.
        target.SetCell(SlotIndex, GameState.IndexCounts.GetCell(SlotIndex, column), value);
        GameState.IndexCounts.SetCell(SlotIndex, column, GameState.IndexCounts.GetCell(SlotIndex, column) + 1d);
    }

    /// <summary>
    /// Clears the grids, then walks DataRows and DataChars cell by cell. It captures up to three
    /// base codes and up to three reading codes per entry, and calls HandlePhase(entryPhase) at
    /// each entry end. A second pass turns the captured reading codes into text through
    /// storeReading.
    /// </summary>
    private void ParseDictionary(ShortGrid bases, ShortGrid seconds, ShortGrid thirds, ShortGrid readFirst, ShortGrid readSecond, ShortGrid readThird, Action<double, double, string> storeReading, double entryPhase)
    {
        // Clears MaxRow + 1 rows of six columns in every grid and blanks the matching reading
        // texts.
        for (RowIndex = 0d; RowIndex < MaxRow + 1d; RowIndex++) {
            for (ColIndex = 0d; ColIndex < 6d; ColIndex++) {
                bases.SetCell(ColIndex, RowIndex, -999d);
                seconds.SetCell(ColIndex, RowIndex, -999d);
                thirds.SetCell(ColIndex, RowIndex, -999d);
                readFirst.SetCell(ColIndex, RowIndex, -999d);
                readSecond.SetCell(ColIndex, RowIndex, -999d);
                readThird.SetCell(ColIndex, RowIndex, -999d);
                storeReading(ColIndex, RowIndex, string.Empty);
            }
        }
        // Code 40 starts base capture, 47 switches to reading capture, 41 ends reading capture and
        // 32 ends the entry. Each state starts at 0 on its marker and is raised at the end of that
        // step, so the next three codes land in the first, second and third grid. For 40, b1, b2,
        // 47, r1, 41, 32 the cell gets bases b1, seconds b2 and readFirst r1.
        OpenState = -1d;
        CloseState = -1d;
        EntryRow = 0d;
        for (RowIndex = 0d; DataRows.GetCell(RowIndex, 0d) != -999d; RowIndex++) {
            EntryCol = 0d;
            for (ColIndex = 0d; DataRows.GetCell(RowIndex, ColIndex) != -999d; ColIndex++) {
                CharCode = DataChars.GetCell(RowIndex, ColIndex);
                if (CharCode == 40d) {
                    OpenState = 0d;
                    // The 32 placeholder stays when 47 or 32 directly follows 40, and StoreEntry
                    // then skips the band list for that cell.
                    bases.SetCell(EntryRow, EntryCol, 32d);
                } else if (CharCode == 47d) {
                    OpenState = -1d;
                    CloseState = 0d;
                } else if (CharCode == 41d) {
                    CloseState = -1d;
                } else if (CharCode == 32d) {
                    // HandlePhase runs before the states are reset. StoreEntry changes CharCode
                    // and LineText, but with both states at -1 nothing later in this step reads
                    // them.
                    HandlePhase(entryPhase);
                    EntryCol++;
                    CloseState = -1d;
                    OpenState = -1d;
                }
                if (CloseState != -1d) {
                    if (CloseState == 1d) {
                        readFirst.SetCell(EntryRow, EntryCol, CharCode);
                    } else if (CloseState == 2d) {
                        readSecond.SetCell(EntryRow, EntryCol, CharCode);
                    } else if (CloseState == 3d) {
                        readThird.SetCell(EntryRow, EntryCol, CharCode);
                    }
                    CloseState++;
                }
                if (OpenState != -1d) {
                    if (OpenState == 1d) {
                        bases.SetCell(EntryRow, EntryCol, CharCode);
                    } else if (OpenState == 2d) {
                        seconds.SetCell(EntryRow, EntryCol, CharCode);
                    } else if (OpenState == 3d) {
                        thirds.SetCell(EntryRow, EntryCol, CharCode);
                    }
                    OpenState++;
                }
            }
            // Each data row is one row of entries, and EntryCol restarts at 0 for it.
            EntryRow++;
        }
        // Builds each cell's reading text from up to three captured codes, skipping any that hold
        // -999.
        for (RowIndex = 0d; bases.GetCell(RowIndex, 0d) != -999d; RowIndex++) {
            for (ColIndex = 0d; bases.GetCell(RowIndex, ColIndex) != -999d; ColIndex++) {
                LineText = string.Empty;
                CharCode = readFirst.GetCell(RowIndex, ColIndex);
                if (CharCode != -999d) {
                    LineText += Chr(CharCode);
                }
                CharCode = readSecond.GetCell(RowIndex, ColIndex);
                if (CharCode != -999d) {
                    LineText += Chr(CharCode);
                }
                CharCode = readThird.GetCell(RowIndex, ColIndex);
                if (CharCode != -999d) {
                    LineText += Chr(CharCode);
                }
                storeReading(RowIndex, ColIndex, LineText);
            }
        }
    }

    /// <summary>
    /// Runs once per entry, through phase 5 or 6, on the cell at EntryRow and EntryCol. It builds
    /// the reading text and uses it either as a caption or as a pair record, then adds a band label
    /// for the cell.
    /// </summary>
    private void StoreEntry(ShortGrid bases, ShortGrid seconds, ShortGrid readFirst, ShortGrid readSecond, ShortGrid readThird, Func<double, double> bandList, int labelKey)
    {
        LineText = string.Empty;
        // The reading text stays empty when no first reading was captured.
        if (readFirst.GetCell(EntryRow, EntryCol) != -999d) {
            CharCode = readFirst.GetCell(EntryRow, EntryCol);
            if (CharCode != -999d) {
                LineText += Chr(CharCode);
            }
            CharCode = readSecond.GetCell(EntryRow, EntryCol);
            if (CharCode != -999d) {
                LineText += Chr(CharCode);
            }
            CharCode = readThird.GetCell(EntryRow, EntryCol);
            if (CharCode != -999d) {
                LineText += Chr(CharCode);
            }
        }
        // A single-character base gets its reading copied into the text of the slot whose code
        // matches it. Only slots from KanjiCount onward are searched, and only the first match
        // is updated.
        if (bases.GetCell(EntryRow, EntryCol) != -999d && seconds.GetCell(EntryRow, EntryCol) == -999d) {
            for (CursorIndex = GameState.KanjiCount; CursorIndex < GameState.GlyphCount; CursorIndex++) {
                if (GameState.GlyphCodes.GetValue(CursorIndex) == bases.GetCell(EntryRow, EntryCol)) {
                    GameState.Captions.SetItem(CursorIndex, LineText);
                    break;
                }
            }
        }
        // A base with a second code becomes a pair. The slots of both codes and the reading go
        // into the three pair lists at the same position.
        if (bases.GetCell(EntryRow, EntryCol) != -999d && seconds.GetCell(EntryRow, EntryCol) != -999d) {
            ListAdd(GameState.PairFirsts, (CellValue)GlyphIndex(bases.GetCell(EntryRow, EntryCol)));
            ListAdd(GameState.PairSeconds, (CellValue)GlyphIndex(seconds.GetCell(EntryRow, EntryCol)));
            ListAdd(GameState.PairReadings, (CellValue)LineText);
        }
        // Band 0 covers columns 0 to 9, band 1 columns 10 to 15, and band 2 column 16 onward. The
        // label is a resolved prefix, then EntryRow * 30 + EntryCol, a separator and the band. Row
        // 2, column 12 gives 72 and band 1.
        if (bases.GetCell(EntryRow, EntryCol) != 32d) {
            if (EntryCol < 10d) {
                ColumnBand = 0d;
            } else if (EntryCol < 16d) {
                ColumnBand = 1d;
            } else {
                ColumnBand = 2d;
            }
            ListAdd(bandList(ColumnBand), (CellValue)(StringResolver.LookupString(labelKey) + ToText(EntryRow * 30d + EntryCol) + StringResolver.LookupString(-1904393637) + ToText(ColumnBand)));
        }
    }

    /// <summary>
    /// Clears the target to transparent, then draws the source at half size, additively, at the
    /// origin. It restores normal blending and the default target afterwards, so callers continue
    /// from that state.
    /// </summary>
    private void DrawHalfScale(double target, double source)
    {
        SetRenderTarget(target);
        ClearAlpha(WhiteColor, 0d);
        SetBlendMode(BlendAdditive);
        DrawSurface(source, 0d, 0d, 0.5, 0.5, 0d, WhiteColor, 1d);
        SetBlendMode(BlendNormal);
        ResetRenderTarget();
    }
}
