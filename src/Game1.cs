/*
 * Runs a sliding picture puzzle on XNA, with a splash screen, a menu system, a picture gallery,
 * credits and trial purchase prompts, all in one Game class. The integer screen selects which
 * block of Update handles input and which block of Draw renders, while menuscreen picks the entry
 * of Menu that screens 1, 7 and 8 show and act on. Setboard deals a shuffled, solvable board into
 * MTile, the direction handlers in Update slide pieces by moving Currenthole, and GOver switches
 * to the solved screen once every shown piece is home. Several millisecond timers advanced in
 * Update drive the splash animation, the preview countdown, input debounce through onepress, music
 * restarts and the drifting background colour. Purchase sends trial players to sign-in, to the
 * marketplace or to a sign-in prompt screen, depending on the signed-in account.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MiviLin
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Source of every random choice in the game: the picture, the shuffled piece ids, the hole
        /// slot, the music track and the colour channel that drifts.
        /// </summary>
        Randompicker picknum;
        /// <summary>
        /// Pad index whose state Update reads each frame. It keeps its default of PlayerIndex.One
        /// until a Start press on screens 1, 7 or 8 claims a pad.
        /// </summary>
        PlayerIndex cp;
        GamePadState GPS = new GamePadState();
        /// <summary>
        /// Pad state from the previous frame. Checks that need a fresh press compare against it:
        /// the button is pressed now and was released then. Other checks use the onepress delay
        /// instead.
        /// </summary>
        GamePadState PGPS = new GamePadState();
        KeyboardState KB = new KeyboardState();
        /// <summary>
        /// Keyboard counterpart of PGPS, set from the frame's keyboard state at the end of Update
        /// and after some handled presses.
        /// </summary>
        KeyboardState PKB = new KeyboardState();
        /// <summary>
        /// Pictures by index. Index 0 is the plain image drawn under the board and in the hole.
        /// Indexes 1 to 27 are the puzzle pictures that the gallery and Setboard choose from.
        /// </summary>
        Texture2D[] Pic;
        /// <summary>
        /// Source rectangles into the chosen picture, one per piece id. Setboard fills them for the
        /// current grid size.
        /// </summary>
        Rectangle[] Tile;
        /// <summary>
        /// Screen rectangles for the board slots, in the same column-major order as Tile, so slot k
        /// and piece k line up when the board is solved.
        /// </summary>
        Rectangle[] MainTile;
        /// <summary>
        /// Gallery layout. Entries 0 to 26 are thumbnails in three rows of nine, and entry 28 is
        /// the large preview of the selected picture.
        /// </summary>
        Rectangle[] gal;
        Texture2D Momlogo;
        Rectangle recmom;
        Texture2D flogo;
        Rectangle recflogo;
        Texture2D Tit;
        Rectangle titrec;
        /// <summary>
        /// Set once a pad's Start or the Space key has been seen on a menu screen. Until then
        /// Update keeps scanning all four pads.
        /// </summary>
        bool ps = false;
        /// <summary>
        /// Current screen: 0 splash, 1 menus, 2 puzzle, 3 solved picture, 4 gallery, 5 full-size
        /// gallery picture, 6 credits, 7 quit prompt, 8 sign-in prompt for purchase. Update and
        /// Draw both branch on this value.
        /// </summary>
        int screen = 0;
        /// <summary>
        /// Input gate, true when the next press may act. Each handled press clears it and starts
        /// timer 4, which sets it again after interval4. A held button therefore repeats every 200
        /// ms instead of every frame.
        /// </summary>
        bool onepress = true;
        /// <summary>
        /// When true, Draw shows the whole picture in place of the board. Update sets it from the
        /// trigger each frame and forces it on during the countdown.
        /// </summary>
        bool Spicshow = false;
        /// <summary>
        /// Background colour channels for the puzzle screen. Setboard resets them to OR, OG and OB,
        /// and timer 7 then drifts them.
        /// </summary>
        int R ;
        int G ;
        int B ;
        /// <summary>
        /// Starting colour that Setboard restores for each new board.
        /// </summary>
        int OR = 100;
        int OG = 150;
        int OB =235;
        /// <summary>
        /// Direction of the colour drift. True steps a channel up by 5 and false steps it down by
        /// 5. Timer 7 flips the direction every 121 ticks.
        /// </summary>
        bool colordir = true;
        int colorloop = 0;
        /// <summary>
        /// When true, every direction input on the puzzle screen is mirrored, so the input names
        /// where the hole goes instead of where a piece goes.
        /// </summary>
        bool invert = false;
        /// <summary>
        /// For each board slot, the id of the picture piece shown there, which is an index into
        /// Tile. The value 40 fills the array between boards because it lies outside every valid id
        /// from 0 to 35, and the shuffle's duplicate check relies on that.
        /// </summary>
        int[] MTile;
        bool[] MTU;
        /// <summary>
        /// Board slot that is currently the hole. Draw paints Pic[0] there, and both Draw and GOver
        /// ignore the id that MTile holds at that slot.
        /// </summary>
        int Currenthole =0;
        int oldhole =0;
        int[,] gridPos;
        /// <summary>
        /// Copy of the arrangement Setboard dealt, kept in step with MTile during the shuffle and
        /// the parity swap.
        /// </summary>
        int[] whereare;
        Rectangle Spic;
        /// <summary>
        /// Index into Menu: 0 main, 1 difficulty, 2 pause, 3 after solving, 4 quit prompt, 6
        /// sign-in prompt, 7 trial quit prompt.
        /// </summary>
        int menuscreen = 0;
        bool menuUp = false;
        bool menuDown= false;
        menu[] Menu;
        /// <summary>
        /// Grid size chosen on the difficulty menu: 0 is 3x3, 1 is 4x4 and 2 is 6x6. Setboard, the
        /// move handlers, GOver and Draw all branch on it.
        /// </summary>
        int level = 0;
        /// <summary>
        /// Index into Pic of the picture in play, set by Setboard.
        /// </summary>
        int Cpic;
        /// <summary>
        /// Gallery slot chosen with Start. Setboard turns it into Cpic by adding 1, because gallery
        /// slot b shows Pic[b + 1].
        /// </summary>
        int Cpicwho;
        /// <summary>
        /// Screen and menu to return to once the sign-in prompt is answered. Purchase saves them
        /// before it switches to screen 8.
        /// </summary>
        int prevscreen;
        int prevmenu;
        /// <summary>
        /// Becomes true with the first Start or Space press. Until then screen 1 shows the
        /// press-start text instead of a menu.
        /// </summary>
        bool sfm = false;
        /// <summary>
        /// Set when a picture is chosen in the gallery, so the next Setboard uses that picture
        /// instead of a random one. Setboard clears it.
        /// </summary>
        bool gcpic = false;
        int galwho = 0;
        /// <summary>
        /// Set by the Start Over items so the next Setboard keeps the current Cpic. Setboard clears
        /// it.
        /// </summary>
        bool so =false;
        /// <summary>
        /// Credits page flag: true shows the text page and false shows the logo page. A or Enter on
        /// screen 6 toggles it.
        /// </summary>
        bool swap = true;
        /// <summary>
        /// Six background tracks, from which Playmusic picks one at random.
        /// </summary>
        Song[] bgm;
        int[] bgml;
        /// <summary>
        /// Music request flag. While it is true and the puzzle screen is shown, Update starts or
        /// resumes music and then clears the flag. Timer 5 and the menu screens set it again.
        /// </summary>
        bool musicloop = true;
        /// <summary>
        /// Media player state as of the end of the previous Update. It decides whether the puzzle
        /// screen starts a new track or resumes a paused one.
        /// </summary>
        MediaState musicstate;
        /// <summary>
        /// Timer 1 steps the splash animation frame recc every 160 ms, and it never stops.
        /// </summary>
        bool timeron1 = true;
        float timer1 = 0f;
        float interval1 = 160;
        /// <summary>
        /// Timer 2 ends the splash. After 6000 ms it switches to screen 1 and stops for good.
        /// </summary>
        bool timeron2 = true;
        float timer2 = 0f;
        float interval2 = 6000f;
        /// <summary>
        /// Timer 5 sets musicloop every 5000 ms while a board plays, so a track that has ended is
        /// followed by a new one.
        /// </summary>
        bool timeron5 = true;
        float timer5 = 0f;
        float interval5 = 5000f;
        /// <summary>
        /// Timer 3 is the preview countdown after Setboard. It runs two steps of 2000 ms, during
        /// which the whole picture shows and moves are ignored.
        /// </summary>
        bool timeron3 = false;
        float timer3 = 0f;
        float interval3 = 2000f;
        /// <summary>
        /// Count of finished timer 3 steps. t3msg is the text that Draw shows for the current step.
        /// </summary>
        int t3 = 0;
        string t3msg = " Get Ready...";
        /// <summary>
        /// Timer 4 is the 200 ms debounce that re-arms onepress.
        /// </summary>
        bool timeron4 = false;
        float timer4 = 0f;
        float interval4 = 200f;
        /// <summary>
        /// Timer 6 is flagged on when the credits open, and it is cleared and zeroed when they
        /// close.
        /// </summary>
        bool timeron6 = false;
        float timer6 = 0f;
        float interval6 = 3500f;
        /// <summary>
        /// Timer 7 drives the colour drift of the puzzle background, one step per second while a
        /// board is in play.
        /// </summary>
        bool timeron7 = false;
        float timer7 = 0f;
        float interval7 = 1000f;
        /// <summary>
        /// Component that backs the Guide and Gamer.SignedInGamers calls made by the trial and
        /// purchase code.
        /// </summary>
        GamerServicesComponent GSC;
        SpriteFont SFont;
        SpriteFont SFont2;
        SpriteFont Splash;
        SpriteFont Large;
        Rectangle[] mapBox;
        Texture2D[] mapPic;
        /// <summary>
        /// Full-screen rectangle used to stretch the splash backdrop.
        /// </summary>
        Rectangle viewportRect;
        /// <summary>
        /// Centred rectangle computed in LoadContent, about 88 percent of the viewport in each
        /// dimension. Menus, the solved picture and the gallery views draw inside it.
        /// </summary>
        Rectangle safezone;
        /// <summary>
        /// Working values for the safe-zone computation. tempW2 and tempH2 end up as its left and
        /// top offsets, and tempW and tempH as its width and height.
        /// </summary>
        int tempW = 0;
        int tempH = 0;
        int tempW2=0;
        int tempH2=0;
        /// <summary>
        /// Backdrop texture. Every draw call tints it with Color.Black.
        /// </summary>
        Texture2D bg;
        int scratch = 0;
        /// <summary>
        /// Centred 800x800 area for the splash animation.
        /// </summary>
        Rectangle rec;
        /// <summary>
        /// Splash animation frames. Only entries 0 to 3 are loaded, and recc cycles through exactly
        /// those.
        /// </summary>
        Texture2D[] Rec;
        /// <summary>
        /// Current splash frame, kept in the range 0 to 3 by timer 1.
        /// </summary>
        int recc = 0;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // Asks for a 1920x1080 full-screen back buffer. Most layout later derives from the
            // viewport the device actually has, but the menu item positions are fixed pixel
            // coordinates.
            graphics.PreferredBackBufferHeight = 1080;
            graphics.PreferredBackBufferWidth = 1920;
            graphics.IsFullScreen = true;
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {     
            // The menus are built here, before base.Initialize, because base.Initialize calls
            // LoadContent. On a 480-line display LoadContent then replaces them with copies placed
            // higher.
            picknum = new Randompicker();
            // Ten slots, of which 0 to 7 are filled. Items are added top to bottom, 40 pixels
            // apart. Update matches curMenuItem against the position of each item in this add
            // order, with 0 for the first, so reordering items here means reordering the matching
            // cases there.
            Menu = new menu[10];
            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 800f));
            Menu[0].addMenuItem("Gallery", new Vector2(175f, 840f));
            Menu[0].addMenuItem("Credits", new Vector2(175f, 880f));
            // This label is the only place the current invert setting is shown. Update rebuilds
            // menus 0 and 2 with Yes or No each time the setting toggles.
            Menu[0].addMenuItem("Invert Controls - No", new Vector2(175f, 920f));
            Menu[0].addMenuItem("Quit", new Vector2(175f, 960f));
            Menu[1] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            Menu[1].addMenuItem("Easy", new Vector2(175f, 800f));
            Menu[1].addMenuItem("Medium", new Vector2(175f, 840f));
            Menu[1].addMenuItem("Hard", new Vector2(175f, 880f));
            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            Menu[2].addMenuItem("Resume", new Vector2(175f, 800f));
            Menu[2].addMenuItem("Start Over", new Vector2(175f, 840f));
            Menu[2].addMenuItem("New Picture", new Vector2(175f, 880f));
            Menu[2].addMenuItem("Invert Controls - No", new Vector2(175f, 920f));
            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 960f));
            Menu[3] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            Menu[3].addMenuItem("Start Over", new Vector2(175f, 800f));
            Menu[3].addMenuItem("New Picture", new Vector2(175f, 840f));
            Menu[3].addMenuItem("Main Menu", new Vector2(175f, 880f));
            Menu[4] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            // Menus 4 and 7 list No first, while menu 6 lists Yes first. Update's cases for each
            // menu follow these orders.
            Menu[4].addMenuItem("No", new Vector2(175f, 800f));
            Menu[4].addMenuItem("Yes", new Vector2(175f, 840f));
            Menu[5] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            Menu[5].addMenuItem("Yes", new Vector2(175f, 800f));
            Menu[5].addMenuItem("No", new Vector2(175f, 840f));
            Menu[6] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            Menu[6].addMenuItem("Yes", new Vector2(175f, 800f));
            Menu[6].addMenuItem("No", new Vector2(175f, 840f));
            Menu[7] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
            Menu[7].addMenuItem("No", new Vector2(175f, 800f));
            Menu[7].addMenuItem("Yes", new Vector2(175f, 840f));
            Menu[7].addMenuItem("Purchase Full Game", new Vector2(175f, 880f));
            // Registering the component makes the sign-in and marketplace calls in Purchase and
            // the trial-mode checks available.
            GSC = new GamerServicesComponent(this);
            this.Components.Add(GSC);
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Sized 37 like MTile. Setboard writes entries 0 to n * n - 1.
            whereare = new int[37];

            // Thirty slots, of which 0 to 27 are loaded. The gallery and Setboard index only 1 to
            // 27, and Draw uses 0 as the blank.
            Pic = new Texture2D[30];
            Pic[0] = Content.Load<Texture2D>("Artwork/img0");
            Pic[1] = Content.Load<Texture2D>("Artwork/img1");
            Pic[2] = Content.Load<Texture2D>("Artwork/img2");
            Pic[3] = Content.Load<Texture2D>("Artwork/img3");
            Pic[4] = Content.Load<Texture2D>("Artwork/img4");
            Pic[5] = Content.Load<Texture2D>("Artwork/img5");
            Pic[6] = Content.Load<Texture2D>("Artwork/img6");
            Pic[7] = Content.Load<Texture2D>("Artwork/img7");
            Pic[8] = Content.Load<Texture2D>("Artwork/img8");
            Pic[9] = Content.Load<Texture2D>("Artwork/img9");
            Pic[10] = Content.Load<Texture2D>("Artwork/img10");
            Pic[11] = Content.Load<Texture2D>("Artwork/img11");
            Pic[12] = Content.Load<Texture2D>("Artwork/img12");
            Pic[13] = Content.Load<Texture2D>("Artwork/img13");
            Pic[14] = Content.Load<Texture2D>("Artwork/img14");
            Pic[15] = Content.Load<Texture2D>("Artwork/img15");
            Pic[16] = Content.Load<Texture2D>("Artwork/img16");
            Pic[17] = Content.Load<Texture2D>("Artwork/img17");
            Pic[18] = Content.Load<Texture2D>("Artwork/img18");
            Pic[19] = Content.Load<Texture2D>("Artwork/img19");
            Pic[20] = Content.Load<Texture2D>("Artwork/img20");
            Pic[21] = Content.Load<Texture2D>("Artwork/img21");
            Pic[22] = Content.Load<Texture2D>("Artwork/img22");
            Pic[23] = Content.Load<Texture2D>("Artwork/img23");
            Pic[24] = Content.Load<Texture2D>("Artwork/img24");
            Pic[25] = Content.Load<Texture2D>("Artwork/img25");
            Pic[26] = Content.Load<Texture2D>("Artwork/img26");
            Pic[27] = Content.Load<Texture2D>("Artwork/img27");
            // Full-picture rectangle, 600x600, with the same top-left corner as board slot 0
            // (viewport centre minus 300, y 200). The preview therefore covers the board exactly.
            // With a 1920-wide viewport it starts at (660, 200).
            Spic = new Rectangle(graphics.GraphicsDevice.Viewport.Width /2 - 300, 200, 600, 600);
            // Arrays sized for the largest 6x6 board. Smaller boards use only a prefix.
            Tile = new Rectangle[36];
            MainTile = new Rectangle[37];
            MTU = new bool[36];
            MTile = new int[37];
            // Every slot starts at the value 40, so the first Setboard's duplicate check finds no
            // valid id already present.
            for (int z = 0; z <= 35; z++)
            {
                MTile[z] = 40;
                MTU[z] = true;
            }
            int cell =0;
            // gridPos holds 6x6 positions in the same column-major order as the tiles: x = 200 +
            // 100 * column, y = 100 + 100 * row.
            gridPos = new int[2, 36];
            for (int j = 0; j <= 5; j++)
            {
                for (int k = 0; k <= 5; k++)
                {
                    gridPos[0, cell] = 200 + (j * 100);
                    gridPos[1, cell] = 100 + (k * 100);
                    cell++;
                }
            }

            SFont2 = Content.Load<SpriteFont>("small");
            SFont = Content.Load<SpriteFont>("large");
            Splash = Content.Load<SpriteFont>("splash");
            Large = Content.Load<SpriteFont>("large");

            // Safe zone: W * 100 / 89 minus W is the total margin, and half of it goes on each
            // side. For 1920x1080 the width gives 192000 / 89 = 2157, a margin of 237, a left
            // offset of 118 and a width of 1683. The height gives 108000 / 89 = 1213, a margin of
            // 133, a top offset of 66 and a height of 947.
            tempW = graphics.GraphicsDevice.Viewport.Width * 100 / 89;
            tempH = graphics.GraphicsDevice.Viewport.Height * 100 / 89;
            tempW -= graphics.GraphicsDevice.Viewport.Width;
            tempW2 = tempW / 2;
            tempW = graphics.GraphicsDevice.Viewport.Width - tempW;

            tempH -= graphics.GraphicsDevice.Viewport.Height;
            tempH2 = tempH / 2;
            tempH = graphics.GraphicsDevice.Viewport.Height - tempH;
            safezone = new Rectangle(tempW2, tempH2, tempW, tempH);
            viewportRect = new Rectangle(0, 0, graphics.GraphicsDevice.Viewport.Width, graphics.GraphicsDevice.Viewport.Height);
            bg = Content.Load<Texture2D>("hand");
            Momlogo = Content.Load<Texture2D>("Artwork/logo");
            // Logo for the first credits page, placed from the viewport centre: (922, 540) at
            // 1920x1080.
            recmom = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 38, graphics.GraphicsDevice.Viewport.Height / 2, 200, 300);
            flogo = Content.Load<Texture2D>("Artwork/s0");
            // The logo of the second credits page fills the safe zone.
            recflogo = new Rectangle(tempW2, tempH2, tempW, tempH);
            Tit = Content.Load<Texture2D>("Artwork/spp");
            // The title image spans the safe-zone width at a fixed height of 620. It starts one
            // eleventh of the safe-zone height down, which is 86 for a height of 947.
            titrec = new Rectangle(tempW2, safezone.Height/11, tempW, 620);
            // Centred 800x800 area, at (560, 140) for 1920x1080.
            rec = new Rectangle((graphics.GraphicsDevice.Viewport.Width - 800) / 2, (graphics.GraphicsDevice.Viewport.Height - 800) / 2, 800, 800);
            Rec = new Texture2D[5];
            Rec[0]=Content.Load<Texture2D>("rec1");
            Rec[1]=Content.Load<Texture2D>("rec2");
            Rec[2]=Content.Load<Texture2D>("rec3");
            Rec[3]=Content.Load<Texture2D>("rec4");
            // Thumbnail x is the viewport centre minus 600, plus 100 + 110 * column, with rows at
            // y 500, 620 and 740. With a 1920-wide viewport column 0 sits at 460 and column 8 at
            // 1340. Draw reads entries 0 to 26 and 28.
            gal = new Rectangle[30];
            gal[0] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 100, 500, 100, 100);
            gal[1] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 210, 500, 100, 100);
            gal[2] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 320, 500, 100, 100);
            gal[3] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 430, 500, 100, 100);
            gal[4] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 540, 500, 100, 100);
            gal[5] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 650, 500, 100, 100);
            gal[6] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 760, 500, 100, 100);
            gal[7] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 870, 500, 100, 100);
            gal[8] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 980, 500, 100, 100);
            gal[9] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 100, 620, 100, 100);
            gal[10] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 210, 620, 100, 100);
            gal[11] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 320, 620, 100, 100);
            gal[12] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 430, 620, 100, 100);
            gal[13] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 540, 620, 100, 100);
            gal[14] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 650, 620, 100, 100);
            gal[15] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 760, 620, 100, 100);
            gal[16] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 870, 620, 100, 100);
            gal[17] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 980, 620, 100, 100);
            gal[18] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 100, 740, 100, 100);
            gal[19] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 210, 740, 100, 100);
            gal[20] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 320, 740, 100, 100);
            gal[21] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 430, 740, 100, 100);
            gal[22] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 540, 740, 100, 100);
            gal[23] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 650, 740, 100, 100);
            gal[24] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 760, 740, 100, 100);
            gal[25] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 870, 740, 100, 100);
            gal[26] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 980, 740, 100, 100);
            gal[27] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 600 + 980, 740, 100, 100);
            // Large preview above the thumbnails, 600x400, centred horizontally and one twelfth of
            // the viewport height down (90 at 1080).
            gal[28] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, graphics.GraphicsDevice.Viewport.Height/12, 600, 400);
            // The six tracks that Playmusic picks from. The index it draws must stay below this
            // array's length.
            bgm = new Song[6];
            bgm[0] = Content.Load<Song>("music/s0");
            bgm[1] = Content.Load<Song>("music/s1");
            bgm[2] = Content.Load<Song>("music/s2");
            bgm[3] = Content.Load<Song>("music/s3");
            bgm[4] = Content.Load<Song>("music/s4");
            bgm[5] = Content.Load<Song>("music/s5");
            // On a display whose mode is 480 lines high, every menu is rebuilt with its items 100
            // pixels higher, starting at 700. The invert toggles in Update keep the same shift.
            if (GraphicsDevice.DisplayMode.Height == 480)
            {
                Menu = new menu[10];
                Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 700f));
                Menu[0].addMenuItem("Gallery", new Vector2(175f, 740f));
                Menu[0].addMenuItem("Credits", new Vector2(175f, 780f));
                Menu[0].addMenuItem("Invert Controls - No", new Vector2(175f, 820f));
                Menu[0].addMenuItem("Quit", new Vector2(175f, 860f));
                Menu[1] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[1].addMenuItem("Easy", new Vector2(175f, 700f));
                Menu[1].addMenuItem("Medium", new Vector2(175f, 740f));
                Menu[1].addMenuItem("Hard", new Vector2(175f, 780f));
                Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[2].addMenuItem("Resume", new Vector2(175f, 700f));
                Menu[2].addMenuItem("Start Over", new Vector2(175f, 740f));
                Menu[2].addMenuItem("New Picture", new Vector2(175f, 780f));
                Menu[2].addMenuItem("Invert Controls - No", new Vector2(175f, 820f));
                Menu[2].addMenuItem("Main Menu", new Vector2(175f, 860f));
                Menu[3] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[3].addMenuItem("Start Over", new Vector2(175f, 700f));
                Menu[3].addMenuItem("New Picture", new Vector2(175f, 740f));
                Menu[3].addMenuItem("Main Menu", new Vector2(175f, 780f));
                Menu[4] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[4].addMenuItem("No", new Vector2(175f, 700f));
                Menu[4].addMenuItem("Yes", new Vector2(175f, 740f));
                Menu[5] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[5].addMenuItem("Yes", new Vector2(175f, 700f));
                Menu[5].addMenuItem("No", new Vector2(175f, 740f));
                Menu[6] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[6].addMenuItem("Yes", new Vector2(175f, 700f));
                Menu[6].addMenuItem("No", new Vector2(175f, 740f));
                Menu[7] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                Menu[7].addMenuItem("No", new Vector2(175f, 700f));
                Menu[7].addMenuItem("Yes", new Vector2(175f, 740f));
                Menu[7].addMenuItem("Purchase Full Game", new Vector2(175f, 780f));
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Input for the frame comes only from pad cp and keyboard cp. The one exception is the
            // Start scan on menu screens, which polls all four pads.
            GamePadState BGPS =GamePad.GetState(cp);
            KeyboardState BKB = Keyboard.GetState(cp);

            if (timeron1)
            {
                // Each timer adds the frame's elapsed milliseconds and fires once the sum passes
                // its interval. It then restarts from zero, so any time beyond the interval is
                // dropped.
                timer1 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (timer1 > interval1)
                {
                    timer1 = 0;
                    // Steps through frames 0, 1, 2 and 3, then back to 0. A full loop takes 4 *
                    // 160 = 640 ms or slightly more.
                    recc++;
                    if (recc == 4) recc = 0;
                }
            }
            if (timeron2)
            {
                timer2 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (timer2 > interval2)
                {
                    // Single-shot: clearing timeron2 means the splash never returns.
                    timeron2 = false;
                    timer2 = 0f;
                    screen = 1;
                }
            }
            if (timeron3)
            {
                // Each 2000 ms step advances t3. At 1 the message changes, and at 2 the countdown
                // ends, so the preview lasts about 4000 ms from Setboard.
                timer3 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (timer3 > interval3)
                {
                    t3++;
                    timer3 = 0f;
                }
                if (t3 == 1)
                {
                    t3msg = "Get Set...";
                }
                if (t3 == 2)
                {
                    // Ending resets t3 and the message for the next board, hides the picture and
                    // clears timeron3. Clearing timeron3 unlocks the move handlers in the puzzle
                    // screen block.
                    t3 = 0;
                    t3msg = "Get Ready...";
                    Spicshow = false;                    
                    timeron3 = false;
                }
            }
            if (timeron4)
            {
                // Re-arms onepress 200 ms after the last handled press. At 60 updates a second, a
                // held button acts about every 12 frames.
                timer4 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (timer4 > interval4)
                {
                    timer4 = 0f;
                    timeron4 = false;
                    onepress = true;
                }
            }
            if (timeron5)
            {
                // Every 5000 ms this asks the puzzle screen block to check the music again. That
                // block starts a track only when the player state read last frame is Stopped.
                timer5 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (timer5 > interval5)
                {
                    timer5 = 0f;
                    musicloop = true;
                    timeron5 = true;
                }
            }
            if (timeron7)
            {
                // Once a second, colorloop counts a step. After 121 steps, about two minutes, the
                // drift direction flips.
                timer7 += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (timer7 > interval7)
                {
                    timer7 = 0f;
                    colorloop++;
                    if (colorloop == 121)
                    {
                        colorloop = 0;
                        if (colordir)
                        {
                            colordir = false;
                        }
                        else { colordir = true; }
                    }
                    // Pick(3) chooses one channel, which moves 5 per step and wraps instead of
                    // clamping. Going up from 255 gives 260 > 255, so the channel becomes 0. Going
                    // down from 0 gives -5 < 0, so it becomes 255. Starting from R = 100, red
                    // reaches 255 on its 31st upward step and wraps to 0 on its 32nd.
                    int picker = picknum.Pick(3);
                    switch (picker)
                    {
                        case 0:
                            if (colordir)
                            {
                                R += 5;
                                if (R > 255)
                                {
                                    R = 0;
                                }
                            }
                            else
                            {
                                R -= 5;
                                if (R < 0)
                                {
                                    R = 255;
                                }
                            }
                            break;
                        case 1:
                            if (colordir)
                            {
                                G += 5;
                                if (G > 255)
                                {
                                    G = 0;
                                }
                            }
                            else
                            {
                                G -= 5;
                                if (G < 0)
                                {
                                    G = 255;
                                }
                            }
                            break;
                        case 2:
                            if (colordir)
                            {
                                B += 5;
                                if (B > 255)
                                {
                                    B = 0;
                                }
                            }
                            else
                            {
                                B -= 5;
                                if (B < 0)
                                {
                                    B = 255;
                                }
                            }
                            break;
                    }
                }
            }

            // In trial mode, Y calls Purchase on any screen. This check has no onepress gate.
            if (BGPS.Buttons.Y == ButtonState.Pressed&& Guide.IsTrialMode)
            {
                Purchase();
            }
            // On the credits screen, A or Enter flips between the two pages. onepress keeps one
            // press from flipping the page twice.
            if ((onepress&&BGPS.Buttons.A == ButtonState.Pressed && screen == 6) || (onepress && BKB.IsKeyDown(Keys.Enter) && screen == 6))
            {
                onepress = false;
                timeron4 = true;
                if (swap)
                {
                    swap = false;
                }
                else
                {
                    swap = true;
                }
 
 
            }
            // Screens 1, 7 and 8 share this menu handling, and menuscreen alone decides which menu
            // responds.
            if (screen == 1 || screen == 7 || screen == 8)
            {
                if (!ps)
                {
                    // Scans all four pads for Start, and the first match claims that pad in cp.
                    // Space also counts, but it requires onepress, and the first hit clears
                    // onepress, so a keyboard start claims pad index 0.
                    for (int b = 0; b <= 3; b++)
                    {
                        if (GamePad.GetState((PlayerIndex)b).Buttons.Start == ButtonState.Pressed || (onepress && BKB.IsKeyDown(Keys.Space)))
                        {
                            ps = true;
                            cp = (PlayerIndex)b;
                            sfm = true;
                            onepress = false;
                            timeron4 = true;
                        }
                    }
                }
                // While any menu screen shows, the music timer stops and musicloop is armed. The
                // next frame on the puzzle screen therefore resumes or starts music at once.
                timeron5 = false;
                musicloop = true;

                // Menu navigation uses a stick threshold of 0.3, looser than the 0.5 used on the
                // board. Each step is gated by onepress.
                if ((onepress && (BGPS.ThumbSticks.Left.Y > 0.3)) || (onepress && BGPS.DPad.Up == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Up)))
            {
                Menu[menuscreen].selectPrev();
                onepress = false;
                timeron4 = true;
            }
                if ((onepress && (BGPS.ThumbSticks.Left.Y < -0.3)) || (onepress && BGPS.DPad.Down == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Down)))
                {
                    Menu[menuscreen].selectNext();
                    onepress = false;
                    timeron4 = true;
                }
                // A or Enter acts on the highlighted item of Menu[menuscreen]. Each case below
                // reads curMenuItem from its own menu.
                if ((onepress && BGPS.Buttons.A == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Enter)))
                {
                    switch (menuscreen)
                    {
                        case 0:
                            // Main menu. Difficulty opens menu 1 on the same screen, Gallery goes
                            // to screen 4 and Credits to screen 6.
                            switch (Menu[0].curMenuItem)
                            {
                                case 0:
                                    menuscreen = 1;
                                    break;
                                case 1:
                                    screen = 4;
                                    break;
                                case 2:
                                    // Credits open on screen 6 with timer 6 flagged on. The back
                                    // handler for screens 6 and 8 clears it again.
                                    screen = 6;
                                    timeron6 = true;
                                    break;
                                // Toggling invert rebuilds menus 0 and 2 so their label shows Yes
                                // or No, and the 480-line branch keeps the raised positions from
                                // LoadContent. Both menus are rebuilt every time, so the pause
                                // menu and the main menu always agree, whichever one toggled the
                                // setting.
                                case 3:
                                    if (invert)
                                    {
                                        invert = false;
                                        if (GraphicsDevice.DisplayMode.Height == 480)
                                        {

                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 700f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 740f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 780f));
                                            Menu[0].addMenuItem("Invert Controls - No", new Vector2(175f, 820f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 860f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 700f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 740f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 780f));
                                            Menu[2].addMenuItem("Invert Controls - No", new Vector2(175f, 820f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 860f));
                                        }
                                        else
                                        {
                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 800f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 840f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 880f));
                                            Menu[0].addMenuItem("Invert Controls - No", new Vector2(175f, 920f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 960f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 800f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 840f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 880f));
                                            Menu[2].addMenuItem("Invert Controls - No", new Vector2(175f, 920f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 960f));
                                        }
                                    }
                                    else
                                    {
                                        invert = true;
                                        if (GraphicsDevice.DisplayMode.Height == 480)
                                        {
                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 700f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 740f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 780f));
                                            Menu[0].addMenuItem("Invert Controls - Yes", new Vector2(175f, 820f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 860f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 700f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 740f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 780f));
                                            Menu[2].addMenuItem("Invert Controls - Yes", new Vector2(175f, 820f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 860f));
                                        }
                                        else
                                        {
                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 800f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 840f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 880f));
                                            Menu[0].addMenuItem("Invert Controls - Yes", new Vector2(175f, 920f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 960f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 800f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 840f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 880f));
                                            Menu[2].addMenuItem("Invert Controls - Yes", new Vector2(175f, 920f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 960f));
                                        }
                                        onepress = false;
                                        timeron4 = true;
                                    }
                                    break;
                                case 4:
                                    // Quit goes to screen 7. In trial mode it shows menu 7, which
                                    // adds a purchase item, and otherwise the plain No/Yes menu 4.
                                    screen = 7;
                                    if (Guide.IsTrialMode)
                                    {
                                        menuscreen = 7;
                                    }
                                    else
                                    {
                                        menuscreen = 4;
                                    }
                                    break;
                            }
                            break;
                        case 1:
                            // Every new board starts from MTile filled with 40. Otherwise the
                            // shuffle's duplicate check, which includes the slot being filled,
                            // would treat that slot's old id as taken. When that id is the only
                            // one left, the loop could never finish.
                            MTile = new int[37]; for (int z = 0; z <= 35; z++)
                            {
                                MTile[z] = 40;
                            }
                            // Each difficulty item sets level to its position, deals the board,
                            // shows the puzzle screen and starts the colour drift. menuscreen
                            // stays 1 here, and pausing later switches it to 2.
                            switch (Menu[1].curMenuItem)
                            {
                                case 0:
                                    level = 0;
                                    Setboard(level);
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                                case 1:
                                    level = 1;
                                    Setboard(level);
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                                case 2:
                                    level = 2;
                                    Setboard(level);
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                            }
                            break;
                        case 2:
                            // Pause menu. Resume only returns to screen 2 and restarts the drift.
                            // The board, the hole and the countdown state are untouched.
                            switch (Menu[2].curMenuItem)
                            {
                                case 0:
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                                case 1:
                                    // Start Over raises the so flag, so Setboard keeps the current
                                    // picture while it reshuffles the pieces and picks a new hole.
                                    MTile = new int[37]; for (int z = 0; z <= 35; z++)
                                    {
                                        MTile[z] = 40;
                                    }
                                    so = true;
                                    Setboard(level);
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                                case 2:
                                    // New Picture reshuffles with a fresh random picture, or with
                                    // picture 1 in trial mode.
                                    MTile = new int[37]; for (int z = 0; z <= 35; z++)
                                    {
                                        MTile[z] = 40;
                                    }
                                    Setboard(level);
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                                case 3:
                                    // Same invert toggle as on the main menu, rebuilding both
                                    // menus so their labels stay in step.
                                    if (invert)
                                    {
                                        invert = false;
                                        if (GraphicsDevice.DisplayMode.Height == 480)
                                        {
                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 700f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 740f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 780f));
                                            Menu[0].addMenuItem("Invert Controls - No", new Vector2(175f, 820f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 860f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 700f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 740f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 780f));
                                            Menu[2].addMenuItem("Invert Controls - No", new Vector2(175f, 820f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 860f));
                                        }
                                        else
                                        {
                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 800f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 840f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 880f));
                                            Menu[0].addMenuItem("Invert Controls - No", new Vector2(175f, 920f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 960f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 800f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 840f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 880f));
                                            Menu[2].addMenuItem("Invert Controls - No", new Vector2(175f, 920f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 960f));
                                        }
                                    }
                                    else
                                    {
                                        invert = true;
                                        if (GraphicsDevice.DisplayMode.Height == 480)
                                        {
                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 700f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 740f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 780f));
                                            Menu[0].addMenuItem("Invert Controls - Yes", new Vector2(175f, 820f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 860f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 700f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 740f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 780f));
                                            Menu[2].addMenuItem("Invert Controls - Yes", new Vector2(175f, 820f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 860f));
                                        }
                                        else
                                        {
                                            Menu[0] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[0].addMenuItem("Difficulty Level", new Vector2(175f, 800f));
                                            Menu[0].addMenuItem("Gallery", new Vector2(175f, 840f));
                                            Menu[0].addMenuItem("Credits", new Vector2(175f, 880f));
                                            Menu[0].addMenuItem("Invert Controls - Yes", new Vector2(175f, 920f));
                                            Menu[0].addMenuItem("Quit", new Vector2(175f, 960f));
                                            Menu[2] = new menu(Color.AntiqueWhite, Color.CornflowerBlue, Content.Load<SpriteFont>("arial"));
                                            Menu[2].addMenuItem("Resume", new Vector2(175f, 800f));
                                            Menu[2].addMenuItem("Start Over", new Vector2(175f, 840f));
                                            Menu[2].addMenuItem("New Picture", new Vector2(175f, 880f));
                                            Menu[2].addMenuItem("Invert Controls - Yes", new Vector2(175f, 920f));
                                            Menu[2].addMenuItem("Main Menu", new Vector2(175f, 960f));
                                        }
                                    }
                                    break;
                                case 4:
                                    // Main Menu stops the paused music, so the next board starts a
                                    // new track instead of resuming. Screen stays 1 with menu 0
                                    // shown.
                                    menuscreen = 0;
                                    MediaPlayer.Stop(); timeron5 = false;
                                    musicloop = true;
                                    break;
                            }
                            break;
                        case 3:
                            // Menu shown after a solved board. Its items act like the matching
                            // items of the pause menu.
                            switch (Menu[3].curMenuItem)
                            {
                                case 0:
                                    MTile = new int[37]; for (int z = 0; z <= 35; z++)
                                    {
                                        MTile[z] = 40;
                                    }
                                    so = true;
                                    Setboard(level);
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                                case 1:
                                    MTile = new int[37]; for (int z = 0; z <= 35; z++)
                                    {
                                        MTile[z] = 40;
                                    }
                                    Setboard(level);
                                    screen = 2;
                                    timeron7 = true;
                                    break;
                                case 2:
                                    menuscreen = 0;
                                    MediaPlayer.Stop(); timeron5 = false;
                                    musicloop = true;
                                    break;
                            }
                            break;
                        case 4:
                            // Quit prompt: No returns to the main menu on screen 1, and Yes exits
                            // the game.
                            switch (Menu[4].curMenuItem)
                            {
                                case 0:
                                    menuscreen = 0;
                                    screen = 1;
                                    break;
                                case 1:
                                    this.Exit();
                                    break;
                            }
                            break;
                        // Sign-in prompt reached from screen 8. Yes opens the sign-in guide, calls
                        // Purchase again and returns to the saved screen and menu. No only
                        // returns.
                        case 6:
                            switch (Menu[6].curMenuItem)
                            {
                                case 0:
                                    // Any exception from the guide call is caught and ignored, so
                                    // the flow carries on to Purchase.
                                    try
                                    {
                                        Guide.ShowSignIn(1, true);
                                    }
                                    catch
                                    {

                                    }
                                    // Purchase runs right after the sign-in guide is requested.
                                    // Whatever screen and menu it sets are then replaced by the
                                    // saved values on the next two lines.
                                    Purchase();
                                    screen = prevscreen;
                                    menuscreen = prevmenu;
                                    break;
                                case 1:
                                    screen = prevscreen;
                                    menuscreen = prevmenu;
                                    break;
                            }
                            break;
                        case 7:
                            // Trial quit prompt: No returns to the main menu, Yes exits, and the
                            // third item starts a purchase.
                            switch (Menu[7].curMenuItem)
                            {
                                case 0:
                                    menuscreen = 0;
                                    screen = 1;
                                    break;
                                case 1:
                                    this.Exit();
                                    break;
                                case 2:
                                    Purchase();
                                    break;
                            }
                            break;
                    }
                    // Every A or Enter on a menu screen consumes the press and refreshes PGPS.
                    // Buttons held now are therefore not seen as fresh presses by the PGPS checks
                    // later in this frame, such as the pause check after a board has just started.
                    onepress = false;
                    timeron4 = true;
                    PGPS = GamePad.GetState(cp);
                }
            }
            // B or Back acts only on the difficulty menu, stepping back to the main menu. It still
            // consumes the press on every screen.
            if ((onepress && BGPS.Buttons.B == ButtonState.Pressed &&onepress) || (onepress && BKB.IsKeyDown(Keys.Back)))
            {
                switch (menuscreen)
                {
                    case 1:
                        menuscreen = 0;
                        break;
                }
                onepress = false;
                timeron4 = true;
            }
            // Start on the pause menu resumes the board. Pausing itself clears onepress, so this
            // cannot fire on the same press that paused; it waits at least 200 ms.
            if (BGPS.Buttons.Start == ButtonState.Pressed && menuscreen == 2 && screen == 1 && onepress)
            {
                timeron7 = true; 
                screen = 2;
                onepress = false;
                timeron4 = true;
                PGPS = GamePad.GetState(cp);

            }
            // Puzzle screen: preview, pause, the four move directions and music.
            if (screen == 2)
            {
                // The full picture shows only while the right trigger is past half or Right Shift
                // is held. Right Shift counts only while onepress is true. Releasing the input
                // hides the picture on the next frame.
                if ((BGPS.Triggers.Right > 0.5) || (onepress &&BKB.IsKeyDown(Keys.RightShift)))
                {
                    Spicshow = true;
                }
                else { Spicshow = false; }
                // During the countdown the preview is forced on, whatever the trigger says.
                if (timeron3)
                    Spicshow = true;
                // Pause needs a fresh Start (released in PGPS) or F1, and it is ignored during the
                // countdown.
                if ((BGPS.Buttons.Start == ButtonState.Pressed && PGPS.Buttons.Start == ButtonState.Released && !timeron3) || (onepress && BKB.IsKeyDown(Keys.F1) && !timeron3))
                {
                    PGPS = BGPS;
                    screen = 1;
                    menuscreen = 2;
                    // The music is paused, not stopped, and its state is saved. The musicloop
                    // request on return therefore resumes the same track.
                    MediaPlayer.Pause();
                    musicstate = MediaPlayer.State;
                    timeron5 = false;
                    musicloop = true;
                    onepress = false;
                    timeron4 = true;
                    // The colour drift stops while paused. Resume and the other menu actions that
                    // show a board restart it.
                    timeron7 = false;
                }
                // Moves count only after the countdown. Slots are column-major: slot k sits in
                // column k / n and row k % n, so k + 1 is the slot below and k + n the slot to the
                // right. Without invert, a direction names where a piece moves, so the hole moves
                // the opposite way. With invert, it names where the hole moves.
                if (!timeron3)
                {
                    if (!invert)
                    {
                        // Up without invert: the piece below the hole slides up, so the hole moves
                        // to k + 1. The case lists leave out the bottom row, where k % n == n - 1:
                        // slots 2, 5 and 8 on 3x3, slots 3, 7, 11 and 15 on 4x4, and every k with
                        // k % 6 == 5 on 6x6.
                        if ((onepress && BGPS.ThumbSticks.Left.Y > 0.5) || (onepress && BGPS.DPad.Up == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Up)))
                        {
                            switch (level)
                            {
                                case 0:
                                    if (Currenthole < 8)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 0:
                                            case 1:
                                            case 3:
                                            case 4:
                                            case 6:
                                            case 7:
                                                {
                                                    // A move copies the neighbour's id into the hole
                                                    // slot and moves the hole there. The new hole slot
                                                    // keeps a stale copy of that id, which does no harm
                                                    // because Draw and GOver skip the hole. Example on
                                                    // 3x3: with the hole at 4 and MTile[5] = 7, after Up
                                                    // MTile[4] = 7 and the hole is at 5.
                                                    MTile[Currenthole] = MTile[Currenthole + 1];
                                                    Currenthole++;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 1:
                                    if (Currenthole < 15)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 0:
                                            case 1:
                                            case 2:
                                            case 4:
                                            case 5:
                                            case 6:
                                            case 8:
                                            case 9:
                                            case 10:
                                            case 12:
                                            case 13:
                                            case 14:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole + 1];
                                                    Currenthole++;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 2:
                                    if (Currenthole < 35)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 0:
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 6:
                                            case 7:
                                            case 8:
                                            case 9:
                                            case 10:
                                            case 12:
                                            case 13:
                                            case 14:
                                            case 15:
                                            case 16:
                                            case 18:
                                            case 19:
                                            case 20:
                                            case 21:
                                            case 22:
                                            case 24:
                                            case 25:
                                            case 26:
                                            case 27:
                                            case 28:
                                            case 30:
                                            case 31:
                                            case 32:
                                            case 33:
                                            case 34:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole + 1];
                                                    Currenthole++;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            // Every direction press ends with a solved check, even when the move
                            // was blocked at an edge.
                            GOver();
                        }
                    }
                    else
                    {
                        // Up with invert moves the hole up to k - 1, mirroring the non-inverted
                        // Down. The top row, where k % n == 0, is left out.
                        if ((onepress && BGPS.ThumbSticks.Left.Y > 0.5) || (onepress && BGPS.DPad.Up == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Up)))
                        {
                            switch (level)
                            {
                                case 0:
                                    // The case list keeps the hole off the top row: slot 0 and
                                    // every multiple of n are absent.
                                    if (Currenthole > -1)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 1:
                                            case 2:
                                            case 4:
                                            case 5:
                                            case 7:
                                            case 8:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole - 1];
                                                    Currenthole--;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 1:
                                    if (Currenthole > -1)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 5:
                                            case 6:
                                            case 7:
                                            case 9:
                                            case 10:
                                            case 11:
                                            case 13:
                                            case 14:
                                            case 15:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole - 1];
                                                    Currenthole--;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 2:
                                    if (Currenthole > -1)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 5:
                                            case 7:
                                            case 8:
                                            case 9:
                                            case 10:
                                            case 11:
                                            case 13:
                                            case 14:
                                            case 15:
                                            case 16:
                                            case 17:
                                            case 19:
                                            case 20:
                                            case 21:
                                            case 22:
                                            case 23:
                                            case 25:
                                            case 26:
                                            case 27:
                                            case 28:
                                            case 29:
                                            case 31:
                                            case 32:
                                            case 33:
                                            case 34:
                                            case 35:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole - 1];
                                                    Currenthole--;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            GOver();
                        }
                    }
                    // Down without invert: the piece above the hole slides down, so the hole moves
                    // to k - 1, except from the top row. Example on 4x4: hole 6 goes to 5, and
                    // hole 8 stays.
                    if (!invert)
                    {
                        if ((onepress && BGPS.ThumbSticks.Left.Y < -0.5) || (onepress && BGPS.DPad.Down == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Down)))
                        {
                            switch (level)
                            {
                                case 0:
                                    if (Currenthole > -1)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 1:
                                            case 2:
                                            case 4:
                                            case 5:
                                            case 7:
                                            case 8:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole - 1];
                                                    Currenthole--;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 1:
                                    if (Currenthole > -1)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 5:
                                            case 6:
                                            case 7:
                                            case 9:
                                            case 10:
                                            case 11:
                                            case 13:
                                            case 14:
                                            case 15:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole - 1];
                                                    Currenthole--;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 2:
                                    if (Currenthole > -1)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 5:
                                            case 7:
                                            case 8:
                                            case 9:
                                            case 10:
                                            case 11:
                                            case 13:
                                            case 14:
                                            case 15:
                                            case 16:
                                            case 17:
                                            case 19:
                                            case 20:
                                            case 21:
                                            case 22:
                                            case 23:
                                            case 25:
                                            case 26:
                                            case 27:
                                            case 28:
                                            case 29:
                                            case 31:
                                            case 32:
                                            case 33:
                                            case 34:
                                            case 35:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole - 1];
                                                    Currenthole--;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            GOver();
                        }
                    }
                    else
                    {
                        // Down with invert moves the hole down to k + 1, using the same bottom-row
                        // exclusions as the non-inverted Up.
                        if ((onepress && BGPS.ThumbSticks.Left.Y < -0.5) || (onepress && BGPS.DPad.Down == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Down)))
                        {
                            switch (level)
                            {
                                case 0:
                                    if (Currenthole < 8)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 0:
                                            case 1:
                                            case 3:
                                            case 4:
                                            case 6:
                                            case 7:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole + 1];
                                                    Currenthole++;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 1:
                                    if (Currenthole < 15)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 0:
                                            case 1:
                                            case 2:
                                            case 4:
                                            case 5:
                                            case 6:
                                            case 8:
                                            case 9:
                                            case 10:
                                            case 12:
                                            case 13:
                                            case 14:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole + 1];
                                                    Currenthole++;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case 2:
                                    if (Currenthole < 35)
                                    {
                                        switch (Currenthole)
                                        {
                                            case 0:
                                            case 1:
                                            case 2:
                                            case 3:
                                            case 4:
                                            case 6:
                                            case 7:
                                            case 8:
                                            case 9:
                                            case 10:
                                            case 12:
                                            case 13:
                                            case 14:
                                            case 15:
                                            case 16:
                                            case 18:
                                            case 19:
                                            case 20:
                                            case 21:
                                            case 22:
                                            case 24:
                                            case 25:
                                            case 26:
                                            case 27:
                                            case 28:
                                            case 30:
                                            case 31:
                                            case 32:
                                            case 33:
                                            case 34:
                                                {
                                                    MTile[Currenthole] = MTile[Currenthole + 1];
                                                    Currenthole++;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            GOver();
                        }
                    }
                    if (!invert)
                    {
                        // Left without invert: the piece to the right slides left, so the hole
                        // jumps n slots to k + n. The guard k < n * (n - 1), which is 6, 12 or 30,
                        // keeps the hole out of the last column. On 4x4, hole 5 goes to 9 and hole
                        // 13 stays.
                        if ((onepress && BGPS.ThumbSticks.Left.X < -0.5) || (onepress && BGPS.DPad.Left == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Left)))
                        {
                            switch (level)
                            {
                                case 0:
                                    if (Currenthole < 6)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole + 3];
                                        Currenthole += 3;
                                    }
                                    break;
                                case 1:
                                    if (Currenthole < 12)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole + 4];
                                        Currenthole += 4;
                                    }
                                    break;
                                case 2:
                                    if (Currenthole < 30)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole + 6];
                                        Currenthole += 6;
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            GOver();
                        }
                    }
                    else
                    {
                        // Left with invert moves the hole one column left, to k - n. The guard k >
                        // n - 1, which is 2, 3 or 5, stops moves from the first column.
                        if ((onepress && BGPS.ThumbSticks.Left.X < -0.5) || (onepress && BGPS.DPad.Left == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Left)))
                        {
                            switch (level)
                            {
                                case 0:
                                    if (Currenthole > 2)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole - 3];
                                        Currenthole -= 3;
                                    }
                                    break;
                                case 1:
                                    if (Currenthole > 3)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole - 4];
                                        Currenthole -= 4;
                                    }
                                    break;
                                case 2:
                                    if (Currenthole > 5)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole - 6];
                                        Currenthole -= 6;
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            GOver();
                        }
                    }
                    if (!invert)
                    {
                        // Right without invert: the piece to the left slides right, moving the
                        // hole to k - n. On 6x6, hole 8 goes to 2 and hole 4 stays.
                        if ((onepress && BGPS.ThumbSticks.Left.X > 0.5) || (onepress && BGPS.DPad.Right == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Right)))
                        {
                            switch (level)
                            {
                                case 0:
                                    if (Currenthole > 2)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole - 3];
                                        Currenthole -= 3;
                                    }
                                    break;
                                case 1:
                                    if (Currenthole > 3)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole - 4];
                                        Currenthole -= 4;
                                    }
                                    break;
                                case 2:
                                    if (Currenthole > 5)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole - 6];
                                        Currenthole -= 6;
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            GOver();
                        }
                    }
                    else
                    {
                        // Right with invert moves the hole right, to k + n, with the same
                        // last-column guard as the non-inverted Left.
                        if ((onepress && BGPS.ThumbSticks.Left.X > 0.5) || (onepress && BGPS.DPad.Right == ButtonState.Pressed) || (onepress && BKB.IsKeyDown(Keys.Right)))
                        {
                            switch (level)
                            {
                                case 0:
                                    if (Currenthole < 6)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole + 3];
                                        Currenthole += 3;
                                    }
                                    break;
                                case 1:
                                    if (Currenthole < 12)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole + 4];
                                        Currenthole += 4;
                                    }
                                    break;
                                case 2:
                                    if (Currenthole < 30)
                                    {
                                        MTile[Currenthole] = MTile[Currenthole + 6];
                                        Currenthole += 6;
                                    }
                                    break;
                            }
                            onepress = false;
                            timeron4 = true;
                            GOver();
                        }
                    }
                }
                // Music on the puzzle screen is handled only after musicloop has been set. A
                // stopped player gets a new random track and a paused one is resumed; either way
                // the request clears and timer 5 restarts. In any other state musicloop stays set,
                // so the check repeats next frame.
                if (musicloop && screen == 2)
                {

                    if (musicstate == MediaState.Stopped)
                    {
                        Playmusic();
                        musicstate =MediaPlayer.State;
                        musicloop = false;
                        timeron5 = true;
                    }
                    if (musicstate == MediaState.Paused)
                    {
                        MediaPlayer.Resume();
                        musicstate = MediaPlayer.State;
                        musicloop = false;
                        timeron5 = true;
                    }

                }
            }
            // The solved screen shows the finished picture until one of these returns to menu 3: a
            // fresh B, a Start pressed while B was up last frame, or a fresh Back.
            if (screen == 3)
            {


                if ((BGPS.Buttons.B == ButtonState.Pressed && PGPS.Buttons.B == ButtonState.Released) || (BGPS.Buttons.Start == ButtonState.Pressed && PGPS.Buttons.B == ButtonState.Released) || (PKB.IsKeyUp(Keys.Back) && BKB.IsKeyDown(Keys.Back)))
                {
                    PGPS = BGPS;
                    PKB = BKB;
                    screen = 1;
                    menuscreen = 3;
                    onepress = false;
                    timeron4 = true;
                    timeron7 = false;
                }
            }
            // Gallery, where galwho ranges from 0 to 26 across three rows of nine. The stick uses
            // onepress, but the D-pad and the arrow keys for left and right need a fresh press
            // against PGPS and PKB.
            if (screen == 4)
            {
                if ((onepress&&BGPS.ThumbSticks.Left.X < -0.5) || (BGPS.DPad.Left == ButtonState.Pressed && PGPS.DPad.Left == ButtonState.Released) || (BKB.IsKeyDown(Keys.Left) && PKB.IsKeyUp(Keys.Left)))
                {
                    // Left wraps from 0 to 26, and right wraps from 26 to 0, so both cross rows at
                    // the ends.
                    galwho--;
                    if (galwho < 0) galwho = 26;
                    // Refreshing PGPS and PKB here makes the pressed button count as already held
                    // for the remaining checks this frame, so one press cannot trigger two
                    // handlers.
                    PGPS = GamePad.GetState(cp); PKB = Keyboard.GetState(cp);
                    onepress = false;
                    timeron4 = true;
                }
                if ((onepress&&BGPS.ThumbSticks.Left.X > 0.5) || (BGPS.DPad.Right == ButtonState.Pressed && PGPS.DPad.Right == ButtonState.Released) || (BKB.IsKeyDown(Keys.Right) && PKB.IsKeyUp(Keys.Right)))
                {
                    galwho++;
                    if (galwho > 26) galwho = 0;
                    PGPS = GamePad.GetState(cp); PKB = Keyboard.GetState(cp);
                    onepress = false;
                    timeron4 = true;
                }
                if ((onepress && BGPS.ThumbSticks.Left.Y > 0.5) || (BGPS.DPad.Up == ButtonState.Pressed && PGPS.DPad.Up == ButtonState.Released) || (onepress && BKB.IsKeyDown(Keys.Up)))
                {
                    // Up moves one row by subtracting 9 when not on the top row (galwho > 8), so
                    // 12 becomes 3 while 5 stays. Down adds 9 only below 18, so 10 becomes 19 and
                    // 20 stays.
                    if (galwho > 8)
                    {
                        galwho -= 9;
                    }
                    onepress = false;
                    timeron4 = true;
                }
                if ((onepress && BGPS.ThumbSticks.Left.Y < -0.5) || (BGPS.DPad.Down == ButtonState.Pressed && PGPS.DPad.Down == ButtonState.Released) || (onepress && BKB.IsKeyDown(Keys.Down)))
                {
                    if (galwho < 18)
                    {
                        galwho += 9;
                    }
                    onepress = false;
                    timeron4 = true;
                }
                
                // A or Space opens the selected picture full size on screen 5.
                if ((BGPS.Buttons.A == ButtonState.Pressed && onepress) || (onepress && BKB.IsKeyDown(Keys.Space)))
                {
                    screen = 5;
                    onepress = false;
                    timeron4 = true;
                }
                // A fresh B or Back returns to the main menu.
                if ((BGPS.Buttons.B == ButtonState.Pressed && PGPS.Buttons.B == ButtonState.Released) || (BKB.IsKeyDown(Keys.Back) && PKB.IsKeyUp(Keys.Back)))
                {
                    PGPS = BGPS;
                    PKB = BKB;
                    screen = 1;
                    menuscreen = 0;
                    onepress = false;
                    timeron4 = true;
                }
                // Start, in the full game only, or Enter takes the selected picture to the
                // difficulty menu. gcpic and Cpicwho make the next Setboard use that picture.
                if ((BGPS.Buttons.Start == ButtonState.Pressed && onepress && !Guide.IsTrialMode) || (onepress && BKB.IsKeyDown(Keys.Enter)))
                {
                    gcpic = true;
                    menuscreen = 1;
                    screen = 1;
                    Cpicwho = galwho;
                    onepress = false;
                    timeron4 = true;
                    timeron7 = true;
                }
            }
            // Full-size view. Only a fresh B or a fresh Back leads back to the gallery.
            if (screen == 5)
            {
                if ((BGPS.Buttons.B == ButtonState.Pressed && PGPS.Buttons.B == ButtonState.Released)|| (BKB.IsKeyDown(Keys.Back) && PKB.IsKeyUp(Keys.Back)))
                {
                    PGPS = BGPS;
                    PKB = BKB;
                    screen = 4;
                    onepress = false;
                    timeron4 = true;

                }
            }
            // Credits and the sign-in prompt share this exit. A fresh B or Back returns to the
            // main menu and resets the credits page and timer 6.
            if (screen == 6 || screen == 8)
            {
                if ((BGPS.Buttons.B == ButtonState.Pressed && PGPS.Buttons.B == ButtonState.Released) || (PKB.IsKeyUp(Keys.Back) && BKB.IsKeyDown(Keys.Back)))
                {
                    PGPS = BGPS;
                    PKB = BKB;
                    screen = 1;
                    menuscreen = 0;
                    onepress = false;
                    timeron4 = true;
                    timeron6 = false;
                    timer6 = 0;
                    swap = true;
                }


            }
            // musicstate, PGPS and PKB are refreshed at the end of every frame. Fresh-press checks
            // compare against the pad and keyboard state from the previous frame.
            musicstate = MediaPlayer.State;
            PGPS = GamePad.GetState(cp);
            PKB = BKB;
            base.Update(gameTime);
        }
        /// <summary>
        /// Starts a new puzzle at grid size lvl (0 = 3x3, 1 = 4x4, 2 = 6x6).
        /// It picks the picture, lays out source and screen rectangles, shuffles the tiles and
        /// places the hole. It also starts the timeron3 countdown, during which the full picture is
        /// shown and moves are ignored.
        /// </summary>
        public void Setboard(int lvl)
        {
            // Each new board restarts the colour drift from the fixed starting colour.
            R = OR;
            G = OG;
            B = OB;
            // Timer 3 in Update clears both flags about 4000 ms later.
            timeron3 = true;           
            Spicshow = true;
            // Picture choice, where later rules win: a random picture unless Start Over kept the
            // current one, then picture 1 in trial mode, then a gallery choice. Adding 1 to
            // Pick(27) keeps the random pick off Pic[0], the blank.
            if (!so)
            {
                Cpic = picknum.Pick(27) + 1;
            } else
            {
                so = false;
            }
            if (Guide.IsTrialMode)
            {
                Cpic = 1;
            }
            if (gcpic == true)
            {
                gcpic = false;
                Cpic = (Cpicwho + 1);
            }
            switch (lvl)
            {

                // Piece k of a 3x3 board is the 200x200 square at column k / 3 and row k % 3 of
                // the picture's top-left 600x600 region. Piece 5, for example, is at (200, 400).
                case 0:
                    Tile[0] = new Rectangle(0, 0, 200, 200);
                    Tile[1] = new Rectangle(0, 200, 200, 200);
                    Tile[2] = new Rectangle(0, 400, 200, 200);
                    Tile[3] = new Rectangle(200, 0, 200, 200);
                    Tile[4] = new Rectangle(200, 200, 200, 200);
                    Tile[5] = new Rectangle(200, 400, 200, 200);
                    Tile[6] = new Rectangle(400, 0, 200, 200);
                    Tile[7] = new Rectangle(400, 200, 200, 200);
                    Tile[8] = new Rectangle(400, 400, 200, 200);
                    // Screen slots mirror Tile in the same order, offset to start at the viewport
                    // centre minus 300 and y 200. With a 1920-wide viewport, slot 5 is at (860,
                    // 600).
                    MainTile[0] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 200, 200, 200);
                    MainTile[1] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 400, 200, 200);
                    MainTile[2] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 600, 200, 200);
                    MainTile[3] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 200, 200, 200);
                    MainTile[4] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 400, 200, 200);
                    MainTile[5] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 600, 200, 200);
                    MainTile[6] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 200, 200, 200);
                    MainTile[7] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 400, 200, 200);
                    MainTile[8] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 600, 200, 200);
                    // Rejection shuffle: for each slot, draw Pick(9) until the value is not
                    // already among MTile[0..a]. Slot a itself is in that range, which is why the
                    // array must hold 40 first. Example: slot 0 draws 4 and keeps it, then slot 1
                    // draws 4, rejects it, draws 7 and keeps it. Later slots need more draws as
                    // fewer values remain free.
                    for (int a = 0; a <= 8; a++)
                    {
                        bool taken = false;

                        do
                        {
                            taken = false;
                            int picknumber = picknum.Pick(9);
                            for (int b = 0; b <= a; b++)
                            {
                                if (MTile[b] == picknumber)
                                    taken = true;
                            }
                            if (taken == false)
                            {
                                MTile[a] = picknumber;
                                whereare[a] = picknumber;
                            }
                        } while (taken == true);
                    }
                    // The hole can be any slot. The piece whose id sits there is the one left out
                    // of the picture.
                    Currenthole = picknum.Pick(9);

                    break;
                case 1:
                    // 4x4 pieces are 150x150, with piece k at (150 * (k / 4), 150 * (k % 4)).
                    // Piece 6, for example, is at (150, 300).
                    Tile[0] = new Rectangle(0, 0, 150, 150);
                    Tile[1] = new Rectangle(0, 150, 150, 150);
                    Tile[2] = new Rectangle(0, 300, 150, 150);
                    Tile[3] = new Rectangle(0, 450, 150, 150);
                    Tile[4] = new Rectangle(150, 0, 150, 150);
                    Tile[5] = new Rectangle(150, 150, 150, 150);
                    Tile[6] = new Rectangle(150, 300, 150, 150);
                    Tile[7] = new Rectangle(150, 450, 150, 150);
                    Tile[8] = new Rectangle(300, 0, 150, 150);
                    Tile[9] = new Rectangle(300, 150, 150, 150);
                    Tile[10] = new Rectangle(300, 300, 150, 150);
                    Tile[11] = new Rectangle(300, 450, 150, 150);
                    Tile[12] = new Rectangle(450, 0, 150, 150);
                    Tile[13] = new Rectangle(450, 150, 150, 150);
                    Tile[14] = new Rectangle(450, 300, 150, 150);
                    Tile[15] = new Rectangle(450, 450, 150, 150);
                    // 4x4 screen slots, from the viewport centre minus 300 in 150-pixel steps. At
                    // 1920 width, slot 6 is at (810, 500).
                    MainTile[0] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 200, 150, 150);
                    MainTile[1] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 350, 150, 150);
                    MainTile[2] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 500, 150, 150);
                    MainTile[3] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 650, 150, 150);
                    MainTile[4] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 150, 200, 150, 150);
                    MainTile[5] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 150, 350, 150, 150);
                    MainTile[6] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 150, 500, 150, 150);
                    MainTile[7] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 150, 650, 150, 150);
                    MainTile[8] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 200, 150, 150);
                    MainTile[9] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 350, 150, 150);
                    MainTile[10] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 500, 150, 150);
                    MainTile[11] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 650, 150, 150);
                    MainTile[12] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 150, 200, 150, 150);
                    MainTile[13] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 150, 350, 150, 150);
                    MainTile[14] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 150, 500, 150, 150);
                    MainTile[15] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 150, 650, 150, 150);
                    // Same rejection shuffle, over 16 values.
                    for (int a = 0; a <= 15; a++)
                    {
                        bool taken = false;

                        do
                        {
                            taken = false;
                            int picknumber = picknum.Pick(16);
                            for (int b = 0; b <= a; b++)
                            {
                                if (MTile[b] == picknumber)
                                    taken = true;
                            }
                            if (taken == false)
                            {
                                MTile[a] = picknumber;
                                whereare[a] = picknumber;
                            }
                        } while (taken == true);
                    }
                    Currenthole = picknum.Pick(16);
                    break;
                case 2:
                    // 6x6 pieces are 100x100, with piece k at (100 * (k / 6), 100 * (k % 6)).
                    // Piece 20, for example, is at (300, 200).
                    Tile[0] = new Rectangle(0, 0, 100, 100);
                    Tile[1] = new Rectangle(0, 100, 100, 100);
                    Tile[2] = new Rectangle(0, 200, 100, 100);
                    Tile[3] = new Rectangle(0, 300, 100, 100);
                    Tile[4] = new Rectangle(0, 400, 100, 100);
                    Tile[5] = new Rectangle(0, 500, 100, 100);
                    Tile[6] = new Rectangle(100, 0, 100, 100);
                    Tile[7] = new Rectangle(100, 100, 100, 100);
                    Tile[8] = new Rectangle(100, 200, 100, 100);
                    Tile[9] = new Rectangle(100, 300, 100, 100);
                    Tile[10] = new Rectangle(100, 400, 100, 100);
                    Tile[11] = new Rectangle(100, 500, 100, 100);
                    Tile[12] = new Rectangle(200, 0, 100, 100);
                    Tile[13] = new Rectangle(200, 100, 100, 100);
                    Tile[14] = new Rectangle(200, 200, 100, 100);
                    Tile[15] = new Rectangle(200, 300, 100, 100);
                    Tile[16] = new Rectangle(200, 400, 100, 100);
                    Tile[17] = new Rectangle(200, 500, 100, 100);
                    Tile[18] = new Rectangle(300, 0, 100, 100);
                    Tile[19] = new Rectangle(300, 100, 100, 100);
                    Tile[20] = new Rectangle(300, 200, 100, 100);
                    Tile[21] = new Rectangle(300, 300, 100, 100);
                    Tile[22] = new Rectangle(300, 400, 100, 100);
                    Tile[23] = new Rectangle(300, 500, 100, 100);
                    Tile[24] = new Rectangle(400, 0, 100, 100);
                    Tile[25] = new Rectangle(400, 100, 100, 100);
                    Tile[26] = new Rectangle(400, 200, 100, 100);
                    Tile[27] = new Rectangle(400, 300, 100, 100);
                    Tile[28] = new Rectangle(400, 400, 100, 100);
                    Tile[29] = new Rectangle(400, 500, 100, 100);
                    Tile[30] = new Rectangle(500, 0, 100, 100);
                    Tile[31] = new Rectangle(500, 100, 100, 100);
                    Tile[32] = new Rectangle(500, 200, 100, 100);
                    Tile[33] = new Rectangle(500, 300, 100, 100);
                    Tile[34] = new Rectangle(500, 400, 100, 100);
                    Tile[35] = new Rectangle(500, 500, 100, 100);
                    // 6x6 screen slots, in 100-pixel steps from the same top-left corner as the
                    // smaller boards, so all three sizes fill the same 600x600 area.
                    MainTile[0] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 200, 100, 100);
                    MainTile[1] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 300, 100, 100);
                    MainTile[2] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 400, 100, 100);
                    MainTile[3] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 500, 100, 100);
                    MainTile[4] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 600, 100, 100);
                    MainTile[5] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 300, 700, 100, 100);
                    MainTile[6] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 200, 200, 100, 100);
                    MainTile[7] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 200, 300, 100, 100);
                    MainTile[8] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 200, 400, 100, 100);
                    MainTile[9] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 200, 500, 100, 100);
                    MainTile[10] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 200, 600, 100, 100);
                    MainTile[11] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 200, 700, 100, 100);
                    MainTile[12] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 200, 100, 100);
                    MainTile[13] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 300, 100, 100);
                    MainTile[14] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 400, 100, 100);
                    MainTile[15] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 500, 100, 100);
                    MainTile[16] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 600, 100, 100);
                    MainTile[17] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 - 100, 700, 100, 100);
                    MainTile[18] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 200, 100, 100);
                    MainTile[19] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 300, 100, 100);
                    MainTile[20] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 400, 100, 100);
                    MainTile[21] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 500, 100, 100);
                    MainTile[22] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 600, 100, 100);
                    MainTile[23] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2, 700, 100, 100);
                    MainTile[24] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 200, 100, 100);
                    MainTile[25] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 300, 100, 100);
                    MainTile[26] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 400, 100, 100);
                    MainTile[27] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 500, 100, 100);
                    MainTile[28] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 600, 100, 100);
                    MainTile[29] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 100, 700, 100, 100);
                    MainTile[30] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 200, 200, 100, 100);
                    MainTile[31] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 200, 300, 100, 100);
                    MainTile[32] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 200, 400, 100, 100);
                    MainTile[33] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 200, 500, 100, 100);
                    MainTile[34] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 200, 600, 100, 100);
                    MainTile[35] = new Rectangle(graphics.GraphicsDevice.Viewport.Width / 2 + 200, 700, 100, 100);
                    // Same rejection shuffle, over 36 values. The last slots can take many draws
                    // because only one or two values remain free.
                    for (int a = 0; a <= 35; a++)
                    {
                        bool taken = false;

                        do
                        {
                            taken = false;
                            int picknumber = picknum.Pick(36);
                            for (int b = 0; b <= a; b++)
                            {
                                if (MTile[b] == picknumber)
                                    taken = true;
                            }
                            if (taken == false)
                            {
                                MTile[a] = picknumber;
                                whereare[a] = picknumber;
                            }
                        } while (taken == true);
                    }
                    Currenthole = picknum.Pick(36);
                    break;
            }
            // Sliding only ever swaps the hole with a neighbour, so a board can be solved only when
            // the shuffle's inversions and the hole's grid distance to the slot of its hidden tile
            // add up to an even number. Otherwise two shown tiles are swapped to make it so.
            int n = (lvl == 0) ? 3 : ((lvl == 1) ? 4 : 6);
            // Worked example on 3x3: a hole at slot 5 (row 2, column 1) holding id 0 (row 0,
            // column 0) is 2 + 1 = 3 steps from that id's home. The inversion count is then added,
            // and an odd total triggers the swap below.
            int parity = System.Math.Abs(Currenthole % n - MTile[Currenthole] % n) + System.Math.Abs(Currenthole / n - MTile[Currenthole] / n);
            for (int a = 0; a < n * n; a++)
            {
                for (int b = a + 1; b < n * n; b++)
                {
                    if (MTile[a] > MTile[b])
                        parity++;
                }
            }
            // Swapping two neighbouring slots changes the inversion count by exactly one, which
            // flips the parity, and neither slot is the hole, so the distance term is unchanged.
            // The pair is slots 0 and 1, unless the hole is one of them; then it is the last two
            // slots, n * n - 2 and n * n - 1. On 3x3, a hole at 1 swaps slots 7 and 8.
            if (parity % 2 == 1)
            {
                int s = (Currenthole < 2) ? n * n - 2 : 0;
                int t = MTile[s];
                MTile[s] = MTile[s + 1];
                MTile[s + 1] = t;
                // whereare follows the swap, so it still matches the dealt board.
                whereare[s] = MTile[s];
                whereare[s + 1] = MTile[s + 1];
            }
            // Records the starting hole slot.
            oldhole = Currenthole;
        }

        /// <summary>
        /// Switches to screen 3 when every slot except the hole holds its own piece id. Moves never
        /// change which ids are shown, so this also means the hole sits on the hidden piece's home
        /// slot. Example on 3x3: MTile = 0,1,2,3,4,4,6,7,8 with the hole at 5 counts as solved; the
        /// 4 in slot 5 is the stale copy left by the last move.
        /// </summary>
        public void GOver()
        {
            int c =0;
            bool solved = true;
            switch (level)
            {
                case 0:
                    c = 8;
                    break;
                case 1:
                    c = 15;
                    break;
                case 2:
                    c = 35;
                    break;
            }
            // c is the last slot index for the level, so the loop covers 9, 16 or 36 slots.
            for (int a = 0; a <= c; a++)
            {
                if ((MTile[a] == a) || (a == Currenthole))
                {

                }
                else
                {
                    solved = false;
                }
            }
            // This only moves to screen 3. Nothing else about the board is reset here; the next
            // Setboard does that.
            if (solved) screen = 3;
        }
        /// <summary>
        /// Chooses a purchase path from the sign-in state of player cp. With no gamer signed in it
        /// opens the sign-in guide; with a Live account that may buy content it opens the
        /// marketplace. Any other account leads to screen 8 with menu 6.
        /// </summary>
        public void Purchase()
        {
            // Refreshes PGPS, so the button that led here counts as held for the fresh-press
            // checks that follow.
            PGPS = GamePad.GetState(cp);
            if (Gamer.SignedInGamers[cp] == null)
            {

                try
                {
                    // ShowSignIn(1, true) asks for one sign-in pane limited to online profiles.
                    // Any exception is swallowed.
                    Guide.ShowSignIn(1, true);
                }
                catch
                {

                }


            }
            else if (Gamer.SignedInGamers[cp].IsSignedInToLive == true && Gamer.SignedInGamers[cp].Privileges.AllowPurchaseContent == true)
            {
                try
                {
                    // Any exception from showing the marketplace is ignored, and the screen stays
                    // as it was.
                    Guide.ShowMarketplace(cp);
                }
                catch
                {

                }

            }
            else
            {
                // The return point is saved only when not already on screen 8. Asking to purchase
                // again from the prompt therefore does not overwrite it with the prompt itself.
                if (screen != 8)
                {
                    prevscreen = screen;
                    prevmenu = menuscreen;
                }
                screen = 8;
                menuscreen = 6;
            }

        }
        /// <summary>
        /// Starts one of the six tracks, chosen at random.
        /// </summary>
        public void Playmusic()
        {
            int picker = picknum.Pick(6);
            // Repeat is off, so each track ends. When timer 5 next sets musicloop, Update sees the
            // stopped state and plays another random track, which may be the same one.
            MediaPlayer.IsRepeating = false;

            MediaPlayer.Play(bgm[picker]);
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {

            // Each screen value has its own block, with its own Begin and End. Splash: the
            // backdrop tinted black over the whole viewport, the current animation frame in the
            // centre and three lines of text placed by fractions of the viewport.
            if (screen == 0)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(bg, viewportRect, Color.Black);
                // recc is the frame index that timer 1 advances.
                spriteBatch.Draw(Rec[recc], rec, Color.White);
                spriteBatch.DrawString(Large, "Brightfield Games", new Vector2(graphics.GraphicsDevice.Viewport.Width / 2-165, graphics.GraphicsDevice.Viewport.Height / 5), Color.LightBlue);
                spriteBatch.DrawString(Splash,"\"Logic That Makes Sense\"", new Vector2((graphics.GraphicsDevice.Viewport.Width / 2)-120, (graphics.GraphicsDevice.Viewport.Height) / 4+10), Color.LightBlue);
                spriteBatch.DrawString(Splash, "WWW.BRIGHTFIELD.EXAMPLE", new Vector2((graphics.GraphicsDevice.Viewport.Width / 2) - 120, (graphics.GraphicsDevice.Viewport.Height) / 5*4), Color.LightBlue);
                spriteBatch.End();


            }

            // Menu screen. Before sfm is set only the press-start text shows. After that the
            // current menu shows, plus three trial lines in trial mode, placed 15 pixels lower on
            // a 480-line display.
            if (screen == 1)
            {
                spriteBatch.Begin();
                // Clear runs after Begin, but SpriteBatch holds its sprites until End, so the
                // clear still lands under everything drawn in this block.
                GraphicsDevice.Clear(Color.CornflowerBlue);
                spriteBatch.Draw(bg, safezone, Color.Black);
                spriteBatch.Draw(Tit, titrec, Color.White);

                if (!sfm)
                {
                    spriteBatch.DrawString(Large, "PRESS START", new Vector2(safezone.Width / 2, safezone.Height - safezone.Height / 16), Color.White);
                }
                else
                {
                    if (Guide.IsTrialMode)
                    {
                        if (GraphicsDevice.DisplayMode.Height == 480)
                        {
                            spriteBatch.DrawString(Large, "Only 1 picture is unlocked", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5+15), Color.DarkKhaki);
                            spriteBatch.DrawString(Large, "during Trial!", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 50), Color.DarkKhaki);
                            spriteBatch.DrawString(Large, "To purchase Press Y anytime", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 120), Color.DarkKhaki);
                        }
                        else
                        {
                            spriteBatch.DrawString(Large, "Only 1 picture is unlocked", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5), Color.DarkKhaki);
                            spriteBatch.DrawString(Large, "during Trial!", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 35), Color.DarkKhaki);
                            spriteBatch.DrawString(Large, "To purchase Press Y anytime", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 105), Color.DarkKhaki);
                        }
                    }
                    Menu[menuscreen].Draw(spriteBatch);
                }
                spriteBatch.End();
            }
            // Puzzle screen, cleared to the drifting R, G, B colour. The header shows the
            // countdown text until timer 3 ends, then a hint line.
            if (screen == 2)
            {
                spriteBatch.Begin();
                GraphicsDevice.Clear(new Color(R, G, B));
                spriteBatch.Draw(bg, safezone, Color.Black);
                if (timeron3)
                {
                    spriteBatch.DrawString(Large, t3msg, new Vector2(safezone.Width / 9, safezone.Height / 12), Color.DarkKhaki);
                }
                else
                {
                    if (Guide.IsTrialMode)
                    {
                        spriteBatch.DrawString(Large, "Pull Right trigger to show picture / To purchase Press Y", new Vector2(safezone.Width / 9, safezone.Height / 12), Color.DarkKhaki);
                    }
                    else
                    {
                        spriteBatch.DrawString(Large, "Pull Right trigger to show picture", new Vector2(safezone.Width / 4, safezone.Height / 12), Color.DarkKhaki);
                    }
                }
                // The preview draws the whole picture scaled into Spic, which covers the board
                // exactly.
                if (Spicshow)
                {
                    spriteBatch.Draw(Pic[Cpic], Spic, Color.White);
                }
                else
                {
                    // Pic[0] goes under the board first. Each shown slot b draws the part of the
                    // picture given by Tile[MTile[b]] into MainTile[b]. The hole draws Pic[0]
                    // scaled into its slot instead, so the stale id in MTile there is never drawn.
                    spriteBatch.Draw(Pic[0], Spic, Color.White);
                    switch (level)
                    {
                        case 0:
                            for (int b = 0; b <= 8; b++)
                            {
                                if (b != Currenthole)
                                {
                                    spriteBatch.Draw(Pic[Cpic], MainTile[b], Tile[MTile[b]], Color.White);
                                }
                                else
                                {
                                    spriteBatch.Draw(Pic[0], MainTile[b], Color.White);
                                }
                            }
                            break;
                        case 1:
                            for (int b = 0; b <= 15; b++)
                            {
                                if (b != Currenthole)
                                {
                                    spriteBatch.Draw(Pic[Cpic], MainTile[b], Tile[MTile[b]], Color.White);
                                }
                                else
                                {
                                    spriteBatch.Draw(Pic[0], MainTile[b], Color.White);
                                }
                            }
                            break;
                        case 2:
                            for (int b = 0; b <= 35; b++)
                            {
                                if (b != Currenthole)
                                {
                                    spriteBatch.Draw(Pic[Cpic], MainTile[b], Tile[MTile[b]], Color.White);
                                }
                                else
                                {
                                    spriteBatch.Draw(Pic[0], MainTile[b], Color.White);
                                }
                            }
                            break;
                    }
                }
                spriteBatch.End();
            }
            // Solved screen: the finished picture stretched to the safe zone.
            if (screen == 3)
            {
                spriteBatch.Begin();
                GraphicsDevice.Clear(Color.CornflowerBlue);

                spriteBatch.Draw(Pic[Cpic], safezone, Color.White);
                spriteBatch.End();
            }
            // Gallery: 27 thumbnails showing Pic[1] to Pic[27], the selected one at full colour
            // and the others tinted gray, with a large copy of the selection in gal[28].
            if (screen == 4)
            {
                spriteBatch.Begin();
                GraphicsDevice.Clear(Color.CornflowerBlue);
                spriteBatch.Draw(bg, safezone, Color.Black);
                for (int b = 0; b <= 26; b++)
                {
                    if (galwho == b)
                    {
                        spriteBatch.Draw(Pic[b + 1], gal[b], Color.White);
                    }
                    else
                    {
                        spriteBatch.Draw(Pic[b + 1], gal[b], Color.Gray);
                    }
                }
                spriteBatch.Draw(Pic[galwho + 1], gal[28], Color.White);
                // In trial mode the Start hint is replaced by the purchase hint, matching the
                // gallery's refusal of Start in trial mode.
                if (Guide.IsTrialMode)
                {
                    spriteBatch.DrawString(Large, "Press A to view / To purchase Press Y", new Vector2(safezone.Width / 2 - 100, 860), Color.DarkKhaki);
                } 
                else
                {
                    spriteBatch.DrawString(Large, "Press A to view / Press Start to select puzzle", new Vector2(safezone.Width / 2 - 100, 860), Color.DarkKhaki);
                }
                spriteBatch.End();

            }
            // Full-size view of the gallery selection. galwho + 1 is the same picture index the
            // thumbnails use.
            if (screen == 5)
            {
                spriteBatch.Begin();
                GraphicsDevice.Clear(Color.CornflowerBlue);
                spriteBatch.Draw(Pic[galwho + 1], safezone, Color.White);
                spriteBatch.End();

            }
            // Credits: swap chooses between the text page with its logo and the full-zone logo
            // page. A or Enter flips it in Update.
            if (screen == 6)
            {
                spriteBatch.Begin();
                GraphicsDevice.Clear(Color.CornflowerBlue);
                if (swap){ 
                    spriteBatch.DrawString(SFont, "Brightfield Games' PICTURE PUZZLE:  WWW.BRIGHTFIELD.EXAMPLE", new Vector2(graphics.GraphicsDevice.Viewport.Width / 10, graphics.GraphicsDevice.Viewport.Height / 4), Color.Sienna);
                    spriteBatch.DrawString(SFont, "Questions?  Comments?:  info@brightfield.example", new Vector2(graphics.GraphicsDevice.Viewport.Width / 10, graphics.GraphicsDevice.Viewport.Height / 4 + 45), Color.Sienna);
                    spriteBatch.DrawString(SFont, "All music by melodyworks.example", new Vector2(graphics.GraphicsDevice.Viewport.Width / 10, graphics.GraphicsDevice.Viewport.Height / 4 + 105), Color.White);
                    spriteBatch.DrawString(SFont, "All photographs are under a licensing agreement", new Vector2(graphics.GraphicsDevice.Viewport.Width / 10, graphics.GraphicsDevice.Viewport.Height / 4 + 135), Color.White);
                    spriteBatch.DrawString(SFont, "with lakesidephoto.example", new Vector2(graphics.GraphicsDevice.Viewport.Width / 10, graphics.GraphicsDevice.Viewport.Height / 4 + 170), Color.White);
                    spriteBatch.DrawString(SFont, "Special thanks to the App Hub community and all of their imput", new Vector2(graphics.GraphicsDevice.Viewport.Width / 10, graphics.GraphicsDevice.Viewport.Height / 4 + 205), Color.White);
                    spriteBatch.DrawString(SFont, "Press A... Next Page", new Vector2(graphics.GraphicsDevice.Viewport.Width / 10, graphics.GraphicsDevice.Viewport.Height / 4 +265), Color.White);
                    spriteBatch.Draw(Momlogo, recmom, Color.White);
                }
                else
                {
                    spriteBatch.Draw(flogo, recflogo, Color.White);
                    spriteBatch.DrawString(Large, "COMING SOON...", new Vector2(safezone.Width / 2+safezone.Height/5, safezone.Height / 2+safezone.Height/10), Color.LimeGreen);
                }
                spriteBatch.End();
            }
            // Quit prompt. In trial mode two extra lines above menu 7 remind the player to
            // purchase. The text sits 15 pixels lower on a 480-line display.
            if (screen == 7)
            {
                spriteBatch.Begin();
                GraphicsDevice.Clear(Color.CornflowerBlue);
                spriteBatch.Draw(bg, safezone, Color.Black);
                spriteBatch.Draw(Tit, titrec, Color.White);
                if (Guide.IsTrialMode)
                {
                    if (GraphicsDevice.DisplayMode.Height == 480)
                    {
                        spriteBatch.DrawString(Large, "Are you sure you want to leave?", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 60), Color.DarkKhaki);
                        spriteBatch.DrawString(Large, "Don't forget to purchase", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 130), Color.DarkKhaki);
                        spriteBatch.DrawString(Large, "the full game", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 165), Color.DarkKhaki);
                    }
                    else
                    {
                        spriteBatch.DrawString(Large, "Are you sure you want to leave?", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 45), Color.DarkKhaki);
                        spriteBatch.DrawString(Large, "Don't forget to purchase", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 115), Color.DarkKhaki);
                        spriteBatch.DrawString(Large, "the full game", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 150), Color.DarkKhaki);
                    }
                } else
                {
                    if (GraphicsDevice.DisplayMode.Height == 480)
                    {
                        spriteBatch.DrawString(Large, "Are you sure you want to leave?", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 60), Color.DarkKhaki);
                    }
                    else
                    {
                        spriteBatch.DrawString(Large, "Are you sure you want to leave?", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 45), Color.DarkKhaki);
                    }
                    
                }
                Menu[menuscreen].Draw(spriteBatch);
                spriteBatch.End();

            }
            // Sign-in prompt for purchase, shown with menu 6. The 480-line layout shows three
            // lines and leaves out the question line that the other layout adds.
            if (screen == 8)
            {
                spriteBatch.Begin();
                GraphicsDevice.Clear(Color.CornflowerBlue);
                spriteBatch.Draw(bg, safezone, Color.Black);
                spriteBatch.Draw(Tit, titrec, Color.White);
                if (GraphicsDevice.DisplayMode.Height == 480)
                {
                spriteBatch.DrawString(Large, "In order to purchase game", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 60), Color.DarkKhaki);
                spriteBatch.DrawString(Large, "You must log on with a valid", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 95), Color.DarkKhaki);
                spriteBatch.DrawString(Large, "XBox live account", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 130), Color.DarkKhaki);
                Menu[menuscreen].Draw(spriteBatch);
                }
                else
                {
                    spriteBatch.DrawString(Large, "In order to purchase game", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 45), Color.DarkKhaki);
                    spriteBatch.DrawString(Large, "You must log on with a valid", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 80), Color.DarkKhaki);
                    spriteBatch.DrawString(Large, "XBox live account.", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 115), Color.DarkKhaki);
                    spriteBatch.DrawString(Large, "Do you want to log in now?", new Vector2(safezone.Width / 2 - 8, safezone.Height - safezone.Height / 5 + 150), Color.DarkKhaki);
                    Menu[menuscreen].Draw(spriteBatch);
                }
                spriteBatch.End();

            }
            base.Draw(gameTime);
        }
    }
}
