/*
 * MazeGame lets the player move between five named screens laid out as a plus shape in a 5x5 text
 * grid held in GameState. When an arrow input or a buffered request points at a non-empty
 * neighbouring cell, it slides all five screen objects along a half-circle path and then snaps
 * them into place. When GameState.SurfaceActive is 1, it also renders the screens into an
 * off-screen surface and scales that surface to the window. SelectionScreen draws and handles
 * input for one of those cells, reading the TargetScreen and CurrentScreen values that MazeGame
 * sets and asking for a move back through Navigator.BufferedRowDelta. CellValue is a tagged
 * number, text or colour value with implicit conversions and operators, and CellStrip and CellGrid
 * store these values; FloatGrid is a float table indexed by doubles.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;

/// <summary>
/// Indices arrive as doubles and are truncated toward zero by the int casts, so 2.9 reads cell 2;
/// values are stored as float.
/// </summary>
public sealed class FloatGrid
{
	public float[,] Cells;

	public FloatGrid()
	{
		Cells = new float[512, 512];
	}

	/// <summary>
	/// The column count is fixed at 50 here; rows is truncated, so 3.9 gives 3 rows, and a negative
	/// count throws OverflowException.
	/// </summary>
	public FloatGrid(double rows)
	{
		Cells = new float[(int)rows, 50];
	}

	public FloatGrid(double rows, double columns)
	{
		Cells = new float[(int)rows, (int)columns];
	}

	/// <summary>
	/// An index outside the array after truncation throws IndexOutOfRangeException.
	/// </summary>
	public double GetCell(double row, double column)
	{
		return this.Cells[(int)row, (int)column];
	}

	/// <summary>
	/// Narrowing to float keeps about seven significant digits, so SetCell(0, 0, 0.1) reads back as
	/// 0.100000001490116.
	/// </summary>
	public void SetCell(double row, double column, double value)
	{
		this.Cells[(int)row, (int)column] = (float)value;
	}
}

/// <summary>
/// X and Y act as a camera offset: each screen object is placed at its spawn offset minus X and Y,
/// so raising X moves every screen left.
/// </summary>
public sealed class MazeGame : GameObject
{
	/// <summary>
	/// Counts Draw calls between checks of the surface's first pixel.
	/// </summary>
	public double PixelCheckTimer;

	public double CellWidth;

	public double CellHeight;

	/// <summary>
	/// A value of -1 means a move was just accepted and the slide still needs setting up; from 0
	/// upward it counts frames of the slide.
	/// </summary>
	public double MoveFrame;

	/// <summary>
	/// Written from outside this class to request a move; consumed by the next idle Update and
	/// cleared at the end of every Update.
	/// </summary>
	public double BufferedRowDelta;

	public double BufferedColDelta;

	public double RowDelta;

	public double ColDelta;

	public double CentreOffsetX;

	public double CentreOffsetY;

	public double BrowserOffsetX;

	public double BrowserOffsetY;

	public double SelectionOffsetX;

	public double SelectionOffsetY;

	public double TopScreenOffsetX;

	public double TopScreenOffsetY;

	public double SlotMenuOffsetX;

	public double SlotMenuOffsetY;

	/// <summary>
	/// SlideStart is the centre the screens circle around, SlideAngle is the current angle in
	/// degrees, and SlideStep is the angle change per frame.
	/// </summary>
	public double SlideStartX;

	public double SlideStartY;

	public double SlideStepX;

	public double SlideAngleX;

	public double SlideStepY;

	public double SlideAngleY;

	public double SurfaceLost;

	public double ScaleX;

	public double ScaleY;

	public double StepSize;

	/// <summary>
	/// StepSize multiplied by MoveDurationFrames is 180 in both setups (6 x 30 and 4 x 45), so each
	/// slide sweeps exactly half a circle.
	/// </summary>
	public double MoveDurationFrames;

	public override void Initialize()
	{
		this.PixelCheckTimer = 0;
		if (GameState.SurfaceActive == 0)
		{
			GameObject.SetAutoDraw(true);
		}
		else
		{
			GameObject.SetAutoDraw(false);
		}
		GameObject.SetAutoDraw(true);
		GameObject.Caption = GameState.CaptionText;
		GameObject.SetCaption(GameState.CaptionText);
		if (GameObject.Option == 0)
		{
			GameObject.SetOption(DrawFlags.Enabled);
		}
		GameState.SecondaryColor = GameObject.BlackColor;
		// Only five cells are filled: (2,1), (1,2), (2,2), (3,2) and (2,3), a plus shape around
		// (2,2). Empty strings mark cells that cannot be entered.
		GameState.ScreenGrid.SetTextCell(0, 0, string.Empty);
		GameState.ScreenGrid.SetTextCell(1, 0, string.Empty);
		GameState.ScreenGrid.SetTextCell(2, 0, string.Empty);
		GameState.ScreenGrid.SetTextCell(3, 0, string.Empty);
		GameState.ScreenGrid.SetTextCell(4, 0, string.Empty);
		GameState.ScreenGrid.SetTextCell(0, 1, string.Empty);
		GameState.ScreenGrid.SetTextCell(1, 1, string.Empty);
		GameState.ScreenGrid.SetTextCell(2, 1, StringResolver.LookupString(-1904386835));
		GameState.ScreenGrid.SetTextCell(3, 1, string.Empty);
		GameState.ScreenGrid.SetTextCell(4, 1, string.Empty);
		GameState.ScreenGrid.SetTextCell(0, 2, string.Empty);
		GameState.ScreenGrid.SetTextCell(1, 2, StringResolver.LookupString(-1904386855));
		GameState.ScreenGrid.SetTextCell(2, 2, StringResolver.LookupString(-1904386876));
		GameState.ScreenGrid.SetTextCell(3, 2, StringResolver.LookupString(-1904386768));
		GameState.ScreenGrid.SetTextCell(4, 2, string.Empty);
		GameState.ScreenGrid.SetTextCell(0, 3, string.Empty);
		GameState.ScreenGrid.SetTextCell(1, 3, string.Empty);
		GameState.ScreenGrid.SetTextCell(2, 3, StringResolver.LookupString(-1904386781));
		GameState.ScreenGrid.SetTextCell(3, 3, string.Empty);
		GameState.ScreenGrid.SetTextCell(4, 3, string.Empty);
		GameState.ScreenGrid.SetTextCell(0, 4, string.Empty);
		GameState.ScreenGrid.SetTextCell(1, 4, string.Empty);
		GameState.ScreenGrid.SetTextCell(2, 4, string.Empty);
		GameState.ScreenGrid.SetTextCell(3, 4, string.Empty);
		GameState.ScreenGrid.SetTextCell(4, 4, string.Empty);
		// The player starts at the centre cell (2,2). Row changes later move along X and column
		// changes move along Y, as the snap in Update shows.
		GameState.ScreenRow = 2;
		GameState.ScreenColumn = 2;
		GameState.CurrentScreen = GameState.ScreenGrid.GetTextCell(GameState.ScreenRow, GameState.ScreenColumn);
		GameState.TargetScreen = GameState.ScreenGrid.GetTextCell(GameState.ScreenRow, GameState.ScreenColumn);
		this.CellWidth = 1920;
		this.CellHeight = 1080;
		this.X = 0;
		this.Y = 0;
		this.MoveFrame = 0;
		// Each neighbour is spawned one cell away: (3,2) at +CellWidth, (1,2) at -CellWidth, (2,1)
		// at -CellHeight and (2,3) at +CellHeight. This matches the snap formula, so each screen
		// lands at 0,0 when its cell is current.
		GameObject.CreateInstance(0, 0, GameObject.Centre);
		GameObject.CreateInstance(this.CellWidth, 0, GameObject.Browser);
		GameObject.CreateInstance(-this.CellWidth, 0, GameObject.Selection);
		GameObject.CreateInstance(0, -this.CellHeight, GameObject.TopScreen);
		GameObject.CreateInstance(0, this.CellHeight, GameObject.SlotMenu);
		this.BufferedRowDelta = 0;
		this.BufferedColDelta = 0;
		this.RowDelta = 0;
		this.ColDelta = 0;
		// The setup with the larger step finishes the half circle in 30 frames instead of 45.
		if (GameState.Platform == StringResolver.LookupString(-1904386776))
		{
			this.StepSize = 6;
			this.MoveDurationFrames = 30;
		}
		else
		{
			this.StepSize = 4;
			this.MoveDurationFrames = 45;
		}
		// X and Y are 0 at this point, so each offset equals the spawn position. This block must
		// run after CreateInstance.
		this.CentreOffsetX = GameObject.Centre.X - this.X;
		this.CentreOffsetY = GameObject.Centre.Y - this.Y;
		this.BrowserOffsetX = GameObject.Browser.X - this.X;
		this.BrowserOffsetY = GameObject.Browser.Y - this.Y;
		this.SelectionOffsetX = GameObject.Selection.X - this.X;
		this.SelectionOffsetY = GameObject.Selection.Y - this.Y;
		this.TopScreenOffsetX = GameObject.TopScreen.X - this.X;
		this.TopScreenOffsetY = GameObject.TopScreen.Y - this.Y;
		this.SlotMenuOffsetX = GameObject.SlotMenu.X - this.X;
		this.SlotMenuOffsetY = GameObject.SlotMenu.Y - this.Y;
	}

	public override void Update()
	{
		// New moves are accepted only while no slide is running, meaning the target and current
		// screens are equal.
		if (GameState.TargetScreen == GameState.CurrentScreen)
		{
			// A buffered request counts as this frame's move unless a key below overrides it.
			this.RowDelta = this.BufferedRowDelta;
			this.ColDelta = this.BufferedColDelta;
			// Keys are read only when WindStrength is 0. The else-if chain takes one direction per
			// frame, in the order row +1, row -1, column +1, column -1.
			if (GameState.WindStrength == 0)
			{
				if (GameObject.CheckButton(0, StringResolver.LookupString(-1904386793), 1))
				{
					this.RowDelta = 1;
				}
				else if (GameObject.CheckButton(0, StringResolver.LookupString(-1904386811), 1))
				{
					this.RowDelta = -1;
				}
				else if (GameObject.CheckButton(0, StringResolver.LookupString(-1904386700), 1))
				{
					this.ColDelta = 1;
				}
				else if (GameObject.CheckButton(0, StringResolver.LookupString(-1904386709), 1))
				{
					this.ColDelta = -1;
				}
			}
			if (this.RowDelta != 0 || this.ColDelta != 0)
			{
				// From any of the five filled cells, a one-step neighbour lies inside the 5x5
				// grid. A move toward an empty cell is ignored without sound.
				if (GameState.ScreenGrid.GetTextCell(GameState.ScreenRow + this.RowDelta, GameState.ScreenColumn + this.ColDelta) != string.Empty)
				{
					GameState.RainIntensity = 0;
					GameObject.PlaySound(StringResolver.LookupString(-1904386732));
					// A MoveFrame of -1 makes the block below set up the slide in this same call,
					// because TargetScreen now differs from CurrentScreen.
					this.MoveFrame = -1;
					GameState.ScreenRow += this.RowDelta;
					GameState.ScreenColumn += this.ColDelta;
					GameState.TargetScreen = GameState.ScreenGrid.GetTextCell(GameState.ScreenRow, GameState.ScreenColumn);
				}
			}
		}
		// A buffered request lasts only until this Update; if a slide is running then, the request
		// is dropped.
		this.BufferedRowDelta = 0;
		this.BufferedColDelta = 0;
		if (GameState.TargetScreen != GameState.CurrentScreen)
		{
			if (this.MoveFrame == -1)
			{
				this.SlideStartX = this.X;
				this.SlideStartY = this.Y;
				// An axis that does not move keeps a step of 0, so its angle stays fixed for the
				// whole slide.
				this.SlideStepX = 0;
				this.SlideAngleX = 90;
				this.SlideStepY = 0;
				this.SlideAngleY = 0;
				if (this.RowDelta > 0)
				{
					this.SlideStepX = -this.StepSize;
					this.SlideAngleX = 180;
					// Starting half a screen ahead with the angle at 180 puts the circle's centre
					// so that the first frame sits at the current X, and after 180 degrees X has
					// moved one full CellWidth the other way.
					this.SlideStartX += this.CellWidth / 2;
				}
				// For a row move to -1, the angle runs from 0 to 180, and the centre is half a
				// width behind the start.
				if (this.RowDelta < 0)
				{
					this.SlideStepX = this.StepSize;
					this.SlideAngleX = 0;
					this.SlideStartX -= this.CellWidth / 2;
				}
				// For column moves, the Y angle runs from 90 to 270 (positive ColDelta) or from
				// 270 to 90 (negative ColDelta).
				if (this.ColDelta > 0)
				{
					this.SlideStepY = this.StepSize;
					this.SlideAngleY = 90;
					this.SlideStartY += this.CellHeight / 2;
				}
				if (this.ColDelta < 0)
				{
					this.SlideStepY = -this.StepSize;
					this.SlideAngleY = 270;
					this.SlideStartY -= this.CellHeight / 2;
				}
				this.MoveFrame = 0;
			}
			// With StepSize 6, the angle changes by 6 each frame, so after 30 frames it has moved
			// 180 degrees and the check below ends the slide.
			this.MoveFrame++;
			this.SlideAngleX += this.SlideStepX;
			this.SlideAngleY += this.SlideStepY;
			this.X = this.SlideStartX + GameObject.LengthDirX(this.CellWidth / 2, this.SlideAngleX);
			this.Y = this.SlideStartY + GameObject.LengthDirY(this.CellHeight / 2, this.SlideAngleY);
			// The snap removes any rounding left by the circular path. For example, ScreenRow 3
			// gives X = 1 x 1920 = 1920, and ScreenColumn 1 gives Y = -1080.
			if (this.MoveFrame >= this.MoveDurationFrames)
			{
				this.X = (GameState.ScreenRow - 2) * this.CellWidth;
				this.Y = (GameState.ScreenColumn - 2) * this.CellHeight;
				// Setting CurrentScreen equal to TargetScreen ends the slide; Update only accepts a
				// new arrow press while the two are equal.
				GameState.CurrentScreen = GameState.TargetScreen;
			}
		}
		// At ScreenRow 3, X is 1920, so Browser (offset 1920) is drawn at 0 and Centre (offset 0)
		// at -1920.
		GameObject.Centre.X = this.CentreOffsetX - this.X;
		GameObject.Centre.Y = this.CentreOffsetY - this.Y;
		GameObject.Browser.X = this.BrowserOffsetX - this.X;
		GameObject.Browser.Y = this.BrowserOffsetY - this.Y;
		GameObject.Selection.X = this.SelectionOffsetX - this.X;
		GameObject.Selection.Y = this.SelectionOffsetY - this.Y;
		GameObject.TopScreen.X = this.TopScreenOffsetX - this.X;
		GameObject.TopScreen.Y = this.TopScreenOffsetY - this.Y;
		GameObject.SlotMenu.X = this.SlotMenuOffsetX - this.X;
		GameObject.SlotMenu.Y = this.SlotMenuOffsetY - this.Y;
	}

	public override void Draw()
	{
		// These two shared values are cleared at the start of every Draw.
		GameState.DamageScale = -1;
		GameState.HoveredButton = string.Empty;
		if (GameState.SurfaceActive == 1)
		{
			GameObject.SetAutoDraw(false);
			// SurfaceLost is cleared first, so only the pixel check made during this call can end
			// surface drawing.
			this.SurfaceLost = 0;
			this.HandlePhase(0);
			// Drawing stops, and SurfaceActive goes back to 0, when SurfaceExists reports 0 or the pixel check in
			// HandlePhase has set SurfaceLost.
			if (GameObject.SurfaceExists(GameState.Surface) == 0 || this.SurfaceLost == 1)
			{
				GameState.SurfaceActive = 0;
				GameObject.SetAutoDraw(true);
			}
			else
			{
				// Each screen gets event 5 while the surface is the render target, the same number
				// that HandlePhase treats as drawing. The extra PlatformScreen runs only when
				// Platform matches the same looked-up string that Initialize tests.
				GameObject.SetRenderTarget(GameState.Surface);
				GameObject.ClearScreen(GameObject.BlackColor);
				GameObject.PerformEvent(GameObject.Centre, 5);
				GameObject.PerformEvent(GameObject.Browser, 5);
				GameObject.PerformEvent(GameObject.Selection, 5);
				GameObject.PerformEvent(GameObject.TopScreen, 5);
				GameObject.PerformEvent(GameObject.SlotMenu, 5);
				if (GameState.Platform == StringResolver.LookupString(-1904386776))
				{
					GameObject.PerformEvent(GameObject.PlatformScreen, 5);
				}
				GameObject.ResetRenderTarget();
				// Blend factors One and Zero make the surface pixels replace the window pixels,
				// alpha included, instead of blending with them.
				GameObject.SetBlendFactors(GameObject.BlendOne, GameObject.BlendZero);
				if (GameState.ViewSafeArea == 0)
				{
					// Without the safe-area view, the whole surface is stretched to SceneWidth and
					// SceneHeight multiplied by PortScale.
					GameObject.DrawSurfaceStretched(GameState.Surface, 0, 0, GameState.SceneWidth * GameState.PortScale, GameState.SceneHeight * GameState.PortScale);
				}
				else
				{
					// The scale stretches the source size to the target box, which is widened by
					// twice ViewMarginX and twice ViewMarginY so the picture overlaps each edge by
					// that margin.
					this.ScaleX = GameState.PortWidth / (GameState.SafeWidth + GameState.ViewMarginX * 2);
					this.ScaleY = GameState.PortHeight / (GameState.SafeHeight + GameState.ViewMarginY * 2);
					// Example: with a PortWidth of 3840, a SafeWidth of 1600 and a ViewMarginX of
					// 160, the source width is 1920 and ScaleX is 2.
					GameObject.DrawSurfacePart(GameState.Surface, GameState.SafeLeft - GameState.ViewMarginX, GameState.SafeTop - GameState.ViewMarginY, GameState.SafeWidth + GameState.ViewMarginX * 2, GameState.SafeHeight + GameState.ViewMarginY * 2, 0, 0, this.ScaleX, this.ScaleY, GameObject.WhiteColor, 1);
				}
				GameObject.SetBlendMode(GameObject.BlendNormal);
				GameObject.RefreshScreen();
			}
		}
		else
		{
			// When the surface is off, the engine's own drawing is turned back on every frame.
			GameObject.SetAutoDraw(true);
		}
	}

	/// <summary>
	/// Phase 0 checks whether the surface has lost its contents; phase 5 shifts the draw depth and,
	/// in debug, stops a sound.
	/// </summary>
	public override void HandlePhase(double phase)
	{
		if (phase == 0)
		{
			this.PixelCheckTimer++;
			// The timer reaches 31 before the check runs, so the pixel is read once every 31
			// calls, and the call returns right after.
			if (this.PixelCheckTimer > 30)
			{
				this.PixelCheckTimer = 0;
				GameObject.SetRenderTarget(GameState.Surface);
				// The surface must be the render target while its pixel is read, which is why the
				// target is set and then reset around GetPixel.
				if (GameObject.GetPixel(0, 0) == GameObject.BlackColor)
				{
					this.SurfaceLost = 1;
				}
				GameObject.ResetRenderTarget();
				return;
			}
		}
		else if (phase == 5)
		{
			// Lowers DrawDepth by 1000 DepthSteps each time phase 5 runs.
			GameObject.DrawDepth -= GameObject.DepthStep * 1000;
			if (GameState.IsDebug == 1)
			{
				GameObject.StopSound(StringResolver.LookupString(-1904386750));
			}
		}
	}

	/// <summary>
	/// Draws directly through phase 5 only when surface rendering is off; otherwise MazeGame.Draw
	/// drives the screens.
	/// </summary>
	public override void Activate()
	{
		if (GameState.SurfaceActive == 0)
		{
			this.HandlePhase(5);
		}
	}

	/// <summary>
	/// Restores engine defaults and sets ObjectId 51 and the looked-up tag.
	/// </summary>
	public override void ResetState()
	{
		this.SpriteIndex = -1;
		this.Depth = 0;
		this.ImageScale = 1;
		this.Layer = 0;
		this.Progress = 0;
		this.MaskIndex = -1;
		this.ParentIndex = -1;
		this.ObjectId = 51;
		this.Tag = StringResolver.LookupString(-1904386737);
	}
}

/// <summary>
/// Holds 3200 slots, but the constructor fills only indices 0 to 11. Other slots stay null until
/// SetCell, and converting or comparing a null slot throws NullReferenceException.
/// </summary>
public sealed class CellStrip
{
	public CellValue[] Cells = new CellValue[3200];

	public CellStrip()
	{
		for (int index = 0; index <= 11; index++)
		{
			this.Cells[index] = new CellValue();
		}
	}

	/// <summary>
	/// The index is truncated toward zero, so 4.7 reads slot 4.
	/// </summary>
	public CellValue GetCell(double index)
	{
		return this.Cells[(int)index];
	}

	public void SetCell(double index, CellValue value)
	{
		this.Cells[(int)index] = value;
	}
}

public sealed class SelectionScreen : GameObject
{
	/// <summary>
	/// ClickHit is 0 or 1 and selects the arrow colour. WheelAngle, in degrees, stays within 0 to
	/// 180. OriginX and OriginY copy this object's position at each draw.
	/// </summary>
	public Color DisabledColor;

	public Color GradientTop;

	public Color GradientBottom;

	public string Title;

	public double ClickHit;

	public double WheelRadius;

	public double WheelAngle;

	public double IdleTimer;

	public double IdleLimit;

	public double WheelStep;

	public double OriginX;

	public double OriginY;

	public double PanelX;

	public double PanelY;

	public double UiScale;

	public double Hovered;

	public double HalfWidth;

	public double HalfHeight;

	public double PosX;

	public double PosY;

	public double SpareValue;

	public double Index;

	public double PanelTop;

	public double RowSpacing;

	public double ButtonHeight;

	/// <summary>
	/// Has 15 slots, of which Initialize fills 12; Draw uses all twelve.
	/// </summary>
	public StringList Labels = new StringList(15);

	public override void Initialize()
	{
		this.Title = StringResolver.LookupString(-1904391055);
		this.ClickHit = 0;
		this.WheelRadius = 640;
		this.WheelAngle = 0;
		this.IdleTimer = 0;
		// Idle cycle: with a limit of 180 and a step of 1, the wheel waits 180 frames and then
		// turns for 181 frames until the angle passes 180, a cycle of 361 frames. With 720 and
		// 0.5, the cycle is 1081 frames.
		if (GameState.LevelName == StringResolver.LookupString(-1904386384))
		{
			this.IdleLimit = 720;
			this.WheelStep = 0.5;
		}
		else
		{
			this.IdleLimit = 180;
			this.WheelStep = 1;
		}
		this.OriginX = this.X;
		this.OriginY = this.Y;
		// Light grey, used for the large labels when mouse mode is on and the pointer is off the
		// panel.
		this.DisabledColor = GameObject.MakeColor(192, 192, 192);
		this.PanelX = GameState.CentreX;
		this.PanelY = GameState.CentreY - 128;
		this.UiScale = 0.75;
		this.Hovered = 0;
		this.Labels.SetItem(0, StringResolver.LookupString(-1904391083));
		this.Labels.SetItem(1, StringResolver.LookupString(-1904391102));
		this.Labels.SetItem(2, StringResolver.LookupString(-1904390981));
		this.Labels.SetItem(3, StringResolver.LookupString(-1904391021));
		this.Labels.SetItem(4, StringResolver.LookupString(-1904391028));
		this.Labels.SetItem(5, StringResolver.LookupString(-1904390920));
		this.Labels.SetItem(6, StringResolver.LookupString(-1904390931));
		this.Labels.SetItem(7, StringResolver.LookupString(-1904390973));
		this.Labels.SetItem(8, StringResolver.LookupString(-1904390863));
		this.Labels.SetItem(9, StringResolver.LookupString(-1904390871));
		this.Labels.SetItem(10, StringResolver.LookupString(-1904390884));
		this.Labels.SetItem(11, StringResolver.LookupString(-1904390809));
	}

	public override void ProcessInput()
	{
		// Input is handled only when this screen is both the target and the current screen, so
		// nothing reacts during a slide.
		if (GameState.TargetScreen == StringResolver.LookupString(-1904386855) && GameState.CurrentScreen == StringResolver.LookupString(-1904386855))
		{
			if (GameState.IsRunning == 0)
			{
				this.IdleTimer += 1;
				if (this.IdleTimer > this.IdleLimit)
				{
					this.WheelAngle += this.WheelStep;
					if (this.WheelAngle > 180)
					{
						this.WheelAngle = 0;
						this.IdleTimer = 0;
					}
				}
			}
			if (GameState.MouseMode == 1)
			{
				this.ClickHit = 0;
				// The hit box is the right margin strip beyond SafeRight, ArrowReachY above and
				// below CentreY. Hovering it sets ClickHit to 1, which lights the arrows in Draw.
				if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, GameState.SafeRight, GameState.CentreY - GameState.ArrowReachY, GameState.SafeRight + GameState.ViewMarginX, GameState.CentreY + GameState.ArrowReachY))
				{
					this.ClickHit = 1;
					if (GameObject.MousePressed(GameObject.MouseLeft, 1))
					{
						// Asks the Navigator for a move of row +1; MazeGame.Update reads
						// BufferedRowDelta on its next idle frame.
						GameObject.Navigator.BufferedRowDelta = 1;
						this.ClickHit = 0;
						return;
					}
				}
				this.Hovered = 0;
				// At a UiScale of 0.75, the panel box is 171.75 by 157.5 on each side of PanelX
				// and PanelY.
				this.HalfWidth = 229 * this.UiScale;
				this.HalfHeight = 210 * this.UiScale;
				if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, this.PanelX - this.HalfWidth, this.PanelY - this.HalfHeight, this.PanelX + this.HalfWidth, this.PanelY + this.HalfHeight))
				{
					this.Hovered = 1;
				}
				// The second box is 520 by 110 on each side of CentreY + 344 (CentreY - 64 + 408),
				// the centre of the three large labels that Draw places at PanelTop + 336, 408 and
				// 480.
				this.PosX = this.OriginX + GameState.CentreX;
				this.PosY = GameState.CentreY - 64 + 408;
				this.HalfWidth = 520;
				this.HalfHeight = 110;
				if (GameObject.PointInRectangle(GameObject.MouseX, GameObject.MouseY, this.PosX - this.HalfWidth, this.PosY - this.HalfHeight, this.PosX + this.HalfWidth, this.PosY + this.HalfHeight))
				{
					this.Hovered = 1;
				}
				// While IsRunning is 1, only the button named in HoveredButton reacts to a click;
				// the panel hover is used only when IsRunning is 0.
				if (GameState.IsRunning == 1)
				{
					if (GameState.HoveredButton == StringResolver.LookupString(-1904386078) && GameObject.MousePressed(GameObject.MouseLeft, 1))
					{
						if (GameState.IsRunning == 1)
						{
							GameObject.PlaySound(StringResolver.LookupString(-1904388867));
						}
						CheckTrialPurchase();
						return;
					}
				}
				else if (GameObject.MousePressed(GameObject.MouseLeft, 1) && this.Hovered == 1)
				{
					this.HandlePhase(0);
					return;
				}
			}
			else if (GameObject.CheckButton(0, StringResolver.LookupString(-1904386078), 1))
			{
				// Without mouse mode, the button named by the same looked-up string triggers the
				// same sound and CheckTrialPurchase call as the mouse path.
				if (GameState.IsRunning == 1)
				{
					GameObject.PlaySound(StringResolver.LookupString(-1904388867));
				}
				CheckTrialPurchase();
				return;
			}
		}
		else if (GameState.CurrentScreen != StringResolver.LookupString(-1904386855))
		{
			// Leaving this screen restarts the idle wheel cycle from angle 0.
			this.IdleTimer = 0;
			this.WheelAngle = 0;
		}
	}

	/// <summary>
	/// Only phase 5 draws anything. Drawing also happens while this screen is sliding in or out,
	/// because either the target or the current screen may match.
	/// </summary>
	public override void HandlePhase(double phase)
	{
		if (phase == 5)
		{
			this.OriginX = this.X;
			this.OriginY = this.Y;
			if (GameState.TargetScreen == StringResolver.LookupString(-1904386855) || GameState.CurrentScreen == StringResolver.LookupString(-1904386855))
			{
				this.GradientTop = GameObject.MakeColor(160, 224, 255);
				this.GradientBottom = GameObject.MakeColor(224, 224, 192);
				GameObject.DrawGradient(this.OriginX, this.OriginY, this.OriginX + GameState.FrameWidth, this.OriginY + GameState.FrameHeight, this.GradientTop, this.GradientTop, this.GradientBottom, this.GradientBottom, 0);
				this.PosX = this.OriginX + GameState.CentreX;
				// The wheel's centre sits 112 pixels below the strip drawn next (-16 + 96 + 16,
				// compared with -16).
				this.PosY = this.OriginY + GameState.SafeTop + GameState.SafeHeight * 0.75 - 16 + 96 + 16;
				// The sprite rotates by WheelAngle - 90, turning together with its position on the
				// circle.
				GameObject.DrawSpriteExt(GameObject.WheelSprite, 0, this.PosX + GameObject.LengthDirX(this.WheelRadius, this.WheelAngle), this.PosY + GameObject.LengthDirY(this.WheelRadius, this.WheelAngle), 1, 1, this.WheelAngle - 90, GameObject.WhiteColor, 1);
				this.PosX = this.OriginX + 0;
				this.PosY = this.OriginY + GameState.SafeTop + GameState.SafeHeight * 0.75 - 16;
				GameObject.DrawSprite(GameObject.StripSprite, 0, this.PosX, this.PosY);
				GameObject.DrawBadge(this.OriginX + GameState.SafeRight - 32, this.OriginY + GameState.SafeTop + 32, 0, StringResolver.LookupString(-1904390838));
				if (GameState.MouseMode == 1)
				{
					// The arrows sit halfway across the right margin, inside the hit box tested in
					// ProcessInput.
					this.PosX = GameState.SafeRight + GameState.ViewMarginX / 2;
					// Centres the column of ArrowCount markers on CentreY: with 3 markers
					// and spacing ArrowSpacingY, the first sits one spacing above it.
					this.PosY = GameState.CentreY - (GameState.ArrowCount - 1) / 2 * GameState.ArrowSpacingY;
					this.Index = 0;
					while (this.Index < GameState.ArrowCount)
					{
						// ClickHit, 0 or 1, picks the arrow colour from ArrowColors.
						GameObject.DrawSpriteExt(GameObject.ArrowSprite, 0, this.OriginX + this.PosX, this.OriginY + this.PosY, 1, 1, 0, GameState.ArrowColors.GetColor(this.ClickHit), 1);
						this.PosY += GameState.ArrowSpacingY;
						this.Index++;
					}
				}
				GameObject.DrawSpriteExt(GameObject.LogoSprite, 0, this.OriginX + GameState.CentreX, this.OriginY + GameState.SafeTop + 64, 0.5, 0.5, 0, GameObject.WhiteColor, 1);
				if (GameState.IsRunning == 1)
				{
					GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1, 0);
					// The trial text is drawn at CentreY - 332 and the prompt at CentreY - 208;
					// the three labels below share the row at CentreY + 320.
					GameObject.DrawTextSized(this.OriginX + GameState.CentreX, this.OriginY + GameState.CentreY - 288 + 4 - 24 - 24, GameState.SelectionTrialText, 32);
					GameObject.DrawPrompt(this.OriginX + GameState.CentreX, this.OriginY + GameState.CentreY - 160 - 24 - 24, StringResolver.LookupString(-1904386078), StringResolver.LookupString(-1904390729), 32, 1);
					// Three columns are placed at CentreX - SafeWidth/3, CentreX and CentreX +
					// SafeWidth/3.
					this.PosX = GameState.CentreX - GameState.SafeWidth / 3;
					this.PosY = GameState.CentreY + 256 + 64 + 16 - 16;
					GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.WhiteColor, 1, 1);
					GameObject.DrawTextSized(this.OriginX + this.PosX, this.OriginY + this.PosY, StringResolver.LookupString(-1904390752), 32);
					this.PosX = GameState.CentreX;
					GameObject.DrawTextSized(this.OriginX + this.PosX, this.OriginY + this.PosY, StringResolver.LookupString(-1904390753), 32);
					this.PosX = GameState.CentreX + GameState.SafeWidth / 3;
					GameObject.DrawTextSized(this.OriginX + this.PosX, this.OriginY + this.PosY, StringResolver.LookupString(-1904390720), 32);
				}
				else
				{
					GameObject.SetTextStyle(GameObject.DefaultFont, GameObject.BlackColor, 1, 1);
					this.PanelTop = this.OriginY + GameState.CentreY - 64;
					GameObject.DrawSpriteExt(GameObject.PanelSprite, 0, this.OriginX + GameState.CentreX, this.PanelTop - 64, this.UiScale, this.UiScale, 0, GameObject.WhiteColor, 1);
					// The hover highlight is frame 1 of the panel sprite, tinted with AccentColor
					// and drawn with additive blending over frame 0.
					GameObject.SetBlendMode(GameObject.BlendAdditive);
					if (this.Hovered == 1)
					{
						GameObject.DrawSpriteExt(GameObject.PanelSprite, 1, this.OriginX + GameState.CentreX, this.PanelTop - 64, this.UiScale, this.UiScale, 0, GameState.AccentColor, 1);
					}
					GameObject.SetBlendMode(GameObject.BlendNormal);
					this.RowSpacing = 48;
					this.ButtonHeight = 32;
					this.PosX = this.OriginX + GameState.CentreX;
					// With a spacing of 48, rows at 0, 1.5 and 3 spacings put the large labels at
					// PanelTop + 336, 408 and 480.
					this.PosY = this.PanelTop + 408 - this.RowSpacing * 1.5;
					if (this.Hovered == 1 || GameState.MouseMode == 0)
					{
						GameObject.SetDrawColor(GameObject.WhiteColor);
					}
					else
					{
						GameObject.SetDrawColor(this.DisabledColor);
					}
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 0, this.Labels.GetItem(10), 48);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 1.5, this.Labels.GetItem(3), 48);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 3, this.Labels.GetItem(11), 48);
					GameObject.SetDrawColor(GameObject.BlackColor);
					this.PosX = this.OriginX + GameState.CentreX;
					// Centre rows fall at PanelTop + 144, 192 and 240.
					this.PosY = this.PanelTop + 192 - this.RowSpacing * 1;
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 0, this.Labels.GetItem(0), this.ButtonHeight);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 1, this.Labels.GetItem(1), this.ButtonHeight);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 2, this.Labels.GetItem(2), this.ButtonHeight);
					this.PosX = this.OriginX + GameState.CentreX - GameState.SafeWidth / 3;
					// Left rows fall at PanelTop - 24 and + 24, centred on PanelTop.
					this.PosY = this.PanelTop - this.RowSpacing * 0.5;
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 0, this.Labels.GetItem(4), this.ButtonHeight);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 1, this.Labels.GetItem(5), this.ButtonHeight);
					this.PosX = this.OriginX + GameState.CentreX + GameState.SafeWidth / 3;
					// Right rows fall at PanelTop - 72, -24, +24 and +72, also centred on
					// PanelTop.
					this.PosY = this.PanelTop - this.RowSpacing * 1.5;
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 0, this.Labels.GetItem(6), this.ButtonHeight);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 1, this.Labels.GetItem(7), this.ButtonHeight);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 2, this.Labels.GetItem(8), this.ButtonHeight);
					GameObject.DrawTextSized(this.PosX, this.PosY + this.RowSpacing * 3, this.Labels.GetItem(9), this.ButtonHeight);
				}
			}
		}
	}

	public override void Activate()
	{
		if (GameState.SurfaceActive == 0)
		{
			this.HandlePhase(5);
		}
	}

	/// <summary>
	/// Same defaults as MazeGame.ResetState, but with ObjectId 50 and its own looked-up tag.
	/// </summary>
	public override void ResetState()
	{
		this.SpriteIndex = -1;
		this.Depth = 0;
		this.ImageScale = 1;
		this.Layer = 0;
		this.Progress = 0;
		this.MaskIndex = -1;
		this.ParentIndex = -1;
		this.ObjectId = 50;
		this.Tag = StringResolver.LookupString(-1904388731);
	}
}

/// <summary>
/// A 100 x 100 table, of which only cells [0..2, 0..1] start filled; all others are null until
/// SetCell.
/// </summary>
public sealed class CellGrid
{
	public CellValue[,] Cells = new CellValue[100, 100];

	public CellGrid()
	{
		this.Cells[0, 0] = new CellValue();
		this.Cells[0, 1] = new CellValue();
		this.Cells[1, 0] = new CellValue();
		this.Cells[1, 1] = new CellValue();
		this.Cells[2, 0] = new CellValue();
		this.Cells[2, 1] = new CellValue();
	}

	public CellValue GetCell(double row, double column)
	{
		return this.Cells[(int)row, (int)column];
	}

	public void SetCell(double row, double column, CellValue value)
	{
		this.Cells[(int)row, (int)column] = value;
	}
}

public sealed class CellValue
{
	public double Number;

	/// <summary>
	/// Kind 0 marks a number, 1 a text and 2 a colour, as the conversions below create them.
	/// Conversions and comparisons use it to pick the field that counts.
	/// </summary>
	public int Kind;

	public string Text = string.Empty;

	public Color Tint = Color.Black;

	public CellValue()
	{
		this.Number = 0;
		this.Text = string.Empty;
		this.Tint = Color.Black;
		this.Kind = 0;
	}

	public CellValue(double number, string text, Color tint, int kind)
	{
		this.Number = number;
		this.Text = text;
		this.Tint = tint;
		this.Kind = kind;
	}

	/// <summary>
	/// All conversions and operators read fields without a null check, so a null CellValue throws
	/// NullReferenceException.
	/// </summary>
	public static implicit operator double(CellValue value)
	{
		return value.Number;
	}

	/// <summary>
	/// True only when Number is exactly 1, so a value of 2 converts to false.
	/// </summary>
	public static implicit operator bool(CellValue value)
	{
		return value.Number == 1;
	}

	public static implicit operator int(CellValue value)
	{
		return (int)value.Number;
	}

	/// <summary>
	/// Numbers are formatted with the invariant culture, so 0.5 becomes "0.5" in any locale. A
	/// colour value returns its Text, which is empty.
	/// </summary>
	public static implicit operator string(CellValue value)
	{
		if (value.Kind == 0)
		{
			return value.Number.ToString(CultureInfo.InvariantCulture);
		}
		return value.Text;
	}

	public static implicit operator Color(CellValue value)
	{
		return value.Tint;
	}

	/// <summary>
	/// Keeps only the object's ObjectId, as a number.
	/// </summary>
	public static implicit operator CellValue(GameObject value)
	{
		return new CellValue(value.ObjectId, string.Empty, Color.Black, 0);
	}

	public static implicit operator CellValue(double value)
	{
		return new CellValue(value, string.Empty, Color.Black, 0);
	}

	public static implicit operator CellValue(bool value)
	{
		if (value)
		{
			return new CellValue(1, string.Empty, Color.Black, 0);
		}
		return new CellValue(0, string.Empty, Color.Black, 0);
	}

	public static implicit operator CellValue(string value)
	{
		return new CellValue(0.0, value, Color.Black, 1);
	}

	public static implicit operator CellValue(Color value)
	{
		return new CellValue(0.0, string.Empty, value, 2);
	}

	/// <summary>
	/// The left operand's Kind decides: a number on the left adds right.Number, so any text on the
	/// right contributes 0; a text or colour on the left concatenates the Text fields, so "a" + 5
	/// gives "a".
	/// </summary>
	public static CellValue operator +(CellValue left, CellValue right)
	{
		if (left.Kind == 0)
		{
			return new CellValue(left.Number + right.Number, string.Empty, Color.Black, 0);
		}
		return new CellValue(0, left.Text + right.Text, Color.Black, 1);
	}

	public static CellValue operator -(CellValue left, CellValue right)
	{
		return new CellValue(left.Number - right.Number, string.Empty, Color.Black, 0);
	}

	public static CellValue operator *(CellValue left, CellValue right)
	{
		return new CellValue(left.Number * right.Number, string.Empty, Color.Black, 0);
	}

	public static CellValue operator /(CellValue left, CellValue right)
	{
		return new CellValue(left.Number / right.Number, string.Empty, Color.Black, 0);
	}

	/// <summary>
	/// The double result converts back through the implicit double operator, giving a Kind 0 value.
	/// </summary>
	public static CellValue operator -(CellValue value)
	{
		return -value.Number;
	}

	/// <summary>
	/// Only a colour value (Kind 2) can equal a Color; a number or text value is always unequal.
	/// </summary>
	public static bool operator !=(CellValue left, Color right)
	{
		return left.Kind != 2 || left.Tint != right;
	}

	public static bool operator ==(CellValue left, Color right)
	{
		return left.Kind == 2 && left.Tint == right;
	}

	public static bool operator !=(CellValue left, CellValue right)
	{
		return (left.Kind == 0 && left.Number != right.Number) || (left.Kind == 1 && left.Text != right.Text) || (left.Kind == 2 && left.Tint != right.Tint);
	}

	/// <summary>
	/// Only the field named by the left operand's Kind is compared, so a number 0 equals a text
	/// value whose Number is 0. For Kinds 0 to 2, != gives exactly the opposite result.
	/// </summary>
	public static bool operator ==(CellValue left, CellValue right)
	{
		return (left.Kind == 0 && left.Number == right.Number) || (left.Kind == 1 && left.Text == right.Text) || (left.Kind == 2 && left.Tint == right.Tint);
	}

	/// <summary>
	/// Ordering compares Number alone, whatever the Kind.
	/// </summary>
	public static bool operator <(CellValue left, CellValue right)
	{
		return left.Number < right.Number;
	}

	public static bool operator <=(CellValue left, CellValue right)
	{
		return left.Number <= right.Number;
	}

	public static bool operator >(CellValue left, CellValue right)
	{
		return left.Number > right.Number;
	}

	public static bool operator >=(CellValue left, CellValue right)
	{
		return left.Number >= right.Number;
	}

	/// <summary>
	/// Mixes all three fields, matching Equals, which compares all three regardless of Kind.
	/// </summary>
	public override int GetHashCode()
	{
		return this.Number.GetHashCode() ^ this.Text.GetHashCode() ^ this.Tint.GetHashCode();
	}

	/// <summary>
	/// Unlike ==, Equals requires the number, the text and the colour all to match.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null || base.GetType() != obj.GetType())
		{
			return false;
		}
		CellValue other = (CellValue)obj;
		return this.Number == other.Number && this.Text == other.Text && this.Tint == other.Tint;
	}
}
