/// <summary>
/// Runs a four-tab screen: tabs 0 and 1 show five-row glyph charts from HiraganaChart and
/// KatakanaChart with a horizontal slider, tab 2 shows a paged grid of glyph tiles read through
/// ColorChoice, and tab 3 narrows a word list with three letter slots. Initialize lays out colors,
/// tab sparks, chart cell positions and slider stops once. ProcessInput reads the mouse when
/// MouseMode is 1 and buttons otherwise, and turns them into selection changes or a pending
/// ScrollDelta. Activate calls HandlePhase(5), which draws the frame and hands off to phase 2 or 3
/// for tabs 2 and 3; phases 6, 7, 12 and 13 move selections, 14 plays a voice clip and 15 turns
/// ArgA/ArgB/ArgC into CurrentTableIndex. Drawing records what the mouse hovers in the Pending*
/// fields for ProcessInput to commit, and every method reuses shared scratch fields such as
/// ScratchX, LoopIndex and ArgA.
/// </summary>
public sealed class GameScreen2 : GameObject {
	/// <summary>
	/// Palette filled in Initialize: each of the four base colors has a highlight blended toward
	/// white by HighlightFactor, and SelectedGrey is the grey highlight drawn behind the selected
	/// letter and word row.
	/// </summary>
	public Microsoft.Xna.Framework.Color GreyColor;
	public Microsoft.Xna.Framework.Color GreyHighlight;
	public Microsoft.Xna.Framework.Color SelectedGrey;
	public Microsoft.Xna.Framework.Color LightGreyColor;
	public Microsoft.Xna.Framework.Color MagentaColor;
	public Microsoft.Xna.Framework.Color OrangeColor;
	public Microsoft.Xna.Framework.Color MagentaHighlight;
	public Microsoft.Xna.Framework.Color OrangeHighlight;
	public Microsoft.Xna.Framework.Color VioletColor;
	public Microsoft.Xna.Framework.Color VioletHighlight;
	/// <summary>
	/// Per-spark tint chosen on each phase-5 draw: white by default, the SelectedColors entry while
	/// the mouse is over that tab's cell, and the NormalColors entry for the active tab, which wins
	/// because it is tested last.
	/// </summary>
	public Microsoft.Xna.Framework.Color ActiveColor;
	/// <summary>
	/// Refreshed from GameState.BorderColor on every phase-5 draw and passed as the first two
	/// colors of the background gradient; ShadowEdgeColor supplies the other two.
	/// </summary>
	public Microsoft.Xna.Framework.Color ShadowColor;
	public Microsoft.Xna.Framework.Color ShadowEdgeColor;

	/// <summary>
	/// Header text drawn on tab 3 left of centre, and only in mouse mode.
	/// </summary>
	public string HudTitle;

	/// <summary>
	/// Scratch text: the letter label of each tab-3 column row, then the reading shown under each
	/// kana glyph when ModeToggle is 1.
	/// </summary>
	public string GlyphText;

	/// <summary>
	/// Set from stroke counts: one lookup string when the count is exactly 1, another when it is
	/// above 1; for a count of 0 or -1 it keeps whichever string was set last.
	/// </summary>
	public string StatusSuffix;

	/// <summary>
	/// Copied from X in Initialize and again at the start of every phase-5 draw; each on-screen
	/// position adds OriginX (and OriginY), so the whole screen moves with the object.
	/// </summary>
	public double OriginX;

	public double OriginY;

	/// <summary>
	/// Latch for the strip left of SafeLeft: set to 1 on a call where the button is up and the
	/// mouse is inside the strip, so that a press on the next call sets Navigator.BufferedRowDelta.
	/// Phase 5 also uses it (0 or 1) to pick the arrow color.
	/// </summary>
	public double ClickArmed;

	/// <summary>
	/// Blend amount toward white used for the four highlight colors.
	/// </summary>
	public double HighlightFactor;

	/// <summary>
	/// Loop counter shared by nearly every loop in all methods. Phase 15 never touches it, which is
	/// what lets callers invoke that phase inside LoopIndex loops; any other phase called from such
	/// a loop would corrupt the loop.
	/// </summary>
	public double LoopIndex;

	/// <summary>
	/// Number of tab cells across the top; also the number of columns of the spark grids that are
	/// filled.
	/// </summary>
	public double ColumnCount;

	/// <summary>
	/// Width left for the four tab cells: SafeWidth minus 320 in all (128, 64 and another 128 taken
	/// off). For a SafeWidth of 1600 this gives 1280 and a CellWidth of 320.
	/// </summary>
	public double PanelWidth;

	public double CellHeightBase;

	public double ColumnGap;

	/// <summary>
	/// Tab cell width: (PanelWidth - 3 * ColumnGap) / 4, with ColumnGap 0.
	/// </summary>
	public double CellWidth;

	public double CellHeight;

	/// <summary>
	/// Centre of tab cell 0; each later cell is CellWidth + ColumnGap further right, in both the
	/// hit test in ProcessInput and the drawing in phase 5.
	/// </summary>
	public double CellCenterX;

	public double CellCenterY;

	public double Scale256;

	/// <summary>
	/// Reused scale value: 1/256 (0.00390625) while Initialize sizes the sparks, then text scales
	/// of about 0.323, 0.404 and 0.242 set during each phase-5 draw.
	/// </summary>
	public double ScaleFactor;

	public double ColumnIndex;

	/// <summary>
	/// Angle step between the 16 sparks of a tab cell: 16 × 22.5 = 360 degrees.
	/// </summary>
	public double LineSpacing;

	/// <summary>
	/// Spark area: three quarters of the tab cell width and height.
	/// </summary>
	public double ScaledWidth;

	public double ScaledHeight;

	/// <summary>
	/// Spark angle in degrees. For spark 5 it is 4 × 22.5 - 10 plus 0 to 20, so between 80 and 100.
	/// </summary>
	public double WaveOffset;

	public double ScratchX;

	public double ScratchY;

	/// <summary>
	/// Spark rotation: the spark's base angle plus or minus 5 degrees.
	/// </summary>
	public double Jitter;

	/// <summary>
	/// Selected tab, 0 to 3. It picks the chart, grid or list that is drawn and the input branch
	/// that runs; the left and right buttons wrap it around.
	/// </summary>
	public double ActiveTab;

	/// <summary>
	/// Chart origin. It is assigned several times in Initialize, and the last assignment (SafeLeft
	/// + 16, 220) is the one the tab-0 chart is drawn from.
	/// </summary>
	public double MenuOriginX;

	public double MenuOriginY;

	/// <summary>
	/// Selected cell of HiraganaChart: rows 0 to 4, columns 0 to 27.
	/// </summary>
	public double ChosenColumn;

	public double ChosenRow;

	/// <summary>
	/// Chart origin for tab 1; Initialize ends with it equal to MenuOriginX.
	/// </summary>
	public double MenuOriginX2;

	public double MenuOriginY2;

	/// <summary>
	/// Selected cell of KatakanaChart, with the same ranges as ChosenColumn and ChosenRow.
	/// </summary>
	public double SecondColumn;

	public double SecondRow;

	/// <summary>
	/// Stroke animation progress. -1 means glyph paths are drawn whole. A replay press sets it to
	/// 1, each ProcessInput call then adds GameState.StrokeSpeed, and the drawers pass it to
	/// DrawPathUpTo. Any navigation sets it back to -1.
	/// </summary>
	public double PressTimer;

	/// <summary>
	/// Focused part of tab 3: 0, 1 and 2 are the letter columns and 3 is the word list.
	/// </summary>
	public double SubIndex;

	/// <summary>
	/// 0 or 1. On tab 3, 1 spreads the kana glyphs across the panel with a reading under each and
	/// hides the sound text and kanji row. It also indexes SubmenuTitles.
	/// </summary>
	public double ModeToggle;

	/// <summary>
	/// 0 or 1. It chooses HeadwordIndex or SearchIndex and the column of IndexCounts, and swaps the
	/// sides of the headword and glyph columns by PageStep. Changing it clears all four slots.
	/// </summary>
	public double SubModeToggle;

	/// <summary>
	/// Rows per grid column on tab 2. ScrollOffset moves in steps of this, so tile index =
	/// ScrollOffset + column × 5 + row.
	/// </summary>
	public double TileSize;

	/// <summary>
	/// Visible grid columns on tab 2; TileSpan = 15 × 5 = 75 tiles per view.
	/// </summary>
	public double TileCount;

	public double TileSpan;

	/// <summary>
	/// Index of the first tile in view. It changes only in steps of TileSize, and phase 12 clamps
	/// it.
	/// </summary>
	public double ScrollOffset;

	/// <summary>
	/// Highlighted grid column within the view, 0 to 14.
	/// </summary>
	public double ScrollCursor;

	/// <summary>
	/// Highlighted row within the grid column, 0 to 4.
	/// </summary>
	public double CursorY;

	/// <summary>
	/// The two list handles from GameState.KanjiOrderA and KanjiOrderB given to ListGet.
	/// ColorChoice always holds one of them and the toggle button swaps between them.
	/// </summary>
	public double ColorOptionA;

	public double ColorOptionB;

	public double ColorChoice;

	/// <summary>
	/// Chart columns scrolled out on the left for tab 0 (A) and tab 1 (B), kept between 0 and 15.
	/// The pan loops push it so that the selected column sits 8 columns from the left edge where
	/// possible.
	/// </summary>
	public double ScrollStepA;

	public double ScrollStepB;

	/// <summary>
	/// Centre of the first tile of the tab-2 grid, relative to the origin. It is computed from
	/// MenuOriginX/Y while they still hold SafeLeft + 24 and 236, so it equals SafeLeft + 144 and
	/// 284.
	/// </summary>
	public double ListX;

	public double ListY;

	/// <summary>
	/// Spacing in pixels between tile centres on tab 2.
	/// </summary>
	public double ItemWidth;

	public double ItemHeight;

	public double PanelWidthScaled;

	/// <summary>
	/// Left end of the slider and its y below SafeTop; TrackY is added to OriginY wherever the knob
	/// is placed.
	/// </summary>
	public double TrackX;

	public double TrackY;

	public double ScrollSpeed;

	public double PaddingA;

	/// <summary>
	/// Advanced 5 degrees on every phase-5 draw and wrapped above 360. The knob moves up and down
	/// by LengthDirX(2, SpinAngle).
	/// </summary>
	public double SpinAngle;

	public double MarginA;

	public double MarginB;

	/// <summary>
	/// Tab-3 letter columns: 9 rows (GridSize) drawn 48 pixels apart (GridGap), with the columns 96
	/// pixels apart (GridStride).
	/// </summary>
	public double GridSize;

	public double GridGap;

	public double GridStride;

	/// <summary>
	/// Radius of the circle behind the selected letter; phase 3 reads it through SubmenuGap.
	/// </summary>
	public double ListGap;

	/// <summary>
	/// Horizontal distance between the headword text and its glyphs in the word list. Text sits at
	/// x + 624 × SubModeToggle and glyphs at x + 624 - 624 × SubModeToggle, so the two columns swap
	/// when SubModeToggle flips.
	/// </summary>
	public double PageStep;

	/// <summary>
	/// 28: the number of chart columns per row. The slider spans its 27 gaps, and phase 7 clamps
	/// columns to 27.
	/// </summary>
	public double VisibleRows;

	/// <summary>
	/// Chart spacing used by Initialize: 96 pixels per column (160 from column 17 on) and 104 per
	/// row. Phases 2 and 3 later reuse both fields for glyph spacing.
	/// </summary>
	public double ColumnSpacing;

	public double RowSpacing;

	/// <summary>
	/// Running y of the chart row while Initialize fills ColumnPosY.
	/// </summary>
	public double ScrollMarkerX;

	public double RowCounter;

	/// <summary>
	/// Running x of the chart column while Initialize fills ColumnPosX.
	/// </summary>
	public double RowY;

	public double ColumnCounter;

	/// <summary>
	/// Slider length in pixels, shared by all three sliders.
	/// </summary>
	public double TrackLength;

	/// <summary>
	/// Pixels per grid column on the tab-2 slider: 1240 / ceil(KanjiCount / 5). With 103 tiles that
	/// is 1240 / 21, about 59.05.
	/// </summary>
	public double TrackStep;

	/// <summary>
	/// Hover targets written while phase 5 draws and reset to -1 at the start of each draw;
	/// ProcessInput copies them into the selection on a click. A and B belong to the tab-0 and
	/// tab-1 charts.
	/// </summary>
	public double PendingColumnA;

	public double PendingRowA;

	public double PendingColumnB;

	public double PendingRowB;

	/// <summary>
	/// Hovered tile on tab 2: view column (A) and row (B), written by phase 2.
	/// </summary>
	public double PendingTileA;

	public double PendingTileB;

	/// <summary>
	/// Hovered word-list row, written by phase 3 when it differs from the selected row.
	/// </summary>
	public double PendingSlot;

	/// <summary>
	/// HoverFlag is cleared on each mouse pass and set while the mouse is over the knob or dragging
	/// it; it turns on the knob's additive glow. HoverLatch stays 1 from the first held frame of a
	/// drag until release, and while it is set, tile, cell and row hovers are ignored.
	/// </summary>
	public double HoverFlag;

	public double HoverLatch;

	/// <summary>
	/// Distance between chart-column stops: 1240 / 27, about 45.93 pixels.
	/// </summary>
	public double SliderStep;

	public double SliderIndex;

	/// <summary>
	/// Nearest-stop search state: BestDistance starts at 9999 and only a strictly smaller distance
	/// replaces it, so ties keep the earlier stop.
	/// </summary>
	public double BestIndex;

	public double BestDistance;

	/// <summary>
	/// Pending moves for phase 12 or 13. Each unit is one step; negative values move back. Those
	/// phases drain it to 0.
	/// </summary>
	public double ScrollDelta;

	/// <summary>
	/// Letter values (0 to 26) that phase 15 turns into CurrentTableIndex; phase 2 also reuses ArgA
	/// as a tile index and as a label index.
	/// </summary>
	public double ArgA;

	public double ArgB;

	public double ArgC;

	/// <summary>
	/// Pixels per word on the tab-3 slider: 1240 / max(1, count - 1).
	/// </summary>
	public double ScrollTextStep;

	/// <summary>
	/// Top-left of the word list: SafeLeft + 368 across and CentreY - 264 down, plus the origin.
	/// </summary>
	public double InfoX;

	public double InfoY;

	/// <summary>
	/// Scratch index: the column counter in phase 3, the slot counter when slots are cleared, and
	/// the selected tile id in phase 2.
	/// </summary>
	public double SubIndexB;

	/// <summary>
	/// Selection saved before a button move on tab 0 (and, in the Second* pair, tab 1). Phases 6
	/// and 7 and the up/down handlers restore it when every tried cell is empty.
	/// </summary>
	public double SavedColumn;

	public double SavedRow;

	public double SavedSecondColumn;

	public double SavedSecondRow;

	public double CenterX;

	public double CenterY;

	public double PanelSize;

	/// <summary>
	/// Id of the highlighted tile found by phase 2's loop; -1 when that tile is not in view.
	/// </summary>
	public double SelectedTileId;

	public double TileId;

	/// <summary>
	/// Radius of the tile circle: 40, or 60 for the highlighted tile.
	/// </summary>
	public double HalfSize;

	/// <summary>
	/// Position of the highlighted tile, which the redraw after the loop uses. The fields are then
	/// reused as the anchor for the reading rows.
	/// </summary>
	public double ReturnX;

	public double ReturnY;

	public double ReturnOffset;

	public double TileScale;

	/// <summary>
	/// Glyph count of a list up to its -999 terminator.
	/// </summary>
	public double TextLength;

	/// <summary>
	/// Line-wrap state for the first-reading row in phase 2; see the wrap loop there.
	/// </summary>
	public double ConsecutiveCount;

	public double LineCount;

	public double GapCount;

	public double WrapStart;

	public double TitleY;

	/// <summary>
	/// x where a wrapped line of first-reading glyphs starts again.
	/// </summary>
	public double TitleX;

	/// <summary>
	/// Top-left of the three tab-3 letter columns.
	/// </summary>
	public double SubmenuX;

	public double SubmenuY;

	/// <summary>
	/// Circle radius, row pitch and row count of the letter columns, copied from ListGap, GridGap
	/// and GridSize.
	/// </summary>
	public double SubmenuGap;

	public double SubmenuCell;

	public double SubmenuCount;

	/// <summary>
	/// 1 when the column is drawn at half alpha because an earlier slot is still 0: column 1 when
	/// slot 0 is empty, column 2 when slot 1 is empty.
	/// </summary>
	public double SubmenuHighlight;

	public double SubmenuRow;

	/// <summary>
	/// First word-list row drawn; see phase 3.
	/// </summary>
	public double FirstVisibleIndex;

	/// <summary>
	/// Rows drawn so far; the loop stops after the seventh.
	/// </summary>
	public double ItemCounter;

	public double ItemId;

	public double PriceX;

	public double DetailWidth;

	/// <summary>
	/// Size and spacing of each kana path in the tab-3 detail area.
	/// </summary>
	public double ButtonWidth;

