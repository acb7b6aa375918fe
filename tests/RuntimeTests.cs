/*
 * Drives runtime pieces of the shared game one frame or one call at a time. It covers recovery
 * when a drawing surface is lost, stroke drawing cut off at a given length, and the mapping from
 * window pointer positions to room coordinates that decides which prompt is hovered. It also
 * checks that a click is seen only once and that sound names are looked up. The tests that switch
 * the render target reset it before returning.
 */
using Microsoft.Xna.Framework;
using Xunit;

[Collection("Game")]
public sealed class RuntimeTests
{
	[Fact]
	public void ALostSurfaceTurnsAutomaticDrawingBackOn()
	{
		GameState.Surface = GameObject.CreateSurface(1920, 1080);
		GameState.SurfaceActive = 1;
		GameObject.SetAutoDraw(false);
		// The assertions that follow a single Step rely on this timer being zero.
		GameObject.Navigator.PixelCheckTimer = 0;
		GameFixture.Step();
		Assert.Equal(1, GameState.SurfaceActive);
		Assert.False(GameObject.AutoDraw);
		// Disposing the surface's texture makes it count as lost on the next frame, which clears
		// SurfaceActive and turns AutoDraw back on.
		GameObject.Surfaces[(int)GameState.Surface].Dispose();
		GameFixture.Step();
		Assert.Equal(0, GameState.SurfaceActive);
		Assert.True(GameObject.AutoDraw);
	}

	[Fact]
	public void StrokesAreDrawnAsFarAsTimeHasCome()
	{
		// 日 is slot 0: a stroke down the left (80 long), then across the top and down the right.
		double surface = GameObject.CreateSurface(100, 100);
		GameObject.SetRenderTarget(surface);
		GameObject.ClearAlpha(GameObject.WhiteColor, 0);
		GameState.PrimaryColor = GameObject.BlackColor;
		// Drawing up to length 80 completes exactly the first stroke: (10, 50) on the left stroke
		// is black, while (40, 10) on the top stays clear.
		GameObject.DrawPathUpTo(0, 0, 0, 100, 80);
		Assert.Equal(400, GameState.StrokeLengths.GetValue(0));
		Assert.Equal(Color.Black, GameObject.GetPixel(10, 50));
		Assert.Equal(Color.Transparent, GameObject.GetPixel(40, 10));
		// At 120, 40 units of the top stroke are drawn, which reaches (40, 10) but not (70, 10).
		GameObject.DrawPathUpTo(0, 0, 0, 100, 120);
		Assert.Equal(Color.Black, GameObject.GetPixel(40, 10));
		Assert.Equal(Color.Transparent, GameObject.GetPixel(70, 10));
		GameObject.ResetRenderTarget();
	}

	[Fact]
	public void APromptUnderThePointerNamesItsButton()
	{
		// The 1280 by 720 window shows the 1920 by 1080 room.
		GameFixture.Pointer = new Microsoft.Xna.Framework.Input.MouseState(666, 126, 0, 0, 0, 0, 0, 0);
		GameObject.PollInput();
		// The window-to-room scale is 1.5: 666 × 1.5 = 999 and 126 × 1.5 = 189.
		Assert.Equal(999, GameObject.MouseX);
		Assert.Equal(189, GameObject.MouseY);
		GameObject.SetRenderTarget(GameObject.CreateSurface(1920, 1080));
		GameState.HoveredButton = string.Empty;
		GameObject.DrawPrompt(1001, 180, "Prompt", string.Empty, 32, 0);
		Assert.Equal(string.Empty, GameState.HoveredButton);
		// This call differs from the one above only in its x and last argument, and it places the
		// prompt under the pointer at (999, 189), so its text becomes the hovered button.
		GameObject.DrawPrompt(1020, 180, "Prompt", string.Empty, 32, 2);
		Assert.Equal("Prompt", GameState.HoveredButton);
		GameObject.ResetRenderTarget();
	}

	[Fact]
	public void AClickIsSeenOnceByTheFirstHandler()
	{
		GameFixture.Point(0, 0);
		GameObject.PollInput();
		GameFixture.Point(0, 0, true);
		GameObject.PollInput();
		Assert.True(GameObject.MousePressed(GameObject.MouseLeft, 1));
		// The first query uses up the press, so a second handler in the same frame sees false,
		// while MouseDown still reports the button as held.
		Assert.False(GameObject.MousePressed(GameObject.MouseLeft, 1));
		Assert.True(GameObject.MouseDown(GameObject.MouseLeft));
		GameObject.PollInput();
		// A new poll with the button still held is not a new press.
		Assert.False(GameObject.MousePressed(GameObject.MouseLeft, 1));
	}

	[Fact]
	public void ASoundNameResolvesThroughTheRegistry()
	{
		// MainScreen registers each syllable's clip under the name the charts play it by.
		Assert.Equal("K-1904383537K-1904386054", GameObject.SoundPath("K-1904393621K-1904386054"));
		// A name with no registered entry comes back unchanged.
		Assert.Equal("unregistered", GameObject.SoundPath("unregistered"));
	}
}
