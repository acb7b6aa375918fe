// Plain stand-in for XNA's marketplace service. The game is always in trial (unpaid) mode; the
// marketplace opens and answers unpaid, so nothing unlocks. Only a test's own call may set
// IsTrialMode otherwise.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
	public class GamerServicesComponent : GameComponent
	{
		public GamerServicesComponent(Game game) : base(game)
		{
		}
	}

	public static class Guide
	{
		public static bool IsTrialMode { get; set; } = true;

		/// <summary>
		/// How many times the marketplace was opened; each visit ends unpaid.
		/// </summary>
		public static int MarketplaceVisits;

		public static void ShowMarketplace(PlayerIndex player)
		{
			MarketplaceVisits++;
		}
	}
}
