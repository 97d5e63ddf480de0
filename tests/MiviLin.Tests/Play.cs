using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MiviLin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs Game1 the way Program does, in a window, one frame at a time, with keys given the way
/// MonoGame's keyboard reads them. Results are read off the game's own fields.
/// </summary>
sealed class Play : IDisposable
{
    public readonly Game1 Game;
    static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
    static readonly MethodInfo update = typeof(Game1).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);

    public Play()
    {
        // Every game starts as a new player's: in trial, nobody signed in.
        Guide.IsTrialMode = true;
        Gamer.SignedInGamers[PlayerIndex.One] = null;
        Hold();
        Game = new Game1();
        Game.RunOneFrame();
    }

    static FieldInfo Field(string name)
    {
        return typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
    }

    public T Get<T>(string name) { return (T)Field(name).GetValue(Game); }
    public void Set(string name, object value) { Field(name).SetValue(Game, value); }
    public int Screen { get { return Get<int>("screen"); } }
    public int MenuScreen { get { return Get<int>("menuscreen"); } }
    public menu Menu(int index) { return Get<menu[]>("Menu")[index]; }

    public static void Hold(params Keys[] keys)
    {
        setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
    }

    public void Until(Func<bool> done, double seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "the game did not get there in " + seconds + " s");
            Game.RunOneFrame();
        }
    }

    // The key is held for one frame, then let go until the game takes presses again.
    public void Press(Keys key)
    {
        Hold(key);
        Game.RunOneFrame();
        Hold();
        Until(() => Get<bool>("onepress"), 2);
    }

    // Past the splash, with Start (Space) pressed on the title.
    public void Title()
    {
        Until(() => Screen == 1, 10);
        Press(Keys.Space);
    }

    // Moves the mark of the menu on show to item and presses Enter on it.
    public void Choose(int item)
    {
        while (Menu(MenuScreen).curMenuItem != item) Press(Keys.Down);
        Press(Keys.Enter);
    }

    // From the main menu, a board of the level, past its countdown.
    public void Board(int level)
    {
        Choose(0);
        Choose(level);
        Until(() => !Get<bool>("timeron3"), 6);
    }

    // Two frames of Update alone, the keys held in the first, each a quarter of a second long,
    // so the next press is taken at once: for the rules, where the time between presses does
    // not matter.
    public void Step(params Keys[] keys)
    {
        Hold(keys);
        update.Invoke(Game, new object[] { new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(250)) });
        Hold();
        update.Invoke(Game, new object[] { new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(250)) });
    }

    // The music player is one for the whole process, as the program is: a game that ends
    // leaves it stopped for the next, as the program's exit would.
    public void Dispose()
    {
        Hold();
        MediaPlayer.Stop();
        Game.Dispose();
    }
}
