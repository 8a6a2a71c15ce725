/*
 * Draws the in-game overlay on top of the play field: a spinning targeting reticle, health and
 * construction bars, the resource readout, two seven-slot build bars, a minimap, a column of
 * action buttons, an upgrade panel for selected buildings, an objective list, scrolling wave
 * messages and timed video messages. Most placement goes through small gl-named helpers that keep
 * a pen position with y growing upward, which glDraw flips into SpriteBatch's top-down space using
 * ViewHeight. Set_View, Set_Sides and Adjust_Sides derive the minimap and build bar anchors from
 * the Side_* rectangle. Reset fixes the world-to-minimap scale used by Update_Minimap_Dots,
 * Minimap_Screen_Prepare and Update_Minimap_Screen. ObjMgr, LevelMgr, the textures and the fonts
 * are public and are dereferenced by Draw, so they must be assigned first. Several private fields
 * are scratch shared between methods, so within a frame UpgradePanel_Detect_Size must run before
 * Draw_Upgrade_Panel reads CurB and the panel flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Rogue_AI
{
    public class Heads_Up_Display
    {
        /// <summary>
        /// When true, Draw also calls Draw_Building_Description for the type currently chosen on
        /// the build bar.
        /// </summary>
        public bool Paused_Options_BuildDesc_On = true;

        // Generic
        public int ViewWidth;
        /// <summary>
        /// glDraw and Update_UpgradePanel_Positions subtract pen y from this height to turn
        /// bottom-up positions into screen rows; Set_View sets it together with the halves.
        /// </summary>
        public int ViewHeight;
        public int halfViewWidth;
        public int halfViewHeight;

        /// <summary>
        /// Level number given to Reset; Update_Minimap_Dots tests it to decide whether a planet is
        /// plotted, while Show_Video reads LevelMgr.Level instead.
        /// </summary>
        private int Level;
        /// <summary>
        /// Level size counted in screens: Reset multiplies it by GameWidth or GameHeight for the
        /// minimap scale, and Minimap_Screen_Prepare divides the minimap by it for the view frame.
        /// </summary>
        private int LevelWidth;
        private int LevelHeight;
        /// <summary>
        /// Size of one screen of the world; Reset multiplies it by the level's size in screens, so
        /// the minimap spans the whole level.
        /// </summary>
        public int GameWidth;
        public int GameHeight;
        /// <summary>
        /// Switches many text positions, spacings and labels to alternate values, usually tighter
        /// wording or larger row gaps.
        /// </summary>
        public bool SDTV_Mode;
        /// <summary>
        /// Side_Left, Side_Top, Side_Right and Side_Bottom bound the area the HUD lays itself out
        /// in, in screen pixels; they start as the full game size and anchor the minimap, build
        /// bar, panels, objectives, messages and video box.
        /// </summary>
        public int Side_Left;
        public int Side_Top;
        public int Side_Right;
        public int Side_Bottom;


        // Handlers
        public Object_Manager ObjMgr;
        /// <summary>
        /// Supplies the level number, objectives, seconds and extra resource; Show_Video,
        /// Draw_Objectives and Draw read it, so it must be set before they run.
        /// </summary>
        public Level_Manager LevelMgr;
        public Logic_Runnable Logic;

        // Top Section
        public Texture2D Tex_Resources_Border_Top;
        public Texture2D Tex_Resources_Text;
        public Texture2D Tex_Resources_Power_Bar;
        public Texture2D Tex_Resources_Mineral_Bar;
        public bool Update_Resources;

        /// <summary>
        /// Loop holders for the health bar pass in Draw; they keep only the last ship and building
        /// looked at.
        /// </summary>
        private Ship CurShip;
        private Building CurBuilding;
        
        /// <summary>
        /// Scratch reference shared by Textbox_Shift and Textbox_Draw while each walks
        /// Textbox_Messages.
        /// </summary>
        private Textbox_Message xCurMsg;
        /// <summary>
        /// Messages currently on screen; each carries a Pos slot that Textbox_Shift raises by one
        /// per shift, dropping any entry already at slot 5.
        /// </summary>
        private List<Textbox_Message> Textbox_Messages = new List<Textbox_Message>();
        /// <summary>
        /// Value Textbox_Shift loads into Textbox_Timer; Textbox_Update counts it down by the
        /// elapsed time it is given, so it is how long each line holds one slot before the next
        /// automatic shift.
        /// </summary>
        int Textbox_Timer_Delay = 1000;
		// Since Y is decrease upwards, have to setup a mock Y that increases to
		// scroll the text upwards
		int Textbox_Pos_Y;
		// Used for determining when to shift the textboxes one spot
		long Textbox_Timer;
        public bool Textbox_Loaded;

        /// <summary>
        /// Tells which build slots are unlocked; the build bar asks it by slot index 0 to 13, and
        /// the overtop icons read one bool field per building type.
        /// </summary>
        public Buildings_Active_Class Buildings_Active;

        // Build Menu
        public Building_Type Active_Building;

        /// <summary>
        /// Slot frames: green for the selected slot, disabled for locked, grey for affordable and
        /// red for unaffordable.
        /// </summary>
        public Texture2D Tex_BuildMenu_Grey;
        public Texture2D Tex_BuildMenu_Disabled;
        public Texture2D Tex_BuildMenu_Green;
        public Texture2D Tex_BuildMenu_Red;

        public Texture2D Tex_BuildMenu_Solar;
        public Texture2D Tex_BuildMenu_Energy;
        public Texture2D Tex_BuildMenu_Miner;
        public Texture2D Tex_BuildMenu_Repair_Tower;
        public Texture2D Tex_BuildMenu_Metal_Maker;
        public Texture2D Tex_BuildMenu_Storage_Power;
        public Texture2D Tex_BuildMenu_Storage_Minerals;
        public Texture2D Tex_BuildMenu_Turret;
        public Texture2D Tex_BuildMenu_Missile;
        public Texture2D Tex_BuildMenu_Mine_Chucker;
        public Texture2D Tex_BuildMenu_Modifier_Damage;
        public Texture2D Tex_BuildMenu_Modifier_Range;
        public Texture2D Tex_BuildMenu_Modifier_Cooldown;
        public Texture2D Tex_BuildMenu_Freeze_Ray;

        /// <summary>
        /// Bar background, red while the weapon bar is shown and green for the economy bar.
        /// </summary>
        public Texture2D Tex_BuildMenu_Bg_Green;
        public Texture2D Tex_BuildMenu_Bg_Red;

        public Texture2D Tex_RightSide_Sell;
        public Texture2D Tex_RightSide_Sell_Mineral;
        public Texture2D Tex_RightSide_Convert_LRM;
        public Texture2D Tex_RightSide_Convert_SRM;
        public Texture2D Tex_RightSide_FreezeRay;

        /// <summary>
        /// Each true flag adds one button to the right-side column Draw builds from the top down.
        /// </summary>
        public bool Show_Sell_Mineral;
        public bool Show_Convert_LRM;
        public bool Show_Convert_SRM;
        public bool Show_FreezeRay;

        /// <summary>
        /// Selects which seven build types the bar shows; Swap_BuildMenu keeps Active_Building in
        /// the matching numeric range by adding or subtracting 7 when this flips.
        /// </summary>
        public bool Build_Bar_On_Weapons;
        /// <summary>
        /// Screen x of the first build slot, set by Set_View to 290 pixels right of Side_Left.
        /// </summary>
        public int BuildBar_LeftSide;

        // Upgrade Panel
        public Texture2D Tex_Upgrade_Panel_Bg;
        public Texture2D Tex_Upgrade_Panel_Bg_Sm;
        public Texture2D Tex_Upgrade_Panel_Damage;
        public Texture2D Tex_Upgrade_Panel_Range;
        public Texture2D Tex_Upgrade_Panel_Cooldown;
        public Texture2D Tex_Upgrade_Panel_Energy;
        public Texture2D Tex_Upgrade_Panel_Power;
        public Texture2D Tex_Upgrade_Panel_Mineral;
        public Texture2D Tex_Upgrade_Panel_Solar;
        /// <summary>
        /// Set every frame by UpgradePanel_Detect_Size; picks the short background, sets
        /// Upgrade_Panel_Y to 266 instead of 165 and moves the text area 101 pixels.
        /// </summary>
        public bool Upgrade_Panel_Small;
        /// <summary>
        /// True when a multi-selection mixes building types; hides the upgrade buttons and replaces
        /// the stats with a notice.
        /// </summary>
        public bool Upgrade_Panel_TooManyTypes;
        /// <summary>
        /// Reset to true each frame by UpgradePanel_Detect_Size, then cleared for a multi-selection
        /// until some selected building is below Level_Max.
        /// </summary>
        public bool Upgrade_Panel_ShowButtons = true;
        public int Upgrade_Panel_X;
        public int Upgrade_Panel_Y;
        /// <summary>
        /// Screen-space top-left of the upgrade panel text, rebuilt by
        /// Update_UpgradePanel_Positions; the panel's text methods add fixed offsets to it instead
        /// of using the gl pen.
        /// </summary>
        public Vector2 UP_Vec = Vector2.Zero;
        public bool Update_Upgrade_Panel;
        /// <summary>
        /// True after Draw found a selected building and drew the panel; set false when there are
        /// selections but none of them is a building.
        /// </summary>
        public bool Upgrade_Panel_Shown;
        /// <summary>
        /// Copied from the selected building's Upgradeable flag by UpgradePanel_Detect_Size, and
        /// used for multi-selection text.
        /// </summary>
        private bool Upgrade_Panel_Upgradeable;

        // Help Panel
        public bool Update_Objective_Panel;
        
        // Video
        public Texture2D Tex_Video_Bg;
        public Texture2D Tex_Video_Hamster;
        public Texture2D Tex_Video_Logo_Human;
        public Texture2D Tex_Video_Logo_RogueAI;
        public Texture2D Tex_Video_Static1;
        public Texture2D Tex_Video_Static2;
        public Texture2D Tex_Video_Static3;
        /// <summary>
        /// Set by Show_Video; while true, each Draw call counts Active_Video.Duration down by one
        /// and draws the video box.
        /// </summary>
        public bool bShow_Video;
        public bool Update_Video_Text;
        /// <summary>
        /// Draw calls of static left before the portrait and text appear; each call while it is
        /// above 0 uses one.
        /// </summary>
        public int Video_Static_Counter;
        /// <summary>
        /// Runs 1 to 10 while static plays and decides how many static layers are stacked.
        /// </summary>
        public int Video_Static_Frame;
        public Video_Chat Active_Video;
        /// <summary>
        /// True after Reset, false once Show_Video starts a clip, and true again in the Draw call
        /// where its Duration reaches 0.
        /// </summary>
        public bool VideoDone;

        // RADAR
        public int View_Speed;

        // Targeting Recticule
        public Texture2D Tex_Targeting_Ret;
        /// <summary>
        /// Screen position of the reticle's center; Set_Targeting_Ret puts it in the middle of the
        /// layout area.
        /// </summary>
        public Vector2 Targeting_Ret_Pos;
        /// <summary>
        /// Reticle angle in radians, advanced by Draw and kept within 0 to 2π.
        /// </summary>
        float Targeting_Ret_Rot;
        /// <summary>
        /// Texture center set by Set_Targeting_Ret, so the reticle spins about its middle rather
        /// than its corner.
        /// </summary>
        public Vector2 Targeting_Ret_Origin;
        /// <summary>
        /// Set to 15 by Set_Targeting_Ret.
        /// </summary>
        public int Targeting_Ret_Speed;
        /// <summary>
        /// Normal reticle tint; Draw swaps in red only for the one draw call when the active
        /// building is unaffordable.
        /// </summary>
        public Color Targeting_Ret_Color = Color.White;

        // Fonts
        public SpriteFont Font_Courier10;
        public SpriteFont Font_Verdana;

        // Mini Map
        public int Minimap_Counter = 1;
        /// <summary>
        /// Set by Minimap_Screen_Prepare; Draw only draws the view frame once it is true, since the
        /// texture does not exist before.
        /// </summary>
        public bool Minimap_Screen_Ready;
        public bool Update_Minimap;
        /// <summary>
        /// Draw only draws Tex_Minimap_Dots while this is true, so it must not be set before
        /// Update_Minimap_Dots has built that texture.
        /// </summary>
        public bool Minimap_Ready;
        public Texture2D Tex_Minimap_Bg;
        public Texture2D Tex_Minimap_Screen;
        public Texture2D Tex_Minimap_Dot;
        public Texture2D Tex_Minimap_Dots;
        /// <summary>
        /// Minimap pixels per world unit on each axis, set by Reset.
        /// </summary>
        private Vector2 Minimap_Factor = new Vector2();
        /// <summary>
        /// Screen top-left of the minimap background, recomputed by Set_View from Side_Right and
        /// Side_Bottom.
        /// </summary>
        private Vector2 Minimap_Bg_Coords = Vector2.Zero;
        /// <summary>
        /// Screen top-left of the view frame, moved by Update_Minimap_Screen.
        /// </summary>
        private Vector2 Minimap_Screen_Coords = Vector2.Zero;
        /// <summary>
        /// Pixel size of the dots texture; Reset scales the whole level to fit this area.
        /// </summary>
        private Vector2 Minimap_Size = new Vector2(185, 139);

        // GL Functions
        public Vector2 GLDrawPos;
        /// <summary>
        /// Rotation for glDraw, set outright by glRotatef and zeroed by glLoadIdentity.
        /// </summary>
        public float GLRot;
        /// <summary>
        /// Scale for glDraw, set by glScalef and returned to 1 by glLoadIdentity.
        /// </summary>
        public float GLScale = 1;
        /// <summary>
        /// When true glDraw tints with GLColor instead of white; glLoadIdentity leaves it alone, so
        /// callers clear it themselves.
        /// </summary>
        public bool GLModulate;
        /// <summary>
        /// Tint used only while GLModulate is true; Draw sets it to half-strength grey before the
        /// build icons and Textbox_Draw resets it to white.
        /// </summary>
        public Color GLColor;
        public Texture2D GLTex;
        /// <summary>
        /// Scratch position glDraw fills from the pen on each call.
        /// </summary>
        Vector2 DrawVector = Vector2.Zero;

        // Useful Vectors
        string CurStr = "";
        /// <summary>
        /// Scratch fields shared by the text and bar drawing methods; their values only hold within
        /// one call.
        /// </summary>
        Vector2 MeasureString = Vector2.Zero;
        float TmpWidth;
        float TmpHalfWidth;
        /// <summary>
        /// Building the upgrade panel describes. UpgradePanel_Detect_Size sets it to the selected
        /// building, and Draw_Upgrade_Panel and Update_Panel_DrawText read it later in the same
        /// frame; a multi-selection scan leaves it on the last building that scan looked at.
        /// </summary>
        Building CurB;
        /// <summary>
        /// First selected type found during a multi-selection scan; any later selected building of
        /// another type marks the selection as mixed.
        /// </summary>
        Building_Type SelectedType;
        bool SelectedType_Selected;
        float MeasuredX;

        /// <summary>
        /// Builds with the full game size as both the view and the layout area, and starts
        /// Active_Building on the economy bar's first slot.
        /// </summary>
        public Heads_Up_Display(int Width, int Height)
        {
            View_Speed = 5;
            Active_Building = Building_Type.Solar;
            Buildings_Active = new Buildings_Active_Class();
            // Sides are set before Set_View because Set_View reads Side_Left, Side_Right and
            // Side_Bottom to place the minimap and build bar.
            Side_Left = 0;
            Side_Top = 0;
            Side_Right = Width;
            Side_Bottom = Height;
            GameWidth = Width;
            GameHeight = Height;
            Set_View(Width, Height);
            // Starting panel position; Update_UpgradePanel_Positions overwrites Upgrade_Panel_Y in
            // every frame that draws the panel.
            Upgrade_Panel_X = 10;
            Upgrade_Panel_Y = 165;

        }
        /// <summary>
        /// Stores the view size and recomputes the anchors from the current sides. Example: with
        /// sides 0,0 to 1280,720 the minimap corner is at (1280 - 192, 720 - 146) = (1088, 574) and
        /// the build bar starts at x 290.
        /// </summary>
        public void Set_View(int Width, int Height)
        {
            ViewWidth = Width;
            ViewHeight = Height;
            halfViewWidth = ViewWidth / 2;
            halfViewHeight = ViewHeight / 2;
            Minimap_Bg_Coords = new Vector2(Side_Right - 187 - 5,Side_Bottom - 141 - 5);
            // The view frame starts on the minimap corner until Update_Minimap_Screen moves it.
            Minimap_Screen_Coords = Minimap_Bg_Coords;
            BuildBar_LeftSide = Side_Left + 290;
        }

        /// <summary>
        /// Replaces the layout rectangle, then calls Set_View with the unchanged view size so the
        /// minimap and build bar anchors follow the new sides.
        /// </summary>
        public void Set_Sides(int Left, int Right, int Top, int Bottom)
        {
            Side_Left = Left;
            Side_Right = Right;
            Side_Top = Top;
            Side_Bottom = Bottom;
            Set_View(ViewWidth, ViewHeight);
        }
        /// <summary>
        /// Like Set_Sides but adds each value as a delta; for example Adjust_Sides(20, -20, 10,
        /// -10) pulls every edge in, 20 pixels on the left and right and 10 on the top and bottom.
        /// </summary>
        public void Adjust_Sides(int Left, int Right, int Top, int Bottom)
        {
            Side_Left += Left;
            Side_Right += Right;
            Side_Top += Top;
            Side_Bottom += Bottom;
            Set_View(ViewWidth, ViewHeight);
        }

        /// <summary>
        /// Prepares for a new level: records its number and size in screens, marks no video as
        /// pending and computes the minimap scale. Example: GameWidth 1280 and LevelWidth 4 give
        /// 185 / 5120 ≈ 0.036, so a ship at world x 2560 maps to dot column 92.
        /// </summary>
        public void Reset(int InLevel, int InLevelWidth, int InLevelHeight)
        {
            Level = InLevel;
            LevelWidth = InLevelWidth;
            LevelHeight = InLevelHeight;

            VideoDone = true;

            Minimap_Factor.X = Minimap_Size.X / (GameWidth * LevelWidth);
            Minimap_Factor.Y = Minimap_Size.Y / (GameHeight * LevelHeight);
        }

        /// <summary>
        /// Resets pen position, rotation and scale; GLModulate and GLColor keep their values.
        /// </summary>
        public void glLoadIdentity()
        {
            GLDrawPos.X = 0;
            GLDrawPos.Y = 0;
            GLRot = 0;
            GLScale = 1;
        }

        /// <summary>
        /// Moves the pen relative to where it already is, so each draw in a chain depends on every
        /// translate before it. Positive y moves up the screen; the third argument is ignored.
        /// </summary>
        public void glTranslatef(float x, float y, float NOTUSED)
        {
            GLDrawPos.X += x;
            GLDrawPos.Y += y;
        }

        /// <summary>
        /// Sets, rather than adds to, the rotation used by glDraw; only the first argument is read.
        /// </summary>
        public void glRotatef(float Rot, float NOT, float IN, float USE)
        {
            GLRot = Rot;
        }
        /// <summary>
        /// Sets the scale used by glDraw outright.
        /// </summary>
        public void glScalef(float Scale)
        {
            GLScale = Scale;
        }

        public void glBindTexture(Texture2D Tex)
        {
            GLTex = Tex;
        }

        /// <summary>
        /// Turns the bottom-up pen into a top-left screen position and draws at GLScale, rotating
        /// about the texture's top-left corner.
        /// </summary>
        public void glDraw(SpriteBatch sb, Texture2D Tex)
        {
            DrawVector = GLDrawPos;
            // For pen y between 0 and ViewHeight the absolute value equals ViewHeight - y, and
            // subtracting the texture height makes the pen mark the texture's bottom edge.
            // Example: ViewHeight 720, pen y 40 and a texture 64 high give screen y 616.
            DrawVector.Y = Math.Abs(DrawVector.Y - ViewHeight) - Tex.Height;
            // Modulated draws take GLColor, which can dim or fade the texture; others draw at full
            // white.
            if (GLModulate == true)
            {
                sb.Draw(Tex, DrawVector, null, GLColor, GLRot, new Vector2(0, 0), GLScale, SpriteEffects.None, 0);
            }
            else
            {
                sb.Draw(Tex, DrawVector, null, Color.White, GLRot, new Vector2(0, 0), GLScale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Moves the view frame so its top-left follows the player's world position, scaled,
        /// truncated to whole pixels and set one pixel inside the minimap background. Example:
        /// factor 0.036, player x 1280 and background x 1088 give 46 + 1089 = 1135.
        /// </summary>
        public void Update_Minimap_Screen(Vector2 PlayerLoc)
        {
            // Magic Numbers
            Minimap_Screen_Coords.X = (int)(PlayerLoc.X * Minimap_Factor.X) + (Minimap_Bg_Coords.X + 1);
            Minimap_Screen_Coords.Y = (int)(PlayerLoc.Y * Minimap_Factor.Y) + (Minimap_Bg_Coords.Y + 1);
        }

        /// <summary>
        /// Installs the reticle texture, centers it in the layout area and sets its speed; it reads
        /// the texture's size, so Tex must be loaded. Example: sides 0,0 to 1280,720 put the
        /// reticle at (640, 360).
        /// </summary>
        public void Set_Targeting_Ret(Texture2D Tex)
        {
            Tex_Targeting_Ret = Tex;
            Targeting_Ret_Origin.X = Tex_Targeting_Ret.Width / 2;
            Targeting_Ret_Origin.Y = Tex_Targeting_Ret.Height / 2;
            // Magic numbers
            Targeting_Ret_Pos = new Vector2(Side_Right + Side_Left,Side_Bottom + Side_Top) / 2;
            Targeting_Ret_Speed = 15;
        }

        /// <summary>
        /// Builds a fresh texture on every call, so frequent calls allocate a new one each time; the
        /// one before is disposed.
        /// Pixels left at 0 are fully transparent, so only the dots show over the background.
        /// </summary>
        public void Update_Minimap_Dots(List<Ship> Ships, List<Building> Buildings,
            List<Mineral> Minerals, GraphicsDeviceManager InGraphics)
        {
            if (Tex_Minimap_Dots != null) Tex_Minimap_Dots.Dispose();
            Tex_Minimap_Dots = new Texture2D(InGraphics.GraphicsDevice, (int)Minimap_Size.X, (int)Minimap_Size.Y);
            // Row-major pixel array, so a dot at column px and row py sits at py * width + px; for
            // example (10, 3) is index 3 * 185 + 10 = 565.
            uint[] MinimapArr = new uint[Tex_Minimap_Dots.Width * Tex_Minimap_Dots.Height];
            int px, py, Pixel_Index;
            // Ships are written first, then minerals, then buildings, then the planet; a later
            // pass overwrites an earlier one on the same pixel, so a building hides a ship sharing
            // its dot.
            foreach (Ship s in Ships)
            {
                px = (int)((s.Pos.X) * Minimap_Factor.X);
                py = (int)((s.Pos.Y) * Minimap_Factor.Y);
                Pixel_Index = py * Tex_Minimap_Dots.Width + px;
                // The strict > 0 tests also leave out row 0 and column 0, and the index is only
                // used once this check passes.
                if (px > 0 && px < Minimap_Size.X && py > 0 && py < Minimap_Size.Y)
                {
                    // A ship whose type matches none of these lines leaves its pixel transparent.
                    if (s.Type == Ship_Type.Fighter) { MinimapArr[Pixel_Index] = Color.Red.PackedValue; }
                    if (s.Type == Ship_Type.Raider) { MinimapArr[Pixel_Index] = Color.Cyan.PackedValue; }
                    if (s.Type == Ship_Type.Bomber) { MinimapArr[Pixel_Index] = Color.Yellow.PackedValue; }
                    if (s.Type == Ship_Type.Cruiser_Sm) { MinimapArr[Pixel_Index] = Color.Magenta.PackedValue; }
                    if (s.Type == Ship_Type.Cruiser_Lg) { MinimapArr[Pixel_Index] = Color.LightBlue.PackedValue; }
                    if (s.Type == Ship_Type.Carrier) { MinimapArr[Pixel_Index] = Color.Gray.PackedValue; }
                    if (s.Type == Ship_Type.Kamikaze) { MinimapArr[Pixel_Index] = new Color(255, 120, 0, 255).PackedValue; }
                    if (s.Type == Ship_Type.Mineral) { MinimapArr[Pixel_Index] = new Color(0, 94, 143, 255).PackedValue; }
                }
            }
            // Minerals use the same color as mineral ships, so both look alike on the map.
            foreach (Mineral m in Minerals)
            {
                px = (int)((m.Pos.X) * Minimap_Factor.X);
                py = (int)((m.Pos.Y) * Minimap_Factor.Y);
                Pixel_Index = py * Tex_Minimap_Dots.Width + px;
                if (px > 0 && px < Minimap_Size.X && py > 0 && py < Minimap_Size.Y)
                {
                    MinimapArr[Pixel_Index] = new Color(0, 94, 143, 255).PackedValue;
                }
            }
            // Every building is plotted in lime green regardless of type.
            foreach (Building b in Buildings)
            {
                px = (int)((b.Pos.X) * Minimap_Factor.X);
                py = (int)((b.Pos.Y) * Minimap_Factor.Y);
                Pixel_Index = py * Tex_Minimap_Dots.Width + px;
                if (px > 0 && px < Minimap_Size.X && py > 0 && py < Minimap_Size.Y)
                {
                    MinimapArr[Pixel_Index] = Color.LimeGreen.PackedValue;
                }
            }

            // Draw planet if level has one
            if (Level == 2 || Level == 6 || Level == 7 || Level == 8 || Level == 14 || Level == 16)
            {
                // The planet becomes a 2 by 2 white block: its own dot plus the pixel to the
                // right, the one below and the one diagonally below.
                px = (int)((ObjMgr.PlanetPos.X) * Minimap_Factor.X);
                py = (int)((ObjMgr.PlanetPos.Y) * Minimap_Factor.Y);
                Pixel_Index = py * Tex_Minimap_Dots.Width + px;
                if (px > 0 && px < Minimap_Size.X && py > 0 && py < Minimap_Size.Y)
                {
                    MinimapArr[Pixel_Index] = Color.White.PackedValue;
                    MinimapArr[Pixel_Index+1] = Color.White.PackedValue;
                    MinimapArr[Pixel_Index+Tex_Minimap_Dots.Width] = Color.White.PackedValue;
                    MinimapArr[Pixel_Index + 1+ Tex_Minimap_Dots.Width] = Color.White.PackedValue;
                }
            }
            // SetData copies the whole array into the texture; Draw only shows it once
            // Minimap_Ready is true.
            Tex_Minimap_Dots.SetData(MinimapArr);
        }

        /// <summary>
        /// Builds the hollow frame marking one screen's area on the minimap. The minimap spans
        /// LevelWidth screens, so one screen is Minimap_Size / LevelWidth pixels; for example a 4
        /// by 3 level gives round(46.25) = 46 by round(46.33) = 46. Reset must have set the level
        /// size first.
        /// </summary>
        public void Minimap_Screen_Prepare(GraphicsDeviceManager InGraphics)
        {
            int MMWidth = (int)Math.Round(Minimap_Size.X / LevelWidth);
            int MMHeight = (int)Math.Round(Minimap_Size.Y / LevelHeight);

            // The previous frame texture is released before its replacement is created.
            if (Tex_Minimap_Screen != null) Tex_Minimap_Screen.Dispose();
            Tex_Minimap_Screen = new Texture2D(InGraphics.GraphicsDevice,MMWidth,MMHeight);
            uint[] MinimapArr = new uint[MMWidth*MMHeight];
            int RightSide = MMWidth-1;
            int BottomSide = MMHeight-1;
            int pos;

            // Only the outer ring of pixels gets the grey color; the interior stays 0 and
            // therefore transparent, so the map shows through.
            for(int j=0;j<MMHeight;j++)
            {
                for(int i=0;i<MMWidth;i++)
                {
                    pos = j*MMWidth+i;
                    if (i == 0 || i == RightSide) { MinimapArr[pos] = new Color(136, 136, 136, 136).PackedValue; }
                    if (j == 0 || j == BottomSide) { MinimapArr[pos] = new Color(136, 136, 136, 136).PackedValue; }
                }
            }
            Tex_Minimap_Screen.SetData(MinimapArr);
            // Lets Draw start drawing the frame.
            Minimap_Screen_Ready = true;
        }

        /// <summary>
        /// Maps a fill level to a bar of up to 80 pixels: percent times 0.8, truncated. Example:
        /// 250 of 500 gives 50 * 0.8 = 40; a value above max gives a bar longer than 80.
        /// </summary>
        public int Get_Resources_Bar_Length(float now, float max)
        {
            return (int)((now / max * 100) * 0.8f);
        }

        /// <summary>
        /// Draws the whole HUD in a fixed order inside the caller's SpriteBatch, so later parts
        /// overlay earlier ones. It also advances the reticle spin, the video countdown and the
        /// static animation, so those run at the rate Draw is called.
        /// </summary>
        public void Draw(SpriteBatch sb, Game_Resources Resources)
        {
            // Draw Ret
            float MaxRadians = (float)Math.PI * 2;
            // 0.005 radians per call makes a full turn about every 1257 calls; subtracting 2π
            // keeps the angle small.
            Targeting_Ret_Rot += 0.005f;
            if (Targeting_Ret_Rot > MaxRadians) { Targeting_Ret_Rot -= MaxRadians; }

            // Red Ret
            Color OldColor = Targeting_Ret_Color;
            // The reticle turns red only for this draw when the active building costs more
            // minerals than are held; the saved color is put back afterwards, so
            // Targeting_Ret_Color set from outside is kept.
            if (Resources.Minerals < Building.Get_Build_Cost(Active_Building))
            {
                Targeting_Ret_Color = Color.Red;
            }
            sb.Draw(Tex_Targeting_Ret, Targeting_Ret_Pos, null, Targeting_Ret_Color, Targeting_Ret_Rot, Targeting_Ret_Origin, 1, SpriteEffects.None, 0);
            if (Resources.Minerals < Building.Get_Build_Cost(Active_Building))
            {
                Targeting_Ret_Color = OldColor;
            }

            // Ship Health Bars
            for (int i = 0; i < ObjMgr.Ships.Count; i++)
            {
                CurShip = ObjMgr.Ships[i];
                // Only damaged ships get a bar. It starts half a width left of and above the
                // ship's screen position (world minus PlayerPos) and is 2 pixels high; for example
                // width 32 at 30 of 60 health gives a 16-pixel bar starting 16 left of center.
                if (CurShip.Health != CurShip.Health_Max)
                {
                    TmpWidth = CurShip.width;
                    TmpHalfWidth = TmpWidth / 2;
                    sb.Draw(Tex_Resources_Mineral_Bar,
                        new Rectangle((int)(CurShip.Pos.X - ObjMgr.PlayerPos.X-TmpHalfWidth), (int)(CurShip.Pos.Y - ObjMgr.PlayerPos.Y-TmpHalfWidth),
                        (int)(((float)CurShip.Health / (float)CurShip.Health_Max) * TmpWidth), 2), Color.White);
                }
            }

            // Building Health Bars
            for (int i = 0; i < ObjMgr.Buildings.Count; i++)
            {
                CurBuilding = ObjMgr.Buildings[i];
                // Living buildings show a health bar when damaged; buildings that are not alive
                // but under construction show a progress bar in the power texture instead.
                if (CurBuilding.Alive)
                {
                    if (CurBuilding.Health != CurBuilding.Health_Max)
                    {
                        TmpWidth = CurBuilding.width;
                        TmpHalfWidth = TmpWidth / 2;
                        sb.Draw(Tex_Resources_Mineral_Bar,
                            new Rectangle(
                                (int)(CurBuilding.Pos.X - ObjMgr.PlayerPos.X - TmpHalfWidth),
                                (int)(CurBuilding.Pos.Y - ObjMgr.PlayerPos.Y - TmpHalfWidth),
                                (int)(((float)CurBuilding.Health / (float)CurBuilding.Health_Max) * TmpWidth),
                                2),
                            Color.White);
                    }
                }
                else
                {
                    // Progress width is Percent_Done / 100 of the building width, so 50 percent on
                    // a 40-wide building draws 20 pixels.
                    if (CurBuilding.Currently_Building)
                    {
                        TmpWidth = CurBuilding.width;
                        TmpHalfWidth = TmpWidth / 2;
                        sb.Draw(Tex_Resources_Power_Bar,
                            new Rectangle(
                                (int)(CurBuilding.Pos.X - ObjMgr.PlayerPos.X - TmpHalfWidth),
                                (int)(CurBuilding.Pos.Y - ObjMgr.PlayerPos.Y - TmpHalfWidth),
                                (int)((CurBuilding.Percent_Done / 100f) * TmpWidth),
                                2),
                            Color.White);
                    }
                }
            }
            if (Paused_Options_BuildDesc_On)
                Draw_Building_Description(sb);

            // Each label and number is drawn twice, black one pixel right and down and then in
            // color, which gives a drop shadow; the same pairing is used for most text below.
            sb.Draw(Tex_Resources_Border_Top, new Vector2(Side_Left + 9, Side_Bottom - 60), Color.White);
            sb.DrawString(Font_Courier10, "Power:", new Vector2(Side_Left + 12, Side_Bottom - 36), Color.Black);
            sb.DrawString(Font_Courier10, "Power:", new Vector2(Side_Left + 11, Side_Bottom - 37), Color.Cyan);
            sb.DrawString(Font_Courier10, "Minerals:", new Vector2(Side_Left + 12, Side_Bottom - 21), Color.Black);
            sb.DrawString(Font_Courier10, "Minerals:", new Vector2(Side_Left + 11, Side_Bottom - 22), Color.Lime);
            // SDTV_Mode pulls the numbers 4 pixels left.
            if (SDTV_Mode)
            {
                sb.DrawString(Font_Courier10, Resources.Power.ToString(), new Vector2(Side_Left + 92, Side_Bottom - 36), Color.Black);
                sb.DrawString(Font_Courier10, Resources.Power.ToString(), new Vector2(Side_Left + 91, Side_Bottom - 37), Color.Cyan);
                sb.DrawString(Font_Courier10, Resources.Minerals.ToString(), new Vector2(Side_Left + 92, Side_Bottom - 21), Color.Black);
                sb.DrawString(Font_Courier10, Resources.Minerals.ToString(), new Vector2(Side_Left + 91, Side_Bottom - 22), Color.Lime);
            }
            else
            {
                sb.DrawString(Font_Courier10, Resources.Power.ToString(), new Vector2(Side_Left + 96, Side_Bottom - 36), Color.Black);
                sb.DrawString(Font_Courier10, Resources.Power.ToString(), new Vector2(Side_Left + 95, Side_Bottom - 37), Color.Cyan);
                sb.DrawString(Font_Courier10, Resources.Minerals.ToString(), new Vector2(Side_Left + 96, Side_Bottom - 21), Color.Black);
                sb.DrawString(Font_Courier10, Resources.Minerals.ToString(), new Vector2(Side_Left + 95, Side_Bottom - 22), Color.Lime);
            }
            // Each bar is a darker 11-pixel-high copy under a 10-pixel white one, both sized by
            // Get_Resources_Bar_Length.
            sb.Draw(Tex_Resources_Power_Bar, new Rectangle(Side_Left + 139, Side_Bottom - 34, Get_Resources_Bar_Length(Resources.Power, Resources.Power_Max), 11), Color.DarkSlateGray);
            sb.Draw(Tex_Resources_Power_Bar, new Rectangle(Side_Left + 138, Side_Bottom - 34, Get_Resources_Bar_Length(Resources.Power, Resources.Power_Max), 10), Color.White);
            sb.Draw(Tex_Resources_Mineral_Bar, new Rectangle(Side_Left + 138, Side_Bottom - 19, Get_Resources_Bar_Length(Resources.Minerals, Resources.Minerals_Max), 11), Color.DarkSlateGray);
            sb.Draw(Tex_Resources_Mineral_Bar, new Rectangle(Side_Left + 138, Side_Bottom - 19, Get_Resources_Bar_Length(Resources.Minerals, Resources.Minerals_Max), 10), Color.White);



            // Build Menu
            glLoadIdentity();
            // Translating by ViewHeight - Side_Bottom makes pen y 0 fall on Side_Bottom, because
            // glDraw then computes Side_Bottom - y - height; the later panels start the same way.
            glTranslatef(0, ViewHeight - Side_Bottom, 0);
            glTranslatef(BuildBar_LeftSide - 5, -1, 0);
            // The red background marks the weapon bar, the green one the economy bar.
            if (Build_Bar_On_Weapons == true)
            {
                glDraw(sb, Tex_BuildMenu_Bg_Red);
            }
            else
            {
                glDraw(sb, Tex_BuildMenu_Bg_Green);
            }
            // Backing up 74 means the first +79 inside the loop lands at BuildBar_LeftSide - 5 -
            // 74 + 79 = BuildBar_LeftSide - 5, with later slots 79 pixels apart.
            glTranslatef(-74, -1, 0);
            int Resources_Minerals = Resources.Minerals;
            bool Can_Afford = false;

            // Seven slots per bar, drawn left to right.
            for (int i = 0; i < 7; i++)
            {

                glTranslatef(79, 0, 0);
                int xB;

                // Active_Building's numeric value is used as its slot index; the weapon bar covers
                // values 7 to 13, so subtracting 7 maps them onto slots 0 to 6, for example value
                // 9 onto slot 2.
                xB = (int)Active_Building;
                if (Build_Bar_On_Weapons == true) {xB = xB - 7;}
                // The selected slot always gets the green frame, even when it is locked or
                // unaffordable.
                if (xB == i)
                {
                    glDraw(sb, Tex_BuildMenu_Green);
                }
                else
                {
                    // Slot order on this bar is Solar, Energy_Node, Miner, Repair_Tower,
                    // Metal_Maker, Storage_Energy, Storage_Minerals, the same order the overtop
                    // icons use further down.
                    if (Build_Bar_On_Weapons == false)
                    {
                        // Can_Afford is true when the minerals cover the cost. That case draws
                        // the grey frame, and otherwise the red frame is drawn.
                        switch (i)
                        {
                            case 0: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Solar)); break;
                            case 1: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Energy_Node)); break;
                            case 2: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Miner)); break;
                            case 3: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Repair_Tower)); break;
                            case 4: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Metal_Maker)); break;
                            case 5: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Storage_Energy)); break;
                            case 6: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Storage_Minerals)); break;
                        }
                    }
                    
                    // Weapon slot order is Turret, Missile_Launcher_LRM, Mine_Chucker, the three
                    // modifiers and Freeze_Ray, again matching the icons drawn over them.
                    if  (Build_Bar_On_Weapons == true)
                    {
                        switch (i)
                        {
                            case 0: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Turret)); break;
                            case 1: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Missile_Launcher_LRM)); break;
                            case 2: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Mine_Chucker)); break;
                            case 3: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Modifier_Damage)); break;
                            case 4: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Modifier_Range)); break;
                            case 5: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Modifier_Cooldown)); break;
                            case 6: Can_Afford = (Resources_Minerals >= Building.Get_Build_Cost(Building_Type.Freeze_Ray)); break;
                        }
                    }

                    // Is_Active is indexed across both bars, 0 to 6 for the economy bar and 7 to
                    // 13 for weapons.
                    if (Build_Bar_On_Weapons == true) {xB = (i + 7);}
                    else {xB = i;}

                    // A locked slot wins over affordability, so the frame is chosen in the order
                    // disabled, then grey, then red.
                    if (Buildings_Active.Is_Active(xB) == false) //IE not researched
                    {
                        glDraw(sb, Tex_BuildMenu_Disabled);
                    }
                    else if (Can_Afford)
                    {
                        glDraw(sb, Tex_BuildMenu_Grey);
                    }
                    else
                    {
                        glDraw(sb, Tex_BuildMenu_Red);
                    }
                }


            }

            // Build Menu Overtop
            glLoadIdentity();
            glTranslatef(0, ViewHeight - Side_Bottom, 0);
            // Half-strength grey, used for locked icons when Draw_Buildmenu_Item turns on
            // modulation.
            GLColor = new Color(127, 127, 127, 127);
            if (Build_Bar_On_Weapons == false)
            {
                // Icon offsets are relative and add up, so changing one translate moves every icon
                // after it on the same bar.
                glTranslatef(BuildBar_LeftSide + 5, -2, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Solar, Tex_BuildMenu_Solar);

                // Energy
                glTranslatef(103, 25, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Energy_Node, Tex_BuildMenu_Energy);

                // Miner
                glTranslatef(82, 1, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Miner, Tex_BuildMenu_Miner);

                glTranslatef(75, -3, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Repair_Tower, Tex_BuildMenu_Repair_Tower);

                glTranslatef(75, -5, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Metal_Maker, Tex_BuildMenu_Metal_Maker);

                glTranslatef(81, 2, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Storage_Energy, Tex_BuildMenu_Storage_Power);

                glTranslatef(79, 0, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Storage_Minerals, Tex_BuildMenu_Storage_Minerals);
            }
            else
            {
                // Weapon icons start further right and higher; as on the other bar each offset
                // adds to the one before.
                glTranslatef(BuildBar_LeftSide + 23, 15, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Turret, Tex_BuildMenu_Turret);

                glTranslatef(85, -2, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Missile_Launcher_LRM, Tex_BuildMenu_Missile);

                glTranslatef(68, -4, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Mine_Chucker, Tex_BuildMenu_Mine_Chucker);

                glTranslatef(87, 8, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Modifier_Damage, Tex_BuildMenu_Modifier_Damage);

                glTranslatef(79, 0, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Modifier_Range, Tex_BuildMenu_Modifier_Range);

                glTranslatef(79, 0, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Modifier_Cooldown, Tex_BuildMenu_Modifier_Cooldown);

                glTranslatef(81, 3, 0);
                Draw_Buildmenu_Item(sb, Buildings_Active.Freeze_Ray, Tex_BuildMenu_Freeze_Ray);
            }
            // Turned off so the buttons and panels drawn next are untinted.
            GLModulate = false;
            //End Build Menu

            // MiniMap
            sb.Draw(Tex_Minimap_Bg, Minimap_Bg_Coords, Color.White);
            // The background always draws; the dots and view frame wait for their ready flags
            // because their textures may not exist yet.
            if (Minimap_Ready == true)
            {
                sb.Draw(Tex_Minimap_Dots, Minimap_Bg_Coords, Color.White);
            }
            if (Minimap_Screen_Ready == true)
            {
                sb.Draw(Tex_Minimap_Screen, Minimap_Screen_Coords, Color.White);
            }
            //End Minimap

            // Right Side
            glLoadIdentity();
            // The right-side buttons stack from this pen point. Each -71 step moves the next
            // button 71 pixels further down the screen, and a button only takes a step when it is
            // shown, so the column has no gaps.
            glTranslatef(Side_Right - 48, 555 - Side_Top, 0);
            // The sell button appears only while something is selected.
            if (ObjMgr.Selections > 0)
            {
                glTranslatef(0, -71, 0);
                glDraw(sb, Tex_RightSide_Sell);
                
                // The LRM conversion button takes priority, so at most one conversion button is
                // drawn, and only with a selection.
                if (Show_Convert_LRM == true)
                {
                    // Convert_LRM
                    glTranslatef(0, -71, 0);
                    glDraw(sb, Tex_RightSide_Convert_LRM);
                }
                else if (Show_Convert_SRM == true)
                {
                    // Convert_SRM
                    glTranslatef(0, -71, 0);
                    glDraw(sb, Tex_RightSide_Convert_SRM);
                }
            }
            // These two buttons do not depend on the selection and stack below whatever is already
            // drawn.
            if (Show_Sell_Mineral == true)
            {
                // Mineral_Sell
                glTranslatef(0, -71, 0);
                glDraw(sb, Tex_RightSide_Sell_Mineral);
            }
            if (Show_FreezeRay == true)
            {
                // Freeze_Toggle
                glTranslatef(0, -71, 0);
                glDraw(sb, Tex_RightSide_FreezeRay);
            }
            //End Right Side

            // Upgrade Panel
            Building Selected_Building = null;
            // The panel is only considered while something is selected and only drawn when the
            // selection includes a building.
            if (ObjMgr.Selections > 0)
            {
                Selected_Building = ObjMgr.Get_Selected_Building();
                if (Selected_Building != null)
                {
                    Upgrade_Panel_Shown = true;
                    // Order matters: UpgradePanel_Detect_Size sets CurB and the size flags, which
                    // Update_UpgradePanel_Positions then reads to choose Upgrade_Panel_Y and
                    // UP_Vec.
                    UpgradePanel_Detect_Size();
                    Update_UpgradePanel_Positions();
                    glLoadIdentity();
                    // Pen origin moves to the bottom-left of the layout area, then out to the
                    // panel's own position.
                    glTranslatef(Side_Left, ViewHeight - Side_Bottom, 0);
                    glTranslatef(Upgrade_Panel_X, Upgrade_Panel_Y,0);

                    // The short background goes with multi-selections and with buildings that have
                    // no upgrade rows.
                    if (Upgrade_Panel_Small == true)
                    {
                        glDraw(sb, Tex_Upgrade_Panel_Bg_Sm);
                    }
                    else
                    {
                        glDraw(sb, Tex_Upgrade_Panel_Bg);
                    }

                    // Buttons are skipped for mixed selections and for multi-selections where
                    // every building is already at max level.
                    if (Upgrade_Panel_TooManyTypes == false && Upgrade_Panel_ShowButtons == true)
                    {
                        // By operator precedence this reads as (single selection below max level)
                        // or any multi-selection; in the multi case ShowButtons already says
                        // whether any selected building can still level.
                        if (Selected_Building.Level < Selected_Building.Level_Max && ObjMgr.Selections == 1 || ObjMgr.Selections > 1)
                        {
                            if (Selected_Building.Type == Building_Type.Turret
                            || Selected_Building.Type == Building_Type.Missile_Launcher_LRM
                            || Selected_Building.Type == Building_Type.Missile_Launcher_SRM)
                            {
                                // Upgrade_Panel_Damage
                                glTranslatef(6, 6, 0);
                                glDraw(sb, Tex_Upgrade_Panel_Damage);

                                // Upgrade_Panel_Range 
                                glTranslatef(68, 0, 0);
                                glDraw(sb, Tex_Upgrade_Panel_Range);

                                // Upgrade_Panel_Cooldown
                                glTranslatef(68, 0, 0);
                                // The cooldown button is only drawn for a building with a positive
                                // cooldown.
                                if (Selected_Building.Cooldown > 0)
                                {
                                    glDraw(sb, Tex_Upgrade_Panel_Cooldown);
                                }

                                glTranslatef(-134, 72, 0);
                            }
                            else if (Selected_Building.Type == Building_Type.Solar)
                            {
                                // Upgrade_Panel_Power
                                glTranslatef(6, 6, 0);
                                glDraw(sb, Tex_Upgrade_Panel_Power);

                                glTranslatef(2, 72, 0);
                            }
                            else if (Selected_Building.Type == Building_Type.Miner)
                            {
                                // Upgrade_Panel_Mineral
                                glTranslatef(6, 6, 0);
                                glDraw(sb, Tex_Upgrade_Panel_Mineral);

                                glTranslatef(2, 72, 0);
                            }
                        }
                    }

                    glLoadIdentity();
                    glTranslatef(Side_Left, ViewHeight - Side_Bottom, 0);
                    // Pen moves to the panel's text area; the small panel shifts it 101 pixels
                    // down the screen, and that shift carries over to the building icon drawn
                    // below.
                    glTranslatef(Upgrade_Panel_X + 8, Upgrade_Panel_Y + 78,0);
                    if (Upgrade_Panel_Small == true)
                    {
                        glTranslatef(0, -101, 0);
                    }

                    // Draw_Upgrade_Panel places text from UP_Vec rather than the pen, so the pen
                    // is still here for the icon step.
                    Draw_Upgrade_Panel(sb);

                    // A single selection adds the building's picture; each type has its own offset
                    // from the text-area pen, and both missile launchers share one texture.
                    if (ObjMgr.Selections == 1)
                    {
                        // Building Icons
                        if (Selected_Building.Type == Building_Type.Solar)
                        {
                            // Upgrade_Panel_Solar
                            glTranslatef(6,105,0);
                            glDraw(sb, Tex_Upgrade_Panel_Solar);
                        }
                        else if (Selected_Building.Type == Building_Type.Energy_Node)
                        {
                            glTranslatef(12, 103, 0);
                            glDraw(sb, ObjMgr.Tex_B_Energy_Node);
                        }
                        else if (Selected_Building.Type == Building_Type.Miner)
                        {
                            glTranslatef(15, 103, 0);
                            glDraw(sb, ObjMgr.Tex_B_Miner);
                        }
                        else if (Selected_Building.Type == Building_Type.Repair_Tower)
                        {
                            glTranslatef(11, 102, 0);
                            glDraw(sb, ObjMgr.Tex_B_Repair_Tower);
                        }
                        else if (Selected_Building.Type == Building_Type.Metal_Maker)
                        {
                            glTranslatef(8, 94, 0);
                            glDraw(sb, ObjMgr.Tex_B_Metal_Maker);
                        }
                        else if (Selected_Building.Type == Building_Type.Storage_Energy)
                        {
                            glTranslatef(11, 97, 0);
                            glDraw(sb, ObjMgr.Tex_B_Storage_Power);
                        }
                        else if (Selected_Building.Type == Building_Type.Storage_Minerals)
                        {
                            glTranslatef(11, 97, 0);
                            glDraw(sb, ObjMgr.Tex_B_Storage_Minerals);
                        }
                        else if (Selected_Building.Type == Building_Type.Turret)
                        {
                            glTranslatef(5, 95, 0);
                            glDraw(sb, ObjMgr.Tex_B_Turret);
                        }

                        else if (Selected_Building.Type == Building_Type.Missile_Launcher_LRM)
                        {
                            glTranslatef(13, 90, 0);
                            glDraw(sb, ObjMgr.Tex_B_Missile_Launcher);
                        }
                        else if (Selected_Building.Type == Building_Type.Missile_Launcher_SRM)
                        {
                            glTranslatef(13, 90, 0);
                            glDraw(sb, ObjMgr.Tex_B_Missile_Launcher);
                        }
                        else if (Selected_Building.Type == Building_Type.Mine_Chucker)
                        {
                            glTranslatef(3, 87, 0);
                            glDraw(sb, ObjMgr.Tex_B_Mine_Chucker);
                        }
                        else if (Selected_Building.Type == Building_Type.Modifier_Damage)
                        {
                            glTranslatef(9, 98, 0);
                            glDraw(sb, ObjMgr.Tex_B_Modifier_Damage);
                        }
                        else if (Selected_Building.Type == Building_Type.Modifier_Range)
                        {
                            glTranslatef(9, 98, 0);
                            glDraw(sb, ObjMgr.Tex_B_Modifier_Range);
                        }
                        else if (Selected_Building.Type == Building_Type.Modifier_Cooldown)
                        {
                            glTranslatef(9, 98, 0);
                            glDraw(sb, ObjMgr.Tex_B_Modifier_Cooldown);
                        }
                        else if (Selected_Building.Type == Building_Type.Freeze_Ray)
                        {
                            glTranslatef(11, 102, 0);
                            glDraw(sb, ObjMgr.Tex_B_Freeze_Ray);
                        }
                    }
                }
                else { Upgrade_Panel_Shown = false; }
            }
            //End Upgrade Panel

            // Help Panel
            if (LevelMgr.Objectives.Count > 0)
                Draw_Objectives(sb);

            // The clip runs only while bShow_Video is set; the countdown lives inside this block,
            // so it stops whenever Draw is not called.
            if (bShow_Video == true)
            {
                // Duration counts Draw calls, not seconds; for example 60 * 6 is 360 calls. When
                // it reaches 0 the flags flip but this call still draws the box.
                Active_Video.Duration--;
                if (Active_Video.Duration == 0)
                {
                    bShow_Video = false;
                    VideoDone = true;
                }
                glLoadIdentity();
                // Right-aligns the box to Side_Right; glDraw turns pen y ViewHeight - height -
                // Side_Top into screen y Side_Top, so the box's top sits on the top edge of the
                // layout area.
                glTranslatef(Side_Right - Tex_Video_Bg.Width, ViewHeight - Tex_Video_Bg.Height - Side_Top, 0);
                glDraw(sb, Tex_Video_Bg);
                glTranslatef(7, 7, 0);

                // Static plays first: while Video_Static_Counter is above 0, each call uses one
                // count and shows static instead of the portrait and text.
                if (Video_Static_Counter == 0)
                {
                    glDraw(sb, Active_Video.Image);
                    glTranslatef(-322, 60, 0);
                    Draw_Video_Text(sb);
                }
                else
                {
                    Video_Static_Counter--;
                    Video_Static_Frame++;

                    // Frames 1 to 3 show one static layer, 4 to 6 two and 7 to 10 three; at 10 the
                    // frame wraps to 0, so the pattern repeats every 10 calls.
                    if (Video_Static_Frame >= 1)
                    {
                        glDraw(sb, Tex_Video_Static1);
                    }
                    if (Video_Static_Frame >= 4)
                    {
                        glDraw(sb, Tex_Video_Static2);
                    }
                    if (Video_Static_Frame >= 7)
                    {
                        glDraw(sb, Tex_Video_Static3);
                    }
                    if (Video_Static_Frame == 10)
                    {
                        Video_Static_Frame = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Draws a build icon at full color when its type is unlocked, or tinted by GLColor when
        /// locked; it leaves GLModulate as the last icon needed, and Draw clears it afterwards.
        /// </summary>
        private void Draw_Buildmenu_Item(SpriteBatch sb, bool Enabled, Texture2D Tex)
        {
            if (Enabled == true)
            {
                GLModulate = false;
                glDraw(sb, Tex);
            }
            else
            {
                GLModulate = true;
                glDraw(sb, Tex);
            }
        }
        /// <summary>
        /// Flips between the economy and weapon bars and shifts Active_Building by 7 so the
        /// highlight stays on the same slot index, for example value 2 becomes 9; both directions
        /// play the select sound.
        /// </summary>
        public void Swap_BuildMenu()
        {
            if (Build_Bar_On_Weapons == false)
            {
                Build_Bar_On_Weapons = true;
                Active_Building = Active_Building + 7;
                ObjMgr.Sounds_Play(ObjMgr.Snd_Build_Select);
            }
            else if (Build_Bar_On_Weapons == true)
            {
                Build_Bar_On_Weapons = false;
                Active_Building = Active_Building - 7;
                ObjMgr.Sounds_Play(ObjMgr.Snd_Build_Select);
            }
        }

        /// <summary>
        /// Public entry for the message list; Draw does not call it, so callers draw the messages
        /// separately.
        /// </summary>
        public void Draw_Textbox(SpriteBatch sb)
        {
            Textbox_Draw(sb);
        }

        /// <summary>
        /// Adds a message: Textbox_Shift runs first, moving every existing message up one slot,
        /// dropping the one at slot 5 and restarting the timer, and then the new message is
        /// appended. Textbox_Draw matches the two objective strings exactly and draws any other
        /// Type as a count plus the type name and "Incoming".
        /// </summary>
        public void Textbox_Add(int Num, String Type)
        {
            Textbox_Shift();
            if (Type == "Objective Complete")
            {
                Textbox_Messages.Add(new Textbox_Message(Num, Type));
            }
            else if (Type == "Objective Failed")
            {
                Textbox_Messages.Add(new Textbox_Message(Num, Type));
            }
            else
            {
                if (Num < 10)
                {
                    Textbox_Messages.Add(new Textbox_Message(Num, Type));
                }
                else
                {
                    String TempStr = Num.ToString();
                    int Num1 = 0;
                    int Num2 = 0;
                    // Get X and Y
                    Num1 = Convert.ToInt32(TempStr.Substring(0, 1));
                    Num2 = Convert.ToInt32(TempStr.Substring(1, 1));
                    Textbox_Messages.Add(new Textbox_Message(Num, Type));
                }
            }
        }
        /// <summary>
        /// Shifts the old textboxes one position up
        /// to make room for the next textbox.
        /// </summary>
        public void Textbox_Shift()
        {
            // Restarting the timer and the scroll offset here gives every line a full
            // Textbox_Timer_Delay in its new slot, whether the shift came from a new message or
            // from the timer.
            Textbox_Timer = Textbox_Timer_Delay;
            Textbox_Pos_Y = 0;
            if (Textbox_Messages.Count == 0) { return; }
            for (int i = 0; i < Textbox_Messages.Count; i++)
            {
                xCurMsg = Textbox_Messages[i];
                // A message is removed only when it is found at Pos 5, so one raised to 5 by this
                // shift stays on screen for one more period.
                if (xCurMsg.Pos == 5)
                {
                    Textbox_Messages.Remove(xCurMsg);
                    // Stepping i back keeps the loop on the element that slid into the removed
                    // one's index.
                    i--;
                }
                else { xCurMsg.Pos++; }
            }
        }
        /// <summary>
        /// Counts the timer down by the elapsed amount. In the last 240 units before a shift it
        /// raises the scroll offset by one per call, sliding every line up; at zero or below,
        /// Textbox_Shift moves the slots and resets the offset. Example: at 16 per call scrolling
        /// starts on call 48 (1000 - 768 = 232), and call 63 takes the timer to -8 and shifts,
        /// after 16 one-pixel steps, close to the 15-pixel slot spacing.
        /// </summary>
        public void Textbox_Update(long GameTime)
        {
            Textbox_Timer -= GameTime;
            			
			if (Textbox_Timer < 241)
			{
				Textbox_Pos_Y++;
			}
			// Shift the text 
			if (Textbox_Timer <= 0) { Textbox_Shift(); }
        }
        /// <summary>
        /// Draws the textboxes
        /// </summary>
        /// <param name="sb"></param>
        public void Textbox_Draw(SpriteBatch sb)
        {

            GLModulate = true;
            Vector2 DrawV = Vector2.Zero;
            Color TempColor = Color.White;
            // Slot spacing is 15 pixels, 18 in SDTV_Mode. A line's y is Side_Bottom - 65 - spacing
            // * Pos - scroll; for example Side_Bottom 720, Pos 2 and scroll 5 give 720 - 65 - 30 -
            // 5 = 620, so higher slots sit higher on screen.
            int YPadding = 15;
            if (SDTV_Mode == true) { YPadding = 18; }
            for (int i = 0; i < Textbox_Messages.Count; i++)
            {
                xCurMsg = Textbox_Messages[i];
                if (xCurMsg.Type == "Objective Complete")
                {
                    DrawV = new Vector2(Side_Left + 10, Side_Bottom - 65 - (YPadding * xCurMsg.Pos) - Textbox_Pos_Y);
                    sb.DrawString(Font_Verdana, xCurMsg.Type, DrawV + new Vector2(1, 1), Color.Black);
                    sb.DrawString(Font_Verdana, xCurMsg.Type, DrawV, Color.Lime);
                }
                else if (xCurMsg.Type == "Objective Failed")
                {
                    DrawV = new Vector2(Side_Left + 10, Side_Bottom - 65 - (YPadding * xCurMsg.Pos) - Textbox_Pos_Y);
                    sb.DrawString(Font_Verdana, xCurMsg.Type, DrawV + new Vector2(1, 1), Color.Black);
                    sb.DrawString(Font_Verdana, xCurMsg.Type, DrawV, new Color(255, 25, 50, 255));
                }
                else
                {
                    DrawV = new Vector2(Side_Left + 10, Side_Bottom - 65 - (YPadding * xCurMsg.Pos) - Textbox_Pos_Y);
                    sb.DrawString(Font_Verdana, xCurMsg.Num.ToString(), DrawV + new Vector2(1, 1), Color.Black);
                    sb.DrawString(Font_Verdana, xCurMsg.Num.ToString(), DrawV, Color.White);
                    // The type text starts 16 pixels right of the count, 25 for counts of 10 or
                    // more, so it clears the digits.
                    if (xCurMsg.Num >= 10) { DrawV.X = DrawV.X + 9; }
                    DrawV.X = DrawV.X + 16;
                    
                    // The type string picks the color of the "Incoming" line, which is matched
                    // against these exact plural names.
                    if (xCurMsg.Type == "Fighters") { TempColor = new Color(255,25,50,255); }
                    if (xCurMsg.Type == "Bombers") { TempColor = new Color(255, 255, 0, 255); }
                    if (xCurMsg.Type == "Raiders") { TempColor = new Color(0, 255, 255, 255); }
                    if (xCurMsg.Type == "Kamikazes") { TempColor = new Color(255, 0, 0, 255); }
                    if (xCurMsg.Type == "Cruisers") { TempColor = new Color(255, 0, 255, 255); }
                    if (xCurMsg.Type == "Large Cruisers") { TempColor = Color.LightBlue; }
                    if (xCurMsg.Type == "Carriers") { TempColor = new Color(255, 255, 255, 255); }
                    sb.DrawString(Font_Verdana,
                        xCurMsg.Type + " Incoming",
                        DrawV + new Vector2(1, 1), Color.Black);
                    sb.DrawString(Font_Verdana,
                        xCurMsg.Type + " Incoming",
                        DrawV, TempColor);
                }
            }
            // Leaves GLColor white and modulation off, so a later modulated glDraw is untinted
            // until GLColor is set again.
            GLColor = Color.White;
            GLModulate = false;
        }

        /// <summary>
        /// Shared setup for most clips: the title picks the portrait (three titles are recognised,
        /// and any other leaves Image as it was), the title is stored, and Duration and the static
        /// count are set, both in Draw calls. Callers then fill in the text lines.
        /// </summary>
        private void Video_Prep(String Title, int Duration, int Static)
        {
            if (Title == "Rogue AI")
            {
                Active_Video.Image = Tex_Video_Logo_RogueAI;
            }
            else if (Title == "Captain Kriton")
            {
                Active_Video.Image = Tex_Video_Logo_Human;
            }
            else if (Title == "Fuzzy Furry")
            {
                Active_Video.Image = Tex_Video_Hamster;
            }
            Active_Video.Title = Title;
            Active_Video.Duration = Duration;
            Video_Static_Counter = Static;
        }
        /// <summary>
        /// Starts clip number Video for the current LevelMgr.Level by filling a fresh Video_Chat.
        /// Each pair is checked in turn; a pair with no entry still starts a clip with the new
        /// object's defaults and the previous static count. Durations are counted in Draw calls.
        /// </summary>
        public void Show_Video(int Video)
        {
            Active_Video = new Video_Chat();
            // Entries that set fields directly instead of calling Video_Prep choose the portrait,
            // title, duration and static count themselves.
            if (LevelMgr.Level == 1 && Video == 1)
            {
                Active_Video.Image = Tex_Video_Logo_Human;
                Active_Video.Title = "Scavenger";
                Active_Video.Line1 = "Hey, are you getting";
                Active_Video.Line2 = "the same readings I am?";
                Active_Video.Duration = 60 * 6;
                Video_Static_Counter = 60;
            }
            if (LevelMgr.Level == 1 && Video == 2)
            {
                Active_Video.Image = Tex_Video_Logo_Human;
                Active_Video.Title = "Scavenger 2";
                Active_Video.Line1 = "Yea, looks like there's a";
                Active_Video.Line2 = "ton of scrap out here.";
                Active_Video.Duration = 60 * 6;
                Video_Static_Counter = 20;
            }
            if (LevelMgr.Level == 1 && Video == 3)
            {
                Active_Video.Image = Tex_Video_Logo_Human;
                Active_Video.Title = "Scavenger";
                Active_Video.Line1 = "Looks like today's going";
                Active_Video.Line2 = "to be our lucky day!"; 
                Active_Video.Duration = 60 * 6;
                Video_Static_Counter = 20;
            }
            if (LevelMgr.Level == 1 && Video == 4)
            {
                Video_Prep("Rogue AI", 4 * 60, 20);
                Active_Video.Line1 = "Mine.";
            }
            if (LevelMgr.Level == 2 && Video == 1)
            {
                Video_Prep("Captain Kriton", 200, 60);
                Active_Video.Line1 = "Stop Them!";
            }
            if (LevelMgr.Level == 2 && Video == 2)
            {
                Video_Prep("Rogue AI", 200, 20);
                Active_Video.Line1 = "Too Late";
            }
            if (LevelMgr.Level == 2 && Video == 3)
            {
                Video_Prep("Rogue AI", 300, 60);
                Active_Video.Line1 = "Hmmm...";
                Active_Video.Line2 = "That may require";
                Active_Video.Line3 = "a little, calibration";
            }
            if (LevelMgr.Level == 2 && Video == 4)
            {
                Video_Prep("Captain Kriton", 360, 20);
                Active_Video.Line1 = "Hahahahaha";
                Active_Video.Line2 = "The fate of our race lies in";
                Active_Video.Line3 = "the hands, of the kitten cannon.";
            }
            if (LevelMgr.Level == 4 && Video == 1)
            {
                Video_Prep("Rogue AI", 400, 60);
                Active_Video.Line1 = "Figures, a billion minerals here";
                Active_Video.Line2 = "and not a single one next to ...";
            }
            if (LevelMgr.Level == 4 && Video == 2)
            {
                Video_Prep("Rogue AI", 400, 20);
                Active_Video.Line1 = "Aw what the?! 100,000?!";
                Active_Video.Line2 = "Who ... Never mind";
            }
            if (LevelMgr.Level == 4 && Video == 3)
            {
                Video_Prep("Rogue AI", 400, 20);
                Active_Video.Line1 = "Yeay, half a percent completed.";
                Active_Video.Line2 = "This is going to take forever.";
            }
            if (LevelMgr.Level == 4 && Video == 4)
            {
                Video_Prep("Rogue AI", 400, 20);
                Active_Video.Line1 = "I wish there was something";
                Active_Video.Line2 = "decent to shoot around here.";
            }
            if (LevelMgr.Level == 4 && Video == 5)
            {
                Video_Prep("Rogue AI", 400, 20);
                Active_Video.Line1 = "Ohhh... Yellows on the mipmap.";
                Active_Video.Line2 = "Ask and you shall receive I suppose.";
            }
            if (LevelMgr.Level == 4 && Video == 6)
            {
                Active_Video.Image = Tex_Video_Logo_Human;
                Active_Video.Title = "Raider Squad Leader";
                Active_Video.Line1 = "There it is. Captain, we've found it.";
                Active_Video.Duration = 60 * 6;
                Video_Static_Counter = 60;
            }
            if (LevelMgr.Level == 4 && Video == 7)
            {
                Video_Prep("Captain Kriton", 180, 20);
                Active_Video.Line1 = "Engage. Wait, where is delta team?";
            }
            if (LevelMgr.Level == 4 && Video == 8)
            {
                Active_Video.Image = Tex_Video_Logo_Human;
                Active_Video.Title = "Corporal Smith";
                Active_Video.Line1 = "We're under attack by some kind of...";
                Active_Video.Duration = 3 * 60;
                Video_Static_Counter = 20;
            }
            if (LevelMgr.Level == 4 && Video == 9)
            {
                Video_Prep("Fuzzy Furry", 400, 20);
                Active_Video.Line1 = "Fear me humans, for today is the last day";
                Active_Video.Line2 = "you put my kind in plastic balls";
                Active_Video.Line3 = "and roll us down the stairs!";
            }
            if (LevelMgr.Level == 4 && Video == 10)
            {
                Video_Prep("Captain Kriton", 300, 20);
                Active_Video.Line1 = "What the *$%^ is that?";
                Active_Video.Line2 = "Are you guys under attack by Hamsters?!";
            }
            // Duration and static count are both 80 and Draw counts both down once per call, so
            // this clip ends in the same call its static does and the portrait never appears.
            if (LevelMgr.Level == 4 && Video == 11)
            {
                Active_Video.Image = Tex_Video_Logo_Human;
                Active_Video.Title = "";
                Active_Video.Line1 = "";
                Active_Video.Duration = 80;
                Video_Static_Counter = 80;
            }
            if (LevelMgr.Level == 4 && Video == 12)
            {
                Video_Prep("Captain Kriton", 150, 20);
                Active_Video.Line1 = "The're gone. Damnit.";
            }
            if (LevelMgr.Level == 4 && Video == 13)
            {
                Active_Video.Image = Tex_Video_Logo_Human;
                Active_Video.Title = "Raider Squad Leader";
                Active_Video.Line1 = "Orders sir?";
                Active_Video.Duration = 150;
                Video_Static_Counter = 20;
            }
            if (LevelMgr.Level == 4 && Video == 14)
            {
                Video_Prep("Captain Kriton", 210, 20);
                Active_Video.Line1 = "Concentrate on the machines";
                Active_Video.Line2 = "Fluffy is mine...";
            }
            if (LevelMgr.Level == 4 && Video == 15)
            {
                Video_Prep("Rogue AI", 300, 40);
                Active_Video.Line1 = "If you want this rock";
                Active_Video.Line2 = "so bad, You can have it";
            }
            if (LevelMgr.Level == 4 && Video == 16)
            {
                Video_Prep("Captain Kriton", 200, 20);
                Active_Video.Line1 = "I'm not here for the rock";
            }
            if (LevelMgr.Level == 5 && Video == 1)
            {
                Video_Prep("Rogue AI", 300, 60);
                Active_Video.Line1 = "Much better. Long range scanners";
                Active_Video.Line2 = "indicate zero resistance";
            }
            if (LevelMgr.Level == 5 && Video == 2)
            {
                Video_Prep("Rogue AI", 300, 60);
                Active_Video.Line1 = "Well that went #@!$%^&* well...";
            }
            if (LevelMgr.Level == 6 && Video == 1)
            {
                Video_Prep("Captain Kriton", 300, 40);
                Active_Video.Line1 = "Engage that creature!";
                Active_Video.Line2 = "They cannot be allowed to";
                Active_Video.Line3 = "capture that probe!";
            }
            if (LevelMgr.Level == 7 && Video == 1)
            {
                Video_Prep("Rogue AI", 240, 40);
                Active_Video.Line1 = "Much Better";
            }
            if (LevelMgr.Level == 8 && Video == 1)
            {
                Video_Prep("Rogue AI", 300, 40);
                Active_Video.Line1 = "It's... Hideous";
                Active_Video.Line2 = "It must be expelled";
            }
            if (LevelMgr.Level == 8 && Video == 2)
            {
                Video_Prep("Captain Kriton", 300, 20);
                Active_Video.Line1 = "Oh @*&$";
                Active_Video.Line2 = "All units, It's here...";
            }
            if (LevelMgr.Level == 8 && Video == 3)
            {
                Video_Prep("Captain Kriton", 300, 20);
                Active_Video.Line1 = "Do you really think you can";
                Active_Video.Line2 = "destroy our entire race?";
            }
            if (LevelMgr.Level == 8 && Video == 4)
            {
                Video_Prep("Rogue AI", 180, 20);
                Active_Video.Line1 = "Mars seems to think so";
            }
            if (LevelMgr.Level == 8 && Video == 5)
            {
                Video_Prep("Captain Kriton", 250, 20);
                Active_Video.Line1 = "You dont even have the... Wait what?";
                Active_Video.Line2 = "Corporal, give me a...";
            }
            if (LevelMgr.Level == 8 && Video == 6)
            {
                Video_Prep("Captain Kriton", 600, 60);
                Active_Video.Line1 = "Where is it?! What have you done?!";
                Active_Video.Line2 = "All units within the vicinity of earth";
                Active_Video.Line3 = "Return immediately. We are under assault!";
            }
            if (LevelMgr.Level == 8 && Video == 7)
            {
                Video_Prep("Captain Kriton", 600, 60);
                Active_Video.Line1 = "I can't, What?! You...";
                Active_Video.Line2 = "I'm going to destroy you monster! You hear";
                Active_Video.Line3 = "me machine?! I'm going to rip you apart!";
            }
            if (LevelMgr.Level == 8 && Video == 8)
            {
                Video_Prep("Rogue AI", 180, 40);
                Active_Video.Line1 = "Not likely";
            }
            if (LevelMgr.Level == 9 && Video == 1)
            {
                Video_Prep("Rogue AI", 240, 40);
                Active_Video.Line1 = "Holy Turdburgers";
            }
            if (LevelMgr.Level == 9 && Video == 2)
            {
                Video_Prep("Rogue AI", 240, 40);
                Active_Video.Line1 = "Well... I found them";
            }
            if (LevelMgr.Level == 11 && Video == 1)
            {
                Video_Prep("Rogue AI", 240, 40);
                Active_Video.Line1 = "There's just no end to them!";
            }
            if (LevelMgr.Level == 12 && Video == 1)
            {
                Video_Prep("Rogue AI", 300, 40);
                Active_Video.Line1 = "Could we umm.. go back";
                Active_Video.Line2 = "to those suicidal guys?";
            }
            if (LevelMgr.Level == 12 && Video == 2)
            {
                Video_Prep("Fuzzy Furry", 180, 20);
                Active_Video.Line1 = "With Pleasure";
            }
            if (LevelMgr.Level == 12 && Video == 3)
            {
                Video_Prep("Rogue AI", 120, 20);
                Active_Video.Line1 = "Rodent";
            }
            if (LevelMgr.Level == 12 && Video == 4)
            {
                Video_Prep("Fuzzy Furry", 120, 20);
                Active_Video.Line1 = "Rustbucket";
            }
            if (LevelMgr.Level == 13 && Video == 1)
            {
                Video_Prep("Rogue AI", 300, 40);
                Active_Video.Line1 = "Those critters must have";
                Active_Video.Line2 = "eaten all my minerals.";
                Active_Video.Line3 = "Clever Fuzzballs.";
            }
            if (LevelMgr.Level == 14 && Video == 1)
            {
                Video_Prep("Fuzzy Furry", 300, 40);
                Active_Video.Line1 = "All this time spent fighting us";
                Active_Video.Line2 = "yet you have no idea";
                Active_Video.Line3 = "what we are capable of";
            }
            if (LevelMgr.Level == 16 && Video == 1)
            {
                Video_Prep("Fuzzy Furry", 240, 40);
                Active_Video.Line1 = "Your efforts are futile";
            }
            if (LevelMgr.Level == 16 && Video == 2)
            {
                Video_Prep("Rogue AI", 180, 20);
                Active_Video.Line1 = "Your brain is small";
            }
            if (LevelMgr.Level == 16 && Video == 3)
            {
                Video_Prep("Fuzzy Furry", 180, 20);
                Active_Video.Line1 = "We shall see";
            }
            if (LevelMgr.Level == 16 && Video == 4)
            {
                Video_Prep("Fuzzy Furry", 180, 40);
                Active_Video.Line1 = "I have a present for you";
            }
            if (LevelMgr.Level == 16 && Video == 5)
            {
                Video_Prep("Rogue AI", 300, 20);
                Active_Video.Line1 = "Error: Gifts are not allowed";
                Active_Video.Line2 = "under Ethics Policy Page 182";
                Active_Video.Line3 = "Chapter 44";
            }
            if (LevelMgr.Level == 16 && Video == 6)
            {
                Video_Prep("Fuzzy Furry", 240, 20);
                Active_Video.Line1 = "Ahh, I see it is already";
                Active_Video.Line2 = "taking roots";
            }
            if (LevelMgr.Level == 16 && Video == 7)
            {
                Video_Prep("Rogue AI", 180, 20);
                Active_Video.Line1 = "What are you blabbing on about?";
            }
            if (LevelMgr.Level == 16 && Video == 8)
            {
                Video_Prep("Fuzzy Furry", 180, 20);
                Active_Video.Line1 = "Oh, nothing";
            }
            if (LevelMgr.Level == 16 && Video == 9)
            {
                Video_Prep("Fuzzy Furry", 230, 20);
                Active_Video.Line1 = "That's the problem with machines";
                Active_Video.Line2 = "They never learn...";
            }
            if (LevelMgr.Level == 16 && Video == 10)
            {
                Video_Prep("Fuzzy Furry", 160, 10);
                Active_Video.Line1 = "Ooohhh Sh...";
            }

            // The flags are set last, after Active_Video has been filled, and clearing VideoDone
            // marks a clip as running.
            VideoDone = false;
            bShow_Video = true;
        }

        /// <summary>
        /// Lists each shown objective from the top-left of the layout area. Finished ones take one
        /// lime line; open ones take a title colored by goal type plus a grey progress line, and
        /// SDTV_Mode adds 4 pixels after each row.
        /// </summary>
        private void Draw_Objectives(SpriteBatch sb)
        {
            // The header sits 10 pixels in and 8 down from the layout area's corner.
            Vector2 v = new Vector2(Side_Left + 10, Side_Top + 8);
            
            sb.DrawString(Font_Courier10, "- Objectives -", v + Vector2.One, Color.Black);
            sb.DrawString(Font_Courier10, "- Objectives -", v, Color.White);

            // The list begins 22 pixels below the header.
            v.Y = Side_Top + 30;

            if (SDTV_Mode == true) { v.Y += 4; }

            Objective CurObjective;
            for (int i = 0; i < LevelMgr.Objectives.Count; i++)
            {
                CurObjective = LevelMgr.Objectives[i];

                // Hidden objectives take no space, so the ones after them move up.
                if (CurObjective.Shown == true)
                {
                    // A completed objective shows only its title and advances 16 pixels.
                    if (CurObjective.Complete == true)
                    {
                        sb.DrawString(Font_Courier10, CurObjective.Title, v + Vector2.One, Color.Black);
                        sb.DrawString(Font_Courier10, CurObjective.Title, v, Color.Lime);
                        v.Y = v.Y + 16;
                        if (SDTV_Mode == true) { v.Y += 4; }
                    }
                    else
                    {
                        Color C = Color.White;
                        if (CurObjective.Goal == Objective.Goal_Type.Mineral) { C = Color.Cyan; }
                        if (CurObjective.Goal == Objective.Goal_Type.Time) { C = Color.Yellow; }
                        if (CurObjective.Goal == Objective.Goal_Type.Countdown) { C = Color.Yellow; }
                        if (CurObjective.Goal == Objective.Goal_Type.Text)
                        {
                            // Text goals name their color by string; an empty string gives light
                            // grey and an unrecognised name stays white.
                            if (CurObjective.Color == "") { C = new Color(204, 204, 204); }
                            else if (CurObjective.Color == "Yellow") { C = Color.Yellow; }
                            else if (CurObjective.Color == "Red") { C = Color.Red; }
                            else if (CurObjective.Color == "Green") { C = Color.Lime; }
                            else if (CurObjective.Color == "Orange") { C = Color.Orange; }
                        }
                        if (CurObjective.Goal == Objective.Goal_Type.DarkTurret) { C = Color.Yellow; }
                        if (CurObjective.Goal == Objective.Goal_Type.Gas) { C = Color.Cyan; }
                        if (CurObjective.Goal == Objective.Goal_Type.Survival) { C = Color.Yellow; }

                        sb.DrawString(Font_Courier10, CurObjective.Title, v + Vector2.One, Color.Black);
                        sb.DrawString(Font_Courier10, CurObjective.Title, v, C);
                        
                        // C now switches to the grey used for the progress line, lighter in
                        // SDTV_Mode.
                        if (SDTV_Mode == true) { C = new Color(224, 224, 224); }
                        else {C = new Color(185, 185, 185); }

                        // The title and its progress line sit 12 pixels apart; the gap to the next
                        // objective is 16.
                        v.Y = v.Y + 12;

                        if (SDTV_Mode == true) { v.Y += 4; }

                        CurStr = "";
                        if (CurObjective.Goal == Objective.Goal_Type.Mineral)
                        {
                            // Math.Min caps the shown count at the goal, so a goal of 500 with 730
                            // minerals shows "500 / 500 Collected".
                            CurStr = Math.Min(CurObjective.Amount, ObjMgr.Resources.Minerals) + " / " + CurObjective.Amount + " Collected";
                        }
                        else if (CurObjective.Goal == Objective.Goal_Type.Time)
                        {
                            // Time goals compare against LevelMgr.Seconds and cap the same way.
                            CurStr = Math.Min(CurObjective.Amount, LevelMgr.Seconds) + " / " + CurObjective.Amount + " Seconds";
                        }
                        else if (CurObjective.Goal == Objective.Goal_Type.Countdown)
                        {
                            // Countdown clamps at 0, so the shown seconds are never negative.
                            CurStr = Math.Max(0, CurObjective.Amount) + " Seconds";
                        }
                        else if (CurObjective.Goal == Objective.Goal_Type.Text)
                        {
                            CurStr = CurObjective.Details;
                        }
                        else if (CurObjective.Goal == Objective.Goal_Type.DarkTurret)
                        {
                            // DarkTurret progress reads ObjMgr.DarkTurret, so that object must
                            // exist on a level that uses this goal.
                            CurStr = ((int)ObjMgr.DarkTurret.Percent_Done) + " / " + 100 + " Completed";
                        }
                        else if (CurObjective.Goal == Objective.Goal_Type.Gas)
                        {
                            // Gas progress truncates LevelMgr.ExtraResource to a whole number
                            // before capping it at the goal.
                            CurStr = Math.Min(CurObjective.Amount, (int)LevelMgr.ExtraResource) + " / " + CurObjective.Amount + " Collected";
                        }
                        else if (CurObjective.Goal == Objective.Goal_Type.Survival)
                        {
                            // Survival shows elapsed seconds with no target.
                            CurStr = LevelMgr.Seconds + " Seconds";
                        }

                        sb.DrawString(Font_Courier10, CurStr, v + Vector2.One, Color.Black);
                        sb.DrawString(Font_Courier10, CurStr, v, C);
                        v.Y = v.Y + 16;

                        if (SDTV_Mode == true) { v.Y += 4; }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the panel text at UP_Vec. For several selections it rescans the buildings and
        /// reports mixed types, upgradeable, maxed or not upgradeable; for one it prints the title
        /// and stat rows of CurB, which UpgradePanel_Detect_Size set earlier in the frame.
        /// </summary>
        private void Draw_Upgrade_Panel(SpriteBatch sb)
        {
            if (ObjMgr.Selections > 1)
            {
                SelectedType_Selected = false;

                // This scan only ever sets TooManyTypes and ShowButtons to true, so it depends on
                // UpgradePanel_Detect_Size having reset them this frame.
                int CurB_Count = ObjMgr.Buildings.Count;
                for (int i = 0; i < CurB_Count; i++)
                {
                    CurB = ObjMgr.Buildings[i];
                    if (CurB.Selected == true)
                    {
                        if (SelectedType_Selected == false)
                        {
                            SelectedType_Selected = true;
                            SelectedType = CurB.Type;
                        }
                        // The first selected building fixes the type; the first building of
                        // another type stops the scan.
                        if (CurB.Type != SelectedType)
                        {
                            Upgrade_Panel_TooManyTypes = true;
                            break;
                        }

                        if (CurB.Level != CurB.Level_Max)
                        {
                            Upgrade_Panel_ShowButtons = true;
                        }
                    }
                }

                if (Upgrade_Panel_TooManyTypes == true)
                {
                    Update_Panel_DrawText(sb, "TooManyUpgrade", "", 0);
                }
                else
                {
                    // Upgrade_Panel_Upgradeable comes from the building UpgradePanel_Detect_Size
                    // got through Get_Selected_Building.
                    if (Upgrade_Panel_Upgradeable == true)
                    {
                        if (Upgrade_Panel_ShowButtons == true)
                        {
                            Update_Panel_DrawText(sb, "MultiUpgrade", "", 0);
                        }
                        else
                        {
                            Update_Panel_DrawText(sb, "MultiUpgradeMaxed", "", 0);
                        }
                    }
                    else
                    {
                        Update_Panel_DrawText(sb, "NoUpgradesB", "", 0);
                    }
                }
            }
            else
            {
                // Types with upgrades get the Current/Next header, a title with level and stat
                // rows at y 62, 82 and 102; the rest get a plain title and the no-upgrades line.
                if (CurB.Type == Building_Type.Solar)
                {
                    Update_Panel_DrawText(sb, "CurrentNext", "", 0);
                    Update_Panel_DrawText(sb, "Title", "Solar", 0);

                    CurStr = ((int)CurB.Resource_Gain) + " Energy Per Sec";
                    // The current value is left at x 4 and the increment is right-aligned to x 185
                    // by subtracting its measured width.
                    sb.DrawString(Font_Verdana, CurStr , new Vector2(4, 62) + UP_Vec, Color.Cyan);
                    MeasureString = Font_Verdana.MeasureString("+5");
                    sb.DrawString(Font_Verdana, "+5", new Vector2(185 - MeasureString.X, 62) + UP_Vec, Color.Cyan);
                }
                else if (CurB.Type == Building_Type.Energy_Node)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Energy Node", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Miner)
                {
                    Update_Panel_DrawText(sb, "CurrentNext", "", 0);
                    Update_Panel_DrawText(sb, "Title", "Miner", 0);
                    // SDTV_Mode uses the shorter singular wording.
                    if (SDTV_Mode == true) { CurStr = ((int)CurB.Resource_Gain) + " Mineral Per Sec"; }
                    else { CurStr = ((int)CurB.Resource_Gain) + " Minerals Per Sec"; }
                    
                    sb.DrawString(Font_Verdana, CurStr, new Vector2(4, 62) + UP_Vec, Color.Lime);
                    MeasureString = Font_Verdana.MeasureString("+3");
                    sb.DrawString(Font_Verdana, "+3", new Vector2(185 - MeasureString.X, 62) + UP_Vec, Color.Lime);
                }
                else if (CurB.Type == Building_Type.Repair_Tower)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Repair Tower", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Metal_Maker)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Metal Maker", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Storage_Energy)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Energy Storage", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Storage_Minerals)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Mineral Storage", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Turret)
                {
                    Update_Panel_DrawText(sb, "CurrentNext", "", 0);
                    Update_Panel_DrawText(sb, "Title", "Turret", 0);
                    // The increments are fixed strings passed by this caller; the current values
                    // come from CurB inside Update_Panel_DrawText.
                    Update_Panel_DrawText(sb, "Damage", "+5", 62);
                    Update_Panel_DrawText(sb, "Range", "+25m", 82);
                    Update_Panel_DrawText(sb, "Cooldown", "-25ms", 102);

                }
                else if (CurB.Type == Building_Type.Missile_Launcher_LRM)
                {
                    Update_Panel_DrawText(sb, "CurrentNext", "", 0);
                    Update_Panel_DrawText(sb, "Title", "LRM", 0);
                    Update_Panel_DrawText(sb, "Damage", "+20", 62);
                    Update_Panel_DrawText(sb, "Range", "+250m", 82);
                    Update_Panel_DrawText(sb, "Cooldown", "-200ms", 102);
                }
                else if (CurB.Type == Building_Type.Missile_Launcher_SRM)
                {
                    Update_Panel_DrawText(sb, "CurrentNext", "", 0);
                    Update_Panel_DrawText(sb, "Title", "SRM", 0);
                    Update_Panel_DrawText(sb, "Damage", "+10", 62);
                    Update_Panel_DrawText(sb, "Range", "+50m", 82);
                    Update_Panel_DrawText(sb, "Cooldown", "-200ms", 102);
                }
                else if (CurB.Type == Building_Type.Mine_Chucker)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Mine Chucker", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Modifier_Damage)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Damage Modifier", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Modifier_Range)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Range Modifier", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Modifier_Cooldown)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Cooldown Modifier", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
                else if (CurB.Type == Building_Type.Freeze_Ray)
                {
                    Update_Panel_DrawText(sb, "TitleNoLevel", "Freeze Ray", 0);
                    Update_Panel_DrawText(sb, "NoUpgrades", "", 0);
                }
            }
        }

        /// <summary>
        /// Row_Y is the text row for stat lines and is ignored by the other types. Increment holds
        /// the title text for Title and TitleNoLevel.
        /// </summary>
        private void Update_Panel_DrawText(SpriteBatch sb, String Type, String Increment, int Row_Y)
        {
            if (Type == "CurrentNext")
            {
                sb.DrawString(Font_Verdana, "Current", new Vector2(4, 45) + UP_Vec,Color.White);
                if (SDTV_Mode)
                {
                    sb.DrawString(Font_Verdana, "Next", new Vector2(145, 45) + UP_Vec, Color.White);
                }
                else
                {
                    sb.DrawString(Font_Verdana, "Next", new Vector2(158, 45) + UP_Vec, Color.White);
                }
            }
            else if (Type == "NoUpgrades")
            {
                // Centered strings start at the center minus half the measured width, floored to
                // whole pixels; a 150-pixel string centered on 96 starts at 21.
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString("No Upgrades Available").X / 2);
                sb.DrawString(Font_Verdana, "No Upgrades Available", new Vector2(96 - MeasuredX, 54) + UP_Vec,Color.White);
            }
            else if (Type == "NoUpgradesB")
            {
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString("No Upgrades Available").X / 2);
                sb.DrawString(Font_Verdana, "No Upgrades Available", new Vector2(96 - MeasuredX, 46) + UP_Vec, Color.White);
            }
            else if (Type == "TooManyUpgrade")
            {
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString("Too Many Building").X / 2);
                // The two lines of the mixed-types notice center on x 95 and sit 15 pixels apart.
                sb.DrawString(Font_Verdana, "Too Many Building", new Vector2(95 - MeasuredX, 32) + UP_Vec,Color.White);
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString("Types Selected").X / 2);
                sb.DrawString(Font_Verdana, "Types Selected", new Vector2(95 - MeasuredX, 47) + UP_Vec, Color.White);
            }
            else if (Type == "MultiUpgrade")
            {
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString("Multi Upgrade Mode").X / 2);
                // The multi-upgrade heading sits near the top of the panel, above where the
                // buttons go.
                sb.DrawString(Font_Verdana, "Multi Upgrade Mode", new Vector2(96 - MeasuredX, 12) + UP_Vec, Color.White);
            }
            else if (Type == "MultiUpgradeMaxed")
            {
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString("Upgrades Maxed").X / 2);
                sb.DrawString(Font_Verdana, "Upgrades Maxed", new Vector2(96 - MeasuredX, 46) + UP_Vec, Color.White);
            }
            else if (Type == "Title")
            {
                // Titles with level center on x 118 and append CurB.Level, giving for example
                // "Turret - Level 2".
                CurStr = Increment + " - Level " + CurB.Level;
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString(CurStr).X / 2);
                sb.DrawString(Font_Verdana, CurStr, new Vector2(118 - MeasuredX, 13) + UP_Vec, Color.White);

            }
            else if (Type == "TitleNoLevel")
            {
                MeasuredX = (float)Math.Floor(Font_Verdana.MeasureString(Increment).X / 2);
                sb.DrawString(Font_Verdana, Increment, new Vector2(118 - MeasuredX, 13) + UP_Vec, Color.White);
            }
            else if (Type == "Damage")
            {
                // Shown damage is base damage times the modifier, truncated; 20 * 1.5 shows "30
                // Damage".
                CurStr = ((int)(CurB.Weapon_Damage * CurB.Modifier_Damage)) + " Damage";
                sb.DrawString(Font_Verdana, CurStr, new Vector2(4, Row_Y)  + UP_Vec, Color.Red);
                MeasureString = Font_Verdana.MeasureString(Increment);
                sb.DrawString(Font_Verdana, Increment, new Vector2(185 - MeasureString.X, Row_Y)  + UP_Vec, Color.Red);
            }
            else if (Type == "Range")
            {
                if (SDTV_Mode == true)
                {
                    // Range uses the same multiply-and-truncate rule, with a shorter label in
                    // SDTV_Mode.
                    CurStr = ((int)(CurB.Weapon_Range * CurB.Modifier_Range)) + "m Rng";
                }
                else
                {
                    CurStr = ((int)(CurB.Weapon_Range * CurB.Modifier_Range)) + "m Range";
                }

                sb.DrawString(Font_Verdana, CurStr, new Vector2(4, Row_Y) + UP_Vec, Color.Orange);
                MeasureString = Font_Verdana.MeasureString(Increment);
                sb.DrawString(Font_Verdana, Increment, new Vector2(185 - MeasureString.X, Row_Y) + UP_Vec, Color.Orange);
            }
            else if (Type == "Cooldown")
            {
                // SDTV_Mode uses a short label; otherwise missile launchers say Reload and
                // everything else says Cooldown.
                if (SDTV_Mode == true)
                {
                    CurStr = ((int)(CurB.Cooldown * CurB.Modifier_Cooldown)) + "ms Cool";
                }
                else
                {
                    if (CurB.Type == Building_Type.Missile_Launcher_LRM || CurB.Type == Building_Type.Missile_Launcher_SRM)
                    {
                        CurStr = ((int)(CurB.Cooldown * CurB.Modifier_Cooldown)) + "ms Reload";
                    }
                    else
                    {
                        CurStr = ((int)(CurB.Cooldown * CurB.Modifier_Cooldown)) + "ms Cooldown";
                    }
                }

                sb.DrawString(Font_Verdana, CurStr, new Vector2(4, Row_Y) + UP_Vec, Color.Cyan);
                MeasureString = Font_Verdana.MeasureString(Increment);
                sb.DrawString(Font_Verdana, Increment, new Vector2(185 - MeasureString.X, Row_Y) + UP_Vec,Color.Cyan);
            }
        }
        /// <summary>
        /// Picks Upgrade_Panel_Y by panel size and converts the panel's pen position into UP_Vec,
        /// its screen top-left plus 8 pixels in x. For Upgrade_Panel_Y below ViewHeight, UP_Vec.Y
        /// works out to Side_Bottom - Upgrade_Panel_Y - background height, the same row glDraw
        /// gives the background, so text and panel stay aligned.
        /// </summary>
        private void Update_UpgradePanel_Positions()
        {
            // It reads Upgrade_Panel_Small, so UpgradePanel_Detect_Size has to run first in the
            // frame.
            if (Upgrade_Panel_Small == true)
            {
                Upgrade_Panel_Y = 266;
            }
            else
            {
                Upgrade_Panel_Y = 165;
            }
            // Matches the +8 pen offset Draw uses for the text area.
            UP_Vec.X = (Upgrade_Panel_X + 8) + Side_Left;
            UP_Vec.Y = Math.Abs(Upgrade_Panel_Y - ViewHeight) - (ViewHeight - Side_Bottom);
            if (Upgrade_Panel_Small == true)
            {
                // The height subtracted must be that of the background Draw actually uses, so text
                // lines up with the top of whichever panel is shown.
                UP_Vec.Y = UP_Vec.Y - Tex_Upgrade_Panel_Bg_Sm.Height;
            }
            else {
                UP_Vec.Y = UP_Vec.Y - Tex_Upgrade_Panel_Bg.Height;
            }
        }
        /// <summary>
        /// Sets CurB to the selected building and recomputes the panel flags for this frame.
        /// Several selections always use the small panel, hide the buttons unless some selected
        /// building is below Level_Max, and flag mixed types; a single selection uses the small
        /// panel for the types without upgrade rows.
        /// </summary>
        private void UpgradePanel_Detect_Size()
        {

            
            CurB = ObjMgr.Get_Selected_Building();
            // With no selected building it returns before touching the flags, which keep their
            // previous values.
            if (CurB == null) { return; }
            // Only the building returned by Get_Selected_Building decides this flag, even for a
            // multi-selection.
            if (CurB.Upgradeable == true)
            {
                Upgrade_Panel_Upgradeable = true;
            }
            else
            {
                Upgrade_Panel_Upgradeable = false;
            }
            Upgrade_Panel_Small = false;
            Upgrade_Panel_TooManyTypes = false;
            Upgrade_Panel_ShowButtons = true;

            if (ObjMgr.Selections > 1)
            {
                SelectedType_Selected = false;
                // Buttons start hidden and the loop turns them on only if a same-type building is
                // below max level; a mixed type stops the loop first.
                Upgrade_Panel_ShowButtons = false;

                int CurB_Count = ObjMgr.Buildings.Count;
                for (int i = 0; i < CurB_Count; i++)
                {
                    CurB = ObjMgr.Buildings[i];
                    if (CurB.Selected == true)
                    {
                        if (SelectedType_Selected == false)
                        {
                            SelectedType_Selected = true;
                            SelectedType = CurB.Type;
                        }
                        if (CurB.Type != SelectedType)
                        {
                            Upgrade_Panel_TooManyTypes = true;
                            break;
                        }

                        if (CurB.Level != CurB.Level_Max)
                        {
                            Upgrade_Panel_ShowButtons = true;
                        }
                    }
                }
                // Any multi-selection uses the short panel, mixed or not.
                Upgrade_Panel_Small = true;
            }
            else
            {
                // These types draw no stat rows, so the short panel is enough; Solar, Miner,
                // Turret and both missile launchers keep the tall one.
                if (CurB.Type == Building_Type.Energy_Node 
                    || CurB.Type == Building_Type.Repair_Tower 
                    || CurB.Type == Building_Type.Metal_Maker 
                    || CurB.Type == Building_Type.Storage_Energy 
                    || CurB.Type == Building_Type.Storage_Minerals 
                    || CurB.Type == Building_Type.Mine_Chucker 
                    || CurB.Type == Building_Type.Modifier_Damage 
                    || CurB.Type == Building_Type.Modifier_Range 
                    || CurB.Type == Building_Type.Modifier_Cooldown 
                    || CurB.Type == Building_Type.Freeze_Ray )
                {
                    Upgrade_Panel_Small = true;
                }
            }
        }

        /// <summary>
        /// Right-aligns the title and lines to XPivot, 15 pixels left of the video box's left edge
        /// (box left plus 7 minus 22), starting at Side_Top + 36 and 16 pixels apart (18 in
        /// SDTV_Mode). It uses screen coordinates directly, not the gl pen.
        /// </summary>
        private void Draw_Video_Text(SpriteBatch sb)
        {

            int XPivot = Side_Right - Tex_Video_Bg.Width + 7 - 22;
            int YPos = Side_Top + 20;
            int YInc = 16;
            if (SDTV_Mode == true) { YInc = 18; }

            MeasureString = Font_Verdana.MeasureString(Active_Video.Title);
            // YPos += YInc inside the shadow call advances the row before it is used; the colored
            // call after it reuses that row.
            sb.DrawString(Font_Verdana, Active_Video.Title, new Vector2(XPivot - MeasureString.X, YPos += YInc) + Vector2.One, Color.Black);
            sb.DrawString(Font_Verdana, Active_Video.Title, new Vector2(XPivot - MeasureString.X, YPos), Color.Lime);

            // Empty lines are skipped without advancing YPos, so the following lines close up.
            if (Active_Video.Line1 != "")
            {
                MeasureString = Font_Verdana.MeasureString(Active_Video.Line1);
                sb.DrawString(Font_Verdana, Active_Video.Line1, new Vector2(XPivot - MeasureString.X, YPos += YInc) + Vector2.One, Color.Black);
                sb.DrawString(Font_Verdana, Active_Video.Line1, new Vector2(XPivot - MeasureString.X, YPos), Color.White);
            }
            if (Active_Video.Line2 != "")
            {
                MeasureString = Font_Verdana.MeasureString(Active_Video.Line2);
                sb.DrawString(Font_Verdana, Active_Video.Line2, new Vector2(XPivot - MeasureString.X, YPos += YInc) + Vector2.One, Color.Black);
                sb.DrawString(Font_Verdana, Active_Video.Line2, new Vector2(XPivot - MeasureString.X, YPos), Color.White);
            }
            if (Active_Video.Line3 != "")
            {
                MeasureString = Font_Verdana.MeasureString(Active_Video.Line3);
                sb.DrawString(Font_Verdana, Active_Video.Line3, new Vector2(XPivot - MeasureString.X, YPos += YInc) + Vector2.One, Color.Black);
                sb.DrawString(Font_Verdana, Active_Video.Line3, new Vector2(XPivot - MeasureString.X, YPos), Color.White);
            }
            if (Active_Video.Line4 != "")
            {
                MeasureString = Font_Verdana.MeasureString(Active_Video.Line4);
                sb.DrawString(Font_Verdana, Active_Video.Line4, new Vector2(XPivot - MeasureString.X, YPos += YInc) + Vector2.One, Color.Black);
                sb.DrawString(Font_Verdana, Active_Video.Line4, new Vector2(XPivot - MeasureString.X, YPos), Color.White);
            }
        }


        /// <summary>
        /// Describes Active_Building beside the build bar: a red Locked tag above when its slot is
        /// locked, then name, description, energy cost and mineral cost on their own rows, with
        /// SDTV_Mode moving the block up 10 and widening some row gaps.
        /// </summary>
        private void Draw_Building_Description(SpriteBatch sb)
        {
            // The block starts 455 pixels right of Side_Left and 149 above Side_Bottom.
            Vector2 T = new Vector2(Side_Left + 455, Side_Bottom - 149);
            if (SDTV_Mode) { T.Y = T.Y - 10; }
            if (!Buildings_Active.Is_Active(Active_Building))
            {
                // The tag goes 15 pixels above T and T is moved back, so a locked type does not
                // shift the rest of the block.
                T.Y = T.Y - 15;
                sb.DrawString(Font_Verdana, "Locked", T + Vector2.One, Color.Black);
                sb.DrawString(Font_Verdana, "Locked", T, Color.Red);
                T.Y = T.Y + 15;
            }
            sb.DrawString(Font_Verdana, Building.Get_Building_Name(Active_Building), T + Vector2.One, Color.Black);
            // The name is yellow in SDTV_Mode and white otherwise, over the same black shadow.
            if (SDTV_Mode) { sb.DrawString(Font_Verdana, Building.Get_Building_Name(Active_Building), T, Color.Yellow); }
            else { sb.DrawString(Font_Verdana, Building.Get_Building_Name(Active_Building), T, Color.White); }
            T.Y = T.Y + 16;
            
            if(SDTV_Mode == true){ T.Y = T.Y + 2; }
            sb.DrawString(Font_Verdana, Building.Get_Building_Description(Active_Building), T + Vector2.One, Color.Black);
            if (SDTV_Mode) { sb.DrawString(Font_Verdana, Building.Get_Building_Description(Active_Building), T, new Color(222, 222, 222, 222)); }
            else { sb.DrawString(Font_Verdana, Building.Get_Building_Description(Active_Building), T, new Color(156, 156, 156, 156)); }
            
            // 33 pixels separate the description from the cost rows below it.
            T.Y = T.Y + 33;
            if (SDTV_Mode == true) { T.Y = T.Y + 2; }

            // Energy and mineral costs come from Building's static lookups for the active type.
            sb.DrawString(Font_Verdana, Building.Get_Power_Cost(Active_Building) + " Energy", T, Color.Cyan);
            T.Y= T.Y + 15;
            
            if (SDTV_Mode == true) { T.Y = T.Y + 5; }
            sb.DrawString(Font_Verdana,Building.Get_Build_Cost(Active_Building) + " Minerals", T, Color.Lime);
            // For the three modifier types a note is added 100 pixels to the right, moved back up
            // 15 pixels (17 in SDTV_Mode) toward the energy cost row.
            if (Active_Building == Building_Type.Modifier_Damage
            || Active_Building == Building_Type.Modifier_Range
            || Active_Building == Building_Type.Modifier_Cooldown)
            {
                T.X = T.X + 100;
                T.Y = T.Y - 15;
                if (SDTV_Mode) { T.Y = T.Y - 2; }
                sb.DrawString(Font_Verdana, "Note: Max 3 modifiers per building", T, new Color(175,175,0,175));
            }
        }
    }
}
