/// <summary>
/// The centre of the cross (cell 2,2): a column of arrow markers toward each screen beside it,
/// SelectionScreen on the left, GameScreen2 on the right and SlotMenuScreen below. A click on a
/// marker's area asks MazeGame for the step toward that screen, as the screens step back.
/// </summary>
public sealed class CentreScreen : GameObject
{
	/// <summary>
	/// Per marker: first arrow x, y, step x, y between arrows, angle; its click area; the row and
	/// column step it asks for.
	/// </summary>
	public double[,] Markers;
	public double[,] Areas;
	public double[,] Steps = new double[,] { { -1, 0 }, { 1, 0 }, { 0, 1 } };
	public SampleBuffer Hovered = new SampleBuffer(3);

	public override void Initialize()
	{
		double columnTop = GameState.CentreY - (GameState.ArrowCount - 1) / 2 * GameState.ArrowSpacingY;
		Markers = new double[,] {
			{ GameState.SafeLeft - GameState.ViewMarginX / 2, columnTop, 0, GameState.ArrowSpacingY, 180 },
			{ GameState.SafeRight + GameState.ViewMarginX / 2, columnTop, 0, GameState.ArrowSpacingY, 0 },
			{ GameState.CentreX - (GameState.ArrowCount - 1) / 2 * GameState.ArrowSpacingX, GameState.SafeBottom + GameState.ViewMarginY / 2, GameState.ArrowSpacingX, 0, 270 }
		};
		Areas = new double[,] {
			{ GameState.SafeLeft - GameState.ViewMarginX, GameState.CentreY - GameState.ArrowReachY, GameState.SafeLeft, GameState.CentreY + GameState.ArrowReachY },
			{ GameState.SafeRight, GameState.CentreY - GameState.ArrowReachY, GameState.SafeRight + GameState.ViewMarginX, GameState.CentreY + GameState.ArrowReachY },
			{ GameState.CentreX - GameState.ArrowReachX, GameState.SafeBottom, GameState.CentreX + GameState.ArrowReachX, GameState.SafeBottom + GameState.ViewMarginY }
		};
	}

	public override void ProcessInput()
	{
		if (GameState.TargetScreen == StringResolver.LookupString(-1904386876) && GameState.CurrentScreen == StringResolver.LookupString(-1904386876) && GameState.MouseMode == 1)
		{
			for (int marker = 0; marker < 3; marker++)
			{
				Hovered.SetValue(marker, PointInRectangle(MouseX, MouseY, Areas[marker, 0], Areas[marker, 1], Areas[marker, 2], Areas[marker, 3]));
				if (Hovered.GetValue(marker) == 1 && (bool)MousePressed(MouseLeft, 1) == true)
				{
					Navigator.BufferedRowDelta = Steps[marker, 0];
					Navigator.BufferedColDelta = Steps[marker, 1];
					Hovered.SetValue(marker, 0);
					return;
				}
			}
		}
	}

	public override void HandlePhase(double phase)
	{
		if (phase == 5 && GameState.MouseMode == 1 && (GameState.TargetScreen == StringResolver.LookupString(-1904386876) || GameState.CurrentScreen == StringResolver.LookupString(-1904386876)))
		{
			for (int marker = 0; marker < 3; marker++)
			{
				for (double index = 0; index < GameState.ArrowCount; index++)
				{
					DrawSpriteExt(ArrowSprite, 0, X + Markers[marker, 0] + Markers[marker, 2] * index, Y + Markers[marker, 1] + Markers[marker, 3] * index, 1, 1, Markers[marker, 4], GameState.ArrowColors.GetColor(Hovered.GetValue(marker)), 1);
				}
			}
		}
	}

	public override void Activate()
	{
		if (GameState.SurfaceActive == 0)
		{
			HandlePhase(5);
		}
	}
}
