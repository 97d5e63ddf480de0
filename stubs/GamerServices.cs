// Stand-in for the console's gamer services (sign-in, trial state and marketplace), which
// MonoGame does not have and which are not rebuilt here. It holds only what Game1 calls:
// the game stays in trial mode (unpaid), nobody is signed in at the start, sign-in gives
// player one a local profile that is not on Live and may not purchase content, and the
// marketplace sells nothing. Only a test's own call may change these answers.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
            {
                Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer();
            }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        SignedInGamer[] gamers = new SignedInGamer[4];

        // Null when nobody is signed in for that player.
        public SignedInGamer this[PlayerIndex player]
        {
            get { return gamers[(int)player]; }
            internal set { gamers[(int)player] = value; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get; internal set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }
}