	/// <summary>
	/// Anchor points of the tab-3 detail area: kana centred on DetailX at DetailY, kanji centred on
	/// DetailRightX at DetailBottomY.
	/// </summary>
	public double DetailX;

	public double DetailY;

	public double DetailRightX;

	public double DetailBottomY;

	/// <summary>
	/// Position of the sound text or voice prompt on tab 3.
	/// </summary>
	public double CommandX;

	public double CommandY;

	/// <summary>
	/// Sum of the stroke lengths of the glyphs already drawn. Each glyph gets PressTimer minus
	/// this, so glyphs animate one after another.
	/// </summary>
	public double RunningWidth;

	/// <summary>
	/// Half a step when a paired reading is drawn between two glyphs, else 0.
	/// </summary>
	public double TextOffsetX;

	public double IdleFrames;

	/// <summary>
	/// Circular motion offset of a spark: SpeedGrid is the radius and AngleGrid the angle.
	/// </summary>
	public double ArcX;

	public double ArcY;

	/// <summary>
	/// Stroke count shown at the bottom right; -1 when there is no cell.
	/// </summary>
	public double StrokeSum;

	/// <summary>
	/// Size of the preview glyph on tabs 0 and 1 (160) and half of it.
	/// </summary>
	public double ButtonSpan;

	public double ButtonHalf;

	/// <summary>
	/// Chart cells are drawn only when their x is strictly between these two values.
	/// </summary>
	public double LeftClipX;

	public double RightClipX;

	/// <summary>
	/// Chart shift that comes from the pan; RowOffsetY stays 0.
	/// </summary>
	public double ColumnOffsetX;

	public double RowOffsetY;

	/// <summary>
	/// 1 for chart columns 17 and up, whose cells hold two glyphs and get a wider highlight.
	/// </summary>
	public double ColumnWide;

	public double ValueScratch;

	/// <summary>
	/// Caps the search for a letter with words in phase 13 at 100 tries.
	/// </summary>
	public double RetryCount;

	/// <summary>
	/// Result of phase 15: the row used in IndexCounts, HeadwordIndex and SearchIndex.
	/// </summary>
	public double CurrentTableIndex;

	/// <summary>
	/// Four entries each, indexed by tab number: NormalColors holds the highlights, BaseColors the
	/// base colors, and HighlightColors and SelectedColors are blended halfway to white from those
	/// two.
	/// </summary>
	public ColorTable NormalColors = new ColorTable();

	public ColorTable BaseColors = new ColorTable();

	public ColorTable HighlightColors = new ColorTable();

	public ColorTable SelectedColors = new ColorTable();

	/// <summary>
	/// Only entries 8 and 9 are set; it is read with GlyphKind(...) of a word's first glyph as the
	/// index.
	/// </summary>
	public ColorTable TileColors = new ColorTable();

	/// <summary>
	/// Two labels for the ColorChoice prompt, read at 0 when ColorChoice is option A and 1
	/// otherwise; MenuLabelsAlt is used in mouse mode.
	/// </summary>
	public CellStrip MenuLabels = new CellStrip();

	public CellStrip MenuLabelsAlt = new CellStrip();

	/// <summary>
	/// Label for the SubModeToggle prompt, indexed by SubModeToggle.
	/// </summary>
	public CellStrip ModeLabels = new CellStrip();

	/// <summary>
	/// Button names indexed by GameState.KeyLayout (0 or 1).
	/// </summary>
	public CellStrip KeyLeftLabels = new CellStrip();

	public CellStrip KeyRightLabels = new CellStrip();

	public CellStrip KeyUpLabels = new CellStrip();

	public CellStrip KeyDownLabels = new CellStrip();

	/// <summary>
	/// Per tab cell: 1 while the mouse is over it in the current mouse pass. It is cleared at the
	/// start of each pass and tints the cell when drawn.
	/// </summary>
	public CellStrip ItemEnabled = new CellStrip();

	/// <summary>
	/// Captions of the four tab cells.
	/// </summary>
	public CellStrip MenuTitles = new CellStrip();

	/// <summary>
	/// Tab-3 state: cells 0 to 2 are letter choices from 0 (none) to 26, and cell 3 is the selected
	/// row in the current word list.
	/// </summary>
	public CellStrip StateSlots = new CellStrip();

	/// <summary>
	/// Label of the ColorChoice button on tab 3, indexed by ModeToggle.
	/// </summary>
	public CellStrip SubmenuTitles = new CellStrip();

	/// <summary>
	/// The 26 slider stops for tabs 0 and 1: x position (TrackPositions) and the chart column each
	/// one selects (TrackIndices).
	/// </summary>
	public ScrollTrack TrackPositions = new ScrollTrack(30d);

	public ScrollTrack TrackIndices = new ScrollTrack(30d);

	/// <summary>
	/// 26 strings passed to Ord as key codes; pressing the key at index i on tab 3 enters letter
	/// value i + 1.
	/// </summary>
	public StringList PageNames = new StringList(26d);

	/// <summary>
	/// Indexed by position in the first-reading list; 1 means that glyph starts a new line.
	/// </summary>
	public FlagTable WrapFlags = new FlagTable(100d);

	/// <summary>
	/// Spark data, one column per tab: row 0 is the base sprite, rows 1 to 16 are the sparks, and
	/// row 17 holds -999 in SparkOffsetsX to end the draw loop.
	/// </summary>
	public FloatGrid SparkSprites = new FloatGrid(4d, 20d);

	public FloatGrid SparkOffsetsX = new FloatGrid(4d, 20d);

	public FloatGrid SparkOffsetsY = new FloatGrid(4d, 20d);

	public FloatGrid SparkRotations = new FloatGrid(4d, 20d);

	public FloatGrid WidthGrid = new FloatGrid(4d, 20d);

	public FloatGrid HeightGrid = new FloatGrid(4d, 20d);

	public FloatGrid OffsetGrid = new FloatGrid(4d, 20d);

	public FloatGrid AngleGrid = new FloatGrid(4d, 20d);

	public FloatGrid SpeedGrid = new FloatGrid(4d, 20d);

	/// <summary>
	/// Chart cell positions relative to the chart origin, 5 rows × 28 columns: ColumnPosX holds the
	/// x and ColumnPosY the y.
	/// </summary>
	public GridBuffer ColumnPosX = new GridBuffer(5d, 30d);

	public GridBuffer ColumnPosY = new GridBuffer(5d, 30d);

	public GameScreen2() {
	}

