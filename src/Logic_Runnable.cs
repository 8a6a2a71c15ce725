/*
 * Runs the game's per-frame logic. run takes the frame's GameTime and measures elapsed
 * milliseconds. It turns one-shot request flags into Object_Manager calls, then steps ships,
 * buildings, weapons and the HUD, and drives end-of-level transitions back to the main menu.
 * setData, plus a separate assignment of GameMgr, must come first, since those collaborators start
 * null. A level starts when Level and StartLevel are set, and the next unpaused frame handles it.
 * Resources settle on a ticker three times a second, spending power on construction, then miners,
 * then metal makers. Level-timed events are checked once per elapsed second.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace Rogue_AI
{
    public class Logic_Runnable
    {
        /// <summary>
        /// Set when the level manager first reports game over. It stays set after LevelMgr.GameOver
        /// is cleared, so the countdown keeps running until it reaches zero.
        /// </summary>
        private bool GameOver = false;
        /// <summary>
        /// Counts frames, not milliseconds. Start_Level resets it to 250, and run decrements it
        /// once per unpaused in-level frame after game over.
        /// </summary>
        private int GameOver_Countdown;

        public bool LogicStarted = false;
        public bool StartLevel = false; //tells the logic to start the level
        /// <summary>
        /// Level number passed to LevelMgr.Start_Level when StartLevel is consumed.
        /// </summary>
        public int Level = 0;

        //Temp Variables
        private Building xCurB = null;
        /// <summary>
        /// Scratch reference for Update_Resources' inner search for a powered Solar or Energy_Node
        /// near a building under construction.
        /// </summary>
        private Building xCurB2 = null;
        /// <summary>
        /// Total game time in milliseconds, taken at the start of the current run call or by
        /// SetTime/Resume.
        /// </summary>
        private long StartTime = 0;
        /// <summary>
        /// Whole seconds of unpaused level play, counted by the once-per-second block at the end of
        /// run and passed to Check_For_Events.
        /// </summary>
        private int LevelTime = 0;
        /// <summary>
        /// Cycles 1 to 60, wrapping at 61 back to 1. run uses values 54 to 60 to spread occasional
        /// work across separate frames.
        /// </summary>
        public int Current_Frame = 1;

        //GameObjectManager
        Object_Manager ObjMgr;
        Heads_Up_Display Hud;
        Level_Manager LevelMgr;
        Main_Menu MainMenu;

        /// <summary>
        /// While false, run only moves fpsStart and returns, so no level time or per-second events
        /// accumulate.
        /// </summary>
        public bool GameRunning = false;

        Game_Resources Resources;
        /// <summary>
        /// setData does not assign this, so it must be set separately before run reads
        /// GameMgr.State.
        /// </summary>
        public Game_Manager GameMgr;

        //Fps calculation stuff
        private float fps = 0,
            Resources_Ticker = 1000f / 3f; //3x per second
        /// <summary>
        /// timeDelta is this call's elapsed milliseconds since mLastTime, which keeps the previous
        /// call's StartTime. fpsTimer is milliseconds since fpsStart.
        /// </summary>
        private long fpsTimer = 0,
            fpsStart = 0,
            timeDelta = 0,
            mLastTime = 0;

        //Control flags
        public bool Sell_Selected_Units = false;
        /// <summary>
        /// Each control flag is a one-shot request that run clears and forwards to Object_Manager.
        /// It is only handled once a level has started, so a request made earlier stays pending
        /// until then.
        /// </summary>
        public bool Sell_Empty_Miners = false;
        /// <summary>
        /// Consumed by DoDebug, which only clears it.
        /// </summary>
        public bool Debug = false;
        public bool Select_Units = false;
        public bool Select_Units_OnScreen = false;
        /// <summary>
        /// run clears this without further action; the freeze ray fires through ObjMgr.Prep_Freeze
        /// instead.
        /// </summary>
        public bool Activate_FreezeRay = false;

        //Touch flags
        public bool Touch_Pause = false;
        /// <summary>
        /// Touch flags are handled before the running check, so a resume or abort request takes
        /// effect while paused.
        /// </summary>
        public bool Touch_Resume = false;
        public bool Touch_Abort = false;

        //for calculations
        private float TmpPower = 0f, TmpMinerals = 0f;
        /// <summary>
        /// Milliseconds gathered toward the next resource settlement. Resources_Ticker is 1000/3,
        /// about 333.3 ms.
        /// </summary>
        private float Resources_Timer = 0f;

        /// <summary>
        /// Mineral scratch reference for the miner checks in Update_Resources.
        /// </summary>
        Mineral xCurM = null;


        /// <summary>
        /// Order matters here. Timing comes first, then touch requests, then the pause gate and
        /// level start. Everything after the Level_Started check runs only inside a level.
        /// </summary>
        public void run(GameTime gt)
        {
            StartTime = (long)gt.TotalGameTime.TotalMilliseconds;
            // mLastTime is updated on every call, including those that return early at the pause
            // gate below.
            timeDelta = StartTime - mLastTime;
            mLastTime = StartTime;
            Current_Frame++;
            if (Current_Frame == 61) Current_Frame = 1;

            if (Touch_Pause)
            {
                Touch_Pause = false;
                Pause_InGame();
            }
            if (Touch_Resume)
            {
                Touch_Resume = false;
                Resume_InGame(gt);
            }
            // Abort resumes first, restoring GameRunning and music. It then switches to the main
            // menu, marks the level not started, changes to the menu song, and skips the rest of
            // the frame.
            if (Touch_Abort)
            {
                Touch_Abort = false;
                Resume(gt);
                GameMgr.State = GameState.Main_Menu;
                MainMenu.Active = true;
                ObjMgr.Level_Started = false;
                ObjMgr.Change_Song("MainMenu");
                return;
            }

            //need this to get the fps
            if (!GameRunning || GameMgr.State == GameState.Paused || GameMgr.State == GameState.Button_Placement || GameMgr.State == GameState.Screen_Adjustment)
            {
                // Keeping fpsStart equal to now means time spent paused, or on placement and
                // adjustment screens, never counts toward a level second.
                fpsStart = StartTime;
                return;
            }

            if (StartLevel)
            {
                // Start_Level consumes the flag. SetTime then restarts the per-second timer from
                // this frame.
                Start_Level();
                SetTime(gt);
            }

            //update mainmenu objects
            if (MainMenu.Textures_Loaded)
            {
                MainMenu.Update();
            }

            //if no longer in game, clear the lock controls flag
            if (LevelMgr.Lock_Controls && GameMgr.State != GameState.Playing) LevelMgr.Lock_Controls = false;

            // The music fade continues on the level select map because it runs before the
            // Level_Started check.
            if (ObjMgr.Music_Fading) ObjMgr.Fade_Music();

            //don't want to update anything in game logic if we are on the level select map
            if (!ObjMgr.Level_Started) return;

            if (Sell_Selected_Units)
            {
                Sell_Selected_Units = false;
                // false sells the selection; the Sell_Empty_Miners path calls the same method with
                // true.
                ObjMgr.Sell_Selected_Units(false);
            }

            if (Sell_Empty_Miners)
            {
                Sell_Empty_Miners = false;
                ObjMgr.Sell_Selected_Units(true);
            }

            if (Select_Units)
            {
                Select_Units = false;
                ObjMgr.Selection_Select_Units();
            }

            if (Select_Units_OnScreen)
            {
                Select_Units_OnScreen = false;
                ObjMgr.Selection_Select_UnitType_OnScreen();
            }

            if (Activate_FreezeRay)
            {
                Activate_FreezeRay = false;
            }

            // These building-placement checks are independent, so finalize, finish and update can
            // all run in the same frame.
            if (ObjMgr.Prep_Ready)
            {
                ObjMgr.Prep_Finalize_Building();
            }

            if (ObjMgr.Prep_Finish_Building_Flag)
            {
                ObjMgr.Prep_Finish_Building();
            }

            if (ObjMgr.Currently_Building)
            {
                ObjMgr.Prep_Update_Building();
            }

            if (ObjMgr.Prep_Freeze)
            {
                ObjMgr.Freeze_Ray_Fire();
            }

            // While CeaseFire is set, the cease-fire call repeats every in-level frame.
            if (LevelMgr.CeaseFire)
            {
                ObjMgr.Game_Cease_Fire();
            }

            // -------------------------------
            // This part is done all the time:
            // -------------------------------

            Resources_Timer += timeDelta;
            // For example, with 16 ms frames the timer reaches 336 ms on the 21st frame, which is
            // past 333.3. A surplus larger than one ticker triggers further settlements on
            // following frames.
            if (Resources_Timer >= Resources_Ticker)
            {
                Update_Resources();
            }

            if (Debug) DoDebug();

            // The per-frame simulation runs in this fixed order on every in-level frame; only some
            // calls receive the elapsed milliseconds.
            ObjMgr.Update_Cooldowns(timeDelta);
            ObjMgr.Update_Ships(timeDelta);
            ObjMgr.Update_Buildings();
            ObjMgr.Update_Minerals();
            ObjMgr.Update_Ship_Targeting(timeDelta);
            ObjMgr.Update_Cruiser_Targeting(timeDelta);
            ObjMgr.Update_Building_Targeting(timeDelta);
            ObjMgr.Update_Weapons();
            ObjMgr.Update_SpaceMines();            

            // Frames 54, 55, 56, 58 and 60 of each cycle each carry one less frequent task.
            if (Current_Frame == 54) ObjMgr.Heal_MineChuckers();
            if (Current_Frame == 55) ObjMgr.Calculate_Building_Modifiers();
            if (Current_Frame == 56) Hud.Update_Upgrade_Panel = true;
            if (Current_Frame == 58) Hud.Update_Objective_Panel = true;

            // The minimap viewport follows PlayerPos every frame, but a full minimap refresh is
            // requested only on frame 60.
            Hud.Update_Minimap_Screen(ObjMgr.PlayerPos);
            if (Current_Frame == 60) Hud.Update_Minimap = true;

            Hud.Textbox_Update(timeDelta);

            if (LevelMgr.GameOver && !GameOver)
            {
                GameOver = true;
            }

            if (GameOver)
            {
                // Starting from 250, the first game-over frame gives 249 and plays the win or loss
                // sound once. At 40 the fade and menu song start. From 20 down the state is set to
                // the main menu, and at 0 the sequence ends.
                GameOver_Countdown--;

                if (GameOver_Countdown == 249)
                {
                    if (LevelMgr.WinLose)
                        ObjMgr.Sound_Imp_Play(ObjMgr.Snd_Objective_Complete, 0.2f);
                    else
                        ObjMgr.Sound_Imp_Play(ObjMgr.Snd_Objective_Failed, 0.2f);
                }

                if (GameOver_Countdown == 40)
                {
                    ObjMgr.Start_Fade();
                    ObjMgr.Change_Song("MainMenu");
                }

                // This block repeats each frame from 20 to 0. Because WinLose is cleared on the
                // first pass, the level is marked complete and auto-select is set at most once.
                if (GameOver_Countdown <= 20)
                {
                    GameMgr.State = GameState.Main_Menu;
                    MainMenu.Active = true;
                    LevelMgr.GameOver = false;
                    if (LevelMgr.WinLose)
                    {
                        LevelMgr.LevelsCompleted[LevelMgr.Level] = true;
                        MainMenu.Campaign_AutoSelect_Next = true;
                    }
                    LevelMgr.WinLose = false;
                }

                if (GameOver_Countdown <= 0)
                {
                    GameOver = false;
                    ObjMgr.Level_Started = false;
                    // Levels 98 and 99 skip the campaign map reveal and its sound.
                    if (LevelMgr.Level != 98 && LevelMgr.Level != 99)
                    {
                        MainMenu.Show_Campaign_Map();
                        ObjMgr.Sounds_Play(ObjMgr.Snd_Campaign_Menu_Grow);
                    }
                }
            }

            // Dark turret sequence, active only while the level is not over. Once fully built, and
            // while Events[110] is unset, the turret charges each frame until Percent_Charging
            // reaches 100, then fires. Setting Events[110] blocks a second firing.
            if (ObjMgr.DarkTurret != null && !LevelMgr.GameOver)
            {
                if (!LevelMgr.Events[110] && ObjMgr.DarkTurret.Percent_Done >= 100)
                {
                    if (ObjMgr.DarkTurret.Percent_Charging < 100)
                    {
                        // Until Events[111] is set, controls stay locked and the camera is centred
                        // on the turret. Subtracting half the view size turns the turret position
                        // into the view's top-left corner: a turret at (2000,1500) with an 800x480
                        // view gives (1600,1260).
                        if (!LevelMgr.Events[111])
                        {
                            LevelMgr.Lock_Controls = true;
                            ObjMgr.Update_PlayerPos(new Vector2(ObjMgr.DarkTurret.Pos.X - Hud.ViewWidth / 2,
                                                                ObjMgr.DarkTurret.Pos.Y - Hud.ViewHeight / 2));
                        }

                        // The fire sound plays on the frame the charge reads exactly 32, before
                        // this frame's Charge call.
                        if (ObjMgr.DarkTurret.Percent_Charging == 32)
                        {
                            ObjMgr.Sound_Imp_Play(ObjMgr.Snd_DarkTurret_Fire, 0.4f);
                        }

                        ObjMgr.DarkTurret.Charge();
                        ObjMgr.DarkTurret.Rotate(ObjMgr.PlayerPos);
                        LevelMgr.Events[LevelMgr.eDarkTurret_Charging] = true;
                    }
                    else
                    {
                        ObjMgr.DarkTurret.Fire();
                        LevelMgr.Events[110] = true;
                        LevelMgr.Events[LevelMgr.eDarkTurret_Charging] = false;
                        LevelMgr.Events[LevelMgr.eDarkTurret_Fired] = true;
                    }
                }

                // After firing, once Percent_Charging reads 0, the camera jumps to the target and
                // Bullet_Pause is set to 30. Clearing eDarkTurret_Fired makes this happen once.
                if (LevelMgr.Events[LevelMgr.eDarkTurret_Fired] && ObjMgr.DarkTurret.Percent_Charging == 0)
                {
                    ObjMgr.Update_PlayerPos(new Vector2(ObjMgr.DarkTurret.Target.X - Hud.ViewWidth / 2,
                                                        ObjMgr.DarkTurret.Target.Y - Hud.ViewHeight / 2));
                    ObjMgr.DarkTurret.Bullet_Pause = 30;
                    LevelMgr.Events[LevelMgr.eDarkTurret_Fired] = false;
                    LevelMgr.Events[LevelMgr.eDarkTurret_Finished] = true;
                }
            }

            // Level 8 ends as soon as its objectives are complete, bypassing the game-over
            // countdown. It records the level as complete and starts the menu's human ending with
            // the intro values set here.
            if (LevelMgr.Level == 8 && LevelMgr.Objectives_Complete)
            {
                GameMgr.State = GameState.Main_Menu;
                ObjMgr.Level_Started = false;
                MainMenu.Active = true;
                MainMenu.Show_Human_Ending = true;
                MainMenu.Intro_Timer = 99;
                MainMenu.Intro_Sleep = 300;
                MainMenu.Intro_Num = 1;
                LevelMgr.LevelsCompleted[LevelMgr.Level] = true;
                MainMenu.Campaign_AutoSelect_Next = true;
                return;
            }

            // Level 16 ends on Events[999], which is cleared first so the ending starts once. The
            // menu song starts directly at full volume rather than through a fade.
            if (LevelMgr.Level == 16 && LevelMgr.Events[999])
            {
                LevelMgr.Events[999] = false;

                GameMgr.State = GameState.Main_Menu;
                ObjMgr.Level_Started = false;
                MainMenu.Active = true;
                MainMenu.Show_Hamster_Ending = true;
                ObjMgr.Music_Filename = "MainMenu";
                ObjMgr.Start_Song();
                ObjMgr.Song_SetVolume(1f);
                return;
            }

            //only check for these per frame events if we have not lost the level
            if (!GameOver) LevelMgr.Check_For_PerFrame_Events();

            fps++;
            fpsTimer = StartTime - fpsStart;
            // Once more than 1000 ms pass since fpsStart, one level second is counted and timed
            // events are checked. fpsStart moves to now, so any excess is dropped: a 1016 ms gap
            // still counts as one second.
            if (fpsTimer > 1000)
            {
                LevelTime++;
                LevelMgr.Check_For_Events(LevelTime);
                fpsStart = StartTime;
                fps = 0;
            }
        }

        /// <summary>
        /// Resets per-level state, then hands off to the level manager. Hud.Reset comes after
        /// LevelMgr.Start_Level because it reads the level's number, width and height from it.
        /// </summary>
        public void Start_Level()
        {
            StartLevel = false;
            GameOver = false;
            LevelTime = 0;
            GameOver_Countdown = 250;
            ObjMgr.Sounds_Play(ObjMgr.Snd_Menu_Select);
            ObjMgr.Tex_Bg_Loaded = false;
            MainMenu.Hide_Campaign_Map_Delayed();
            MainMenu.Active = false;
            LevelMgr.Start_Level(Level);
            Resources.Update(ObjMgr);
            ObjMgr.Start_Fade();
            Hud.Reset(LevelMgr.Level, LevelMgr.Level_Width, LevelMgr.Level_Height);
        }

        /**
         * Pause for alt-tab. No manual state change.
         */
        public void Pause()
        {
            // Leaves GameMgr.State unchanged; with GameRunning false, run returns at its running
            // check on every frame.
            ObjMgr.Song_Pause();
            GameRunning = false;
        }

        /**
         * Start running the Level logic. Used for starting. For pause/resume, use corresponding methods
         */
        public void SetTime(GameTime gt)
        {
            // All three clocks are set to now, so the next run's delta covers only time since this
            // call.
            StartTime = (long)gt.TotalGameTime.TotalMilliseconds;
            mLastTime = StartTime;
            fpsStart = StartTime;
        }

        /**
         * Resume for alt-tab. No manual state change.
         */
        public void Resume(GameTime gt)
        {
            StartTime = (long)gt.TotalGameTime.TotalMilliseconds;
            mLastTime = StartTime;
            fpsStart = StartTime;
            // Music resumes only once the object manager's textures are loaded, while GameRunning
            // is set regardless.
            if (ObjMgr.Textures_Loaded)
            {
                ObjMgr.Song_Resume();
            }
            GameRunning = true;
        }

        /**
         * Pause with state changes to activate pause menu. For accidental touches.
         */
        private void Pause_InGame()
        {
            Pause();
            GameMgr.State = GameState.Paused;
        }

        /**
         * Resume with state changes to activate menu. For accidental touches.
         */
        private void Resume_InGame(GameTime gt)
        {
            Resume(gt);
            GameMgr.State = GameState.Playing;
        }

        /// <summary>
        /// Wires every collaborator except GameMgr. Call this before run or Start_Level.
        /// </summary>
        public void setData(Object_Manager objmgr, Heads_Up_Display hud, Level_Manager lvlmgr, Main_Menu InMainMenu, Game_Resources InResources)
        {
            ObjMgr = objmgr;
            Hud = hud;
            LevelMgr = lvlmgr;
            MainMenu = InMainMenu;
            Resources = InResources;
        }

        /// <summary>
        /// Settles one third of a second of economy on working copies of Power and Minerals, then
        /// writes them back capped at their maxima. Gains and costs are divided by 3, so a Solar
        /// with Resource_Gain 6 adds 2 power per settlement.
        /// </summary>
        private void Update_Resources()
        {
            TmpPower = Resources.Power;
            TmpMinerals = Resources.Minerals;

            //Process Power Cores 
            for (int i = 0; i < ObjMgr.Buildings.Count; i++)
            {
                xCurB = ObjMgr.Buildings[i];
                if (xCurB != null && xCurB.Alive && xCurB.Type == Building_Type.Solar)
                {
                    TmpPower += xCurB.Resource_Gain / 3f;
                }
            }

            //Process buildings under construction
            bool Power_In_Range = false;
            for (int i = 0; i < ObjMgr.Buildings.Count; i++)
            {
                xCurB = ObjMgr.Buildings[i];
                // A building under construction stays not Alive until it completes. It progresses
                // only if a live, powered Solar or Energy_Node lies within Energy_Link_Range.
                if (xCurB != null && !xCurB.Alive && xCurB.Currently_Building && xCurB.Start_Building)
                {
                    Power_In_Range = false;
                    for (int j = 0; j < ObjMgr.Buildings.Count; j++)
                    {
                        xCurB2 = ObjMgr.Buildings[j];
                        if (xCurB2.Type == Building_Type.Solar || xCurB2.Type == Building_Type.Energy_Node)
                        {
                            if (Vector2.Distance(xCurB.Pos, xCurB2.Pos) <= ObjMgr.Energy_Link_Range && xCurB2.Alive && xCurB2.Powered)
                            {
                                Power_In_Range = true;
                                break;
                            }
                        }
                    }
                    if (Power_In_Range)
                    {
                        // Build is given the available power and its return value is subtracted.
                        // Once power is spent, construction stops for this settlement.
                        TmpPower -= xCurB.Build(TmpPower);

                        if (xCurB.Percent_Done >= 100)
                        {
                            xCurB.Percent_Done = 100;
                            xCurB.Currently_Building = false;
                            xCurB.Alive = true;
                            // On completion the building is marked alive, energy links and powered
                            // states are rebuilt, and then resources are refreshed.
                            ObjMgr.Rebuild_All_Energy_Links();
                            ObjMgr.Update_Building_Powered_States();
                            ObjMgr.Sounds_Play_Vol(ObjMgr.Snd_Building_Complete, 1f);
                            Resources.Update(ObjMgr);
                        }
                        if (TmpPower <= 0) break;
                    }
                }
            }

            //Process Miners
            if (TmpPower > 0)
            {
                for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                {
                    xCurB = ObjMgr.Buildings[i];
                    // A miner runs only if it can pay its full third-second cost; for example,
                    // Resource_Cost 3 needs at least 1 power.
                    if (xCurB != null && xCurB.Alive && xCurB.Type == Building_Type.Miner && xCurB.Powered &&
                        !xCurB.MinerNoResources && TmpPower >= xCurB.Resource_Cost / 3f)
                    {
                        //special calculations for gas mines
                        if (LevelMgr.Level == 3 || LevelMgr.Level == 13)
                        {
                            // On levels 3 and 13, a miner on a Gas or Gas_Small mineral adds to
                            // LevelMgr.ExtraResource instead of minerals, still pays power, and
                            // skips the rest. A miner whose target is not found is skipped without
                            // paying.
                            xCurM = ObjMgr.Get_Mineral_By_Id(xCurB.Target_ID);
                            if (xCurM == null) continue; //dunno why, but it crashed here on someone's computer
                            if (xCurM.Size == Mineral_Size.Gas || xCurM.Size == Mineral_Size.Gas_Small)
                            {
                                LevelMgr.ExtraResource += xCurB.Resource_Gain / 3f;
                                TmpPower -= xCurB.Resource_Cost / 3f;
                                continue;
                            }
                        }

                        // With minerals already at the cap, the miner neither gains nor pays.
                        if (TmpMinerals < Resources.Minerals_Max)
                        {
                            TmpMinerals += xCurB.Resource_Gain / 3f;
                            TmpPower -= xCurB.Resource_Cost / 3f;
                        }

                        // On level 10, a miner on a Medium_Purple mineral spawns a fighter there
                        // and destroys the mineral, whether or not minerals were gained above.
                        if (LevelMgr.Level == 10)
                        {
                            xCurM = ObjMgr.Get_Mineral_By_Id(xCurB.Target_ID);

                            if (xCurM != null)
                                if (xCurM.Size == Mineral_Size.Medium_Purple)
                                {
                                    ObjMgr.Create_Fighter_Mineral(xCurM.Pos, xCurM.Size);
                                    ObjMgr.Destroy_Mineral(xCurM.ID);
                                }
                        }
                    }
                }
            }

            //Process Metal Makers
            if (TmpPower > 0 && TmpMinerals < Resources.Minerals_Max)
            {
                // Metal makers convert power into minerals at the same third-second rates. The cap
                // is checked per building, so processing stops adding once Minerals_Max is
                // reached.
                for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                {
                    xCurB = ObjMgr.Buildings[i];
                    if (xCurB != null && xCurB.Type == Building_Type.Metal_Maker && xCurB.Alive && xCurB.Powered &&
                        TmpPower >= xCurB.Resource_Cost / 3f && TmpMinerals < Resources.Minerals_Max)
                    {
                        TmpMinerals += xCurB.Resource_Gain / 3f;
                        TmpPower -= xCurB.Resource_Cost / 3f;
                    }
                }
            }

            if (ObjMgr.DarkTurret != null)
            {
                // The dark turret's construction draws only on power left after every other
                // consumer.
                if (ObjMgr.DarkTurret.Percent_Done < 100)
                {
                    TmpPower -= ObjMgr.DarkTurret.Build(TmpPower);
                }
            }

            //This is the minerals and power overflow Protection
            if (TmpMinerals > Resources.Minerals_Max) Resources.Minerals = Resources.Minerals_Max;
            else Resources.Minerals = (int)TmpMinerals;

            // The int casts drop fractions, and the next settlement restarts from the stored
            // values. A Metal_Maker with Resource_Gain 2 adds about 0.67 per settlement, which is
            // truncated away each time.
            if (TmpPower > Resources.Power_Max) Resources.Power = Resources.Power_Max;
            else Resources.Power = (int)TmpPower;

            Resources_Timer -= Resources_Ticker;
            Hud.Update_Resources = true;
        }

        public void Adjust_Screen_Size(int X, int Y)
        {
            // X and Y are changes added to the current view size, not absolute sizes.
            Hud.Set_View(Hud.ViewWidth + X, Hud.ViewHeight + Y);
        }

        private void DoDebug()
        {
            Debug = false;
        }
    }
}
