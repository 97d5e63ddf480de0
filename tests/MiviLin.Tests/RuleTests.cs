/*
 * Checks the rules one at a time, calling Game1's public methods or single Update calls through
 * Play.Step, after setting private fields directly so no splash or countdown stands in the way.
 * AssertBoard is shared with JobTests and checks any dealt board, with no need to know how it was
 * shuffled.
 */
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using MiviLin;
using Xunit;

// The rules the jobs rest on: menu selection, random picks, the shuffle, the moves, the win
// check and the purchase flow.
public class RuleTests
{
    /// <summary>
    /// Board side per level: 3x3, 4x4 and 6x6, using the first 9, 16 or 36 slots of MTile.
    /// </summary>
    static readonly int[] Rows = { 3, 4, 6 };

    // A dealt board: a permutation of the level's slots, a hole among them, and solvable.
    internal static void AssertBoard(Play p, int level)
    {
        int n = Rows[level] * Rows[level];
        // Sorted, the first n values must be exactly 0 to n - 1, so each tile appears once.
        Assert.Equal(Enumerable.Range(0, n), p.Get<int[]>("MTile").Take(n).OrderBy(t => t));
        int hole = p.Get<int>("Currenthole");
        Assert.InRange(hole, 0, n - 1);
        // Solvable: each slide swaps the hole with a neighbour, so the tiles' swaps from order
        // (slots less cycles) and the hole's steps to the slot of its hidden tile are both odd or both even.
        int[] tiles = p.Get<int[]>("MTile");
        // swaps starts at n and loses one for each cycle found below. steps is the grid distance
        // from the hole to the home slot of the value it holds: on a 3x3 board, hole 4 holding 8
        // gives |1 - 2| + |1 - 2| = 2.
        int r = Rows[level], swaps = n, steps = System.Math.Abs(hole % r - tiles[hole] % r) + System.Math.Abs(hole / r - tiles[hole] / r);
        bool[] seen = new bool[n];
        for (int a = 0; a < n; a++)
        {
            if (seen[a]) continue;
            swaps--;
            // Each walk follows tiles[b] around one cycle and marks its slots; since the values
            // form a permutation, every walk returns to a slot already marked.
            for (int b = a; !seen[b]; b = tiles[b]) seen[b] = true;
        }
        Assert.True((swaps + steps) % 2 == 0, "an unsolvable board");
    }

    [Fact]
    public void Menu_selection_wraps_at_both_ends()
    {
        // A null font is enough, because Draw is never called here.
        menu m = new menu(Color.AntiqueWhite, Color.CornflowerBlue, null);
        m.addMenuItem("No", new Vector2(175f, 800f));
        m.addMenuItem("Yes", new Vector2(175f, 840f));
        m.addMenuItem("Purchase Full Game", new Vector2(175f, 880f));
        m.selectPrev();
        // selectPrev from item 0 wraps to the last item, 2.
        Assert.Equal(2, m.curMenuItem);
        m.selectNext();
        Assert.Equal(0, m.curMenuItem);
        m.selectNext();
        Assert.Equal(1, m.curMenuItem);
    }

    [Fact]
    public void Pick_gives_each_number_below_n_and_differs_between_pickers()
    {
        Randompicker picker = new Randompicker();
        int[] picks = Enumerable.Range(0, 2000).Select(a => picker.Pick(9)).ToArray();
        // 2000 picks of Pick(9) must hit every number from 0 to 8 and nothing else.
        Assert.Equal(Enumerable.Range(0, 9), picks.Distinct().OrderBy(a => a));
        Randompicker other = new Randompicker();
        // Each Randompicker makes its own Random, so two pickers made in sequence should give
        // different runs of 30; an equal pair has a chance of 27^-30.
        Assert.NotEqual(Enumerable.Range(0, 30).Select(a => picker.Pick(27)), Enumerable.Range(0, 30).Select(a => other.Pick(27)));
    }

    [Fact]
    public void Setboard_deals_a_solvable_permutation_and_a_hole_at_every_level()
    {
        using (Play p = new Play())
        {
            for (int level = 0; level <= 2; level++)
            for (int deal = 0; deal < 20; deal++)
            {
                // All 37 slots are set to 40 first, so values left over from the previous deal
                // cannot pass the permutation check.
                p.Set("MTile", Enumerable.Repeat(40, 37).ToArray());
                p.Game.Setboard(level);
                AssertBoard(p, level);
                // Setboard leaves Cpic at 1 in every deal here.
                Assert.Equal(1, p.Get<int>("Cpic"));
            }
        }
    }

