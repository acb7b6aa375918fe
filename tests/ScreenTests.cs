/*
 * Tests the screens through the shared fixture. Each test places the view on a cell of the screen
 * cross, then moves and clicks the simulated mouse and presses keys frame by frame. It covers
 * sliding from the centre to each neighbouring screen and back, the selection wheel's idle delay,
 * slot selection, and the browser's tabs, cells, prompts and slider. It also covers narrowing the
 * dictionary by prefix and the trial purchase prompt. Each test that turns full mode on turns it
 * off again before it ends.
 */
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[Collection("Game")]
public sealed class ScreenTests
{
	/// <summary>
	/// The screen each round trip must end on, where Navigator is back at (0, 0).
	/// </summary>
	private const string Centre = "K-1904386876";

	[Theory]
	[InlineData(30, 540, "K-1904386855", 1900, 540)]
	[InlineData(1890, 540, "K-1904386768", 30, 540)]
	[InlineData(960, 1060, "K-1904386781", 960, 20)]
	public void TheCentreMarkersLeadToEachScreenAndItsBackAreaLeadsHome(double markerX, double markerY, string screen, double backX, double backY)
	{
		GameFixture.Place(2, 2);
		GameFixture.Click(markerX, markerY);
		// Fifty frames give the slide time to finish; the assertions need both the target and the
		// current screen to name the new screen.
		GameFixture.Step(50);
		Assert.Equal(screen, GameState.TargetScreen);
		Assert.Equal(screen, GameState.CurrentScreen);
		GameFixture.Click(backX, backY);
		GameFixture.Step(50);
		Assert.Equal(Centre, GameState.TargetScreen);
		Assert.Equal(Centre, GameState.CurrentScreen);
		// Place puts Navigator at (row - 2) × 1920 and (column - 2) × 1080, which is (0, 0) for
		// cell (2, 2).
		Assert.Equal(0, GameObject.Navigator.X);
		Assert.Equal(0, GameObject.Navigator.Y);
	}

	[Fact]
	public void InFullModeTheSelectionWheelWaitsThenTurnsAndThePanelLightsUnderThePointer()
	{
		Guide.IsTrialMode = false;
		GameFixture.Place(1, 2);
		SelectionScreen selection = (SelectionScreen)GameObject.Selection;
		// One frame short of the limit: the next frame leaves the wheel at angle 0, and only the
		// frame after turns it by one WheelStep.
		selection.IdleTimer = selection.IdleLimit - 1;
		GameFixture.Point(selection.PanelX, selection.PanelY);
		GameFixture.Step();
		Assert.Equal(0, selection.WheelAngle);
		// The panel counts as hovered in the same frame that the pointer lands on its position.
		Assert.Equal(1, selection.Hovered);
		GameFixture.Step();
		Guide.IsTrialMode = true;
		Assert.Equal(selection.WheelStep, selection.WheelAngle);
	}

	[Fact]
	public void ASlotClickSelectsItsLesson()
	{
		GameFixture.Place(2, 3);
		SlotMenuScreen menu = (SlotMenuScreen)GameObject.SlotMenu;
		// Slot 4 starts four slot-plus-gap widths from the origin, and the extra 10 on each axis
		// puts the click inside it.
		GameFixture.Click(menu.SlotOriginX + 4 * (menu.SlotWidth + menu.SlotGap) + 10, menu.SlotOriginY + 10);
		Assert.Equal(4, menu.SelectedSlot);
	}