	/// <summary>
	/// Runs once. The order matters: CellWidth must exist before the sparks are sized, and
	/// SliderStep and TrackX must exist before the slider stops are placed.
	/// </summary>
	public override void Initialize() {
		OriginX = X;
		OriginY = Y;
		// Sets up a 1920 × 1080 frame; every layout constant below is in that space.
		GameObject.ShowFrame(StringResolver.LookupString(-1904386099), 1920d, 1080d);
		// Sets draw option 1 only when no option is set yet.
		if (GameObject.Option == 0d) {
			GameObject.SetOption((DrawFlags)1d);
		}
		ClickArmed = 0d;
		MenuLabels.SetCell(0d, (CellValue)StringResolver.LookupString(-1904402904));
		MenuLabels.SetCell(1d, (CellValue)StringResolver.LookupString(-1904402924));
		MenuLabelsAlt.SetCell(0d, (CellValue)StringResolver.LookupString(-1904402904));
		MenuLabelsAlt.SetCell(1d, (CellValue)StringResolver.LookupString(-1904402942));
		ModeLabels.SetCell(0d, (CellValue)StringResolver.LookupString(-1904402932));
		ModeLabels.SetCell(1d, (CellValue)StringResolver.LookupString(-1904402842));
		// The key labels for gamepad and keyboard swap the left/right and up/down bindings. The
		// layout is chosen by KeyLayout.
		KeyLeftLabels.SetCell(0d, (CellValue)StringResolver.LookupString(-1904387880));
		KeyRightLabels.SetCell(0d, (CellValue)StringResolver.LookupString(-1904387807));
		KeyUpLabels.SetCell(0d, (CellValue)StringResolver.LookupString(-1904387968));
		KeyDownLabels.SetCell(0d, (CellValue)StringResolver.LookupString(-1904387850));
		KeyLeftLabels.SetCell(1d, (CellValue)StringResolver.LookupString(-1904387968));
		KeyRightLabels.SetCell(1d, (CellValue)StringResolver.LookupString(-1904387850));
		KeyUpLabels.SetCell(1d, (CellValue)StringResolver.LookupString(-1904387880));
		KeyDownLabels.SetCell(1d, (CellValue)StringResolver.LookupString(-1904387807));
		//create pad colors
		HighlightFactor = 0.66;
		MagentaColor = GameObject.MakeColor(255d, 0d, 128d);
		OrangeColor = GameObject.MakeColor(255d, 128d, 0d);
		MagentaHighlight = GameObject.MergeColor(MagentaColor, GameObject.WhiteColor, HighlightFactor);
		OrangeHighlight = GameObject.MergeColor(OrangeColor, GameObject.WhiteColor, HighlightFactor);
		VioletColor = GameObject.MakeColor(128d, 0d, 255d);
		VioletHighlight = GameObject.MergeColor(VioletColor, GameObject.WhiteColor, HighlightFactor);
		GreyColor = GameObject.MakeColor(96d, 96d, 96d);
		GreyHighlight = GameObject.MergeColor(GreyColor, GameObject.WhiteColor, HighlightFactor);
		SelectedGrey = GreyHighlight;
		NormalColors.SetColor(0d, OrangeHighlight);
		NormalColors.SetColor(1d, MagentaHighlight);
		NormalColors.SetColor(2d, VioletHighlight);
		NormalColors.SetColor(3d, GreyHighlight);
		BaseColors.SetColor(0d, OrangeColor);
		BaseColors.SetColor(1d, MagentaColor);
		BaseColors.SetColor(2d, VioletColor);
		BaseColors.SetColor(3d, GreyColor);
		LoopIndex = 0d;
		// Builds HighlightColors halfway between white and each base color, then SelectedColors
		// halfway between white and each highlight, so a hovered cell is paler than the active
		// one.
		while (LoopIndex < 4) {
			HighlightColors.SetColor(LoopIndex, GameObject.MergeColor(GameObject.WhiteColor, BaseColors.GetColor(LoopIndex), 0.5));
			LoopIndex += 1d;
		}
		LoopIndex = 0d;
		while (LoopIndex < 4) {
			SelectedColors.SetColor(LoopIndex, GameObject.MergeColor(GameObject.WhiteColor, NormalColors.GetColor(LoopIndex), 0.5));
			LoopIndex += 1d;
		}
		LoopIndex = 0d;
		while (LoopIndex < 4) {
			// No tab cell is hovered at start.
			ItemEnabled.SetCell(LoopIndex, (CellValue)0d);
			LoopIndex += 1d;
		}
		LightGreyColor = GameObject.MakeColor(192d, 192d, 192d);
		TileColors.SetColor(8d, OrangeColor);
		TileColors.SetColor(9d, MagentaColor);
		ColumnCount = 4d;
		// Each subtraction narrows the band that holds the four tab cells.
		PanelWidth = GameState.SafeWidth - 128d - 64d;
		CellHeightBase = 96d;
		ColumnGap = 0d;
		PanelWidth -= 128d;
		CellWidth = (PanelWidth - (ColumnCount - 1d) * ColumnGap) / 4d;
		CellHeight = CellHeightBase;
		// Set Pad
		CellCenterX = GameState.SafeLeft + CellWidth / 2d + 64d + 32d + 64d;
		CellCenterY = GameState.SafeTop + CellHeight / 2d;
		Scale256 = 256d;
		ScaleFactor = 0.00390625;
		ColumnIndex = 0d;
		// For each tab cell, row 0 is a base sprite scaled to three quarters of the cell, and rows
		// 1 to 16 are sparks placed around an ellipse.
		while (ColumnIndex < ColumnCount) {
			// set sparks
			SparkSprites.SetCell(ColumnIndex, 0d, GameObject.SparkBaseSprite);
			SparkOffsetsX.SetCell(ColumnIndex, 0d, 0d);
			SparkOffsetsY.SetCell(ColumnIndex, 0d, 0d);
			SparkRotations.SetCell(ColumnIndex, 0d, 0d);
			WidthGrid.SetCell(ColumnIndex, 0d, ScaleFactor * (CellWidth * 0.75));
			HeightGrid.SetCell(ColumnIndex, 0d, ScaleFactor * (CellHeight * 0.75));
			LineSpacing = 22.5;
			LoopIndex = 1d;
			while (LoopIndex < 17) {
				SparkSprites.SetCell(ColumnIndex, LoopIndex, GameObject.SparkSprite);
				ScaledWidth = CellWidth * 0.75;
				ScaledHeight = CellHeight * 0.75;
				// Spark angle: (i - 1) × 22.5 with up to 10 degrees of random jitter either way.
				WaveOffset = ((LoopIndex - 1) * LineSpacing) - 10d + GameObject.RandomRange(20d);
				// The distance from the centre is 20 to 25 percent of the spark area, taken
				// separately for width and height, so the sparks lie on an ellipse.
				ScratchX = GameObject.LengthDirX(ScaledWidth * 0.2 + GameObject.RandomRange(ScaledWidth * 0.05), WaveOffset);
				ScratchY = GameObject.LengthDirY(ScaledHeight * 0.2 + GameObject.RandomRange(ScaledHeight * 0.05), WaveOffset);
				Jitter = ((LoopIndex - 1) * LineSpacing) - 5d + GameObject.RandomRange(10d);
				SparkRotations.SetCell(ColumnIndex, LoopIndex, Jitter);
				SparkOffsetsX.SetCell(ColumnIndex, LoopIndex, ScratchX);
				SparkOffsetsY.SetCell(ColumnIndex, LoopIndex, ScratchY);
				// Sizes are 60 to 75 percent of the area width and 50 to 85 percent of its height,
				// times 1/256.
				WidthGrid.SetCell(ColumnIndex, LoopIndex, ScaleFactor * ScaledWidth * 0.6 + GameObject.RandomRange(ScaleFactor * ScaledWidth * 0.15));
				HeightGrid.SetCell(ColumnIndex, LoopIndex, ScaleFactor * ScaledHeight * 0.5 + GameObject.RandomRange(ScaleFactor * ScaledHeight * 0.35));
				WaveOffset = (LoopIndex - 1) * LineSpacing;
				// Narrows each spark by an amount that depends on its base angle, so sparks at
				// different angles get different widths.
				WidthGrid.SetCell(ColumnIndex, LoopIndex, WidthGrid.GetCell(ColumnIndex, LoopIndex) - WidthGrid.GetCell(ColumnIndex, LoopIndex) * GameObject.Absolute(GameObject.LengthDirX(0.5, WaveOffset + 90d)));
				// Spin per draw: a magnitude of 0.5 to 1 degree with a random sign. Phase 5 adds
				// it to AngleGrid on every draw.
				OffsetGrid.SetCell(ColumnIndex, LoopIndex, (1d + GameObject.RandomRange(1d)) * GameObject.Choose(1d, -1d) / 2d);
				AngleGrid.SetCell(ColumnIndex, LoopIndex, GameObject.RandomRange(360d));
				// Radius of each spark's circular motion: 2 to 4 pixels.
				SpeedGrid.SetCell(ColumnIndex, LoopIndex, 2d + GameObject.RandomRange(2d));
				LoopIndex += 1d;
			}
			// Writes -999 at row 17 to end the spark loop in phase 5.
			SparkOffsetsX.SetCell(ColumnIndex, LoopIndex, -999d);
			ColumnIndex += 1d;
		}
		// options menu
		MenuTitles.SetCell(0d, (CellValue)StringResolver.LookupString(-1904391878));
		MenuTitles.SetCell(1d, (CellValue)StringResolver.LookupString(-1904391893));
		MenuTitles.SetCell(2d, (CellValue)StringResolver.LookupString(-1904391916));
		MenuTitles.SetCell(3d, (CellValue)StringResolver.LookupString(-1904391936));
		// action menu
		ActiveTab = 0d;
		MenuOriginX = GameState.SafeLeft + 24d;
		MenuOriginY = 236d;
		ChosenColumn = 0d;
		ChosenRow = 0d;
		MenuOriginX2 = GameState.SafeLeft + 24d;
		MenuOriginY2 = 236d;
		SecondColumn = 0d;
		SecondRow = 0d;
		PressTimer = -1d;
		StateSlots.SetCell(0d, (CellValue)0d);
		StateSlots.SetCell(1d, (CellValue)0d);
		StateSlots.SetCell(2d, (CellValue)0d);
		StateSlots.SetCell(3d, (CellValue)0d);
		SubIndex = 0d;
		ModeToggle = 0d;
		SubModeToggle = 0d;
		SubmenuTitles.SetCell(0d, (CellValue)StringResolver.LookupString(-1904391916));
		SubmenuTitles.SetCell(1d, (CellValue)StringResolver.LookupString(-1904402855));
		// The tab-2 grid is 15 columns of 5 tiles.
		TileSize = 5d;
		TileCount = 15d;
		TileSpan = TileCount * TileSize;
		ScrollOffset = 0d;
		ScrollCursor = 0d;
		CursorY = 0d;
		// ColorChoice starts on option A.
		ColorOptionA = GameState.KanjiOrderA;
		ColorOptionB = GameState.KanjiOrderB;
		ColorChoice = ColorOptionA;
		ScrollStepA = 0d;
		ScrollStepB = 0d;
		// Recomputes the tab-2 grid origin from the same SafeLeft + 24 and 236 used above.
		MenuOriginX = GameState.SafeLeft + 24d;
		MenuOriginY = 236d;
		ListX = MenuOriginX + 64d + 56d;
		ListY = MenuOriginY + 32d + 16d;
		// the pics
		ItemWidth = 96d;
		ItemHeight = 96d;
		PanelWidthScaled = TileCount * ItemWidth;
		// the chars
		TrackX = ListX - 48d;
		TrackY = GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.72);
		ScrollSpeed = PanelWidthScaled / GameState.KanjiCount * TileSpan;
		PaddingA = 48d;
		// Random start phase for the knob's movement.
		SpinAngle = GameObject.RandomRange(360d);
		// The slider starts at x 352 and sits 72 percent down the safe height.
		TrackX = 352d;
		TrackY = GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.72);
		PanelWidthScaled = 1280d;
		MarginA = GameState.CentreX + 512d;
		MarginB = GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.855) + 80d;
		// the options
		GridSize = 9d;
		GridGap = 48d;
		GridStride = 96d;
		ListGap = 48d;
		PageStep = 624d;
		// The two charts share one origin.
		MenuOriginX = GameState.SafeLeft + 16d;
		MenuOriginY = 220d;
		MenuOriginX2 = MenuOriginX;
		MenuOriginY2 = MenuOriginY;
		VisibleRows = 28d;
		ColumnSpacing = 96d;
		RowSpacing = 104d;
		ScrollMarkerX = 0d;
		RowCounter = 0d;
		// Five chart rows 104 pixels apart. Columns are 96 apart up to column 17, then 160 apart
		// for the wider two-glyph cells: column 17 is at 1632 and column 18 at 1792.
		while (RowCounter < 5d) {
			RowY = 0d;
			ColumnCounter = 0d;
			while (ColumnCounter < VisibleRows) {
				ColumnPosX.SetCell(RowCounter, ColumnCounter, RowY);
				ColumnPosY.SetCell(RowCounter, ColumnCounter, ScrollMarkerX);
				if (ColumnCounter < 17d) {
					RowY += ColumnSpacing;
				} else {
					RowY += ColumnSpacing + 64d;
				}
				ColumnCounter += 1d;
			}
			ScrollMarkerX += RowSpacing;
			RowCounter += 1d;
		}
		HudTitle = StringResolver.LookupString(-1904402874);
		TrackLength = 1240d;
		// Uses the ceiling so that a partial last column of tiles still gets a stop.
		TrackStep = TrackLength / GameObject.Ceiling(GameState.KanjiCount / TileSize);
		// -1 marks no hovered target.
		PendingColumnA = -1d;
		PendingRowA = -1d;
		PendingColumnB = -1d;
		PendingRowB = -1d;
		PendingTileA = -1d;
		PendingTileB = -1d;
		PendingSlot = -1d;
		HoverFlag = 0d;
		HoverLatch = 0d;
		// The chart slider spans 28 columns over 1240 pixels. Columns 10 and 16 are skipped, so
		// those columns have no stop of their own.
		SliderStep = TrackLength / (VisibleRows - 1d);
		// Worked stops: stop 10 maps to column 11 at 352 + 11 × 45.93 ≈ 857.2, and the last stop,
		// 25, maps to column 27 at 352 + 1240 = 1592.
		ScratchX = TrackX;
		SliderIndex = 0d;
		LoopIndex = 0d;
		while (LoopIndex < 10) {
			TrackPositions.SetValue(LoopIndex, TrackX + SliderStep * SliderIndex);
			TrackIndices.SetValue(LoopIndex, SliderIndex);
			SliderIndex += 1d;
			LoopIndex += 1d;
		}
		SliderIndex += 1d;
		LoopIndex = 10d;
		while (LoopIndex < 15) {
			TrackPositions.SetValue(LoopIndex, TrackX + SliderStep * SliderIndex);
			TrackIndices.SetValue(LoopIndex, SliderIndex);
			SliderIndex += 1d;
			LoopIndex += 1d;
		}
		SliderIndex += 1d;
		LoopIndex = 15d;
		while (LoopIndex < 26) {
			TrackPositions.SetValue(LoopIndex, TrackX + SliderStep * SliderIndex);
			TrackIndices.SetValue(LoopIndex, SliderIndex);
			SliderIndex += 1d;
			LoopIndex += 1d;
		}
		// PageNames order sets the letter values: index 0 enters 1 and index 25 enters 26.
		PageNames.SetItem(0d, StringResolver.LookupString(-1904402774));
		PageNames.SetItem(1d, StringResolver.LookupString(-1904402798));
		PageNames.SetItem(2d, StringResolver.LookupString(-1904387167));
		PageNames.SetItem(3d, StringResolver.LookupString(-1904402790));
		PageNames.SetItem(4d, StringResolver.LookupString(-1904402814));
		PageNames.SetItem(5d, StringResolver.LookupString(-1904402806));
		PageNames.SetItem(6d, StringResolver.LookupString(-1904402702));
		PageNames.SetItem(7d, StringResolver.LookupString(-1904402694));
		PageNames.SetItem(8d, StringResolver.LookupString(-1904402718));
		PageNames.SetItem(9d, StringResolver.LookupString(-1904402710));
		PageNames.SetItem(10d, StringResolver.LookupString(-1904402734));
		PageNames.SetItem(11d, StringResolver.LookupString(-1904402726));
		PageNames.SetItem(12d, StringResolver.LookupString(-1904387087));
		PageNames.SetItem(13d, StringResolver.LookupString(-1904402750));
		PageNames.SetItem(14d, StringResolver.LookupString(-1904402742));
		PageNames.SetItem(15d, StringResolver.LookupString(-1904402638));
		PageNames.SetItem(16d, StringResolver.LookupString(-1904387096));
		PageNames.SetItem(17d, StringResolver.LookupString(-1904402630));
		PageNames.SetItem(18d, StringResolver.LookupString(-1904387183));
		PageNames.SetItem(19d, StringResolver.LookupString(-1904402654));
		PageNames.SetItem(20d, StringResolver.LookupString(-1904402646));
		PageNames.SetItem(21d, StringResolver.LookupString(-1904402670));
		PageNames.SetItem(22d, StringResolver.LookupString(-1904402662));
		PageNames.SetItem(23d, StringResolver.LookupString(-1904387079));
		PageNames.SetItem(24d, StringResolver.LookupString(-1904402686));
		PageNames.SetItem(25d, StringResolver.LookupString(-1904387199));
	}

	/// <summary>
	/// Handles mouse input when MouseMode is 1, and keyboard or gamepad input otherwise. It
	/// runs only when both state strings match.
	/// </summary>
	public override void ProcessInput() {
		// When the two values differ, nothing is read, so input is ignored while a screen change
		// is under way.
		if (GameState.TargetScreen == StringResolver.LookupString(-1904386768) && GameState.CurrentScreen == StringResolver.LookupString(-1904386768)) {
			// The stroke animation advances only while it is running.
			if (PressTimer != -1) {
				PressTimer += GameState.StrokeSpeed;
			}
			// The mouse branch always ends in a return, so the button handling below runs only
			// when MouseMode is not 1.
			if (GameState.MouseMode == 1d) {
				// A press after the latch was armed on a previous call sets BufferedRowDelta on
				// Navigator to -1, disarms the latch and skips the rest of this call.
				if (GameObject.MouseDown(GameObject.MouseLeft) && ClickArmed == 1d) {
					GameObject.MousePressed(GameObject.MouseLeft, 1d);
					GameObject.Navigator.BufferedRowDelta = -1d;
					ClickArmed = 0d;
					return;
				} else {
					ClickArmed = 0d;
					if (GameObject.MouseDown(GameObject.MouseLeft) == 0) {
						// The strip is ViewMarginX wide, left of SafeLeft, and 2 × ArrowReachY
						// tall around CentreY, which is the area where phase 5 draws the arrows.
						if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, GameState.SafeLeft - GameState.ViewMarginX, GameState.CentreY - GameState.ArrowReachY, GameState.SafeLeft, GameState.CentreY + GameState.ArrowReachY)) {
							ClickArmed = 1d;
						}
					}
				}
				// Cleared here and set again below only if the mouse is over the knob or dragging
				// it.
				HoverFlag = 0d;
				// On tab 3 while IsRunning is 1, held-button actions are skipped; the purchase
				// prompt further down handles that state.
				if (ActiveTab == 3d && GameState.IsRunning == 1) {
					X = X;
				} else if (GameObject.MouseDown(GameObject.MouseLeft)) {
					// HoveredButton is compared with the same lookup strings the drawing phases
					// pass to DrawPrompt. The first button plays the voice (phase 14), the second
					// restarts the stroke animation from 1.
					if (GameState.HoveredButton == StringResolver.LookupString(-1904386054)) {
						GameObject.MousePressed(GameObject.MouseLeft, 1d);
						HandlePhase(14d);
					}
					if (GameState.HoveredButton == StringResolver.LookupString(-1904386062)) {
						GameObject.MousePressed(GameObject.MouseLeft, 1d);
						GameObject.PlaySound(StringResolver.LookupString(-1904386750));
						PressTimer = 1d;
					}
					// One button has two jobs: on tab 2 it swaps ColorChoice, on tab 3 it flips
					// ModeToggle.
					if (GameState.HoveredButton == StringResolver.LookupString(-1904386078)) {
						if (ActiveTab == 2d) {
							GameObject.MousePressed(GameObject.MouseLeft, 1d);
							GameObject.PlaySound(StringResolver.LookupString(-1904388867));
							PressTimer = -1d;
							if (ColorChoice == ColorOptionA) {
								ColorChoice = ColorOptionB;
							} else {
								ColorChoice = ColorOptionA;
							}
						}
						if (ActiveTab == 3d) {
							GameObject.MousePressed(GameObject.MouseLeft, 1d);
							GameObject.PlaySound(StringResolver.LookupString(-1904388867));
							PressTimer = -1d;
							ModeToggle += 1d;
							if (ModeToggle > 1d) {
								ModeToggle = 0d;
							}
						}
					}
					// Changing SubModeToggle clears all four slots and SubIndex, because the slot
					// values and row index belong to the other index.
					if (GameState.HoveredButton == StringResolver.LookupString(-1904386166)) {
						GameObject.MousePressed(GameObject.MouseLeft, 1d);
						GameObject.PlaySound(StringResolver.LookupString(-1904388867));
						SubModeToggle += 1d;
						if (SubModeToggle > 1d) {
							SubModeToggle = 0d;
						}
						LoopIndex = 0d;
						while (LoopIndex < 4) {
							StateSlots.SetCell(LoopIndex, (CellValue)0d);
							LoopIndex += 1d;
						}
						SubIndex = 0d;
					}
				}
				// The tab-cell hit test starts at cell 0's left edge and steps one cell width at a
				// time; with CellWidth 320, cell 1 spans 320 to 640 pixels past that edge.
				ScratchX = CellCenterX - CellWidth / 2d;
				ScratchY = CellCenterY - CellHeight / 2d;
				LoopIndex = 0d;
				while (LoopIndex < 4) {
					ItemEnabled.SetCell(LoopIndex, (CellValue)0d);
					LoopIndex += 1d;
				}
				ColumnIndex = 0d;
				while (ColumnIndex < ColumnCount) {
					if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX, ScratchY, ScratchX + CellWidth, ScratchY + CellHeight)) {
						ItemEnabled.SetCell(ColumnIndex, (CellValue)1d);
					}
					// A click on a hovered cell selects that tab and stops any stroke animation.
					if (ItemEnabled.GetCell(ColumnIndex) == (CellValue)1d && GameObject.MousePressed(GameObject.MouseLeft, 1d)) {
						GameObject.PlaySound(StringResolver.LookupString(-1904388753));
						PressTimer = -1d;
						ActiveTab = ColumnIndex;
					}
					ScratchX += CellWidth + ColumnGap;
					ColumnIndex += 1d;
				}
				// Knob x = TrackX + 1240/27 × column; column 11 gives about 857.2. The hit box is
				// 64 wide and runs from 8 above to 56 below the slider's y.
				if (ActiveTab == 0d || ActiveTab == 1d) {
					if (ActiveTab == 0d) {
						ScratchX = TrackX + TrackLength / (VisibleRows - 1d) * ChosenColumn;
					} else {
						ScratchX = TrackX + TrackLength / (VisibleRows - 1d) * SecondColumn;
					}
					ScratchY = OriginY + TrackY;
					if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX - 32d, ScratchY - 8d, ScratchX + 32d, ScratchY + 56d)) {
						HoverFlag = 1d;
					}
					// Once a drag has started on the knob, HoverLatch keeps it going even after
					// the mouse leaves the knob, until the button is released.
					if (GameObject.MouseDown(GameObject.MouseLeft)) {
						if (HoverFlag == 1d || HoverLatch == 1d) {
							HoverFlag = 1d;
							if (HoverLatch == 0d) {
								HoverLatch = 1d;
							}
							// Past either end the column snaps to 0 or 27 and the method returns
							// before the pan update. The pan then catches up on the first call
							// after release, in the loops below.
							if (GameObject.MouseX < TrackX) {
								if (ActiveTab == 0d) {
									ChosenColumn = 0d;
								}
								if (ActiveTab == 1d) {
									SecondColumn = 0d;
								}
								return;
							}
							if (GameObject.MouseX > TrackX + TrackLength) {
								if (ActiveTab == 0d) {
									ChosenColumn = 27d;
								}
								if (ActiveTab == 1d) {
									SecondColumn = 27d;
								}
								return;
							}
							// Nearest of the 26 stops. The column comes from TrackIndices, so
							// dragging never selects column 10 or 16.
							BestIndex = -1d;
							BestDistance = 9999d;
							LoopIndex = 0d;
							while (LoopIndex < 26) {
								if (GameObject.PointDistance(GameObject.MouseX, 0d, TrackPositions.GetValue(LoopIndex), 0d) < BestDistance) {
									BestDistance = GameObject.PointDistance(GameObject.MouseX, 0d, TrackPositions.GetValue(LoopIndex), 0d);
									BestIndex = TrackIndices.GetValue(LoopIndex);
								}
								LoopIndex += 1d;
							}
							if (ActiveTab == 0d) {
								ChosenColumn = BestIndex;
							} else {
								SecondColumn = BestIndex;
							}
							//set pan
							LoopIndex = 0d;
							while (LoopIndex < 30) {
								if (ChosenColumn - ScrollStepA > 8d) {
									if (ScrollStepA < 15d) {
										ScrollStepA += 1d;
									}
								}
								LoopIndex += 1d;
							}
							LoopIndex = 0d;
							while (LoopIndex < 30) {
								if (ChosenColumn - ScrollStepA < 8d) {
									if (ScrollStepA > 0d) {
										ScrollStepA -= 1d;
									}
								}
								LoopIndex += 1d;
							}
							LoopIndex = 0d;
							while (LoopIndex < 30) {
								if (SecondColumn - ScrollStepB > 8d) {
									if (ScrollStepB < 15d) {
										ScrollStepB += 1d;
									}
								}
								LoopIndex += 1d;
							}
							LoopIndex = 0d;
							while (LoopIndex < 30) {
								if (SecondColumn - ScrollStepB < 8d) {
									if (ScrollStepB > 0d) {
										ScrollStepB -= 1d;
									}
								}
								LoopIndex += 1d;
							}
							// If the new column has no text in the current row, the row moves up
							// by one, at most twice, toward a row that has text.
							if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
								ChosenRow -= 1d;
							}
							if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
								ChosenRow -= 1d;
							}
							if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
								SecondRow -= 1d;
							}
							if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
								SecondRow -= 1d;
							}
							return;
						}
					} else {
						HoverLatch = 0d;
					}
					// A click commits the cell that phase 5 last recorded under the mouse.
					if (PendingColumnA != -1d) {
						if (GameObject.MousePressed(GameObject.MouseLeft, 1d)) {
							GameObject.PlaySound(StringResolver.LookupString(-1904388856));
							ChosenRow = PendingRowA;
							ChosenColumn = PendingColumnA;
							PressTimer = -1d;
						}
					}
					if (PendingColumnB != -1d) {
						if (GameObject.MousePressed(GameObject.MouseLeft, 1d)) {
							GameObject.PlaySound(StringResolver.LookupString(-1904388856));
							SecondRow = PendingRowB;
							SecondColumn = PendingColumnB;
							PressTimer = -1d;
						}
					}
					//set pan
					LoopIndex = 0d;
					while (LoopIndex < 30) {
						if (ChosenColumn - ScrollStepA > 8d) {
							if (ScrollStepA < 15d) {
								ScrollStepA += 1d;
							}
						}
						LoopIndex += 1d;
					}
					LoopIndex = 0d;
					while (LoopIndex < 30) {
						if (ChosenColumn - ScrollStepA < 8d) {
							if (ScrollStepA > 0d) {
								ScrollStepA -= 1d;
							}
						}
						LoopIndex += 1d;
					}
					LoopIndex = 0d;
					while (LoopIndex < 30) {
						if (SecondColumn - ScrollStepB > 8d) {
							if (ScrollStepB < 15d) {
								ScrollStepB += 1d;
							}
						}
						LoopIndex += 1d;
					}
					LoopIndex = 0d;
					while (LoopIndex < 30) {
						if (SecondColumn - ScrollStepB < 8d) {
							if (ScrollStepB > 0d) {
								ScrollStepB -= 1d;
							}
						}
						LoopIndex += 1d;
					}
				}
				// The knob marks the cursor's absolute grid column: ScrollOffset / 5 +
				// ScrollCursor.
				if (ActiveTab == 2d) {
					ScrollDelta = 0d;
					ScratchX = TrackX + TrackLength / (GameState.KanjiCount / TileSize) * (ScrollOffset / TileSize + ScrollCursor);
					ScratchY = OriginY + TrackY;
					if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX - 32d, ScratchY - 8d, ScratchX + 32d, ScratchY + 56d)) {
						HoverFlag = 1d;
					}
					if (GameObject.MouseDown(GameObject.MouseLeft)) {
						if (HoverFlag == 1d || HoverLatch == 1d) {
							HoverFlag = 1d;
							if (HoverLatch == 0d) {
								HoverLatch = 1d;
							}
							// Dragging left of the slider jumps to the start. Otherwise
							// ScrollDelta becomes the distance from the current absolute column to
							// the nearest stop; for example, column 4 to stop 10 gives 6, which
							// phase 12 then walks.
							if (GameObject.MouseX < TrackX) {
								ScrollOffset = 0d;
								ScrollCursor = 0d;
							} else {
								BestIndex = -1d;
								BestDistance = 9999d;
								LoopIndex = 0d;
								while (LoopIndex < GameObject.Ceiling(GameState.KanjiCount / TileSize)) {
									if (GameObject.PointDistance(GameObject.MouseX, 0d, TrackX + TrackStep * LoopIndex, 0d) < BestDistance) {
										BestDistance = GameObject.PointDistance(GameObject.MouseX, 0d, TrackX + TrackStep * LoopIndex, 0d);
										BestIndex = LoopIndex;
									}
									LoopIndex += 1d;
								}
								ScrollDelta = BestIndex - (ScrollCursor + ScrollOffset / TileSize);
								PressTimer = -1d;
							}
						}
					} else {
						HoverLatch = 0d;
					}
					// A click on a hovered tile sets the row directly and moves the cursor by the
					// column difference within the view. This is skipped during a drag.
					if (PendingTileA != -1d) {
						if (HoverLatch == 0d) {
							if (GameObject.MousePressed(GameObject.MouseLeft, 1d)) {
								GameObject.PlaySound(StringResolver.LookupString(-1904388856));
								CursorY = PendingTileB;
								ScrollDelta = PendingTileA - ScrollCursor;
								PressTimer = -1d;
							}
						}
					}
					// Runs on every mouse pass on tab 2, so the clamp in phase 12 applies even
					// when ScrollDelta is 0.
					HandlePhase(12d);
				}
				// With IsRunning 1, the tab-3 button only calls CheckTrialPurchase.
				if (ActiveTab == 3d && GameState.IsRunning == 1) {
					if (GameState.HoveredButton == StringResolver.LookupString(-1904386078)) {
						if (GameObject.MousePressed(GameObject.MouseLeft, 1d)) {
							GameObject.PlaySound(StringResolver.LookupString(-1904388867));
							CheckTrialPurchase();
						}
					}
				}
				if (ActiveTab == 3d && GameState.IsRunning == 0) {
					ScrollDelta = 0d;
					// Computes CurrentTableIndex from the current slots before the word count is
					// read below.
					ArgA = StateSlots.GetCell(0d);
					ArgB = StateSlots.GetCell(1d);
					ArgC = StateSlots.GetCell(2d);
					HandlePhase(15d);
					// With 5 words the step is 310 pixels and the knob sits at TrackX + 310 × row;
					// with 0 or 1 words the divisor is held at 1.
					ScrollTextStep = TrackLength / GameObject.Max(1d, GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) - 1d);
					ScratchX = (double)((CellValue)(OriginX + TrackX) + (CellValue)(TrackLength / GameObject.Max(1d, GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) - 1d)) * StateSlots.GetCell(3d));
					ScratchY = OriginY + TrackY;
					if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX - 32d, ScratchY - 8d, ScratchX + 32d, ScratchY + 56d)) {
						HoverFlag = 1d;
					}
					if (GameObject.MouseDown(GameObject.MouseLeft)) {
						if (HoverFlag == 1d || HoverLatch == 1d) {
							HoverFlag = 1d;
							if (HoverLatch == 0d) {
								HoverLatch = 1d;
							}
							// Dragging picks the nearest word position. With a count of 0 no
							// position is tested and BestIndex stays -1, which is then stored in
							// slot 3.
							if (GameObject.MouseX < TrackX) {
								StateSlots.SetCell(3d, (CellValue)0d);
							} else {
								BestIndex = -1d;
								BestDistance = 9999d;
								LoopIndex = 0d;
								while (LoopIndex < GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle)) {
									if (GameObject.PointDistance(GameObject.MouseX, 0d, TrackX + ScrollTextStep * LoopIndex, 0d) < BestDistance) {
										BestDistance = GameObject.PointDistance(GameObject.MouseX, 0d, TrackX + ScrollTextStep * LoopIndex, 0d);
										BestIndex = LoopIndex;
									}
									LoopIndex += 1d;
								}
								StateSlots.SetCell(3d, (CellValue)BestIndex);
								PressTimer = -1d;
							}
						}
					} else {
						HoverLatch = 0d;
					}
					InfoX = OriginX + GameState.SafeLeft + 320d + 48d;
					InfoY = OriginY + GameState.CentreY - 64d - GameObject.Floor(224d) + 24d;
					// A click on a hovered word row selects it, except during a drag.
					if (PendingSlot != -1d) {
						if (HoverLatch == 0d) {
							if (GameObject.MousePressed(GameObject.MouseLeft, 1d)) {
								GameObject.PlaySound(StringResolver.LookupString(-1904388856));
								StateSlots.SetCell(3d, (CellValue)PendingSlot);
								PressTimer = -1d;
							}
						}
					}
					// Backspace clears all slots and puts focus back on the first column.
					if (GameObject.IsKeyPressed(GameObject.BackspaceKey)) {
						GameObject.ClearKey(GameObject.BackspaceKey);
						GameObject.PlaySound(StringResolver.LookupString(-1904388856));
						SubIndex = 0d;
						SubIndexB = 0d;
						while (SubIndexB < 4) {
							StateSlots.SetCell(SubIndexB, (CellValue)0d);
							SubIndexB += 1d;
						}
					}
					// Typing the key for letter i + 1 fills the focused column. For example, with
					// SubIndex 0 the third key gives ArgA = 3, and phase 15 gives index 2. If that
					// table has words, the slot is set, later slots are cleared and focus moves to
					// the next column; after column 2 it wraps to 0. If the table is empty, the
					// slot is left as it was and focus goes back to 0.
					LoopIndex = 0d;
					while (LoopIndex < 26) {
						if (GameObject.IsKeyPressed(GameObject.Ord(PageNames.GetItem(LoopIndex)))) {
							GameObject.ClearKey(GameObject.Ord(PageNames.GetItem(LoopIndex)));
							GameObject.PlaySound(StringResolver.LookupString(-1904388856));
							if (SubIndex == 0d) {
								ArgA = LoopIndex + 1d;
								ArgB = 0d;
								ArgC = 0d;
								HandlePhase(15d);
							}
							if (SubIndex == 1d) {
								ArgA = StateSlots.GetCell(0d);
								ArgB = LoopIndex + 1d;
								ArgC = 0d;
								HandlePhase(15d);
							}
							if (SubIndex == 2d) {
								ArgA = StateSlots.GetCell(0d);
								ArgB = StateSlots.GetCell(1d);
								ArgC = LoopIndex + 1d;
								HandlePhase(15d);
							}
							if (GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) != 0d) {
								StateSlots.SetCell(SubIndex, (CellValue)(LoopIndex + 1d));
								SubIndexB = SubIndex + 1d;
								while (SubIndexB < 4) {
									StateSlots.SetCell(SubIndexB, (CellValue)0d);
									SubIndexB += 1d;
								}
								SubIndex += 1d;
								if (SubIndex > 2d) {
									SubIndex = 0d;
								} else {
									return;
								}
							} else {
								SubIndex = 0d;
							}
							return;
						}
						LoopIndex += 1d;
					}
				}
				return;
			}
			//Main Menu
			if (GameObject.CheckButton(0d, KeyLeftLabels.GetCell(GameState.KeyLayout), 1d)) {
				GameObject.PlaySound(StringResolver.LookupString(-1904388753));
				PressTimer = -1d;
				ActiveTab -= 1d;
				if (ActiveTab < 0d) {
					ActiveTab = 3d;
				}
			}
			if (GameObject.CheckButton(0d, KeyRightLabels.GetCell(GameState.KeyLayout), 1d)) {
				GameObject.PlaySound(StringResolver.LookupString(-1904388753));
				PressTimer = -1d;
				ActiveTab += 1d;
				if (ActiveTab > 3d) {
					ActiveTab = 0d;
				}
			}
			if (ActiveTab == 0d) {
				// Saved before any move so that a move landing only on empty cells can be undone.
				SavedColumn = ChosenColumn;
				SavedRow = ChosenRow;
				//up
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904388025), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					ChosenRow -= 1d;
					if (ChosenRow < 0d) {
						ChosenRow = 4d;
					}
					if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
						ChosenRow -= 1d;
					}
					if (ChosenRow < 0d) {
						ChosenRow = 4d;
					}
					if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
						ChosenRow -= 1d;
					}
					if (ChosenRow < 0d) {
						ChosenRow = 4d;
					}
					if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
						ChosenColumn = SavedColumn;
						ChosenRow = SavedRow;
					}
					PressTimer = -1d;
				}
				//down
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387919), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					ChosenRow += 1d;
					if (ChosenRow > 4d) {
						ChosenRow = 0d;
					}
					if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
						ChosenRow += 1d;
					}
					if (ChosenRow > 4d) {
						ChosenRow = 0d;
					}
					if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
						ChosenRow += 1d;
					}
					if (ChosenRow > 4d) {
						ChosenRow = 0d;
					}
					if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
						ChosenColumn = SavedColumn;
						ChosenRow = SavedRow;
					}
					PressTimer = -1d;
				}
				//split l
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387935), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					// Phase 6 steps one column left, skipping empty cells, and pans.
					HandlePhase(6d);
					PressTimer = -1d;
				}
				//split r
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387951), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					// Phase 7 steps one column right, skipping empty cells, and pans.
					HandlePhase(7d);
					PressTimer = -1d;
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386054), 1d)) {
					HandlePhase(14d);
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386062), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904386750));
					PressTimer = 1d;
				}
			}
			if (ActiveTab == 1d) {
				// Tab 1 works like tab 0 but on KatakanaChart and the Second* fields.
				SavedSecondColumn = SecondColumn;
				SavedSecondRow = SecondRow;
				//up
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904388025), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					SecondRow -= 1d;
					if (SecondRow < 0d) {
						SecondRow = 4d;
					}
					if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
						SecondRow -= 1d;
					}
					if (SecondRow < 0d) {
						SecondRow = 4d;
					}
					if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
						SecondRow -= 1d;
					}
					if (SecondRow < 0d) {
						SecondRow = 4d;
					}
					if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
						SecondColumn = SavedSecondColumn;
						SecondRow = SavedSecondRow;
					}
					PressTimer = -1d;
				}
				//down
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387919), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					SecondRow += 1d;
					if (SecondRow > 4d) {
						SecondRow = 0d;
					}
					if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
						SecondRow += 1d;
					}
					if (SecondRow > 4d) {
						SecondRow = 0d;
					}
					if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
						SecondRow += 1d;
					}
					if (SecondRow > 4d) {
						SecondRow = 0d;
					}
					if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
						SecondColumn = SavedSecondColumn;
						SecondRow = SavedSecondRow;
					}
					PressTimer = -1d;
				}
				//split l
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387935), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					HandlePhase(6d);
					PressTimer = -1d;
				}
				//split r
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387951), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					HandlePhase(7d);
					PressTimer = -1d;
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386054), 1d)) {
					HandlePhase(14d);
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386062), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904386750));
					PressTimer = 1d;
				}
			}
			if (ActiveTab == 2d) {
				// At most one button counts per call because of the else chain. Up and down move
				// CursorY and carry into the next or previous grid column through ScrollDelta.
				// KeyUp and KeyDown labels page by 15 columns, and the other two buttons move one
				// column.
				ScrollDelta = 0d;
				//up
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904388025), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					PressTimer = -1d;
					CursorY -= 1d;
					if (CursorY < 0d) {
						CursorY = TileSize - 1d;
						ScrollDelta = -1d;
					}
				} else {
					//down
					if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387919), 1d)) {
						GameObject.PlaySound(StringResolver.LookupString(-1904388856));
						PressTimer = -1d;
						CursorY += 1d;
						if (CursorY > TileSize - 1d) {
							CursorY = 0d;
							ScrollDelta = 1d;
						}
					} else {
						//left
						if (GameObject.CheckButton(0d, KeyUpLabels.GetCell(GameState.KeyLayout), 1d)) {
							GameObject.PlaySound(StringResolver.LookupString(-1904388856));
							PressTimer = -1d;
							// From a ScrollDelta of 0 this is -15, one full view; phase 12 walks
							// it one column at a time.
							ScrollDelta -= TileCount;
						} else {
							//right
							if (GameObject.CheckButton(0d, KeyDownLabels.GetCell(GameState.KeyLayout), 1d)) {
								GameObject.PlaySound(StringResolver.LookupString(-1904388856));
								PressTimer = -1d;
								ScrollDelta += TileCount;
							} else {
								//left
								if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387935), 1d)) {
									ScrollDelta = -1d;
									GameObject.PlaySound(StringResolver.LookupString(-1904388856));
								} else {
									//right
									if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387951), 1d)) {
										ScrollDelta = 1d;
										GameObject.PlaySound(StringResolver.LookupString(-1904388856));
									}
								}
							}
						}
					}
				}
				// Applies any ScrollDelta set above before the buttons below run.
				HandlePhase(12d);
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386062), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904386750));
					PressTimer = 1d;
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386078), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388867));
					PressTimer = -1d;
					if (ColorChoice == ColorOptionA) {
						ColorChoice = ColorOptionB;
					} else {
						ColorChoice = ColorOptionA;
					}
				}
			}
			if (ActiveTab == 3d && GameState.IsRunning == 1) {
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386078), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388867));
					CheckTrialPurchase();
				}
			}
			// Left and right move focus among the three columns and the list. Columns that cannot
			// be used yet are skipped: from the list, left goes to column 0 if slot 0 is empty, or
			// to column 1 if slot 1 is empty; right from an empty column 0 or 1 jumps to the list.
			if (ActiveTab == 3d && GameState.IsRunning == 0) {
				ScrollDelta = 0d;
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387935), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388856));
					PressTimer = -1d;
					if (SubIndex == 3d && StateSlots.GetCell(0d) == (CellValue)0d) {
						SubIndex = 0d;
					} else if (SubIndex == 3d && StateSlots.GetCell(1d) == (CellValue)0d) {
						SubIndex = 1d;
					} else {
						SubIndex -= 1d;
					}
					if (SubIndex < 0d) {
						SubIndex = 3d;
					}
				} else {
					if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387951), 1d)) {
						GameObject.PlaySound(StringResolver.LookupString(-1904388856));
						PressTimer = -1d;
						if (SubIndex == 0d && StateSlots.GetCell(0d) == (CellValue)0d) {
							SubIndex = 3d;
						} else if (SubIndex == 1d && StateSlots.GetCell(1d) == (CellValue)0d) {
							SubIndex = 3d;
						} else {
							SubIndex += 1d;
						}
						if (SubIndex > 3d) {
							SubIndex = 0d;
						}
					} else {
						// Paging moves 7 rows, one screen of the list, and only when the list has
						// focus. Up and down move the focused slot by 1 through phase 13.
						if (GameObject.CheckButton(0d, KeyUpLabels.GetCell(GameState.KeyLayout), 1d)) {
							GameObject.PlaySound(StringResolver.LookupString(-1904388856));
							if (SubIndex == 3d) {
								ScrollDelta -= 7d;
							}
						} else {
							if (GameObject.CheckButton(0d, KeyDownLabels.GetCell(GameState.KeyLayout), 1d)) {
								GameObject.PlaySound(StringResolver.LookupString(-1904388856));
								if (SubIndex == 3d) {
									ScrollDelta += 7d;
								}
							} else {
								//up
								if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904388025), 1d)) {
									ScrollDelta = -1d;
									GameObject.PlaySound(StringResolver.LookupString(-1904388856));
								} else {
									//down
									if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904387919), 1d)) {
										ScrollDelta = 1d;
										GameObject.PlaySound(StringResolver.LookupString(-1904388856));
									}
								}
							}
						}
					}
				}
				HandlePhase(13d);
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386054), 1d)) {
					HandlePhase(14d);
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386062), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904386750));
					PressTimer = 1d;
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386078), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388867));
					ModeToggle += 1d;
					if (ModeToggle > 1d) {
						ModeToggle = 0d;
					}
				}
				if (GameObject.CheckButton(0d, StringResolver.LookupString(-1904386166), 1d)) {
					GameObject.PlaySound(StringResolver.LookupString(-1904388867));
					SubModeToggle += 1d;
					if (SubModeToggle > 1d) {
						SubModeToggle = 0d;
					}
					LoopIndex = 0d;
					while (LoopIndex < 4) {
						StateSlots.SetCell(LoopIndex, (CellValue)0d);
						LoopIndex += 1d;
					}
					SubIndex = 0d;
				}
			}
		}
	}

	/// <summary>
	/// Dispatches on a phase number. The if blocks are separate, but each value matches only one of
	/// them. Phase 5 calls 2 or 3 itself, and phase 15 only computes CurrentTableIndex from ArgA to
	/// ArgC.
	/// </summary>
	public override void HandlePhase(double phase) {
		if (phase == 2d) {
			//set pic
			CenterX = GameObject.ScreenWidth / 2d;
			CenterY = GameObject.ScreenHeight / 2d;
			ScratchX = GameObject.ScreenWidth / 2d;
			ScratchY = GameObject.ScreenHeight / 2d;
			PanelSize = 256d;
			SelectedTileId = -1d;
			ColumnCounter = 0d;
			// Tile index = ScrollOffset + column × 5 + row; for example, offset 10, column 2, row
			// 3 gives 23. Indices at or past KanjiCount are not drawn, so the last view can be
			// partly empty.
			while (ColumnCounter < TileCount) {
				RowCounter = 0d;
				while (RowCounter < TileSize) {
					ArgA = ScrollOffset + ColumnCounter * TileSize + RowCounter;
					if (ArgA < GameState.KanjiCount) {
						TileId = GameObject.ListGet(ColorChoice, ArgA);
						ScratchX = OriginX + ListX + ColumnCounter * ItemWidth;
						ScratchY = OriginY + ListY + RowCounter * ItemHeight;
						HalfSize = 40d;
						// The highlighted tile gets radius 60 and the color at kind + 8 in
						// KindColors instead of the plain kind color.
						if (ScrollCursor == ColumnCounter && CursorY == RowCounter) {
							ReturnX = ScratchX;
							ReturnY = ScratchY;
							HalfSize = 60d;
							SelectedTileId = TileId;
							GameObject.SetDrawColor(GameState.KindColors.GetColor(GameState.GlyphKinds.GetValue(TileId) + 8d));
						} else {
							GameObject.SetDrawColor(GameState.KindColors.GetColor(GameState.GlyphKinds.GetValue(TileId)));
						}
						// A hovered tile records its view column and row for ProcessInput and
						// takes the mid color, except during a drag.
						if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX - HalfSize, ScratchY - HalfSize, ScratchX + HalfSize, ScratchY + HalfSize)) {
							if (HoverLatch == 0d) {
								PendingTileA = ColumnCounter;
								PendingTileB = RowCounter;
								GameObject.SetDrawColor(GameState.KindMidColors.GetColor(GameState.GlyphKinds.GetValue(TileId)));
							}
						}
						GameObject.DrawCircle(ScratchX, ScratchY, HalfSize, (DrawFlags)0d);
						// Each glyph is a 64 × 64 cell of its sheet, taken at column × 64 and row
						// × 64 and drawn centred on the tile.
						GameObject.DrawSpritePartExt(GameState.GlyphSheets.GetValue(TileId), 0d, GameState.GlyphColumns.GetValue(TileId) * 64d, GameState.GlyphRows.GetValue(TileId) * 64d, 64d, 64d, ScratchX - 32, ScratchY - 32d, 1d, 1d, GameObject.BlackColor, 1d);
					}
					//next
					RowCounter += 1d;
				}
				//next
				ColumnCounter += 1d;
			}
			// The highlighted tile is drawn again after the loop, so its larger circle and stroke
			// path sit on top of its neighbours.
			GameObject.SetDrawColor(GameState.KindColors.GetColor(GameState.GlyphKinds.GetValue(SelectedTileId) + 8d));
			GameObject.DrawCircle(ReturnX, ReturnY, 60d, (DrawFlags)0d);
			GameObject.DrawPath(SelectedTileId, ReturnX - 48d, ReturnY - 48d, 96d);
			// ArgA is reused as the label index: 0 for option A, 1 otherwise.
			if (ColorChoice == ColorOptionA) {
				ArgA = 0d;
			} else {
				ArgA = 1d;
			}
			if (GameState.MouseMode == 1d) {
				GameObject.DrawPrompt(OriginX + GameState.SafeLeft, OriginY + GameState.SafeBottom - 48d, StringResolver.LookupString(-1904386078), MenuLabelsAlt.GetCell(ArgA), 32d, 0d);
			} else {
				GameObject.DrawPrompt(OriginX + GameState.SafeLeft, OriginY + GameState.SafeBottom - 48d, StringResolver.LookupString(-1904386078), MenuLabels.GetCell(ArgA), 32d, 0d);
			}
			//set pic2
			PanelSize = 160d;
			ScratchX = OriginX + GameState.CentreX - 524d;
			ScratchY = OriginY + GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.855);
			GameState.PrimaryColor = GameObject.BlackColor;
			if (PressTimer > 0d) {
				GameObject.DrawPathUpTo(SelectedTileId, ScratchX - PanelSize / 2d, ScratchY - PanelSize / 2d + 8d, PanelSize, PressTimer);
			} else {
				GameObject.DrawPath(SelectedTileId, ScratchX - PanelSize / 2d, ScratchY - PanelSize / 2d + 8d, PanelSize);
			}
			GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 0d, 0d);
			// Estimates the caption's drawn width with the 0.3232 text scale. A caption narrower
			// than the 160-pixel panel is centred under it; a wider one starts at the panel's left
			// edge.
			ArgA = GameObject.StringWidth(GameState.Captions.GetItem(SelectedTileId)) * 0.32323232323232326;
			if (ArgA < PanelSize) {
				GameObject.SetHAlign(1d);
				GameObject.DrawTextSized(ScratchX, ScratchY + PanelSize / 2d, GameState.Captions.GetItem(SelectedTileId), 32d);
			} else {
				GameObject.DrawTextSized(ScratchX - PanelSize / 2d, ScratchY + PanelSize / 2d, GameState.Captions.GetItem(SelectedTileId), 32d);
			}
			GameObject.SetHAlign(1d);
			GameObject.DrawTextSized(OriginX + GameState.CentreX, ScratchY + PanelSize / 2d, GameState.KindNames.GetItem(GameState.GlyphKinds.GetValue(SelectedTileId)), 32d);
			GameObject.SetHAlign(0d);
			GameObject.SetVAlign(0d);
			ReturnX = ScratchX + PanelSize / 2d;
			ReturnY = ScratchY;
			//Size Of Thing To Draw
			CenterX = ScratchX;
			CenterY = ScratchY - 42d;
			ReturnOffset = 320d + (PanelSize / 2d);
			TileScale = 1d;
			ColumnSpacing = GameObject.Floor(64d * TileScale);
			RowSpacing = GameObject.Floor(64d * TileScale);
			// The highlighted tile's id selects the row in every reading table used below.
			SubIndexB = SelectedTileId;
			TextLength = 0d;
			LoopIndex = 0d;
			while (GameState.SecondReadingGlyphs.GetCell(SubIndexB, LoopIndex) != -999d) {
				TextLength += 1d;
				LoopIndex += 1d;
			}
			ScratchY = CenterY - 32d;
			LoopIndex = 0d;
			while (GameState.SecondReadingGlyphs.GetCell(SubIndexB, LoopIndex) != -999d) {
				ScratchX = CenterX - ReturnOffset - GameObject.Floor(TextLength * 32d) + LoopIndex * ColumnSpacing;
				// Second-reading glyphs start at the preview's right edge and are placed 64 pixels
				// apart in magenta.
				ScratchX = ReturnX + LoopIndex * ColumnSpacing;
				GameObject.DrawSpritePartExt(GameState.SecondReadingSheets.GetCell(SubIndexB, LoopIndex), 0d, GameState.SecondReadingColumns.GetCell(SubIndexB, LoopIndex), GameState.SecondReadingRows.GetCell(SubIndexB, LoopIndex), 64d, 64d, ScratchX, ScratchY, TileScale, TileScale, MagentaColor, 1d);
				LoopIndex += 1d;
			}
			// The wrap pass treats the line as already holding the second-reading glyphs plus two
			// spaces. A glyph with code 44 closes a segment. When a segment would push the line
			// past 17 - LineCount glyphs, the segment's first glyph is flagged to start a new
			// line, so each line can hold one fewer. Example with no second readings: 10 glyphs, a
			// 44, then 8 glyphs; GapCount reaches 13 and the 6th glyph after the break overflows,
			// so glyph 11 is flagged.
			ConsecutiveCount = 0d;
			LineCount = 0d;
			GapCount = LoopIndex + 2d;
			WrapStart = -GapCount;
			LoopIndex = 0d;
			// Clears the wrap flags left from the previous entry. The table holds a flag for each
			// of the 100 columns a list row has.
			while (LoopIndex < 100) {
				WrapFlags.SetValue(LoopIndex, 0d);
				LoopIndex += 1d;
			}
			LoopIndex = 0d;
			// Second pass fills the flags; the next loop draws from them.
			while (GameState.FirstReadingGlyphs.GetCell(SubIndexB, LoopIndex) != -999d) {
				if (GameState.FirstReadingCodes.GetCell(SubIndexB, LoopIndex) == 44d) {
					GapCount += ConsecutiveCount + 1d;
					ConsecutiveCount = 0d;
				} else {
					if (GapCount + ConsecutiveCount > 17d - LineCount) {
						WrapFlags.SetValue(WrapStart + GapCount, 1d);
						WrapStart += GapCount;
						GapCount = 0d;
						LineCount += 1d;
					}
					ConsecutiveCount += 1d;
				}
				LoopIndex += 1d;
			}
			TitleY = ReturnY - 42d - 32d + 64d;
			TitleX = ReturnX;
			// First-reading glyphs start one glyph-width after the last second-reading glyph, or
			// at the preview's right edge when there are none.
			ScratchX = ScratchX + 128d;
			if (GameState.SecondReadingGlyphs.GetCell(SubIndexB, 0d) == -999d) {
				ScratchX = ReturnX;
			}
			LineCount = 0d;
			LoopIndex = 0d;
			// A flagged glyph goes back to TitleX and moves down one 64-pixel row.
			while (GameState.FirstReadingGlyphs.GetCell(SubIndexB, LoopIndex) != -999d) {
				if (WrapFlags.GetValue(LoopIndex) == 1d) {
					ScratchX = TitleX;
					ScratchY += RowSpacing;
				}
				GameObject.DrawSpritePartExt(GameState.FirstReadingSheets.GetCell(SubIndexB, LoopIndex), 0d, GameState.FirstReadingColumns.GetCell(SubIndexB, LoopIndex), GameState.FirstReadingRows.GetCell(SubIndexB, LoopIndex), 64d, 64d, ScratchX, ScratchY, TileScale, TileScale, OrangeColor, 1d);
				ScratchX += ColumnSpacing;
				LoopIndex += 1d;
			}
		}
		if (phase == 3d) {
			//const
			if (GameState.IsRunning == 1) {
				GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1d, 0d);
				GameObject.DrawTextSized(OriginX + GameState.CentreX, OriginY + GameState.CentreY - 288d + 4d - 24d, GameState.BrowserTrialText, 32d);
				GameObject.DrawPrompt(OriginX + GameState.CentreX, OriginY + GameState.CentreY - 160d - 24d, StringResolver.LookupString(-1904386078), StringResolver.LookupString(-1904390729), 32d, 1d);
				return;
			}
			SubmenuX = OriginX + GameState.SafeLeft + 48d + 48d;
			// Centres the 9 letter rows on the panel: CentreY - 64 - 48 × 4 - 24 + 24, which is
			// CentreY - 256.
			SubmenuY = OriginY + GameState.CentreY - 64d - GridGap * GameObject.Floor(GridSize / 2d) - GridGap / 2d + 24d;
			InfoX = OriginX + GameState.SafeLeft + 320d + 48d;
			InfoY = OriginY + GameState.CentreY - 64d - GameObject.Floor(224d) + 24d;
			GameObject.DrawPrompt(OriginX + GameState.SafeLeft, OriginY + GameState.SafeBottom - 48d, StringResolver.LookupString(-1904386078), SubmenuTitles.GetCell(ModeToggle), 32d, 0d);
			// The voice prompt appears here only in button mode with ModeToggle 0.
			if (GameState.MouseMode == 0d && ModeToggle == 0d) {
				GameObject.DrawPrompt(OriginX + GameState.CentreX - 24d, OriginY + GameState.SafeBottom - 48d, StringResolver.LookupString(-1904386054), string.Empty, 32d, 0d);
			}
			GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1d, 1d);
			SubmenuGap = ListGap;
			ScratchX = SubmenuX;
			SubmenuCell = GridGap;
			SubmenuCount = GridSize;
			SubIndexB = 0d;
			// Draws the three letter columns, each showing 9 neighbouring values around its
			// current letter.
			while (SubIndexB < 3d) {
				SubmenuHighlight = 0d;
				if (StateSlots.GetCell(0d) == (CellValue)0d && SubIndexB == 1d) {
					SubmenuHighlight = 1d;
				}
				if (StateSlots.GetCell(1d) == (CellValue)0d && SubIndexB == 2d) {
					SubmenuHighlight = 1d;
				}
				ScratchY = SubmenuY;
				SubmenuRow = 0d;
				while (SubmenuRow < SubmenuCount) {
					// Row r shows (slot - 4 + r) wrapped into 0 to 26, so the current value is in
					// the middle row. With slot 1 the rows show 24, 25, 26, 0, 1, 2, 3, 4, 5. The
					// negative results are fixed by adding 27.
					LoopIndex = GameObject.Mod((double)(StateSlots.GetCell(SubIndexB) - (CellValue)GameObject.Floor(SubmenuCount / 2d) + (CellValue)SubmenuRow), 27d);
					if (LoopIndex < 0) {
						LoopIndex += 27d;
					}
					// The current row gets half a cell of extra space above and below (here and
					// after it is drawn), so the enlarged letter pushes later rows down 48 pixels.
					if (StateSlots.GetCell(SubIndexB) == (CellValue)(LoopIndex)) {
						ScratchY += SubmenuCell / 2d;
						// The circle is at full alpha only when its column has focus and is not
						// dimmed, and it is drawn only while the window is active.
						if (SubIndex != SubIndexB || SubmenuHighlight == 1d) {
							GameObject.SetDrawAlpha(0.5);
						} else {
							GameObject.SetDrawAlpha(1d);
						}
						GameObject.SetDrawColor(SelectedGrey);
						if (GameObject.WindowActive() == 1d) {
							GameObject.DrawCircle(ScratchX, ScratchY + SubmenuRow * SubmenuCell, SubmenuGap, (DrawFlags)0d);
						}
						GameObject.SetDrawAlpha(1d);
					}
					GameObject.SetDrawColor(GameObject.BlackColor);
					// Builds the Args for a candidate letter in this column so that phase 15 gives
					// the table this choice would open. Letters whose table has no words are then
					// dimmed.
					ArgA = StateSlots.GetCell(0d);
					ArgB = 0d;
					ArgC = 0d;
					if (SubIndex >= 0d) {
						if (SubIndexB == 0d) {
							ArgA = LoopIndex;
						}
					}
					if (SubIndex >= 0d) {
						if (SubIndexB == 1d) {
							ArgB = LoopIndex;
						}
					}
					if (SubIndex >= 1d) {
						if (SubIndexB == 2d) {
							ArgB = StateSlots.GetCell(1d);
							ArgC = LoopIndex;
						}
					}
					HandlePhase(15d);
					// Also dims all of column 2 while focus is on column 0, and any column that
					// SubmenuHighlight marks.
					if (GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) == 0d || (SubIndex == 0d && SubIndexB == 2d || SubmenuHighlight == 1d)) {
						GameObject.SetDrawAlpha(0.5);
					} else {
						GameObject.SetDrawAlpha(1d);
					}
					// Value 0 shows a lookup string; values 1 to 26 show the letters A to Z via
					// Chr(64 + value).
					if (LoopIndex == 0d) {
						GlyphText = StringResolver.LookupString(-1904402678);
					} else {
						GlyphText = GameObject.Chr(65d + LoopIndex - 1);
					}
					if (StateSlots.GetCell(SubIndexB) == (CellValue)(LoopIndex)) {
						GameObject.DrawTextSized(ScratchX, ScratchY + SubmenuRow * SubmenuCell, GlyphText, 64d);
					} else {
						GameObject.DrawTextSized(ScratchX, ScratchY + SubmenuRow * SubmenuCell, GlyphText, 32d);
					}
					if (StateSlots.GetCell(SubIndexB) == (CellValue)(LoopIndex)) {
						ScratchY += SubmenuCell / 2d;
					}
					GameObject.SetDrawAlpha(1d);
					//next
					SubmenuRow += 1d;
				}
				ScratchX += GridStride;
				SubIndexB += 1d;
			}
			GameObject.SetDrawAlpha(1d);
			GameObject.SetHAlign(0d);
			GameObject.SetVAlign(0d);
			// Computes the table from the real slots again, because the previews above left
			// CurrentTableIndex on the last candidate.
			ArgA = StateSlots.GetCell(0d);
			ArgB = StateSlots.GetCell(1d);
			ArgC = StateSlots.GetCell(2d);
			HandlePhase(15d);
			ScratchX = InfoX;
			ScratchY = InfoY;
			// Shows up to 7 rows, keeping the selected row third from the top but never past the
			// last 7. With 20 words and row 10, rows 7 to 13 are shown; with row 19, rows 13 to
			// 19.
			FirstVisibleIndex = GameObject.Min(GameObject.Max(0d, GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) - 7d), GameObject.Max(0d, (double)(StateSlots.GetCell(3d) - (CellValue)3d)));
			ItemCounter = 0d;
			LoopIndex = FirstVisibleIndex;
			while (LoopIndex < GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle)) {
				if (SubModeToggle == 0d) {
					ItemId = GameState.HeadwordIndex.GetCell(CurrentTableIndex, LoopIndex);
				} else {
					ItemId = GameState.SearchIndex.GetCell(CurrentTableIndex, LoopIndex);
				}
				if (GameState.MouseMode == 1d) {
					// The hover box runs from 24 left of the row to 1216 right of it and is 56
					// tall. It records PendingSlot only for rows that are not already selected.
					if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX - 24d, ScratchY + 4d, ScratchX + 512d + 512d + 192d, ScratchY + 4d + 48d + 8d)) {
						GameObject.SetDrawAlpha(0.5);
						GameObject.SetDrawColor(SelectedGrey);
						if (StateSlots.GetCell(3d) != (CellValue)(LoopIndex)) {
							PendingSlot = LoopIndex;
							GameObject.DrawRoundRectangle(ScratchX - 24d, ScratchY + 4d, ScratchX + 512d + 512d + 192d, ScratchY + 4d + 48d + 8d);
						}
						GameObject.SetDrawAlpha(1d);
					}
				}
				// The selected row's box is at full alpha when the list has focus or in mouse
				// mode, and half alpha otherwise.
				if (StateSlots.GetCell(3d) == (CellValue)(LoopIndex)) {
					if (SubIndex == 3d || GameState.MouseMode == 1d) {
						GameObject.SetDrawAlpha(1d);
					} else {
						GameObject.SetDrawAlpha(0.5);
					}
					GameObject.SetDrawColor(SelectedGrey);
					if (GameObject.WindowActive() == 1d) {
						GameObject.DrawRoundRectangle(ScratchX - 24d, ScratchY + 4d, ScratchX + 512d + 512d + 192d, ScratchY + 4d + 48d + 8d);
					}
					GameObject.SetDrawAlpha(1d);
				}
				GameObject.SetDrawColor(GameObject.BlackColor);
				GameObject.DrawTextSized(ScratchX + PageStep * SubModeToggle, ScratchY, GameState.Headwords.GetItem(ItemId), 32d);
				// Draws the word's kanji glyphs if it has any, otherwise its kana glyphs. The tint
				// comes from TileColors at the first glyph's kind.
				if (GameState.WordKanjiGlyphs.GetCell(ItemId, 0d) != -999d) {
					GameState.SecondaryColor = TileColors.GetColor(GameObject.GlyphKind(GameState.WordKanjiGlyphs.GetCell(ItemId, 0d)));
					ColumnCounter = 0d;
					while (GameState.WordKanjiGlyphs.GetCell(ItemId, ColumnCounter) != -999d) {
						GameObject.DrawGlyph(ScratchX + PageStep + ColumnCounter * 64d - PageStep * SubModeToggle, ScratchY, GameState.WordKanjiGlyphs.GetCell(ItemId, ColumnCounter), TileScale);
						ColumnCounter += 1d;
					}
				} else {
					GameState.SecondaryColor = TileColors.GetColor(GameObject.GlyphKind(GameState.WordKanaGlyphs.GetCell(ItemId, 0d)));
					ColumnCounter = 0d;
					while (GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter) != -999d) {
						GameObject.DrawGlyph(ScratchX + PageStep + ColumnCounter * 64d - PageStep * SubModeToggle, ScratchY, GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter), TileScale);
						ColumnCounter += 1d;
					}
				}
				GameState.SecondaryColor = GameObject.BlackColor;
				ScratchY += 64d;
				if (ItemCounter > 5d) {
					break;
				}
				ItemCounter += 1d;
				//next
				LoopIndex += 1d;
			}
			ScratchX = OriginX + GameState.CentreX + GameState.SafeWidth / 3.2;
			ScratchY = OriginY + GameState.SafeTop + 128d;
			GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1d, 0d);
			// Header showing the selected row as a 1-based number together with the word count.
			GameObject.DrawTextSized(ScratchX, ScratchY, StringResolver.LookupString(-1904402574) + GameObject.ToText(StateSlots.GetCell(3d) + (CellValue)1d) + StringResolver.LookupString(-1904393986) + GameObject.ToText(GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle)), 32d);
			ScratchX = OriginX + GameState.CentreX - GameState.SafeWidth / 3.2;
			if (GameState.MouseMode == 1d) {
				GameObject.DrawTextSized(ScratchX, ScratchY, HudTitle, 32d);
			}
			ScratchX = OriginX + GameState.SafeLeft + 128d;
			GameObject.DrawPrompt(OriginX + GameState.CentreX, ScratchY, StringResolver.LookupString(-1904386166), ModeLabels.GetCell(SubModeToggle), 32d, 1d);
			GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1d, 0d);
			if (SubModeToggle == 0d) {
				// The selected row's item feeds the detail area below.
				ItemId = GameState.HeadwordIndex.GetCell(CurrentTableIndex, StateSlots.GetCell(3d));
			} else {
				ItemId = GameState.SearchIndex.GetCell(CurrentTableIndex, StateSlots.GetCell(3d));
			}
			TileScale = 1d;
			PriceX = 790d;
			DetailWidth = 90d;
			ButtonWidth = 128d;
			DetailX = 960d;
			DetailY = 864d - ButtonWidth / 2d;
			DetailRightX = 1280d;
			DetailBottomY = 938d;
			CommandX = 640d;
			CommandY = GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.855) + 80d;
			ScratchX = OriginX + CommandX;
			ScratchY = OriginY + CommandY;
			if (GameState.MouseMode == 0d) {
				if (ModeToggle == 0d) {
					GameObject.DrawTextSized(ScratchX, ScratchY, GameState.WordSounds.GetItem(ItemId), 32d);
				}
			} else {
				if (ModeToggle == 0d) {
					GameObject.DrawPrompt(ScratchX, ScratchY, StringResolver.LookupString(-1904386054), GameState.WordSounds.GetItem(ItemId), 32d, 1d, 576d);
				}
			}
			TextLength = 0d;
			ColumnCounter = 0d;
			while (GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter) != -999d) {
				TextLength += 1d;
				ColumnCounter += 1d;
			}
			PanelSize = ButtonWidth;
			ColumnSpacing = PanelSize;
			// With ModeToggle 0, glyphs are 128 apart and centred on DetailX: 3 glyphs start at
			// 960 - 192 = 768. With ModeToggle 1 they spread over 1280 pixels: 3 glyphs get
			// spacing 320 and start at 960 - 640 + 320 - 64 = 576.
			ScratchX = OriginX + DetailX - GameObject.Floor(TextLength / 2d * ColumnSpacing);
			if (ModeToggle == 1d) {
				ColumnSpacing = 1280d / (TextLength + 1d);
				ScratchX = OriginX + DetailX - 640d + ColumnSpacing - PanelSize / 2d;
			}
			ScratchY = OriginY + DetailY;
			RunningWidth = 0d;
			ColumnCounter = 0d;
			while (GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter) != -999d) {
				// While animating, each glyph gets PressTimer minus the stroke lengths of the
				// glyphs before it, so it starts once they finish.
				if (PressTimer == -1d) {
					GameObject.DrawPath(GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter), ScratchX + ColumnCounter * ColumnSpacing, ScratchY, PanelSize);
				} else {
					GameObject.DrawPathUpTo(GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter), ScratchX + ColumnCounter * ColumnSpacing, ScratchY, PanelSize, PressTimer - RunningWidth);
				}
				if (ModeToggle == 1d) {
					TextOffsetX = 0d;
					// A reading shared by this glyph and the next is centred between them.
					// Otherwise the glyph's own caption is used, or for one lookup value a
					// one-character substring of the next glyph's caption. Two lookup values are
					// never drawn.
					GlyphText = GameObject.PairReading(GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter), GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter + 1d));
					if (GlyphText == string.Empty) {
						GlyphText = GameState.Captions.GetItem(GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter));
						if (GlyphText == StringResolver.LookupString(-1904393412)) {
							GlyphText = GameObject.SubString(GameState.Captions.GetItem(GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter + 1d)), 1d, 1d);
						}
					} else {
						TextOffsetX = ColumnSpacing / 2d;
					}
					if (GlyphText != StringResolver.LookupString(-1904393432)) {
						if (GlyphText != StringResolver.LookupString(-1904393451)) {
							GameObject.DrawTextSized(ScratchX + ColumnCounter * ColumnSpacing + PanelSize / 2d + TextOffsetX, ScratchY + PanelSize, GlyphText, 32d);
						}
					}
				}
				RunningWidth += GameState.StrokeLengths.GetValue(GameState.WordKanaGlyphs.GetCell(ItemId, ColumnCounter));
				ColumnCounter += 1d;
			}
			TextLength = 0d;
			ColumnCounter = 0d;
			while (GameState.WordKanjiGlyphs.GetCell(ItemId, ColumnCounter) != -999d) {
				TextLength += 1d;
				ColumnCounter += 1d;
			}
			// The kanji row is centred on DetailRightX with 64-pixel spacing and is drawn only
			// when ModeToggle is 0.
			ScratchX = OriginX + DetailRightX - GameObject.Floor(TextLength / 2d * 64d);
			ScratchY = OriginY + DetailBottomY;
			if (GameState.WordKanjiGlyphs.GetCell(ItemId, 0d) != -999d) {
				GameState.SecondaryColor = TileColors.GetColor(GameObject.GlyphKind(GameState.WordKanjiGlyphs.GetCell(ItemId, 0d)));
			}
			if (ModeToggle == 0d) {
				ColumnCounter = 0d;
				while (GameState.WordKanjiGlyphs.GetCell(ItemId, ColumnCounter) != -999d) {
					GameObject.DrawGlyph(ScratchX + ColumnCounter * 64d, ScratchY, GameState.WordKanjiGlyphs.GetCell(ItemId, ColumnCounter), TileScale);
					ColumnCounter += 1d;
				}
			}
			GameState.SecondaryColor = GameObject.BlackColor;
			// The slider knob sits at TrackLength/(count-1) per word. SetHAlign(1, ...) keeps the divisor
			// at least 1 when there are 0 or 1 words.
			ScratchX = (double)((CellValue)(OriginX + TrackX) + (CellValue)(TrackLength / GameObject.Max(1d, GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) - 1d)) * StateSlots.GetCell(3d));
			ScratchY = OriginY + TrackY;
			GameObject.DrawSprite(GameObject.KnobSprite, 0d, ScratchX, ScratchY + 48d + 4d + GameObject.LengthDirX(2d, SpinAngle));
			// Additive blend only for the hover glow, then back to normal so later drawing is not
			// affected.
			GameObject.SetBlendMode(GameObject.BlendAdditive);
			if (HoverFlag == 1d) {
				GameObject.DrawSpriteExt(GameObject.KnobSprite, 1d, ScratchX, ScratchY + 48d + 4d + GameObject.LengthDirX(2d, SpinAngle), 1d, 1d, 0d, GameState.AccentColor, 1d);
			}
			GameObject.SetBlendMode(GameObject.BlendNormal);
			// Debug builds also print the item id and its debug text.
			if (GameState.IsDebug == 1) {
				GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 0d, 0d);
				GameObject.DrawTextSized(OriginX, OriginY + GameState.FrameHeight - 64d, ItemId + StringResolver.LookupString(-1904386592) + GameState.DebugTexts.GetItem(ItemId), 32d);
			}
		}
		if (phase == 5d) {
			OriginX = X;
			OriginY = Y;
			// Drawing needs only one of the two screen values to match, while input needs both, so
			// the screen keeps drawing during a change of screen.
			if (GameState.TargetScreen == StringResolver.LookupString(-1904386768) || GameState.CurrentScreen == StringResolver.LookupString(-1904386768)) {
				// Clears the hover targets so that only what is hovered in this draw can be
				// clicked.
				PendingColumnA = -1d;
				PendingRowA = -1d;
				PendingColumnB = -1d;
				PendingRowB = -1d;
				PendingTileA = -1d;
				PendingTileB = -1d;
				PendingSlot = -1d;
				//set bg color
				ShadowColor = GameState.BorderColor;
				ShadowEdgeColor = GameState.BackgroundColor;
				GameObject.DrawGradient(OriginX, OriginY, OriginX + GameState.FrameWidth, OriginY + GameState.FrameHeight, ShadowColor, ShadowColor, ShadowEdgeColor, ShadowEdgeColor, 0d);
				//draw splash
				ScaleFactor = 0.32323232323232326;
				GameObject.DrawBadge(OriginX + GameState.SafeRight - 32d, OriginY + GameState.SafeTop + 32d, 2d, StringResolver.LookupString(-1904390838));
				// Tab-change prompts at the top appear only at zoom 1 and in button mode; their
				// position and lookup set depend on KeyLayout.
				if (GameState.CameraZoom == 1d) {
					if (GameState.KeyLayout == 0d) {
						if (GameState.MouseMode == 0d) {
							GameObject.DrawPrompt(OriginX + GameState.SafeLeft, OriginY + GameState.SafeTop + 24d, StringResolver.LookupString(-1904389063), string.Empty, 32d, 0d);
						}
						if (GameState.MouseMode == 0d) {
							GameObject.DrawPrompt(OriginX + GameState.SafeRight, OriginY + GameState.SafeTop + 24d, StringResolver.LookupString(-1904389088), string.Empty, 32d, 2d);
						}
					} else {
						if (GameState.MouseMode == 0d) {
							GameObject.DrawPrompt(OriginX + GameState.SafeLeft + 64d, OriginY + GameState.SafeTop + 32d + 32d, StringResolver.LookupString(-1904389073), string.Empty, 32d, 0d);
						}
						if (GameState.MouseMode == 0d) {
							GameObject.DrawPrompt(OriginX + GameState.SafeRight - 64d, OriginY + GameState.SafeTop + 32d + 32d, StringResolver.LookupString(-1904389098), string.Empty, 32d, 2d);
						}
					}
				}
				//const
				if (ActiveTab == 3d && GameState.IsRunning == 1) {
					X = X;
				} else if (ActiveTab == 3d && SubIndex != 3d) {
					X = X;
				} else {
					if (ActiveTab >= 2d) {
						ScratchY = GameState.SafeTop + 127d;
						if (GameState.KeyLayout == 1d) {
							if (GameState.MouseMode == 0d) {
								GameObject.DrawPrompt(OriginX + GameState.SafeLeft, OriginY + ScratchY, StringResolver.LookupString(-1904389063), string.Empty, 32d, 0d);
							}
							if (GameState.MouseMode == 0d) {
								GameObject.DrawPrompt(OriginX + GameState.SafeRight, OriginY + ScratchY, StringResolver.LookupString(-1904389088), string.Empty, 32d, 2d);
							}
						} else {
							if (GameState.MouseMode == 0d) {
								GameObject.DrawPrompt(OriginX + GameState.SafeLeft, OriginY + ScratchY, StringResolver.LookupString(-1904389073), string.Empty, 32d, 0d);
							}
							if (GameState.MouseMode == 0d) {
								GameObject.DrawPrompt(OriginX + GameState.SafeRight, OriginY + ScratchY, StringResolver.LookupString(-1904389098), string.Empty, 32d, 2d);
							}
						}
					}
				}
				ScratchX = OriginX + 0d;
				ScratchY = OriginY + GameState.SafeTop + GameState.SafeHeight * 0.75 - 16d;
				GameObject.DrawSprite(GameObject.StripSprite, 0d, ScratchX, ScratchY);
				ScratchX = OriginX + GameState.CentreX;
				ScratchY = OriginY + GameState.SafeTop + GameState.SafeHeight * 0.75 + 128d;
				GameObject.DrawImage(GameObject.StripImageSprite, ScratchX, ScratchY);
				// In mouse mode, ArrowCount arrows are drawn ArrowSpacingY apart around CentreY,
				// rotated 180 degrees and colored by ClickArmed, in the strip that ProcessInput
				// tests.
				if (GameState.MouseMode == 1d) {
					//draw coverflow shadow
					ScratchX = GameState.SafeLeft - GameState.ViewMarginX / 2;
					ScratchY = GameState.CentreY - (GameState.ArrowCount - 1) / 2d * GameState.ArrowSpacingY;
					LoopIndex = 0d;
					while (LoopIndex < GameState.ArrowCount) {
						GameObject.DrawSpriteExt(GameObject.ArrowSprite, 0d, OriginX + ScratchX, OriginY + ScratchY, 1d, 1d, 180d, GameState.ArrowColors.GetColor(ClickArmed), 1d);
						ScratchY += GameState.ArrowSpacingY;
						LoopIndex += 1d;
					}
				}
				// check name
				if (ActiveTab == 0d) {
					GameObject.CellName = GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn);
					GameObject.CellCode = GameState.HiraganaBases.GetCell(ChosenRow, ChosenColumn);
					GameObject.FirstCode = GameState.HiraganaBases.GetCell(ChosenRow, ChosenColumn);
					GameObject.SecondCode = GameState.HiraganaSeconds.GetCell(ChosenRow, ChosenColumn);
					GameObject.ThirdCode = GameState.HiraganaThirds.GetCell(ChosenRow, ChosenColumn);
				} else if (ActiveTab == 1d) {
					GameObject.CellName = GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn);
					GameObject.CellCode = GameState.KatakanaBases.GetCell(SecondRow, SecondColumn);
					GameObject.FirstCode = GameState.KatakanaBases.GetCell(SecondRow, SecondColumn);
					GameObject.SecondCode = GameState.KatakanaSeconds.GetCell(SecondRow, SecondColumn);
					GameObject.ThirdCode = GameState.KatakanaThirds.GetCell(SecondRow, SecondColumn);
				}
				if (ActiveTab == 3d && GameState.IsRunning == 1) {
					X = X;
				} else {
					//bottom
					if (ActiveTab <= 1d) {
						if (GameObject.CellName != string.Empty) {
							if (GameState.MouseMode == 1d) {
								GameObject.DrawPrompt(OriginX + GameState.CentreX, OriginY + GameState.SafeBottom - 48d, StringResolver.LookupString(-1904386054), string.Empty, 32d, 1d, 160d);
							} else {
								GameObject.DrawPrompt(OriginX + GameState.CentreX - 80d - 48d, OriginY + GameState.SafeBottom - 48d, StringResolver.LookupString(-1904386054), string.Empty, 32d, 0d);
							}
						}
					}
					if (ActiveTab <= 3d) {
						GameObject.DrawPrompt(OriginX + GameState.SafeRight, OriginY + GameState.SafeBottom - 48d, StringResolver.LookupString(-1904386062), StringResolver.LookupString(-1904393804), 32d, 2d);
					}
				}
				GameObject.SetDrawColor(GameObject.GrayColor);
				SpinAngle += 5d;
				if (SpinAngle > 360d) {
					SpinAngle -= 360d;
				}
				ScratchY = OriginY + TrackY;
				// Draws the knob for the active tab at the same x that ProcessInput hit-tests.
				if (ActiveTab <= 1d) {
					if (ActiveTab == 0d) {
						ScratchX = TrackX + TrackLength / (VisibleRows - 1d) * ChosenColumn;
					} else {
						ScratchX = TrackX + TrackLength / (VisibleRows - 1d) * SecondColumn;
					}
					GameObject.DrawSprite(GameObject.KnobSprite, 0d, OriginX + ScratchX, ScratchY + 48d + 4d + GameObject.LengthDirX(2d, SpinAngle));
					GameObject.SetBlendMode(GameObject.BlendAdditive);
					if (HoverFlag == 1d) {
						GameObject.DrawSpriteExt(GameObject.KnobSprite, 1d, OriginX + ScratchX, ScratchY + 48d + 4d + GameObject.LengthDirX(2d, SpinAngle), 1d, 1d, 0d, GameState.AccentColor, 1d);
					}
					GameObject.SetBlendMode(GameObject.BlendNormal);
				} else if (ActiveTab == 2d) {
					ScratchX = TrackX + PanelWidthScaled / GameState.KanjiCount * ScrollOffset;
					ScratchX = TrackX + TrackLength / (GameState.KanjiCount / TileSize) * (ScrollOffset / TileSize + ScrollCursor);
					GameObject.DrawSprite(GameObject.KnobSprite, 0d, OriginX + ScratchX, ScratchY + 48d + 4d + GameObject.LengthDirX(2d, SpinAngle));
					GameObject.SetBlendMode(GameObject.BlendAdditive);
					if (HoverFlag == 1d) {
						GameObject.DrawSpriteExt(GameObject.KnobSprite, 1d, OriginX + ScratchX, ScratchY + 48d + 4d + GameObject.LengthDirX(2d, SpinAngle), 1d, 1d, 0d, GameState.AccentColor, 1d);
					}
					GameObject.SetBlendMode(GameObject.BlendNormal);
				}
				// For each tab cell, every spark circles its own offset with radius SpeedGrid, and
				// its angle moves by OffsetGrid on each draw, so the motion speed follows the draw
				// rate.
				ScaleFactor = 0.4040404040404041;
				ScratchX = OriginX + CellCenterX;
				ScratchY = OriginY + CellCenterY;
				ColumnIndex = 0d;
				while (ColumnIndex < ColumnCount) {
					LoopIndex = 0d;
					while (SparkOffsetsX.GetCell(ColumnIndex, LoopIndex) != -999d) {
						if (LoopIndex == 0d) {
							ActiveColor = GameObject.WhiteColor;
						} else {
							ActiveColor = GameObject.LightGrayColor;
						}
						// Hovered and active tabs override the white; the active tab is checked
						// last.
						ActiveColor = GameObject.WhiteColor;
						if (ItemEnabled.GetCell(ColumnIndex) == (CellValue)1d) {
							ActiveColor = SelectedColors.GetColor(ColumnIndex);
						}
						if (ActiveTab == ColumnIndex) {
							ActiveColor = NormalColors.GetColor(ColumnIndex);
						}
						ArcX = GameObject.LengthDirX(SpeedGrid.GetCell(ColumnIndex, LoopIndex), AngleGrid.GetCell(ColumnIndex, LoopIndex));
						ArcY = GameObject.LengthDirY(SpeedGrid.GetCell(ColumnIndex, LoopIndex), AngleGrid.GetCell(ColumnIndex, LoopIndex));
						AngleGrid.SetCell(ColumnIndex, LoopIndex, AngleGrid.GetCell(ColumnIndex, LoopIndex) + OffsetGrid.GetCell(ColumnIndex, LoopIndex));
						GameObject.DrawSpriteExt(SparkSprites.GetCell(ColumnIndex, LoopIndex), 0d, ArcX + ScratchX + SparkOffsetsX.GetCell(ColumnIndex, LoopIndex), ArcY + ScratchY + SparkOffsetsY.GetCell(ColumnIndex, LoopIndex), WidthGrid.GetCell(ColumnIndex, LoopIndex), HeightGrid.GetCell(ColumnIndex, LoopIndex), SparkRotations.GetCell(ColumnIndex, LoopIndex), ActiveColor, 1d);
						LoopIndex += 1d;
					}
					//draw shadow
					GameObject.SetFont(GameObject.DefaultFont);
					// Title color follows the same precedence: light grey, then the hover
					// highlight, then the active base color.
					GameObject.SetDrawColor(LightGreyColor);
					if (ItemEnabled.GetCell(ColumnIndex) == (CellValue)1d) {
						GameObject.SetDrawColor(HighlightColors.GetColor(ColumnIndex));
					}
					if (ActiveTab == ColumnIndex) {
						GameObject.SetDrawColor(BaseColors.GetColor(ColumnIndex));
					}
					GameObject.SetHAlign(1d);
					GameObject.SetVAlign(1d);
					GameObject.DrawTextTransformed(ScratchX, ScratchY, MenuTitles.GetCell(ColumnIndex), ScaleFactor, ScaleFactor, 0d);
					ScratchX += CellWidth + ColumnGap;
					ColumnIndex += 1d;
				}
				// On tab 2 the stroke count is for the highlighted tile, at list position
				// ScrollOffset + ScrollCursor × 5 + CursorY.
				if (ActiveTab == 2d) {
					StrokeSum = -1d;
					if (ActiveTab <= 1d) {
						if (GameObject.CellName != string.Empty) {
							StrokeSum = GameState.StrokeCounts.GetValue(GameObject.GlyphIndex(GameObject.CellCode));
						}
					} else {
						StrokeSum = GameState.StrokeCounts.GetValue(GameObject.ListGet(ColorChoice, ScrollOffset + ScrollCursor * TileSize + CursorY));
					}
					if (StrokeSum == 1d) {
						StatusSuffix = StringResolver.LookupString(-1904402564);
					} else {
						if (StrokeSum > 1d) {
							StatusSuffix = StringResolver.LookupString(-1904402578);
						}
					}
					GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 2d, 0d);
					ScratchX = GameState.CentreX + 620d;
					ScratchY = GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.855) + 80d;
					GameObject.DrawTextSized(OriginX + ScratchX, OriginY + ScratchY, GameObject.ToText(StrokeSum) + StatusSuffix, 32d);
					GameObject.SetHAlign(0d);
				}
				// Tabs 2 and 3 draw their own content and skip the chart drawing below.
				if (ActiveTab == 2d) {
					HandlePhase(2d);
					return;
				}
				if (ActiveTab == 3d) {
					HandlePhase(3d);
					return;
				}
				//pic bg
				ButtonSpan = 160d;
				ButtonHalf = ButtonSpan / 2d;
				ScratchX = OriginX + GameState.CentreX;
				ScratchY = OriginY + GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.855);
				if (ActiveTab == 0d) {
					GameState.PrimaryColor = OrangeColor;
				} else {
					GameState.PrimaryColor = MagentaColor;
				}
				// A code above 32 counts as a glyph. With two glyphs they sit side by side and the
				// second animates after the first's stroke length; one glyph is centred. If
				// FirstCode is 32 or less, nothing is drawn.
				if (GameObject.FirstCode > 32d) {
					if (GameObject.SecondCode > 32d) {
						if (PressTimer > 0d) {
							GameObject.DrawPathUpTo(GameObject.GlyphIndex(GameObject.FirstCode), ScratchX - ButtonSpan, ScratchY - ButtonHalf + 8d, ButtonSpan, PressTimer);
							GameObject.DrawPathUpTo(GameObject.GlyphIndex(GameObject.SecondCode), ScratchX + 0d, ScratchY - ButtonHalf + 8d, ButtonSpan, PressTimer - GameState.StrokeLengths.GetValue(GameObject.GlyphIndex(GameObject.FirstCode)));
						} else {
							GameObject.DrawPath(GameObject.GlyphIndex(GameObject.FirstCode), ScratchX - ButtonSpan, ScratchY - ButtonHalf + 8d, ButtonSpan);
							GameObject.DrawPath(GameObject.GlyphIndex(GameObject.SecondCode), ScratchX + 0d, ScratchY - ButtonHalf + 8d, ButtonSpan);
						}
					} else {
						if (PressTimer > 0d) {
							GameObject.DrawPathUpTo(GameObject.GlyphIndex(GameObject.FirstCode), ScratchX - ButtonHalf, ScratchY - ButtonHalf + 8d, ButtonSpan, PressTimer);
						} else {
							GameObject.DrawPath(GameObject.GlyphIndex(GameObject.FirstCode), ScratchX - ButtonHalf, ScratchY - ButtonHalf + 8d, ButtonSpan);
						}
					}
				}
				GameState.PrimaryColor = GameObject.BlackColor;
				GameObject.SetFont(GameObject.DefaultFont);
				//string render
				GameObject.SetDrawColor(GameObject.BlackColor);
				GameObject.SetHAlign(1d);
				GameObject.SetVAlign(0d);
				ScaleFactor = 0.32323232323232326;
				GameObject.DrawTextTransformed(ScratchX, ScratchY + ButtonHalf, GameObject.CellName, ScaleFactor, ScaleFactor, 0d);
				GameObject.SetVAlign(0d);
				//screen limit
				LeftClipX = OriginX + 64d;
				if (GameState.MouseMode == 1d) {
					LeftClipX = OriginX + 128d;
				}
				RightClipX = OriginX + GameState.SafeRight;
				//name map
				TileScale = 1d;
				ScaleFactor = 0.24242424242424243;
				// The pan shifts the chart left by 96 for each of the first 8 scrolled columns,
				// 128 for the ninth and 160 for each after that. ScrollStepA 10 gives 8 × 96 + 128
				// + 160 = 1056.
				if (ActiveTab == 0d) {
					GameState.SecondaryColor = OrangeColor;
					ColumnOffsetX = 0d;
					LoopIndex = 0d;
					while (LoopIndex < VisibleRows) {
						if (ScrollStepA > LoopIndex) {
							if (LoopIndex < 8d) {
								ColumnOffsetX -= 96d;
							} else if (LoopIndex == 8d) {
								ColumnOffsetX -= 128d;
							} else {
								ColumnOffsetX -= 160d;
							}
						}
						LoopIndex += 1d;
					}
					RowOffsetY = 0d;
					RowCounter = 0d;
					// Rows and columns end at a -999 in HiraganaBases.
					while (GameState.HiraganaBases.GetCell(RowCounter, 0d) != -999d) {
						ColumnCounter = 0d;
						while (GameState.HiraganaBases.GetCell(RowCounter, ColumnCounter) != -999d) {
							ScratchX = OriginX + MenuOriginX + ColumnOffsetX + ColumnPosX.GetCell(RowCounter, ColumnCounter);
							ScratchY = OriginY + MenuOriginY + RowOffsetY + ColumnPosY.GetCell(RowCounter, ColumnCounter);
							if (ColumnCounter < 17d) {
								ColumnWide = 0d;
							} else {
								ColumnWide = 1d;
							}
							//auto pointer
							if (ChosenColumn == ColumnCounter && ChosenRow == RowCounter) {
								GameObject.SetDrawColor(OrangeHighlight);
								GameObject.DrawCircle(ScratchX + 32d, ScratchY + 48d, 48d, (DrawFlags)0d);
								if (ColumnWide == 1d) {
									GameObject.DrawRectangle(ScratchX + 32d, ScratchY, ScratchX + 32d + 64d, ScratchY + 95d, (CellValue)0d);
									GameObject.DrawCircle(ScratchX + 32d + 64d, ScratchY + 48d, 48d, (DrawFlags)0d);
								}
							}
							//screen limit
							if (ScratchX > LeftClipX) {
								if (ScratchX < RightClipX) {
									// Hover highlights and records a cell only in mouse mode, on a
									// cell with text, and not during a drag.
									if (GameState.MouseMode == 1d && GameState.HiraganaChart.GetTextCell(RowCounter, ColumnCounter) != string.Empty && HoverLatch == 0d) {
										GameObject.SetDrawColor(OrangeHighlight);
										GameObject.SetDrawAlpha(0.5);
										if (ColumnWide == 0d && GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX + 32d - 48d, ScratchY + 48d - 48d, ScratchX + 32d + 48d, ScratchY + 48d + 48d)) {
											GameObject.DrawCircle(ScratchX + 32d, ScratchY + 48d, 48d, (DrawFlags)0d);
											PendingColumnA = ColumnCounter;
											PendingRowA = RowCounter;
										}
										if (ColumnWide == 1d && GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX + 32d - 48d, ScratchY + 48d - 48d, ScratchX + 32d + 64d + 48d, ScratchY + 48d + 48d)) {
											GameObject.DrawRoundRectangle(ScratchX + 32d - 48d, ScratchY + 48d - 48d, ScratchX + 32d + 64d + 48d, ScratchY + 48d + 48d);
											PendingColumnA = ColumnCounter;
											PendingRowA = RowCounter;
										}
										GameObject.SetDrawAlpha(1d);
									}
									//text on pad
									ValueScratch = GameState.HiraganaBases.GetCell(RowCounter, ColumnCounter);
									GameObject.DrawGlyph(ScratchX, ScratchY, GameObject.GlyphIndex(ValueScratch), TileScale);
									ValueScratch = GameState.HiraganaSeconds.GetCell(RowCounter, ColumnCounter);
									if (ValueScratch != -999d) {
										ScratchX += 64d;
										GameObject.DrawGlyph(ScratchX, ScratchY, GameObject.GlyphIndex(ValueScratch), TileScale);
									}
									//text display
									GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1d, 0d);
									GameObject.DrawTextTransformed(ScratchX + 32d - 32d * ColumnWide, ScratchY + 56d, GameState.HiraganaChart.GetTextCell(RowCounter, ColumnCounter), ScaleFactor, ScaleFactor, 0d);
								}
							}
							//next
							ColumnCounter += 1d;
						}
						//next
						RowCounter += 1d;
					}
				} else if (ActiveTab == 1d) {
					// Tab 1 mirrors tab 0 with KatakanaChart, magenta and the Second* fields.
					GameState.SecondaryColor = MagentaColor;
					ColumnOffsetX = 0d;
					LoopIndex = 0d;
					while (LoopIndex < VisibleRows) {
						if (ScrollStepB > LoopIndex) {
							if (LoopIndex < 8d) {
								ColumnOffsetX -= 96d;
							} else if (LoopIndex == 8d) {
								ColumnOffsetX -= 128d;
							} else {
								ColumnOffsetX -= 160d;
							}
						}
						LoopIndex += 1d;
					}
					RowOffsetY = 0d;
					RowCounter = 0d;
					while (GameState.KatakanaBases.GetCell(RowCounter, 0d) != -999d) {
						ColumnCounter = 0d;
						while (GameState.KatakanaBases.GetCell(RowCounter, ColumnCounter) != -999d) {
							ScratchX = OriginX + MenuOriginX2 + ColumnOffsetX + ColumnPosX.GetCell(RowCounter, ColumnCounter);
							ScratchY = OriginY + MenuOriginY2 + RowOffsetY + ColumnPosY.GetCell(RowCounter, ColumnCounter);
							if (ColumnCounter < 17d) {
								ColumnWide = 0d;
							} else {
								ColumnWide = 1d;
							}
							//auto pointer
							if (SecondColumn == ColumnCounter && SecondRow == RowCounter) {
								GameObject.SetDrawColor(MagentaHighlight);
								GameObject.DrawCircle(ScratchX + 32d, ScratchY + 48d, 48d, (DrawFlags)0d);
								if (ColumnWide == 1d) {
									GameObject.DrawRectangle(ScratchX + 32d, ScratchY, ScratchX + 32d + 64d, ScratchY + 95d, (CellValue)0d);
									GameObject.DrawCircle(ScratchX + 32d + 64d, ScratchY + 48d, 48d, (DrawFlags)0d);
								}
							}
							if (ScratchX > LeftClipX) {
								if (ScratchX < RightClipX) {
									if (GameState.MouseMode == 1d && GameState.KatakanaChart.GetTextCell(RowCounter, ColumnCounter) != string.Empty && HoverLatch == 0d) {
										GameObject.SetDrawColor(MagentaHighlight);
										GameObject.SetDrawAlpha(0.5);
										if (ColumnWide == 0d && GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX + 32d - 48d, ScratchY + 48d - 48d, ScratchX + 32d + 48d, ScratchY + 48d + 48d)) {
											GameObject.DrawCircle(ScratchX + 32d, ScratchY + 48d, 48d, (DrawFlags)0d);
											PendingColumnB = ColumnCounter;
											PendingRowB = RowCounter;
										}
										if (ColumnWide == 1d && GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, ScratchX + 32d - 48d, ScratchY + 48d - 48d, ScratchX + 32d + 64d + 48d, ScratchY + 48d + 48d)) {
											GameObject.DrawRoundRectangle(ScratchX + 32d - 48d, ScratchY + 48d - 48d, ScratchX + 32d + 64d + 48d, ScratchY + 48d + 48d);
											PendingColumnB = ColumnCounter;
											PendingRowB = RowCounter;
										}
										GameObject.SetDrawAlpha(1d);
									}
									//text on pad
									ValueScratch = GameState.KatakanaBases.GetCell(RowCounter, ColumnCounter);
									GameObject.DrawGlyph(ScratchX, ScratchY, GameObject.GlyphIndex(ValueScratch), TileScale);
									ValueScratch = GameState.KatakanaSeconds.GetCell(RowCounter, ColumnCounter);
									if (ValueScratch != -999d) {
										ScratchX += 64d;
										GameObject.DrawGlyph(ScratchX, ScratchY, GameObject.GlyphIndex(ValueScratch), TileScale);
									}
									//text display
									GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1d, 0d);
									GameObject.DrawTextTransformed(ScratchX + 32d - 32d * ColumnWide, ScratchY + 56d, GameState.KatakanaChart.GetTextCell(RowCounter, ColumnCounter), ScaleFactor, ScaleFactor, 0d);
								}
							}
							//next
							ColumnCounter += 1d;
						}
						//next
						RowCounter += 1d;
					}
				}
				GameState.SecondaryColor = GameObject.BlackColor;
				// Adds the second glyph's strokes to the base glyph's; for example 2 + 1 gives 3
				// and the plural suffix.
				if (ActiveTab < 2d) {
					StrokeSum = -1d;
					if (GameObject.CellName != string.Empty) {
						StrokeSum = GameState.StrokeCounts.GetValue(GameObject.GlyphIndex(GameObject.FirstCode));
					}
					if (GameObject.SecondCode != -999d) {
						StrokeSum += GameState.StrokeCounts.GetValue(GameObject.GlyphIndex(GameObject.SecondCode));
					}
					if (StrokeSum == 1d) {
						StatusSuffix = StringResolver.LookupString(-1904402564);
					} else {
						if (StrokeSum > 1d) {
							StatusSuffix = StringResolver.LookupString(-1904402578);
						}
					}
					GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 2d, 0d);
					ScratchX = GameState.CentreX + 620d;
					ScratchY = GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.855) + 80d;
					GameObject.DrawTextSized(OriginX + ScratchX, OriginY + ScratchY, GameObject.ToText(StrokeSum) + StatusSuffix, 32d);
					GameObject.SetHAlign(0d);
				}
			}
		}
		if (phase == 6d) {
			// Steps one column left, clamped at 0, and skips up to two more cells with no text. If
			// it still lands on an empty cell, the saved cell from ProcessInput is restored.
			if (ActiveTab == 0d) {
				ChosenColumn -= 1d;
				if (ChosenColumn < 0d) {
					ChosenColumn = 0d;
				}
				if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
					ChosenColumn -= 1d;
				}
				if (ChosenColumn < 0d) {
					ChosenColumn = 0d;
				}
				if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
					ChosenColumn -= 1d;
				}
				if (ChosenColumn < 0d) {
					ChosenColumn = 0d;
				}
				if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
					ChosenColumn = SavedColumn;
					ChosenRow = SavedRow;
				}
				//set pan
				LoopIndex = 0d;
				while (LoopIndex < 2d) {
					if (ChosenColumn - ScrollStepA < 8d) {
						if (ScrollStepA > 0d) {
							ScrollStepA -= 1d;
						}
					}
					LoopIndex += 1d;
				}
			} else if (ActiveTab == 1d) {
				// Tab 1 does the same with the Second* fields.
				SecondColumn -= 1d;
				if (SecondColumn < 0d) {
					SecondColumn = 0d;
				}
				if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
					SecondColumn -= 1d;
				}
				if (SecondColumn < 0d) {
					SecondColumn = 0d;
				}
				if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
					SecondColumn -= 1d;
				}
				if (SecondColumn < 0d) {
					SecondColumn = 0d;
				}
				if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
					SecondColumn = SavedSecondColumn;
					SecondRow = SavedSecondRow;
				}
				//set pan
				LoopIndex = 0d;
				while (LoopIndex < 2d) {
					if (SecondColumn - ScrollStepB < 8d) {
						if (ScrollStepB > 0d) {
							ScrollStepB -= 1d;
						}
					}
					LoopIndex += 1d;
				}
			}
		}
		if (phase == 7d) {
			if (ActiveTab == 0d) {
				// Steps right, clamped at column 27, with the same skip and restore as phase 6.
				ChosenColumn += 1d;
				if (ChosenColumn > VisibleRows - 1d) {
					ChosenColumn = VisibleRows - 1d;
				}
				if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
					ChosenColumn += 1d;
				}
				if (ChosenColumn > VisibleRows - 1d) {
					ChosenColumn = VisibleRows - 1d;
				}
				if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
					ChosenColumn += 1d;
				}
				if (ChosenColumn > VisibleRows - 1d) {
					ChosenColumn = VisibleRows - 1d;
				}
				if (GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn) == string.Empty) {
					ChosenColumn = SavedColumn;
					ChosenRow = SavedRow;
				}
				//set pan
				LoopIndex = 0d;
				while (LoopIndex < 2d) {
					if (ChosenColumn - ScrollStepA > 8d) {
						if (ScrollStepA < 15d) {
							ScrollStepA += 1d;
						}
					}
					LoopIndex += 1d;
				}
			} else if (ActiveTab == 1d) {
				SecondColumn += 1d;
				if (SecondColumn > VisibleRows - 1d) {
					SecondColumn = VisibleRows - 1d;
				}
				if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
					SecondColumn += 1d;
				}
				if (SecondColumn > VisibleRows - 1d) {
					SecondColumn = VisibleRows - 1d;
				}
				if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
					SecondColumn += 1d;
				}
				if (SecondColumn > VisibleRows - 1d) {
					SecondColumn = VisibleRows - 1d;
				}
				if (GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn) == string.Empty) {
					SecondColumn = SavedSecondColumn;
					SecondRow = SavedSecondRow;
				}
				//set pan
				LoopIndex = 0d;
				while (LoopIndex < 2d) {
					if (SecondColumn - ScrollStepB > 8d) {
						if (ScrollStepB < 15d) {
							ScrollStepB += 1d;
						}
					}
					LoopIndex += 1d;
				}
			}
		}
		if (phase == 12d) {
			//scroll
			while (ScrollDelta < 0d) {
				PressTimer = -1d;
				ScrollCursor -= 1d;
				if (ScrollCursor < GameObject.Floor(TileCount / 2d)) {
					if (ScrollOffset > 0d) {
						ScrollCursor += 1d;
						ScrollOffset -= TileSize;
					}
				}
				if (ScrollCursor < 0d) {
					ScrollCursor = 0d;
				}
				ScrollDelta += 1d;
			}
			// Positive delta does the reverse. For example, with cursor 7, offset 0 and 100 tiles,
			// +1 gives cursor 8 > 7, and since 0 + 75 < 100 the cursor returns to 7 and the offset
			// becomes 5.
			while (ScrollDelta > 0d) {
				PressTimer = -1d;
				ScrollCursor += 1d;
				if (ScrollCursor > GameObject.Floor(TileCount / 2d)) {
					if (ScrollOffset + TileSpan < GameState.KanjiCount) {
						ScrollCursor -= 1d;
						ScrollOffset += TileSize;
					}
				}
				if (ScrollCursor > TileCount - 1d) {
					ScrollCursor = TileCount - 1d;
				}
				ScrollDelta -= 1d;
			}
			// Keeps ScrollOffset between 0 and KanjiCount + 4 - 75.
			ScrollOffset = GameObject.Median(0d, ScrollOffset, GameState.KanjiCount + 4 - TileSpan);
			LoopIndex = 0d;
			// Moves the row up, at most 5 times, while it points past the last tile.
			while (LoopIndex < TileSize) {
				if (ScrollOffset + ScrollCursor * TileSize + CursorY >= GameState.KanjiCount) {
					CursorY -= 1d;
				}
				LoopIndex += 1d;
			}
		}
		if (phase == 13d) {
			//load when scrolling left
			while (ScrollDelta < 0d) {
				PressTimer = -1d;
				StateSlots.SetCell(SubIndex, StateSlots.GetCell(SubIndex) - (CellValue)1d);
				LoopIndex = SubIndex + 1d;
				while (LoopIndex < 4) {
					StateSlots.SetCell(LoopIndex, (CellValue)0d);
					LoopIndex += 1d;
				}
				//keep positive then trim
				if (SubIndex < 3d) {
					if (StateSlots.GetCell(SubIndex) < (CellValue)0d) {
						StateSlots.SetCell(SubIndex, (CellValue)26d);
					}
					ArgA = StateSlots.GetCell(0d);
					ArgB = StateSlots.GetCell(1d);
					ArgC = StateSlots.GetCell(2d);
					HandlePhase(15d);
					//trim for words
					RetryCount = 0d;
					while (GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) == 0d && RetryCount < 100d) {
						StateSlots.SetCell(SubIndex, StateSlots.GetCell(SubIndex) - (CellValue)1d);
						if (StateSlots.GetCell(SubIndex) < (CellValue)0d) {
							StateSlots.SetCell(SubIndex, (CellValue)26d);
						}
						ArgA = StateSlots.GetCell(0d);
						ArgB = StateSlots.GetCell(1d);
						ArgC = StateSlots.GetCell(2d);
						HandlePhase(15d);
						RetryCount += 1d;
					}
				}
				//special keep positive then trim
				if (SubIndex == 3d) {
					ArgA = StateSlots.GetCell(0d);
					ArgB = StateSlots.GetCell(1d);
					ArgC = StateSlots.GetCell(2d);
					HandlePhase(15d);
					if (StateSlots.GetCell(3d) < (CellValue)0d) {
						StateSlots.SetCell(3d, (CellValue)(GameObject.Max(0d, GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) - 1d)));
					}
				}
				ScrollDelta += 1d;
			}
			//load when scrolling right
			while (ScrollDelta > 0d) {
				PressTimer = -1d;
				StateSlots.SetCell(SubIndex, StateSlots.GetCell(SubIndex) + (CellValue)1d);
				LoopIndex = SubIndex + 1d;
				while (LoopIndex < 4) {
					StateSlots.SetCell(LoopIndex, (CellValue)0d);
					LoopIndex += 1d;
				}
				//keep positive then trim
				if (SubIndex < 3d) {
					if (StateSlots.GetCell(SubIndex) > (CellValue)26d) {
						StateSlots.SetCell(SubIndex, (CellValue)0d);
					}
					ArgA = StateSlots.GetCell(0d);
					ArgB = StateSlots.GetCell(1d);
					ArgC = StateSlots.GetCell(2d);
					HandlePhase(15d);
					//trim for words
					RetryCount = 0d;
					while (GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) == 0d && RetryCount < 100d) {
						StateSlots.SetCell(SubIndex, StateSlots.GetCell(SubIndex) + (CellValue)1d);
						if (StateSlots.GetCell(SubIndex) > (CellValue)26d) {
							StateSlots.SetCell(SubIndex, (CellValue)0d);
						}
						ArgA = StateSlots.GetCell(0d);
						ArgB = StateSlots.GetCell(1d);
						ArgC = StateSlots.GetCell(2d);
						HandlePhase(15d);
						RetryCount += 1d;
					}
				}
				//special keep positive then trim
				if (SubIndex == 3d) {
					ArgA = StateSlots.GetCell(0d);
					ArgB = StateSlots.GetCell(1d);
					ArgC = StateSlots.GetCell(2d);
					HandlePhase(15d);
					if ((CellValue)GameState.IndexCounts.GetCell(CurrentTableIndex, SubModeToggle) <= StateSlots.GetCell(3d)) {
						StateSlots.SetCell(3d, (CellValue)0d);
					}
				}
				ScrollDelta -= 1d;
			}
		}
		if (phase == 14d) {
			//const
			if (ActiveTab == 0d) {
				GameObject.PlayVoice(StringResolver.LookupString(-1904387715), (CellValue)(StringResolver.LookupString(-1904393621) + GameState.HiraganaChart.GetTextCell(ChosenRow, ChosenColumn)));
			} else if (ActiveTab == 1d) {
				GameObject.PlayVoice(StringResolver.LookupString(-1904387715), (CellValue)(StringResolver.LookupString(-1904393621) + GameState.KatakanaChart.GetTextCell(SecondRow, SecondColumn)));
			} else if (ActiveTab == 3d) {
				ArgA = StateSlots.GetCell(0d);
				ArgB = StateSlots.GetCell(1d);
				ArgC = StateSlots.GetCell(2d);
				HandlePhase(15d);
				if (SubModeToggle == 0d) {
					ItemId = GameState.HeadwordIndex.GetCell(CurrentTableIndex, StateSlots.GetCell(3d));
				} else {
					ItemId = GameState.SearchIndex.GetCell(CurrentTableIndex, StateSlots.GetCell(3d));
				}
				GameObject.PlayVoice(StringResolver.LookupString(-1904387715), (CellValue)GameState.WordSounds.GetItem(ItemId));
			}
		}
		if (phase == 15d) {
			//get index from word
			CurrentTableIndex = ArgA;
			if (ArgA > 0d) {
				CurrentTableIndex -= 1d;
			}
			if (ArgB > 0d) {
				CurrentTableIndex += ArgB * 26d;
			}
			if (ArgC > 0d) {
				CurrentTableIndex += ArgC * 676d;
			}
			//dbg
			if (ArgA == 0d) {
				CurrentTableIndex = 20500d;
			}
		}
	}

	/// <summary>
	/// Draws only when SurfaceActive is 0.
	/// </summary>
	public override void Activate() {
		if (GameState.SurfaceActive == 0d) {
			HandlePhase(5d);
		}
	}

	public override void ResetState() {
		// Resets the base-object fields to defaults and tags the object with id 22 and a lookup
		// string.
		SpriteIndex = -1d;
		Depth = 0d;
		ImageScale = 1d;
		Layer = 0d;
		Progress = 0d;
		MaskIndex = -1d;
		ParentIndex = -1d;
		ObjectId = 22d;
		Tag = StringResolver.LookupString(-1904388687);
	}
}