    [Fact]
    public void Boards_started_again_from_the_difficulty_menu_always_come_up()
    {
        using (Play p = new Play())
        {
            p.Set("timeron2", false);
            bool dealt = true;
            // Each board follows an earlier one, most often Easy after Easy, where a stale last
            // slot froze about one start in nine.
            Thread starts = new Thread(() =>
            {
                for (int a = 0; a < 200; a++)
                {
                    // The level pattern for a % 5 is 0, 0, 0, 1, 2, so a=3 gives Medium and a=4
                    // gives Hard.
                    int level = a % 5 < 3 ? 0 : a % 5 - 2;
                    while (p.Menu(1).curMenuItem != level) p.Menu(1).selectNext();
                    p.Set("screen", 1);
                    // Puts the game straight on the difficulty menu, so one Enter in Step starts
                    // the chosen board.
                    p.Set("menuscreen", 1);
                    p.Step(Keys.Enter);
                    int n = Rows[level] * Rows[level];
                    // &= keeps the result of all 200 starts, so one bad start anywhere fails the
                    // check after Join.
                    dealt &= p.Get<int>("screen") == 2 && p.Get<int[]>("MTile").Take(n).OrderBy(t => t).SequenceEqual(Enumerable.Range(0, n));
                }
            });
            starts.IsBackground = true;
            starts.Start();
            Assert.True(starts.Join(30000), "a board start froze");
            Assert.True(dealt);
        }
    }

    [Fact]
    public void Moves_slide_inside_the_board_and_stop_at_its_edges_in_both_control_modes()
    {
        using (Play p = new Play())
        {
            p.Set("timeron2", false);
            p.Set("screen", 2);
            p.Set("timeron3", false);
            for (int level = 0; level <= 2; level++)
            {
                int r = Rows[level];
                p.Set("level", level);
                foreach (bool invert in new[] { false, true })
                {
                    p.Set("invert", invert);
                    // The hole's step for each key, and a slot on the edge that step would leave.
                    int s = invert ? -1 : 1;
                    // Each entry holds a key, the hole's step, and an edge slot that step would
                    // leave. On level 0 with normal controls, Up steps +1 and its edge is 2, the
                    // end of the top row; Left steps +3 and its edge is 6, the bottom-left slot.
                    var moves = new[] { (Keys.Up, s, invert ? r : r - 1), (Keys.Down, -s, invert ? r - 1 : r),
                        (Keys.Left, s * r, invert ? 0 : (r - 1) * r), (Keys.Right, -s * r, invert ? (r - 1) * r : 0) };
                    foreach ((Keys key, int step, int edge) in moves)
                    {
                        // Each slot holds 100 plus its index, so a moved value shows which slot it
                        // came from; 37 slots cover the 36 of a 6x6 board.
                        int[] tiles = Enumerable.Range(100, 37).ToArray();
                        p.Set("MTile", tiles);
                        // Slot r + 1 is one in from the top-left corner, so every one of the four
                        // steps stays on the board.
                        p.Set("Currenthole", r + 1);
                        p.Step(key);
                        Assert.Equal(r + 1 + step, p.Get<int>("Currenthole"));
                        // The slot the hole left takes the value from the slot it moved to.
                        Assert.Equal(100 + r + 1 + step, tiles[r + 1]);
                        p.Set("Currenthole", edge);
                        p.Step(key);
                        Assert.Equal(edge, p.Get<int>("Currenthole"));
                        // A blocked move changes nothing and does not end the game.
                        Assert.Equal(2, p.Screen);
                    }
                }
            }
        }
    }

    [Fact]
    public void GOver_needs_every_slot_but_the_hole_in_place()
    {
        using (Play p = new Play())
        {
            // 4x4 solved but for the stale value in the hole.
            int[] tiles = Enumerable.Range(0, 37).ToArray();
            // Slot 7 holds a stale 8, but it is the hole, so GOver ignores it and counts the board
            // as solved.
            tiles[7] = 8;
            p.Set("level", 1);
            p.Set("MTile", tiles);
            p.Set("Currenthole", 7);
            p.Set("screen", 2);
            p.Game.GOver();
            Assert.Equal(3, p.Screen);
            // Two tiles swapped.
            tiles[7] = 7;
            tiles[2] = 3;
            tiles[3] = 2;
            p.Set("screen", 2);
            p.Game.GOver();
            Assert.Equal(2, p.Screen);
            // 3x3 reads slots 0..8 only; 6x6 reads them all.
            p.Set("MTile", Enumerable.Range(0, 9).Concat(Enumerable.Repeat(40, 28)).ToArray());
            p.Set("level", 0);
            p.Game.GOver();
            Assert.Equal(3, p.Screen);
            p.Set("screen", 2);
            p.Set("level", 2);
            p.Game.GOver();
            Assert.Equal(2, p.Screen);
        }
    }

    [Fact]
    public void Purchase_signs_in_then_asks_for_Live_then_opens_the_marketplace()
    {
        using (Play p = new Play())
        {
            p.Set("screen", 4);
            // The first call only signs player one in and stays on screen 4.
            p.Game.Purchase();
            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];
            Assert.NotNull(gamer);
            Assert.Equal(4, p.Screen);
            p.Game.Purchase();
            Assert.Equal(8, p.Screen);
            Assert.Equal(6, p.MenuScreen);
            p.Game.Purchase();
            // A further call made from screen 8 leaves prevscreen at 4, the screen the purchase
            // started from.
            Assert.Equal(4, p.Get<int>("prevscreen"));
            gamer.IsSignedInToLive = true;
            gamer.Privileges.AllowPurchaseContent = true;
            p.Set("screen", 4);
            p.Game.Purchase();
            Assert.Equal(4, p.Screen);
            // With Live and purchase rights, Purchase calls ShowMarketplace, which does nothing
            // here, so the screen stays 4 and trial mode stays on.
            Assert.True(Guide.IsTrialMode);
        }
    }
}
