using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI
{
    public class Object_Manager
    {
        /// <summary>
        /// Start_Level maps this to a background asset name in Tex_Bg_Name: 1 through 6 each pick
        /// one name, and any other value falls back to the same name as 1.
        /// </summary>
        public int BgNum = 1;
        public string Tex_Bg_Name = "";
        /// <summary>
        /// Shared counter for the IDs of ships, buildings, minerals, energy links and cruiser
        /// missiles. Each creator uses the current value and then increments it, and Clear sets it
        /// back to 0, so IDs are unique only within one level. Because ships and cruiser missiles
        /// draw from the same counter, a turret's Target_ID can match at most one of those two
        /// lists.
        /// </summary>
        private int ID;
        /// <summary>
        /// Screen size from the constructor. Starfield tiles are spaced by it, and
        /// Selection_Select_UnitType_OnScreen treats PlayerPos plus this size as the visible area.
        /// </summary>
        private int ViewWidth, ViewHeight;
        /// <summary>
        /// Half the view size, using integer division; Draw_Tutorial centres pages on this point.
        /// </summary>
        private int hViewWidth, hViewHeight;
        public Game_Manager GameMgr;
        public Level_Manager LevelMgr;
        public Heads_Up_Display Hud;
        public Main_Menu MainMenu;
        public ContentManager Content;
        /// <summary>
        /// Maximum distance, in world units, for an energy link or a grey build line; the
        /// constructor sets it to 150.
        /// </summary>
        public int Energy_Link_Range;
        public bool Level_Started;
        /// <summary>
        /// Set by Start_Fade and cleared by Draw_Fade or Draw_Fade_B once the black overlay has
        /// faded back out.
        /// </summary>
        public bool Level_Fading;
        /// <summary>
        /// True from Prep_Finalize_Building until Prep_Finish_Building, while a placement ghost is
        /// being dragged.
        /// </summary>
        public bool Currently_Building;
        public bool Textures_Loaded;
        /// <summary>
        /// PlayerPos is the world point drawn at the screen's top-left corner, and every Draw layer
        /// subtracts it. StarsPos is kept at minus one tenth of PlayerPos, so the starfield scrolls
        /// slower than the world.
        /// </summary>
        public Vector2 PlayerPos = new Vector2(0, 0), StarsPos = new Vector2(0, 0);
        public Texture2D Stars;
        public List<Ship> Ships;
        public List<Building> Buildings;
        public List<Energy_Link> Energy_Links;
        public List<Mineral> Minerals;
        public List<Build_Line> Build_Lines;
        public List<Explosion> Explosions;
        public List<Missile> Missiles;
        public List<Cruiser_Missile> CruiserMissiles;
        public List<SpaceMine> SpaceMines;
        public List<Bomber_Bomb> Bomber_Bombs;
        public List<Cat> Cats;
        public Texture2D Texture_Bg_1;
        public Texture2D Texture_Bg_2;
        public Texture2D Texture_Bg_3;
        public Texture2D Texture_Bg_4;
        public Texture2D Tex_Bg;
        /// <summary>
        /// Draw's Background layer draws Tex_Bg only while this is true.
        /// </summary>
        public bool Tex_Bg_Loaded;
        public Texture2D Tex_Black;
        public bool Tutorial_Loaded;
        public bool Tutorial_Active;
        /// <summary>
        /// One-based page index into the ten tutorial textures. Draw_Tutorial draws nothing when it
        /// lies outside 1 to Total_Tutorials.
        /// </summary>
        public int Current_Tutorial;
        public int Total_Tutorials;
        Texture2D Tex_Tutorial_Intro;
        Texture2D Tex_Tutorial_Screen_Adjustment;
        Texture2D Tex_Tutorial_Tutorial;
        Texture2D Tex_Tutorial_Miners;
        Texture2D Tex_Tutorial_Upgrading;
        Texture2D Tex_Tutorial_Upgrading_Complete;
        Texture2D Tex_Tutorial_Constructing;
        Texture2D Tex_Tutorial_Turret;
        Texture2D Tex_Tutorial_Turret_Complete;
        Texture2D Tex_Tutorial_End;
        public Texture2D Tex_Fighter;
        public Texture2D Tex_Fighter_Laser;
        public Texture2D Tex_Raider;
        public Texture2D Tex_Raider_Laser;
        public Texture2D Tex_Bomber;
        public Texture2D Tex_Destroyer;
        public Texture2D Tex_Cruiser_Sm, Tex_Cruiser_Lg;
        public Texture2D Tex_Carrier;
        public Texture2D Tex_Kamikaze_1, Tex_Kamikaze_2;
        public Texture2D Tex_B_Solar;
        public Texture2D Tex_B_Energy_Node;
        public Texture2D Tex_B_Energy_Node_Full;
        public Texture2D Tex_B_Miner;
        public Texture2D Tex_B_MinerRed;
        public Texture2D Tex_B_Miner_Laser;
        public Texture2D Tex_B_Repair_Tower;
        public Texture2D Tex_B_Repair_Tower_Laser;
        public Texture2D Tex_B_Repair_Tower_Laser_End;
        public Texture2D Tex_B_Metal_Maker;
        public Texture2D Tex_B_Storage_Power;
        public Texture2D Tex_B_Storage_Minerals;
        public Texture2D Tex_B_Turret;
        public Texture2D Tex_B_Turret_Laser;
        public Texture2D Tex_B_Missile_Launcher;
        public Texture2D Tex_B_Mine_Chucker;
        public Texture2D Tex_B_Modifier_Damage;
        public Texture2D Tex_B_Modifier_Range;
        public Texture2D Tex_B_Modifier_Cooldown;
        public Texture2D Tex_B_Freeze_Ray;
        public Texture2D Tex_B_Freeze_Ray_Laser_End;
        public Texture2D Tex_B_Dark_Turret;
        public Texture2D Tex_B_Dark_Turret_Full;
        public Texture2D Tex_B_Dark_Turret_Trail;
        public Texture2D Tex_Mineral_Blue_Lg;
        public Texture2D Tex_Mineral_Blue_Med;
        public Texture2D Tex_Mineral_Blue_Sm;
        public Texture2D Tex_Mineral_Rock_Blue;
        public Texture2D Tex_Mineral_Purple_Med;
        public Texture2D Tex_Mineral_Purple_Sm;
        public Texture2D Tex_Mineral_Gas;
        public Texture2D Tex_Mineral_Gas_Sm;
        public Texture2D Tex_Energy_Link;
        public Texture2D Tex_Energy_Link_Green;
        public Texture2D Tex_Build_Line_Grey;
        public Texture2D Tex_Build_Line_Green;
        public Texture2D Tex_Build_Line_Red;
        public Texture2D Tex_Build_Line_Orange;
        public Texture2D Tex_Build_Line_Teal;
        public Texture2D Tex_Health_Bar;
        public Texture2D Tex_Missile;
        public Texture2D Tex_SpaceMine;
        public int Tex_Missile_Trail;
        public Texture2D Tex_Selected_Green;
        /// <summary>
        /// Count of selected buildings. The selection methods recount it, and Sell_Building lowers
        /// it when a selected building is sold.
        /// </summary>
        public int Selections;
        /// <summary>
        /// Recounted from zero on every Update_Cooldowns call; any value above zero shows the
        /// freeze ray control in the HUD.
        /// </summary>
        public int FreezeRay_NumReady;
        public Texture2D Tex_GameOver_Win;
        public Texture2D Tex_GameOver_Lose;
        public Texture2D Tex_Paused_Tutorial;
        public Texture2D Tex_Paused_Adjustment;
        public Texture2D Tex_Paused_Menu_Selection;
        public Texture2D Tex_Planet;
        public bool Tex_Planet_Loaded;
        public Texture2D Tex_Cat_1;
        public Texture2D Tex_Cat_2;
        public Texture2D Tex_Cat_3;

        public SpriteAnimation Animation_Explosion;
        public SpriteAnimation Animation_BomberBomb_Explode;
        public SpriteAnimation Animation_Bomber_Bomb;
        public SpriteAnimation Animation_Bomber_Charge;
        public SpriteAnimation Animation_Missile;
        public SpriteAnimation Animation_BlackHole;
        public SpriteAnimation Animation_Missile_Explosion;

        /// <summary>
        /// Scratch pitch factor drawn between 0.9 and 1.1. Sounds_Play_Vol_Pitch subtracts 1, so
        /// the sound plays with a pitch offset between -0.1 and 0.1.
        /// </summary>
        private float RandomPitch;

        public AudioComponent Music_Player;
        public SoundEffect Snd_Bomb_Explode;
        public SoundEffect Snd_Bomber_Charge;
        public SoundEffect Snd_Explosion_2;
        public SoundEffect Snd_Missile_SRM_Launch;
        public SoundEffect Snd_Missile_LRM_Launch;
        public SoundEffect Snd_Laser1;
        public SoundEffect Snd_Laser4;
        public SoundEffect Snd_Error;
        public SoundEffect Snd_Tick;
        public SoundEffect Snd_Menu_Select;
        public SoundEffect Snd_Menu_Beep;
        public SoundEffect Snd_Campaign_Menu_Grow;
        public SoundEffect Snd_Campaign_Menu_Shrink;
        public SoundEffect Snd_Campaign_Menu_Change;
        public SoundEffect Snd_Building_Place;
        public SoundEffect Snd_Building_Complete;
        public SoundEffect Snd_Build_Grow;
        public SoundEffect Snd_Build_Shrink;
        public SoundEffect Snd_Build_Select;
        public SoundEffect Snd_Build_Upgrade;
        public SoundEffect Snd_Planet_Teleport;
        public SoundEffect Snd_Raider_Teleport;
        public SoundEffect Snd_Objective_Complete;
        public SoundEffect Snd_Objective_Failed;
        public SoundEffect Snd_DarkTurret_Fire;
        public SoundEffect Snd_OhhShit;
        public SoundEffect Snd_Cat_Launch;
        /// <summary>
        /// True while Fade_Music is lowering or raising the music; Change_Song sets it.
        /// </summary>
        public bool Music_Fading;
        /// <summary>
        /// False means the current song is fading out, and true means the new one is fading in.
        /// </summary>
        private bool Music_Fading_Direction;
        /// <summary>
        /// Master music level from 0 to 1, moved in steps of 0.1 by Song_Adjust_GlobalVolume; the
        /// other volume calls multiply by it.
        /// </summary>
        public float Global_Music_Volume = 1.0f;
        public string Music_Filename = "";
        private float Music_Volume = 1.0f;

        /// <summary>
        /// One generator shared by every random choice here: speeds, rotations, cooldown jitter,
        /// target picks and spawn picks.
        /// </summary>
        private Random Generic_Rand;

        public Game_Resources Resources;

        public Selection_Box SelectionBox;
        public Dark_Turret DarkTurret;
        public Vector2 PlanetPos;
        public Vector2 DestroyerPos;
        /// <summary>
        /// Frame counter for the planet vanishing sequence in the Planet layer. It runs from 1 to
        /// 170 and is reset to 1 when the sequence ends.
        /// </summary>
        private int Planet_Transision = 1;

        bool Draw_TransColor_DirUp;
        /// <summary>
        /// Pulse level for buildings under construction. The Building layer moves it by 18 per call
        /// between 0 and 255, reversing at each end, and Draw_TransColor_DirUp records the
        /// direction.
        /// </summary>
        int Draw_TransColor = 255;
        /// <summary>
        /// Beam opacity, worked out per beam by Draw_Building_Laser and Draw_Fighter_Laser.
        /// </summary>
        int Draw_Laser_TransColor = 255;
        public Vector2 Prep_Freeze_Pos = new Vector2();
        float RotationTick = 1f;
        /// <summary>
        /// (π/2)/90 equals π/180, so multiplying by it turns degrees into radians; the carrier
        /// launch drawing uses it on the launch rotations.
        /// </summary>
        float DrawFromOldRot = (MathHelper.PiOver2 / 90);
        float HALF_PI = MathHelper.PiOver2;
        float HALF_PI_TIMES_3 = MathHelper.PiOver2 * 3;
        float DrawX;
        float DrawY;
        /// <summary>
        /// Overlay strength for Draw_Fade and Draw_Fade_B, from 0 to about 1.1. Draw_Fade_Dir false
        /// means it is rising and true means it is falling.
        /// </summary>
        float Draw_Fade_Alpha;
        bool Draw_Fade_Dir;
        /// <summary>
        /// Shared spin angle for beam end caps, advanced by Update_Cooldowns.
        /// </summary>
        float Generic_Rot = 0f;
        /// <summary>
        /// Scratch references shared by many methods; a method called inside a loop may overwrite
        /// the value the loop is using.
        /// </summary>
        Ship xCurS, xCurShip;
        Building xCurB, xCurB2;
        SpaceMine xCurSM;
        Mineral xCurM;
        Missile xCurMis;
        Cruiser_Missile xCurCMis;
        Cruiser_Missile CurCMissile;
        Cat xCurCat;
        float xfDistance;

        // Draw Vars
        Ship CurShip;
        Building CurBuilding;
        Energy_Link CurLink;
        Build_Line CurLine;
        SpaceMine CurMine;
        Mineral CurMineral;
        Missile CurMissile;
        Explosion CurExplosion;
        Bomber_Bomb xCurBomb;
        Texture2D CurTex;
        float fDistance;
        float fAngle;

        // Update Vars
        int Update_Ship_Targeting_ScanAmount = 1;
        /// <summary>
        /// Round-robin cursor over Ships, kept between calls; Update_Ship_Targeting moves it one
        /// step per call.
        /// </summary>
        int Update_Ship_Targeting_CurScan;
        /// <summary>
        /// Round-robin index into Buildings. The building at this index gets the full target search
        /// in Update_Building_Targeting, plus the repair-tower check after that loop.
        /// </summary>
        public int Update_Building_Targeting_FullScan;
        /// <summary>
        /// Placement and freeze ray state. Prep_Freeze marks a pending freeze ray shot, and
        /// Prep_Ready is set by Prep_Create_Building and cleared by Prep_Finalize_Building.
        /// </summary>
        public bool Prep_Freeze, Prep_Ready, Prep_Finish_Building_Flag;
        public float Prep_TouchX, Prep_TouchY;
        public Building Prep_Building;
        private Vector2 Prep_Pos;
        private Building_Type Prep_Type;
        /// <summary>
        /// Round-robin cursor over SpaceMines for Update_SpaceMines.
        /// </summary>
        private int Update_SpaceMines_Count;
        

        /// <summary>
        /// Only creates the empty lists, the random generator, the resources, the selection box and
        /// the 150 link range. Textures, sounds, GameMgr, LevelMgr, Hud, MainMenu, Content and
        /// Music_Player are not set here and must be assigned before the methods that use them run.
        /// </summary>
        public Object_Manager(int InViewWidth, int InViewHeight)
        {
            ViewWidth = InViewWidth;
            ViewHeight = InViewHeight;
            // For example, a 1280 by 720 view gives 640 and 360.
            hViewWidth = ViewWidth / 2;
            hViewHeight = ViewHeight / 2;
            PlayerPos = new Vector2();
            StarsPos = new Vector2();
            Ships = new List<Ship>();
            Buildings = new List<Building>();
            Energy_Links = new List<Energy_Link>();
            Build_Lines = new List<Build_Line>();
            Minerals = new List<Mineral>();
            Explosions = new List<Explosion>();

            Missiles = new List<Missile>();
            CruiserMissiles = new List<Cruiser_Missile>();
            SpaceMines = new List<SpaceMine>();
            Bomber_Bombs = new List<Bomber_Bomb>();

            Cats = new List<Cat>();

            Generic_Rand = new Random();

            Energy_Link_Range = 150;

            Resources = new Game_Resources();

            SelectionBox = new Selection_Box();
        }
        // Gl support functions

        public Vector2 GLDrawPos = new Vector2();
        /// <summary>
        /// The gl-named helpers keep one current draw state instead of a matrix stack.
        /// glLoadIdentity resets it, glTranslatef adds to the position, and glRotatef and glScalef
        /// replace the rotation and scale. glDraw and glDrawRotated then issue one SpriteBatch draw
        /// with that state.
        /// </summary>
        public float GLRot;
        public float GLScale = 1f;
        public void glLoadIdentity()
        {
            GLDrawPos.X = 0f; GLDrawPos.Y = 0f; GLRot = 0f; GLScale = 1f;
        }

        /// <summary>
        /// Translations add up until the next glLoadIdentity. For example, glTranslatef(120, 340,
        /// 0) followed by glTranslatef(2, 2, 0) leaves GLDrawPos at (122, 342). The third argument
        /// is ignored.
        /// </summary>
        public void glTranslatef(float x, float y, float NOTUSED)
        {
            GLDrawPos.X += x; GLDrawPos.Y += y;
        }

        /// <summary>
        /// Only the first argument is used. It replaces any earlier rotation and reaches
        /// SpriteBatch.Draw as radians.
        /// </summary>
        public void glRotatef(float Rot, float NOT, float IN, float USE)
        {
            GLRot = Rot;
        }

        /// <summary>
        /// Replaces the scale. glLoadIdentity sets it back to 1, and callers that draw scaled also
        /// reset GLScale to 1 afterwards.
        /// </summary>
        public void glScalef(float Scale)
        {
            GLScale = Scale;
        }

        /// <summary>
        /// When true, glDraw and glDrawRotated tint with GLColor instead of white. Callers switch
        /// it on for one draw and back off afterwards.
        /// </summary>
        public bool GLModulate = false;
        public Texture2D GLTex;
        public void glBindTexture(Texture2D Tex)
        {
            GLTex = Tex;
        }

        public Color GLColor = new Color();
        /// <summary>
        /// Draws with the texture's top-left corner at GLDrawPos and rotates about that corner,
        /// since the origin is zero.
        /// </summary>
        public void glDraw(SpriteBatch sb, Texture2D Tex)
        {
            DrawVector = GLDrawPos;
            if (GLModulate)
            {
                sb.Draw(Tex, DrawVector, null, GLColor, GLRot, Vector2.Zero, GLScale, SpriteEffects.None, 0); 
                return;
            }
            sb.Draw(Tex, DrawVector, null, Color.White, GLRot, Vector2.Zero, GLScale, SpriteEffects.None, 0);
        }
        private Vector2 DrawVector = Vector2.Zero;
        /// <summary>
        /// Draws so that Origin, given in texture pixels, lands on GLDrawPos, with rotation and
        /// scale pivoting around it; passing the texture centre rotates a sprite in place.
        /// </summary>
        public void glDrawRotated(SpriteBatch sb, Texture2D Tex, Vector2 Origin)
        {
            DrawVector = GLDrawPos;
            if (GLModulate)
            {
                sb.Draw(Tex, DrawVector, null, GLColor, GLRot, Origin, GLScale, SpriteEffects.None, 0); 
                return;
            }
            sb.Draw(Tex, DrawVector, null, Color.White, GLRot, Origin, GLScale, SpriteEffects.None, 0);
        }
        // Gl support functions END

        public float Get_Random_Rotation()
        {
            return Generic_Rand.Next(360);
        }

        /// <summary>
        /// Only records the song and starts a fade-out. Nothing changes until Fade_Music is called:
        /// it lowers the volume, plays Music_Filename once the volume reaches zero, and then raises
        /// it again.
        /// </summary>
        public void Change_Song(String Song) {
            Music_Fading = true;
            Music_Fading_Direction = false;
            Music_Filename = Song;
        }

        /// <summary>
        /// Draw_Fade calls this once the screen is fully black. The power network is rebuilt before
        /// powered states are worked out, because power spreads only along links, and leftover
        /// build preview lines are dropped.
        /// </summary>
        public void Start_Level()
        {
            Level_Started = true;
            GameMgr.State = GameState.Playing;
            Rebuild_All_Energy_Links();
            Update_Building_Powered_States();
            Clear_Build_Lines();
            // Only the asset name is chosen here; Tex_Bg is not loaded in this method.
            switch (BgNum)
            {
                case 1:
                    Tex_Bg_Name = "Art/Space/bg3";
                    break;
                case 2:
                    Tex_Bg_Name = "Art/Space/bg4";
                    break;
                case 3:
                    Tex_Bg_Name = "Art/Space/bg5_v2";
                    break;
                case 4:
                    Tex_Bg_Name = "Art/Space/bg6";
                    break;
                case 5:
                    Tex_Bg_Name = "Art/Space/bg7";
                    break;
                case 6:
                    Tex_Bg_Name = "Art/Space/bg8";
                    break;
                default:
                    Tex_Bg_Name = "Art/Space/bg3";
                    break;
            }

            // Clearing the flag makes the next Draw_Planet call load the planet art for the new
            // level.
            Tex_Planet_Loaded = false;
            // Level 1 starts the ten-page tutorial at page 1. The page textures are loaded on
            // first use and kept while Tutorial_Loaded stays true.
            if (LevelMgr.Level == 1)
            {
                Current_Tutorial = 1;
                Total_Tutorials = 10;
                Tutorial_Active = true;
                if (!Tutorial_Loaded)
                {
                    Tex_Tutorial_Intro = Content.Load<Texture2D>("Art/Tutorials/Intro");
                    Tex_Tutorial_Screen_Adjustment = Content.Load<Texture2D>("Art/Tutorials/Screen_Adjustment");
                    Tex_Tutorial_Tutorial = Content.Load<Texture2D>("Art/Tutorials/Tutorial");
                    Tex_Tutorial_Miners = Content.Load<Texture2D>("Art/Tutorials/Miners");
                    Tex_Tutorial_Upgrading = Content.Load<Texture2D>("Art/Tutorials/Upgrading");
                    Tex_Tutorial_Upgrading_Complete = Content.Load<Texture2D>("Art/Tutorials/Upgrading_Complete");
                    Tex_Tutorial_Constructing = Content.Load<Texture2D>("Art/Tutorials/Constructing_Buildings");
                    Tex_Tutorial_Turret = Content.Load<Texture2D>("Art/Tutorials/Construct_Turret");
                    Tex_Tutorial_Turret_Complete = Content.Load<Texture2D>("Art/Tutorials/Turret_Complete");
                    Tex_Tutorial_End = Content.Load<Texture2D>("Art/Tutorials/End");
                    Tutorial_Loaded = true;
                }
            }
            else
            {
                // Both branches switch the tutorial off. Clearing Tutorial_Loaded makes a later
                // visit to level 1 load the pages again; the textures themselves are not released
                // here.
                if (Tutorial_Loaded)
                {
                    Tutorial_Active = false;
                    Tutorial_Loaded = false;
                }
                else
                {
                    Tutorial_Active = false;
                }
            }
        }
        /// <summary>
        /// The overlay starts fully clear and rising. Draw_Fade raises it by 0.1 per call and
        /// starts the level once it passes 1.09.
        /// </summary>
        public void Start_Fade()
        {
            Level_Fading = true;
            Draw_Fade_Alpha = 0f;
            Draw_Fade_Dir = false;
        }
        /// <summary>
        /// Moves the music volume by 0.01 per call, so fading out from 1.0 takes about 100 calls.
        /// At zero the direction flips and Start_Song plays Music_Filename; the volume then climbs
        /// back to Global_Music_Volume, and Music_Fading is cleared. The volume is applied to the
        /// player on every call.
        /// </summary>
        public void Fade_Music()
        {
            if (!Music_Fading_Direction)
            {
                if (Music_Volume > 0)
                {
                    Music_Volume -= 0.01f;
                }
                // This is a separate check rather than an else, so the step that crosses zero is
                // clamped to exactly 0 and switches songs in the same call.
                if (Music_Volume <= 0)
                {
                    Music_Volume = 0;
                    Music_Fading_Direction = true;
                    Start_Song();
                }
            }
            else
            {
                if (Music_Volume < Global_Music_Volume)
                {
                    Music_Volume += 0.01f;
                }
                // For example, with Global_Music_Volume at 0.5 the rise stops after about 50 calls
                // and is clamped to 0.5.
                if (Music_Volume >= Global_Music_Volume)
                {
                    Music_Volume = Global_Music_Volume;
                    Music_Fading = false;
                }
            }
            Music_Player.Set_Volume(Music_Volume);
        }
        /// <summary>
        /// Stops the current track and plays Music_Filename at whatever volume the player already
        /// has; Fade_Music calls this when the volume is zero.
        /// </summary>
        public void Start_Song() {
            Music_Player.Stop();
            Music_Player.Play(Music_Filename);
        }
        public void Song_Pause()
        {
            Music_Player.Pause();
        }
        public void Song_Resume()
        {
            Music_Player.Resume();
        }

        /// <summary>
        /// The given level is relative to the master level; for example, 0.2 with
        /// Global_Music_Volume at 0.5 sets 0.1. It is stored in Music_Volume, so a later fade
        /// starts from it.
        /// </summary>
        public void Song_SetVolume(float Volume)
        {
            Music_Volume = Volume * Global_Music_Volume;
            Music_Player.Set_Volume(Music_Volume);
        }
        
        /// <summary>
        /// Adds a signed step, rounds to one decimal so repeated 0.1 steps do not drift, and clamps
        /// to 0..1. For example, 0.9 + 0.1 gives 1.0; a further +0.1 gives 1.1, which is clamped
        /// back to 1.0. Music_Volume is set to the new master level.
        /// </summary>
        public void Song_Adjust_GlobalVolume(float Volume)
        {
            Global_Music_Volume += Volume;
            Global_Music_Volume = (float)Math.Round(Global_Music_Volume, 1);
            if (Global_Music_Volume < 0)
            {
                Global_Music_Volume = 0;
            }
            if (Global_Music_Volume > 1.0)
            {
                Global_Music_Volume = 1.0F;
            }
            Music_Volume = Global_Music_Volume;
            Music_Player.Set_Volume(Global_Music_Volume);
        }

        /// <summary>
        /// Skips the fade and leaves Music_Volume and Music_Filename unchanged, so a later
        /// Fade_Music starts from the old stored volume.
        /// </summary>
        public void Start_Song_Instantly(string Filename, float Volume)
        {
            Music_Player.Set_Volume(Volume * Global_Music_Volume);
            Music_Player.Play(Filename);
        }

        /// <summary>
        /// Plays at the given volume with no pitch shift or pan.
        /// </summary>
        public void Sound_Imp_Play(SoundEffect Which, float Volume)
        {
            Which.Play(Volume, 0, 0);
        }

        /// <summary>
        /// Empties every entity list and resets the ID counter for a new level. Textures, sounds,
        /// Resources, PlayerPos and the tutorial and fade flags are kept.
        /// </summary>
        public void Clear()
        {
            Ships.Clear();
            Buildings.Clear();
            Energy_Links.Clear();
            Build_Lines.Clear();
            Minerals.Clear();
            Explosions.Clear();
            Missiles.Clear();
            CruiserMissiles.Clear();
            SpaceMines.Clear();
            Bomber_Bombs.Clear();
            Cats.Clear();
            DarkTurret = null;
            PlanetPos = Vector2.Zero;
            DestroyerPos = Vector2.Zero;
            ID = 0;
        }
        /// <summary>
        /// Speed is 1.2 plus Next(80)/100, giving 1.20 to 1.99. The cast to float happens before
        /// the division, so the fraction is kept. The ship's size comes from its texture, so
        /// textures must be loaded before any ship is created.
        /// </summary>
        public void Create_Fighter(Vector2 Pos)
        {
            float MovementSpeed = 1.2f + (float)Generic_Rand.Next(80) / 100;
            Ships.Add(new Ship(ID, Ship_Type.Fighter, MovementSpeed, Pos, Tex_Fighter.Width, Tex_Fighter.Height));
            ID++;
        }
        /// <summary>
        /// Speed ranges from 1.00 to 1.19.
        /// </summary>
        public void Create_Bomber(Vector2 Pos)
        {
            float MovementSpeed = 1f + (float)Generic_Rand.Next(20) / 100;
            Ships.Add(new Ship(ID, Ship_Type.Bomber, MovementSpeed, Pos, Tex_Bomber.Width, Tex_Bomber.Height));
            ID++;
        }
        /// <summary>
        /// Speed ranges from 2.00 to 2.79, the fastest of the randomly sped ships.
        /// </summary>
        public void Create_Raider(Vector2 Pos)
        {
            float MovementSpeed = 2f + (float)Generic_Rand.Next(80) / 100;
            Ships.Add(new Ship(ID, Ship_Type.Raider, MovementSpeed, Pos, Tex_Raider.Width, Tex_Raider.Height));
            ID++;
        }
        /// <summary>
        /// Creates a ship of type Mineral, sized by the matching mineral texture, for
        /// Convert_Mineral_To_Fighter. The two gas sizes fall to the default case and get a width
        /// and height of 0. Speed ranges from 1.00 to 1.79.
        /// </summary>
        public void Create_Fighter_Mineral(Vector2 Pos, Mineral_Size Size)
        {
            int h, w;
            switch(Size) {
                case Mineral_Size.Small_Blue:
                    h = Tex_Mineral_Blue_Sm.Height;
                    w = Tex_Mineral_Blue_Sm.Width;
                    break;
                case Mineral_Size.Medium_Blue:
                    h = Tex_Mineral_Blue_Med.Height;
                    w = Tex_Mineral_Blue_Med.Width;
                    break;
                case Mineral_Size.Large_Blue:
                    h = Tex_Mineral_Blue_Lg.Height;
                    w = Tex_Mineral_Blue_Lg.Width;
                    break;
                case Mineral_Size.Rock_Blue:
                    h = Tex_Mineral_Rock_Blue.Height;
                    w = Tex_Mineral_Rock_Blue.Width;
                    break;
                case Mineral_Size.Small_Purple:
                    h = Tex_Mineral_Purple_Sm.Height;
                    w = Tex_Mineral_Purple_Sm.Width;
                    break;
                case Mineral_Size.Medium_Purple:
                    h = Tex_Mineral_Purple_Med.Height;
                    w = Tex_Mineral_Purple_Med.Width;
                    break;
                default:
                    h = 0;
                    w = 0;
                    break;
            }
            float MovementSpeed = 1f + (float)Generic_Rand.Next(80) / 100;
            Ships.Add(new Ship(ID, Ship_Type.Mineral, MovementSpeed, Pos, w, h));
            // The new ship is the last element, so index Count - 1 fetches it to store the size
            // that Draw uses to pick its texture.
            xCurS = Ships[Ships.Count - 1];
            xCurS.MineralSize = Size;
            ID++;
        }
        public void Create_Kamikaze(Vector2 Pos)
        {
            float MovementSpeed = 1.2f + (float)Generic_Rand.Next(80) / 100;
            Ships.Add(new Ship(ID, Ship_Type.Kamikaze, MovementSpeed, Pos, Tex_Kamikaze_1.Width, Tex_Kamikaze_1.Height));
            ID++;
        }
        /// <summary>
        /// Small cruisers move at 1 and large ones at 0.6. Any other type adds no ship, though the
        /// counter still advances.
        /// </summary>
        public void Create_Cruiser(Vector2 Pos, Ship_Type Type)
        {
            float MovementSpeed = 1f;
            if (Type == Ship_Type.Cruiser_Sm)
            {
                MovementSpeed = 1f;
                Ships.Add(new Ship(ID, Ship_Type.Cruiser_Sm, MovementSpeed, Pos, Tex_Cruiser_Sm.Width, Tex_Cruiser_Sm.Height));
            }
            if (Type == Ship_Type.Cruiser_Lg)
            {
                MovementSpeed = 0.6f;
                Ships.Add(new Ship(ID, Ship_Type.Cruiser_Lg, MovementSpeed, Pos, Tex_Cruiser_Lg.Width, Tex_Cruiser_Lg.Height));
            }
            ID++;
        }
        /// <summary>
        /// The carrier moves at a fixed 0.35, the slowest speed set here.
        /// </summary>
        public void Create_Carrier(Vector2 Pos)
        {
            float MovementSpeed = .35f;
            Ships.Add(new Ship(ID, Ship_Type.Carrier, MovementSpeed, Pos, Tex_Carrier.Width, Tex_Carrier.Height));
            ID++;
        }

        /// <summary>
        /// The placement sound plays only once the level clock passes one second, so buildings set
        /// up when the level loads are silent. Each type gets a random starting rotation of 0 to
        /// 359 and a size from its texture. A type with no branch adds nothing, but the ID counter
        /// advances in every case.
        /// </summary>
        public void Create_Building(Vector2 Pos, Building_Type Type)
        {
            if (LevelMgr.Seconds > 1)
            {
                Sounds_Play(Snd_Building_Place);
            }
            int Rot = Generic_Rand.Next(360);
            if (Type == Building_Type.Solar)
            {
                Buildings.Add(new Building(ID, Building_Type.Solar, Pos, Tex_B_Solar.Width, Tex_B_Solar.Height, Rot));
            }
            if (Type == Building_Type.Energy_Node)
            {
                Buildings.Add(new Building(ID, Building_Type.Energy_Node, Pos, Tex_B_Energy_Node.Width, Tex_B_Energy_Node.Height, Rot));
            }
            if (Type == Building_Type.Miner)
            {
                Buildings.Add(new Building(ID, Building_Type.Miner, Pos, Tex_B_Miner.Width, Tex_B_Miner.Height, Rot));
            }
            if (Type == Building_Type.Repair_Tower)
            {
                Buildings.Add(new Building(ID, Building_Type.Repair_Tower, Pos, Tex_B_Repair_Tower.Width, Tex_B_Repair_Tower.Height, Rot));
            }
            if (Type == Building_Type.Metal_Maker)
            {
                Buildings.Add(new Building(ID, Building_Type.Metal_Maker, Pos, Tex_B_Metal_Maker.Width, Tex_B_Metal_Maker.Height, Rot));
            }
            if (Type == Building_Type.Storage_Energy)
            {
                Buildings.Add(new Building(ID, Building_Type.Storage_Energy, Pos, Tex_B_Storage_Power.Width, Tex_B_Storage_Power.Height, Rot));
            }
            if (Type == Building_Type.Storage_Minerals)
            {
                Buildings.Add(new Building(ID, Building_Type.Storage_Minerals, Pos, Tex_B_Storage_Minerals.Width, Tex_B_Storage_Minerals.Height, Rot));
            }
            if (Type == Building_Type.Turret)
            {
                Buildings.Add(new Building(ID, Building_Type.Turret, Pos, Tex_B_Turret.Width, Tex_B_Turret.Height, Rot));
            }
            if (Type == Building_Type.Missile_Launcher_LRM)
            {
                Buildings.Add(new Building(ID, Building_Type.Missile_Launcher_LRM, Pos, Tex_B_Missile_Launcher.Width, Tex_B_Missile_Launcher.Height, Rot));
            }
            if (Type == Building_Type.Missile_Launcher_SRM)
            {
                Buildings.Add(new Building(ID, Building_Type.Missile_Launcher_SRM, Pos, Tex_B_Missile_Launcher.Width, Tex_B_Missile_Launcher.Height, Rot));
            }
            if (Type == Building_Type.Mine_Chucker)
            {
                Buildings.Add(new Building(ID, Building_Type.Mine_Chucker, Pos, Tex_B_Mine_Chucker.Width, Tex_B_Mine_Chucker.Height, Rot));
            }
            if (Type == Building_Type.Modifier_Damage)
            {
                Buildings.Add(new Building(ID, Building_Type.Modifier_Damage, Pos, Tex_B_Modifier_Damage.Width, Tex_B_Modifier_Damage.Height, Rot));
            }
            if (Type == Building_Type.Modifier_Range)
            {
                Buildings.Add(new Building(ID, Building_Type.Modifier_Range, Pos, Tex_B_Modifier_Range.Width, Tex_B_Modifier_Range.Height, Rot));
            }
            if (Type == Building_Type.Modifier_Cooldown)
            {
                Buildings.Add(new Building(ID, Building_Type.Modifier_Cooldown, Pos, Tex_B_Modifier_Cooldown.Width, Tex_B_Modifier_Cooldown.Height, Rot));
            }
            if (Type == Building_Type.Freeze_Ray)
            {
                Buildings.Add(new Building(ID, Building_Type.Freeze_Ray, Pos, Tex_B_Freeze_Ray.Width, Tex_B_Freeze_Ray.Height, Rot));
            }
            ID++;
            // Preview lines are built from the list's last building, which is the one just added
            // when a branch matched.
            Create_Build_Lines(Buildings[Buildings.Count - 1]);
        }
        /// <summary>
        /// Stores the touch point, converted to world coordinates by adding the camera position,
        /// and flags a pending shot.
        /// </summary>
        public void Freeze_Ray_Prep(float x, float y)
        {
            Prep_Freeze_Pos.X = x + PlayerPos.X;
            Prep_Freeze_Pos.Y = y + PlayerPos.Y;
            Prep_Freeze = true;
        }
        /// <summary>
        /// The first ready freeze ray locks onto the ship nearest the stored point, provided one is
        /// closer than 100 units, and the method returns after that single shot. If no ship is that
        /// close, each ready freeze ray plays the error sound, since they all search the same
        /// point.
        /// </summary>
        public void Freeze_Ray_Fire()
        {
            Prep_Freeze = false;
            if (Ships.Count == 0) { return; }
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Type == Building_Type.Freeze_Ray && !xCurB.Cooling_Down)
                {
                    // 100 serves as both the search radius and the not-found marker: only a ship
                    // closer than 100 lowers it.
                    float CurLowestDist = 100f;
                    for (int y = 0; y < Ships.Count; y++)
                    {
                        xCurS = Ships[y];
                        fDistance = Vector2.Distance(Prep_Freeze_Pos, xCurS.Pos);
                        if (fDistance < CurLowestDist)
                        {
                            CurLowestDist = fDistance;
                            CurShip = xCurS;
                        }
                    }
                    if (CurLowestDist != 100f)
                    {
                        CurShip.Frozen = true;
                        // Setting the beam length to its maximum starts the beam. Update_Weapons
                        // counts it down and refreezes the target on each frame it stays above
                        // zero.
                        xCurB.Update_Target(CurShip, Vector2.Distance(xCurB.Pos,CurShip.Pos));
                        xCurB.Weapon_DrawLength = xCurB.Weapon_DrawLength_Max;
                        xCurB.CurCooldown = xCurB.Cooldown;
                        xCurB.Cooling_Down = true;
                        Sounds_Play_Vol(Snd_Menu_Beep, 0.1f);
                        return;
                    }
                    else
                    {
                        Sounds_Play(Snd_Error);
                    }
                }
            }
        }
        /// <summary>
        /// Records the HUD's chosen building type and the touch point in world coordinates for
        /// Prep_Finalize_Building, and sets Prep_Ready.
        /// </summary>
        public void Prep_Create_Building()
        {
            Prep_Type = Hud.Active_Building;
            Prep_Pos = new Vector2(Prep_TouchX + PlayerPos.X, PlayerPos.Y + Prep_TouchY);
            Prep_Ready = true;
        }
        /// <summary>
        /// Creates the building at the recorded point and keeps it as a placement ghost. Because
        /// Alive is false, the power network skips it and it stays unpowered. Because
        /// Currently_Building is true, Update_Buildings skips it instead of destroying it and the
        /// Building layer draws it pulsing.
        /// </summary>
        public void Prep_Finalize_Building()
        {
            Currently_Building = true;
            Create_Building(Prep_Pos, Prep_Type);
            Prep_Building = Buildings[Buildings.Count - 1];
            Prep_Building.Alive = false;
            Prep_Building.Currently_Building = true;
            Prep_Ready = false;
        }
        /// <summary>
        /// Called while dragging. Moves the ghost to the touch point and colours the HUD reticle
        /// lime when Building_Check_For_Proximity allows the spot, red when it does not. The
        /// preview lines are then redrawn from the new position.
        /// </summary>
        public void Prep_Update_Building()
        {
            Prep_Building.Pos.X = PlayerPos.X + Prep_TouchX;
            Prep_Building.Pos.Y = PlayerPos.Y + Prep_TouchY;
            if (Building_Check_For_Proximity(Prep_Building))
            {
                Hud.Targeting_Ret_Color = Color.Lime;
            }
            else
            {
                Hud.Targeting_Ret_Color = Color.Red;
            }
            Clear_Build_Lines();
            Create_Build_Lines(Prep_Building);
        }
        /// <summary>
        /// Ends placement; a null ghost returns at once. On a free spot the building is told to
        /// start construction and its cost is taken from Resources.Minerals. Otherwise the ghost is
        /// removed without an explosion and the error sound plays. Either way the preview lines and
        /// placement state are cleared.
        /// </summary>
        public void Prep_Finish_Building()
        {
            if (Prep_Building == null) { return; }
            if (Building_Check_For_Proximity(Prep_Building))
            {
                Prep_Building.Start_Building = true;
                Resources.Minerals -= Building.Get_Build_Cost(Prep_Building.Type);
            }
            else
            {
                Destroy_Building(Prep_Building.ID, false);
                Sounds_Play(Snd_Error);
            }
            Clear_Build_Lines();
            Currently_Building = false;
            Prep_Building = null;
            Prep_Finish_Building_Flag = false;
        }
        /// <summary>
        /// Type 1 is the general explosion with a random rotation, type 2 the missile explosion
        /// with rotation 0, and type 3 the bomb explosion played at a fixed pitch. The first two
        /// play at a random pitch around normal. Any other type does nothing.
        /// </summary>
        public void Create_Explosion(int ExplosionType, float Scale, Vector2 CurPos)
        {
            if (ExplosionType == 1)
            {
                RandomPitch = ((float)Generic_Rand.NextDouble() / 5) + 0.9f;
                Sounds_Play_Vol_Pitch(Snd_Explosion_2, 0.3F, RandomPitch);
                Explosions.Add(new Explosion(1, Animation_Explosion.Size, Animation_Explosion.Total, CurPos, Get_Random_Rotation()));
            }
            if (ExplosionType == 2)
            {
                RandomPitch = ((float)Generic_Rand.NextDouble() / 5) + 0.9f;
                Sounds_Play_Vol_Pitch(Snd_Explosion_2, 0.3F, RandomPitch);
                Explosions.Add(new Explosion(2, Animation_Missile_Explosion.Size, Animation_Missile_Explosion.Total, CurPos, 0f));
            }
            if (ExplosionType == 3)
            {
                Sounds_Play_Vol_Pitch(Snd_Bomb_Explode, 0.4F, 1.0F);
                Explosions.Add(new Explosion(3, Animation_BomberBomb_Explode.Size, Animation_BomberBomb_Explode.Total, CurPos, Get_Random_Rotation()));
            }
        }

        /// <summary>
        /// Adds a link between the two buildings and returns the ID it was given, which is the
        /// counter's value before the increment.
        /// </summary>
        public int Create_Energy_Link_v2(Building A, Building B, float Dist)
        {
            Energy_Links.Add(new Energy_Link(A, B, Dist, ID));
            ID++;
            return (ID - 1);
        }

        /// <summary>
        /// Fires one homing missile whose Target is the ship object; the missile loop in
        /// Update_Weapons follows that ship each frame. Damage is weapon damage times the damage
        /// modifier, truncated; for example, 30 × 1.4 = 42. The launcher turns to the missile's
        /// heading.
        /// </summary>
        public void Create_Missile_LRM(Building CurB)
        {
            Sounds_Play_Vol(Snd_Missile_LRM_Launch, 0.3f);
            Missile CurMis = new Missile((int)(CurB.Weapon_Damage * CurB.Modifier_Damage), 0, CurB.Pos, CurB.Target_Pos, "LRM", Tex_Missile);
            CurMis.Target = Get_Ship_By_Id(CurB.Target_ID);
            Missiles.Add(CurMis);
            CurB.Rot = CurMis.DrawRot;
        }
        /// <summary>
        /// Fires four missiles, each at its own point up to 50 units off the target on each axis,
        /// with a random second argument from -30 to 29. The launcher's rotation is taken from the
        /// last of the four.
        /// </summary>
        public void Create_Missile_SRM(Building CurB)
        {
            Sounds_Play_Vol(Snd_Missile_SRM_Launch, 0.3f);
            Missile CurMis = null;
            for (int i = 0; i < 4; i++)
            {
                Vector2 CurTargetPos = new Vector2(CurB.Target_Pos.X + ((float)Generic_Rand.NextDouble() * 100) - 50, CurB.Target_Pos.Y + ((float)Generic_Rand.NextDouble() * 100) - 50);
                CurMis = new Missile((int)(CurB.Weapon_Damage * CurB.Modifier_Damage), Generic_Rand.Next(60) - 30, CurB.Pos, CurTargetPos, "SRM", Tex_Missile);
                Missiles.Add(CurMis);
            }
            CurB.Rot = CurMis.DrawRot;
        }

        /// <summary>
        /// Cruiser missiles take an ID from the shared counter so turrets can target them by ID.
        /// The random 0 to 5 argument is passed to the missile unchanged.
        /// </summary>
        public void Create_Cruiser_Missile(Vector2 Start, Vector2 Target, float Rot)
        {
            CruiserMissiles.Add(new Cruiser_Missile(ID, Start, Target, Generic_Rand.Next(6), Rot, "LRM"));
            ID++;
        }
        /// <summary>
        /// An owner of -1 marks a mine with no launching building.
        /// </summary>
        public void Create_SpaceMine(Vector2 CurPos) {
            float Rot = Generic_Rand.Next(360);
            SpaceMines.Add(new SpaceMine(-1, CurPos, Rot, Tex_SpaceMine.Width, Tex_SpaceMine.Height));
        }
        /// <summary>
        /// The owner ID lets Destroy_SpaceMine return one unit of ammo to the Mine_Chucker that
        /// laid the mine.
        /// </summary>
        public void Create_SpaceMine(Vector2 CurPos, int Owner_ID) {
            float Rot = Generic_Rand.Next(360);
            SpaceMines.Add(new SpaceMine(Owner_ID, CurPos, Rot, Tex_SpaceMine.Width, Tex_SpaceMine.Height));
        }
        public void Create_Bomber_Bomb(Vector2 iPos, Vector2 iTarget) {
            Bomber_Bombs.Add(new Bomber_Bomb(new Vector2(iPos.X, iPos.Y), new Vector2(iTarget.X, iTarget.Y)));
        }

        /// <summary>
        /// Rebuilds the power network in three passes. First every link is dropped and only Solar
        /// buildings stay powered. Next each live Energy_Node links to its nearest live Solar
        /// within range and is powered, while other live non-Solar buildings link to the nearest
        /// Solar or node in range not flagged Energy_Links_Maxed. Last, unpowered nodes repeatedly
        /// link to powered nodes in range. Example: a Solar at x 0, node A at 140 and node B at 280
        /// give A→Solar, then B→A.
        /// </summary>
        public void Rebuild_All_Energy_Links()
        {
            float Dist = 0f;
            // Starting at 1000, above the 150 link range, lets any in-range candidate win the
            // first comparison.
            float LowestDistance = 1000;
            Building ClosestBuilding = null;

            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                xCurB.Energy_Links.Clear();
                xCurB.Energy_Links_Maxed = false;

                // Main Solar Array is always powered
                if (xCurB.Type == Building_Type.Solar) { xCurB.Powered = true; }
                else { xCurB.Powered = false; }
            }
            Energy_Links.Clear();
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                // Dead buildings, which include placement ghosts, get no link and stay unpowered.
                if (!xCurB.Alive) { continue; }

                LowestDistance = 1000;
                ClosestBuilding = null;

                if (xCurB.Type == Building_Type.Energy_Node)
                {
                    for (int x = 0; x < Buildings.Count; x++)
                    {
                        xCurB2 = Buildings[x];
                        if (!xCurB2.Alive) { continue; }
                        if (xCurB2.Type == Building_Type.Solar)
                        {
                            Dist = Vector2.Distance(xCurB.Pos, xCurB2.Pos);
                            // A distance of zero means the building itself, or one at exactly the
                            // same point, and is skipped.
                            if (Dist == 0) { continue; }
                            if (Dist > Energy_Link_Range) { continue; }
                            if (Dist < LowestDistance)
                            {
                                ClosestBuilding = xCurB2;
                                LowestDistance = Dist;
                            }
                        }
                    }
                    if (ClosestBuilding != null)
                    {
                        int CurLinkId = Create_Energy_Link_v2(xCurB, ClosestBuilding, LowestDistance);
                        xCurB.Add_Energy_Link(CurLinkId);
                        ClosestBuilding.Add_Energy_Link(CurLinkId);
                        // Only nodes are marked powered here. Other buildings get power from
                        // Update_Building_Powered_States, which spreads it along the links made in
                        // this pass.
                        xCurB.Powered = true;
                    }
                }
                else if (xCurB.Type != Building_Type.Solar) 
                {
                    for (int x = 0; x < Buildings.Count; x++)
                    {
                        xCurB2 = Buildings[x];
                        if (!xCurB2.Alive) { continue; }
                        if (xCurB2.Type == Building_Type.Solar || xCurB2.Type == Building_Type.Energy_Node)
                        {
                            if (!xCurB2.Energy_Links_Maxed)
                            {
                                Dist = Vector2.Distance(xCurB.Pos, xCurB2.Pos);
                                if (Dist == 0) { continue; }
                                if (Dist > Energy_Link_Range) { continue; }
                                if (Dist < LowestDistance)
                                {
                                    ClosestBuilding = xCurB2;
                                    LowestDistance = Dist;
                                }
                            }
                        }
                    }
                    if (ClosestBuilding != null)
                    {
                        int CurLinkId = Create_Energy_Link_v2(xCurB, ClosestBuilding, LowestDistance);
                        xCurB.Add_Energy_Link(CurLinkId);
                        ClosestBuilding.Add_Energy_Link(CurLinkId);
                    }
                }
            }
            // Each pass either powers at least one more node or ends the loop, so it runs at most
            // one pass more than there are nodes. This pass takes the first powered node in range,
            // not the nearest, and does not look at Energy_Links_Maxed.
            bool loop = true;
            while (loop)
            {
                loop = false;
                for (int i = 0; i < Buildings.Count; i++)
                {
                    xCurB = Buildings[i];
                    if (!xCurB.Alive || xCurB.Powered || xCurB.Type != Building_Type.Energy_Node) { continue; }
                    for (int x = 0; x < Buildings.Count; x++)
                    {
                        xCurB2 = Buildings[x];
                        if (xCurB2.Type != Building_Type.Energy_Node || !xCurB2.Powered || !xCurB2.Alive) { continue; }
                        Dist = Vector2.Distance(xCurB.Pos, xCurB2.Pos);
                        if (Dist == 0) { continue; }
                        if (Dist > Energy_Link_Range) { continue; }
                        int CurLinkId = Create_Energy_Link_v2(xCurB, xCurB2, Dist);
                        xCurB.Add_Energy_Link(CurLinkId);
                        xCurB2.Add_Energy_Link(CurLinkId);
                        xCurB.Powered = true;
                        loop = true;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Adds a mineral with a random rotation of 0 to 359 and a size from its texture. A size
        /// with no branch adds nothing, but the counter still advances.
        /// </summary>
        public void Create_Mineral(Vector2 Pos, Mineral_Size SetSize)
        {
            if (SetSize == Mineral_Size.Small_Blue)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Blue_Sm.Width, Tex_Mineral_Blue_Sm.Height));
            }
            if (SetSize == Mineral_Size.Medium_Blue)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Blue_Med.Width, Tex_Mineral_Blue_Med.Height));
            }
            if (SetSize == Mineral_Size.Large_Blue)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Blue_Lg.Width, Tex_Mineral_Blue_Lg.Height));
            }
            if (SetSize == Mineral_Size.Rock_Blue)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Rock_Blue.Width, Tex_Mineral_Rock_Blue.Height));
            }
            if (SetSize == Mineral_Size.Small_Purple)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Purple_Sm.Width, Tex_Mineral_Purple_Sm.Height));
            }
            if (SetSize == Mineral_Size.Medium_Purple)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Purple_Med.Width, Tex_Mineral_Purple_Med.Height));
            }
            if (SetSize == Mineral_Size.Gas)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Gas.Width, Tex_Mineral_Gas.Height));
            }
            if (SetSize == Mineral_Size.Gas_Small)
            {
                Minerals.Add(new Mineral(ID, Pos, SetSize, Generic_Rand.Next(360), Tex_Mineral_Gas_Sm.Width, Tex_Mineral_Gas_Sm.Height));
            }
            ID++;
        }

        /// <summary>
        /// Builds the preview lines shown while placing A. Grey lines go to every in-range building
        /// not flagged Energy_Links_Maxed whenever A or that building is a Solar or Energy_Node. A
        /// Miner also gets green lines to each mineral within its range times range modifier. A
        /// modifier building gets a line to each building in that range: grey for Solar and
        /// Energy_Node, otherwise red, orange or teal by modifier type.
        /// </summary>
        public void Create_Build_Lines(Building A)
        {
            int x = 0;
            float distance = 0;
            for (x = 0; x < Buildings.Count; x++)
            {
                xCurB = Buildings[x];
                if (A.Type == Building_Type.Solar || A.Type == Building_Type.Energy_Node || xCurB.Type == Building_Type.Solar || xCurB.Type == Building_Type.Energy_Node)
                {
                    if (xCurB.Energy_Links_Maxed) { continue; }
                    distance = Vector2.Distance(A.Pos, xCurB.Pos);
                    // A is already in Buildings when this is called from Create_Building, so the
                    // zero-distance check keeps it from linking to itself.
                    if (distance == 0) { continue; }
                    if (distance > Energy_Link_Range) { continue; }
                    Create_Build_Line(A.Pos, xCurB.Pos, distance, "Grey");
                }
            }
            if (A.Type == Building_Type.Miner)
            {
                for (x = 0; x < Minerals.Count; x++)
                {
                    xCurM = Minerals[x];
                    distance = Vector2.Distance(A.Pos, xCurM.Pos);
                    if (distance == 0) { continue; }
                    if (distance > A.Weapon_Range * A.Modifier_Range) { continue; }
                    Create_Build_Line(A.Pos, xCurM.Pos, distance, "Green");
                }
            }
            if (A.Type == Building_Type.Modifier_Damage || A.Type == Building_Type.Modifier_Range || A.Type == Building_Type.Modifier_Cooldown)
            {
                for (x = 0; x < Buildings.Count; x++)
                {
                    xCurB = Buildings[x];
                    distance = Vector2.Distance(A.Pos, xCurB.Pos);
                    if (distance == 0) { continue; }
                    if (distance > A.Weapon_Range * A.Modifier_Range) { continue; }
                    if (xCurB.Type == Building_Type.Solar || xCurB.Type == Building_Type.Energy_Node)
                    {
                        Create_Build_Line(A.Pos, xCurB.Pos, distance, "Grey");
                    }
                    else if (A.Type == Building_Type.Modifier_Damage)
                    {
                        Create_Build_Line(A.Pos, xCurB.Pos, distance, "Red");
                    }
                    else if (A.Type == Building_Type.Modifier_Range)
                    {
                        Create_Build_Line(A.Pos, xCurB.Pos, distance, "Orange");
                    }
                    else if (A.Type == Building_Type.Modifier_Cooldown)
                    {
                        Create_Build_Line(A.Pos, xCurB.Pos, distance, "Teal");
                    }
                }
            }
        }
        public void Create_Build_Line(Vector2 A, Vector2 B, float Dist, String Color)
        {
            Build_Lines.Add(new Build_Line(A, B, Dist, Color));
        }
        /// <summary>
        /// Removes every preview line; callers clear before rebuilding so lines do not pile up.
        /// </summary>
        public void Clear_Build_Lines()
        {
            Build_Lines.Clear();
        }

        /// <summary>
        /// Scans linearly and returns the first ship with the ID, or null when none matches; an
        /// exception thrown while enumerating is also reported as null. The other Get_*_By_Id
        /// methods use the same pattern on their own lists.
        /// </summary>
        public Ship Get_Ship_By_Id(int id)
        {
            try
            {
                foreach (Ship S in Ships)
                {
                    if (S.ID == id) { return S; }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Turrets store a cruiser missile's ID in the same Target_ID they use for ships, so
        /// callers try this lookup when the ship lookup comes back null.
        /// </summary>
        public Cruiser_Missile Get_Cruiser_Missile_By_Id(int id)
        {
            try
            {
                foreach (Cruiser_Missile S in CruiserMissiles)
                {
                    if (S.ID == id) { return S; }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        public Mineral Get_Mineral_By_Id(int id)
        {
            try
            {
                foreach (Mineral S in Minerals)
                {
                    if (S.ID == id) { return S; }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        public Building Get_Building_By_Id(int id)
        {
            try
            {
                foreach (Building S in Buildings)
                {
                    if (S.ID == id) { return S; }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        public Energy_Link Get_Energy_Link_By_Id(int id)
        {
            try
            {
                foreach (Energy_Link S in Energy_Links)
                {
                    if (S.ID == id) { return S; }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Picks a random live ship. With one ship, it returns that ship only if alive. Otherwise
        /// it draws with replacement and gives up with null on the fifth draw without checking it.
        /// At most four draws are examined, so a live ship can be missed when most ships are dead.
        /// </summary>
        public Ship Get_Random_Ship()
        {
            int Total = Ships.Count;
            if (Total > 0)
            {
                if (Total == 1)
                {
                    Ship OnlyShip = Ships[0];
                    if (!OnlyShip.Alive) { return null; }
                    return OnlyShip;
                }
                Ship ReturningShip = Ships[Generic_Rand.Next(Total)];
                int count = 1;
                while (ReturningShip == null || !ReturningShip.Alive)
                {
                    count++;
                    ReturningShip = Ships[Generic_Rand.Next(Total)]; if (count == 5) { return null; }
                }
                return ReturningShip;
            }
            return null;
        }
        /// <summary>
        /// Uses the same retry scheme as Get_Random_Ship and also rejects Mine_Chucker buildings on
        /// the retry path. The single-building shortcut checks only Alive, which is why callers
        /// test the type again.
        /// </summary>
        public Building Get_Random_Building()
        {
            int Total = Buildings.Count;
            if (Total == 0) { return null; }
            if (Total == 1)
            {
                Building OnlyBuilding = Buildings[0];
                if (!OnlyBuilding.Alive) { return null; }
                return OnlyBuilding;
            }
            Building ReturningBuilding = Buildings[Generic_Rand.Next(Total)];
            int count = 1;
            while (ReturningBuilding == null || !ReturningBuilding.Alive || ReturningBuilding.Type == Building_Type.Mine_Chucker)
            {
                count++;
                ReturningBuilding = Buildings[Generic_Rand.Next(Total)]; if (count == 5) { return null; }
            }
            return ReturningBuilding;
        }

        /// <summary>
        /// Returns true when the spot is free, meaning no other building and no mineral lies within
        /// 25 units of A's position. A is skipped by its ID, and a null A counts as free.
        /// </summary>
        public bool Building_Check_For_Proximity(Building A)
        {
            if (A == null) { return true; }
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (A.ID == xCurB.ID) { continue; }
                if (Vector2.Distance(A.Pos, xCurB.Pos) < 25) { return false; }
            }
            for (int i = 0; i < Minerals.Count; i++)
            {
                if (Vector2.Distance(A.Pos, Minerals[i].Pos) < 25) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Advances the shared spin angle, then ticks the cooldowns of live buildings and of ships
        /// whose weapons are cooling. It also counts ready freeze rays, where a freeze ray counts
        /// as ready only while it is not cooling down. The HUD control follows that count.
        /// </summary>
        public void Update_Cooldowns(float gt)
        {
            Generic_Rot += 0.017f;
            // At 0.017 radians per call, one full turn takes about 370 calls; once past π, the
            // angle is moved down by 2π.
            if (Generic_Rot > Math.PI)
            {
                Generic_Rot -= MathHelper.TwoPi;
            }
            FreezeRay_NumReady = 0;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (!xCurB.Alive) { continue; }
                if (xCurB.Cooling_Down)
                {
                    xCurB.Update_Cooldown(gt);
                }
                else
                {
                    if (xCurB.Type == Building_Type.Freeze_Ray)
                    {
                        FreezeRay_NumReady++;
                        continue;
                    }
                }
            }
            if (FreezeRay_NumReady > 0)
            {
                Hud.Show_FreezeRay = true;
            }
            else
            {
                Hud.Show_FreezeRay = false;
            }
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                if (xCurS.Weapon_Cooling_Down)
                {
                    xCurS.Update_Cooldown(gt);
                }
            }
        }
        /// <summary>
        /// Gives ships targets in two steps. First, each ship whose TargetCooldown has run out and
        /// whose target is missing or gone gets a random building. Then one ship per call, chosen
        /// round-robin, finds its nearest live building other than a Mine_Chucker and switches to
        /// it when it lies within weapon range. Bombers that are charging or holding a bomb keep
        /// their target in both steps.
        /// </summary>
        public void Update_Ship_Targeting(float gt)
        {
            Update_Ship_Targeting_ScanAmount = 1;
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                // The cooldown is counted down by the frame time; while it is positive, the ship
                // keeps its current target.
                if (xCurS.TargetCooldown > 0)
                {
                    xCurS.TargetCooldown -= gt;
                    continue;
                }
                else
                {
                    if (xCurS.Type == Ship_Type.Bomber)
                    {
                        if (xCurS.Weapon_Charging | xCurS.Weapon_Ready) { continue; }
                    }
                    if (!xCurS.HasTarget || Get_Building_By_Id(xCurS.Target_ID) == null)
                    {
                        xCurB = Get_Random_Building();
                        if (xCurB != null)
                        {
                            // A Mine_Chucker pick leaves the ship without a new target this call;
                            // it tries again on the next call.
                            if (xCurB.Type == Building_Type.Mine_Chucker) { continue; }
                            xCurS.Set_Target(xCurB.Pos, xCurB.ID);
                        }
                    }
                }
            }

            while (Update_Ship_Targeting_ScanAmount > 0)
            {
                if (Ships.Count == 0) { break; }
                Update_Ship_Targeting_ScanAmount--;
                // The cursor moves before use and wraps to 0 when it reaches the end, which also
                // covers a list that has shrunk since the last call.
                Update_Ship_Targeting_CurScan++;
                if (Update_Ship_Targeting_CurScan >= Ships.Count) { Update_Ship_Targeting_CurScan = 0; }
                xCurS = Ships[Update_Ship_Targeting_CurScan];

                if (xCurS.Type == Ship_Type.Bomber)
                {
                    if (xCurS.Weapon_Charging | xCurS.Weapon_Ready) { continue; }
                }

                int LowestID = -1;
                // Buildings 5000 or more units away are never chosen; with none closer, LowestID
                // stays -1.
                float LowestDist = 5000;
                float xDist = 0;
                for (int i = 0; i < Buildings.Count; i++)
                {
                    xCurB = Buildings[i];
                    if (!xCurB.Alive) { continue; }
                    if (xCurB.Type == Building_Type.Mine_Chucker) { continue; }
                    xDist = Vector2.Distance(xCurS.Pos, xCurB.Pos);
                    if (xDist < LowestDist) { LowestID = xCurB.ID; LowestDist = xDist; }
                }
                // Kamikazes never take the nearest building as a target here; they only use its
                // distance.
                if (xCurS.Type == Ship_Type.Kamikaze)
                {
                    // When close enough to the nearest building, the kamikaze marks itself dead,
                    // and Update_Ships then calls Destroy_Ship, which deals its blast. For
                    // example, a Weapon_Range of 100 triggers within 20 units.
                    if (LowestDist <= xCurS.Weapon_Range / 5)
                    {
                        xCurS.Alive = false;
                    }
                    // The texture swap cycle in the Fighter layer shortens as the ship closes in:
                    // 400 units gives 400/8 + 15 = 65 frames, and 40 units gives 20.
                    xCurS.Kamikaze_Counter_Max = ((int)LowestDist / 8) + 15;
                    continue;
                }
                if (LowestID < 0) { continue; }
                // The ship is already aiming at the nearest building, so nothing changes.
                if (LowestID == xCurS.Target_ID) { continue; }
                if (LowestDist > xCurS.Weapon_Range) { continue; }
                xCurB = Get_Building_By_Id(LowestID);
                if (xCurB == null) { continue; }
                xCurS.Set_Target(xCurB.Pos, xCurB.ID);
            }
        }
        /// <summary>
        /// Aims powered, live buildings. A weapon whose beam is still visible keeps tracking its
        /// target and drops it once the target is out of range. Otherwise a building only checks
        /// that its stored target still exists and is in range. The exception is the single
        /// building at the round-robin index Update_Building_Targeting_FullScan, which searches for
        /// a new target. After the loop, that same building, if it is a powered Repair_Tower, looks
        /// for or checks a building to repair.
        /// </summary>
        public void Update_Building_Targeting(float gt)
        {
            if (Buildings.Count == 0) { return; }
            int cScan = -1;
            Update_Building_Targeting_FullScan++;
            // The index advances once per call and wraps, so with 10 buildings each one gets the
            // full search once every 10 calls.
            if (Update_Building_Targeting_FullScan >= Buildings.Count) { Update_Building_Targeting_FullScan = 0; }
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurS = null;
                xCurB = Buildings[i];
                cScan++;
                if (!xCurB.Alive) { continue; }
                if (!xCurB.Powered) { continue; }
                if (xCurB.Type == Building_Type.Turret ||
                    xCurB.Type == Building_Type.Missile_Launcher_LRM ||
                    xCurB.Type == Building_Type.Missile_Launcher_SRM)
                {
                    // While the beam is visible, the building's target position is refreshed so
                    // the drawn beam follows a moving ship.
                    if (xCurB.Weapon_DrawLength > 0)
                    {
                        if (xCurB.Target_ID != -1)
                        {
                            xCurS = Get_Ship_By_Id(xCurB.Target_ID);
                        }
                        if (xCurS != null)
                        {
                            xfDistance = Vector2.Distance(xCurB.Pos, xCurS.Pos);
                            if (xfDistance <= xCurB.Weapon_Range * xCurB.Modifier_Range)
                            {
                                xCurB.Update_Target(xCurS, xfDistance);
                            }
                            else
                            {
                                xCurB.Clear_Target();
                            }
                        }
                        // A turret's beam at a cruiser missile follows it while it stays in range.
                        else if ((xCurCMis = Get_Cruiser_Missile_By_Id(xCurB.Target_ID)) != null && (xfDistance = Vector2.Distance(xCurB.Pos, xCurCMis.Pos)) <= xCurB.Weapon_Range * xCurB.Modifier_Range)
                        {
                            xCurB.Update_Target(xCurCMis, xfDistance);
                        }
                        else
                        {
                            xCurB.Clear_Target();
                        }
                    }
                    else
                    {
                        // Turrets first take the first cruiser missile in range. Off the
                        // full-search turn, the checks below keep that missile because no ship has
                        // its ID; on the full-search turn, the ship loop can replace it with a
                        // ship in range.
                        if (xCurB.Type == Building_Type.Turret)
                        {
                            for (int y = 0; y < CruiserMissiles.Count; y++)
                            {
                                xCurCMis = CruiserMissiles[y];
                                xfDistance = Vector2.Distance(xCurB.Pos, xCurCMis.Pos);
                                if (xfDistance > xCurB.Weapon_Range * xCurB.Modifier_Range) { continue; }
                                xCurB.Update_Target(xCurCMis, xfDistance);
                                break;
                            }
                        }
                        if (cScan != Update_Building_Targeting_FullScan)
                        {
                            // A cooling building keeps its stored target unchecked until it is
                            // ready to fire.
                            if (xCurB.Cooling_Down) { continue; }
                            if (xCurB.Target_ID != -1)
                            {
                                xCurS = Get_Ship_By_Id(xCurB.Target_ID);
                            }
                            // No live ship for the stored id (the ship was destroyed or removed)
                            // clears the target, so the weapon code never fires at a stale id,
                            // unless the id is a turret's cruiser missile that is still in range.
                            if (xCurS == null)
                            {
                                xCurCMis = Get_Cruiser_Missile_By_Id(xCurB.Target_ID);
                                if (xCurCMis == null || Vector2.Distance(xCurB.Pos, xCurCMis.Pos) > xCurB.Weapon_Range * xCurB.Modifier_Range) { xCurB.Clear_Target(); }
                                continue;
                            }
                            xfDistance = Vector2.Distance(xCurB.Pos, xCurS.Pos);
                            if (xfDistance <= xCurB.Weapon_Range * xCurB.Modifier_Range)
                            {
                                xCurB.Update_Target(xCurS, xfDistance);
                            }
                            else
                            {
                                xCurB.Clear_Target();
                            }
                            continue;
                        }
                        else
                        {
                            // For Missile Launchers:
                            if (xCurB.Type == Building_Type.Missile_Launcher_SRM)
                            {
                                // SRM launchers take the nearest ship, skipping raiders still
                                // warping in, but only when it is strictly inside range times
                                // range modifier.
                                float LowestDist = 10000f;
                                xCurShip = null;
                                for (int y = 0; y < Ships.Count; y++)
                                {
                                    xCurS = Ships[y];
                                    if (xCurS.Type == Ship_Type.Raider && !xCurS.Raider_Ready) { continue; }
                                    xfDistance = Vector2.Distance(xCurB.Pos, xCurS.Pos);
                                    if (xfDistance < LowestDist)
                                    {
                                        LowestDist = xfDistance;
                                        xCurShip = xCurS;
                                    }
                                }
                                if (xCurShip != null && LowestDist < xCurB.Weapon_Range * xCurB.Modifier_Range)
                                {
                                    xCurB.Update_Target(xCurShip, LowestDist);
                                }
                            }
                            else if (xCurB.Type == Building_Type.Missile_Launcher_LRM)
                            {
                                // LRM launchers take a random ship at any distance; the range
                                // check happens when Update_Weapons decides whether to fire. A
                                // raider still warping in is set as the target and then cleared at
                                // once.
                                xCurS = Get_Random_Ship();
                                if (xCurS != null)
                                {
                                    xCurB.Update_Target(xCurS, Vector2.Distance(xCurB.Pos, xCurS.Pos));
                                    if (xCurS.Type == Ship_Type.Raider && !xCurS.Raider_Ready)
                                    {
                                        xCurB.Clear_Target();
                                    }
                                }

                            }
                            // For normal turrets
                            else
                            {
                                // Plain turrets take the first ship in list order that is in
                                // range, not the nearest.
                                for (int y = 0; y < Ships.Count; y++)
                                {
                                    xCurS = Ships[y];
                                    if (xCurS.Type == Ship_Type.Raider && !xCurS.Raider_Ready) { continue; }
                                    xfDistance = Vector2.Distance(xCurB.Pos, xCurS.Pos);
                                    if (xfDistance > xCurB.Weapon_Range * xCurB.Modifier_Range) { continue; }
                                    xCurB.Update_Target(xCurS, xfDistance);
                                    break;
                                }
                            }
                        }
                    }
                    continue;
                }
            }

            // Scan for repair towers and also single pass off of loop.
            if (Update_Building_Targeting_FullScan < Buildings.Count)
            {
                // The index was wrapped into range at the top of the method and the list has not
                // changed since, so this picks the indexed building.
                xCurB = Buildings[Update_Building_Targeting_FullScan];
            }
            // Repair towers are not in the weapon branch above, so they are handled only here,
            // with one check per full rotation of the index.
            if (xCurB.Type == Building_Type.Repair_Tower && xCurB.Powered)
            {
                if (xCurB.Cooling_Down) { return; }
                // Without a target, the tower takes the first other live building below full
                // health that lies strictly inside its range times range modifier.
                if (xCurB.Target_ID == -1)
                {
                    for (int x = 0; x < Buildings.Count; x++)
                    {
                        Building Target_Building = Buildings[x];
                        if (xCurB.ID == Target_Building.ID) { continue; }
                        if (!Target_Building.Alive) { continue; }
                        if (Target_Building.Health >= Target_Building.Health_Max) { continue; }
                        xfDistance = Vector2.Distance(xCurB.Pos, Target_Building.Pos);
                        if (xfDistance >= xCurB.Weapon_Range * xCurB.Modifier_Range) { continue; }
                        xCurB.Update_Target(Target_Building, xfDistance);
                        break;
                    }
                }
                else
                {
                    // A tower lets go of a building that is gone, dead or fully repaired, so a
                    // later check can pick another.
                    Building Check_Building = Get_Building_By_Id(xCurB.Target_ID);
                    if (Check_Building == null || !Check_Building.Alive) { xCurB.Clear_Target(); }
                    else
                    {
                        if (Check_Building.Health >= Check_Building.Health_Max)
                        {
                            // Clear Target
                            xCurB.Clear_Target();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs one frame of combat in order: ship weapons, building weapons, then projectile and
        /// mine movement. Beam weapons hit instantly when they fire and then show their beam for
        /// Weapon_DrawLength frames. Launchers, bombers and cruisers create projectiles whose
        /// damage lands when Destroy_Missile, Destroy_Bomb or Destroy_Cruiser_Missile runs on
        /// arrival.
        /// </summary>
        public void Update_Weapons()
        {
            int k = 0;
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                if (xCurS.Type == Ship_Type.Fighter || xCurS.Type == Ship_Type.Raider || xCurS.Type == Ship_Type.Mineral)
                {
                    // These ships fire only when the previous beam has finished drawing, the
                    // weapon is not cooling, and the target position is within weapon range.
                    if (xCurS.Weapon_DrawLength <= 0)
                    {
                        if (xCurS.Weapon_Cooling_Down) { continue; }
                        if (!xCurS.HasTarget) { continue; }
                        fDistance = Vector2.Distance(xCurS.Pos, xCurS.TargetPos);
                        if (fDistance > xCurS.Weapon_Range) { continue; }
                        xCurB = Get_Building_By_Id(xCurS.Target_ID);
                        if (xCurB == null) { continue; }
                        if (!xCurB.Alive) { continue; }
                        xCurB.Hit(xCurS.Weapon_Damage);
                        // A building killed by this hit is destroyed at once, which also rebuilds
                        // the power network.
                        if (!xCurB.Alive) { Destroy_Building(xCurB.ID, true); }
                        RandomPitch = ((float)Generic_Rand.NextDouble() / 5) + 0.9f;
                        Sounds_Play_Vol_Pitch(Snd_Laser4, 0.1f, RandomPitch);
                        xCurS.Weapon_Cooling_Down = true;
                        // The cooldown grows by the weapon delay plus 0 to 99, which staggers
                        // ships that fired together.
                        xCurS.Weapon_Cooldown += (xCurS.Weapon_Delay + Generic_Rand.Next(100));
                        xCurS.Weapon_DrawLength = xCurS.Weapon_DrawLength_Max;
                    }
                    // The beam counter also drops in the same frame the ship fires.
                    if (xCurS.Weapon_DrawLength > 0)
                    {
                        xCurS.Weapon_DrawLength--;
                    }
                }
                // Bombers work in two steps. In range of a live target, they start charging with a
                // cooldown of delay plus 100 to 499. Once Weapon_Ready is set, a bomb is dropped
                // toward the ship's target position and the flag is cleared.
                if (xCurS.Type == Ship_Type.Bomber)
                {
                    if (xCurS.Weapon_Ready)
                    {
                        Create_Bomber_Bomb(xCurS.Pos, xCurS.TargetPos);
                        xCurS.Weapon_Ready = false;
                        continue;
                    }
                    if (xCurS.Weapon_Cooling_Down) { continue; }
                    if (!xCurS.HasTarget) { continue; }
                    fDistance = Vector2.Distance(xCurS.Pos, xCurS.TargetPos);
                    if (fDistance > xCurS.Weapon_Range) { continue; }
                    xCurB = Get_Building_By_Id(xCurS.Target_ID);
                    if (xCurB == null) { continue; }
                    if (!xCurB.Alive) { continue; }
                    xCurS.Weapon_Cooling_Down = true;
                    xCurS.Weapon_Charging = true;
                    xCurS.Weapon_Cooldown += (xCurS.Weapon_Delay + Generic_Rand.Next(400) + 100);
                    Sounds_Play(Snd_Bomber_Charge);
                }
                // Cruiser Attacks
                if (xCurS.Type == Ship_Type.Cruiser_Sm)
                {
                    // Small cruisers fire a pair of missiles at target A, one at rotation +145 and
                    // one at +225 degrees, wrapped past 360; for example, a Rot of 300 gives 85
                    // and 165.
                    if (xCurS.Weapon_Cooling_Down) { continue; }
                    if (!xCurS.HasTarget) { continue; }
                    fDistance = Vector2.Distance(xCurS.Pos, xCurS.Target_A_Pos);
                    if (fDistance > xCurS.Weapon_Range) { continue; }
                    Sounds_Play_Vol(Snd_Missile_LRM_Launch, 0.3f);
                    float DrawRot = xCurS.Rot + 145;
                    float DrawRot2 = xCurS.Rot + 225;
                    if (DrawRot > 360) { DrawRot -= 360; }
                    if (DrawRot2 > 360) { DrawRot2 -= 360; }
                    Create_Cruiser_Missile(xCurS.Pos, xCurS.Target_A_Pos, DrawRot);
                    Create_Cruiser_Missile(xCurS.Pos, xCurS.Target_A_Pos, DrawRot2);
                    xCurS.Weapon_Cooling_Down = true;
                    xCurS.Weapon_Cooldown += (xCurS.Weapon_Delay + Generic_Rand.Next(400) + 100);
                }
                // Cruiser Large Attacks
                if (xCurS.Type == Ship_Type.Cruiser_Lg)
                {
                    // Large cruisers fire a six-shot volley during cooldown. Shot k goes once
                    // fewer than k shots have been fired and the cooldown is below Weapon_Delay -
                    // 200k; with delay 2000, shots go at 1800, 1600 and so on down to 800. Several
                    // thresholds crossed in one frame fire together. Shots 1–2 go to A, 3–4 to B
                    // and 5–6 to C. Odd shots leave at +145 and even shots at +225.
                    if (xCurS.Weapon_Cooling_Down)
                    {
                        for (k = 1; k <= 6; k++)
                        {
                            if (xCurS.Weapon_Shots_Fired < k && xCurS.Weapon_Cooldown < xCurS.Weapon_Delay - (k * 200))
                            {
                                xCurS.Weapon_Shots_Fired++;
                                float DrawRot3 = 0f;
                                if (k == 1 || k == 3 || k == 5)
                                {
                                    DrawRot3 = xCurS.Rot + 145;
                                }
                                else
                                {
                                    DrawRot3 = xCurS.Rot + 225;
                                }
                                if (DrawRot3 > 360) { DrawRot3 -= 360; }
                                if (k == 1 || k == 2)
                                {
                                    Create_Cruiser_Missile(xCurS.Pos, xCurS.Target_A_Pos, DrawRot3);
                                }
                                if (k == 3 || k == 4)
                                {
                                    Create_Cruiser_Missile(xCurS.Pos, xCurS.Target_B_Pos, DrawRot3);
                                }
                                if (k == 5 || k == 6)
                                {
                                    Create_Cruiser_Missile(xCurS.Pos, xCurS.Target_C_Pos, DrawRot3);
                                }
                            }
                        }
                        continue;
                    }
                    else
                    {
                        // The cruiser starts a volley when any of its three targets is in range,
                        // checking A, then B, then C. Starting only plays the sound and sets the
                        // cooldown; the missiles come from the branch above in later frames.
                        if (!xCurS.HasTarget) { continue; }
                        fDistance = Vector2.Distance(xCurS.Pos, xCurS.Target_A_Pos);
                        if (fDistance > xCurS.Weapon_Range)
                        {
                            fDistance = Vector2.Distance(xCurS.Pos, xCurS.Target_B_Pos);
                        }
                        if (fDistance > xCurS.Weapon_Range)
                        {
                            fDistance = Vector2.Distance(xCurS.Pos, xCurS.Target_C_Pos);
                        }
                        if (fDistance > xCurS.Weapon_Range) { continue; }
                        Sounds_Play_Vol(Snd_Missile_SRM_Launch, 0.3f);
                        xCurS.Weapon_Cooling_Down = true;
                        xCurS.Weapon_Cooldown += (xCurS.Weapon_Delay + Generic_Rand.Next(400) + 100);
                    }
                }

                // Carrier
                if (xCurS.Type == Ship_Type.Carrier)
                {
                    // While a launch is in progress, Carrier_Update_Launch_Coords moves the four
                    // launch points, and when it returns true, four real fighters are created at
                    // them. A new launch starts whenever the weapon is not cooling.
                    if (xCurS.Weapon_DrawLength != 0)
                    {
                        if (xCurS.Carrier_Update_Launch_Coords())
                        {
                            Create_Fighter(xCurS.Launch_Pos_A);
                            Create_Fighter(xCurS.Launch_Pos_B);
                            Create_Fighter(xCurS.Launch_Pos_C);
                            Create_Fighter(xCurS.Launch_Pos_D);
                        }
                    }
                    if (!xCurS.Weapon_Cooling_Down)
                    {
                        xCurS.Carrier_Launch_Fighters();
                    }
                }
            }

            // Buildings
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                // A turret fires when its beam has finished, it is alive, powered and not cooling,
                // and its stored target position is in range. The hit goes to the ship with the
                // target ID, or otherwise to the cruiser missile with that ID. Damage is weapon
                // damage times the damage modifier, truncated. The cooldown grows by cooldown
                // times the cooldown modifier plus 0 to 199; for example, 500 × 0.8 gives 400 plus
                // jitter.
                if (xCurB.Type == Building_Type.Turret)
                {
                    if (xCurB.Weapon_DrawLength <= 0)
                    {
                        if (!xCurB.Alive) { continue; }
                        if (!xCurB.Powered) { continue; }
                        if (xCurB.Cooling_Down) { continue; }
                        fDistance = Vector2.Distance(xCurB.Pos, xCurB.Target_Pos);
                        if (fDistance > xCurB.Weapon_Range * xCurB.Modifier_Range) { continue; }
                        Ship Target_Ship = Get_Ship_By_Id(xCurB.Target_ID);
                        if (Target_Ship != null)
                        {
                            // A false return from Hit leads to Destroy_Ship, which removes the
                            // ship and shows its explosion.
                            if (!Target_Ship.Hit((int)(xCurB.Weapon_Damage * xCurB.Modifier_Damage)))
                            {
                                Destroy_Ship(Target_Ship);
                            }
                        }
                        else
                        {
                            if (CruiserMissiles.Count == 0) { continue; }
                            xCurCMis = Get_Cruiser_Missile_By_Id(xCurB.Target_ID);
                            if (xCurCMis == null) { continue; }
                            xCurCMis.Hit((int)(xCurB.Weapon_Damage * xCurB.Modifier_Damage));
                        }
                        RandomPitch = ((float)Generic_Rand.NextDouble() / 5) + 0.9f;
                        Sounds_Play_Vol_Pitch(Snd_Laser4, 0.1f, RandomPitch);
                        xCurB.Cooling_Down = true;
                        xCurB.CurCooldown += (xCurB.Cooldown * xCurB.Modifier_Cooldown + Generic_Rand.Next(200));
                        xCurB.Weapon_DrawLength = xCurB.Weapon_DrawLength_Max;
                    }
                    if (xCurB.Weapon_DrawLength > 0)
                    {
                        xCurB.Weapon_DrawLength -= 1;
                    }
                    continue;
                }
                // Launchers fire only while the ship with the stored ID still exists and its last
                // known position is in range; the cooldown jitter here is 0 to 499.
                if (xCurB.Type == Building_Type.Missile_Launcher_LRM || xCurB.Type == Building_Type.Missile_Launcher_SRM)
                {
                    if (!xCurB.Alive) { continue; }
                    if (!xCurB.Powered) { continue; }
                    if (xCurB.Cooling_Down) { continue; }
                    fDistance = Vector2.Distance(xCurB.Pos, xCurB.Target_Pos);
                    if (fDistance > xCurB.Weapon_Range * xCurB.Modifier_Range) { continue; }
                    Ship Target_Ship = Get_Ship_By_Id(xCurB.Target_ID);
                    if (Target_Ship == null) { continue; }
                    if (xCurB.Type == Building_Type.Missile_Launcher_LRM)
                    {
                        RandomPitch = ((float)Generic_Rand.NextDouble() / 5) + 0.9f; 
                        Create_Missile_LRM(xCurB);
                    }
                    if (xCurB.Type == Building_Type.Missile_Launcher_SRM)
                    {
                        RandomPitch = ((float)Generic_Rand.NextDouble() / 5) + 0.9f; 
                        Create_Missile_SRM(xCurB);
                    }
                    xCurB.Cooling_Down = true;
                    xCurB.CurCooldown += (xCurB.Cooldown * xCurB.Modifier_Cooldown + Generic_Rand.Next(500));
                    continue;
                }
                // The beam counter drops even when the miner is dead or unpowered. When ready, the
                // miner keeps its mineral until the mineral is gone or empty, then takes the first
                // mineral in range that still has something left. With none available, it sets
                // MinerNoResources, which the HUD hint and the red miner texture show.
                if (xCurB.Type == Building_Type.Miner)
                {
                    if (xCurB.Weapon_DrawLength > 0)
                    {
                        xCurB.Weapon_DrawLength -= 1;
                    }
                    if (!xCurB.Alive) { continue; }
                    if (!xCurB.Powered) { continue; }
                    if (xCurB.Weapon_DrawLength <= 0)
                    {
                        if (xCurB.Cooling_Down) { continue; }
                        Mineral TargetMineral = Get_Mineral_By_Id(xCurB.Target_ID);
                        if (TargetMineral == null || TargetMineral.Amount <= 0)
                        {
                            for (int cCurM = 0; cCurM < Minerals.Count; cCurM++)
                            {
                                xCurM = Minerals[cCurM];
                                if (xCurM.Amount <= 0) { continue; }
                                fDistance = Vector2.Distance(xCurB.Pos, xCurM.Pos);
                                if (fDistance > xCurB.Weapon_Range * xCurB.Modifier_Range) { continue; }
                                xCurB.Update_Target(xCurM, fDistance);
                                TargetMineral = xCurM;
                                break;
                            }
                        }
                        if (TargetMineral == null)
                        {
                            xCurB.MinerNoResources = true;
                            continue;
                        }
                        xCurB.MinerNoResources = false;
                        // With mineral storage full, mining pauses, except on gas, which is still
                        // mined.
                        if (Resources.Minerals >= Resources.Minerals_Max &&
                            TargetMineral.Size != Mineral_Size.Gas &&
                            TargetMineral.Size != Mineral_Size.Gas_Small)
                        {
                            continue;
                        }
                        // The gain, truncated to an int, is doubled; for example, 4 gives 8. A
                        // false return from Mine destroys the mineral, and a gas mineral explodes
                        // in Destroy_Mineral.
                        if (!TargetMineral.Mine((int)xCurB.Resource_Gain * 2))
                        {
                            Destroy_Mineral(TargetMineral.ID);
                        }
                        xCurB.Cooling_Down = true;
                        xCurB.CurCooldown += (xCurB.Cooldown + Generic_Rand.Next(200));
                        xCurB.Weapon_DrawLength = xCurB.Weapon_DrawLength_Max;
                        continue;
                    }
                    continue;
                }

                // Each frame, a powered, ready tower with a target adds damage times damage
                // modifier to the target's health, shows its beam for 5 frames and turns toward
                // the target. Reaching full health clamps the value and starts the tower's
                // cooldown; a later targeting check then releases the target.
                if (xCurB.Type == Building_Type.Repair_Tower)
                {
                    if (xCurB.Weapon_DrawLength > 0)
                    {
                        xCurB.Weapon_DrawLength -= 1;
                    }
                    if (!xCurB.Powered) { continue; }
                    if (xCurB.Cooling_Down) { continue; }
                    if (xCurB.Target_ID == -1) { continue; }
                    xCurB2 = Get_Building_By_Id(xCurB.Target_ID);
                    if (xCurB2 == null) { continue; }
                    if (!xCurB2.Alive) { continue; }
                    if (xCurB2.Health < xCurB2.Health_Max)
                    {
                        xCurB2.Health += (int)(xCurB.Weapon_Damage * xCurB.Modifier_Damage);
                        xCurB.Weapon_DrawLength = 5;
                        xCurB.Rot = xCurB.Target_Angle + HALF_PI;
                        if (xCurB2.Health >= xCurB2.Health_Max)
                        {
                            xCurB2.Health = xCurB2.Health_Max;
                            xCurB.Cooling_Down = true;
                            xCurB.CurCooldown += (xCurB.Cooldown * xCurB.Modifier_Cooldown);
                        }
                        continue;
                    }
                    continue;
                }

                // While the beam counts down, the target is set Frozen again each frame.
                // Update_Ships clears Frozen after every move, so the freeze lasts only as long as
                // this beam.
                if (xCurB.Type == Building_Type.Freeze_Ray)
                {
                    if (xCurB.Weapon_DrawLength > 0)
                    {
                        xCurB.Weapon_DrawLength--;
                        Ship CurTargetShip = Get_Ship_By_Id(xCurB.Target_ID);
                        if (CurTargetShip != null)
                        {
                            CurTargetShip.Frozen = true;
                            xCurB.Rot = xCurB.Target_Angle + HALF_PI;
                        }
                    }
                }

                // Lays one mine each time its cooldown runs out, until Weapon_Max_Ammo mines are
                // out. Destroy_SpaceMine lowers the used count when one of its mines goes off,
                // which lets it lay another.
                if (xCurB.Type == Building_Type.Mine_Chucker && !xCurB.Cooling_Down && xCurB.Alive && xCurB.Weapon_Used_Ammo < xCurB.Weapon_Max_Ammo)
                {
                    xCurB.Weapon_Used_Ammo++;
                    xCurB.CurCooldown += (xCurB.Cooldown * xCurB.Modifier_Cooldown);
                    xCurB.Cooling_Down = true;
                    Create_SpaceMine(xCurB.Pos, xCurB.ID);
                }
            }
            // Move Missiles
            for (int i = 0; i < Missiles.Count; i++)
            {
                // LRM missiles home by copying their target ship's current position each frame,
                // while SRM missiles keep the point they were fired at. Finished missiles explode
                // and are removed inside the loop.
                xCurMis = Missiles[i];
                if (xCurMis.Type == "LRM" && xCurMis.Target != null)
                {
                    xCurMis.TargetPos = xCurMis.Target.Pos;
                }
                xCurMis.Move();
                if (xCurMis.Finished)
                {
                    Destroy_Missile(xCurMis);
                }
            }
            for (int i = 0; i < CruiserMissiles.Count; i++)
            {
                xCurCMis = CruiserMissiles[i];
                xCurCMis.Move();
                if (xCurCMis.Finished)
                {
                    Destroy_Cruiser_Missile(xCurCMis);
                }
            }
            for (int i = 0; i < Bomber_Bombs.Count; i++) {
                xCurBomb = Bomber_Bombs[i];
                xCurBomb.Move();
                if (xCurBomb.Finished) {
                    Destroy_Bomb(xCurBomb);
                }
            }

            // Move Space Mines
            for (int i = 0; i < SpaceMines.Count; i++)
            {
                // Only mines with positive speed move, but all of them spin.
                xCurSM = SpaceMines[i];
                if (xCurSM.Speed > 0) {
                    xCurSM.Move();
                }
                xCurSM.Rotate();
            }

        }

        /// <summary>
        /// Checks two mines per call, round-robin, and blows up the first one that has any ship
        /// closer than its Prox value, then returns. With a single mine, both checks look at that
        /// same mine.
        /// </summary>
        public void Update_SpaceMines() {
            float xfDistance = 0f;
            if (SpaceMines.Count == 0) { return; }
            for (int scan = 0; scan < 2; scan++) {
                Update_SpaceMines_Count++;
                if (Update_SpaceMines_Count >= SpaceMines.Count) { Update_SpaceMines_Count = 0; }
                xCurSM = SpaceMines[Update_SpaceMines_Count];
                xfDistance = 0f;
                for (int i = 0; i < Ships.Count; i++) {
                    xfDistance = Vector2.Distance(xCurSM.Pos, Ships[i].Pos);
                    if (xfDistance < xCurSM.Prox) {
                        Destroy_SpaceMine(xCurSM);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Raiders spend their first 90 calls warping in: the teleport sound plays at call 20, and
        /// the weapon is held cooling until call 90, when the ship is marked ready. Warping raiders
        /// are not moved, and warp-in continues during a cease-fire even though all other movement
        /// stops. Cruisers move by Cruiser_Move and other ships by Move, and dead ships are
        /// destroyed after moving.
        /// </summary>
        public void Update_Ships(float gt)
        {
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                if (xCurS.Type == Ship_Type.Raider)
                {
                    if (!xCurS.Raider_Ready)
                    {
                        xCurS.Raider_WarpIn++;
                        if (xCurS.Raider_WarpIn == 20)
                        {
                            Sounds_Play_Vol(Snd_Raider_Teleport, 0.9F);
                        }
                        xCurS.Weapon_Cooling_Down = true;
                        xCurS.Weapon_Cooldown = 100f;
                        if (xCurS.Raider_WarpIn >= 90)
                        {
                            xCurS.Weapon_Cooling_Down = false;
                            xCurS.Weapon_Cooldown = 0;
                            xCurS.Raider_Ready = true;
                        }
                        continue;
                    }
                }
                if (LevelMgr.CeaseFire) { continue; }
                if (xCurS.Type == Ship_Type.Cruiser_Sm || xCurS.Type == Ship_Type.Cruiser_Lg)
                {
                    xCurS.Cruiser_Move();
                }
                else
                {
                    xCurS.Move();
                }
                // Clearing the flag here means Frozen affects only the move above unless something
                // sets it again before the next call.
                xCurS.Frozen = false;

                if (!xCurS.Alive)
                {
                    Destroy_Ship(xCurS);
                }
            }
        }
        /// <summary>
        /// Resets the HUD's sell-minerals hint from the miners, removes dead buildings and spins
        /// the rest. At most one dead building is destroyed per call, because the method returns
        /// right after Destroy_Building changes the list and rebuilds power. Placement ghosts are
        /// dead but under construction, so they are skipped instead. Energy nodes and cooling
        /// freeze rays do not spin.
        /// </summary>
        public void Update_Buildings()
        {
            Hud.Show_Sell_Mineral = false;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (!xCurB.Alive)
                {
                    if (!xCurB.Currently_Building) { Destroy_Building(xCurB.ID, true); return; }
                    continue;
                }
                if (xCurB.MinerNoResources) { Hud.Show_Sell_Mineral = true; }
                if (xCurB.Type == Building_Type.Energy_Node) { continue; }
                if (xCurB.Type == Building_Type.Freeze_Ray && xCurB.Cooling_Down) { continue; }
                // Rotation stays in the range 0 to 2π; values past 2π wrap down and negative values
                // wrap up.
                xCurB.Rot += xCurB.RotDir;
                if (xCurB.Rot > MathHelper.TwoPi)
                {
                    xCurB.Rot -= MathHelper.TwoPi;
                }
                if (xCurB.Rot < 0)
                {
                    xCurB.Rot += MathHelper.TwoPi;
                }
            }
        }
        /// <summary>
        /// Adds each mineral's RotSpeed to its rotation once per call.
        /// </summary>
        public void Update_Minerals()
        {
            for (int i = 0; i < Minerals.Count; i++)
            {
                xCurM = Minerals[i];
                xCurM.Rot += xCurM.RotSpeed;
                if (xCurM.Rot > Math.PI)
                {
                    xCurM.Rot -= MathHelper.TwoPi;
                }
                if (xCurM.Rot < 0)
                {
                    xCurM.Rot += MathHelper.TwoPi;
                }
            }
        }

        /// <summary>
        /// Shows an explosion if asked, removes the building, and rebuilds the energy links before
        /// recomputing powered states, since power spreads along the new links. It then updates
        /// Resources from what is left. Callers pass false to remove a placement ghost quietly.
        /// </summary>
        public void Destroy_Building(int id, bool ShowExplosion)
        {
            Building CurB = Get_Building_By_Id(id);
            if (ShowExplosion)
            {
                if (CurB.Type == Building_Type.Solar)
                {
                    Create_Explosion(1, 1.5f, CurB.Pos);
                }
                else if (CurB.Type == Building_Type.Turret)
                {
                    Create_Explosion(1, 1.2f, CurB.Pos);
                }
                else if (CurB.Type == Building_Type.Energy_Node || CurB.Type == Building_Type.Miner)
                {
                    Create_Explosion(1, 0.8f, CurB.Pos);
                }
                else
                {
                    Create_Explosion(1, 1.0f, CurB.Pos);
                }
            }
            Buildings.Remove(CurB);
            Rebuild_All_Energy_Links();
            Update_Building_Powered_States();
            Resources.Update(this);
        }

        /// <summary>
        /// Refunds half the build cost and removes the building. The power network is not rebuilt
        /// here; Sell_Selected_Units does that once after selling.
        /// </summary>
        public void Sell_Building(Building Cur)
        {
            if (Cur.Selected)
            {
                Selections--;
            }
            Resources.Minerals += Building.Get_Build_Cost(Cur.Type) / 2;
            Buildings.Remove(Cur);
        }

        /// <summary>
        /// Removes a mineral; a gas mineral explodes first. Gas uses damage and radius 100, and
        /// small gas uses 50. Buildings inside half the radius take full damage, and farther ones
        /// take a linear share; for example, large gas 75 units away deals 100 - 0.75 × 100 = 25.
        /// </summary>
        public void Destroy_Mineral(int id)
        {
            xCurM = Get_Mineral_By_Id(id);
            if (xCurM.Size == Mineral_Size.Gas || xCurM.Size == Mineral_Size.Gas_Small)
            {
                int Damage;
                int Range;
                if (xCurM.Size == Mineral_Size.Gas)
                {
                    Range = Damage = 100;
                }
                else
                {
                    Range = Damage = 50;
                }
                float Dist = 0f;
                for (int i = 0; i < Buildings.Count; i++)
                {
                    xCurB = Buildings[i];
                    Dist = Vector2.Distance(xCurM.Pos, xCurB.Pos);
                    if (Dist < Range)
                    {
                        if (Dist / Range < 0.5)
                        {
                            xCurB.Hit(Damage);
                        }
                        else
                        {
                            xCurB.Hit((int)(Damage - ((Dist / Range) * Damage)));
                        }
                    }
                }
                Create_Explosion(1, 1, xCurM.Pos);
            }
            Minerals.Remove(xCurM);
        }
        /// <summary>
        /// Removes the ship with that ID with a plain explosion and no kamikaze blast.
        /// </summary>
        public void Destroy_Ship(int id)
        {
            Ship S = Get_Ship_By_Id(id);
            Create_Explosion(1, 1, S.Pos);
            Ships.Remove(S);
        }
        /// <summary>
        /// A kamikaze damages buildings other than Mine_Chuckers within its Weapon_Range. Damage is
        /// full inside half that range and falls off linearly beyond; for example, with damage 60
        /// and range 100, a building 80 away takes 60 - 48 = 12.
        /// </summary>
        public void Destroy_Ship(Ship S)
        {
            if (S.Type == Ship_Type.Kamikaze)
            {
                float Dist = 0f;
                for (int i = 0; i < Buildings.Count; i++)
                {
                    xCurB = Buildings[i];
                    if (xCurB.Type == Building_Type.Mine_Chucker) { continue; }
                    Dist = Vector2.Distance(S.Pos, xCurB.Pos);
                    if (Dist < S.Weapon_Range)
                    {
                        if (Dist / S.Weapon_Range < 0.5)
                        {
                            xCurB.Hit(S.Weapon_Damage);
                        }
                        else
                        {
                            xCurB.Hit((int)(S.Weapon_Damage - ((Dist / S.Weapon_Range) * S.Weapon_Damage)));
                        }
                    }
                }
            }
            Create_Explosion(1, 1, S.Pos);
            Ships.Remove(S);
        }
        /// <summary>
        /// Removes a ship with no explosion and no damage.
        /// </summary>
        public void Remove_Ship(Ship S)
        {
            Ships.Remove(S);
        }

        /// <summary>
        /// The blast hits ships within the missile's Range, with full damage inside half the range
        /// and a linear falloff beyond.
        /// </summary>
        public void Destroy_Missile(Missile M)
        {
            float Dist = 0f;
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                Dist = Vector2.Distance(M.Pos, xCurS.Pos);
                if (Dist < M.Range)
                {
                    if (Dist / M.Range < 0.5)
                    {
                        xCurS.Hit(M.Damage);
                    }
                    else
                    {
                        xCurS.Hit((int)(M.Damage - ((Dist / M.Range) * M.Damage)));
                    }
                }
            }
            Create_Explosion(2, 1, M.Pos);
            Missiles.Remove(M);
        }
        /// <summary>
        /// Uses the same falloff as Destroy_Missile, but against buildings, Mine_Chuckers included.
        /// </summary>
        public void Destroy_Cruiser_Missile(Cruiser_Missile M)
        {
            float Dist = 0f;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];

                Dist = Vector2.Distance(M.Pos, xCurB.Pos);
                if (Dist < M.Range)
                {
                    if (Dist / M.Range < 0.5)
                    {
                        xCurB.Hit(M.Damage);
                    }
                    else
                    {
                        xCurB.Hit((int)(M.Damage - ((Dist / M.Range) * M.Damage)));
                    }
                }
            }
            Create_Explosion(2, 1, M.Pos);
            CruiserMissiles.Remove(M);
        }

        /// <summary>
        /// A bomb deals its full damage to every building within its Range, with no falloff.
        /// </summary>
        public void Destroy_Bomb(Bomber_Bomb B) {
            float Dist = 0f;
            for (int i = 0; i < Buildings.Count; i++) {
                xCurB = Buildings[i];
                Dist = Vector2.Distance(B.Pos, xCurB.Pos);
                if (Dist < B.Range) {
                    xCurB.Hit(B.Damage);                    
                }
            }
            Create_Explosion(3, 1, B.Pos);
            Bomber_Bombs.Remove(B);
        }

        /// <summary>
        /// Every ship within Range takes full damage. If the mine has an owner that still exists,
        /// one unit of ammo goes back to it.
        /// </summary>
        public void Destroy_SpaceMine(SpaceMine M) {
            for (int i = 0; i < Ships.Count; i++) {
                xCurS = Ships[i];
                fDistance = Vector2.Distance(M.Pos, xCurS.Pos);
                if (fDistance < M.Range) { xCurS.Hit(M.Damage); }
            }
            if (M.ID != -1) {
                xCurB = Get_Building_By_Id(M.ID);
                if (xCurB != null) {
                    xCurB.Weapon_Used_Ammo--;
                }
            }
            Create_Explosion(1, 1, M.Pos);
            SpaceMines.Remove(M);
        }

        /// <summary>
        /// Returns the first selected building in list order, or null.
        /// </summary>
        public Building Get_Selected_Building()
        {
            for (int i = 0; i < Buildings.Count; i++)
            {
                if (Buildings[i].Selected)
                {
                    return Buildings[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Stars move at a tenth of the camera's speed in the opposite direction; for example, a
        /// camera x of 500 puts the starfield at -50. No clamping happens here; Cap_View does that.
        /// </summary>
        public void Update_PlayerPos(Vector2 InPos)
        {
            PlayerPos.X = InPos.X;
            StarsPos.X = 0 - (PlayerPos.X / 10f);
            PlayerPos.Y = InPos.Y;
            StarsPos.Y = 0 - (PlayerPos.Y / 10f);
        }

        /// <summary>
        /// Sells either every selected building or, with Spent_Miners_Only, every building flagged
        /// MinerNoResources. The power network and resources are rebuilt once after the loop, and
        /// one sound plays if anything was sold.
        /// </summary>
        public void Sell_Selected_Units(bool Spent_Miners_Only)
        {
            bool Sold = false;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB == null) { continue; }
                if (!Spent_Miners_Only && xCurB.Selected)
                {
                    Sell_Building(xCurB);
                    // Sell_Building removed the building at i, so the next one has moved into i
                    // and the index steps back to reach it.
                    i--;
                    Sold = true;
                }
                else if (Spent_Miners_Only && xCurB.MinerNoResources)
                {
                    Sell_Building(xCurB);
                    i--;
                    Sold = true;
                }
            }
            Rebuild_All_Energy_Links();
            Update_Building_Powered_States();
            Resources.Update(this);
            if (Sold)
            {
                Sounds_Play(Snd_Build_Select);
            }
        }

        /// <summary>
        /// A cooldown of 10000 holds every weapon idle until Game_Resume_Fire replaces it.
        /// </summary>
        public void Game_Cease_Fire()
        {
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                xCurB.CurCooldown = 10000f;
                xCurB.Cooling_Down = true;
            }
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                xCurS.Weapon_Cooldown = 10000f;
                xCurS.Weapon_Cooling_Down = true;
            }
        }

        /// <summary>
        /// Each weapon gets its own cooldown of 1 to 250, so firing resumes staggered rather than
        /// in one burst.
        /// </summary>
        public void Game_Resume_Fire()
        {
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                xCurB.CurCooldown = Generic_Rand.Next(250) + 1;
                xCurB.Cooling_Down = true;
            }
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                xCurS.Weapon_Cooldown = Generic_Rand.Next(250) + 1;
                xCurS.Weapon_Cooling_Down = true;
            }
        }

        /// <summary>
        /// Flood-fills power over the links. Solar buildings start powered and everything else
        /// unpowered; then each pass powers both ends of every link held by a powered building,
        /// until a pass powers nothing new. A link ID with no matching link throws when its
        /// endpoint is read, and the catch skips that link.
        /// </summary>
        public void Update_Building_Powered_States()
        {
            // Unpower all buildings
            int x;
            for (x = 0; x < Buildings.Count; x++)
            {
                xCurB = Buildings[x];
                if (xCurB.Type != Building_Type.Solar) { xCurB.Powered = false; }
                else { xCurB.Powered = true; }
            }
            Building CurB = null;
            Energy_Link curLink = null;
            Boolean NewPowered = true;
            while (NewPowered)
            {
                NewPowered = false;
                for (x = 0; x < Buildings.Count; x++)
                {
                    xCurB = Buildings[x];
                    if (xCurB.Powered)
                    {
                        for (int y = 0; y < xCurB.Energy_Links.Count; y++)
                        {
                            CurB = null; curLink = null;
                            try
                            {
                                curLink = Get_Energy_Link_By_Id(xCurB.Energy_Links[y]);
                                CurB = Get_Building_By_Id(curLink.Pos_ID);
                            }
                            catch
                            {
                                continue;
                            }
                            if (CurB != null)
                            {
                                // A building's own end of the link is skipped; only the far end
                                // can change.
                                if (CurB.ID != xCurB.ID)
                                {
                                    if (!CurB.Powered)
                                    {
                                        CurB.Powered = true;
                                        NewPowered = true;
                                    }
                                }
                            }
                            CurB = Get_Building_By_Id(curLink.Target_ID);
                            if (CurB != null)
                            {
                                if (CurB.ID != xCurB.ID)
                                {
                                    if (!CurB.Powered)
                                    {
                                        CurB.Powered = true;
                                        NewPowered = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the camera between 0 and the level limits on both axes, and moves the starfield to
        /// match.
        /// </summary>
        public void Cap_View()
        {
            if (PlayerPos.X < 0) { PlayerPos.X = 0; }
            if (PlayerPos.Y < 0) { PlayerPos.Y = 0; }
            if (PlayerPos.X > LevelMgr.Level_Limit_Width) { PlayerPos.X = LevelMgr.Level_Limit_Width; }
            if (PlayerPos.Y > LevelMgr.Level_Limit_Height) { PlayerPos.Y = LevelMgr.Level_Limit_Height; }
            StarsPos.X = -(PlayerPos.X / 10f);
            StarsPos.Y = -(PlayerPos.Y / 10f);
        }
        /// <summary>
        /// Turns a touch into a camera position, measuring the touch from (1108, 618).
        /// Horizontally, the offset is divided by 145 over the level width, and offsets past 165
        /// jump to the full level width. Vertically, the offset is measured back from 129, so
        /// higher touches give larger world Y and offsets past 129 give 0. Cap_View then clamps the
        /// result. For example, a level width of 2900 gives a scale of 0.05, so an offset of 72
        /// gives x 1440.
        /// </summary>
        public void Minimap_Scroll(float TouchX, float TouchY)
        {
            float Scale_X = 145f / LevelMgr.Level_Limit_Width;
            float Scale_Y = 119f / LevelMgr.Level_Limit_Height;
            float dx; float dy;
            float tx = TouchX - 1108; if (tx > 165) { dx = 145 / Scale_X; }
            else { dx = tx / Scale_X; }
            float ty = TouchY - 618; if (ty > 129) { dy = 0; }
            else { dy = Math.Abs(ty - 129) / Scale_Y; }
            PlayerPos.X = dx;
            PlayerPos.Y = dy;
            Cap_View();
        }
        /// <summary>
        /// Draws one layer per call, chosen by Type. World positions become screen positions by
        /// subtracting PlayerPos, and most layers skip items whose screen point lies outside -50 to
        /// 1330 across and -50 to 800 down. Some layers also advance game state while drawing:
        /// cats, the dark turret bullet, the planet sequence and the kamikaze texture cycles move
        /// only when their layer is drawn.
        /// </summary>
        public void Draw(SpriteBatch sb, Draw_Type Type)
        {
            if (Type == Draw_Type.Background)
            {
                if (Tex_Bg_Loaded)
                {
                    sb.Draw(Tex_Bg, new Vector2(), Color.White);
                }
            }
            if (Type == Draw_Type.Starfield)
            {
                // Tiles the star texture Level_Width by Level_Height times, one view size apart,
                // all shifted by StarsPos.
                for (int x1 = 0; x1 < LevelMgr.Level_Width; x1++)
                {
                    for (int y1 = 0; y1 < LevelMgr.Level_Height; y1++)
                    {
                        sb.Draw(Stars, StarsPos + new Vector2(x1 * ViewWidth, y1 * ViewHeight), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                    }
                }
            }
            if (Type == Draw_Type.Planet)
            {
                int Lvl = LevelMgr.Level;
                // Draw_Planet loads the art on first use for the levels that have it; for the
                // rest, the loaded flag stays false and this layer returns.
                Draw_Planet(sb);
                if (!Tex_Planet_Loaded) { return; }
                if (Lvl == 6)
                {
                    // On level 6, the art is drawn 53 units left of and 58 units above PlanetPos.
                    DrawX = PlanetPos.X - PlayerPos.X;
                    DrawY = PlanetPos.Y - PlayerPos.Y;
                    DrawX -= 53;
                    DrawY -= 58;
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glDraw(sb, Tex_Planet);
                }
                else if (Lvl == 2 || Lvl == 16)
                {
                    DrawX = PlanetPos.X - PlayerPos.X;
                    DrawY = PlanetPos.Y - PlayerPos.Y;
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glDraw(sb, Tex_Planet);

                    // Once the dark turret is within 200 units and has not launched yet, 25 cats
                    // are created at once, each with one of three textures picked at random. The
                    // launch sound plays and the music drops to 20%. No cats are drawn on the
                    // launch call itself.
                    if (DarkTurret.fDistance < 200 && !DarkTurret.CatsLaunched)
                    {
                        DarkTurret.CatsLaunched = true;
                        Sound_Imp_Play(Snd_Cat_Launch, 0.4f);
                        Song_SetVolume(.2f);
                        for (int b = 0; b < 25; b++)
                        {
                            int CatType = Generic_Rand.Next(3) + 1;
                            if (CatType == 1)
                            {
                                Cats.Add(new Cat(DarkTurret.bPos, DarkTurret.Target, Tex_Planet.Width, CatType, Generic_Rand.Next(10000), Tex_Cat_1));
                            }
                            if (CatType == 2)
                            {
                                Cats.Add(new Cat(DarkTurret.bPos, DarkTurret.Target, Tex_Planet.Width, CatType, Generic_Rand.Next(10000), Tex_Cat_2));
                            }
                            if (CatType == 3)
                            {
                                Cats.Add(new Cat(DarkTurret.bPos, DarkTurret.Target, Tex_Planet.Width, CatType, Generic_Rand.Next(10000), Tex_Cat_3));
                            }
                        }
                    }
                    else
                    {
                        if (DarkTurret.CatsLaunched)
                        {
                            for (int b = 0; b < Cats.Count; b++)
                            {
                                xCurCat = Cats[b];
                                glLoadIdentity();
                                glTranslatef(xCurCat.Pos.X - PlayerPos.X, xCurCat.Pos.Y - PlayerPos.Y, 0);
                                glRotatef(xCurCat.Rot, 0, 0, 1);
                                glScalef(xCurCat.Scale);
                                glDrawRotated(sb, xCurCat.Tex, xCurCat.Origin);
                                xCurCat.Move();
                                // On level 16, each cat slows by 0.7% per drawn frame until its
                                // speed is no longer above 0.3.
                                if (Lvl == 16)
                                {
                                    if (xCurCat.Movement_Speed > 0.3f)
                                    {
                                        xCurCat.Movement_Speed *= ((float)(1f - 0.007));
                                    }
                                }
                                if (xCurCat.Finished)
                                {
                                    Cats.Remove(xCurCat);
                                    // The removed cat's index is taken by the next one, so the
                                    // counter steps back.
                                    b--;
                                }
                            }
                            // Cats are drawn scaled, so the scale is put back for later layers.
                            GLScale = 1f;
                        }
                        else
                        {
                            DarkTurret.Draw(sb, PlayerPos, Hud.Tex_Resources_Power_Bar);
                            if (DarkTurret.Fired)
                            {
                                DarkTurret.Move_Bullet();
                            }
                        }
                    }
                    
                }
                else if (!LevelMgr.Events[LevelMgr.ePlanet_Destroyed])
                {
                    // Other planet levels draw the planet until the destroyed event is set. Once
                    // the dark turret reports Finished, a 170-frame sequence runs: the planet
                    // shrinks to nothing over frames 1 to 89, the teleport sound plays at 60, and
                    // from 61 the black hole animation plays at the planet's centre. At 171 the
                    // counter resets and the event is set, which ends this branch.
                    DrawX = PlanetPos.X - PlayerPos.X;
                    DrawY = PlanetPos.Y - PlayerPos.Y;
                    if (DarkTurret.Finished)
                    {
                        if (Planet_Transision < 90)
                        {
                            glLoadIdentity();
                            glTranslatef(DrawX, DrawY, 0);
                            // The scale falls from 1 to 0 while the offset grows to half the
                            // texture, so the planet shrinks about its centre. For example, a
                            // 200-wide planet at frame 45 is drawn 100 wide starting 50 in,
                            // keeping its middle at 100.
                            float Scale = (Math.Abs(Planet_Transision - 90) / 90f);
                            float Progress = (Planet_Transision / 90f);
                            glTranslatef((Tex_Planet.Width / 2) * Progress, (Tex_Planet.Height / 2) * Progress, 0);
                            glScalef(Scale);
                            glDraw(sb, Tex_Planet);
                            GLScale = 1f;
                        }
                        if (Planet_Transision == 60)
                        {
                            Sounds_Play_Vol(Snd_Planet_Teleport, 1.0f);
                        }
                        if (Planet_Transision > 60)
                        {
                            glLoadIdentity();
                            glTranslatef(DrawX + (Tex_Planet.Width / 2), DrawY + (Tex_Planet.Width / 2), 0);
                            Animation_BlackHole.draw(sb, Planet_Transision - 60, GLDrawPos, GLRot);
                        }
                        Planet_Transision++;
                        if (Planet_Transision == 171) { Planet_Transision = 1; LevelMgr.Events[LevelMgr.ePlanet_Destroyed] = true; }
                    }
                    else
                    {
                        glLoadIdentity();
                        glTranslatef(DrawX, DrawY, 0);
                        glDraw(sb, Tex_Planet);
                    }
                    DarkTurret.Draw(sb, PlayerPos, Hud.Tex_Resources_Power_Bar);
                    if (DarkTurret.Fired)
                    {
                        DarkTurret.Move_Bullet();
                    }
                }
                // On level 8, after the destroyed event, the destroyer is drawn at DestroyerPos
                // about its centre, and the dark turret keeps drawing and moving its bullet.
                if (LevelMgr.Level == 8 && LevelMgr.Events[LevelMgr.ePlanet_Destroyed])
                {
                    DrawX = DestroyerPos.X - PlayerPos.X;
                    DrawY = DestroyerPos.Y - PlayerPos.Y;
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(210, 0, 0, 1);
                    glDrawRotated(sb, Tex_Destroyer, new Vector2(Tex_Destroyer.Width / 2, Tex_Destroyer.Height / 2));
                    DarkTurret.Draw(sb, PlayerPos, Hud.Tex_Resources_Power_Bar);
                    if (DarkTurret.Fired)
                    {
                        DarkTurret.Move_Bullet();
                    }
                }
            }

            if (Type == Draw_Type.Missile)
            {
                // Each missile draws an animation frame at its position, rotated to its heading.
                for (int i = 0; i < Missiles.Count; i++)
                {
                    CurMissile = Missiles[i];
                    DrawX = CurMissile.Pos.X - PlayerPos.X;
                    DrawY = CurMissile.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurMissile.DrawRot, 0, 0, 1);
                    Animation_Missile.draw(sb, CurMissile.CurFrame, GLDrawPos, GLRot);
                }
            }
            if (Type == Draw_Type.Cruiser_Missile)
            {
                for (int i = 0; i < CruiserMissiles.Count; i++)
                {
                    CurCMissile = CruiserMissiles[i];
                    DrawX = CurCMissile.Pos.X - PlayerPos.X;
                    DrawY = CurCMissile.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurCMissile.DrawRot, 0, 0, 0);
                    Animation_Missile.draw(sb, CurCMissile.CurFrame, GLDrawPos, GLRot);
                }
            }

            // Ship kinds are drawn in separate passes, fighters first and carriers last, so later
            // kinds appear on top of earlier ones.
            if (Type == Draw_Type.Fighter)
            {
                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (!CurShip.Alive) { continue; }
                    if (CurShip.Type != Ship_Type.Fighter) { continue; }
                    DrawX = CurShip.Pos.X - PlayerPos.X;
                    DrawY = CurShip.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurShip.Rot * RotationTick, 0, 0, 1);
                    glDrawRotated(sb, Tex_Fighter, CurShip.Origin);
                }
                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (!CurShip.Alive) { continue; }
                    if (CurShip.Type != Ship_Type.Raider) { continue; }
                    DrawX = CurShip.Pos.X - PlayerPos.X;
                    DrawY = CurShip.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    // While warping in, a raider shows the black hole animation at frame
                    // Raider_WarpIn. The ship itself appears from frame 41 and overlaps the
                    // animation until it is ready at 90.
                    if (!CurShip.Raider_Ready)
                    {
                        if (CurShip.Raider_WarpIn > 0)
                        {
                            glLoadIdentity();
                            glTranslatef(DrawX, DrawY, 0);
                            Animation_BlackHole.draw(sb, CurShip.Raider_WarpIn, GLDrawPos, GLRot);
                        }
                    }
                    if (CurShip.Raider_Ready || CurShip.Raider_WarpIn > 40)
                    {
                        glLoadIdentity();
                        glTranslatef(DrawX, DrawY, 0);
                        glRotatef(CurShip.Rot * RotationTick, 0, 0, 1);
                        glDrawRotated(sb, Tex_Raider, CurShip.Origin);
                    }
                }
                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (!CurShip.Alive) { continue; }
                    if (CurShip.Type != Ship_Type.Mineral) { continue; }
                    DrawX = CurShip.Pos.X - PlayerPos.X;
                    DrawY = CurShip.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurShip.Rot * RotationTick, 0, 0, 1);
                    // Mineral ships reuse the mineral textures, chosen by the size stored at
                    // creation.
                    switch (CurShip.MineralSize)
                    {
                        case Mineral_Size.Small_Blue:
                            glDrawRotated(sb, Tex_Mineral_Blue_Sm, CurShip.Origin);
                            break;
                        case Mineral_Size.Medium_Blue:
                            glDrawRotated(sb, Tex_Mineral_Blue_Med, CurShip.Origin);
                            break;
                        case Mineral_Size.Large_Blue:
                            glDrawRotated(sb, Tex_Mineral_Blue_Lg, CurShip.Origin);
                            break;
                        case Mineral_Size.Rock_Blue:
                            glDrawRotated(sb, Tex_Mineral_Rock_Blue, CurShip.Origin);
                            break;
                        case Mineral_Size.Small_Purple:
                            glDrawRotated(sb, Tex_Mineral_Purple_Sm, CurShip.Origin);
                            break;
                        case Mineral_Size.Medium_Purple:
                            glDrawRotated(sb, Tex_Mineral_Purple_Med, CurShip.Origin);
                            break;
                        case Mineral_Size.Gas:
                            glDrawRotated(sb, Tex_Mineral_Gas, CurShip.Origin);
                            break;
                        case Mineral_Size.Gas_Small:
                            glDrawRotated(sb, Tex_Mineral_Gas_Sm, CurShip.Origin);
                            break;
                    }
                }
                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (!CurShip.Alive) { continue; }
                    if (CurShip.Type != Ship_Type.Bomber) { continue; }
                    DrawX = CurShip.Pos.X - PlayerPos.X;
                    DrawY = CurShip.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    // A charging bomber draws its charge animation underneath the ship.
                    if (CurShip.Weapon_Charging)
                    {
                        glLoadIdentity();
                        glTranslatef(DrawX, DrawY, 0);
                        glRotatef(CurShip.Rot, 0, 0, 1);
                        Animation_Bomber_Charge.draw(sb, CurShip.Weapon_CurFrame, GLDrawPos, GLRot);
                    }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurShip.Rot * RotationTick, 0, 0, 1);
                    glDrawRotated(sb, Tex_Bomber, CurShip.Origin);
                }

                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (!CurShip.Alive) { continue; }
                    if (CurShip.Type != Ship_Type.Kamikaze) { continue; }
                    DrawX = CurShip.Pos.X - PlayerPos.X;
                    DrawY = CurShip.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurShip.Rot * RotationTick, 0, 0, 1);
                    // The counter runs from 1 up to Kamikaze_Counter_Max and then starts over; the
                    // second texture is chosen at count 5 and the first at 15. For example, with a
                    // maximum of 20, the second texture shows for counts 5 to 14 and the first for
                    // 15 to 20 and 1 to 4.
                    CurShip.Kamikaze_Counter++;
                    if (CurShip.Kamikaze_Counter > CurShip.Kamikaze_Counter_Max)
                    {
                        CurShip.Kamikaze_Counter = 1;
                    }

                    if (CurShip.Kamikaze_Counter == 5) { CurShip.Kamikaze_Mode = 2; }
                    if (CurShip.Kamikaze_Counter == 15) { CurShip.Kamikaze_Mode = 1; }

                    if (CurShip.Kamikaze_Mode == 1)
                    {
                        glDrawRotated(sb, Tex_Kamikaze_1, CurShip.Origin);
                    }
                    if (CurShip.Kamikaze_Mode == 2)
                    {
                        glDrawRotated(sb, Tex_Kamikaze_2, CurShip.Origin);
                    }
                }


                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (!CurShip.Alive) { continue; }
                    if (!(CurShip.Type == Ship_Type.Cruiser_Lg || CurShip.Type == Ship_Type.Cruiser_Sm)) { continue; }
                    DrawX = CurShip.Pos.X - PlayerPos.X;
                    DrawY = CurShip.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurShip.fDrawRot, 0, 0, 1);
                    if (CurShip.Type == Ship_Type.Cruiser_Sm)
                    {
                        glDrawRotated(sb, Tex_Cruiser_Sm, CurShip.Origin);
                    }
                    if (CurShip.Type == Ship_Type.Cruiser_Lg)
                    {
                        glDrawRotated(sb, Tex_Cruiser_Lg, CurShip.Origin);
                    }
                }
                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (!CurShip.Alive) { continue; }
                    if (CurShip.Type == Ship_Type.Carrier)
                    {
                        DrawX = CurShip.Pos.X - PlayerPos.X;
                        DrawY = CurShip.Pos.Y - PlayerPos.Y;
                        if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                        // During a launch, the four fighters are drawn at the carrier's launch
                        // points. Their rotations are converted from degrees with DrawFromOldRot
                        // and turned by a further 3π/2.
                        if (CurShip.Weapon_DrawLength != 0)
                        {
                            Vector2 Origin = new Vector2(Tex_Fighter.Width / 2, Tex_Fighter.Height / 2);
                            glLoadIdentity();
                            glTranslatef(CurShip.Launch_Pos_A.X - PlayerPos.X, CurShip.Launch_Pos_A.Y - PlayerPos.Y, 0);
                            glRotatef(CurShip.Launch_Pos_A_Rot * DrawFromOldRot + (HALF_PI_TIMES_3), 0, 0, 1);
                            glDrawRotated(sb, Tex_Fighter, Origin);
                            glLoadIdentity();
                            glTranslatef(CurShip.Launch_Pos_B.X - PlayerPos.X, CurShip.Launch_Pos_B.Y - PlayerPos.Y, 0);
                            glRotatef(CurShip.Launch_Pos_B_Rot * DrawFromOldRot + (HALF_PI_TIMES_3), 0, 0, 1);
                            glDrawRotated(sb, Tex_Fighter, Origin);
                            glLoadIdentity();
                            glTranslatef(CurShip.Launch_Pos_C.X - PlayerPos.X, CurShip.Launch_Pos_C.Y - PlayerPos.Y, 0);
                            glRotatef(CurShip.Launch_Pos_C_Rot * DrawFromOldRot + (HALF_PI_TIMES_3), 0, 0, 1);
                            glDrawRotated(sb, Tex_Fighter, Origin);
                            glLoadIdentity();
                            glTranslatef(CurShip.Launch_Pos_D.X - PlayerPos.X, CurShip.Launch_Pos_D.Y - PlayerPos.Y, 0);
                            glRotatef(CurShip.Launch_Pos_D_Rot * DrawFromOldRot + (HALF_PI_TIMES_3), 0, 0, 1);
                            glDrawRotated(sb, Tex_Fighter, Origin);
                        }
                        glLoadIdentity();
                        glTranslatef(DrawX, DrawY, 0);
                        glRotatef(CurShip.fDrawRot, 0, 0, 1);
                        glDrawRotated(sb, Tex_Carrier, CurShip.Origin);
                    }
                }
            }

            if (Type == Draw_Type.Building)
            {
                // The pulse moves once per Building layer call, not once per building, so every
                // building under construction pulses together; going from 255 to 0 takes about 15
                // calls.
                if (Draw_TransColor_DirUp)
                {
                    Draw_TransColor += 18;
                }
                else
                {
                    Draw_TransColor -= 18;
                }
                if (Draw_TransColor <= 0)
                {
                    Draw_TransColor_DirUp = true;
                    Draw_TransColor = 0;
                }
                if (Draw_TransColor >= 255)
                {
                    Draw_TransColor_DirUp = false;
                    Draw_TransColor = 255;
                }
                for (int i = 0; i < Buildings.Count; i++)
                {
                    CurBuilding = Buildings[i];
                    DrawX = CurBuilding.Pos.X - PlayerPos.X;
                    DrawY = CurBuilding.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    if (CurBuilding.Selected)
                    {
                        glLoadIdentity();
                        // The selection marker is drawn from its top-left corner, 17 units up and
                        // to the left of the building's centre.
                        glTranslatef(DrawX - 17, DrawY - 17, 0);
                        glDraw(sb, Tex_Selected_Green);
                    }

                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurBuilding.Rot, 0, 0, 1);
                    // Buildings under construction are tinted with the pulse level, and the tint
                    // is switched off again after the draw so it does not reach the next building.
                    if (CurBuilding.Currently_Building)
                    {
                        GLModulate = true;
                        GLColor = new Color(Draw_TransColor, Draw_TransColor, Draw_TransColor, Draw_TransColor);
                    }
                    // Starts with the Solar texture, which stays in place for any type without a
                    // case.
                    Texture2D CurTex = Tex_B_Solar;
                    switch (CurBuilding.Type)
                    {
                        case Building_Type.Solar:
                            CurTex = Tex_B_Solar;
                            break;
                        case Building_Type.Miner:
                            if (!CurBuilding.MinerNoResources)
                            {
                                CurTex = Tex_B_Miner;
                            }
                            else
                            {
                                CurTex = Tex_B_MinerRed;
                            }
                            break;
                        case Building_Type.Energy_Node:
                            if (CurBuilding.Energy_Links_Maxed)
                            {
                                CurTex = Tex_B_Energy_Node_Full;
                            }
                            else
                            {
                                CurTex = Tex_B_Energy_Node;
                            }
                            break;
                        case Building_Type.Repair_Tower:
                            CurTex = Tex_B_Repair_Tower;
                            break;
                        case Building_Type.Metal_Maker:
                            CurTex = Tex_B_Metal_Maker;
                            break;
                        case Building_Type.Storage_Energy:
                            CurTex = Tex_B_Storage_Power;
                            break;
                        case Building_Type.Storage_Minerals:
                            CurTex = Tex_B_Storage_Minerals;
                            break;
                        case Building_Type.Turret:
                            CurTex = Tex_B_Turret;
                            break;
                        case Building_Type.Missile_Launcher_LRM:
                            CurTex = Tex_B_Missile_Launcher;
                            break;
                        case Building_Type.Missile_Launcher_SRM:
                            CurTex = Tex_B_Missile_Launcher;
                            break;
                        case Building_Type.Mine_Chucker:
                            CurTex = Tex_B_Mine_Chucker;
                            break;
                        case Building_Type.Modifier_Damage:
                            CurTex = Tex_B_Modifier_Damage;
                            break;
                        case Building_Type.Modifier_Range:
                            CurTex = Tex_B_Modifier_Range;
                            break;
                        case Building_Type.Modifier_Cooldown:
                            CurTex = Tex_B_Modifier_Cooldown;
                            break;
                        case Building_Type.Freeze_Ray:
                            CurTex = Tex_B_Freeze_Ray;
                            break;
                    }
                    glDrawRotated(sb, CurTex, CurBuilding.Origin);

                    if (CurBuilding.Currently_Building)
                    {
                        GLModulate = false;
                        GLColor = Color.White;
                    }
                    continue;
                }
            }

            if (Type == Draw_Type.Weapon)
            {
                // Beam lasers are strips from shooter to target, so they are drawn only while the
                // beam counter is above zero.
                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (CurShip.Type != Ship_Type.Fighter) { continue; }
                    if (CurShip.Weapon_DrawLength > 0)
                    {
                        Draw_Fighter_Laser(sb, CurShip, Tex_Fighter_Laser);
                    }
                }
                for (int i = 0; i < Ships.Count; i++)
                {
                    CurShip = Ships[i];
                    if (CurShip.Type != Ship_Type.Raider && CurShip.Type != Ship_Type.Mineral) { continue; }
                    if (CurShip.Weapon_DrawLength > 0)
                    {
                        Draw_Fighter_Laser(sb, CurShip, Tex_Raider_Laser);
                    }
                }
                for (int i = 0; i < Buildings.Count; i++)
                {
                    CurBuilding = Buildings[i];
                    if (CurBuilding.Type != Building_Type.Turret) { continue; }
                    if (CurBuilding.Weapon_DrawLength > 0)
                    {
                        Draw_Building_Laser(sb, CurBuilding, Tex_B_Turret_Laser);
                    }
                }
                // Draw_Building_Laser leaves GLColor at a faded value; resetting it to white here
                // gives repair beams full strength.
                GLColor = Color.White; GLModulate = false;
                for (int i = 0; i < Buildings.Count; i++)
                {
                    CurBuilding = Buildings[i];
                    if (CurBuilding.Type != Building_Type.Repair_Tower) { continue; }
                    if (CurBuilding.Weapon_DrawLength > 0)
                    {
                        Draw_Building_RepairTower_Laser(sb, CurBuilding);
                    }
                }
                for (int i = 0; i < SpaceMines.Count; i++)
                {
                    CurMine = SpaceMines[i];
                    glLoadIdentity();
                    glTranslatef(CurMine.Pos.X - PlayerPos.X, CurMine.Pos.Y - PlayerPos.Y, 0);
                    glRotatef(CurMine.Rot, 0, 0, 1);
                    // The second translation by the origin, combined with drawing about that
                    // origin, puts the mine's unrotated top-left corner at its position while it
                    // spins about its centre.
                    glTranslatef(CurMine.Origin.X, CurMine.Origin.Y, 0);
                    glDrawRotated(sb, Tex_SpaceMine, CurMine.Origin);
                }
                for (int i = 0; i < Bomber_Bombs.Count; i++)
                {
                    xCurBomb = Bomber_Bombs[i];
                    glLoadIdentity();
                    glTranslatef(xCurBomb.Pos.X - PlayerPos.X, xCurBomb.Pos.Y - PlayerPos.Y, 0);
                    glRotatef(xCurBomb.Rot, 0, 0, 1);
                    Animation_Bomber_Bomb.draw(sb, xCurBomb.CurFrame, GLDrawPos, GLRot);
                }
            }
            if (Type == Draw_Type.Energy_Link)
            {
                for (int i = 0; i < Energy_Links.Count; i++)
                {
                    try
                    {
                        CurLink = Energy_Links[i];
                        if (CurLink == null) { continue; }
                        // The link texture is cropped to a strip Distance long and 3 high, then
                        // rotated by the link's angle about (1.5, 1.5), so it starts at the link's
                        // position and ends at the other building.
                        sb.Draw(Tex_Energy_Link, (CurLink.Pos - PlayerPos), new Rectangle(0, 0, (int)CurLink.Distance, 3), Color.White, CurLink.Angle, new Vector2(1.5f, 1.5f), 1.0F, SpriteEffects.None, 0);
                    }
                    catch (IndexOutOfRangeException)
                    {
                        continue;
                    }
                }
                // Each preview line is drawn the same way, with its texture chosen by colour name.
                for (int i = 0; i < Build_Lines.Count; i++)
                {
                    try
                    {
                        CurLine = Build_Lines[i];
                        Draw_BuildLine(sb, CurLine);
                    }
                    catch (IndexOutOfRangeException)
                    {
                        continue;
                    }
                }
            }
            if (Type == Draw_Type.Mineral)
            {
                for (int i = 0; i < Minerals.Count; i++)
                {
                    CurMineral = Minerals[i];
                    DrawX = CurMineral.Pos.X - PlayerPos.X;
                    DrawY = CurMineral.Pos.Y - PlayerPos.Y;
                    if ((DrawX < -50) || (DrawX > 1330) || (DrawY < -50) || (DrawY > 800)) { continue; }
                    switch (CurMineral.Size)
                    {
                        case Mineral_Size.Small_Blue:
                            CurTex = Tex_Mineral_Blue_Sm;
                            break;
                        case Mineral_Size.Medium_Blue:
                            CurTex = Tex_Mineral_Blue_Med;
                            break;
                        case Mineral_Size.Large_Blue:
                            CurTex = Tex_Mineral_Blue_Lg;
                            break;
                        case Mineral_Size.Rock_Blue:
                            CurTex = Tex_Mineral_Rock_Blue;
                            break;
                        case Mineral_Size.Small_Purple:
                            CurTex = Tex_Mineral_Purple_Sm;
                            break;
                        case Mineral_Size.Medium_Purple:
                            CurTex = Tex_Mineral_Purple_Med;
                            break;
                        case Mineral_Size.Gas:
                            CurTex = Tex_Mineral_Gas;
                            break;
                        case Mineral_Size.Gas_Small:
                            CurTex = Tex_Mineral_Gas_Sm;
                            break;
                    }
                    glLoadIdentity();
                    glTranslatef(DrawX, DrawY, 0);
                    glRotatef(CurMineral.Rot, 0, 0, 0);
                    glDrawRotated(sb, CurTex, CurMineral.Origin);
                }
            }
            // Mining beams reuse the turret laser texture and fade the same way; the colour is
            // reset afterwards.
            if (Type == Draw_Type.Mining_Laser)
            {
                for (int i = 0; i < Buildings.Count; i++)
                {
                    CurBuilding = Buildings[i];
                    if (CurBuilding.Type != Building_Type.Miner) { continue; }
                    if (CurBuilding.Weapon_DrawLength > 0)
                    {
                        Draw_Building_Laser(sb, CurBuilding, Tex_B_Turret_Laser);
                    }
                }
                GLColor = Color.White; GLModulate = false;
            }
            if (Type == Draw_Type.Explosion)
            {
                for (int i = 0; i < Explosions.Count; i++)
                {
                    CurExplosion = Explosions[i];
                    // Finished explosions are removed as they are found. Unfinished ones draw the
                    // frame that their draw() call returns.
                    if (CurExplosion.Finished)
                    {
                        Explosions.RemoveAt(i);
                        continue;
                    }
                    glLoadIdentity();
                    glTranslatef(CurExplosion.Pos.X - PlayerPos.X, CurExplosion.Pos.Y - PlayerPos.Y, 0);
                    glRotatef(CurExplosion.Rot, 0, 0, 1);
                    if (CurExplosion.Type == 1)
                    {
                        Animation_Explosion.draw(sb, CurExplosion.draw(), GLDrawPos, GLRot);
                    }
                    if (CurExplosion.Type == 2)
                    {
                        Animation_Missile_Explosion.draw(sb, CurExplosion.draw(), GLDrawPos, GLRot);
                    }
                    if (CurExplosion.Type == 3) {
                        Animation_BomberBomb_Explode.draw(sb, CurExplosion.draw(), GLDrawPos, GLRot);
                    }
                }
                // Freeze ray beams are drawn in this late layer, and only while their target ship
                // still exists and is alive. They use the repair beam routine with the freeze
                // textures.
                for (int i = 0; i < Buildings.Count; i++) {
                    CurBuilding = Buildings[i];
                    if (CurBuilding.Type != Building_Type.Freeze_Ray) { continue; }
                    if (CurBuilding.Weapon_DrawLength > 0) {
                        xCurS = Get_Ship_By_Id(CurBuilding.Target_ID);
                        if (xCurS != null && xCurS.Alive) {
                            Draw_Building_RepairTower_Laser(sb, CurBuilding);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fades to black and back for a level change. The overlay rises by 0.1 per call. On the
        /// eleventh call it passes 1.09, Start_Level runs behind the black screen and the main menu
        /// is reset. From then on the overlay falls by 0.1 per call until it reaches zero and
        /// Level_Fading is cleared.
        /// </summary>
        public void Draw_Fade(SpriteBatch sb)
        {
            if (Draw_Fade_Dir)
            {
                Draw_Fade_Alpha -= 0.1f;
                if (Draw_Fade_Alpha <= 0f)
                {
                    Level_Fading = false;
                    return;
                }
            }
            else
            {
                Draw_Fade_Alpha += 0.1f;
                if (Draw_Fade_Alpha >= 1.09f)
                {
                    Start_Level();
                    MainMenu.MenuState = Menu_State.Main;
                    MainMenu.Show_Difficulty = false;
                    Draw_Fade_Alpha = 1f;
                    Draw_Fade_Dir = true;
                }
            }
            GLModulate = true;
            // All four colour channels carry the same value, so the black texture fades in and out
            // evenly; for example, an alpha of 0.5 gives 127.
            int IntAlpha = (int)(Draw_Fade_Alpha * 255f);
            GLColor = new Color(IntAlpha, IntAlpha, IntAlpha, IntAlpha);
            glLoadIdentity();
            glDraw(sb, Tex_Black);
            GLColor = Color.White;
            GLModulate = false;
        }
        /// <summary>
        /// The same fade in steps of 0.05, taking about 20 calls each way, with no level change at
        /// the top.
        /// </summary>
        public void Draw_Fade_B(SpriteBatch sb)
        {
            if (Draw_Fade_Dir)
            {
                Draw_Fade_Alpha -= 0.05f;
                if (Draw_Fade_Alpha <= 0f)
                {
                    Level_Fading = false;
                    return;
                }
            }
            else
            {
                Draw_Fade_Alpha += 0.05f;
                if (Draw_Fade_Alpha >= 1.0f)
                {
                    Draw_Fade_Dir = true;
                }
            }
            GLModulate = true;
            int IntAlpha = (int)(Draw_Fade_Alpha * 255f);
            GLColor = new Color(IntAlpha, IntAlpha, IntAlpha, IntAlpha);
            glLoadIdentity();
            glDraw(sb, Tex_Black);
            GLModulate = false;
            GLColor = Color.White;
        }
        /// <summary>
        /// Beam opacity follows the frames left, as 0.75 × DrawLength/Max × 255; for example, Max
        /// 10 with 6 left gives 114. The beam is a 3-pixel strip from the building to Target_Pos,
        /// with its length truncated to whole pixels.
        /// </summary>
        void Draw_Building_Laser(SpriteBatch sb, Building InCur, Texture2D Tex)
        {
            Draw_Laser_TransColor = (int)(((0.75f / InCur.Weapon_DrawLength_Max) * InCur.Weapon_DrawLength) * 255);
            GLColor = new Color(Draw_Laser_TransColor, Draw_Laser_TransColor, Draw_Laser_TransColor, Draw_Laser_TransColor);
            fDistance = Vector2.Distance(InCur.Pos, InCur.Target_Pos);
            fAngle = (float)Math.Atan2(InCur.Target_Pos.Y - InCur.Pos.Y, InCur.Target_Pos.X - InCur.Pos.X);

            sb.Draw(Tex, (InCur.Pos - PlayerPos), new Rectangle(0, 0, (int)fDistance, 3), GLColor, fAngle, new Vector2(1.5f, 1.5f), 1.0F, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws a beam to Target_Pos in the current GLColor, then an end cap at the target spun by
        /// the shared angle. Repair towers use their own beam and cap; anything else uses the
        /// raider laser and the freeze ray cap.
        /// </summary>
        void Draw_Building_RepairTower_Laser(SpriteBatch sb, Building InCur)
        {
            fDistance = Vector2.Distance(InCur.Pos, InCur.Target_Pos);
            fAngle = (float)Math.Atan2(InCur.Target_Pos.Y - InCur.Pos.Y, InCur.Target_Pos.X - InCur.Pos.X);
            if (InCur.Type == Building_Type.Repair_Tower)
            {
                glBindTexture(Tex_B_Repair_Tower_Laser);
            }
            else
            {
                glBindTexture(Tex_Raider_Laser);
            }

            sb.Draw(GLTex, (InCur.Pos - PlayerPos), new Rectangle(0, 0, (int)fDistance, 3), GLColor, fAngle, new Vector2(1.5f, 1.5f), 1.0F, SpriteEffects.None, 0);
            glLoadIdentity();
            glTranslatef(InCur.Target_Pos.X - PlayerPos.X, InCur.Target_Pos.Y - PlayerPos.Y, 0);
            glRotatef(Generic_Rot, 0, 0, 1);
            if (InCur.Type == Building_Type.Repair_Tower)
            {
                glDrawRotated(sb, Tex_B_Repair_Tower_Laser_End, new Vector2(9.5f, 9.5f));
            }
            else
            {
                glDrawRotated(sb, Tex_B_Freeze_Ray_Laser_End, new Vector2(9.5f, 9.5f));
            }
        }

        /// <summary>
        /// Uses the same fade and strip as Draw_Building_Laser, aimed at the ship's TargetPos.
        /// </summary>
        void Draw_Fighter_Laser(SpriteBatch sb, Ship InCur, Texture2D Tex)
        {
            Draw_Laser_TransColor = (int)(((0.75f / InCur.Weapon_DrawLength_Max) * InCur.Weapon_DrawLength) * 255);
            GLColor = new Color(Draw_Laser_TransColor, Draw_Laser_TransColor, Draw_Laser_TransColor, Draw_Laser_TransColor);
            fDistance = Vector2.Distance(InCur.Pos, InCur.TargetPos);
            fAngle = (float)Math.Atan2(InCur.TargetPos.Y - InCur.Pos.Y, InCur.TargetPos.X - InCur.Pos.X);

            sb.Draw(Tex, (InCur.Pos - PlayerPos), new Rectangle(0, 0, (int)fDistance, 3), GLColor, fAngle, new Vector2(1.5f, 1.5f), 1.0F, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Picks the strip texture by colour name, drawing any unknown name in grey, then draws the
        /// strip from the line's start toward its target.
        /// </summary>
        private void Draw_BuildLine(SpriteBatch sb, Build_Line InCur)
        {
            if (InCur == null) { return; }
            fDistance = Vector2.Distance(InCur.Pos, InCur.Target);
            fAngle = (float)Math.Atan2(InCur.Target.Y - InCur.Pos.Y, InCur.Target.X - InCur.Pos.X);

            glLoadIdentity();
            if (InCur.Color == "Grey")
            {
                glBindTexture(Tex_Build_Line_Grey);
            }
            else if (InCur.Color == "Green")
            {
                glBindTexture(Tex_Build_Line_Green);
            }
            else if (InCur.Color == "Red")
            {
                glBindTexture(Tex_Build_Line_Red);
            }
            else if (InCur.Color == "Orange")
            {
                glBindTexture(Tex_Build_Line_Orange);
            }
            else if (InCur.Color == "Teal")
            {
                glBindTexture(Tex_Build_Line_Teal);
            }
            else
            {
                glBindTexture(Tex_Build_Line_Grey);
            }
            glTranslatef(InCur.Pos.X - PlayerPos.X, InCur.Pos.Y - PlayerPos.Y, 0);
            glRotatef(fAngle - 90, 0, 0, 1);
            glTranslatef(-1.5f, -1.5f, 0);
            sb.Draw(GLTex, (InCur.Pos - PlayerPos), new Rectangle(0, 0, (int)fDistance, 3), GLColor, fAngle, new Vector2(1.5f, 1.5f), 1.0F, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Loads the art for levels 2, 6, 7, 8, 14 and 16 once per level; levels 2 and 16 also load
        /// three cat textures, and level 8 loads the destroyer. Other levels return without setting
        /// the flag.
        /// </summary>
        public void Draw_Planet(SpriteBatch sb)
        {
            int Level = LevelMgr.Level;
            if (Level != 2 && Level != 6 && Level != 7 && Level != 8 && Level != 14 && Level != 16) { return; }
            if (!Tex_Planet_Loaded)
            {
                if (Level == 2)
                {
                    Tex_Planet = Content.Load<Texture2D>("Art/Space/Pluto_Lg");
                    Tex_Cat_1 = Content.Load<Texture2D>("Art/Space/Cats/1");
                    Tex_Cat_2 = Content.Load<Texture2D>("Art/Space/Cats/2");
                    Tex_Cat_3 = Content.Load<Texture2D>("Art/Space/Cats/3");
                }
                if (Level == 6)
                {
                    Tex_Planet = Content.Load<Texture2D>("Art/Space/Probe");
                }
                if (Level == 7)
                {
                    Tex_Planet = Content.Load<Texture2D>("Art/Space/Mars");
                }
                if (Level == 8)
                {
                    Tex_Planet = Content.Load<Texture2D>("Art/Space/Earth");
                    Tex_Destroyer = Content.Load<Texture2D>("Art/Ships/Destroyer");
                }
                if (Level == 14)
                {
                    Tex_Planet = Content.Load<Texture2D>("Art/Space/Core");
                }
                if (Level == 16) {
                    Tex_Planet = Content.Load<Texture2D>("Art/Space/Core");
                    Tex_Cat_1 = Content.Load<Texture2D>("Art/Space/Cats/1");
                    Tex_Cat_2 = Content.Load<Texture2D>("Art/Space/Cats/2");
                    Tex_Cat_3 = Content.Load<Texture2D>("Art/Space/Cats/3");
                }

                Tex_Planet_Loaded = true;
            }
        }

        /// <summary>
        /// Draws the current tutorial page. Pages other than 5 and 8 are centred on the view and
        /// scaled by 1.25 in SDTV mode. For example, an 800 by 400 page on a 1280 by 720 view at
        /// 1.25 starts at (140, 110), so its 1000 by 500 drawn size stays centred.
        /// </summary>
        public void Draw_Tutorial(SpriteBatch sb)
        {
            if (!Tutorial_Loaded) { return; }
            if (Current_Tutorial < 1 || Current_Tutorial > Total_Tutorials) { return; }
            switch (Current_Tutorial)
            {
                case 1:
                    CurTex = Tex_Tutorial_Intro;
                    break;
                case 2:
                    CurTex = Tex_Tutorial_Screen_Adjustment;
                    break;
                case 3:
                    CurTex = Tex_Tutorial_Tutorial;
                    break;
                case 4:
                    CurTex = Tex_Tutorial_Miners;
                    break;
                case 5:
                    CurTex = Tex_Tutorial_Upgrading;
                    break;
                case 6:
                    CurTex = Tex_Tutorial_Upgrading_Complete;
                    break;
                case 7:
                    CurTex = Tex_Tutorial_Constructing;
                    break;
                case 8:
                    CurTex = Tex_Tutorial_Turret;
                    break;
                case 9:
                    CurTex = Tex_Tutorial_Turret_Complete;
                    break;
                case 10:
                    CurTex = Tex_Tutorial_End;
                    break;
            }
            // Pages 5 and 8 are placed at a fixed offset from the HUD's left and top edges instead
            // of being centred.
            if (Current_Tutorial != 5 && Current_Tutorial != 8)
            {
                if (Hud.SDTV_Mode)
                {
                    float xScale = 1.25f;
                    sb.Draw(CurTex, new Vector2(hViewWidth - CurTex.Bounds.Center.X * xScale, hViewHeight - CurTex.Bounds.Center.Y * xScale), null, Color.White, 0, Vector2.Zero, xScale, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(CurTex, new Vector2(hViewWidth - CurTex.Bounds.Center.X, hViewHeight - CurTex.Bounds.Center.Y), Color.White);
                }
            }
            else
            {
                if (Hud.SDTV_Mode)
                {
                    sb.Draw(CurTex, new Vector2(Hud.Side_Left + 200, Hud.Side_Top + 20), null, Color.White, 0, Vector2.Zero, 1.25f, SpriteEffects.None, 0);
                }
                else
                {
                    sb.Draw(CurTex, new Vector2(Hud.Side_Left + 200, Hud.Side_Top + 20), Color.White);
                }
            }
        }

        public void DrawTest(SpriteBatch sb)
        {
        }
        /// <summary>
        /// Draws the win or lose banner with a drop shadow: a black copy 2 units down and right,
        /// then the normal copy on top.
        /// </summary>
        public void Draw_GameOver(SpriteBatch sb)
        {
            glLoadIdentity();
            if (LevelMgr.WinLose)
            {
                glTranslatef(120, 340, 0);
                glTranslatef(2, 2, 0);
                GLModulate = true;
                GLColor = Color.Black;
                glDraw(sb, Tex_GameOver_Win);
                GLModulate = false;
                glTranslatef(-2, -2, 0);
                glDraw(sb, Tex_GameOver_Win);
            }
            else
            {
                glTranslatef(220, 340, 0);
                glTranslatef(2, 2, 0);
                GLModulate = true;
                GLColor = Color.Black;
                glDraw(sb, Tex_GameOver_Lose);
                GLModulate = false;
                glTranslatef(-2, -2, 0);
                glDraw(sb, Tex_GameOver_Lose);
            }
        }

        /// <summary>
        /// Selects the buildings strictly inside the drag box, converted to world coordinates, and
        /// deselects every other building. Corners are swapped as needed, so dragging in any
        /// direction works. The HUD is told whether LRM or SRM launchers were caught, for the
        /// convert control.
        /// </summary>
        public void Selection_Select_Units()
        {
            float xPos = PlayerPos.X + SelectionBox.X;
            float yPos = PlayerPos.Y + SelectionBox.Y;
            float xEndPos = PlayerPos.X + SelectionBox.EndX;
            float yEndPos = PlayerPos.Y + SelectionBox.EndY;
            Selections = 0;

            if (xPos > xEndPos)
            {
                float Temp = xPos;
                xPos = xEndPos;
                xEndPos = Temp;
            }
            if (yPos > yEndPos)
            {
                float Temp = yPos;
                yPos = yEndPos;
                yEndPos = Temp;
            }
            Hud.Show_Convert_LRM = false;
            Hud.Show_Convert_SRM = false;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if ((xCurB.Pos.X > xPos) && (xCurB.Pos.X < xEndPos))
                {
                    if ((xCurB.Pos.Y > yPos) && (xCurB.Pos.Y < yEndPos))
                    {
                        xCurB.Selected = true;
                        Selections++;
                        if (xCurB.Type == Building_Type.Missile_Launcher_LRM)
                        {
                            Hud.Show_Convert_LRM = true;
                        }
                        if (xCurB.Type == Building_Type.Missile_Launcher_SRM)
                        {
                            Hud.Show_Convert_SRM = true;
                        }
                        continue;
                    }
                }
                xCurB.Selected = false;
            }
            if (Selections > 0)
            {
                Hud.Update_Upgrade_Panel = true;
            }
        }

        /// <summary>
        /// Extends the selection to every building inside the current view that shares the first
        /// selected building's type. Buildings of that type outside the view are deselected;
        /// buildings of other types keep their flag and are not counted.
        /// </summary>
        public void Selection_Select_UnitType_OnScreen()
        {
            Building First_Selected = null;
            int i;
            for (i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Selected) { First_Selected = xCurB; break; }
            }
            if (First_Selected == null) { return; }
            float xPos = PlayerPos.X;
            float yPos = PlayerPos.Y;
            float xEndPos = PlayerPos.X + ViewWidth;
            float yEndPos = PlayerPos.Y + ViewHeight;
            Selections = 0;
            if (xPos > xEndPos)
            {
                float Temp = xPos;
                xPos = xEndPos;
                xEndPos = Temp;
            }
            if (yPos > yEndPos)
            {
                float Temp = yPos;
                yPos = yEndPos;
                yEndPos = Temp;
            }

            for (i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Type != First_Selected.Type) { continue; }
                if ((xCurB.Pos.X > xPos) && (xCurB.Pos.X < xEndPos))
                {
                    if ((xCurB.Pos.Y > yPos) && (xCurB.Pos.Y < yEndPos))
                    {
                        xCurB.Selected = true;
                        Selections++;
                        continue;
                    }
                }
                xCurB.Selected = false;
            }
            if (Selections > 0)
            {
                Hud.Update_Upgrade_Panel = true;
            }
        }

        /// <summary>
        /// Upgrades each selected, affordable building below max level, each paying its own
        /// Get_Upgrade_Cost, so funds may run out partway. Which picks the stat: 1 damage or
        /// output, 2 range, 3 cooldown, with amounts set per type. A choice a type cannot take
        /// skips that building without charge. Types without a branch are charged and levelled with
        /// no stat change. Every upgrade restores full health, and the sound plays once.
        /// </summary>
        public void Upgrade_Selected_Unit(int Which)
        {
            int Cost = 0;
            Boolean SoundCheck = false;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Selected)
                {
                    if (xCurB.Level < xCurB.Level_Max)
                    {
                        Cost = xCurB.Get_Upgrade_Cost();
                        if (Resources.Minerals >= Cost)
                        {
                            if (xCurB.Type == Building_Type.Turret)
                            {
                                if (Which == 1)
                                {
                                    xCurB.Weapon_Damage += 5;
                                }
                                else if (Which == 2)
                                {
                                    xCurB.Weapon_Range += 25;
                                }
                                else if (Which == 3)
                                {
                                    if (xCurB.Cooldown > 0) { xCurB.Cooldown -= 25; }
                                    else { continue; }
                                }
                            }
                            else if (xCurB.Type == Building_Type.Missile_Launcher_LRM)
                            {
                                if (Which == 1)
                                {
                                    xCurB.Weapon_Damage += 20;
                                }
                                else if (Which == 2)
                                {
                                    xCurB.Weapon_Range += 250;
                                }
                                else if (Which == 3)
                                {
                                    xCurB.Cooldown -= 200;
                                }
                            }
                            else if (xCurB.Type == Building_Type.Missile_Launcher_SRM)
                            {
                                if (Which == 1)
                                {
                                    xCurB.Weapon_Damage += 10;
                                }
                                else if (Which == 2)
                                {
                                    xCurB.Weapon_Range += 50;
                                }
                                else if (Which == 3)
                                {
                                    xCurB.Cooldown -= 200;
                                }
                            }
                            else if (xCurB.Type == Building_Type.Solar)
                            {
                                if (Which == 1)
                                {
                                    xCurB.Resource_Gain += 5;
                                }
                                else { continue; }
                            }
                            else if (xCurB.Type == Building_Type.Miner)
                            {
                                if (Which == 1)
                                {
                                    xCurB.Resource_Gain += 3;
                                    xCurB.Resource_Cost += 1.5f;
                                }
                                else { continue; }
                            }
                            Resources.Minerals -= Cost;
                            xCurB.Level++;
                            xCurB.Health = xCurB.Health_Max;
                            if (!SoundCheck)
                            {
                                Sounds_Play(Snd_Build_Upgrade);
                                SoundCheck = true;
                            }
                        }
                    }
                }
            }
            Hud.Update_Upgrade_Panel = true;
        }

        /// <summary>
        /// Converts selected launchers of one kind: if the selection held LRM launchers, only those
        /// convert; otherwise the SRM ones do. The HUD flags are then swapped so the control offers
        /// the opposite conversion. With neither flag set, it plays the error sound and changes
        /// nothing.
        /// </summary>
        public void Convert_Missile_Launchers()
        {
            if (!Hud.Show_Convert_LRM && !Hud.Show_Convert_SRM) { Sounds_Play(Snd_Error); return; }
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Selected)
                {
                    if (Hud.Show_Convert_LRM)
                    {
                        if (xCurB.Type == Building_Type.Missile_Launcher_LRM)
                        {
                            xCurB.Convert_Missile_Launcher();
                        }
                    }
                    else if (Hud.Show_Convert_SRM)
                    {
                        if (xCurB.Type == Building_Type.Missile_Launcher_SRM)
                        {
                            xCurB.Convert_Missile_Launcher();
                        }
                    }
                }
            }
            Hud.Update_Upgrade_Panel = true;
            if (Hud.Show_Convert_LRM) { Hud.Show_Convert_LRM = false; Hud.Show_Convert_SRM = true; }
            else { Hud.Show_Convert_LRM = true; Hud.Show_Convert_SRM = false; }
            Sounds_Play_Vol(Snd_Menu_Beep, 0.1f);
        }

        /// <summary>
        /// Sounds are matched by reference to the loaded fields. The listed ones get their own
        /// volume, and any other plays at 0.4.
        /// </summary>
        public void Sounds_Play(SoundEffect Which)
        {
            if (Which == Snd_Building_Place)
            {
                Which.Play(0.4f, 0, 0);
                return;
            }
            if (Which == Snd_Tick)
            {
                Which.Play(0.2f, 0, 0);
                return;
            }
            if (Which == Snd_Build_Select)
            {
                Which.Play(0.2f, 0, 0);
                return;
            }
            if (Which == Snd_Bomber_Charge)
            {
                Which.Play(0.4f, 0, 0);
                return;
            }
            if (Which == Snd_Build_Upgrade)
            {
                Which.Play(0.5f, 0, 0);
                return;
            }
            if (Which == Snd_Menu_Beep)
            {
                Which.Play(0.1f, 0, 0);
                return;
            }
            Which.Play(0.4f, 0, 0);
        }
        public void Sounds_Play_Vol(SoundEffect Which, float Volume)
        {
            Which.Play(Volume, 0, 0);
        }

        /// <summary>
        /// Pitch is given as a factor around 1.0 and passed on as an offset; for example, 1.05
        /// plays 0.05 higher.
        /// </summary>
        public void Sounds_Play_Vol_Pitch(SoundEffect Which, float Volume, float Pitch)
        {
            Which.Play(Volume, Pitch - 1.0f, 0);
        }

        /// <summary>
        /// Replaces a random mineral with a mineral ship of the same size at the same spot. The
        /// mineral goes through Destroy_Mineral, so a gas mineral explodes.
        /// </summary>
        public void Convert_Mineral_To_Fighter()
        {
            int Total = Minerals.Count;
            if (Total <= 0) { return; }
            xCurM = Minerals[Generic_Rand.Next(Total)];
            Create_Fighter_Mineral(xCurM.Pos, xCurM.Size);
            Destroy_Mineral(xCurM.ID);
        }

        /// <summary>
        /// Returns true when no live building other than a Mine_Chucker is left; an empty list also
        /// counts.
        /// </summary>
        public bool No_Buildings_Left()
        {
            if (Buildings.Count == 0) { return true; }
            Boolean None_Left = true;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Alive && xCurB.Type != Building_Type.Mine_Chucker)
                {
                    None_Left = false;
                    break;
                }
            }
            return None_Left;
        }
        /// <summary>
        /// Counts buildings by the same rule as No_Buildings_Left.
        /// </summary>
        public int Get_Num_Active_Buildings()
        {
            int Num = 0;
            for (int i = 0; i < Buildings.Count; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Alive && xCurB.Type != Building_Type.Mine_Chucker)
                {
                    Num++;
                }
            }
            return Num;
        }

        /// <summary>
        /// Modifiers are recomputed from zero. All are reset to 1x, then each live modifier
        /// building within its own Weapon_Range adds to every modifiable building that has not
        /// reached Modifiers_Max. Damage and range stack by adding 0.2; cooldown stacks by
        /// multiplying by 0.8. Two cooldown modifiers give 0.64, two damage modifiers give 1.4.
        /// </summary>
        public void Calculate_Building_Modifiers()
        {
            int Total = Buildings.Count;
            // Only live buildings with Modifyable set are reset; others keep their old modifiers.
            for (int i = 0; i < Total; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Alive)
                {
                    if (xCurB.Modifyable)
                    {
                        xCurB.Modifier_Damage = 1f;
                        xCurB.Modifier_Range = 1f;
                        xCurB.Modifier_Cooldown = 1f;
                        xCurB.Modifiers_Current = 0;
                    }
                }
            }
            for (int i = 0; i < Total; i++)
            {
                xCurB = Buildings[i];
                if (xCurB.Alive)
                {
                    if (xCurB.Type == Building_Type.Modifier_Damage || xCurB.Type == Building_Type.Modifier_Range || xCurB.Type == Building_Type.Modifier_Cooldown)
                    {
                        // Damage 0.2
                        // Cooldown 0.8
                        // Range 0.2
                        for (int x = 0; x < Total; x++)
                        {
                            xCurB2 = Buildings[x];
                            // A building that has reached Modifiers_Max takes no more, so when
                            // more modifiers are in range than it can hold, the earlier ones in
                            // list order win. A modifier's reach is its plain Weapon_Range, with
                            // no range modifier applied.
                            if (xCurB2.Alive && xCurB2.Modifyable && xCurB2.Modifiers_Current != xCurB2.Modifiers_Max)
                            {
                                fDistance = Vector2.Distance(xCurB.Pos, xCurB2.Pos);
                                if (fDistance <= xCurB.Weapon_Range)
                                {
                                    if (xCurB.Type == Building_Type.Modifier_Damage)
                                    {
                                        xCurB2.Modifier_Damage += 0.2f;
                                    }
                                    else if (xCurB.Type == Building_Type.Modifier_Range)
                                    {
                                        xCurB2.Modifier_Range += 0.2f;
                                    }
                                    else if (xCurB.Type == Building_Type.Modifier_Cooldown)
                                    {
                                        xCurB2.Modifier_Cooldown *= 0.8f;
                                    }
                                    xCurB2.Modifiers_Current++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Small cruisers aim at one random building, and large ones at three independent picks,
        /// which may repeat. A pick that fails leaves that target at the world origin. Targets
        /// change only once TargetCooldown has run out.
        /// </summary>
        public void Update_Cruiser_Targeting(float gt)
        {
            for (int i = 0; i < Ships.Count; i++)
            {
                xCurS = Ships[i];
                if (xCurS.Type == Ship_Type.Cruiser_Sm)
                {
                    if (xCurS.TargetCooldown > 0)
                    {
                        xCurS.TargetCooldown -= gt;
                        continue;
                    }
                    else
                    {
                        xCurB = Get_Random_Building();
                        if (xCurB != null)
                        {
                            xCurS.Cruiser_Set_Target(xCurB.Pos);
                            continue;
                        }
                    }
                }
                if (xCurS.Type == Ship_Type.Cruiser_Lg)
                {
                    if (xCurS.TargetCooldown > 0)
                    {
                        xCurS.TargetCooldown -= gt;
                        continue;
                    }
                    else
                    {
                        Vector2 Target_A = Vector2.Zero;
                        Vector2 Target_B = Vector2.Zero;
                        Vector2 Target_C = Vector2.Zero;
                        xCurB = Get_Random_Building();
                        if (xCurB != null) { Target_A = xCurB.Pos; }
                        xCurB = Get_Random_Building();
                        if (xCurB != null) { Target_B = xCurB.Pos; }
                        xCurB = Get_Random_Building();
                        if (xCurB != null) { Target_C = xCurB.Pos; }
                        xCurS.Cruiser_Set_Target(Target_A, Target_B, Target_C);
                        continue;
                    }
                }
            }
        }
        /// <summary>
        /// Heals each Mine_Chucker by one point per call, up to its maximum.
        /// </summary>
        public void Heal_MineChuckers() {
            for (int i = 0; i < Buildings.Count; i++) {
                xCurB = Buildings[i];
                if (xCurB.Type == Building_Type.Mine_Chucker) {
                    if (xCurB.Health < xCurB.Health_Max) { xCurB.Health++; }
                }
            }
        }
    }
}
