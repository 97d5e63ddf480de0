/*
 * Plays a whole Game1 through the Play helper, one real frame at a time, pressing keys and reading
 * the game's private fields by name to check each screen a player can reach. Guide,
 * Gamer.SignedInGamers and MediaPlayer are shared by the whole process. Play's constructor resets
 * trial mode and sign-in, and its Dispose stops the music, so each test starts from the same
 * place. Inside a test, Title must run first, because the menus only take input once the splash is
 * over and Start has been pressed.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MiviLin;
using Xunit;

// One test a job of shared/JOBS.md, each through the running game.
public class JobTests
{
    /// <summary>
    /// menu has no getter for its texts, so the private itemText list is read by reflection; item
    /// is an index in the order items were added, so 3 is the fourth item.
    /// </summary>
    static string Label(menu m, int item)
    {
        return ((List<string>)typeof(menu).GetField("itemText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m))[item];
    }

    [Fact]
    public void Start_shows_the_splash_for_6_s_then_PRESS_START()
    {
        using (Play p = new Play())
        {
            HashSet<int> frames = new HashSet<int>();
            Stopwatch clock = Stopwatch.StartNew();
            // The predicate records "recc" on every frame before checking whether the game has
            // left screen 0, so every splash frame shown is collected; Until fails the test after
            // 12 s.
            p.Until(() => { frames.Add(p.Get<int>("recc")); return p.Screen != 0; }, 12);
            // The window of 5 to 10 s leaves room for frame timing on either side of the
            // six-second splash.
            Assert.InRange(clock.Elapsed.TotalSeconds, 5, 10);
            // The frames seen must be exactly 0 to 3: each one is shown at least once and no other
            // appears.
            Assert.Equal(new[] { 0, 1, 2, 3 }, frames.OrderBy(f => f));
            Assert.Equal(1, p.Screen);
            // "sfm" is still false on the title and becomes true once Title presses Space (checked
            // in the next test), so it records that Start was pressed.
            Assert.False(p.Get<bool>("sfm"));
        }
    }

    [Fact]
    public void Menus_open_move_and_step_back()
    {
        using (Play p = new Play())
        {
            p.Title();
            Assert.True(p.Get<bool>("sfm"));
            Assert.Equal(0, p.Menu(0).curMenuItem);
            p.Press(Keys.Down);
            p.Press(Keys.Down);
            // Two Downs from item 0 land on 2; the two Ups below bring the mark back to 0, and
            // Enter on it opens menu screen 1.
            Assert.Equal(2, p.Menu(0).curMenuItem);
            p.Press(Keys.Up);
            p.Press(Keys.Up);
            p.Press(Keys.Enter);
            Assert.Equal(1, p.MenuScreen);
            p.Press(Keys.Back);
            Assert.Equal(0, p.MenuScreen);
        }
    }

    [Fact]
    public void Start_a_puzzle_shows_the_picture_then_a_shuffled_board()
    {
        using (Play p = new Play())
        {
            p.Title();
            // The first choice opens the difficulty menu and the second picks level 0, the 3x3
            // board.
            p.Choose(0);
            p.Choose(0);
            Assert.Equal(2, p.Screen);
            Assert.True(p.Get<bool>("Spicshow"));
            // The picture is still shown while the countdown message is up; it is hidden only when
            // timeron3 clears.
            p.Until(() => p.Get<string>("t3msg") == "Get Set...", 5);
            Assert.True(p.Get<bool>("Spicshow"));
            p.Until(() => !p.Get<bool>("timeron3"), 5);
            Assert.False(p.Get<bool>("Spicshow"));
            RuleTests.AssertBoard(p, 0);
            // Waits up to 5 s for the background colour to move away from (100, 150, 235).
            p.Until(() => new Color(p.Get<int>("R"), p.Get<int>("G"), p.Get<int>("B")) != new Color(100, 150, 235), 5);
        }
    }

    [Fact]
    public void Play_slides_a_tile_peeks_and_solves()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Board(0);
            Play.Hold(Keys.RightShift);
            // RunOneFrame is called directly instead of Press, because Press lets go of the key
            // and waits for "onepress", and this check needs the key still held.
            p.Game.RunOneFrame();
            Assert.True(p.Get<bool>("Spicshow"));
            Play.Hold();
            p.Game.RunOneFrame();
            Assert.False(p.Get<bool>("Spicshow"));
            // One slide from solved: the tile 4 stands in slot 4's place below the hole at 5.
            p.Set("MTile", new[] { 0, 1, 2, 3, 5, 5, 6, 7, 8, 40 });
            p.Set("Currenthole", 4);
            p.Press(Keys.Up);
            // The hole moved from 4 to 5 but the board is not solved, so the screen stays 2.
            Assert.Equal(5, p.Get<int>("Currenthole"));
            Assert.Equal(2, p.Screen);
            p.Press(Keys.Down);
            Assert.Equal(4, p.Get<int>("Currenthole"));
            p.Set("MTile", new[] { 0, 1, 2, 3, 4, 4, 6, 7, 8, 40 });
            p.Set("Currenthole", 5);
            p.Press(Keys.Down);
            // The slide from hole 5 completes the board, and the game moves on to screen 3.
            Assert.Equal(3, p.Screen);
            p.Press(Keys.Back);
            Assert.Equal(1, p.Screen);
            // Back from the solved screen opens menu screen 3.
            Assert.Equal(3, p.MenuScreen);
        }
    }

    [Fact]
    public void Pause_resumes_starts_over_and_leaves()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Board(1);
            // F1 pauses: screen 1 with menu screen 2.
            p.Press(Keys.F1);
            Assert.Equal(1, p.Screen);
            Assert.Equal(2, p.MenuScreen);
            p.Choose(0);
            Assert.Equal(2, p.Screen);
            int picture = p.Get<int>("Cpic");
            p.Press(Keys.F1);
            // Item 1 restarts the board: the countdown runs again on the same picture.
            p.Choose(1);
            Assert.Equal(2, p.Screen);
            Assert.True(p.Get<bool>("timeron3"));
            Assert.Equal(picture, p.Get<int>("Cpic"));
            p.Until(() => !p.Get<bool>("timeron3"), 6);
            p.Press(Keys.F1);
            // Item 2 also runs the countdown again; the picture is not checked here.
            p.Choose(2);
            Assert.True(p.Get<bool>("timeron3"));
            p.Until(() => !p.Get<bool>("timeron3"), 6);
            p.Press(Keys.F1);
            // Item 4 leaves for the main menu.
            p.Choose(4);
            Assert.Equal(0, p.MenuScreen);
        }
    }

    [Fact]
    public void Invert_controls_turns_the_label_and_the_arrows()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Choose(3);
            Assert.Equal("Invert Controls - Yes", Label(p.Menu(0), 3));
            // One toggle changes the label in both the main menu (0) and the pause menu (2).
            Assert.Equal("Invert Controls - Yes", Label(p.Menu(2), 3));
            p.Board(0);
            p.Set("Currenthole", 4);
            p.Press(Keys.Up);
            // Inverted, Up takes the hole from 4 to 3, one step the other way from the 4 to 5 seen
            // in the previous test.
            Assert.Equal(3, p.Get<int>("Currenthole"));
            p.Press(Keys.F1);
            p.Choose(3);
            Assert.Equal("Invert Controls - No", Label(p.Menu(2), 3));
            p.Choose(0);
            p.Press(Keys.Up);
            // Back to normal controls, Up moves the hole from 3 to 4.
            Assert.Equal(4, p.Get<int>("Currenthole"));
        }
    }

    [Fact]
    public void Gallery_browses_shows_and_picks_the_picture_played()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Choose(1);
            Assert.Equal(4, p.Screen);
            p.Press(Keys.Left);
            // Left from the opening picture gives 26.
            Assert.Equal(26, p.Get<int>("galwho"));
            p.Press(Keys.Right);
            p.Press(Keys.Right);
            p.Press(Keys.Down);
            Assert.Equal(10, p.Get<int>("galwho"));
            p.Press(Keys.Up);
            // Up from 10 gives 1, a step of nine.
            Assert.Equal(1, p.Get<int>("galwho"));
            p.Press(Keys.Space);
            Assert.Equal(5, p.Screen);
            p.Press(Keys.Back);
            Assert.Equal(4, p.Screen);
            p.Press(Keys.Back);
            Assert.Equal(1, p.Screen);
            Assert.Equal(0, p.MenuScreen);
            p.Choose(1);
            // Enter in the gallery opens the difficulty menu (menu screen 1), and the board then
            // started uses Cpic 2.
            p.Press(Keys.Enter);
            Assert.Equal(1, p.Screen);
            Assert.Equal(1, p.MenuScreen);
            p.Choose(0);
            Assert.Equal(2, p.Screen);
            Assert.Equal(2, p.Get<int>("Cpic"));
        }
    }

    [Fact]
    public void Credits_turn_the_page_and_return_on_page_one()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Choose(2);
            Assert.Equal(6, p.Screen);
            Assert.True(p.Get<bool>("swap"));
            p.Press(Keys.Enter);
            // Enter turns the page: "swap" is true on page one and false after it.
            Assert.False(p.Get<bool>("swap"));
            p.Press(Keys.Back);
            Assert.Equal(1, p.Screen);
            Assert.Equal(0, p.MenuScreen);
            // Leaving sets "swap" back to true, so the next visit opens on page one.
            Assert.True(p.Get<bool>("swap"));
        }
    }

    [Fact]
    public void Quit_asks_then_ends_the_program()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Choose(4);
            Assert.Equal(7, p.Screen);
            // In trial mode, Quit opens menu screen 7; outside trial, the assertion below shows it
            // opens menu screen 4.
            Assert.Equal(7, p.MenuScreen);
            p.Choose(0);
            Assert.Equal(0, p.MenuScreen);
            Guide.IsTrialMode = false;
            p.Choose(4);
            Assert.Equal(4, p.MenuScreen);
            p.Choose(1);
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p.Game);
            // Game exposes no exit flag, so MonoGame's private platform object and its
            // "_isExiting" counter are read by reflection.
            Assert.True((int)platform.GetType().GetField("_isExiting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(platform) > 0);
        }
    }

    [Fact]
    public void Purchase_signs_in_then_asks_for_a_Live_account()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Choose(4);
            p.Choose(2);
            // Choosing item 2 on the trial quit menu signs player one in; that local profile is
            // not on Live.
            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
            Assert.Equal(7, p.Screen);
            p.Press(Keys.Enter);
            // Without Live, Enter leads to screen 8 with menu screen 6, and item 1 there goes back
            // to the quit menu.
            Assert.Equal(8, p.Screen);
            Assert.Equal(6, p.MenuScreen);
            p.Choose(1);
            Assert.Equal(7, p.Screen);
            Assert.Equal(7, p.MenuScreen);
            Assert.True(Guide.IsTrialMode);
        }
    }

    [Fact]
    public void Music_plays_follows_on_pauses_resumes_and_stops()
    {
        using (Play p = new Play())
        {
            p.Title();
            p.Choose(0);
            p.Choose(0);
            Assert.Contains(MediaPlayer.Queue.ActiveSong, p.Get<Song[]>("bgm"));
            p.Until(() => !p.Get<bool>("timeron3"), 6);
            // The tracks are a few seconds long: when one ends another starts from its beginning.
            double last = 0;
            // A track change shows as the play position falling by more than a second between two
            // frames; this waits up to 12 s for one.
            p.Until(() => { double now = MediaPlayer.PlayPosition.TotalSeconds; bool again = now < last - 1; last = now; return again; }, 12);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            p.Press(Keys.F1);
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            p.Choose(0);
            // After resuming, the player may be Playing or between tracks, so the test only checks
            // that it is no longer Paused.
            Assert.NotEqual(MediaState.Paused, MediaPlayer.State);
            p.Press(Keys.F1);
            p.Choose(4);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        }
    }
}
