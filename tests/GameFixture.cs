using System;
using System.IO;
using EasyStorage;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One running game for all tests: GameApp starts as Program starts it, then each Step runs one
/// frame with the mouse and keyboard these helpers set. Positions are in room coordinates.
/// </summary>
public sealed class GameFixture
{
	public static GameApp App;
	public static MouseState Pointer;
	public static KeyboardState Keyboard;

	public GameFixture()
	{
		if (App == null)
		{
			SharedSaveDevice.RootFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
			GameObject.MouseSource = () => Pointer;
			GameObject.KeyboardSource = () => Keyboard;
			App = new GameApp();
			// One Update and one Draw for each frame a test runs, however long the frame takes.
			App.IsFixedTimeStep = false;
			App.RunOneFrame();
		}
	}

	public static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			App.RunOneFrame();
		}
	}

	public static void Point(double x, double y, bool down = false)
	{
		ButtonState state = down ? ButtonState.Pressed : ButtonState.Released;
		Pointer = new MouseState((int)Math.Round(x / 1.5), (int)Math.Round(y / 1.5), 0, state, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
	}

	/// <summary>
	/// Hovers for a frame (prompts are found under the pointer as they are drawn), presses for a
	/// frame, then releases.
	/// </summary>
	public static void Click(double x, double y)
	{
		Point(x, y);
		Step(2);
		Point(x, y, true);
		Step();
		Point(x, y);
		Step();
	}

	/// <summary>
	/// Puts the view on a cell of the cross, as the end of a slide does.
	/// </summary>
	public static void Place(double row, double column)
	{
		GameState.ScreenRow = row;
		GameState.ScreenColumn = column;
		GameState.TargetScreen = GameState.CurrentScreen = GameState.ScreenGrid.GetTextCell(row, column);
		GameObject.Navigator.X = (row - 2) * 1920;
		GameObject.Navigator.Y = (column - 2) * 1080;
		Point(0, 0);
		Step(2);
	}
}

[CollectionDefinition("Game")]
public sealed class GameCollection : ICollectionFixture<GameFixture>
{
}
