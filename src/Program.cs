/// <summary>
/// Starts the game and disposes it once Run returns.
/// </summary>
public static class Program
{
	public static void Main()
	{
		using (GameApp game = new GameApp())
		{
			game.Run();
		}
	}
}
