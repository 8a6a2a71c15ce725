/*
 * Runs the game's front end: a main menu with four background images, a campaign map that zooms
 * from a thumbnail to a full view with level rows, tabs, shading and a description, a difficulty
 * picker, and the intro slides and two endings. All drawing goes through a small OpenGL-style
 * state machine (glLoadIdentity, glTranslatef, glScalef, glDraw) whose position, scale and tint
 * fields are shared by every draw, and whose Y axis runs up from the bottom of the view. Update
 * eases Campaign_Map_Scale toward 1 or 0.3 each tick, and Draw picks the thumbnail or full layout
 * by exact comparison with those clamped values. The intro and ending sequences advance their
 * timers inside Draw, so they move one step per drawn frame. The input handlers move the selected
 * level, menu item, difficulty or campaign, and play a confirm or error sound.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using System.Xml.Serialization;

#endregion


namespace Rogue_AI
{
    /// <summary>
    /// Two campaigns share one list of sixteen levels: campaign 0 holds levels 1 to 8 and campaign
    /// 8 holds levels 9 to 16, which is why the campaign number doubles as a level offset below.
    /// </summary>
    public class Main_Menu
    {
        #region Variables
        /// <summary>
        /// Either 0 or 8. Level_Selected minus this value gives the on-screen row 1 to 8, so level
        /// 3 and level 11 sit on the same row.
        /// </summary>
        public int Campaign_Selected;
        /// <summary>
        /// Chooses the background image 0 to 3. The left and right handlers keep it within 1 to 3,
        /// so 0 appears only before the first move.
        /// </summary>
        public int Menu_Item_Selected;

        /// <summary>
        /// When set, the difficulty picker is drawn at 1.5 times size and shifted so it stays
        /// roughly centred.
        /// </summary>
        public bool SDTV_Mode;
        #endregion

        #region Pointers
        public Object_Manager ObjMgr;
        public Level_Manager LevelMgr;

        public Logic_Runnable Logic;
        #endregion

        #region Camera & Graphics
        #region View Dimensions
        private int ViewWidth;
        private int ViewHeight;

        private int hViewWidth;
        private int hViewHeight;
        #endregion

        #region Menu Variables
        /// <summary>
        /// While false, Update still runs the delayed-hide countdown but skips the zoom and
        /// auto-select logic.
        /// </summary>
        public bool Active;
        public Menu_State MenuState;

        public bool Textures_Loaded;

        public bool Campaign_Map_Visible;
        /// <summary>
        /// The delayed hide counts Update ticks; after 21 ticks the map snaps to thumbnail size and
        /// is hidden.
        /// </summary>
        private bool Campaign_Map_Delay_Hide;
        private int Campaign_Map_Delay_Ticks;
        /// <summary>
        /// 0.3 is the thumbnail and 1 the full map. Draw tests these with ==, so Update clamps the
        /// scale to exactly these values once it passes them.
        /// </summary>
        public float Campaign_Map_Scale = 0.3f;
        /// <summary>
        /// Consumed the first tick the map is at full size, moving the selection on by one level.
        /// </summary>
        public bool Campaign_AutoSelect_Next;
        /// <summary>
        /// Normally 1 to 16. Callers briefly set it to 0 so that Update_Description cannot take its
        /// early return for an unchanged level.
        /// </summary>
        public int Level_Selected;

        /// <summary>
        /// Ranges 1 to 3, where the up handler moves toward 1.
        /// </summary>
        public int Menu_Difficulty_Selected = 2;

        #region Textures
        public Texture2D Tex_Bg;
        public Texture2D Tex_Bg1;
        public Texture2D Tex_Bg2;
        public Texture2D Tex_Bg3;

        public Texture2D Tex_Target;

        public Texture2D Tex_Campaign_Map_Sm;
        public Texture2D Tex_Campaign_Map_Lg;
        public Texture2D Tex_Campaign_Map_Lg_2;

        public Texture2D Tex_Campaign_Tab_Human;
        public Texture2D Tex_Campaign_Tab_Hamster;

        public Texture2D Tex_Cutter;
        public Texture2D Tex_List_Selected;

        public Texture2D Tex_Campaign_Map_Shade;

        public Texture2D Tex_Difficulty1;
        public Texture2D Tex_Difficulty2;
        public Texture2D Tex_Difficulty3;

        public Texture2D Tex_Start_Button;
        public Texture2D Tex_Back_To_Quit_Button;
        #endregion

        /// <summary>
        /// Bottom-left corner of the thumbnail in bottom-up coordinates; the zooming map is offset
        /// from this point.
        /// </summary>
        private Vector2 Campaign_Map_Sm_Pos;

        public bool Show_Intro;
        public bool Show_Human_Ending;
        public bool Show_Hamster_Ending;
        public bool Show_Difficulty;
        /// <summary>
        /// Starting at 99 instead of 200 skips the fade-out half of the cycle, so the first slide
        /// only fades in.
        /// </summary>
        public int Intro_Timer = 99;  //A timer to control fade
        /// <summary>
        /// Number of frames a fully faded-in slide is held before the next fade-out begins.
        /// </summary>
        public int Intro_Sleep = 300;
        /// <summary>
        /// Current slide, 1 to 3 for the intro. The human ending reuses this field together with
        /// Intro_Timer and Intro_Fade.
        /// </summary>
        public int Intro_Num = 1;
        /// <summary>
        /// Counts down once per frame of the hamster ending and stops at 0; the logo moves and the
        /// text fades in at set points in this countdown.
        /// </summary>
        private int Ending_Timer = 500;
        /// <summary>
        /// Logo height in bottom-up units; it rises 2 per frame for 99 frames, from 329 to 527.
        /// </summary>
        private int Ending_LogoY = 329;

        public Vector2 Coords_Difficulty = new Vector2(481, 295);
        /// <summary>
        /// Brightness of the hamster ending text, raised in 0.01 steps up to 1.
        /// </summary>
        private float Ending_Text_Trans;

        /// <summary>
        /// Slide brightness from 0 to 1, multiplied by 255 to build a tint where colour and alpha
        /// are equal.
        /// </summary>
        public float Intro_Fade;

        public Texture2D Tex_Intro_1;
        public Texture2D Tex_Intro_2;
        public Texture2D Tex_Intro_3;

        public Texture2D Tex_Ending_1;

        public Texture2D Tex_Intro_Skip;
        public Texture2D Tex_Ending_Logo;
        public Texture2D Tex_Ending_Human_Text;

        #region Scroller
        /// <summary>
        /// Description image for the selected level, swapped by Update_Description and drawn at
        /// full map size.
        /// </summary>
        private Texture2D Scroller_ActiveObj;
        public Texture2D Scroller_Dihydrogen;
        public Texture2D Scroller_Pluto;
        public Texture2D Scroller_DotDotDot;
        public Texture2D Scroller_Saturn;
        public Texture2D Scroller_Uranus;
        public Texture2D Scroller_PlanetName;
        public Texture2D Scroller_Mars;
        public Texture2D Scroller_Earth;
        public Texture2D Scroller_EdgeOfSpace;
        public Texture2D Scroller_DarkSide;
        public Texture2D Scroller_Medulla;
        public Texture2D Scroller_PurpleFecal;
        public Texture2D Scroller_ShedLove;
        public Texture2D Scroller_WhatTheF;
        public Texture2D Scroller_AlmostCore;
        public Texture2D Scroller_Core;

        /// <summary>
        /// Makes Update pick the first level's description only once, the first time the map
        /// reaches full size.
        /// </summary>
        private bool Scroller_Active;
        #endregion
        #endregion

        #region OpenGL Emulation
        /// <summary>
        /// Current draw position in bottom-up coordinates; glTranslatef adds to it and
        /// glLoadIdentity returns it to the origin.
        /// </summary>
        public Vector2 GLDrawPos = new Vector2();
        public float GLRot;
        public float GLScale = 1;
        /// <summary>
        /// Tint used only while GLModulate is true. glLoadIdentity does not reset it or GLModulate,
        /// so every code path that sets them puts them back to white and false afterwards.
        /// </summary>
        public Color GLColor = new Color();
        public bool GLModulate;

        public Texture2D GLTex;

        /// <summary>
        /// Scratch vector that holds the converted screen position for a single draw.
        /// </summary>
        private Vector2 DrawVector = Vector2.Zero;
        #endregion
        #endregion

        //Like OpenGL, loads up the next to be drawn model 
        public void glLoadIdentity()
        {
            // Only position, rotation and scale are reset; tint and modulation persist across
            // draws.
            this.GLDrawPos.X = 0;
            this.GLDrawPos.Y = 0;
            this.GLRot = 0;
            this.GLScale = 1;
        }

        public void glTranslatef(float x, float y, float NOTUSED)
        {
            // Translations accumulate, so successive calls walk a cursor, e.g. the shade rows step
            // down by 70 each.
            this.GLDrawPos.X += x;
            this.GLDrawPos.Y += y;
        }

        public void glRotatef(float Rot, float NOT, float IN, float USE)
        {
            // Sets the rotation outright instead of adding to it; only the first argument is read.
            this.GLRot = Rot;
        }

        public void glScalef(float Scale)
        {
            // Sets the scale outright, so a second call replaces the first instead of multiplying
            // it.
            this.GLScale = Scale;
        }

        public void glBindTexture(Texture2D Tex)
        {
            this.GLTex = Tex;
        }

        /// <summary>
        /// Draws the texture passed in, not GLTex, with its top-left corner as the origin for
        /// rotation and scale.
        /// </summary>
        public void glDraw(SpriteBatch sb, Texture2D Tex)
        {
            if (this.GLModulate)
            {
                this.DrawVector = this.GLDrawPos;
                // Converts bottom-up Y to SpriteBatch's top-down Y for the texture's top edge.
                // With ViewHeight 720, Y 215 and a 100-pixel texture at scale 1: |215 - 720| - 100
                // = 405.
                this.DrawVector.Y = Math.Abs(this.DrawVector.Y - ViewHeight) - Tex.Height * this.GLScale;
                sb.Draw(Tex, this.DrawVector, null, this.GLColor, this.GLRot, Vector2.Zero, this.GLScale, SpriteEffects.None, 0);
            }
            else
            {
                this.DrawVector = this.GLDrawPos;
                this.DrawVector.Y = Math.Abs(this.DrawVector.Y - ViewHeight) - Tex.Height * this.GLScale;
                sb.Draw(Tex, this.DrawVector, null, Color.White, this.GLRot, Vector2.Zero, this.GLScale, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Starts active on the main menu with level 1 of campaign 0 selected.
        /// </summary>
        public Main_Menu(int Width, int Height)
        {
            this.Active = true;
            this.Level_Selected = 1;
            this.Campaign_Selected = 0;

            this.Set_View(Width, Height);
        }

        public void Set_View(int Width, int Height)
        {
            this.ViewWidth = Width;
            this.ViewHeight = Height;

            // Half sizes used to centre slides and place the full-map widgets relative to the
            // middle of the view.
            this.hViewWidth = this.ViewWidth / 2;
            this.hViewHeight = this.ViewHeight / 2;

            // Fixed position regardless of the size passed in.
            this.Campaign_Map_Sm_Pos = new Vector2(528, 215);
        }

        public void Draw(SpriteBatch sb)
        {
            // The intro and the two endings take over the whole screen and skip the menu entirely,
            // checked in this order.
            if (this.Show_Intro)
            {
                this.Draw_Intro(sb);
                return;
            }
            if (this.Show_Human_Ending)
            {
                this.Draw_Human_Ending(sb);
                return;
            }
            if (this.Show_Hamster_Ending)
            {
                this.Draw_Hamster_Ending(sb);
                return;
            }

            this.glLoadIdentity();
            #region Menu Item Selection BG Image
            if (Menu_Item_Selected == 0) this.glDraw(sb, Tex_Bg);
            if (Menu_Item_Selected == 1) this.glDraw(sb, Tex_Bg1);
            if (Menu_Item_Selected == 2) this.glDraw(sb, Tex_Bg2);
            if (Menu_Item_Selected == 3) this.glDraw(sb, Tex_Bg3);
            #endregion

            #region Campaign Map
            this.glLoadIdentity();
            this.glTranslatef(this.Campaign_Map_Sm_Pos.X, this.Campaign_Map_Sm_Pos.Y, 0);
            #region Small Map
            // Exact float match works because Update clamps the shrinking scale to 0.3f.
            if (this.Campaign_Map_Scale == 0.3f)
            {
                this.glDraw(sb, Tex_Campaign_Map_Sm);
            }
            #endregion

            #region Large Map
            else
            {
                #region Selection Bar & Campaign Tabs
                if (this.Campaign_Map_Scale == 1)
                {
                    #region Selection Bar
                    this.glLoadIdentity();
                    // Row height is 70. With ViewHeight 720, level 1 in campaign 0 gives 360 + 270
                    // - 70 = 560, and level 9 in campaign 8 gives the same row.
                    this.glTranslatef(this.hViewWidth - 425, this.hViewHeight + 270 - (Level_Selected - this.Campaign_Selected) * 70, 0);
                    this.glDraw(sb, Tex_List_Selected);
                    #endregion

                    #region Campaign Tabs
                    this.glLoadIdentity();
                    // The tab of the campaign not selected is drawn darkened to 153 in every
                    // channel, alpha included.
                    if (this.Campaign_Selected != 0)
                    {
                        this.GLModulate = true; this.GLColor = new Color(153, 153, 153, 153);
                    }
                    this.glTranslatef(this.hViewWidth - 517, this.hViewHeight + 160, 0);
                    this.glDraw(sb, Tex_Campaign_Tab_Human);
                    if (this.Campaign_Selected != 0)
                    {
                        this.GLColor = Color.White; this.GLModulate = false;
                    }
                    if (this.Campaign_Selected != 8)
                    {
                        this.GLModulate = true; this.GLColor = new Color(153, 153, 153, 153);
                    }
                    // Relative to the human tab because translation accumulates, so the hamster
                    // tab sits 110 units lower on screen.
                    this.glTranslatef(0, -110, 0);
                    this.glDraw(sb, Tex_Campaign_Tab_Hamster);
                    if (this.Campaign_Selected != 8)
                    {
                        this.GLColor = Color.White; this.GLModulate = false;
                    }
                    #endregion
                }
                #endregion

                #region Active Map
                // Keeps the map anchored as it grows: at scale 0.3 it sits at the thumbnail
                // position (528, 215), and at scale 1 it lands at (178, 21) after the int cast.
                float MapX = this.Campaign_Map_Sm_Pos.X - 500 * (this.Campaign_Map_Scale - 0.3f);
                float MapY = this.Campaign_Map_Sm_Pos.Y - 277 * (this.Campaign_Map_Scale - 0.3f);  //First we calculate the offset difference, due to different sizes
                this.glLoadIdentity();
                this.glTranslatef((int)MapX, (int)MapY, 0);
                // At exactly 1 the scale from glLoadIdentity is already 1.
                if (this.Campaign_Map_Scale != 1) this.glScalef(this.Campaign_Map_Scale);
                if (this.Campaign_Selected == 0) this.glDraw(sb, Tex_Campaign_Map_Lg);
                if (this.Campaign_Selected == 8) this.glDraw(sb, this.Tex_Campaign_Map_Lg_2);
                #endregion

                #region Level Status
                if (this.Campaign_Map_Scale == 1)
                {
                    #region Shade
                    this.glLoadIdentity();
                    this.glTranslatef(220, 491, 0);
                    // Shading is skipped once the campaign's seventh level is complete. Otherwise
                    // each of the first seven rows is darkened if its level is unfinished,
                    // starting at y 491 and stepping 70 lower each row.
                    if (!LevelMgr.LevelsCompleted[7] && this.Campaign_Selected == 0)
                    {
                        for (int i = 1; i <= 7; i++)
                        {
                            if (!LevelMgr.LevelsCompleted[i])
                                this.glDraw(sb, Tex_Campaign_Map_Shade);
                            // The step happens whether or not a shade was drawn, so later rows
                            // stay aligned with their levels.
                            this.glTranslatef(0, -70, 0);
                        }
                    }
                    if (!LevelMgr.LevelsCompleted[15] && this.Campaign_Selected == 8)
                    {
                        for (int i = 9; i <= 15; i++)
                        {
                            if (!LevelMgr.LevelsCompleted[i])
                                this.glDraw(sb, Tex_Campaign_Map_Shade);
                            this.glTranslatef(0, -70, 0);
                        }
                    }
                    #endregion

                    #region Description Scroller
                    this.glLoadIdentity();

                    this.glTranslatef(704, 118, 0);

                    this.glDraw(sb, this.Scroller_ActiveObj);
                    #endregion
                }
                #endregion
            }
            #endregion
            #endregion

            #region Difficulty Selection
            if (Show_Difficulty)
            {
                this.glLoadIdentity();
                this.glTranslatef(Coords_Difficulty.X, Coords_Difficulty.Y, 0);
                // GLScale is set directly after the identity reset, so the picker is drawn at 1.5
                // times size with a (-75, -50) shift.
                if (SDTV_Mode) { GLScale = 1.5f; glTranslatef(-75, -50, 0); }
                if (Menu_Difficulty_Selected == 1) this.glDraw(sb, Tex_Difficulty1);
                if (Menu_Difficulty_Selected == 2) this.glDraw(sb, Tex_Difficulty2);
                if (Menu_Difficulty_Selected == 3) this.glDraw(sb, Tex_Difficulty3);
            }
            #endregion
        }

        /// <summary>
        /// Advances the slide timers as a side effect of drawing, so the sequence moves one step
        /// per frame drawn.
        /// </summary>
        private void Draw_Intro(SpriteBatch sb)
        {
            this.glLoadIdentity();
            // Black backdrop at the origin, drawn before the faded slide so the slide fades
            // against black.
            this.glDraw(sb, this.ObjMgr.Tex_Black);

            // One cycle after the first: timer 200 to 101 fades out over 99 frames, at 100 the
            // next slide is chosen, 99 to 0 fades in over 100 frames, then the slide is held for
            // 300 frames before the timer is reloaded.
            if (this.Intro_Timer != 0)
            {
                this.Intro_Timer--;

                if (this.Intro_Timer > 100) this.Intro_Fade -= 0.01f;
                // On reaching 4 the intro flag clears; this frame still runs, but no texture
                // matches 4, so only the black backdrop shows.
                if (this.Intro_Timer == 100) { this.Intro_Num++; if (this.Intro_Num >= 4) this.Show_Intro = false; }
                if (this.Intro_Timer < 100) this.Intro_Fade += 0.01f;
            }
            else if (this.Intro_Sleep > 0) this.Intro_Sleep--;
            else { this.Intro_Timer = 200; this.Intro_Sleep = 300; }

            this.GLModulate = true;
            int Fade = (int)(this.Intro_Fade * 255);
            this.GLColor = new Color(Fade, Fade, Fade, Fade);

            Texture2D Tex = null;
            if (this.Intro_Num == 1) Tex = this.Tex_Intro_1;
            if (this.Intro_Num == 2) Tex = this.Tex_Intro_2;
            if (this.Intro_Num == 3) Tex = this.Tex_Intro_3;
            if (Tex != null)
            {
                // Centres the slide on the view.
                this.glTranslatef(this.hViewWidth - Tex.Width / 2, this.hViewHeight - Tex.Height / 2, 0);
                this.glDraw(sb, Tex);
            }

            this.GLColor = Color.White;
            this.GLModulate = false;
        }

        /// <summary>
        /// Shares the intro counters. The text is drawn only while Intro_Num is 1, so the counters
        /// need resetting before this ending is switched on.
        /// </summary>
        private void Draw_Human_Ending(SpriteBatch sb)
        {
            this.glLoadIdentity();
            this.glDraw(sb, this.ObjMgr.Tex_Black);

            if (this.Intro_Timer != 0)
            {
                this.Intro_Timer--;

                if (this.Intro_Timer > 100) this.Intro_Fade -= 0.01f;
                if (this.Intro_Timer == 100)
                {
                    this.Intro_Num++;
                    // When the next slide would start, the ending hands control back to the menu:
                    // it reactivates, clears Level_Started on ObjMgr, switches the song to the
                    // main menu track and opens the campaign map.
                    if (this.Intro_Num >= 2)
                    {
                        this.Show_Human_Ending = false;
                        this.Active = true;

                        this.ObjMgr.Level_Started = false;
                        this.ObjMgr.Change_Song("MainMenu");
                        Show_Campaign_Map();
                    }
                }
                if (this.Intro_Timer < 100) this.Intro_Fade += 0.01f;
            }
            else if (this.Intro_Sleep > 0) this.Intro_Sleep--;
            else { this.Intro_Timer = 200; this.Intro_Sleep = 300; }

            this.GLModulate = true;
            int Fade = (int)(this.Intro_Fade * 255);
            this.GLColor = new Color(Fade, Fade, Fade, Fade);

            if (this.Intro_Num == 1)
            {
                this.glTranslatef(this.hViewWidth - this.Tex_Ending_Human_Text.Width / 2, this.hViewHeight - this.Tex_Ending_Human_Text.Height / 2, 0);
                this.glDraw(sb, this.Tex_Ending_Human_Text);
            }

            this.GLColor = Color.White;
            this.GLModulate = false;
        }

        /// <summary>
        /// Runs on its own countdown from 500. The logo rises during frames 399 to 301, and the
        /// centred text fades in once the count drops below 150.
        /// </summary>
        private void Draw_Hamster_Ending(SpriteBatch sb)
        {
            this.glLoadIdentity();
            this.glDraw(sb, this.ObjMgr.Tex_Black);

            if (this.Ending_Timer > 0) this.Ending_Timer--;

            if (this.Ending_Timer > 300 && this.Ending_Timer < 400) this.Ending_LogoY += 2;
            // Logo stays at a fixed x, 374; only its height changes.
            this.glTranslatef(374, this.Ending_LogoY, 0);
            this.glDraw(sb, this.Tex_Ending_Logo);

            if (this.Ending_Timer < 150 && this.Ending_Text_Trans < 1)
                this.Ending_Text_Trans += 0.01f;

            // Text brightness comes from Ending_Text_Trans, so it reaches full after about 100
            // frames.
            this.GLModulate = true;
            int Fade = (int)(this.Ending_Text_Trans * 255);
            this.GLColor = new Color(Fade, Fade, Fade, Fade);

            this.glLoadIdentity();
            this.glTranslatef(this.hViewWidth - this.Tex_Ending_1.Width / 2, this.hViewHeight - this.Tex_Ending_1.Height / 2, 0);
            this.glDraw(sb, this.Tex_Ending_1);

            this.GLColor = Color.White;
            this.GLModulate = false;
        }

        /// <summary>
        /// Selecting the level that is already selected does nothing, not even the sound, which is
        /// why callers set Level_Selected to 0 first when they must force a refresh.
        /// </summary>
        private void Update_Description(int Level)
        {
            if (Level == Level_Selected) return;
            Level_Selected = Level;

            // Level numbers map one-to-one to description images; a number outside 1 to 16 leaves
            // the previous image in place but still plays the sound.
            if (Level_Selected == 1) Scroller_ActiveObj = Scroller_Dihydrogen;
            if (Level_Selected == 2) Scroller_ActiveObj = Scroller_Pluto;
            if (Level_Selected == 3) Scroller_ActiveObj = Scroller_DotDotDot;
            if (Level_Selected == 4) Scroller_ActiveObj = Scroller_Saturn;
            if (Level_Selected == 5) Scroller_ActiveObj = Scroller_Uranus;
            if (Level_Selected == 6) Scroller_ActiveObj = Scroller_PlanetName;
            if (Level_Selected == 7) Scroller_ActiveObj = Scroller_Mars;
            if (Level_Selected == 8) Scroller_ActiveObj = Scroller_Earth;
            if (Level_Selected == 9) Scroller_ActiveObj = Scroller_EdgeOfSpace;
            if (Level_Selected == 10) Scroller_ActiveObj = Scroller_DarkSide;
            if (Level_Selected == 11) Scroller_ActiveObj = Scroller_Medulla;
            if (Level_Selected == 12) Scroller_ActiveObj = Scroller_PurpleFecal;
            if (Level_Selected == 13) Scroller_ActiveObj = Scroller_ShedLove;
            if (Level_Selected == 14) Scroller_ActiveObj = Scroller_AlmostCore;
            if (Level_Selected == 15) Scroller_ActiveObj = Scroller_WhatTheF;
            if (Level_Selected == 16) Scroller_ActiveObj = Scroller_Core;
            ObjMgr.Sounds_Play(ObjMgr.Snd_Build_Upgrade);
        }

        public void Update()
        {
            // Runs before the Active check so a delayed hide completes even while the menu is
            // inactive.
            if (this.Campaign_Map_Delay_Hide)
            {
                this.Campaign_Map_Delay_Ticks++;
                if (Campaign_Map_Delay_Ticks > 20)
                {
                    this.Campaign_Map_Delay_Hide = false;
                    this.Campaign_Map_Delay_Ticks = 0;
                    this.Campaign_Map_Scale = 0.3f;
                    this.Hide_Campaign_Map();
                }
            }

            if (!this.Active) return;

            if (this.Campaign_Map_Visible)
            {
                // Each tick closes one eighth of the remaining gap to 1.05, e.g. 0.3 becomes
                // 0.39375 on the first tick.
                if (this.Campaign_Map_Scale < 1.0f) this.Campaign_Map_Scale += ((1.05f - this.Campaign_Map_Scale) / 8);  //1.05 supposed to be 1.0, but needs to be set higher to work (floating point error)
                else this.Campaign_Map_Scale = 1.0f;

                if (this.Campaign_Map_Scale == 1.0f)
                {
                    if (!this.Scroller_Active)
                    {
                        this.Scroller_ActiveObj = this.Scroller_Dihydrogen;
                        this.Scroller_Active = true;
                    }

                    if (this.Campaign_AutoSelect_Next)
                    {
                        this.Campaign_AutoSelect_Next = false;

                        // Finishing the first campaign's last level moves the selection into the
                        // second campaign at level 9; at level 16 nothing is auto-selected.
                        if (this.Level_Selected == 8)
                        {
                            //Change campaign to Hamster
                            this.Campaign_Selected = 8;
                            this.Level_Selected = 0;
                            this.Update_Description(9);
                        }
                        else if (this.Level_Selected != 16)
                        {
                            this.Update_Description(this.Level_Selected + 1);
                        }
                    }
                }
            }
            else
            {
                // Shrinking uses the same gap term, so it starts slowly (1.0 drops by 0.00625) and
                // speeds up, then clamps to exactly 0.3 after it passes below.
                if (this.Campaign_Map_Scale > 0.3f) this.Campaign_Map_Scale -= ((1.05f - this.Campaign_Map_Scale) / 8);
                else this.Campaign_Map_Scale = 0.3f;
            }
        }

        /// <summary>
        /// Only flips flags; the zoom happens over later Update ticks.
        /// </summary>
        public void Show_Campaign_Map()
        {
            this.Campaign_Map_Visible = true;
            this.MenuState = Menu_State.Campaign;
        }

        public void Hide_Campaign_Map()
        {
            this.Campaign_Map_Visible = false;
            this.MenuState = Menu_State.Main;
        }

        /// <summary>
        /// Only starts the countdown; Update performs the actual hide 21 ticks later.
        /// </summary>
        public void Hide_Campaign_Map_Delayed()
        {
            this.Campaign_Map_Delay_Hide = true;
        }

        public void ShowDifficulty()
        {
            this.MenuState = Menu_State.Difficulty;
            this.Show_Difficulty = true;
            this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Build_Upgrade);
        }

        /// <summary>
        /// Up means toward higher level numbers, and moving up needs the current level to be
        /// completed. Moving down has no such check.
        /// </summary>
        public void Change_Level_Selected(bool Direction_Up)
        {
            if (Direction_Up)
            {
                #region Switch Campaign
                // Crossing from level 8 into the second campaign is allowed only once level 8 is
                // completed; Level_Selected is zeroed so the description refreshes.
                if (this.Level_Selected == 8 && this.Campaign_Selected == 0 && this.LevelMgr.LevelsCompleted[8])
                {
                    this.Campaign_Selected = 8;
                    this.Level_Selected = 0;
                    this.Update_Description(9);
                }
                #endregion
                else if (this.Level_Selected < 16)
                {
                    // LevelsCompleted is indexed by level number, so level 4 can be reached only
                    // when entry 3 is true.
                    if (this.LevelMgr.LevelsCompleted[this.Level_Selected])  //Only if previous level is complete
                        this.Update_Description(this.Level_Selected + 1);
                    else
                        this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Error);
                }
                else this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Error);
            }
            else
            {
                #region Switch Campaign
                // Moving down from level 9 returns to the first campaign at level 8.
                if (this.Level_Selected == 9 && this.Campaign_Selected == 8)
                {
                    this.Campaign_Selected = 0;
                    this.Level_Selected = 0;
                    this.Update_Description(8);
                }
                #endregion
                else if (this.Level_Selected > 1)
                {
                    this.Update_Description(this.Level_Selected - 1);
                }
                else this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Error);
            }
        }

        /// <summary>
        /// Left lowers the item and right raises it, within 1 to 3, with an error sound at either
        /// end.
        /// </summary>
        public void Change_Menu_Item_Selected(bool Direction_Left)
        {
            if (Direction_Left)
            {
                if (this.Menu_Item_Selected > 1)
                {
                    this.Menu_Item_Selected--;
                    this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Build_Upgrade);
                }
                else this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Error);
            }
            else
            {
                if (this.Menu_Item_Selected < 3)
                {
                    this.Menu_Item_Selected++;
                    this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Build_Upgrade);
                }
                else this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Error);
            }
        }

        /// <summary>
        /// Up lowers the number, within 1 to 3.
        /// </summary>
        public void Change_Menu_Difficulty_Selected(bool Direction_Up)
        {
            if (Direction_Up)
            {
                if (this.Menu_Difficulty_Selected > 1)
                {
                    this.Menu_Difficulty_Selected--;
                    this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Build_Upgrade);
                }
                else this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Error);
            }
            else
            {
                if (this.Menu_Difficulty_Selected < 3)
                {
                    this.Menu_Difficulty_Selected++;
                    this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Build_Upgrade);
                }
                else this.ObjMgr.Sounds_Play(this.ObjMgr.Snd_Error);
            }
        }

        /// <summary>
        /// Zeroing Level_Selected forces the description refresh. The first level of the new
        /// campaign is 1 + campaign, so campaign 0 selects level 1 and campaign 8 selects level 9.
        /// </summary>
        public void Change_Campaign(int NewCampaign)
        {
            Campaign_Selected = NewCampaign;
            Level_Selected = 0;
            this.Update_Description(1 + this.Campaign_Selected);
        }
    }
}
