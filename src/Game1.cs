using System;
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

        public Game_Manager GameMgr;
        public Object_Manager ObjMgr;
        public Heads_Up_Display Hud;
        public Level_Manager LevelMgr;
        public Main_Menu MainMenu;
        public Logic_Runnable Logic;
        public AudioComponent Music_Player;

        bool Logic_Resumed;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            Music_Player = new AudioComponent(this);
            Components.Add(Music_Player);

            GameMgr = new Game_Manager();
            ObjMgr = new Object_Manager(1280, 720);
            Hud = new Heads_Up_Display(1280, 720);
            LevelMgr = new Level_Manager(1280, 720);
            MainMenu = new Main_Menu(1280, 720);
            Logic = new Logic_Runnable();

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
            LevelMgr.Resources = ObjMgr.Resources;
            MainMenu.ObjMgr = ObjMgr;
            MainMenu.LevelMgr = LevelMgr;
            MainMenu.Logic = Logic;
            Logic.setData(ObjMgr, Hud, LevelMgr, MainMenu, ObjMgr.Resources);
            Logic.GameMgr = GameMgr;

            MainMenu.Show_Intro = true;

            base.Initialize();
        }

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

            ObjMgr.Textures_Loaded = true;
            MainMenu.Textures_Loaded = true;

            // Stop, Pause and Resume in AudioComponent need a current cue.
            ObjMgr.Start_Song_Instantly("MainMenu", 1f);
        }

        protected override void Update(GameTime gameTime)
        {
            Update(gameTime, GamePad.GetState(PlayerIndex.One), Keyboard.GetState());
            base.Update(gameTime);
        }

        /// <summary>
        /// One frame of the game with the given controller and keyboard, read into the same flags.
        /// </summary>
        public void Update(GameTime gameTime, GamePadState Pad, KeyboardState Keys)
        {
            if (!Logic_Resumed)
            {
                Logic.Resume(gameTime);
                Logic_Resumed = true;
            }
            Logic.run(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            if (GameMgr.State == GameState.Main_Menu) MainMenu.Draw(spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