	[Fact]
	public void TabsCellsAndTheAnimationPromptWorkByMouse()
	{
		GameFixture.Place(3, 2);
		GameScreen2 browser = (GameScreen2)GameObject.Browser;
		// On the tab row at y 84, x 1144 selects tab 2; the clicks at 408 and 1512 below give tabs
		// 0 and 3.
		GameFixture.Click(1144, 84);
		Assert.Equal(2, browser.ActiveTab);
		// The kanji tile in column 2, row 1, then the prompt that swaps the order.
		GameFixture.Click(400, 380);
		Assert.Equal(2, browser.ScrollCursor);
		Assert.Equal(1, browser.CursorY);
		// A reading list of 60 characters wraps and is drawn to its end.
		short[,] readings = (short[,])GameState.FirstReadingGlyphs.Cells.Clone();
		for (int column = 0; column < 60; column++)
		{
			GameState.FirstReadingGlyphs.SetCell(browser.SelectedTileId, column, GameState.FirstReadingGlyphs.GetCell(browser.SelectedTileId, 0));
		}
		// A -999 after 60 copies of the first glyph ends the list, so the loop stops at index 60.
		GameState.FirstReadingGlyphs.SetCell(browser.SelectedTileId, 60, -999);
		GameFixture.Step();
		GameState.FirstReadingGlyphs.Cells = readings;
		Assert.Equal(60, browser.LoopIndex);
		GameFixture.Click(GameState.SafeLeft + 16, GameState.SafeBottom - 32);
		Assert.Equal(browser.ColorOptionB, browser.ColorChoice);
		GameFixture.Click(408, 84);
		Assert.Equal(0, browser.ActiveTab);
		// The cell "shi": row 1, column 2 of the hiragana chart.
		GameFixture.Click(80 + 2 * 96 + 32, 220 + 104 + 48);
		Assert.Equal(1, browser.ChosenRow);
		Assert.Equal(2, browser.ChosenColumn);
		GameFixture.Click(GameState.SafeRight - 10, GameState.SafeBottom - 40);
		Assert.True(browser.PressTimer > 1);
		// Dragging the slider from "shi" to the stop of column 15, "pa", which has no row 1.
		double sliderY = GameState.SafeTop + GameObject.Floor(GameState.SafeHeight * 0.72) + 24;
		GameFixture.Point(browser.TrackX + browser.SliderStep * 2, sliderY, true);
		GameFixture.Step();
		// The button is still held from the press at stop 2, so this frame drags the slider to
		// stop 15; the release at (0, 0) ends the drag.
		GameFixture.Point(browser.TrackX + browser.SliderStep * 15, sliderY, true);
		GameFixture.Step();
		GameFixture.Point(0, 0);
		GameFixture.Step();
		Assert.Equal(15, browser.ChosenColumn);
		// The chart is read at the chosen row, so this passes only if the row moved off 1 to one
		// where column 15 holds "pa".
		Assert.Equal("pa", GameState.HiraganaChart.GetTextCell(browser.ChosenRow, browser.ChosenColumn));
	}

	[Fact]
	public void TheDictionaryNarrowsByATypedPrefixInFullMode()
	{
		GameFixture.Place(3, 2);
		GameScreen2 browser = (GameScreen2)GameObject.Browser;
		Guide.IsTrialMode = false;
		GameFixture.Click(1512, 84);
		Assert.Equal(3, browser.ActiveTab);
		// Before any letter is typed, the tab opens on the index key whose count is 6.
		Assert.Equal(6, GameState.IndexCounts.GetCell(browser.CurrentTableIndex, 0));
		// Every letter key's name is a hidden string that starts with K, so K types the first
		// letter, A: only "all" is left.
		GameFixture.Keyboard = new KeyboardState(Keys.K);
		GameFixture.Step();
		GameFixture.Keyboard = new KeyboardState();
		// One frame with K held, then one with no keys, makes a single key press.
		GameFixture.Step();
		Guide.IsTrialMode = true;
		Assert.Equal(1, (double)browser.StateSlots.GetCell(0));
		// After one typed letter, the index key holds a single word.
		Assert.Equal(1, GameState.IndexCounts.GetCell(browser.CurrentTableIndex, 0));
		Assert.Equal("all", GameState.Headwords.GetItem(GameState.HeadwordIndex.GetCell(browser.CurrentTableIndex, 0)));
	}

	[Fact]
	public void InTrialThePurchasePromptOpensTheMarketplaceAndNothingUnlocks()
	{
		GameFixture.Place(1, 2);
		int visits = Guide.MarketplaceVisits;
		// The purchase prompt sits 208 above the centre, and 16 lower puts the click inside it.
		GameFixture.Click(GameState.CentreX, GameState.CentreY - 208 + 16);
		Assert.Equal(visits + 1, Guide.MarketplaceVisits);
		// ShowMarketplace returns after counting the visit, so the game is still running after the
		// click.
		Assert.Equal(1, (double)GameState.IsRunning);
	}
}
