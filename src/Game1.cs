/*
 * Runs the game loop for a fixed 1280×720 screen. Initialize builds the managers and links them to
 * each other. LoadContent fills them with art, fonts and sounds and then applies the save file.
 * Each Update turns pad and keyboard into held and just-pressed flags, runs the input handler for
 * the current GameState, then calls Logic.run. Most handlers don't change the game directly: they
 * set request flags on Logic or ObjMgr (StartLevel, Touch_Pause, Select_Units and others) for
 * Logic.run, which comes after them, to act on. Draw renders the running level into an off-screen
 * target, so its last picture can stay frozen behind the pause and screen-adjustment views.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rogue_AI
{
    /// <summary>
    /// The main class: creates and joins the managers, loads the content, reads the controller
    /// and draws every screen. Logic_Runnable does the game's own work once per Update.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// The managers are public and assigned once in Initialize, and they hold references to
        /// each other from then on.
        /// </summary>
        public Game_Manager GameMgr;
        public Object_Manager ObjMgr;
        public Heads_Up_Display Hud;
        public Level_Manager LevelMgr;
        public Main_Menu MainMenu;
        public Logic_Runnable Logic;
        public AudioComponent Music_Player;

        /// <summary>
        /// Makes sure Logic.Resume is called once with the first frame's GameTime before Logic.run
        /// ever runs. It also keeps the focus handlers away from Logic until then.
        /// </summary>
        bool Logic_Started;
        /// <summary>
        /// OnActivated receives no GameTime, so it resumes Logic with the time of the most recent
        /// Update.
        /// </summary>
        GameTime Last_GameTime;

        /// <summary>
        /// The controller, or the keyboard standing in for it: Held is what is down this frame,
        /// Pressed what went down this frame. Thumbs_X/Y latch the left stick so one push is one
        /// step in the menus.
        /// </summary>
        public GamePadBools Held = new GamePadBools(), Pressed = new GamePadBools();
        Vector2 Stick_Left, Stick_Right;

        // In-game controls that last from press to release
        bool Placing, Selecting;

        // The world of the running level, kept to show frozen under the pause menu
        RenderTarget2D Level_Frame;
        /// <summary>
        /// Level_Was_Started holds last frame's ObjMgr.Level_Started, so Draw can spot the first
        /// frame of a level. Fade_In_Game is frozen while a fade runs, so it records whether the
        /// level was running when that fade began.
        /// </summary>
        bool Level_Was_Started, Fade_In_Game;

        // Pause menu
        public int Paused_Item;
        /// <summary>
        /// While true, the pause screen shows only the tutorial picture and A or B closes it.
        /// </summary>
        public bool Show_Paused_Tutorial;
        /// <summary>
        /// Positions are hard-wired elsewhere: Update_Paused acts on 0–5 by number, and Draw_Paused
        /// appends On/Off to entry 2 and the volume to entry 3. Reordering this array means
        /// changing both.
        /// </summary>
        static readonly string[] Paused_Items = { "Resume", "Tutorial", "Building Descriptions", "Music Volume", "Screen Adjustment", "Quit to Menu" };
        /// <summary>
        /// Left, Right, Top and Bottom as they stood on entering screen adjustment, in the order
        /// Set_Sides takes them when B cancels.
        /// </summary>
        int[] Old_Sides;

        /// <summary>
        /// The saved progress and options; a test may point it elsewhere before the game starts.
        /// </summary>
        public static string Save_File = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rogue_AI", "SaveGame.xml");
        /// <summary>
        /// Copy of LevelsCompleted as last written or read. Update compares against it every frame,
        /// so it must be non-null before the first Update; Load_Game always sets it.
        /// </summary>
        bool[] Saved_Levels;

        /// <summary>
        /// The back buffer size matches the 1280×720 passed to every manager and the 640,360 centre
        /// used by Draw_Centred.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // Added to Components so it is updated through base.Update along with the game.
            Music_Player = new AudioComponent(this);
            Components.Add(Music_Player);

            GameMgr = new Game_Manager();
            ObjMgr = new Object_Manager(1280, 720);
            Hud = new Heads_Up_Display(1280, 720);
            LevelMgr = new Level_Manager(1280, 720);
            MainMenu = new Main_Menu(1280, 720);
            Logic = new Logic_Runnable();

            // The managers reach one another only through these fields. All are assigned here,
            // before base.Initialize runs LoadContent and before any Update can use them.
            ObjMgr.GameMgr = GameMgr;
            ObjMgr.LevelMgr = LevelMgr;
            ObjMgr.Hud = Hud;
            ObjMgr.MainMenu = MainMenu;
            ObjMgr.Content = Content;
            ObjMgr.Music_Player = Music_Player;
            Hud.ObjMgr = ObjMgr;
            Hud.LevelMgr = LevelMgr;
            Hud.Logic = Logic;
            LevelMgr.Hud = Hud;
            LevelMgr.ObjMgr = ObjMgr;
            // The level manager works on the Resources object held by ObjMgr rather than a
            // separate one.
            LevelMgr.Resources = ObjMgr.Resources;
            MainMenu.ObjMgr = ObjMgr;
            MainMenu.LevelMgr = LevelMgr;
            MainMenu.Logic = Logic;
            Logic.setData(ObjMgr, Hud, LevelMgr, MainMenu, ObjMgr.Resources);
            Logic.GameMgr = GameMgr;

            // The first menu frames show the intro, which Update_Menu dismisses on A, B or Start.
            MainMenu.Show_Intro = true;

            // base.Initialize calls LoadContent, so the wiring above is in place when assets are
            // assigned.
            base.Initialize();
        }

        /// <summary>
        /// Asset names are relative to the "Art" folder under Content. ContentManager returns the
        /// same instance when a name is loaded again.
        /// </summary>
        Texture2D Tex(string Name)
        {
            return Content.Load<Texture2D>("Art/" + Name);
        }

        SoundEffect Snd(string Name)
        {
            return Content.Load<SoundEffect>("Sound/" + Name);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            #region Object_Manager
            ObjMgr.Tex_Black = Tex("Misc/Black");
            ObjMgr.Stars = Tex("Space/Stars");
            ObjMgr.Tex_Fighter = Tex("Ships/Fighter");
            ObjMgr.Tex_Fighter_Laser = Tex("Ships/Fighter_Laser");
            ObjMgr.Tex_Raider = Tex("Ships/Raider");
            ObjMgr.Tex_Raider_Laser = Tex("Ships/Raider_Laser");
            ObjMgr.Tex_Bomber = Tex("Ships/Bomber");
            ObjMgr.Tex_Cruiser_Sm = Tex("Ships/Cruiser_Sm");
            ObjMgr.Tex_Cruiser_Lg = Tex("Ships/Cruiser_Lg");
            ObjMgr.Tex_Carrier = Tex("Ships/Carrier");
            ObjMgr.Tex_Kamikaze_1 = Tex("Ships/Kamikaze_1");
            ObjMgr.Tex_Kamikaze_2 = Tex("Ships/Kamikaze_2");
            ObjMgr.Tex_Missile = Tex("Ships/Missile");
            ObjMgr.Tex_B_Solar = Tex("Buildings/Solar");
            ObjMgr.Tex_B_Energy_Node = Tex("Buildings/Energy_Node");
            ObjMgr.Tex_B_Energy_Node_Full = Tex("Buildings/Energy_Node_Full");
            ObjMgr.Tex_B_Miner = Tex("Buildings/Miner");
            ObjMgr.Tex_B_MinerRed = Tex("Buildings/Miner_Red");
            ObjMgr.Tex_B_Repair_Tower = Tex("Buildings/Repair_Tower");
            ObjMgr.Tex_B_Repair_Tower_Laser = Tex("Buildings/Repair_Tower_Laser");
            ObjMgr.Tex_B_Repair_Tower_Laser_End = Tex("Buildings/Repair_Tower_Laser_End");
            ObjMgr.Tex_B_Metal_Maker = Tex("Buildings/Metal_Maker");
            ObjMgr.Tex_B_Storage_Power = Tex("Buildings/Storage_Power");
            ObjMgr.Tex_B_Storage_Minerals = Tex("Buildings/Storage_Minerals");
            ObjMgr.Tex_B_Turret = Tex("Buildings/Turret");
            ObjMgr.Tex_B_Turret_Laser = Tex("Buildings/Turret_Laser");
            ObjMgr.Tex_B_Missile_Launcher = Tex("Buildings/Missile_Launcher");
            ObjMgr.Tex_B_Mine_Chucker = Tex("Buildings/Mine_Chucker");
            ObjMgr.Tex_B_Modifier_Damage = Tex("Buildings/Modifier_Damage");
            ObjMgr.Tex_B_Modifier_Range = Tex("Buildings/Modifier_Range");
            ObjMgr.Tex_B_Modifier_Cooldown = Tex("Buildings/Modifier_Cooldown");
            ObjMgr.Tex_B_Freeze_Ray = Tex("Buildings/Freeze_Ray");
            ObjMgr.Tex_B_Freeze_Ray_Laser_End = Tex("Buildings/Freeze_Ray_Laser_End");
            ObjMgr.Tex_B_Dark_Turret = Tex("Buildings/Dark_Turret");
            ObjMgr.Tex_B_Dark_Turret_Full = Tex("Buildings/Dark_Turret_Full");
            ObjMgr.Tex_B_Dark_Turret_Trail = Tex("Buildings/Dark_Turret_Trail");
            ObjMgr.Tex_SpaceMine = Tex("Buildings/SpaceMine");
            ObjMgr.Tex_Selected_Green = Tex("Buildings/Selected_Green");
            ObjMgr.Tex_Energy_Link = Tex("Buildings/Energy_Link");
            ObjMgr.Tex_Build_Line_Grey = Tex("Buildings/Build_Line_Grey");
            ObjMgr.Tex_Build_Line_Green = Tex("Buildings/Build_Line_Green");
            ObjMgr.Tex_Build_Line_Red = Tex("Buildings/Build_Line_Red");
            ObjMgr.Tex_Build_Line_Orange = Tex("Buildings/Build_Line_Orange");
            ObjMgr.Tex_Build_Line_Teal = Tex("Buildings/Build_Line_Teal");
            ObjMgr.Tex_Mineral_Blue_Sm = Tex("Minerals/Blue_Sm");
            ObjMgr.Tex_Mineral_Blue_Med = Tex("Minerals/Blue_Med");
            ObjMgr.Tex_Mineral_Blue_Lg = Tex("Minerals/Blue_Lg");
            ObjMgr.Tex_Mineral_Rock_Blue = Tex("Minerals/Rock_Blue");
            ObjMgr.Tex_Mineral_Purple_Sm = Tex("Minerals/Purple_Sm");
            ObjMgr.Tex_Mineral_Purple_Med = Tex("Minerals/Purple_Med");
            ObjMgr.Tex_Mineral_Gas = Tex("Minerals/Gas");
            ObjMgr.Tex_Mineral_Gas_Sm = Tex("Minerals/Gas_Sm");
            ObjMgr.Tex_GameOver_Win = Tex("HUD/GameOver_Win");
            ObjMgr.Tex_GameOver_Lose = Tex("HUD/GameOver_Lose");
            ObjMgr.Tex_Paused_Menu_Selection = Tex("HUD/Paused/Menu_Selection");
            ObjMgr.Tex_Paused_Adjustment = Tex("HUD/Paused/Adjustment");
            ObjMgr.Tex_Paused_Tutorial = Tex("HUD/Paused/Tutorial");

            // Each sheet is a grid of square frames: frame size, columns, rows.
            ObjMgr.Animation_Explosion = new SpriteAnimation(64, 4, 4) { Tex = Tex("Animations/Explosion") };
            ObjMgr.Animation_Missile_Explosion = new SpriteAnimation(32, 4, 2) { Tex = Tex("Animations/Missile_Explosion") };
            ObjMgr.Animation_BomberBomb_Explode = new SpriteAnimation(64, 4, 4) { Tex = Tex("Animations/BomberBomb_Explode") };
            ObjMgr.Animation_Bomber_Bomb = new SpriteAnimation(28, 3, 1) { Tex = Tex("Animations/Bomber_Bomb") };
            ObjMgr.Animation_Bomber_Charge = new SpriteAnimation(96, 8, 8) { Tex = Tex("Animations/Bomber_Charge") };
            ObjMgr.Animation_BlackHole = new SpriteAnimation(128, 12, 10) { Tex = Tex("Animations/BlackHole") };
            // The missile animation reuses the ship missile texture rather than loading a second
            // copy.
            ObjMgr.Animation_Missile = new SpriteAnimation(17, 4, 2) { Tex = ObjMgr.Tex_Missile };

            // Sounds_Play tells the sounds apart by reference, so each has its own asset.
            ObjMgr.Snd_Bomb_Explode = Snd("Bomb_Explode");
            ObjMgr.Snd_Bomber_Charge = Snd("Bomber_Charge");
            ObjMgr.Snd_Explosion_2 = Snd("Explosion_2");
            ObjMgr.Snd_Missile_LRM_Launch = Snd("Missile_LRM_Launch");
            ObjMgr.Snd_Missile_SRM_Launch = Snd("Missile_SRM_Launch");
            ObjMgr.Snd_Laser4 = Snd("Laser4");
            ObjMgr.Snd_Error = Snd("Error");
            ObjMgr.Snd_Menu_Select = Snd("Menu_Select");
            ObjMgr.Snd_Menu_Beep = Snd("Menu_Beep");
            ObjMgr.Snd_Campaign_Menu_Grow = Snd("Campaign_Menu_Grow");
            ObjMgr.Snd_Building_Place = Snd("Building_Place");
            ObjMgr.Snd_Building_Complete = Snd("Building_Complete");
            ObjMgr.Snd_Build_Select = Snd("Build_Select");
            ObjMgr.Snd_Build_Upgrade = Snd("Build_Upgrade");
            ObjMgr.Snd_Planet_Teleport = Snd("Planet_Teleport");
            ObjMgr.Snd_Raider_Teleport = Snd("Raider_Teleport");
            ObjMgr.Snd_Objective_Complete = Snd("Objective_Complete");
            ObjMgr.Snd_Objective_Failed = Snd("Objective_Failed");
            ObjMgr.Snd_DarkTurret_Fire = Snd("DarkTurret_Fire");
            ObjMgr.Snd_OhhShit = Snd("OhhShit");
            ObjMgr.Snd_Cat_Launch = Snd("Cat_Launch");
            #endregion

            #region Heads_Up_Display
            Hud.Font_Courier10 = Content.Load<SpriteFont>("Fonts/Courier10");
            Hud.Font_Verdana = Content.Load<SpriteFont>("Fonts/Verdana");
            Hud.Tex_Resources_Border_Top = Tex("HUD/Resources_Border_Top");
            Hud.Tex_Resources_Power_Bar = Tex("HUD/Power_Bar");
            Hud.Tex_Resources_Mineral_Bar = Tex("HUD/Mineral_Bar");
            Hud.Tex_Minimap_Bg = Tex("HUD/Minimap_Bg");
            Hud.Tex_BuildMenu_Bg_Green = Tex("HUD/BuildMenu/Bg_Green");
            Hud.Tex_BuildMenu_Bg_Red = Tex("HUD/BuildMenu/Bg_Red");
            Hud.Tex_BuildMenu_Green = Tex("HUD/BuildMenu/Frame_Green");
            Hud.Tex_BuildMenu_Grey = Tex("HUD/BuildMenu/Frame_Grey");
            Hud.Tex_BuildMenu_Red = Tex("HUD/BuildMenu/Frame_Red");
            Hud.Tex_BuildMenu_Disabled = Tex("HUD/BuildMenu/Frame_Disabled");
            Hud.Tex_BuildMenu_Solar = Tex("HUD/BuildMenu/Solar");
            Hud.Tex_BuildMenu_Energy = Tex("HUD/BuildMenu/Energy");
            Hud.Tex_BuildMenu_Miner = Tex("HUD/BuildMenu/Miner");
            Hud.Tex_BuildMenu_Repair_Tower = Tex("HUD/BuildMenu/Repair_Tower");
            Hud.Tex_BuildMenu_Metal_Maker = Tex("HUD/BuildMenu/Metal_Maker");
            Hud.Tex_BuildMenu_Storage_Power = Tex("HUD/BuildMenu/Storage_Power");
            Hud.Tex_BuildMenu_Storage_Minerals = Tex("HUD/BuildMenu/Storage_Minerals");
            Hud.Tex_BuildMenu_Turret = Tex("HUD/BuildMenu/Turret");
            Hud.Tex_BuildMenu_Missile = Tex("HUD/BuildMenu/Missile");
            Hud.Tex_BuildMenu_Mine_Chucker = Tex("HUD/BuildMenu/Mine_Chucker");
            Hud.Tex_BuildMenu_Modifier_Damage = Tex("HUD/BuildMenu/Modifier_Damage");
            Hud.Tex_BuildMenu_Modifier_Range = Tex("HUD/BuildMenu/Modifier_Range");
            Hud.Tex_BuildMenu_Modifier_Cooldown = Tex("HUD/BuildMenu/Modifier_Cooldown");
            Hud.Tex_BuildMenu_Freeze_Ray = Tex("HUD/BuildMenu/Freeze_Ray");
            Hud.Tex_RightSide_Sell = Tex("HUD/RightSide/Sell");
            Hud.Tex_RightSide_Sell_Mineral = Tex("HUD/RightSide/Sell_Mineral");
            Hud.Tex_RightSide_Convert_LRM = Tex("HUD/RightSide/Convert_LRM");
            Hud.Tex_RightSide_Convert_SRM = Tex("HUD/RightSide/Convert_SRM");
            Hud.Tex_RightSide_FreezeRay = Tex("HUD/RightSide/FreezeRay");
            Hud.Tex_Upgrade_Panel_Bg = Tex("HUD/UpgradePanel/Bg");
            Hud.Tex_Upgrade_Panel_Bg_Sm = Tex("HUD/UpgradePanel/Bg_Sm");
            Hud.Tex_Upgrade_Panel_Damage = Tex("HUD/UpgradePanel/Damage");
            Hud.Tex_Upgrade_Panel_Range = Tex("HUD/UpgradePanel/Range");
            Hud.Tex_Upgrade_Panel_Cooldown = Tex("HUD/UpgradePanel/Cooldown");
            Hud.Tex_Upgrade_Panel_Power = Tex("HUD/UpgradePanel/Power");
            Hud.Tex_Upgrade_Panel_Mineral = Tex("HUD/UpgradePanel/Mineral");
            Hud.Tex_Upgrade_Panel_Solar = Tex("HUD/UpgradePanel/Solar");
            Hud.Tex_Video_Bg = Tex("HUD/Video/Bg");
            Hud.Tex_Video_Logo_RogueAI = Tex("HUD/Video/Logo_RogueAI");
            Hud.Tex_Video_Logo_Human = Tex("HUD/Video/Logo_Human");
            Hud.Tex_Video_Hamster = Tex("HUD/Video/Hamster");
            Hud.Tex_Video_Static1 = Tex("HUD/Video/Static1");
            Hud.Tex_Video_Static2 = Tex("HUD/Video/Static2");
            Hud.Tex_Video_Static3 = Tex("HUD/Video/Static3");
            // Sets the reticle texture. Load_Game calls this again with the same texture after it
            // has applied the saved screen sides.
            Hud.Set_Targeting_Ret(Tex("HUD/Targeting_Ret"));
            #endregion

            #region Main_Menu
            MainMenu.Tex_Bg = Tex("Menu/Bg");
            MainMenu.Tex_Bg1 = Tex("Menu/Bg1");
            MainMenu.Tex_Bg2 = Tex("Menu/Bg2");
            MainMenu.Tex_Bg3 = Tex("Menu/Bg3");
            MainMenu.Tex_Campaign_Map_Sm = Tex("Menu/Campaign_Map_Sm");
            MainMenu.Tex_Campaign_Map_Lg = Tex("Menu/Campaign_Map_Lg");
            MainMenu.Tex_Campaign_Map_Lg_2 = Tex("Menu/Campaign_Map_Lg_2");
            MainMenu.Tex_Campaign_Tab_Human = Tex("Menu/Tab_Human");
            MainMenu.Tex_Campaign_Tab_Hamster = Tex("Menu/Tab_Hamster");
            MainMenu.Tex_List_Selected = Tex("Menu/List_Selected");
            MainMenu.Tex_Campaign_Map_Shade = Tex("Menu/Campaign_Map_Shade");
            MainMenu.Tex_Difficulty1 = Tex("Menu/Difficulty1");
            MainMenu.Tex_Difficulty2 = Tex("Menu/Difficulty2");
            MainMenu.Tex_Difficulty3 = Tex("Menu/Difficulty3");
            MainMenu.Tex_Intro_1 = Tex("Menu/Intro_1");
            MainMenu.Tex_Intro_2 = Tex("Menu/Intro_2");
            MainMenu.Tex_Intro_3 = Tex("Menu/Intro_3");
            MainMenu.Tex_Ending_Human_Text = Tex("Menu/Ending_Human_Text");
            MainMenu.Tex_Ending_Logo = Tex("Menu/Ending_Logo");
            MainMenu.Tex_Ending_1 = Tex("Menu/Ending_1");
            MainMenu.Scroller_Dihydrogen = Tex("Menu/Scroller/Dihydrogen");
            MainMenu.Scroller_Pluto = Tex("Menu/Scroller/Pluto");
            MainMenu.Scroller_DotDotDot = Tex("Menu/Scroller/DotDotDot");
            MainMenu.Scroller_Saturn = Tex("Menu/Scroller/Saturn");
            MainMenu.Scroller_Uranus = Tex("Menu/Scroller/Uranus");
            MainMenu.Scroller_PlanetName = Tex("Menu/Scroller/PlanetName");
            MainMenu.Scroller_Mars = Tex("Menu/Scroller/Mars");
            MainMenu.Scroller_Earth = Tex("Menu/Scroller/Earth");
            MainMenu.Scroller_EdgeOfSpace = Tex("Menu/Scroller/EdgeOfSpace");
            MainMenu.Scroller_DarkSide = Tex("Menu/Scroller/DarkSide");
            MainMenu.Scroller_Medulla = Tex("Menu/Scroller/Medulla");
            MainMenu.Scroller_PurpleFecal = Tex("Menu/Scroller/PurpleFecal");
            MainMenu.Scroller_ShedLove = Tex("Menu/Scroller/ShedLove");
            MainMenu.Scroller_WhatTheF = Tex("Menu/Scroller/WhatTheF");
            MainMenu.Scroller_AlmostCore = Tex("Menu/Scroller/AlmostCore");
            MainMenu.Scroller_Core = Tex("Menu/Scroller/Core");
            #endregion

            // Both flags are raised only after every texture, animation and sound above has been
            // assigned.
            ObjMgr.Textures_Loaded = true;
            MainMenu.Textures_Loaded = true;
            // Same size as the back buffer and drawn at 0,0, so the frozen level covers the whole
            // screen.
            Level_Frame = new RenderTarget2D(GraphicsDevice, 1280, 720);
            // Comes after the asset loads because it reuses Hud.Tex_Targeting_Ret and fills
            // options the HUD and ObjMgr already hold.
            Load_Game();

            // Stop, Pause and Resume in AudioComponent need a current cue.
            ObjMgr.Start_Song_Instantly("MainMenu", 1f);
        }

        /// <summary>
        /// Reads player one's pad and the keyboard for the frame. base.Update runs afterwards, so
        /// components such as the audio player update after the game's own work.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            Update(gameTime, GamePad.GetState(PlayerIndex.One), Keyboard.GetState());
            base.Update(gameTime);
        }

        /// <summary>
        /// One frame of the game with the given controller and keyboard, read into the same flags.
        /// </summary>
        public void Update(GameTime gameTime, GamePadState Pad, KeyboardState Kb)
        {
            // Kept for OnActivated, which has no GameTime of its own.
            Last_GameTime = gameTime;
            if (!Logic_Started)
            {
                // Runs only on the very first frame.
                Logic.Resume(gameTime);
                Logic_Started = true;
            }
            // Input is read before the state handlers, so all of them see this frame's Held and
            // Pressed.
            Read_Input(Pad, Kb);
            // At most one handler runs per frame, chosen by GameMgr.State. Any other state gets no
            // input handling, but Logic.run still runs below.
            if (GameMgr.State == GameState.Main_Menu) Update_Menu();
            else if (GameMgr.State == GameState.Playing) Update_Level();
            else if (GameMgr.State == GameState.Paused) Update_Paused();
            else if (GameMgr.State == GameState.Screen_Adjustment) Update_Screen_Adjustment();
            // Runs every frame in every state, after the handler, so requests set this frame reach
            // the logic now.
            Logic.run(gameTime);
            // Writes the save only when some completed-level flag differs from what was last saved
            // or loaded. Logic marking a level done triggers exactly one write.
            if (!Saved_Levels.SequenceEqual(LevelMgr.LevelsCompleted)) Save_Game();
        }

        // Pause for alt-tab
        protected override void OnDeactivated(object sender, EventArgs args)
        {
            // Skipped until the first Update has resumed Logic.
            if (Logic_Started) Logic.Pause();
            base.OnDeactivated(sender, args);
        }

        // Resume for alt-tab
        protected override void OnActivated(object sender, EventArgs args)
        {
            // Uses the last Update's time, since OnActivated has none.
            if (Logic_Started) Logic.Resume(Last_GameTime);
            base.OnActivated(sender, args);
        }

        #region Input
        static bool Down(ButtonState Button, KeyboardState Kb, Keys Key)
        {
            return Button == ButtonState.Pressed || Kb.IsKeyDown(Key);
        }

        /// <summary>
        /// Builds a -1/0/1 value per axis from four keys, with positive Y meaning up as on a
        /// thumbstick. D+W gives (1,1); A and D together cancel to 0.
        /// </summary>
        static Vector2 Keys_Stick(KeyboardState Kb, Keys Right, Keys Left, Keys Up, Keys Down)
        {
            return new Vector2((Kb.IsKeyDown(Right) ? 1 : 0) - (Kb.IsKeyDown(Left) ? 1 : 0), (Kb.IsKeyDown(Up) ? 1 : 0) - (Kb.IsKeyDown(Down) ? 1 : 0));
        }

        /// <summary>
        /// Rebuilds Held and Pressed for this frame. Pressed holds only the transitions from up to
        /// down since the previous call.
        /// </summary>
        void Read_Input(GamePadState Pad, KeyboardState Kb)
        {
            // Held is replaced by a new object below rather than changed in place, so Last keeps
            // the previous frame's values for the edge checks.
            GamePadBools Last = Held;
            // Stick and keys are added, then clamped. A stick X of 0.8 with D held gives 1.8,
            // clamped to 1.
            Stick_Left = Vector2.Clamp(Pad.ThumbSticks.Left + Keys_Stick(Kb, Keys.D, Keys.A, Keys.W, Keys.S), -Vector2.One, Vector2.One);
            Stick_Right = Vector2.Clamp(Pad.ThumbSticks.Right + Keys_Stick(Kb, Keys.L, Keys.J, Keys.I, Keys.K), -Vector2.One, Vector2.One);
            Held = new GamePadBools();
            Held.Pressed_A = Down(Pad.Buttons.A, Kb, Keys.Enter);
            Held.Pressed_B = Down(Pad.Buttons.B, Kb, Keys.Back);
            Held.Pressed_X = Down(Pad.Buttons.X, Kb, Keys.X);
            Held.Pressed_Y = Down(Pad.Buttons.Y, Kb, Keys.Y);
            Held.Pressed_Start = Down(Pad.Buttons.Start, Kb, Keys.Space);
            Held.Pressed_Back = Down(Pad.Buttons.Back, Kb, Keys.Escape);
            Held.Pressed_Bumper_L = Down(Pad.Buttons.LeftShoulder, Kb, Keys.Q);
            Held.Pressed_Bumper_R = Down(Pad.Buttons.RightShoulder, Kb, Keys.E);
            Held.Pressed_LeftStick = Down(Pad.Buttons.LeftStick, Kb, Keys.F);
            Held.Pressed_RightStick = Down(Pad.Buttons.RightStick, Kb, Keys.R);
            // Triggers count as held past half travel.
            Held.Trigger_Left = Pad.Triggers.Left > 0.5f || Kb.IsKeyDown(Keys.Z);
            Held.Trigger_Right = Pad.Triggers.Right > 0.5f || Kb.IsKeyDown(Keys.C);
            Held.Dpad_U = Down(Pad.DPad.Up, Kb, Keys.Up);
            Held.Dpad_D = Down(Pad.DPad.Down, Kb, Keys.Down);
            Held.Dpad_L = Down(Pad.DPad.Left, Kb, Keys.Left);
            Held.Dpad_R = Down(Pad.DPad.Right, Kb, Keys.Right);
            // The left stick counts as "pushed" on an axis past 0.5 either way. Only the change
            // from unpushed to pushed becomes a Pressed edge.
            Held.Thumbs_X = Math.Abs(Stick_Left.X) > 0.5f;
            Held.Thumbs_Y = Math.Abs(Stick_Left.Y) > 0.5f;

            Pressed = new GamePadBools();
            Pressed.Pressed_A = Held.Pressed_A && !Last.Pressed_A;
            Pressed.Pressed_B = Held.Pressed_B && !Last.Pressed_B;
            Pressed.Pressed_X = Held.Pressed_X && !Last.Pressed_X;
            Pressed.Pressed_Y = Held.Pressed_Y && !Last.Pressed_Y;
            Pressed.Pressed_Start = Held.Pressed_Start && !Last.Pressed_Start;
            Pressed.Pressed_Back = Held.Pressed_Back && !Last.Pressed_Back;
            Pressed.Pressed_Bumper_L = Held.Pressed_Bumper_L && !Last.Pressed_Bumper_L;
            Pressed.Pressed_Bumper_R = Held.Pressed_Bumper_R && !Last.Pressed_Bumper_R;
            Pressed.Pressed_LeftStick = Held.Pressed_LeftStick && !Last.Pressed_LeftStick;
            Pressed.Pressed_RightStick = Held.Pressed_RightStick && !Last.Pressed_RightStick;
            Pressed.Trigger_Left = Held.Trigger_Left && !Last.Trigger_Left;
            Pressed.Trigger_Right = Held.Trigger_Right && !Last.Trigger_Right;
            Pressed.Thumbs_X = Held.Thumbs_X && !Last.Thumbs_X;
            Pressed.Thumbs_Y = Held.Thumbs_Y && !Last.Thumbs_Y;
            // In the menus the stick's first push counts as the matching D-pad direction; in a level it only moves the reticle.
            bool Menu = GameMgr.State != GameState.Playing;
            // && binds tighter than ||. In a menu, moving the stick from rest to Y 0.9 gives one
            // Dpad_U press; holding it there gives no more until the stick drops back under 0.5.
            Pressed.Dpad_U = Held.Dpad_U && !Last.Dpad_U || Menu && Pressed.Thumbs_Y && Stick_Left.Y > 0;
            Pressed.Dpad_D = Held.Dpad_D && !Last.Dpad_D || Menu && Pressed.Thumbs_Y && Stick_Left.Y < 0;
            Pressed.Dpad_L = Held.Dpad_L && !Last.Dpad_L || Menu && Pressed.Thumbs_X && Stick_Left.X < 0;
            Pressed.Dpad_R = Held.Dpad_R && !Last.Dpad_R || Menu && Pressed.Thumbs_X && Stick_Left.X > 0;
        }

        /// <summary>
        /// Menu input, in priority order: the intro, the hamster ending, then the main menu,
        /// campaign map or difficulty choice according to MainMenu.MenuState.
        /// </summary>
        void Update_Menu()
        {
            // While the intro shows, every other menu input is ignored.
            if (MainMenu.Show_Intro)
            {
                if (Pressed.Pressed_A || Pressed.Pressed_B || Pressed.Pressed_Start)
                {
                    MainMenu.Show_Intro = false;
                    // The intro's fade value goes back to 0 when it is dismissed.
                    MainMenu.Intro_Fade = 0;
                }
                return;
            }
            // The hamster ending never clears itself.
            if (MainMenu.Show_Hamster_Ending)
            {
                if (Pressed.Pressed_A || Pressed.Pressed_Start)
                {
                    MainMenu.Show_Hamster_Ending = false;
                    MainMenu.Show_Campaign_Map();
                }
                return;
            }
            // No menu input while the human ending shows, the menu is inactive, a level is running
            // or fading, or a start request is still pending. The last stops a second Accept from
            // requesting another level before the logic acts.
            if (MainMenu.Show_Human_Ending || !MainMenu.Active || ObjMgr.Level_Started || ObjMgr.Level_Fading || Logic.StartLevel) return;

            bool Accept = Pressed.Pressed_A || Pressed.Pressed_Start;
            switch (MainMenu.MenuState)
            {
                // Left and right move along the items. Item 1 opens the campaign map, item 2 the
                // Survival difficulty choice, and item 3 starts level 99 at once with no
                // difficulty step.
                case Menu_State.Main:
                    if (Pressed.Dpad_L) MainMenu.Change_Menu_Item_Selected(true);
                    if (Pressed.Dpad_R) MainMenu.Change_Menu_Item_Selected(false);
                    if (Accept && MainMenu.Menu_Item_Selected == 1)
                    {
                        MainMenu.Show_Campaign_Map();
                        ObjMgr.Sounds_Play(ObjMgr.Snd_Campaign_Menu_Grow);
                    }
                    else if (Accept && MainMenu.Menu_Item_Selected == 2)
                    {
                        MainMenu.ShowDifficulty();
                        MainMenu.MenuState = Menu_State.Survival;
                    }
                    else if (Accept && MainMenu.Menu_Item_Selected == 3) Start_Level(99);
                    else if (Pressed.Pressed_Back) Exit();
                    break;
                case Menu_State.Campaign:
                    // Input is ignored until the map scale is exactly 1.0, for example while the
                    // map is still growing.
                    if (MainMenu.Campaign_Map_Scale != 1.0f) break;
                    if (Pressed.Dpad_D) MainMenu.Change_Level_Selected(true);
                    if (Pressed.Dpad_U) MainMenu.Change_Level_Selected(false);
                    if (Pressed.Pressed_Bumper_L && MainMenu.Campaign_Selected != 0) MainMenu.Change_Campaign(0);
                    // Campaign 8 opens only once LevelsCompleted[8] is set; otherwise the bumper
                    // plays the error sound.
                    if (Pressed.Pressed_Bumper_R && MainMenu.Campaign_Selected != 8)
                    {
                        if (LevelMgr.LevelsCompleted[8]) MainMenu.Change_Campaign(8);
                        else ObjMgr.Sounds_Play(ObjMgr.Snd_Error);
                    }
                    if (Accept) MainMenu.ShowDifficulty();
                    else if (Pressed.Pressed_B) MainMenu.Hide_Campaign_Map();
                    break;
                // Every other state is a difficulty choice. Survival starts level 98 and anything
                // else starts the selected campaign level, while B goes back to Main from Survival
                // and to Campaign from the rest.
                default:
                    if (Pressed.Dpad_U) MainMenu.Change_Menu_Difficulty_Selected(true);
                    if (Pressed.Dpad_D) MainMenu.Change_Menu_Difficulty_Selected(false);
                    if (Accept)
                    {
                        // The difficulty is set before the start request, which Logic picks up in
                        // the same frame.
                        LevelMgr.Set_Difficulty(MainMenu.Menu_Difficulty_Selected);
                        Start_Level(MainMenu.MenuState == Menu_State.Survival ? 98 : MainMenu.Level_Selected);
                    }
                    else if (Pressed.Pressed_B)
                    {
                        MainMenu.Show_Difficulty = false;
                        MainMenu.MenuState = MainMenu.MenuState == Menu_State.Survival ? Menu_State.Main : Menu_State.Campaign;
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks the logic to start a level, leaving behind any placement, selection or control
        /// flag of the level played before.
        /// </summary>
        void Start_Level(int Level)
        {
            // The ghost's own building flag is cleared before the reference to it is dropped.
            if (ObjMgr.Prep_Building != null) ObjMgr.Prep_Building.Currently_Building = false;
            ObjMgr.Prep_Building = null;
            ObjMgr.Currently_Building = ObjMgr.Prep_Ready = ObjMgr.Prep_Finish_Building_Flag = ObjMgr.Prep_Freeze = false;
            ObjMgr.Clear_Build_Lines();
            ObjMgr.Selections = 0;
            Hud.Show_Convert_LRM = Hud.Show_Convert_SRM = false;
            Hud.Targeting_Ret_Color = Color.White;
            // Pending sell or select requests from the previous level are cancelled so none fires
            // in the new one.
            Logic.Sell_Selected_Units = Logic.Sell_Empty_Miners = Logic.Select_Units = Logic.Select_Units_OnScreen = false;
            // A trigger or A held across the change of level is not later read as a release that
            // places or selects.
            Placing = Selecting = false;

            // Logic reads both: the level number must be in place when StartLevel is seen.
            Logic.Level = Level;
            Logic.StartLevel = true;
        }

        void Update_Level()
        {
            // No level input until the level has started and its fade has ended.
            if (!ObjMgr.Level_Started || ObjMgr.Level_Fading) return;
            // Start opens the pause on its first entry and ends handling for this frame. It is
            // checked before Lock_Controls, so pausing still works while controls are locked.
            if (Pressed.Pressed_Start)
            {
                Paused_Item = 0;
                Logic.Touch_Pause = true;
                return;
            }
            if (LevelMgr.Lock_Controls) return;

            // Reticle and view, in screen coordinates
            Hud.Targeting_Ret_Pos += new Vector2(Stick_Left.X, -Stick_Left.Y) * Hud.Targeting_Ret_Speed;
            // Stick Y is negated because screen Y grows downward. The reticle is then kept inside
            // the HUD's side margins: with the stick full up, it moves up Targeting_Ret_Speed
            // pixels a frame until it reaches Side_Top.
            Hud.Targeting_Ret_Pos = Vector2.Clamp(Hud.Targeting_Ret_Pos, new Vector2(Hud.Side_Left, Hud.Side_Top), new Vector2(Hud.Side_Right, Hud.Side_Bottom));
            // The view moves only while the right stick is off centre, and Cap_View is applied
            // after every move.
            if (Stick_Right != Vector2.Zero)
            {
                ObjMgr.Update_PlayerPos(ObjMgr.PlayerPos + new Vector2(Stick_Right.X, -Stick_Right.Y) * Hud.View_Speed);
                ObjMgr.Cap_View();
            }
            Vector2 Ret = Hud.Targeting_Ret_Pos;

            // Build bar
            int Bar = Hud.Build_Bar_On_Weapons ? 7 : 0;
            // Cycles within the seven entries starting at Bar, and L adds 6 rather than
            // subtracting 1 to keep the operand non-negative. With Bar 0: entry 6 plus R gives
            // (6+1)%7 = 0, and entry 0 plus L gives (0+6)%7 = 6.
            if (Pressed.Pressed_Bumper_R) Hud.Active_Building = (Building_Type)(Bar + ((int)Hud.Active_Building - Bar + 1) % 7);
            if (Pressed.Pressed_Bumper_L) Hud.Active_Building = (Building_Type)(Bar + ((int)Hud.Active_Building - Bar + 6) % 7);
            // The left trigger switches the bar between its two sets, which changes Bar from the
            // next frame on.
            if (Pressed.Trigger_Left) Hud.Swap_BuildMenu();

            // Placing: press creates the ghost, holding moves it, release builds it
            if (Pressed.Trigger_Right)
            {
                // Placing begins only if the selected type is active and minerals cover its build
                // cost. Otherwise the error sound plays, Placing stays false, and holding and
                // releasing the trigger do nothing.
                if (Hud.Buildings_Active.Is_Active(Hud.Active_Building) && ObjMgr.Resources.Minerals >= Building.Get_Build_Cost(Hud.Active_Building))
                {
                    // The ghost is created at the reticle's screen position.
                    ObjMgr.Prep_TouchX = Ret.X;
                    ObjMgr.Prep_TouchY = Ret.Y;
                    ObjMgr.Prep_Create_Building();
                    Placing = true;
                }
                else ObjMgr.Sounds_Play(ObjMgr.Snd_Error);
            }
            else if (Placing && Held.Trigger_Right)
            {
                // While the trigger stays held, the ghost follows the reticle.
                ObjMgr.Prep_TouchX = Ret.X;
                ObjMgr.Prep_TouchY = Ret.Y;
            }
            else if (Placing)
            {
                // On release this only raises the finish flag; whatever reads
                // Prep_Finish_Building_Flag does the building.
                ObjMgr.Prep_Finish_Building_Flag = true;
                Placing = false;
            }

            // Tutorial pages 5 and 8 are advanced by the level itself.
            if (ObjMgr.Tutorial_Active && Pressed.Pressed_A && ObjMgr.Current_Tutorial != 5 && ObjMgr.Current_Tutorial != 8)
            {
                // A press used to turn a tutorial page does not also start a selection box,
                // because the branches below are else-ifs. Going past Total_Tutorials closes the
                // tutorial.
                ObjMgr.Current_Tutorial++;
                if (ObjMgr.Current_Tutorial > ObjMgr.Total_Tutorials) ObjMgr.Tutorial_Active = false;
            }
            // Selecting: press starts the box, holding drags it, release selects
            else if (Pressed.Pressed_A)
            {
                // The box starts at the reticle on the frame A goes down.
                ObjMgr.SelectionBox.Start(Ret.X, Ret.Y);
                Selecting = true;
            }
            else if (Selecting && Held.Pressed_A)
            {
                // The box's end corner is where the reticle stood last frame.
                ObjMgr.SelectionBox.Update(Ret.X - ObjMgr.SelectionBox.EndX, Ret.Y - ObjMgr.SelectionBox.EndY);
            }
            else if (Selecting)
            {
                // On release the logic is asked to select whatever lies in the box.
                Logic.Select_Units = true;
                Selecting = false;
            }
            // Clicking the left stick asks the logic to select units on screen.
            if (Pressed.Pressed_LeftStick) Logic.Select_Units_OnScreen = true;

            // With something selected, D-pad left, up and right request upgrades 1, 2 and 3.
            if (ObjMgr.Selections > 0)
            {
                if (Pressed.Dpad_L) ObjMgr.Upgrade_Selected_Unit(1);
                if (Pressed.Dpad_U) ObjMgr.Upgrade_Selected_Unit(2);
                if (Pressed.Dpad_R) ObjMgr.Upgrade_Selected_Unit(3);
            }
            // D-pad down converts only while the HUD offers a conversion either way.
            if (Pressed.Dpad_D && (Hud.Show_Convert_LRM || Hud.Show_Convert_SRM)) ObjMgr.Convert_Missile_Launchers();
            // X requests a sale, and the logic decides what is sold.
            if (Pressed.Pressed_X) Logic.Sell_Selected_Units = true;
            if (Pressed.Pressed_RightStick && Hud.Show_Sell_Mineral) Logic.Sell_Empty_Miners = true;
            // The freeze ray is aimed at the reticle and only while the HUD shows that option.
            if (Pressed.Pressed_Y && Hud.Show_FreezeRay) ObjMgr.Freeze_Ray_Prep(Ret.X, Ret.Y);
        }

        /// <summary>
        /// Pause-menu input. An open tutorial picture takes the input first, then Start or B
        /// resumes, then the cursor and the selected entry are handled.
        /// </summary>
        void Update_Paused()
        {
            if (Show_Paused_Tutorial)
            {
                if (Pressed.Pressed_A || Pressed.Pressed_B) Show_Paused_Tutorial = false;
                return;
            }
            if (Pressed.Pressed_Start || Pressed.Pressed_B)
            {
                Logic.Touch_Resume = true;
                return;
            }
            // The cursor stops at the first and last entries instead of wrapping.
            if (Pressed.Dpad_U) Paused_Item = Math.Max(Paused_Item - 1, 0);
            if (Pressed.Dpad_D) Paused_Item = Math.Min(Paused_Item + 1, Paused_Items.Length - 1);
            // On the volume entry, left and right change the global music volume by 0.1 and save
            // at once. A does nothing on this entry.
            if (Paused_Item == 3 && (Pressed.Dpad_L || Pressed.Dpad_R))
            {
                ObjMgr.Song_Adjust_GlobalVolume(Pressed.Dpad_L ? -0.1f : 0.1f);
                Save_Game();
            }
            // Everything below acts only on the frame A is pressed.
            if (!Pressed.Pressed_A) return;
            switch (Paused_Item)
            {
                case 0: Logic.Touch_Resume = true; break;
                case 1: Show_Paused_Tutorial = true; break;
                case 2:
                    Hud.Paused_Options_BuildDesc_On = !Hud.Paused_Options_BuildDesc_On;
                    Save_Game();
                    break;
                case 4:
                    // Snapshot for cancel, then the state change hands the input to
                    // Update_Screen_Adjustment from the next frame.
                    Old_Sides = new int[] { Hud.Side_Left, Hud.Side_Right, Hud.Side_Top, Hud.Side_Bottom };
                    GameMgr.State = GameState.Screen_Adjustment;
                    break;
                // Quitting is a request to the logic, like resume and pause.
                case 5: Logic.Touch_Abort = true; break;
            }
        }

        /// <summary>
        /// Right/Down move the sides in, Left/Up out, each side inset by 0 to 10% of the screen.
        /// </summary>
        void Update_Screen_Adjustment()
        {
            // Uses Held, so a side keeps moving one pixel a frame while the D-pad is held or the
            // stick is past 0.5.
            int X = (Held.Dpad_R || Stick_Left.X > 0.5f ? 1 : 0) - (Held.Dpad_L || Stick_Left.X < -0.5f ? 1 : 0);
            int Y = (Held.Dpad_D || Stick_Left.Y < -0.5f ? 1 : 0) - (Held.Dpad_U || Stick_Left.Y > 0.5f ? 1 : 0);
            // Turns the wanted step into the step still allowed. With Side_Left at 128 and right
            // held, Clamp(129, 0, 128) − 128 gives X = 0 and nothing moves.
            X = MathHelper.Clamp(Hud.Side_Left + X, 0, 128) - Hud.Side_Left;
            Y = MathHelper.Clamp(Hud.Side_Top + Y, 0, 72) - Hud.Side_Top;
            // Left and right move by opposite amounts, and so do top and bottom, so the screen
            // shrinks or grows evenly.
            if (X != 0 || Y != 0) Hud.Adjust_Sides(X, -X, Y, -Y);
            // A keeps and saves the new sides; B restores the snapshot and writes nothing.
            if (Pressed.Pressed_A)
            {
                Save_Game();
                GameMgr.State = GameState.Paused;
            }
            else if (Pressed.Pressed_B)
            {
                Hud.Set_Sides(Old_Sides[0], Old_Sides[1], Old_Sides[2], Old_Sides[3]);
                GameMgr.State = GameState.Paused;
            }
        }
        #endregion

        #region Saved progress and options
        /// <summary>
        /// Writes progress and options as XML, creating the folder if needed and replacing any
        /// earlier file. It then records the saved level flags so Update stops seeing a difference.
        /// </summary>
        void Save_Game()
        {
            SaveGameData Data = new SaveGameData();
            Data.Save_Version = 1;
            // A copy, so later changes to LevelsCompleted show up as a difference from
            // Saved_Levels.
            Data.LevelsCompleted = (bool[])LevelMgr.LevelsCompleted.Clone();
            Data.Side_Left = Hud.Side_Left;
            Data.Side_Right = Hud.Side_Right;
            Data.Side_Top = Hud.Side_Top;
            Data.Side_Bottom = Hud.Side_Bottom;
            Data.Paused_Options_BuildDesc_On = Hud.Paused_Options_BuildDesc_On;
            Data.Global_Music_Volume = ObjMgr.Global_Music_Volume;
            Directory.CreateDirectory(Path.GetDirectoryName(Save_File));
            using (FileStream Stream = File.Create(Save_File))
                new XmlSerializer(typeof(SaveGameData)).Serialize(Stream, Data);
            Saved_Levels = Data.LevelsCompleted;
        }

        /// <summary>
        /// No file, or one that can't be read, leaves the defaults the classes hold.
        /// </summary>
        void Load_Game()
        {
            // Any exception, such as a missing file or bad XML, is caught below and leaves the
            // defaults in place.
            try
            {
                SaveGameData Data;
                using (FileStream Stream = File.OpenRead(Save_File))
                    Data = (SaveGameData)new XmlSerializer(typeof(SaveGameData)).Deserialize(Stream);
                // Copies as many flags as LevelsCompleted holds. A shorter saved array throws, and
                // the catch then skips every setting after this line as well.
                Array.Copy(Data.LevelsCompleted, LevelMgr.LevelsCompleted, LevelMgr.LevelsCompleted.Length);
                Hud.Set_Sides(Data.Side_Left, Data.Side_Right, Data.Side_Top, Data.Side_Bottom);
                // Re-applies the reticle with the texture loaded earlier, after the new sides are
                // set.
                Hud.Set_Targeting_Ret(Hud.Tex_Targeting_Ret);
                Hud.Paused_Options_BuildDesc_On = Data.Paused_Options_BuildDesc_On;
                ObjMgr.Global_Music_Volume = Data.Global_Music_Volume;
            }
            catch (Exception) { }
            // Runs whether or not loading worked, so Saved_Levels matches LevelsCompleted and no
            // save is written until a level flag changes.
            Saved_Levels = (bool[])LevelMgr.LevelsCompleted.Clone();
        }
        #endregion

        /// <summary>
        /// Renders the world into Level_Frame only while a level runs unfrozen. Then it draws the
        /// menu or that frame with the HUD, pause menu or adjustment view on top, and the fade over
        /// everything.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Paused and screen adjustment both freeze the level picture.
            bool Frozen = GameMgr.State == GameState.Paused || GameMgr.State == GameState.Screen_Adjustment;
            bool In_Level = ObjMgr.Level_Started && GameMgr.State != GameState.Main_Menu;
            // On the first frame a level is running, the minimap surface is prepared and marked
            // not ready until its dots are drawn.
            if (ObjMgr.Level_Started && !Level_Was_Started)
            {
                Hud.Minimap_Screen_Prepare(graphics);
                Hud.Minimap_Ready = false;
            }
            Level_Was_Started = ObjMgr.Level_Started;
            // The level background is loaded on demand from the name ObjMgr holds, once per change
            // of the loaded flag.
            if (ObjMgr.Level_Started && !ObjMgr.Tex_Bg_Loaded)
            {
                ObjMgr.Tex_Bg = Content.Load<Texture2D>(ObjMgr.Tex_Bg_Name);
                ObjMgr.Tex_Bg_Loaded = true;
            }
            // The minimap dots are redrawn only when the HUD asks, then marked ready.
            if (Hud.Update_Minimap)
            {
                Hud.Update_Minimap_Dots(ObjMgr.Ships, ObjMgr.Buildings, ObjMgr.Minerals, graphics);
                Hud.Update_Minimap = false;
                Hud.Minimap_Ready = true;
            }

            // The world passes also move the game on (bullets, cats, explosions), so they run
            // once a frame while the level runs, and its last picture stands while frozen.
            if (In_Level && !Frozen)
            {
                // The passes are layers: each draws over the ones before, from background up to
                // explosions.
                GraphicsDevice.SetRenderTarget(Level_Frame);
                GraphicsDevice.Clear(Color.Black);
                spriteBatch.Begin();
                ObjMgr.GLColor = Color.White;
                ObjMgr.Draw(spriteBatch, Draw_Type.Background);
                ObjMgr.Draw(spriteBatch, Draw_Type.Starfield);
                ObjMgr.Draw(spriteBatch, Draw_Type.Planet);
                ObjMgr.Draw(spriteBatch, Draw_Type.Energy_Link);
                ObjMgr.Draw(spriteBatch, Draw_Type.Mineral);
                ObjMgr.Draw(spriteBatch, Draw_Type.Mining_Laser);
                ObjMgr.Draw(spriteBatch, Draw_Type.Building);
                ObjMgr.Draw(spriteBatch, Draw_Type.Fighter);
                ObjMgr.Draw(spriteBatch, Draw_Type.Missile);
                ObjMgr.Draw(spriteBatch, Draw_Type.Cruiser_Missile);
                ObjMgr.Draw(spriteBatch, Draw_Type.Weapon);
                ObjMgr.Draw(spriteBatch, Draw_Type.Explosion);
                spriteBatch.End();
                // Restores the back buffer before the screen is drawn.
                GraphicsDevice.SetRenderTarget(null);
            }

            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            if (GameMgr.State == GameState.Main_Menu) MainMenu.Draw(spriteBatch);
            else if (In_Level)
            {
                // The world picture is this frame's while running and the last one made while
                // frozen.
                spriteBatch.Draw(Level_Frame, Vector2.Zero, Color.White);
                if (!Frozen)
                {
                    Hud.Draw(spriteBatch, ObjMgr.Resources);
                    Hud.Draw_Textbox(spriteBatch);
                    if (ObjMgr.Tutorial_Active) ObjMgr.Draw_Tutorial(spriteBatch);
                    if (LevelMgr.GameOver) ObjMgr.Draw_GameOver(spriteBatch);
                }
                else if (GameMgr.State == GameState.Paused) Draw_Paused();
                else
                {
                    // Screen adjustment shows the HUD so the new margins can be seen, with the
                    // adjustment picture centred on top.
                    Hud.Draw(spriteBatch, ObjMgr.Resources);
                    Draw_Centred(ObjMgr.Tex_Paused_Adjustment);
                }
            }
            // The level-start fade starts the level at its peak; the game-over fade must not.
            if (!ObjMgr.Level_Fading) Fade_In_Game = ObjMgr.Level_Started;
            else if (Fade_In_Game) ObjMgr.Draw_Fade_B(spriteBatch);
            else ObjMgr.Draw_Fade(spriteBatch);
            // Ends the batch that holds the menu, level, overlays and fade.
            spriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Centres on the 1280×720 screen using integer halves, so an odd-sized texture sits half a
        /// pixel left and up.
        /// </summary>
        void Draw_Centred(Texture2D Tex)
        {
            spriteBatch.Draw(Tex, new Vector2(640 - Tex.Width / 2, 360 - Tex.Height / 2), Color.White);
        }

        void Draw_Paused()
        {
            if (Show_Paused_Tutorial)
            {
                Draw_Centred(ObjMgr.Tex_Paused_Tutorial);
                return;
            }
            // Rows start at y 240, centred on the selection bar's width.
            Vector2 Pos = new Vector2(640 - ObjMgr.Tex_Paused_Menu_Selection.Width / 2, 240);
            for (int i = 0; i < Paused_Items.Length; i++)
            {
                string Text = Paused_Items[i];
                if (i == 2) Text += Hud.Paused_Options_BuildDesc_On ? ": On" : ": Off";
                // The volume is shown as a whole number; a volume of 0.7 shows "Music Volume: 7".
                if (i == 3) Text += ": " + (int)Math.Round(ObjMgr.Global_Music_Volume * 10);
                // The highlight bar is drawn under the selected row's text.
                if (i == Paused_Item) spriteBatch.Draw(ObjMgr.Tex_Paused_Menu_Selection, Pos, Color.White);
                spriteBatch.DrawString(Hud.Font_Verdana, Text, Pos + new Vector2(20, 12), Color.White);
                // Rows are spaced by the bar's height plus 10 pixels.
                Pos.Y += ObjMgr.Tex_Paused_Menu_Selection.Height + 10;
            }
        }
    }
}
