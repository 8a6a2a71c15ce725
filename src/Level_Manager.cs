/*
 * Builds each stage's map and then scripts it while it runs. Start_Level resets the shared state.
 * It sizes the map and spawn points, sets resources, the unlocked buildings, the objectives, the
 * starting buildings and the minerals through the object manager, and finally relinks energy.
 * Check_For_Events is then called with a timer value; it branches on Level to advance video chains
 * held as flags in Events, complete objectives, call Win_Level or Lose_Level, and spawn enemy
 * waves whose size and timing come from the difficulty helpers and the elapsed Seconds.
 * Check_For_PerFrame_Events handles the few steps that need finer timing. Hud, ObjMgr and
 * Resources must be assigned before Start_Level, and Start_Level must run before either check
 * method, because it allocates Events and Delays.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rogue_AI
{
    /// <summary>
    /// Holds the current level's number, objectives, map geometry, spawn points and scripted-event
    /// state, and drives all of it from the caller's timer. All randomness goes through the single
    /// Generic_Rand instance via the Rand helpers.
    /// </summary>
    public class Level_Manager
    {
        /// <summary>
        /// One time-seeded generator shared by every random choice here. Use Rand rather than
        /// calling it directly, so that limits stay inclusive.
        /// </summary>
        System.Random Generic_Rand;

        /// <summary>
        /// Level number chosen by Start_Level. The stages are 1 to 16, and 98 and 99 are the
        /// special modes; any other value builds only the default setup and triggers no scripted
        /// events.
        /// </summary>
        public int Level;
        /// <summary>
        /// Objectives are addressed by position (Objectives[0], [1], ...) throughout
        /// Check_For_Events, so the order of Add_Objective calls in each stage fixes which index
        /// means what.
        /// </summary>
        public List<Objective> Objectives = new List<Objective>();
        public bool[] LevelsCompleted = new bool[17];

        /// <summary>
        /// Map size in screens, set by Update_Map_Size; Start_Level always uses 3 wide by 4 high.
        /// </summary>
        public int Level_Width;
        public int Level_Height;

        /// <summary>
        /// Map size in pixels, screens times the view size; for example 3 × 1280 gives 3840.
        /// </summary>
        public int Level_Width_Px;
        public int Level_Height_Px;

        /// <summary>
        /// Screen width times one less than the screen count when the division is exact; with a
        /// 1280 view and 3 screens this is 2560.
        /// </summary>
        public int Level_Limit_Width;
        public int Level_Limit_Height;

        /// <summary>
        /// Flag table, reallocated with 1000 false entries by every Start_Level. Indexes come from
        /// the e-constants below or from small literals, and a level can reuse small literals
        /// freely because a new level never sees the old flags.
        /// </summary>
        public bool[] Events;
        /// <summary>
        /// Starts as Normal from the constructor and changes only through Set_Difficulty.
        /// </summary>
        private Level_Difficulty Difficulty;
        /// <summary>
        /// Cooldown counted down by one on each Check_For_Events call. Some levels only attack
        /// while it is zero and then set it to 4 or 5, which spaces waves by that many calls.
        /// </summary>
        private int SpawnDelay = 0;
        /// <summary>
        /// Per-level countdown slots, reallocated as 50 zeros by Start_Level. Level 1 and level 8
        /// use slot 0; levels 4 and 5 use slot 1, and level 4 counts it down in
        /// Check_For_PerFrame_Events.
        /// </summary>
        private int[] Delays;
        /// <summary>
        /// Last timer value given to Check_For_Events. Wave sizes, wave intervals and
        /// Spawn_Raiders' distances all scale with it.
        /// </summary>
        public int Seconds;
        /// <summary>
        /// Reset to 0 by Start_Level and compared against the gas goals in levels 3 and 13; nothing
        /// in this class increases it.
        /// </summary>
        public float ExtraResource = 0;

        /// <summary>
        /// While true, Spawn_Fighters skips its HUD text and gives each new fighter SquadSpeed.
        /// Only Create_Cruiser_Squad sets it, and it clears it before returning.
        /// </summary>
        private bool CreateSquad = false;
        /// <summary>
        /// Speed given to squad ships. Create_Cruiser_Squad sets it to 0.4 and leaves it at that
        /// value afterwards.
        /// </summary>
        private float SquadSpeed = 1.0f;

        /// <summary>
        /// Set once by Win_Level or Lose_Level; while it is true, later win or loss calls in the
        /// same level are ignored.
        /// </summary>
        public bool GameOver = false;
        /// <summary>
        /// True for a win and false for a loss; it only has meaning once GameOver is set.
        /// </summary>
        public bool WinLose;
        /// <summary>
        /// Set by a level's script when its goals are met. Most levels test it at the top of their
        /// branch, so the win is recorded on the next Check_For_Events call.
        /// </summary>
        public bool Objectives_Complete = false;
        /// <summary>
        /// Raised during level 4's locked cutscene and cleared when it ends; Start_Level also
        /// clears it.
        /// </summary>
        public bool Lock_Controls = false;
        public bool CeaseFire = false;

        /// <summary>
        /// View size used for map size, starting camera and video-free camera moves. Set_View
        /// changes it, but the map is only rebuilt from it on the next Start_Level.
        /// </summary>
        private int ViewWidth, ViewHeight;

        /// <summary>
        /// Assigned by the owner before Start_Level runs, which calls into all three at once.
        /// </summary>
        public Heads_Up_Display Hud;
        public Object_Manager ObjMgr;
        public Game_Resources Resources;

        /// <summary>
        /// Centre of the map in pixels; most stage layouts place buildings and minerals as offsets
        /// from it.
        /// </summary>
        Vector2 SpawnArea;
        /// <summary>
        /// Map size in pixels as a vector. It is the reference for the edge spawn points and for
        /// Get_Random_Spawn_Pos.
        /// </summary>
        Vector2 SpawnAreaFactor;

        /// <summary>
        /// Twenty-four fixed enemy entry points just outside the map edges: T along the top, B
        /// along the bottom, L on the left, R on the right, each numbered 1 to 6 along its edge.
        /// Update_Map_Size computes them.
        /// </summary>
        Vector2 SpawnAreaT1, SpawnAreaT2, SpawnAreaT3, SpawnAreaT4, SpawnAreaT5, SpawnAreaT6;
        Vector2 SpawnAreaB1, SpawnAreaB2, SpawnAreaB3, SpawnAreaB4, SpawnAreaB5, SpawnAreaB6;
        Vector2 SpawnAreaL1, SpawnAreaL2, SpawnAreaL3, SpawnAreaL4, SpawnAreaL5, SpawnAreaL6;
        Vector2 SpawnAreaR1, SpawnAreaR2, SpawnAreaR3, SpawnAreaR4, SpawnAreaR5, SpawnAreaR6;

        /// <summary>
        /// Scratch references reused by Check_For_Events and Spawn_Raiders; they carry no meaning
        /// between calls.
        /// </summary>
        Objective xCurO;
        Building xCurB;
        float fDistance;
        /// <summary>
        /// Raider group centre chosen by Spawn_Raiders' search loop; it is kept as a field, not a
        /// local.
        /// </summary>
        Vector2 Spawn_Raiders_Vector;

        /// <summary>
        /// Events indexes for the planet and dark-turret milestones. This class only reads and
        /// writes ePlanet_Destroyed and eDarkTurret_Finished.
        /// </summary>
        public int ePlanet_Destroyed = 500;
        public int eDarkTurret_Charging = 501;
        public int eDarkTurret_Fired = 502;
        public int eDarkTurret_Finished = 503;

        /// <summary>
        /// Events indexes: eOn_Start marks level 4's opening video; eVideo_N marks that video N is
        /// pending or has been shown, depending on how each level chains them.
        /// </summary>
        public int eOn_Start = 99;
        public int eVideo_1 = 100;
        public int eVideo_2 = 101;
        public int eVideo_3 = 102;
        public int eVideo_4 = 103;
        public int eVideo_5 = 104;
        public int eVideo_6 = 105;
        public int eVideo_7 = 106;
        public int eVideo_8 = 107;
        public int eVideo_9 = 108;
        public int eVideo_10 = 109;
        public int eVideo_11 = 110;
        public int eVideo_12 = 111;
        public int eVideo_13 = 112;
        public int eVideo_14 = 113;
        public int eVideo_15 = 114;
        public int eVideo_16 = 115;

        /// <summary>
        /// Keeps the view size and sets difficulty to Normal (2). The Hud, ObjMgr and Resources
        /// references still have to be assigned before Start_Level.
        /// </summary>
        public Level_Manager(int Width, int Height)
        {
            Generic_Rand = new System.Random();
            ViewWidth = Width;
            ViewHeight = Height;
            Set_Difficulty(2);
            SquadSpeed = 1.0f;
        }

        /// <summary>
        /// Only stores the new view size; the map size, spawn points and starting camera pick it up
        /// on the next Start_Level.
        /// </summary>
        public void Set_View(int Width, int Height)
        {
            ViewWidth = Width;
            ViewHeight = Height;
        }

        /// <summary>
        /// Resets all per-level state, then builds the selected stage. Several stage branches index
        /// Objectives straight after adding to it, so the list has to be cleared before them, as it
        /// is.
        /// </summary>
        public void Start_Level(int InLevelNum)
        {
            Level = InLevelNum;
            GameOver = false;
            WinLose = false;
            Objectives_Complete = false;
            Lock_Controls = false;
            ExtraResource = 0;
            SpawnDelay = 0;
            CeaseFire = false;
            Seconds = 0;

            // Computes the pixel size, SpawnArea and the 24 spawn points; the stage code below
            // depends on all of them.
            Update_Map_Size(3, 4);

            // Default starting resources; stages that call Resources.Set again override them.
            Resources.Set(100, 100, 100, 100);
            ObjMgr.BgNum = 1;
            // Unlocks every building first, so each stage's Deactivate calls are the only
            // restrictions in force.
            Hud.Buildings_Active.Reset();

            // Has to run after Update_Map_Size, because it reads the new Level_Width and
            // Level_Height.
            Change_Starting_Location();
            // Fresh flags for this level; indexes up to 999 are used.
            Events = new bool[1000];

            // Set defaults and delete all old buildings / events
            Objectives.Clear();
            // Must be allocated before any stage or event code writes Delays[0] or Delays[1].
            Delays = new int[50];
            // Removes the previous level's objects before the stage creates its own.
            ObjMgr.Clear();

            #region Stage 1 - Tutorial

            // Tutorial stage: the starting toolbar is limited, objectives 0 to 3 are created in
            // the order that Check_For_Events' level 1 branch expects, and the fourth ("Survive")
            // stays hidden until the first fighters arrive.
            if (Level == 1)
            {
                // The argument order of Resources.Set is not shown here; this stage and stages 8,
                // 13, 14, 15, 16 and 99 pass their own values.
                Resources.Set(80, 100, 10, 800);
                ObjMgr.BgNum = 6;
                ObjMgr.Change_Song("Bg4");

                // SpawnArea minus half the view gives a camera corner with SpawnArea in the middle
                // of the view, the same rule Change_Starting_Location uses; the extra -372 on X
                // and +32 on Y then shift that position.
                ObjMgr.Update_PlayerPos(new Vector2(SpawnArea.X - (ViewWidth / 2) - 372, SpawnArea.Y - (ViewHeight / 2) + 32));
                Hud.Targeting_Ret_Pos.X = 200;
                Hud.Targeting_Ret_Pos.Y = 350;

                // Nine building types are locked for the tutorial. The turret is unlocked later by
                // Check_For_Events at tutorial step 8, or straight away if the tutorial is not
                // active.
                Hud.Buildings_Active.Deactivate(Building_Type.Turret);
                Hud.Buildings_Active.Deactivate(Building_Type.Repair_Tower);
                Hud.Buildings_Active.Deactivate(Building_Type.Metal_Maker);
                Hud.Buildings_Active.Deactivate(Building_Type.Missile_Launcher_LRM);
                Hud.Buildings_Active.Deactivate(Building_Type.Mine_Chucker);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Damage);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Range);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Cooldown);
                Hud.Buildings_Active.Deactivate(Building_Type.Freeze_Ray);

                // Number of extra Check_For_Events calls to wait, once objectives 0 to 2 are done,
                // before the first fighter attack.
                Delays[0] = 5;

                // Objective 0 completes when Resources.Minerals reaches its Amount of 1000.
                Add_Objective("Collect 1000 Minerals", Objective.Goal_Type.Mineral, 1000);
                Objectives[0].Shown = true;
                // Objectives 1 and 2 use Text goals; Check_For_Events completes them by counting
                // live turrets and storage buildings.
                Add_Objective("Build 2 Turrets", Objective.Goal_Type.Text, "Orange");
                Objectives[1].Details = "Defense is essential";
                Objectives[1].Shown = true;

                Add_Objective("Build 1 Mineral Storage", Objective.Goal_Type.Text, "Yellow");
                Objectives[2].Details = "Hoarding is even more";
                Objectives[2].Shown = true;
                Add_Objective("Survive", Objective.Goal_Type.Text, "Yellow");
                Objectives[3].Details = "Defend Yourself";

                // Buildings
                ObjMgr.Create_Building(new Vector2(SpawnArea.X, SpawnArea.Y), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 10, SpawnArea.Y + 90), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 20, SpawnArea.Y + 160), Building_Type.Miner);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 32, SpawnArea.Y + 164), Building_Type.Miner);

                // Minerals
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 2, SpawnArea.Y + 194), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 39, SpawnArea.Y + 229), Mineral_Size.Medium_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 38, SpawnArea.Y + 203), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 180, SpawnArea.Y + 270), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 300, SpawnArea.Y + 300), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 340, SpawnArea.Y + 310), Mineral_Size.Medium_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 330, SpawnArea.Y + 356), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 280, SpawnArea.Y + 370), Mineral_Size.Medium_Blue);
                // This mineral is placed at the same offset as the one on the line before.
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 280, SpawnArea.Y + 370), Mineral_Size.Rock_Blue);

                // Vector2.Add(SpawnArea, offset) gives the same point as building the vector from
                // SpawnArea.X and SpawnArea.Y with the offsets added.
                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(150, 110)), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(183, 160)), Mineral_Size.Medium_Purple);
                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(163, 220)), Mineral_Size.Small_Purple);
                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(195, 265)), Mineral_Size.Medium_Blue);
                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(152, 310)), Mineral_Size.Small_Purple);

                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(190, -140)), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(104, -132)), Mineral_Size.Medium_Purple);
                ObjMgr.Create_Mineral(Vector2.Add(SpawnArea, new Vector2(50, -170)), Mineral_Size.Small_Blue);
            }

            #endregion

            #region Stage 2 - The Dark Turret

            // Dark turret stage: objective 0 completes at 100% turret charge, and objective 1
            // completes after the planet-destroyed event.
            if (Level == 2)
            {
                ObjMgr.BgNum = 2;
                ObjMgr.Change_Song("Bg3");

                Hud.Buildings_Active.Deactivate(Building_Type.Metal_Maker);
                Hud.Buildings_Active.Deactivate(Building_Type.Missile_Launcher_LRM);
                Hud.Buildings_Active.Deactivate(Building_Type.Mine_Chucker);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Damage);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Range);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Cooldown);
                Hud.Buildings_Active.Deactivate(Building_Type.Freeze_Ray);

                // Objectives
                Add_Objective("Complete the Dark Turret", Objective.Goal_Type.DarkTurret);
                Objectives[0].Shown = true;
                Add_Objective("Destroy Pluto", Objective.Goal_Type.Text, "Red");
                Objectives[1].Shown = true;

                // Orbit
                ObjMgr.PlanetPos = new Vector2(2600, 2200);
                // The turret sits at SpawnArea and aims at the planet position plus (172, 173).
                Create_Dark_Turret(SpawnArea, ObjMgr.PlanetPos, 172, 173);

                // Buildings
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 50, SpawnArea.Y - 50), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 50, SpawnArea.Y + 50), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y - 50), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y + 50), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 100, SpawnArea.Y), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 100, SpawnArea.Y), Building_Type.Solar);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 280, SpawnArea.Y - 120), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 330, SpawnArea.Y - 90), Building_Type.Miner);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 350, SpawnArea.Y - 132), Building_Type.Miner);

                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 374, SpawnArea.Y - 97), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 394, SpawnArea.Y - 61), Mineral_Size.Medium_Blue);

                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 598, SpawnArea.Y - 422), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 562, SpawnArea.Y - 442), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 672, SpawnArea.Y + 442), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 722, SpawnArea.Y + 492), Mineral_Size.Medium_Purple);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 762, SpawnArea.Y + 472), Mineral_Size.Small_Purple);

                // Sixty minerals are placed by Randomize_Mineral, so none of them falls inside the
                // 1000-pixel square around SpawnArea.
                for (int i = 0; i < 20; i++)
                {
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                }

                // Runs after all mineral placement, so no mineral, fixed or random, ends up within
                // 250 pixels of the planet.
                Clean_Minerals_Near(ObjMgr.PlanetPos, 250);
            }

            #endregion

            #region Stage 3 - Gas Lounge

            if (Level == 3)
            {
                // Rand(3) gives 0 to 3, so the background is 1 to 4.
                ObjMgr.BgNum = Rand(3) + 1;
                ObjMgr.Change_Song("Bg1");

                Hud.Buildings_Active.Deactivate(Building_Type.Metal_Maker);
                Hud.Buildings_Active.Deactivate(Building_Type.Missile_Launcher_LRM);
                Hud.Buildings_Active.Deactivate(Building_Type.Mine_Chucker);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Range);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Cooldown);
                Hud.Buildings_Active.Deactivate(Building_Type.Freeze_Ray);

                // Objectives
                Add_Objective("Harvest Gas", Objective.Goal_Type.Gas, 1000);
                Objectives[0].Shown = true;

                // Areas
                ObjMgr.Create_Building(SpawnArea, Building_Type.Solar);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 62, SpawnArea.Y - 31), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 274, SpawnArea.Y + 97), Mineral_Size.Gas_Small);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 374, SpawnArea.Y - 97), Mineral_Size.Gas);

                // Absolute map coordinates, not offsets from SpawnArea. Each pass scatters six
                // minerals over 0 to 250 pixels right and down of StartPos, then steps it by
                // (+200, -200): (10,1000), (210,800), ... (810,200).
                Vector2 StartPos = new Vector2(10, 1000);
                for (int i = 0; i < 5; i++)
                {
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(250), Rand(250))), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(250), Rand(250))), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(250), Rand(250))), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(250), Rand(250))), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(250), Rand(250))), Mineral_Size.Small_Purple);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(250), Rand(250))), Mineral_Size.Medium_Purple);
                    StartPos.X += 200;
                    StartPos.Y -= 200;
                }

                // Second strip, from (600,600), stepping (+200, +200) with a 0 to 350 scatter; the
                // two rocks use that scatter from the first anchor only.
                StartPos = new Vector2(600, 600);
                ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Rock_Blue);
                for (int i = 0; i < 5; i++)
                {
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Small_Purple);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Medium_Blue);
                    StartPos.X += 200;
                    StartPos.Y += 200;
                }

                // Five more blue minerals kept outside the square around SpawnArea by
                // Randomize_Mineral.
                for (int i = 0; i < 5; i++)
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);

                // Gas strip starting 250 pixels right of and below SpawnArea; after five steps of
                // (+200, +200) StartPos ends at SpawnArea + (1250, 1250).
                StartPos = new Vector2(SpawnArea.X + 250, SpawnArea.Y + 250);
                for (int i = 0; i < 5; i++)
                {
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Gas);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Gas_Small);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(350), Rand(350))), Mineral_Size.Gas_Small);
                    StartPos.X += 200;
                    StartPos.Y += 200;
                }

                // Moves the anchor back to SpawnArea + (1050, 850). The loop below never moves it,
                // so its fifteen gas fields are scattered over one 1050 by 750 area.
                StartPos.X -= 200;
                StartPos.Y -= 400;
                for (int i = 0; i < 5; i++)
                {
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(1050), Rand(750))), Mineral_Size.Gas);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(1050), Rand(750))), Mineral_Size.Gas_Small);
                    ObjMgr.Create_Mineral(Vector2.Add(StartPos, new Vector2(Rand(1050), Rand(750))), Mineral_Size.Gas_Small);
                }
            }

            #endregion

            #region Stage 4 - Packed Purple

            if (Level == 4)
            {
                // The same background rule as stage 3; the goal is 100,000 minerals, and
                // Check_For_Events then turns this stage's ending into a scripted loss of every
                // building.
                ObjMgr.BgNum = Rand(3) + 1;
                ObjMgr.Change_Song("Bg5");

                Hud.Buildings_Active.Deactivate(Building_Type.Mine_Chucker);
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Cooldown);
                Hud.Buildings_Active.Deactivate(Building_Type.Freeze_Ray);

                // Objectives
                Add_Objective("Collect 100,000 Minerals", Objective.Goal_Type.Mineral, 100000);
                Objectives[0].Shown = true;

                // Areas
                ObjMgr.Create_Building(SpawnArea, Building_Type.Solar);

                // 160 minerals, all outside the 1000-pixel square around SpawnArea.
                for (int i = 0; i < 20; i++)
                {
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Purple);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Purple);
                }
            }

            #endregion

            #region Stage 5 - Snakes

            if (Level == 5)
            {
                ObjMgr.BgNum = Rand(3) + 1;
                ObjMgr.Change_Song("Bg1");

                // Only the long-range missile launcher is locked in this stage.
                Hud.Buildings_Active.Deactivate(Building_Type.Missile_Launcher_LRM);

                // Objectives
                Add_Objective("Collect 5,000 Minerals", Objective.Goal_Type.Mineral, 5000);
                Objectives[0].Shown = true;

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X, SpawnArea.Y + 35), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 50, SpawnArea.Y - 35), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y - 35), Building_Type.Solar);

                // Two fixed clusters, of sizes 5 and 6, each placed relative to SpawnArea.
                Generate_Mineral_Cluster(new Vector2(SpawnArea.X - 500, SpawnArea.Y + 400), 5);
                Generate_Mineral_Cluster(new Vector2(SpawnArea.X - 200, SpawnArea.Y - 700), 6);

                // Each pass adds one random cluster of size 1 or 2 at 0 to 1000 pixels right and
                // down of SpawnArea, plus three minerals kept away from it.
                for (int i = 0; i < 10; i++)
                {
                    Generate_Mineral_Cluster(Randomize_Vector(SpawnArea, 1000), Rand(2) + 1);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                }

                // Clears a 150-pixel circle around the starting solar so that nothing overlaps the
                // base.
                Clean_Minerals_Near(SpawnArea, 150);
            }

            #endregion

            #region Stage 6 - Capture the Planet

            if (Level == 6)
            {
                ObjMgr.BgNum = Rand(3) + 1;
                ObjMgr.Change_Song("Bg5");

                // Objective 1 ("Defend Probe") is added without Shown. Check_For_Events shows it,
                // and starts its 180-call countdown, once a miner stands within 300 pixels of
                // PlanetPos.
                Hud.Buildings_Active.Deactivate(Building_Type.Modifier_Range);

                // Objectives
                Add_Objective("Capture and Power Probe", Objective.Goal_Type.Text);
                Objectives[0].Shown = true;
                // A Countdown goal's Amount is decremented once per Check_For_Events call by the
                // level script.
                Add_Objective("Defend Probe", Objective.Goal_Type.Countdown, 180);

                // Orbit
                ObjMgr.PlanetPos = new Vector2(2555, 742);

                // Areas
                ObjMgr.Create_Building(SpawnArea, Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 300, SpawnArea.Y - 300), Building_Type.Mine_Chucker);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 225, SpawnArea.Y - 200), Building_Type.Mine_Chucker);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 200, SpawnArea.Y - 375), Building_Type.Mine_Chucker);

                // Each pass adds a near cluster within ±375 pixels of SpawnArea, two far clusters
                // within ±1500, and four loose minerals.
                for (int i = 0; i < 10; i++)
                {
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 750), Rand(3) + 1);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), Rand(6) + 1);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), Rand(5) + 1);

                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Purple);
                }

                // Clears the planet's surroundings first, then a 100-pixel circle around the base.
                Clean_Minerals_Near(ObjMgr.PlanetPos, 250);
                Clean_Minerals_Near(SpawnArea, 100);
            }

            #endregion

            #region Stage 7 - Mars

            if (Level == 7)
            {
                ObjMgr.BgNum = 3;
                ObjMgr.Change_Song("Bg3");

                // Objectives
                Add_Objective("Complete the Dark Turret", Objective.Goal_Type.DarkTurret);
                Objectives[0].Shown = true;
                Add_Objective("Destroy Mars", Objective.Goal_Type.Text, "Red");
                Objectives[1].Shown = true;

                // Orbit
                ObjMgr.PlanetPos = new Vector2(850, 1000);
                // Target offset of (112, 112) from the Mars position.
                Create_Dark_Turret(SpawnArea, ObjMgr.PlanetPos, 56 * 2, 56 * 2);

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 90, SpawnArea.Y), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 90, SpawnArea.Y), Building_Type.Solar);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 200, SpawnArea.Y - 30), Building_Type.Freeze_Ray);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 140, SpawnArea.Y - 70), Building_Type.Repair_Tower);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 200, SpawnArea.Y - 30), Building_Type.Freeze_Ray);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 140, SpawnArea.Y - 70), Building_Type.Repair_Tower);

                for (int i = 0; i < 10; i++)
                {
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 950), Rand(3) + 1);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 2500), Rand(5) + 2);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), Rand(5) + 1);

                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                }

                // Four rocks placed outside the 1000-pixel square around SpawnArea.
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);

                // Clears the planet area, the centre and the spots of both solars, since the
                // random clusters can land on any of them.
                Clean_Minerals_Near(ObjMgr.PlanetPos, 250);
                Clean_Minerals_Near(SpawnArea, 100);
                Clean_Minerals_Near(new Vector2(SpawnArea.X - 90, SpawnArea.Y), 100);
                Clean_Minerals_Near(new Vector2(SpawnArea.X + 90, SpawnArea.Y), 100);
            }

            #endregion

            #region Stage 8 - Destroyer

            if (Level == 8)
            {
                // Large reserves in two of the four resource slots, while miners, metal makers and
                // mineral storage are locked for this stage.
                Resources.Set(100, 100, 5000, 5000);
                ObjMgr.BgNum = 2;
                ObjMgr.Change_Song("BgAction");

                Hud.Buildings_Active.Deactivate(Building_Type.Miner);
                Hud.Buildings_Active.Deactivate(Building_Type.Metal_Maker);
                Hud.Buildings_Active.Deactivate(Building_Type.Storage_Minerals);

                // Objectives
                Add_Objective("Primary Objective", Objective.Goal_Type.Text, "Red");
                Objectives[0].Details = "Destroy Earth";
                Objectives[0].Shown = true;

                // Orbit
                ObjMgr.PlanetPos = new Vector2(3100, 2500);
                Create_Dark_Turret(SpawnArea, ObjMgr.PlanetPos, 172, 173);
                // The Destroyer position is used later: the camera moves there after the planet
                // falls, and the turret is retargeted at it.
                ObjMgr.DestroyerPos = new Vector2(3047, 1642);

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 90, SpawnArea.Y), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 90, SpawnArea.Y), Building_Type.Solar);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 170, SpawnArea.Y - 80), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 170, SpawnArea.Y + 80), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 170, SpawnArea.Y - 80), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 170, SpawnArea.Y + 80), Building_Type.Turret);
            }

            #endregion

            #region Stage 9 - Found the Rodents

            if (Level == 9)
            {
                ObjMgr.BgNum = 6;
                ObjMgr.Change_Song("Bg6");

                // Objectives
                Add_Objective("Find the Rodents", Objective.Goal_Type.Text);
                Objectives[0].Details = "They must be here somewhere";
                Objectives[0].Shown = true;
                // Stays hidden until the level script at 15 seconds shows it; it then counts down
                // 180 calls.
                Add_Objective("Found them, now hide", Objective.Goal_Type.Countdown, 180);

                for (int i = 0; i < 20; i++)
                {
                    // Randomize_Vector_Centered with the map width spreads minerals up to half the
                    // map width either side of SpawnArea on both axes; with a 3840-pixel map that
                    // is ±1920.
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(SpawnArea, Level_Width_Px), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(SpawnArea, Level_Width_Px), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(SpawnArea, Level_Width_Px), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(SpawnArea, Level_Width_Px), Mineral_Size.Small_Purple);
                }

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 42, SpawnArea.Y - 40), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 10, SpawnArea.Y + 12), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 60, SpawnArea.Y + 24), Building_Type.Miner);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 95, SpawnArea.Y - 90), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 44, SpawnArea.Y - 70), Building_Type.Turret);

                // Each outpost clears its own 150-pixel circle of the random minerals first, then
                // gets hand-placed ones, so the placed minerals survive.
                Clean_Minerals_Near(new Vector2(SpawnArea.X - 42, SpawnArea.Y - 40), 150);

                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 95, SpawnArea.Y + 65), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 122, SpawnArea.Y + 21), Mineral_Size.Medium_Blue);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 45, SpawnArea.Y + 89), Mineral_Size.Small_Blue);

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 542, SpawnArea.Y + 240), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 510, SpawnArea.Y + 292), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 575, SpawnArea.Y + 281), Building_Type.Miner);

                Clean_Minerals_Near(new Vector2(SpawnArea.X + 542, SpawnArea.Y + 240), 150);

                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 625, SpawnArea.Y + 311), Mineral_Size.Small_Purple);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 605, SpawnArea.Y + 341), Mineral_Size.Small_Purple);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 485, SpawnArea.Y + 328), Mineral_Size.Medium_Purple);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X + 521, SpawnArea.Y + 347), Mineral_Size.Small_Blue);

                // Areas
                Clean_Minerals_Near(new Vector2(SpawnArea.X + 1202, SpawnArea.Y - 140), 150);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 1202, SpawnArea.Y - 140), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 1262, SpawnArea.Y - 100), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 1272, SpawnArea.Y - 190), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 1143, SpawnArea.Y - 114), Building_Type.Storage_Energy);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 1140, SpawnArea.Y - 182), Building_Type.Storage_Minerals);
            }

            #endregion

            #region Stage 10 - Something Else

            if (Level == 10)
            {
                // Rand(5) + 1 gives backgrounds 1 to 6.
                ObjMgr.BgNum = Rand(5) + 1;
                // Rand(5, 1) is Next(6) + 1, so the song name is one of Bg1 to Bg6.
                ObjMgr.Change_Song("Bg" + Rand(5, 1));

                // Exactly one branch runs, because Difficulty only ever holds one of the three
                // values, so Objectives[0] always exists below.
                if (isEasy())
                    Add_Objective("Collect 2500 Minerals", Objective.Goal_Type.Mineral, 2500);
                else if (isNormal())
                    Add_Objective("Collect 3500 Minerals", Objective.Goal_Type.Mineral, 3500);
                else if (isHard())
                    Add_Objective("Collect 5000 Minerals", Objective.Goal_Type.Mineral, 5000);

                Objectives[0].Shown = true;

                // Fortified corner 800 pixels left of and 350 pixels above SpawnArea: an energy
                // node ringed by four turrets at 85 pixels and four mineral storages at the
                // diagonals.
                Vector2 CurPos = new Vector2(SpawnArea.X - 800, SpawnArea.Y - 350);
                ObjMgr.Create_Building(new Vector2(CurPos.X, CurPos.Y), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(CurPos.X + 85, CurPos.Y), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(CurPos.X - 85, CurPos.Y), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(CurPos.X, CurPos.Y + 85), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(CurPos.X, CurPos.Y - 85), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(CurPos.X - 50, CurPos.Y - 50), Building_Type.Storage_Minerals);
                ObjMgr.Create_Building(new Vector2(CurPos.X + 50, CurPos.Y - 50), Building_Type.Storage_Minerals);
                ObjMgr.Create_Building(new Vector2(CurPos.X - 50, CurPos.Y + 50), Building_Type.Storage_Minerals);
                ObjMgr.Create_Building(new Vector2(CurPos.X + 50, CurPos.Y + 50), Building_Type.Storage_Minerals);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X, SpawnArea.Y), Building_Type.Solar);

                for (int i = 0; i < 10; i++)
                {
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 950), Rand(3) + 1);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 2500), Rand(5) + 2);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), Rand(5) + 1);

                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                }

                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);

                // The outpost circle is cleared after the random clusters; a single mineral is
                // then placed back near the base.
                Clean_Minerals_Near(SpawnArea, 100);
                Clean_Minerals_Near(CurPos, 125);
                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 95, SpawnArea.Y + 65), Mineral_Size.Small_Blue);
            }

            #endregion

            #region Stage 11 - Phorak

            if (Level == 11)
            {
                ObjMgr.BgNum = Rand(5) + 1;
                ObjMgr.Change_Song("Bg" + Rand(5, 1));

                // Objectives
                Add_Objective("Something is coming", Objective.Goal_Type.Countdown, 200);
                // A 200-call countdown; the level wins when it reaches zero.
                Objectives[0].Shown = true;

                // Areas
                ObjMgr.Create_Building(SpawnArea, Building_Type.Solar);

                for (int i = 0; i < 20; i++)
                {
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Purple);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Purple);
                }
            }

            #endregion

            #region Stage 12 - Zenith

            if (Level == 12)
            {
                ObjMgr.BgNum = Rand(5) + 1;
                ObjMgr.Change_Song("Bg" + Rand(5, 1));

                // Objectives
                Add_Objective("Something else is coming", Objective.Goal_Type.Countdown, 300 + 1);
                // A 301-call countdown.
                Objectives[0].Shown = true;

                // Areas
                ObjMgr.Create_Building(SpawnArea, Building_Type.Solar);

                // Two clusters use random sizes and the last two use the fixed sizes 6 and 7.
                Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 950), Rand(4) + 1);
                Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 2500), Rand(5) + 2);
                Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), Rand(4) + 1);
                Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), 6);
                Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), 7);
                
                for (int i = 0; i < 15; i++)
                {
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Purple);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Purple);
                }
            }

            #endregion

            #region Stage 13 - Scilium

            if (Level == 13)
            {
                // Smaller starting stock than the defaults; objective 0 checks minerals and
                // objective 1 checks ExtraResource.
                Resources.Set(100, 100, 250, 250);
                ObjMgr.BgNum = Rand(5) + 1;
                ObjMgr.Change_Song("Bg" + Rand(5, 1));

                // Objectives
                Add_Objective("Collect 1000 Minerals", Objective.Goal_Type.Mineral, 1000);
                Objectives[0].Shown = true;
                Add_Objective("Harvest Gas", Objective.Goal_Type.Gas, 1000);
                Objectives[1].Shown = true;

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 50, SpawnArea.Y), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y), Building_Type.Solar);

                // Sixty gas fields, all outside the 1000-pixel square around SpawnArea.
                for (int i = 0; i < 20; i++)
                {
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Gas);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Gas_Small);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Gas_Small);
                }
            }

            #endregion

            #region Stage 14 - The Core

            if (Level == 14)
            {
                // Nothing is locked in this stage; Hud.Buildings_Active.Reset at the top left
                // everything available.
                Resources.Set(500, 500, 1500, 1500);

                ObjMgr.BgNum = 5;
                ObjMgr.Change_Song("Bg3");

                // Objectives
                Add_Objective("Complete the Dark Turret", Objective.Goal_Type.DarkTurret);
                Objectives[0].Shown = true;
                Add_Objective("Destroy Core", Objective.Goal_Type.Text, "Red");
                Objectives[1].Shown = true;

                // Orbit
                ObjMgr.PlanetPos = new Vector2(2500, 2300);
                // Target offset of (141, 141) from the core position.
                Create_Dark_Turret(SpawnArea, ObjMgr.PlanetPos, 141, 141);

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X, SpawnArea.Y - 100), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X, SpawnArea.Y + 100), Building_Type.Solar);

                for (int i = 0; i < 5; i++)
                {
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                }

                // Purple-rich field centred 500 pixels right of and 400 pixels above SpawnArea,
                // scattered ±200 pixels on each axis.
                Vector2 CurPos = new Vector2(SpawnArea.X + 500, SpawnArea.Y - 400);

                for (int i = 0; i < 5; i++)
                {
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(CurPos, 400), Mineral_Size.Medium_Purple);
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(CurPos, 400), Mineral_Size.Small_Purple);
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(CurPos, 400), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(CurPos, 400), Mineral_Size.Small_Blue);
                }

                ObjMgr.Create_Mineral(Randomize_Vector_Centered(CurPos, 400), Mineral_Size.Rock_Blue);

                // The planet circle is cleared first, then 150 pixels around the base.
                Clean_Minerals_Near(ObjMgr.PlanetPos, 250);
                Clean_Minerals_Near(SpawnArea, 150);
            }

            #endregion

            #region Stage 15 - Tackle Box

            if (Level == 15)
            {
                // Miners, metal makers and mineral storage are locked below, so the large starting
                // stock is the main budget.
                Resources.Set(250, 250, 7500, 7500);

                Hud.Buildings_Active.Deactivate(Building_Type.Metal_Maker);
                Hud.Buildings_Active.Deactivate(Building_Type.Miner);
                Hud.Buildings_Active.Deactivate(Building_Type.Storage_Minerals);

                ObjMgr.BgNum = 1;
                ObjMgr.Change_Song("Bg3");

                // Objectives
                Add_Objective("Hurt, Maim, Kill", Objective.Goal_Type.Countdown, 300);
                Objectives[0].Shown = true;

                // Areas
                ObjMgr.Create_Building(new Vector2(SpawnArea.X, SpawnArea.Y), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 85, SpawnArea.Y - 45), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 85, SpawnArea.Y - 45), Building_Type.Solar);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 1 * 125, SpawnArea.Y - 1 * 10), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 1 * 125, SpawnArea.Y - 1 * 10), Building_Type.Turret);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 1 * 145, SpawnArea.Y - 1 * 85), Building_Type.Turret);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 1 * 145, SpawnArea.Y - 1 * 85), Building_Type.Turret);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 0, SpawnArea.Y + 75), Building_Type.Missile_Launcher_LRM);
                // Converts the launcher just created; this relies on Create_Building appending the
                // new building at the end of Buildings.
                ObjMgr.Buildings[ObjMgr.Buildings.Count - 1].Convert_Missile_Launcher();

                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 50, SpawnArea.Y + 45), Building_Type.Missile_Launcher_LRM);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y + 45), Building_Type.Missile_Launcher_LRM);
            }

            #endregion

            #region Stage 16 - Return to the Dark Turret

            if (Level == 16)
            {
                ObjMgr.BgNum = 6;
                ObjMgr.Change_Song("BgAction");
                Resources.Set(150, 150, 200, 200);

                // Planet
                Add_Objective("Complete the Dark Turret v2", Objective.Goal_Type.DarkTurret);
                Objectives[0].Shown = true;
                Add_Objective("Destroy Core, Again", Objective.Goal_Type.Text, "Red");
                Objectives[1].Shown = true;

                // Orbit
                ObjMgr.PlanetPos = new Vector2(2800, 2350);
                Create_Dark_Turret(SpawnArea, ObjMgr.PlanetPos, 141, 141);
                // Changes the per-tick power limit of the turret made on the line above; it must
                // come after Create_Dark_Turret, which replaces ObjMgr.DarkTurret.
                ObjMgr.DarkTurret.Power_Max_Per_Tick = 5.0f;

                // Buildings
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 50, SpawnArea.Y - 50), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 50, SpawnArea.Y + 50), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y - 50), Building_Type.Energy_Node);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y + 50), Building_Type.Energy_Node);

                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 100, SpawnArea.Y - 100), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X - 100, SpawnArea.Y + 100), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 100, SpawnArea.Y - 100), Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 100, SpawnArea.Y + 100), Building_Type.Solar);

                ObjMgr.Create_Mineral(new Vector2(SpawnArea.X - 750, SpawnArea.Y - 150), Mineral_Size.Rock_Blue);
            }

            #endregion

            #region Special Stages

            // Survival mode has a single Survival objective; Check_For_Events' branch for level 98
            // has only a loss check.
            if (Level == 98) // Survival Mode
            {
                ObjMgr.BgNum = Rand(5) + 1;
                ObjMgr.Change_Song("Bg" + (Rand(5) + 1));

                // Initialize Buildings
                ObjMgr.Create_Building(SpawnArea, Building_Type.Solar);
                ObjMgr.Create_Building(new Vector2(SpawnArea.X + 50, SpawnArea.Y + 75), Building_Type.Repair_Tower);

                // Objectives
                Add_Objective("Survive", Objective.Goal_Type.Survival);
                Objectives[0].Shown = true;

                // Areas
                for (int i = 0; i < 20; i++)
                {
                    // A row of 20 blue minerals spaced 50 pixels apart, starting at half the map
                    // width, each at a random Y from 200 to 1400 (Rand(1200, 200)).
                    ObjMgr.Create_Mineral(new Vector2(SpawnAreaFactor.X / 2 + (50 * i), Rand(1200, 200)), Mineral_Size.Small_Blue);
                    // The X of this row starts at half of SpawnAreaFactor.Y and steps 75 pixels.
                    ObjMgr.Create_Mineral(new Vector2(SpawnAreaFactor.Y / 2 + (75 * i), Rand(1200, 200)), Mineral_Size.Medium_Blue);
                }

                // Eight passes of near and far clusters plus loose minerals, as in stages 7 and
                // 10.
                for (int i = 0; i < 8; i++)
                {
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 950), Rand(3) + 1);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 2500), Rand(5) + 2);
                    Generate_Mineral_Cluster(Randomize_Vector_Centered(SpawnArea, 3000), Rand(5) + 1);

                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Medium_Blue);
                    ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Small_Blue);
                }

                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);
                ObjMgr.Create_Mineral(Randomize_Mineral(SpawnArea), Mineral_Size.Rock_Blue);

                Clean_Minerals_Near(SpawnArea, 100);
            }

            // Action mode starts with a heavily defended base and large reserves; Check_For_Events
            // floods it with ships until it has no buildings left.
            if (Level == 99) // Action
            {
                ObjMgr.BgNum = Rand(5) + 1;
                ObjMgr.Change_Song("BgAction");
                Resources.Set(1500, 1500, 2000, 2000);

                // Objectives
                Add_Objective("Die", Objective.Goal_Type.Text, "Red");
                Objectives[0].Shown = true;

                // Buildings
                ObjMgr.Create_Building(SpawnArea, Building_Type.Solar);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(80, 80)), Building_Type.Energy_Node);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(80, -80)), Building_Type.Energy_Node);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(-80, 80)), Building_Type.Energy_Node);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(-80, -80)), Building_Type.Energy_Node);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(150, 100)), Building_Type.Turret);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(100, 150)), Building_Type.Turret);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(-150, 100)), Building_Type.Turret);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(-100, 150)), Building_Type.Turret);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(150, -100)), Building_Type.Turret);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(100, -150)), Building_Type.Turret);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(-150, -100)), Building_Type.Turret);
                ObjMgr.Create_Building(Vector2.Add(SpawnArea, new Vector2(-100, -150)), Building_Type.Turret);
            }

            #endregion

            // Runs once, after every stage branch has placed its buildings, so that links cover
            // the whole starting base.
            ObjMgr.Rebuild_All_Energy_Links();
            // Tells the HUD to redraw the objective list for the new set.
            Hud.Update_Objective_Panel = true;
        }

        /// <summary>
        /// Called with a timer value, which is stored in Seconds. It counts SpawnDelay down, does
        /// nothing for the first 2 seconds, then runs only the branch for the current Level. Most
        /// branches test win and loss first, then advance videos and objectives, then spawn waves.
        /// Most periodic spawns fire when Seconds is a multiple of some interval.
        /// </summary>
        public void Check_For_Events(int Timer)
        {
            Seconds = Timer;
            // Decremented before the early return, so the cooldown also runs down during the
            // opening seconds.
            if (SpawnDelay > 0)
                SpawnDelay--;

            if (Seconds <= 2) // Let a few seconds pass before processing the game
                return;
            #region Level 1

            // Tutorial flow: tutorial steps, a video chain started by the first attack, four
            // objective checks, and a delayed launch of two fighters once objectives 0 to 2 are
            // done.
            if (Level == 1) // Tutorial
            {
                // Unlock Building in Tutorial
                if (ObjMgr.Tutorial_Active)
                {
                    // Tutorial step 5 advances once any live miner is at level 2 or higher; the
                    // break stops it advancing twice in one call.
                    if (ObjMgr.Current_Tutorial == 5)
                    {
                        for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                        {
                            xCurB = ObjMgr.Buildings[i];
                            if (xCurB.Alive)
                            {
                                if (xCurB.Type == Building_Type.Miner && xCurB.Level >= 2)
                                {
                                    ObjMgr.Sounds_Play(ObjMgr.Snd_Build_Upgrade);
                                    ObjMgr.Current_Tutorial++;
                                    break;
                                }
                            }
                        }
                    }

                    // Step 8 unlocks the turret and advances once any live turret exists.
                    if (ObjMgr.Current_Tutorial == 8)
                    {
                        Hud.Buildings_Active.Turret = true;
                        for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                        {
                            xCurB = ObjMgr.Buildings[i];
                            if (xCurB.Alive)
                            {
                                if (xCurB.Type == Building_Type.Turret)
                                {
                                    ObjMgr.Sounds_Play(ObjMgr.Snd_Build_Upgrade);
                                    ObjMgr.Current_Tutorial++;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                    Hud.Buildings_Active.Turret = true;

                // Videos
                if (Events[eVideo_1] == true) // The First Day
                {
                    // Video 1 is queued by the fighter launch below; each later video waits for
                    // Hud.VideoDone from the one before it.
                    Hud.Show_Video(1);
                    Events[eVideo_1] = false;
                    Events[eVideo_2] = true;
                }

                if (Events[eVideo_2] == true && Hud.VideoDone) // You're Done for the Day
                {
                    Hud.Show_Video(2);
                    Events[eVideo_3] = true;
                    Events[eVideo_2] = false;
                }

                if (Events[eVideo_3] == true && Hud.VideoDone) // Closing Time
                {
                    Hud.Show_Video(3);
                    Events[eVideo_4] = true;
                    Events[eVideo_3] = false;
                }

                // Video 4 waits until Ships is empty, which means the two fighters are gone.
                if (Events[eVideo_4] == true && ObjMgr.Ships.Count == 0) // The First Attack
                {
                    Hud.Show_Video(4);
                    Events[eVideo_4] = false;
                    Events[eVideo_5] = true;
                }

                // Completing objective 3 here, and not in an earlier step, keeps the win from
                // happening before the attack has been fought off.
                if (Events[eVideo_5] == true && Hud.VideoDone) // After the Attack
                {
                    Events[eVideo_5] = false;
                    Objectives[3].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                }

                // Tests completion flags from earlier calls before this call's checks, so a win
                // lands one call after the last objective completes.
                if (Objectives[0].Complete && Objectives[1].Complete && Objectives[2].Complete && Objectives[3].Complete)
                    Win_Level();

                // The loss check comes after the win check, so a call that meets both conditions
                // counts as a win.
                if (ObjMgr.No_Buildings_Left())
                    Lose_Level();

                if (!Objectives[0].Complete) // Collect Minerals
                {
                    if (Resources.Minerals >= Objectives[0].Amount)
                    {
                        Objectives[0].Complete = true;
                        Hud.Textbox_Add(0, "Objective Complete");
                        ObjMgr.Sounds_Play_Vol(ObjMgr.Snd_Building_Complete, 0.5f);
                    }
                }

                // Recounts live turrets on every call until two exist at once; a destroyed turret
                // does not count.
                if (!Objectives[1].Complete) // Build 2 Turrets
                {
                    int TurretCt = 0;
                    for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                    {
                        xCurB = ObjMgr.Buildings[i];
                        if (xCurB.Alive)
                        {
                            if (xCurB.Type == Building_Type.Turret)
                                TurretCt++;
                        }
                    }
                    if (TurretCt >= 2)
                    {
                        Objectives[1].Complete = true;
                        Hud.Textbox_Add(0, "Objective Complete");
                    }
                }

                if (!Objectives[2].Complete)
                {
                    int StorageCt = 0;
                    for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                    {
                        xCurB = ObjMgr.Buildings[i];
                        if (xCurB.Alive)
                        {
                            if (xCurB.Type == Building_Type.Storage_Minerals)
                                StorageCt++;
                        }
                    }
                    if (StorageCt >= 1)
                    {
                        Objectives[2].Complete = true;
                        Hud.Textbox_Add(0, "Objective Complete");
                    }
                }

                // Events[1] guards this countdown: Delays[0] runs from 5 down to 0 over successive
                // calls, and only then are both launch flags set.
                if (Events[1] == false && Objectives[0].Complete && Objectives[1].Complete && Objectives[2].Complete) // Launch the First Fighter Attack
                {
                    if (Delays[0] == 0)
                    {
                        Events[1] = true;
                        Events[2] = true;
                    }
                    else
                        Delays[0]--;
                }

                // Events[2] is cleared inside, so the launch happens once while Events[1] stays
                // true.
                if (Events[1] && Events[2])
                {
                    ObjMgr.Create_Fighter(Randomize_Vector(SpawnAreaT3, 150));
                    // Indexes 0 and 1 address the first two entries of Ships; their speed is set
                    // right after each Create_Fighter call.
                    ObjMgr.Ships[0].Movement_Speed = 1.2f;
                    ObjMgr.Create_Fighter(Randomize_Vector(SpawnAreaT3, 150));
                    ObjMgr.Ships[1].Movement_Speed = 1.2f;
                    
                    Hud.Textbox_Add(2, "Fighters");
                    Events[2] = false;
                    Objectives[3].Shown = true;
                    // Starts the tutorial's video chain after the attack begins, and reveals the
                    // hidden Survive objective.
                    Events[eVideo_1] = true;
                }
            }

            #endregion
            #region Level 2

            else if (Level == 2) // The Dark Turret
            {
                // Objectives_Complete is set when video 4 ends, so the win comes one call after
                // that.
                if (Objectives_Complete) // Victory
                    Win_Level();

                // Losing every building only counts as a loss before the turret is complete.
                if (ObjMgr.No_Buildings_Left() && !Objectives[0].Complete) // Loss
                    Lose_Level();

                // Video 1 is shown with the large attack at about 292 seconds; video 2 follows
                // once it ends.
                if (Events[eVideo_1] && Hud.VideoDone) // First Find
                {
                    Hud.Show_Video(2);
                    Events[eVideo_1] = false;
                }

                // Here Events[eVideo_2] marks that the planet video has already played, so this
                // block runs only once after ePlanet_Destroyed is set.
                if (Events[eVideo_2] == false && Hud.VideoDone && Events[ePlanet_Destroyed]) // Planet Destoryed
                {
                    Hud.Show_Video(3);
                    Events[eVideo_2] = true;
                    Events[eVideo_3] = true;
                    Objectives[1].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                }

                if (Events[eVideo_3] && Hud.VideoDone) // Planet Destoryed
                {
                    Hud.Show_Video(4);
                    Events[eVideo_3] = false;
                    Events[eVideo_4] = true;
                }

                if (Events[eVideo_4] && Hud.VideoDone) // End Stage
                {
                    Lock_Controls = false;
                    Objectives_Complete = true;
                }

                if (ObjMgr.DarkTurret.Percent_Done >= 100 && !Objectives[0].Complete) // Objective 1
                {
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                }

                // The planet counts as destroyed once the turret has launched its projectiles and
                // none of them are left in ObjMgr.Cats.
                if (ObjMgr.DarkTurret.CatsLaunched && !Events[ePlanet_Destroyed] && ObjMgr.Cats.Count == 0) // Objective 2
                    Events[ePlanet_Destroyed] = true;

                // Attacks
                // Fighters
                int fighters = Get_Fighters_By_Difficulty(12, 10, 9);
                // Fighter count grows with time, for example Seconds 112 on Normal gives 11.
                bool CallAttack = false;
                // Attacks need more than 20 seconds, a finished cooldown and a Seconds value that
                // is a multiple of 30, 28 or 26, depending on difficulty.
                if (Seconds > 20 && SpawnDelay == 0)
                    CallAttack = Get_Flag_By_Difficulty(30, 28, 26);

                if (CallAttack)
                {
                    int Groups = 0;
                    // Groups is the number of groups the wave is split into. It is 1 before 50 s,
                    // 1..2 before 90 s, and 1..4 afterwards.
                    if (Seconds < 50)
                        Groups = 1;
                    else if (Seconds < 90)
                        Groups = Rand(1) + 1;
                    else
                        Groups = Rand(3) + 1;

                    // Worked split for 11 fighters: 2 groups gives 5 + 0..2 and 5; 3 groups gives
                    // 3 + 0..2, 3 + 0..2 and 3; 4 groups gives 3, 2 + 0..1, 2 + 0..1 and 2. Each
                    // group takes its own random spawn area.
                    if (Groups == 1)
                        Spawn_Fighters(fighters, Vector2.Zero, 0);
                    if (Groups == 2)
                    {
                        Spawn_Fighters((fighters / 2) + Rand(fighters / 5), Vector2.Zero, 0);
                        Spawn_Fighters(fighters / 2, Vector2.Zero, 0);
                    }
                    if (Groups == 3)
                    {
                        Spawn_Fighters((fighters / 3) + Rand(fighters / 5), Vector2.Zero, 0);
                        Spawn_Fighters((fighters / 3) + Rand(fighters / 4), Vector2.Zero, 0);
                        Spawn_Fighters(fighters / 3, Vector2.Zero, 0);
                    }
                    if (Groups == 4)
                    {
                        Spawn_Fighters(fighters / 3, Vector2.Zero, 0);
                        Spawn_Fighters((fighters / 4) + Rand(fighters / 7), Vector2.Zero, 0);
                        Spawn_Fighters((fighters / 4) + Rand(fighters / 6), Vector2.Zero, 0);
                        Spawn_Fighters(fighters / 4, Vector2.Zero, 0);
                    }
                    // Blocks further waves for the next 5 calls.
                    SpawnDelay = 5;
                }

                // Events[0] makes this large wave happen once: 20 to 22 fighters per group, one
                // group on Easy, two on Normal and three on Hard.
                if (Events[0] == false && Seconds > 292)
                {
                    Spawn_Fighters(20 + Rand(2), Vector2.Zero, 350);
                    if (!isEasy())
                    {
                        Spawn_Fighters(20 + Rand(2), Vector2.Zero, 350);
                        if (isHard())
                            Spawn_Fighters(20 + Rand(2), Vector2.Zero, 350);
                    }
                    Hud.Show_Video(1);
                    Events[0] = true;
                    Events[eVideo_1] = true;
                }
            }

            #endregion
            #region Level 3

            else if (Level == 3) // Gas Lounge
            {
                // Win and loss are tested before the gas check, so the win lands one call after
                // Objectives_Complete is set below.
                if (Objectives_Complete) // Victory
                    Win_Level();

                if (ObjMgr.No_Buildings_Left()) // Loss
                    Lose_Level();

                // Gas goal tracked in ExtraResource, with the fixed threshold 1000 and not the
                // objective's Amount.
                if (ExtraResource >= 1000 && !Objectives[0].Complete) // Objectives Complete
                {
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    Objectives_Complete = true;
                }

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(12, 10, 9);
                // Unlike level 2, no SpawnDelay is used, so attacks follow only the modulo
                // schedule.
                bool CallAttack = false;
                if (Seconds > 20)
                    CallAttack = Get_Flag_By_Difficulty(30, 28, 26);

                // Waves split into more groups as time passes. For example, at 168 seconds on
                // Normal, fighters is 16, so three groups of 5 + 0..2 each.
                if (CallAttack && Seconds < 60)
                    Spawn_Fighters(fighters, Vector2.Zero, 350);
                else if (CallAttack && Seconds < 120)
                {
                    Spawn_Fighters(fighters / 2 + Rand(1), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 2 + Rand(1), Vector2.Zero, 350);
                }
                else if (CallAttack && Seconds < 180)
                {
                    Spawn_Fighters(fighters / 3 + Rand(2), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 3 + Rand(2), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 3 + Rand(2), Vector2.Zero, 350);
                }
                else if (CallAttack && Seconds <= 240)
                {
                    Spawn_Fighters(fighters / 4 + Rand(2), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 4 + Rand(3), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 4 + Rand(2), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 4 + Rand(3), Vector2.Zero, 350);
                }
                else if (CallAttack && Seconds > 240)
                {
                    // Past 240 seconds the groups use halves, thirds, quarters and fifths of the
                    // count, so a wave totals a little more than the full count.
                    Spawn_Fighters(fighters / 2 + Rand(2), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 3 + Rand(3), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 4 + Rand(2), Vector2.Zero, 350);
                    Spawn_Fighters(fighters / 5 + Rand(3), Vector2.Zero, 350);
                }
            }

            #endregion
            #region Level 4

            else if (Level == 4) // Purple
            {
                // Check Victory Conditions
                if (!Objectives[0].Complete)
                {
                    // Before the objective is complete, losing every building is a loss.
                    if (ObjMgr.No_Buildings_Left()) // Loss
                        Lose_Level();
                }
                else
                {
                    // After the objective, the level is meant to end with the base destroyed:
                    // fewer than 5 active buildings starts video 15, and video 16 follows.
                    if (ObjMgr.Get_Num_Active_Buildings() < 5 && !Events[eVideo_15])
                    {
                        Hud.Show_Video(15);
                        Events[eVideo_15] = true;
                    }
                    if (Events[eVideo_15] && !Events[eVideo_16] && Hud.VideoDone)
                    {
                        Hud.Show_Video(16);
                        Events[eVideo_16] = true;
                    }

                    // The win is recorded only once every building is gone and video 16 has
                    // finished.
                    if (ObjMgr.No_Buildings_Left() && Events[eVideo_16] && Hud.VideoDone) // Win
                       Win_Level();
                }

                // Execute Videos
                if (!Events[eOn_Start]) // Start
                {
                    // Events[eOn_Start] makes the opening video play once, on the first call past
                    // 2 seconds.
                    Hud.Show_Video(1);
                    Events[eVideo_1] = true;
                    Events[eOn_Start] = true;
                }

                if (Events[eVideo_1] && Hud.VideoDone) // First Mineral
                {
                    Hud.Show_Video(2);
                    Events[eVideo_1] = false;
                    Events[eVideo_2] = true;
                }

                // Videos 3 and 4 each also need the player's minerals to reach a threshold: 500,
                // then 1000.
                if (Resources.Minerals >= 500 && Events[eVideo_2] && Hud.VideoDone) // 500 Minerals
                {
                    Hud.Show_Video(3);
                    Events[eVideo_2] = false;
                    Events[eVideo_3] = true;
                }

                if (Resources.Minerals >= 1000 && Events[eVideo_3] && Hud.VideoDone) // 1K Minerals
                {
                    Hud.Show_Video(4);
                    Events[eVideo_3] = false;
                    Events[eVideo_4] = true;
                }

                // Two bombers enter at the top-left corner point and the quarter-width point on
                // the top edge, together with video 5.
                if (Events[eVideo_4] && Hud.VideoDone) // 2 Bombers
                {
                    ObjMgr.Create_Bomber(SpawnAreaT1);
                    ObjMgr.Create_Bomber(SpawnAreaT2);

                    Hud.Show_Video(5);
                    Events[eVideo_4] = false;
                    Events[eVideo_5] = true;
                }

                // At 1500 minerals the game freezes combat and moves the camera for a cutscene;
                // Delays[1] = 100 starts the per-frame raider appearances in
                // Check_For_PerFrame_Events.
                if (Resources.Minerals >= 1500 && Events[eVideo_5] && Hud.VideoDone) // 1.5K Minerals
                {
                    Lock_Controls = true;
                    CeaseFire = true;
                    ObjMgr.Game_Cease_Fire();
                    ObjMgr.Update_PlayerPos(new Vector2(SpawnArea.X - 200, SpawnArea.Y - 200));

                    Hud.Show_Video(6);
                    Events[eVideo_5] = false;
                    Events[eVideo_6] = true;
                    Delays[1] = 100;
                }

                if (Events[eVideo_6] && Hud.VideoDone) // Renegade Non-Toid
                {
                    Hud.Show_Video(7);
                    Events[eVideo_6] = false;
                    Events[eVideo_7] = true;
                }

                if (Events[eVideo_7] && Hud.VideoDone) // Renegade Plant-Like
                {
                    Hud.Show_Video(8);
                    Events[eVideo_7] = false;
                    Events[eVideo_8] = true;
                }

                if (Events[eVideo_8] && Hud.VideoDone) // 3rd Sighting
                {
                    Hud.Show_Video(9);
                    Events[eVideo_8] = false;
                    Events[eVideo_9] = true;
                }

                if (Events[eVideo_9] && Hud.VideoDone) // Quarry Company
                {
                    Hud.Show_Video(10);
                    Events[eVideo_9] = false;
                    Events[eVideo_10] = true;
                }

                if (Events[eVideo_10] && Hud.VideoDone) // 6 Months Later
                {
                    Hud.Show_Video(11);
                    Events[eVideo_10] = false;
                    Events[eVideo_11] = true;
                }

                if (Events[eVideo_11] && Hud.VideoDone) // No Help Coming
                {
                    Hud.Show_Video(12);
                    Events[eVideo_11] = false;
                    Events[eVideo_12] = true;
                }

                if (Events[eVideo_12] && Hud.VideoDone) // Good Luck
                {
                    Hud.Show_Video(13);
                    Events[eVideo_12] = false;
                    Events[eVideo_13] = true;
                }

                if (Events[eVideo_13] && Hud.VideoDone) // War War War
                {
                    Hud.Show_Video(14);
                    Events[eVideo_13] = false;
                    Events[eVideo_14] = true;
                }

                // End of the cutscene chain: control and fire return, and objective 0 completes,
                // which switches the attacks below to the every-3-seconds mode.
                if (Events[eVideo_14] && Hud.VideoDone) // Once Again!
                {
                    Events[eVideo_14] = false;
                    Lock_Controls = false;
                    CeaseFire = false;
                    ObjMgr.Game_Resume_Fire();
                    Objectives[0].Complete = true;
                }

                // Attack Checks
                int fighters = Get_Fighters_By_Difficulty(11, 9, 8);
                bool CallAttack = false;

                // After the objective, an attack is called whenever Seconds is a multiple of 3 and
                // fewer than 250 ships exist; SpawnDelay is not checked in this mode.
                if (Objectives[0].Complete)
                {
                    if (ObjMgr.Ships.Count < 250)
                    {
                        if (Seconds % 3 == 0)
                            CallAttack = true;
                        else
                            CallAttack = false;
                    }
                }
                else
                {
                    // Before the objective, attacks need more than 20 seconds, zero cooldown, and
                    // a multiple of 32, 27 or 22.
                    if (Seconds > 20 && SpawnDelay == 0)
                        CallAttack = Get_Flag_By_Difficulty(32, 27, 22);
                }

                if (CallAttack)
                {
                    // Setting the cooldown here only holds back the pre-objective mode, which is
                    // the one that checks it.
                    SpawnDelay = 4;
                    // Example at 135 seconds on Normal: fighters is 15, so two groups of 5 + 0..3,
                    // a third group with a 1 in 3 chance, and bombers only while Events[eVideo_3]
                    // is set.
                    if (Seconds < 60)
                        Spawn_Fighters(fighters + 1, Vector2.Zero, 350);
                    else if (Seconds < 120)
                    {
                        Spawn_Fighters((fighters / 2) + Rand(2), Vector2.Zero, 350);
                        Spawn_Fighters((fighters / 2) + Rand(2), Vector2.Zero, 350);
                    }
                    else if (Seconds < 180)
                    {
                        Spawn_Fighters((fighters / 3) + Rand(3), Vector2.Zero, 350);
                        Spawn_Fighters((fighters / 3) + Rand(3), Vector2.Zero, 350);
                        // Rand(2) returns 0 to 2, so == 1 is a 1 in 3 chance; Rand(3) == 2 below
                        // is 1 in 4.
                        if (Rand(2) == 1)
                            Spawn_Fighters((fighters / 3) + Rand(3), Vector2.Zero, 350);
                        if (Events[eVideo_3] && Rand(2) == 1)
                            Spawn_Bombers(1 + Rand(2), Vector2.Zero, 350);
                    }
                    else if (Seconds < 240)
                    {
                        Spawn_Fighters((fighters / 4) + Rand(2), Vector2.Zero, 350);
                        Spawn_Fighters((fighters / 4) + Rand(3), Vector2.Zero, 350);
                        if (Rand(2) == 1)
                            Spawn_Fighters((fighters / 4) + Rand(2), Vector2.Zero, 350);
                        if (Rand(3) == 2)
                            Spawn_Fighters((fighters / 4) + Rand(3), Vector2.Zero, 350);

                        // Raider groups join the 180 to 240 second waves only after the objective
                        // is complete.
                        if (Objectives[0].Complete)
                            Spawn_Raiders(fighters / 4, 150 + fighters, 250, 500);
                    }
                    else if (Seconds > 240)
                    {
                        // Rand(1) == 1 is a coin flip, so each of these groups appears about half
                        // the time.
                        if (Rand(1) == 1)
                            Spawn_Fighters((fighters / 2) + Rand(2), Vector2.Zero, 350);
                        if (Rand(1) == 1)
                            Spawn_Fighters((fighters / 3) + Rand(3), Vector2.Zero, 350);
                        if (Rand(1) == 1)
                            Spawn_Fighters((fighters / 4) + Rand(2), Vector2.Zero, 350);
                        if (Rand(2) == 2)
                            Spawn_Fighters((fighters / 5) + Rand(3), Vector2.Zero, 350);

                        if (Events[eVideo_3] && Rand(1) == 1)
                            Spawn_Bombers(1 + Rand(4), Vector2.Zero, 350);

                        if (Objectives[0].Complete)
                            Spawn_Raiders(fighters / 4, 150 + fighters, 250, 500);
                    }
                }
            }
            #endregion
            #region Level 5

            else if (Level == 5) // Snakes
            {
                // Events[eVideo_1] only guards the welcome video here; it is not part of a chain.
                if (!Events[eVideo_1]) // Welcome
                {
                    Hud.Show_Video(1);
                    Events[eVideo_1] = true;
                }

                // Read once per call, so the conversions below all use the count from before this
                // call's changes.
                int MineralCt = ObjMgr.Minerals.Count;

                // The level is won by clearing every mineral while no enemy ships remain.
                if (MineralCt == 0 && ObjMgr.Ships.Count == 0 && !Objectives[0].Complete)
                {
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    // Trace: set to 3 here and reduced to 2 later in the same call; the next call
                    // reduces it to 1 and shows video 2, and the win follows when that video ends.
                    Delays[1] = 3;
                }

                if (Delays[1] > 0)
                {
                    Delays[1]--;
                    if (Delays[1] == 1 && !Events[eVideo_2])
                    {
                        Hud.Show_Video(2); // Win
                        Events[eVideo_2] = true;
                    }
                }

                // After the objective, building loss no longer matters; the level waits only for
                // video 2 to finish.
                if (!Objectives[0].Complete) // Check Victory Conditions
                {
                    if (ObjMgr.No_Buildings_Left()) // Loss
                        Lose_Level();
                }
                else
                {
                    if (Events[eVideo_2] && Hud.VideoDone) // Win
                    {
                        Events[eVideo_2] = false;
                        Win_Level();
                    }
                }

                // Minerals turn into fighters each call. Fewer than 12 left forces one, and
                // reaching 500, 800 or 1000 player minerals adds more depending on difficulty, up
                // to five per call on Hard.
                if (MineralCt < 12)
                    ObjMgr.Convert_Mineral_To_Fighter();

                if (Resources.Minerals >= 500)
                {
                    ObjMgr.Convert_Mineral_To_Fighter();
                    if (MineralCt < 25 && !isEasy())
                        ObjMgr.Convert_Mineral_To_Fighter();
                }

                if (!isEasy() && Resources.Minerals >= 800)
                    ObjMgr.Convert_Mineral_To_Fighter();

                if (isHard() && Resources.Minerals >= 1000)
                    ObjMgr.Convert_Mineral_To_Fighter();
            }

            #endregion
            #region Level 6

            else if (Level == 6) // Capture the Planet
            {
                // Win comes from the countdown in Objectives[1] setting Objectives_Complete.
                if (Objectives_Complete) // Victory
                    Win_Level();

                if (ObjMgr.No_Buildings_Left()) // Loss
                    Lose_Level();

                // xCurO keeps the defend-probe objective for the rest of this branch.
                xCurO = Objectives[1];
                // Every entry in Buildings is checked for type and distance without a liveness
                // test; any miner within 300 pixels of the planet completes objective 0 and starts
                // the countdown.
                if (!xCurO.Shown) // Build a Mining Platform Near Planet to Start
                {
                    for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                    {
                        xCurB = ObjMgr.Buildings[i];
                        if (xCurB.Type == Building_Type.Miner)
                        {
                            // Distance is measured from the building's Pos to PlanetPos.
                            if (Vector2.Distance(xCurB.Pos, ObjMgr.PlanetPos) < 300)
                            {
                                Objectives[0].Complete = true;
                                xCurO.Shown = true;
                            }
                        }
                    }
                }

                // Counts Amount down from 180 by one per call; at 0 it completes the objective and
                // the level.
                if (xCurO.Shown && !xCurO.Complete)
                {
                    if (xCurO.Amount > 0)
                        xCurO.Amount -= 1;
                    else
                    {
                        xCurO.Complete = true;
                        Objectives_Complete = true;
                    }

                    // 179 is the first value after the first decrement, so the video plays on the
                    // first counting call.
                    if (xCurO.Amount == 179)
                        Hud.Show_Video(1); // Choose Nearby Planet Video

                    // Launch Continuous Stream of Attack Waves
                    if (xCurO.Amount == 175)
                        Spawn_Raiders(5, 150, 250, 500);
                    // Scripted waves between 175 and 110 remaining; each fires only on the call
                    // where Amount equals its value.
                    if (xCurO.Amount == 170)
                        Spawn_Fighters(10, Get_Random_Spawn_Area(50), 200);
                    if (!isEasy() && xCurO.Amount == 165)
                        Spawn_Fighters(20, Get_Random_Spawn_Area(50), 300);
                    if (xCurO.Amount == 160)
                        Spawn_Bombers(2, Get_Random_Spawn_Area(50), 200);
                    if (xCurO.Amount == 155)
                        Spawn_Raiders(8, 200, 250, 500);

                    // Two fighter groups, each taking its own random spawn area.
                    if (xCurO.Amount == 130)
                    {
                        Spawn_Fighters(10, Get_Random_Spawn_Area(50), 200);
                        Spawn_Fighters(10, Get_Random_Spawn_Area(50), 200);
                    }
                    if (xCurO.Amount == 115)
                    {
                        Spawn_Fighters(15, Get_Random_Spawn_Area(50), 200);
                        Spawn_Bombers(4, Get_Random_Spawn_Area(50), 500);
                    }

                    if (xCurO.Amount == 110)
                    {
                        Spawn_Raiders(7, 250, 500, 800);
                        Spawn_Raiders(7, 250, 500, 800);
                    }

                    // Fireworks
                    bool CallFighters = false, CallBombers = false, CallRaiders = false;
                    // The divisors set how often each enemy type recurs as Amount falls; for
                    // example, on Normal at Amount 84, 84 % 4 == 0 calls fighters, and raiders (84
                    // % 7 == 0) are skipped because they need Amount below 80.
                    if (isEasy())
                    {
                        CallFighters = xCurO.Amount % 6 == 0;
                        CallBombers = xCurO.Amount % 15 == 0;
                        CallRaiders = xCurO.Amount % 12 == 0;
                    }
                    else if (isNormal())
                    {
                        CallFighters = xCurO.Amount % 4 == 0;
                        CallBombers = xCurO.Amount % 9 == 0;
                        CallRaiders = xCurO.Amount % 7 == 0;
                    }
                    else if (isHard())
                    {
                        CallFighters = xCurO.Amount % 3 == 0;
                        CallBombers = xCurO.Amount % 7 == 0;
                        CallRaiders = xCurO.Amount % 5 == 0;
                    }

                    // Fighters start below 100 remaining, raiders below 80 and bombers below 60,
                    // so the pressure rises toward the end.
                    if (xCurO.Amount < 100)
                    {
                        if (CallFighters) // Spawn Fighters
                        {
                            Vector2 thePos = Get_Random_Spawn_Area(0);
                            // 3 to 10 fighters, all near one spawn point with 0 to 250 pixels of
                            // scatter.
                            for (int i = Rand(7) + 3; i > 0; i--)
                                ObjMgr.Create_Fighter(Randomize_Vector(thePos, 250));
                        }
                    }

                    if (xCurO.Amount < 80)
                    {
                        if (CallRaiders) // Spawn Random Raiders
                            Spawn_Raiders(Rand(3) + 3, 250, 500, 800);
                    }

                    if (xCurO.Amount < 60)
                    {
                        if (CallBombers) // Spawn Bombers
                            Spawn_Bombers(Rand(3) + 2, Get_Random_Spawn_Area(250), 300);
                    }
                }
            }

            #endregion
            #region Level 7

            else if (Level == 7) // Mars
            {
                // Objectives_Complete is set when video 1 finishes after the planet falls.
                if (Objectives_Complete)
                    Win_Level();

                if (ObjMgr.No_Buildings_Left())
                    Lose_Level();

                // Shows the destruction video and completes objective 1 once, guarded by the
                // objective's own Complete flag.
                if (Events[ePlanet_Destroyed] && !Objectives[1].Complete)
                {
                    Hud.Show_Video(1);
                    Events[eVideo_1] = true;
                    Objectives[1].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                }

                if (Events[eVideo_1] && Hud.VideoDone)
                {
                    Objectives_Complete = true;
                }

                // Objective 0 completes at 100% charge, and waves stop from then on.
                if (ObjMgr.DarkTurret.Percent_Done >= 100 && !Objectives[0].Complete) // Objective 1
                {
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                }

                // Waves
                int fighters = Get_Fighters_By_Difficulty(11, 9, 7);
                // Attacks come on multiples of 15, 12 or 10 seconds and grow with fighters, which
                // is Seconds divided by 11, 9 or 7.
                bool CallAttack = Get_Flag_By_Difficulty(15, 12, 10);

                if (CallAttack && Seconds > 15 && !Objectives[0].Complete)
                {
                    // Rand(4) gives 0 to 4, each equally likely: fighters on 0 or 1, raiders on 2,
                    // bombers on 3, mixed on 4.
                    int rand = Rand(4);

                    if (rand == 0 || rand == 1)
                        Spawn_Fighters(5 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 2)
                        Spawn_Raiders(2 + fighters / 2, 150, 350, 800);

                    // On Easy the bomber count uses fighters / 10 instead of / 4; for example,
                    // fighters 9 gives 1 bomber on Easy but 3 on Normal.
                    if (rand == 3)
                    {
                        if (isEasy())
                            Spawn_Bombers(1 + fighters / 10, Get_Random_Spawn_Area(150), 200 + Seconds);
                        else
                            Spawn_Bombers(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }

                    if (rand == 4)
                    {
                        Spawn_Fighters(2 + fighters / 2, Get_Random_Spawn_Area(150), 200 + Seconds);
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                }
            }

            #endregion
            #region Level 8

            else if (Level == 8) // Destroyer
            {
                // The win is set per frame in Check_For_PerFrame_Events once the retargeted turret
                // finishes.
                if (Objectives_Complete)
                    Win_Level();

                if (ObjMgr.No_Buildings_Left()) // Loss
                    Lose_Level();

                // Events[200] makes the first video play once, even after Events[eVideo_1] is
                // cleared again by the chain.
                if (!Events[eVideo_1] && !Events[200]) // First Time
                {
                    Hud.Show_Video(1);
                    Events[200] = true;
                    Events[eVideo_1] = true;
                }

                if (Events[eVideo_1] && Hud.VideoDone) // Appears to be a Civilian Ship
                {
                    Hud.Show_Video(2);
                    Events[eVideo_1] = false;
                    Events[eVideo_2] = true;
                }

                // The third video also waits for 33% turret charge.
                if (Events[eVideo_2] && ObjMgr.DarkTurret.Percent_Done >= 33 && Hud.VideoDone) // Gas Pipeline
                {
                    Hud.Show_Video(3);
                    Events[eVideo_2] = false;
                    Events[eVideo_3] = true;
                }

                if (Events[eVideo_3] && Hud.VideoDone) // Boosting
                {
                    Hud.Show_Video(4);
                    Events[eVideo_3] = false;
                    Events[eVideo_4] = true;
                }

                if (Events[eVideo_4] && Hud.VideoDone) // Captain admits listening
                {
                    Hud.Show_Video(5);
                    Events[eVideo_4] = false;
                    Events[eVideo_5] = true;
                }

                if (Events[eVideo_5] && Hud.VideoDone) // Journey Video
                {
                    Hud.Show_Video(6);
                    Events[eVideo_5] = false;
                    Events[eVideo_6] = true;
                }

                // Destroying the planet completes objective 0 and starts a 5-call countdown in
                // Delays[0].
                if (Events[ePlanet_Destroyed] && !Objectives[0].Complete) // Objective 1
                {
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    Delays[0] = 5;
                }

                if (Delays[0] > 0) // Move to Destroyer
                {
                    Delays[0]--;
                    // Trace: 5 becomes 4, then 3, then 2, and at 2 the camera centres on
                    // DestroyerPos by subtracting half the HUD's view size; the next call reaches
                    // 1 and shows video 7.
                    if (Delays[0] == 2)
                        ObjMgr.Update_PlayerPos(new Vector2(ObjMgr.DestroyerPos.X - Hud.ViewWidth / 2, ObjMgr.DestroyerPos.Y - Hud.ViewHeight / 2));
                    if (Delays[0] == 1)
                    {
                        Hud.Show_Video(7);
                        Events[eVideo_7] = true;
                    }
                }

                if (Events[eVideo_7] && Hud.VideoDone) // Huge Ship
                {
                    Hud.Show_Video(8);
                    Events[eVideo_7] = false;
                    Events[eVideo_8] = true;
                }

                if (Events[eVideo_8] && Hud.VideoDone) // Kill the Destroyer
                {
                    // Centres the camera on the dark turret, using the same half-view subtraction.
                    ObjMgr.Update_PlayerPos(new Vector2(ObjMgr.DarkTurret.Pos.X - Hud.ViewWidth / 2, ObjMgr.DarkTurret.Pos.Y - Hud.ViewHeight / 2));
                    // Points the turret at the destroyer and clears its Fired and Finished flags
                    // so it can fire a second time.
                    ObjMgr.DarkTurret.Target = ObjMgr.DestroyerPos;
                    ObjMgr.DarkTurret.Fired = false;
                    ObjMgr.DarkTurret.Finished = false;
                    // Clears flags at index 110 and eDarkTurret_Finished before the second shot.
                    Events[110] = false;
                    Events[eDarkTurret_Finished] = false;
                    Events[eVideo_8] = false;
                    // Events[111] arms the completion test in Check_For_PerFrame_Events.
                    Events[111] = true;
                }

                // Attacks
                if (Seconds > 15 && !Objectives[0].Complete)
                {
                    // Waves need more than 15 seconds and stop once the planet is destroyed.
                    if (ObjMgr.DarkTurret.Percent_Done >= 33)
                    {
                        int fighters = Get_Fighters_By_Difficulty(11, 9, 7);
                        // rand is 0 to 26, 22 or 18, and only 0 to 3 spawn anything, so on Normal
                        // a wave comes on about 4 of every 23 calls.
                        int rand = Get_Result_By_Difficulty(26, 22, 18);
                        if (rand == 0 || rand == 1)
                            Spawn_Fighters(5 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                        if (rand == 2)
                            Spawn_Raiders((2 + fighters / 2), 150, 250, 750);

                        if (rand == 3)
                            Spawn_Bombers(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    else
                    {
                        // Before 33% charge, fighters come only from bottom point B5. For example,
                        // on Normal at 70 seconds, 70 % 7 == 0 gives 3 + 4 + 0..4 fighters.
                        if (isEasy())
                        {
                            if (Seconds % 9 == 0)
                                Spawn_Fighters(3 + Seconds / 20 + Rand(3), SpawnAreaB5, 200 + Seconds);
                        }
                        else if (isNormal())
                        {
                            if (Seconds % 7 == 0)
                                Spawn_Fighters(3 + Seconds / 17 + Rand(4), SpawnAreaB5, 200 + Seconds);
                        }
                        else if (isHard())
                        {
                            if (Seconds % 5 == 0)
                                Spawn_Fighters(3 + Seconds / 14 + Rand(5), SpawnAreaB5, 200 + Seconds);
                        }
                    }
                }
            }

            #endregion
            #region Level 9

            else if (Level == 9) // Found the Rodents
            {
                // Objectives_Complete is set after the hiding video ends.
                if (Objectives_Complete)
                    Win_Level();

                if (ObjMgr.No_Buildings_Left())
                    Lose_Level();

                // Objective 1 is the 180-call countdown; it only counts while shown.
                xCurO = Objectives[1];
                if (xCurO.Shown && !xCurO.Complete)
                {
                    if (xCurO.Amount > 0)
                        xCurO.Amount -= 1;
                    if (xCurO.Amount == 0)
                        xCurO.Complete = true;
                }

                // Events[eVideo_1] is set at 15 seconds and cleared here, so the hiding video and
                // completion run once when the countdown reaches zero.
                if (xCurO.Amount == 0 && Events[eVideo_1])
                {
                    Hud.Show_Video(2); // Hiding
                    Objectives[1].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    Events[eVideo_2] = true;
                    Events[eVideo_1] = false;
                }

                if (Events[eVideo_2] && Hud.VideoDone)
                {
                    Events[eVideo_2] = false;
                    Objectives_Complete = true;
                }

                // Events[1] and Events[2] make the 8-second and 15-second cruiser pairs happen
                // once each; both pairs enter at right-edge points R3 and R4.
                if (Seconds > 8 && !Events[1]) // Spawn Initial Cruisers
                {
                    Hud.Textbox_Add(2, "Cruisers");
                    ObjMgr.Create_Cruiser(SpawnAreaR3, Ship_Type.Cruiser_Sm);
                    ObjMgr.Create_Cruiser(SpawnAreaR4, Ship_Type.Cruiser_Sm);

                    Events[1] = true;
                }

                // At 15 seconds objective 0 completes and the countdown objective appears, which
                // starts the counting above.
                if (Seconds > 15 && !Events[2]) // Spawn Initial Cruisers
                {
                    Hud.Textbox_Add(2, "Cruisers");
                    ObjMgr.Create_Cruiser(SpawnAreaR3, Ship_Type.Cruiser_Sm);
                    ObjMgr.Create_Cruiser(SpawnAreaR4, Ship_Type.Cruiser_Sm);

                    Events[2] = true;
                    Hud.Show_Video(1);
                    Events[eVideo_1] = true;
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    Objectives[1].Shown = true;
                }

                // Between 21 and 160 seconds a cruiser pair enters every 20 seconds.
                if (Seconds < 161 && Seconds > 20) // Launch Cruiser Attacks
                {
                    if (Seconds % 20 == 0)
                    {
                        Hud.Textbox_Add(2, "Cruisers");
                        ObjMgr.Create_Cruiser(SpawnAreaR3, Ship_Type.Cruiser_Sm);
                        ObjMgr.Create_Cruiser(SpawnAreaR4, Ship_Type.Cruiser_Sm);
                    }

                    // Example on Normal at 90 seconds: fighters is 90 / 15 = 6, and 90 % 18 == 0,
                    // so 8 fighters spawn.
                    int fighters = Get_Fighters_By_Difficulty(20, 15, 10);
                    if (isEasy() && Seconds % 22 == 0)
                        Spawn_Fighters(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);
                    if (isNormal() && Seconds % 18 == 0)
                        Spawn_Fighters(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);
                    if (isHard() && Seconds % 15 == 0)
                        Spawn_Fighters(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);
                }

                // Each wave here fires only on the call whose Seconds equals that value.
                if (Seconds == 125)
                {
                    Hud.Textbox_Add(2, "Bombers");
                    ObjMgr.Create_Bomber(SpawnAreaT3);
                    ObjMgr.Create_Bomber(SpawnAreaB4);

                    if (isHard())
                    {
                        Hud.Textbox_Add(2, "Bombers");
                        ObjMgr.Create_Bomber(SpawnAreaL4);
                        ObjMgr.Create_Bomber(SpawnAreaL3);
                    }
                }

                // Four cruisers along the left edge, and Textbox_Add reports 4.
                if (Seconds == 165)
                {
                    Hud.Textbox_Add(4, "Cruisers");
                    ObjMgr.Create_Cruiser(SpawnAreaL2, Ship_Type.Cruiser_Sm);
                    ObjMgr.Create_Cruiser(SpawnAreaL3, Ship_Type.Cruiser_Sm);
                    ObjMgr.Create_Cruiser(SpawnAreaL4, Ship_Type.Cruiser_Sm);
                    ObjMgr.Create_Cruiser(SpawnAreaL5, Ship_Type.Cruiser_Sm);
                }
            }

            #endregion
            #region Level 10

            else if (Level == 10) // Something Else
            {
                // The win lands one call after the mineral goal sets Objectives_Complete.
                if (Objectives_Complete == true) // Victory
                    Win_Level();

                if (ObjMgr.No_Buildings_Left()) // Loss
                    Lose_Level();

                // Amount is the difficulty-dependent goal chosen in Start_Level: 2500, 3500 or
                // 5000.
                if (Resources.Minerals >= Objectives[0].Amount && !Objectives[0].Complete)
                {
                    Hud.Textbox_Add(0, "Objective Complete");
                    Objectives[0].Complete = true;
                    Objectives_Complete = true;
                }

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(20, 15, 10);
                // Attacks on multiples of 22, 18 or 15 seconds; before 60 seconds they are
                // fighters only.
                bool CallAttack = Get_Flag_By_Difficulty(22, 18, 15);

                if (CallAttack && Seconds < 60)
                    Spawn_Fighters(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);
                else if (CallAttack)
                {
                    // Rand(6) gives 0 to 6; 0 and 1 both give fighters, so fighters come up twice
                    // as often as any other single option.
                    int rand = Rand(6);

                    if (rand == 0 || rand == 1)
                        Spawn_Fighters(3 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 2)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    // Two identical raider calls pick their own ring positions, so value 3 sends
                    // two separate raider groups.
                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);
                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    if (rand == 4)
                        Spawn_Bombers(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 5)
                    {
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    if (rand == 6)
                        Spawn_Cruisers(2, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                }
            }

            #endregion
            #region Level 11

            else if (Level == 11) // Phorak
            {
                if (Objectives_Complete == true) // Victory
                    Win_Level();

                if (ObjMgr.No_Buildings_Left()) // Loss
                    Lose_Level();

                // Counts Amount down from 200 by one per call; reaching 0 wins the level.
                xCurO = Objectives[0];
                if (!xCurO.Complete)
                {
                    // Testing <= 0 before decrementing means completion happens on the call after
                    // Amount reaches 0.
                    if (xCurO.Amount <= 0)
                    {
                        xCurO.Complete = true;
                        Objectives_Complete = true;
                    }
                    else
                        xCurO.Amount -= 1;
                }

                // Fires only on the call where Seconds is exactly 60.
                if (Seconds == 60)
                    Hud.Show_Video(1);

                // Intervals 3, 2 and 1: on Hard every call spawns kamikazes.
                bool CallAttack = Get_Flag_By_Difficulty(3, 2, 1);
                // Kamikazes stop once 15 or fewer steps remain, and their number per call grows
                // from 1 to 4 past 60, 120 and 155 seconds.
                if (CallAttack && xCurO.Amount > 15)
                {
                    ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                    if (Seconds > 60)
                        ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                    if (Seconds > 120)
                        ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                    if (Seconds > 155)
                        ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                }
            }

            #endregion
            #region Level 12

            else if (Level == 12) // Zenith
            {
                if (Objectives_Complete == true) // Victory
                    Win_Level();

                if (ObjMgr.No_Buildings_Left()) // Loss
                    Lose_Level();

                // The video chain starts at exactly 20 seconds; the second video also sends 3
                // kamikazes on Easy or 8 otherwise.
                if (Seconds == 20)
                {
                    Hud.Show_Video(1);
                    Events[eVideo_1] = true;
                }

                if (Events[eVideo_1] && Hud.VideoDone)
                {
                    Hud.Show_Video(2);
                    Events[eVideo_1] = false;
                    Events[eVideo_2] = true;
                    if (isEasy())
                        Spawn_Kamikazes(3, Get_Random_Spawn_Area(150), 200 + Seconds);
                    else
                        Spawn_Kamikazes(8, Get_Random_Spawn_Area(150), 200 + Seconds);
                }

                if (Events[eVideo_2] && Hud.VideoDone)
                {
                    Hud.Show_Video(3);
                    Events[eVideo_2] = false;
                    Events[eVideo_3] = true;
                }

                if (Events[eVideo_3] && Hud.VideoDone)
                {
                    Hud.Show_Video(4);
                    Events[eVideo_3] = false;
                    Events[eVideo_4] = true;
                }

                // The same countdown pattern as level 11, starting from 301.
                xCurO = Objectives[0];
                if (!xCurO.Complete)
                {
                    if (xCurO.Amount <= 0)
                    {
                        xCurO.Complete = true;
                        Objectives_Complete = true;
                    }
                    else
                        xCurO.Amount -= 1;
                }

                // Cruiser squads at fixed times: 10 seconds on all difficulties, then 60 on Easy,
                // or 50 and 90 otherwise.
                if (Seconds == 10)
                    Create_Cruiser_Squad();
                if (!isEasy() && Seconds == 50)
                    Create_Cruiser_Squad();
                if (isEasy() && Seconds == 60)
                    Create_Cruiser_Squad();
                if (!isEasy() && Seconds == 90)
                    Create_Cruiser_Squad();

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(20, 15, 10);
                // The same attack schedule and fighter scaling as level 10.
                bool CallAttack = Get_Flag_By_Difficulty(22, 18, 15);

                if (CallAttack)
                {
                    // rand is 0 to 6 inclusive; 0 and 1 both give fighters, so fighters come up
                    // twice as often as any other single option.
                    int rand = Rand(6);

                    if (rand == 0 || rand == 1)
                        Spawn_Fighters(3 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 2)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);
                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    if (rand == 4)
                        Spawn_Bombers(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 5)
                    {
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    if (rand == 6)
                        Spawn_Cruisers(2, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                    if (rand == 7)
                        Spawn_Kamikazes(1 + fighters / 2, Get_Random_Spawn_Area(150), 200 + Seconds);
                    if (rand == 8)
                    {
                        Spawn_Raiders(fighters / 3, 150, 400, 800);
                        Spawn_Kamikazes(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                }
            }

            #endregion
            #region Level 13

            else if (Level == 13) // Scilium
            {
                if (Objectives_Complete == true) // Victory
                    Win_Level();

                // Losing every building is only a loss while at least one goal is still open.
                if (ObjMgr.No_Buildings_Left()) // Loss
                    if (!Objectives[0].Complete || !Objectives[1].Complete)
                        Lose_Level();

                // Each goal completes independently when its resource reaches its Amount: minerals
                // for objective 0, ExtraResource for objective 1.
                xCurO = Objectives[0];
                if (!xCurO.Complete)
                    if (Resources.Minerals >= xCurO.Amount)
                    {
                        Hud.Textbox_Add(0, "Objective Complete");
                        xCurO.Complete = true;
                    }

                xCurO = Objectives[1];
                if (!xCurO.Complete)
                    if (ExtraResource >= xCurO.Amount)
                    {
                        Hud.Textbox_Add(0, "Objective Complete");
                        xCurO.Complete = true;
                    }

                // Objectives_Complete is set in the same call as the second goal; the win follows
                // on the next call.
                if (Objectives[0].Complete && Objectives[1].Complete)
                    Objectives_Complete = true;

                // Plays the video once, on the first call past 10 seconds.
                if (Seconds > 10 && !Events[eVideo_1])
                {
                    Hud.Show_Video(1);
                    Events[eVideo_1] = true;
                }

                // Large cruisers at 10, 100 and 200 seconds: 1 on Easy, 2 on Normal, 3 on Hard,
                // each at its own random spawn area.
                if (Seconds == 10 || Seconds == 100 || Seconds == 200)
                {
                    Hud.Textbox_Add(1, "Large Cruisers");
                    ObjMgr.Create_Cruiser(Get_Random_Spawn_Area(150), Ship_Type.Cruiser_Lg);
                    if (isNormal())
                    {
                        ObjMgr.Create_Cruiser(Get_Random_Spawn_Area(150), Ship_Type.Cruiser_Lg);
                    }
                    if (isHard())
                    {
                        ObjMgr.Create_Cruiser(Get_Random_Spawn_Area(150), Ship_Type.Cruiser_Lg);
                        ObjMgr.Create_Cruiser(Get_Random_Spawn_Area(150), Ship_Type.Cruiser_Lg);
                    }
                }

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(20, 15, 10);
                bool CallAttack = Get_Flag_By_Difficulty(22, 18, 15);

                if (CallAttack)
                {
                    // Rand(9) gives 0 to 9; 0 and 1 give fighters, and 3 sends two raider groups.
                    int rand = Rand(9);

                    if (rand == 0 || rand == 1)
                        Spawn_Fighters(3 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 2)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);
                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    if (rand == 4)
                        Spawn_Bombers(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 5)
                    {
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    if (rand == 6)
                        Spawn_Cruisers(2, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                    if (rand == 7)
                        Spawn_Kamikazes(1 + fighters / 2, Get_Random_Spawn_Area(150), 200 + Seconds);
                    if (rand == 8)
                    {
                        Spawn_Raiders(fighters / 3, 150, 400, 800);
                        Spawn_Kamikazes(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    // 1 + fighters / 90 stays at 1 until fighters reaches 90, which is 900 seconds
                    // on Hard.
                    if (rand == 9)
                        Spawn_Cruisers(1 + fighters / 90, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Lg);
                }
            }

            #endregion
            #region Level 14

            else if (Level == 14) // The Core
            {
                if (Objectives_Complete == true) // Victory
                    Win_Level();

                // A loss only counts before the turret is complete.
                if (ObjMgr.No_Buildings_Left() && !Objectives[0].Complete) // Loss
                    Lose_Level();

                // Video 1 and objective 0 at full charge; objective 1 and the level win follow
                // once the video ends.
                if (ObjMgr.DarkTurret.Percent_Done >= 100 && !Objectives[0].Complete)
                {
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    Hud.Show_Video(1); // Portal has Closed!
                }

                // Runs on the first call where the video is done; Objectives[1].Complete stops it
                // from repeating.
                if (Objectives[0].Complete && !Objectives[1].Complete && Hud.VideoDone)
                {
                    Objectives[1].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    Objectives_Complete = true;
                }

                // One carrier on the call where Seconds is exactly 10.
                if (Seconds == 10) // Spawn Carrier
                    Spawn_Carriers(1, Get_Random_Spawn_Area(150), 200);

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(18, 12, 8);
                // Intervals 12, 8 and 7 seconds, with fighters as Seconds divided by 18, 12 or 8.
                bool CallAttack = Get_Flag_By_Difficulty(12, 8, 7);

                if (CallAttack)
                {
                    // Rand(10) gives 0 to 10; values 9 and 10 add large cruisers and carriers on
                    // top of level 13's options.
                    int rand = Rand(10);

                    if (rand == 0 || rand == 1)
                        Spawn_Fighters(3 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 2)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);
                    if (rand == 3)
                        Spawn_Raiders(fighters, 150, 400, 800);

                    if (rand == 4)
                        Spawn_Bombers(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 5)
                    {
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                        Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    if (rand == 6)
                        Spawn_Cruisers(2, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                    if (rand == 7)
                        Spawn_Kamikazes(1 + fighters / 2, Get_Random_Spawn_Area(150), 200 + Seconds);
                    if (rand == 8)
                    {
                        Spawn_Raiders(fighters / 3, 150, 400, 800);
                        Spawn_Kamikazes(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    if (rand == 9)
                        Spawn_Cruisers(1 + fighters / 90, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Lg);
                    if (rand == 10)
                        Spawn_Carriers(1, Get_Random_Spawn_Area(150), 200);
                }
            }

            #endregion
            #region Level 15

            else if (Level == 15) // Tackle Box
            {
                if (Objectives_Complete == true) // Victory
                    Win_Level();

                if (ObjMgr.No_Buildings_Left() && !Objectives[0].Complete) // Loss
                    Lose_Level();

                // Counts Amount down from 300; when it is already 0 the objective and the level
                // complete.
                xCurO = Objectives[0];
                if (!xCurO.Complete)
                    if (xCurO.Amount > 0)
                        xCurO.Amount -= 1;
                    else
                    {
                        xCurO.Amount = 0;
                        xCurO.Complete = true;
                        Objectives_Complete = true;
                    }

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(11, 9, 7);

                // Steady fighter groups every 12, 8 or 6 seconds, apart from the random events
                // below.
                if (isEasy() && Seconds % 12 == 0)
                    Spawn_Fighters(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);
                if (isNormal() && Seconds % 8 == 0)
                    Spawn_Fighters(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);
                if (isHard() && Seconds % 6 == 0)
                    Spawn_Fighters(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                // One roll per call, from 0 to 125, 70 or 45; only 0 to 5 cause an event, so each
                // is rarer on Easy.
                int rand = Get_Result_By_Difficulty(125, 70, 45);

                if (rand == 0)
                    Spawn_Kamikazes(2 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                // fighters / 4 small cruisers, one per random spawn area, reported in one text
                // line; nothing spawns while that quotient is 0.
                if (rand == 1)
                {
                    int cruisers = fighters / 4;
                    if (cruisers > 0)
                    {
                        Hud.Textbox_Add(cruisers, "Cruisers");
                        for (int i = 0; i < cruisers; i++)
                        {
                            ObjMgr.Create_Cruiser(Get_Random_Spawn_Area(150), Ship_Type.Cruiser_Sm);
                        }
                    }
                }

                if (rand == 2)
                    Spawn_Raiders(2 + fighters / 2, 150, 250, 750);

                if (rand == 3)
                    Spawn_Bombers(1 + fighters / 4, Get_Random_Spawn_Area(150), 200 + Seconds);

                if (rand == 4)
                {
                    Spawn_Cruisers(1, Get_Random_Spawn_Area(150), 200, Ship_Type.Cruiser_Lg);
                    if (!isEasy())
                        Spawn_Cruisers(1, Get_Random_Spawn_Area(150), 200, Ship_Type.Cruiser_Lg);
                }

                // Cruiser squads need more than 60 seconds in this level.
                if (rand == 5 && Seconds > 60)
                    Create_Cruiser_Squad();
            }

            #endregion
            #region Level 16

            else if (Level == 16) // Return to the Dark Turret and Destroy the Core
            {
                if (Objectives_Complete == true) // Victory
                    Win_Level();

                if (ObjMgr.No_Buildings_Left() && !Objectives[0].Complete) // Loss
                    Lose_Level();

                // Above 99% charge, combat is frozen through ObjMgr and CeaseFire stays set.
                if (ObjMgr.DarkTurret.Percent_Done > 99)
                {
                    CeaseFire = true;
                    ObjMgr.Game_Cease_Fire();
                }

                // At 100%, objective 0 completes and video 9 starts the ending. Video 10 and a
                // sound follow, and Check_For_PerFrame_Events sets Events[999] once video 10 ends.
                if (ObjMgr.DarkTurret.Percent_Done >= 100 && !Objectives[0].Complete)
                {
                    Objectives[0].Complete = true;
                    Hud.Textbox_Add(0, "Objective Complete");
                    Hud.Show_Video(9); // The End Is Right
                    Events[eVideo_9] = true;
                }

                // Events[eVideo_10] stays set after this, for the per-frame check.
                if (Events[eVideo_9] && Hud.VideoDone)
                {
                    Hud.Show_Video(10);
                    ObjMgr.Sound_Imp_Play(ObjMgr.Snd_OhhShit, 0.7f);
                    Events[eVideo_9] = false;
                    Events[eVideo_10] = true;
                }

                // The intro chain starts at exactly 5 seconds; videos 2 and 3 follow as each one
                // ends.
                if (Seconds == 5) // Intro
                {
                    Hud.Show_Video(1);
                    Events[eVideo_1] = true;
                }

                if (Events[eVideo_1] && Hud.VideoDone) // Stupid Rascal
                {
                    Hud.Show_Video(2);
                    Events[eVideo_1] = false;
                    Events[eVideo_2] = true;
                }

                if (Events[eVideo_2] && Hud.VideoDone) // Remember Me
                {
                    Hud.Show_Video(3);
                    Events[eVideo_2] = false;
                    Events[eVideo_3] = true;
                }

                // Video 4 also waits for 40% charge, which pauses the chain until then.
                if (Events[eVideo_3] && Hud.VideoDone && ObjMgr.DarkTurret.Percent_Done >= 40) // Computer is Done
                {
                    Hud.Show_Video(4);
                    Events[eVideo_3] = false;
                    Events[eVideo_4] = true;
                }

                if (Events[eVideo_4] && Hud.VideoDone) // Cyberdine
                {
                    Hud.Show_Video(5);
                    Events[eVideo_4] = false;
                    Events[eVideo_5] = true;
                }

                if (Events[eVideo_5] && Hud.VideoDone) // Sky Net
                {
                    Hud.Show_Video(6);
                    Events[eVideo_5] = false;
                    Events[eVideo_6] = true;
                }

                if (Events[eVideo_6] && Hud.VideoDone) // You are to be Impressed
                {
                    Hud.Show_Video(7);
                    Events[eVideo_6] = false;
                    Events[eVideo_7] = true;
                }

                if (Events[eVideo_7] && Hud.VideoDone) // Laaaaunch
                {
                    Hud.Show_Video(8);
                    Events[eVideo_7] = false;
                    Events[eVideo_8] = true;
                }

                // From 50% charge until completion, every call sends kamikazes: 1 on Easy, 2 on
                // Normal, 3 on Hard.
                if (ObjMgr.DarkTurret.Percent_Done >= 50 && !Objectives[0].Complete) // Kamikaze Launches
                {
                    ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                    if (isNormal())
                        ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                    if (isHard())
                    {
                        ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                        ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                    }
                }

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(20, 15, 12);
                // Intervals 15, 10 and 8 seconds, and nothing before 15 seconds.
                bool CallAttack = Get_Flag_By_Difficulty(15, 10, 8);

                if (CallAttack && Seconds > 15)
                {
                    int rand = Rand(10);

                    if (rand == 0 || rand == 1)
                        Spawn_Fighters(3 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                    if (rand == 2)
                        Spawn_Raiders(2 + fighters, 150, 400, 800);

                    if (rand == 3)
                    {
                        Spawn_Raiders(1 + fighters / 2, 150, 400, 800);
                        Spawn_Raiders(1 + fighters / 2, 150, 400, 800);
                    }

                    // Bombers (4, 5) and carriers (9) are only possible after 75 seconds; before
                    // that, those rolls spawn nothing.
                    if (Seconds > 75) // Nothing until after 75 seconds
                    {
                        if (rand == 4)
                            Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);

                        if (rand == 5)
                        {
                            Spawn_Bombers(1 + fighters / 8, Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Bombers(1 + fighters / 8, Get_Random_Spawn_Area(150), 200 + Seconds);
                        }

                        if (rand == 9)
                        {
                            Spawn_Carriers(1, Get_Random_Spawn_Area(50), 250);
                            if (isHard())
                                Spawn_Carriers(1, Get_Random_Spawn_Area(50), 250);
                        }
                    }

                    // Small-cruiser groups grow with fighters; for example, fighters 14 gives 2 +
                    // 2 cruisers for value 6.
                    if (rand == 6)
                        Spawn_Cruisers(2 + fighters / 7, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);

                    if (rand == 7)
                    {
                        Spawn_Cruisers(1 + fighters / 10, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                        Spawn_Cruisers(1 + fighters / 10, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                    }

                    // One squad, plus a second one after 60 seconds on Normal or Hard.
                    if (rand == 8)
                    {
                        Create_Cruiser_Squad();

                        if (!isEasy() && Seconds > 60)
                            Create_Cruiser_Squad();
                    }

                    if (rand == 10)
                        Spawn_Kamikazes(2 + fighters / 2, Get_Random_Spawn_Area(150), 200 + Seconds);
                }
            }

            #endregion

            #region Special Levels

            // Survival has no win condition in this branch; it only ends with a loss.
            if (Level == 98) // Survival
            {
                if (Seconds > 2) // Check Loss
                    if (ObjMgr.No_Buildings_Left())
                        Lose_Level();

                // Attacks
                int fighters = Get_Fighters_By_Difficulty(18, 15, 12);
                bool CallAttack = false;

                // The cooldown and a modulo of 30, 25 or 20 seconds gate each wave, and waves only
                // start after 20 seconds.
                if (Seconds > 20 && SpawnDelay == 0)
                    CallAttack = Get_Flag_By_Difficulty(30, 25, 20);

                if (CallAttack)
                {
                    // Blocks the next 4 calls after any wave.
                    SpawnDelay = 4;

                    // Before 60 seconds, one fighter group of fighters + 2; for example, 40
                    // seconds on Normal gives 4.
                    if (Seconds < 60)
                        Spawn_Fighters(fighters + 2, Get_Random_Spawn_Area(150), 200 + Seconds);
                    else if (Seconds < 120)
                    {
                        // Rand(2) gives 0 to 2: one large fighter group, two half groups, or
                        // bombers.
                        int rand = Rand(2);

                        if (rand == 0)
                            Spawn_Fighters(5 + fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                        if (rand == 1)
                        {
                            Spawn_Fighters((2 + fighters / 2), Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Fighters((2 + fighters / 2), Get_Random_Spawn_Area(150), 200 + Seconds);
                        }

                        if (rand == 2)
                            Spawn_Bombers(1 + fighters / 3, Get_Random_Spawn_Area(150), 200 + Seconds);
                    }
                    else if (Seconds < 180)
                    {
                        int rand = Rand(2);

                        if (rand == 0)
                            Spawn_Fighters(fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                        if (rand == 1)
                            Spawn_Bombers(1 + fighters / 3, Get_Random_Spawn_Area(150), 200 + Seconds);

                        if (rand == 2)
                            Spawn_Raiders(fighters, 150, 400, 750);
                    }
                    else if (Seconds > 180)
                    {
                        int rand = 0;

                        if (Seconds > 180)
                            rand = Rand(6);
                        else if (Seconds > 240)
                            rand = Rand(8);
                        else if (Seconds > 300)
                            rand = Rand(10);
                        else if (Seconds > 360)
                            rand = Rand(12);
                        else
                            rand = Rand(13);

                        // Past 180 seconds the options mix fighters, bombers, raiders, cruisers
                        // and squads, and most sizes scale with fighters.
                        if (rand == 0)
                            Spawn_Fighters(fighters, Get_Random_Spawn_Area(150), 200 + Seconds);

                        if (rand == 1)
                        {
                            Spawn_Fighters((2 + fighters / 2), Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Fighters((1 + fighters / 2), Get_Random_Spawn_Area(150), 200 + Seconds);
                        }

                        if (rand == 2)
                            Spawn_Bombers(fighters / 3, Get_Random_Spawn_Area(150), 200 + Seconds);

                        if (rand == 3)
                        {
                            Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Bombers(fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                        }

                        if (rand == 4)
                            Spawn_Raiders(fighters, 150, 500, 1000);

                        if (rand == 5)
                        {
                            Spawn_Raiders(fighters / 2, 150, 350, 650);
                            Spawn_Raiders(2 + fighters / 2, 150, 500, 1000);
                        }

                        if (rand == 6)
                        {
                            Spawn_Fighters((2 + fighters / 2), Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Raiders(2 + fighters / 2, 150, 500, 1000);
                        }

                        if (rand == 7)
                        {
                            Spawn_Fighters((1 + fighters / 3), Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Fighters((2 + fighters / 3), Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Raiders(3 + fighters / 3, 150, 500, 1000);
                        }

                        if (rand == 8)
                        {
                            Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Raiders(3 + fighters / 2, 150, 500, 1000);
                        }

                        if (rand == 9)
                        {
                            Spawn_Bombers(1 + fighters / 6, Get_Random_Spawn_Area(150), 200 + Seconds);
                            Spawn_Fighters(1 + fighters / 2, Get_Random_Spawn_Area(150), 200 + Seconds);
                        }

                        if (rand == 10)
                            Spawn_Cruisers(2 + fighters / 6, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);

                        if (rand == 11)
                        {
                            Spawn_Cruisers(2 + fighters / 6, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                            Spawn_Cruisers(2 + fighters / 6, Get_Random_Spawn_Area(50), 250, Ship_Type.Cruiser_Sm);
                        }

                        if (rand == 12)
                            Create_Cruiser_Squad();

                        if (rand == 13)
                            Spawn_Carriers(1, Get_Random_Spawn_Area(50), 250);
                    }
                }
            }
            // Action mode ends only with a loss.
            if (Level == 99) // Action
            {
                if (Seconds > 2)
                    if (ObjMgr.No_Buildings_Left()) // Check Loss
                        Lose_Level();

                // Every call past 3 seconds adds ships until 400 exist; because the check comes
                // before spawning, the count can exceed 400 by one call's worth.
                if (Seconds > 3 && ObjMgr.Ships.Count < 400)
                {
                    // Each pass adds a bomber, five fighters, a kamikaze and a small cruiser; two
                    // passes make 16 ships per call.
                    for (int i = 0; i < 2; i++)
                    {
                        ObjMgr.Create_Bomber(Get_Random_Spawn_Pos(250));
                        ObjMgr.Create_Fighter(Get_Random_Spawn_Pos(250));
                        ObjMgr.Create_Fighter(Get_Random_Spawn_Pos(250));
                        ObjMgr.Create_Fighter(Get_Random_Spawn_Pos(250));
                        ObjMgr.Create_Fighter(Get_Random_Spawn_Pos(250));
                        ObjMgr.Create_Fighter(Get_Random_Spawn_Pos(250));
                        ObjMgr.Create_Kamikaze(Get_Random_Spawn_Area(150));
                        ObjMgr.Create_Cruiser(Get_Random_Spawn_Pos(250), Ship_Type.Cruiser_Sm);
                    }
                    // Rand(5) == 4 is a 1 in 6 chance each; the raider count grows with time, for
                    // example 5 + 12 at 120 seconds.
                    if (Rand(5) == 4)
                        ObjMgr.Create_Cruiser(Get_Random_Spawn_Pos(250), Ship_Type.Cruiser_Lg);

                    if (Rand(5) == 4)
                        Spawn_Raiders(5 + Seconds / 10, 200, 300, 600);
                }
            }

            #endregion
        }

        /// <summary>
        /// Meant for every frame, not every timer step. It covers level 4's staggered raiders,
        /// level 8's completion once the retargeted turret finishes, and level 16's final flag.
        /// </summary>
        public void Check_For_PerFrame_Events()
        {
            if (Level == 4) // Bug Raiders
            {
                // Delays[1] is set to 100 by level 4's cutscene and counts down once per call
                // here. The six raiders appear at counts 95, 92, 90, 87, 80 and 74, which is their
                // order, not their order in the code.
                if (Delays[1] > 0)
                {
                    Delays[1]--;
                    if (Delays[1] == 95)
                        ObjMgr.Create_Raider(new Vector2(SpawnArea.X + 660, SpawnArea.Y + 150));
                    if (Delays[1] == 80)
                        ObjMgr.Create_Raider(new Vector2(SpawnArea.X + 600, SpawnArea.Y + 75));
                    if (Delays[1] == 90)
                        ObjMgr.Create_Raider(new Vector2(SpawnArea.X + 522, SpawnArea.Y + 122));
                    if (Delays[1] == 92)
                        ObjMgr.Create_Raider(new Vector2(SpawnArea.X + 470, SpawnArea.Y + 322));
                    if (Delays[1] == 74)
                        ObjMgr.Create_Raider(new Vector2(SpawnArea.X + 370, SpawnArea.Y + 371));
                    if (Delays[1] == 87)
                        ObjMgr.Create_Raider(new Vector2(SpawnArea.X + 422, SpawnArea.Y + 267));
                }
            }

            if (Level == 8) // Destroyer
            {
                // Events[111] is set when the turret is aimed at the destroyer, so only that
                // second shot's finish wins.
                if (Events[111] && ObjMgr.DarkTurret.Finished)
                    Objectives_Complete = true;
            }

            if (Level == 16) // Return to the Dark Turret
            {
                // Sets Events[999] once video 10 has ended.
                if (Events[eVideo_10] && Hud.VideoDone)
                    Events[999] = true;
            }
        }

        public void Debugging()
        {
        }

        #region Helper

        /// <summary>
        /// Adds 0 to Randomness on each axis, so results only move right and down from Start;
        /// Randomness 150 gives offsets of 0 to 150.
        /// </summary>
        private Vector2 Randomize_Vector(Vector2 Start, int Randomness)
        {
            Vector2 TempPos = new Vector2(Start.X, Start.Y);
            // Skips the draw when Randomness is 0 and returns Start unchanged.
            if (Randomness != 0)
            {
                TempPos.X += Rand(Randomness);
                TempPos.Y += Rand(Randomness);
            }
            return TempPos;
        }

        /// <summary>
        /// Spreads around Start: Rand(R) - R/2 gives -R/2 to +R/2, or -375 to +375 for R = 750.
        /// </summary>
        private Vector2 Randomize_Vector_Centered(Vector2 Start, int Randomness)
        {
            Vector2 TempPos = new Vector2(Start.X, Start.Y);
            if (Randomness != 0)
            {
                TempPos.X += (Rand(Randomness) - (Randomness / 2));
                TempPos.Y += (Rand(Randomness) - (Randomness / 2));
            }
            return TempPos;
        }

        /// <summary>
        /// Picks a point within about ±1800 horizontally and ±1500 vertically of Start that is not
        /// inside the 1000 × 1000 square centred on Start.
        /// </summary>
        private Vector2 Randomize_Mineral(Vector2 Start)
        {
            Vector2 TempPos = new Vector2(Start.X, Start.Y);
            TempPos.X += Rand(3600) - 1800;
            TempPos.Y += Rand(3000) - 1500;

            // Each retry adds a new offset to the current point instead of restarting from Start,
            // so a retried point can drift beyond the first range.
            while (TempPos.X + 500 > Start.X && TempPos.X - 500 < Start.X && TempPos.Y + 500 > Start.Y && TempPos.Y - 500 < Start.Y)
            {
                TempPos.X += Rand(3600) - 1800;
                TempPos.Y += Rand(3000) - 1500;
            }
            return TempPos;
        }

        /// <summary>
        /// Places a small group of minerals around Pos. Larger HowMany values give more minerals, a
        /// wider scatter and better sizes; values outside 1 to 7 place nothing.
        /// </summary>
        private void Generate_Mineral_Cluster(Vector2 Pos, int HowMany)
        {
            int ran;
            int r;

            // Few Small Minerals
            if (HowMany == 1)
            {
                // Rand(2) gives 0 to 2, so the purple mineral has a 1 in 3 chance.
                ran = Rand(2);
                if (ran == 2)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, 24), Mineral_Size.Small_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, 24), Mineral_Size.Small_Blue);
            }

            // Some Small Minerals
            if (HowMany == 2)
            {
                // With Rand(10) giving 0 to 10: 9 or 10 gives Medium_Purple (2 in 11), 6 to 8
                // gives Medium_Blue (3 in 11), and anything lower gives Small_Blue.
                ran = Rand(10);
                r = 125;

                // Every mineral in this group is scattered within ±62 pixels of Pos.
                if (ran >= 9)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Blue);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);

                ran = Rand(10);
                if (ran >= 7)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
            }

            // More Small Minerals
            if (HowMany == 3)
            {
                // Three minerals within ±75 pixels; the first is upgraded by the same roll
                // thresholds as in the group of 2.
                ran = Rand(10);
                r = 150;

                if (ran >= 9)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Blue);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);

                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
            }

            // Whole Bunch of Small Minerals
            if (HowMany == 4)
            {
                // Four minerals within ±87 pixels. ran >= 10 is the single top value of 0 to 10,
                // so a rock comes up 1 time in 11.
                ran = Rand(10);
                r = 175;

                // Values 6 to 9 give Medium_Purple; lower values give Small_Purple.
                if (ran >= 10)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Rock_Blue);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);

                ran = Rand(10);
                if (ran >= 5)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);

                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
            }

            // More Whole Bunch of Small Minerals
            if (HowMany == 5)
            {
                // Five minerals within ±100 pixels, with the same roll thresholds as the group of
                // 4.
                ran = Rand(10);
                r = 200;

                if (ran >= 10)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Rock_Blue);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);

                ran = Rand(10);
                if (ran >= 5)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);

                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
            }

            // More Whole Bunch of Small Minerals
            if (HowMany == 6)
            {
                // Six minerals within ±112 pixels; two of the four rolls can produce a rock.
                ran = Rand(10);
                r = 225;

                if (ran >= 10)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Rock_Blue);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);

                ran = Rand(10);
                if (ran >= 5)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Blue);

                // The third roll chooses between rock, Medium_Blue and Small_Blue.
                ran = Rand(10);
                if (ran >= 10)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Rock_Blue);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Blue);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);

                ran = Rand(10);
                if (ran >= 5)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);

                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
            }

            // More, MORE Whole Bunch of Small Minerals
            if (HowMany == 7)
            {
                // Six minerals within ±125 pixels, with the better purple-leaning rolls.
                ran = Rand(10);
                r = 250;

                if (ran >= 10)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Rock_Blue);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);

                ran = Rand(10);
                if (ran >= 5)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Blue);

                ran = Rand(10);
                if (ran >= 10)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Rock_Blue);
                else if (ran >= 6)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Medium_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);

                ran = Rand(10);
                if (ran >= 5)
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                else
                    ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);

                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Purple);
                ObjMgr.Create_Mineral(Randomize_Vector_Centered(Pos, r), Mineral_Size.Small_Blue);
            }
        }

        /// <summary>
        /// Removes every mineral whose centre is strictly closer than Radius to Pos.
        /// </summary>
        public void Clean_Minerals_Near(Vector2 Pos, float Radius)
        {
            Mineral xCurMi = null;
            for (int i = 0; i < ObjMgr.Minerals.Count; i++)
            {
                xCurMi = ObjMgr.Minerals[i];
                if (Vector2.Distance(Pos, xCurMi.Pos) < Radius)
                {
                    // Removing shifts the later minerals down one index.
                    ObjMgr.Minerals.Remove(xCurMi);
                    // Stepping back re-checks the mineral that moved into this index, so
                    // neighbours in the list are not skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// Places the camera so the view is centred on the map: with 3 screens of 1280, X = 3 × 640
        /// - 640 = 1280, and 1280 + 640 = 1920, the map centre.
        /// </summary>
        public void Change_Starting_Location()
        {
            ObjMgr.PlayerPos.X = (Level_Width * (ViewWidth / 2)) - (ViewWidth / 2);
            // The star layer's offset is set to minus one tenth of the camera position, on each
            // axis.
            ObjMgr.StarsPos.X = -(ObjMgr.PlayerPos.X / 10);
            ObjMgr.PlayerPos.Y = (Level_Height * (ViewHeight / 2)) - (ViewHeight / 2);
            ObjMgr.StarsPos.Y = -(ObjMgr.PlayerPos.Y / 10);
        }

        /// <summary>
        /// Picks one of the 24 edge spawn points at random, then shifts it right and down by 0 to
        /// Randomness pixels.
        /// </summary>
        private Vector2 Get_Random_Spawn_Area(int Randomness)
        {
            Vector2 CurPos = Vector2.Zero;
            // Rand(23) + 1 gives 1 to 24, which matches the 24 cases.
            switch (Rand(24 - 1) + 1)
            {
                case 1: CurPos = SpawnAreaT1; break;
                case 2: CurPos = SpawnAreaT2; break;
                case 3: CurPos = SpawnAreaT3; break;
                case 4: CurPos = SpawnAreaT4; break;
                case 5: CurPos = SpawnAreaT5; break;
                case 6: CurPos = SpawnAreaT6; break;

                case 7: CurPos = SpawnAreaB1; break;
                case 8: CurPos = SpawnAreaB2; break;
                case 9: CurPos = SpawnAreaB3; break;
                case 10:  CurPos = SpawnAreaB4; break;
                case 11:  CurPos = SpawnAreaB5; break;
                case 12:  CurPos = SpawnAreaB6; break;

                case 13:  CurPos = SpawnAreaL1; break;
                case 14:  CurPos = SpawnAreaL2; break;
                case 15:  CurPos = SpawnAreaL3; break;
                case 16:  CurPos = SpawnAreaL4; break;
                case 17:  CurPos = SpawnAreaL5; break;
                case 18:  CurPos = SpawnAreaL6; break;

                case 19:  CurPos = SpawnAreaR1; break;
                case 20:  CurPos = SpawnAreaR2; break;
                case 21:  CurPos = SpawnAreaR3; break;
                case 22:  CurPos = SpawnAreaR4; break;
                case 23:  CurPos = SpawnAreaR5; break;
                case 24: CurPos = SpawnAreaR6; break;
            }
            // Same jitter as Randomize_Vector; Randomness 0 leaves the point unchanged.
            Vector2 TempPos = new Vector2(CurPos.X, CurPos.Y);
            if (Randomness != 0)
            {
                TempPos.X += Rand(Randomness);
                TempPos.Y += Rand(Randomness);
            }
            return TempPos;
        }

        /// <summary>
        /// Picks a random point on one of the four map edges, pushed outward by 0 to Randomness
        /// pixels.
        /// </summary>
        private Vector2 Get_Random_Spawn_Pos(int Randomness)
        {
            float XPos = 0;
            float YPos = 0;
            bool At_Bottom = false;
            bool At_Right = false;
            bool Vert = false;

            // Rand(3) gives 0 to 3: 0 for the left edge, 1 for the right, 2 for the top, 3 for the
            // bottom.
            switch (Rand(3))
            {
                case 0: At_Right = false; Vert = false; break;
                case 1: At_Right = true; Vert = false; break;
                case 2: At_Bottom = false; Vert = true; break;
                case 3: At_Bottom = true; Vert = true; break;
            }

            if (Vert)
            {
                // Along the top or bottom, X spans from 250 pixels left of the map to 250 pixels
                // past its right edge; with a 3840-pixel map that is -250 to 4090.
                XPos = (Rand((int)SpawnAreaFactor.X + 500)) - 250;
                if (At_Bottom)
                    YPos = SpawnAreaFactor.Y + Rand(Randomness);
                else
                    YPos = 0 - Rand(Randomness);
            }
            else
            {
                // Along the left or right edge, Y spans from 250 pixels above the map to 250
                // pixels below it.
                YPos = (Rand((int)SpawnAreaFactor.Y + 500)) - 250;
                if (At_Right)
                    XPos = SpawnAreaFactor.X + Rand(Randomness);
                else
                    XPos = 0 - Rand(Randomness);
            }

            return new Vector2(XPos, YPos);
        }

        private void Randomize(Vector2 Pos, int Randomness)
        {
            Pos.X += Rand(Randomness);
            Pos.Y += Rand(Randomness);
        }

        /// <summary>
        /// Derives all map geometry from the screen counts and the current view size, so Set_View
        /// must be called before this for a new view size to apply.
        /// </summary>
        private void Update_Map_Size(int Width, int Height)
        {
            Level_Width = Width;
            Level_Height = Height;

            // For example, 3 × 1280 by 4 × 720 gives 3840 by 2880.
            Level_Width_Px = (Level_Width * ViewWidth);
            Level_Height_Px = (Level_Height * ViewHeight);

            // Integer math: (3840 / 3) × 2 = 2560 and (2880 / 4) × 3 = 2160.
            Level_Limit_Width = ((Level_Width_Px / Level_Width) * (Level_Width - 1));
            Level_Limit_Height = ((Level_Height_Px / Level_Height) * (Level_Height - 1));

            // Integer halves of the pixel size; with the example above the centre is (1920, 1440).
            SpawnArea = new Vector2(Level_Width_Px / 2, Level_Height_Px / 2);

            // Recomputed here rather than copied from the pixel fields, but it holds the same map
            // size.
            SpawnAreaFactor = new Vector2();
            SpawnAreaFactor.X = Level_Width * ViewWidth;
            SpawnAreaFactor.Y = Level_Height * ViewHeight;

            // Top
            SpawnAreaT1 = new Vector2(-250, -250);
            SpawnAreaT2 = new Vector2((SpawnAreaFactor.X / 4), -250);
            SpawnAreaT3 = new Vector2((SpawnAreaFactor.X / 3), -250);
            SpawnAreaT4 = new Vector2((SpawnAreaFactor.X / 2), -250);
            SpawnAreaT5 = new Vector2((SpawnAreaFactor.X / 1), -250);
            // 250 pixels past the right edge, matching the right-hand points.
            SpawnAreaT6 = new Vector2(SpawnAreaFactor.X + 250, -250);

            // Bottom
            SpawnAreaB1 = new Vector2(-250, (SpawnAreaFactor.Y + 250));
            // The bottom row mirrors the top one, 250 pixels below the map; B4 is bottom-centre,
            // the anchor for cruiser squads.
            SpawnAreaB2 = new Vector2((SpawnAreaFactor.X / 4), (SpawnAreaFactor.Y + 250));
            SpawnAreaB3 = new Vector2((SpawnAreaFactor.X / 3), (SpawnAreaFactor.Y + 250));
            SpawnAreaB4 = new Vector2((SpawnAreaFactor.X / 2), (SpawnAreaFactor.Y + 250));
            SpawnAreaB5 = new Vector2((SpawnAreaFactor.X / 1), (SpawnAreaFactor.Y + 250));
            SpawnAreaB6 = new Vector2(SpawnAreaFactor.X + 250, (SpawnAreaFactor.Y + 250));

            // Left
            SpawnAreaL1 = new Vector2(-250, 0);
            // The left column sits 250 pixels left of the map, at Y = 0, a quarter, a third, a
            // half and the full height, then 250 pixels below.
            SpawnAreaL2 = new Vector2(-250, (SpawnAreaFactor.Y / 4));
            SpawnAreaL3 = new Vector2(-250, (SpawnAreaFactor.Y / 3));
            SpawnAreaL4 = new Vector2(-250, (SpawnAreaFactor.Y / 2));
            SpawnAreaL5 = new Vector2(-250, SpawnAreaFactor.Y);
            SpawnAreaL6 = new Vector2(-250, (SpawnAreaFactor.Y + 250));

            // Right
            SpawnAreaR1 = new Vector2((SpawnAreaFactor.X + 250), 0);
            // The right column mirrors the left one, 250 pixels right of the map.
            SpawnAreaR2 = new Vector2((SpawnAreaFactor.X + 250), (SpawnAreaFactor.Y / 4));
            SpawnAreaR3 = new Vector2((SpawnAreaFactor.X + 250), (SpawnAreaFactor.Y / 3));
            SpawnAreaR4 = new Vector2((SpawnAreaFactor.X + 250), (SpawnAreaFactor.Y / 2));
            SpawnAreaR5 = new Vector2((SpawnAreaFactor.X + 250), SpawnAreaFactor.Y);
            SpawnAreaR6 = new Vector2((SpawnAreaFactor.X + 250), (SpawnAreaFactor.Y + 250));
        }

        /// <summary>
        /// The three overloads differ only in which Objective constructor they call: no extra
        /// value, an Amount, or a colour string.
        /// </summary>
        private void Add_Objective(string Title, Objective.Goal_Type Type)
        {
            Objectives.Add(new Objective(Title, Type));
        }

        private void Add_Objective(string Title, Objective.Goal_Type Type, int Amount)
        {
            Objectives.Add(new Objective(Title, Type, Amount));
        }

        private void Add_Objective(string Title, Objective.Goal_Type Type, string Color)
        {
            Objectives.Add(new Objective(Title, Type, Color));
        }

        /// <summary>
        /// Vector2.Zero for Where means "pick a random edge spawn point", and a Randomness of 0 is
        /// replaced by 200; the origin itself therefore cannot be chosen as a spawn point.
        /// </summary>
        private void Spawn_Fighters(int Number, Vector2 Where, int Randomness)
        {
            // Squad escorts are not reported separately; Create_Cruiser_Squad posts one message
            // for the whole squad.
            if (CreateSquad == false)
                Hud.Textbox_Add(Number, "Fighters");

            Vector2 Pos;
            if (Where != Vector2.Zero)
                Pos = Where;
            else
                Pos = Get_Random_Spawn_Area(0);

            for (int i = 0; i < Number; i++)
            {
                // Each fighter gets its own 0 to Randomness offset from the shared point.
                ObjMgr.Create_Fighter(Randomize_Vector(Pos, Randomness == 0 ? 200 : Randomness));
                // Takes the last entry of Ships as the fighter just created.
                if (CreateSquad)
                    ObjMgr.Ships[ObjMgr.Ships.Count - 1].Movement_Speed = SquadSpeed;
            }
        }

        /// <summary>
        /// The same Where and Randomness rules as Spawn_Fighters, with no squad handling.
        /// </summary>
        private void Spawn_Bombers(int Number, Vector2 Where, int Randomness)
        {
            Hud.Textbox_Add(Number, "Bombers");
            Vector2 Pos;
            if (Where != Vector2.Zero)
                Pos = Where;
            else
                Pos = Get_Random_Spawn_Area(0);

            for (int i = 0; i < Number; i++)
                ObjMgr.Create_Bomber(Randomize_Vector(Pos, Randomness == 0 ? 200 : Randomness));
        }

        /// <summary>
        /// Finds a random map point that lies between Min and Max pixels from at least one
        /// building, then drops Number raiders around it. All three distances grow by Seconds / 2;
        /// at 100 seconds, (150, 250, 500) becomes (200, 300, 550).
        /// </summary>
        public void Spawn_Raiders(int Number, int Randomness, int Min, int Max)
        {
            bool UnSafe = true;
            Randomness += Seconds / 2;
            Min += Seconds / 2;
            Max += Seconds / 2;

            // Draws whole-map points until one falls inside the ring of any entry in Buildings,
            // alive or not.
            while (UnSafe)
            {
                Spawn_Raiders_Vector.X = (Rand(Level_Width_Px));
                Spawn_Raiders_Vector.Y = (Rand(Level_Height_Px));

                for (int i = 0; i < ObjMgr.Buildings.Count; i++)
                {
                    xCurB = ObjMgr.Buildings[i];
                    fDistance = Vector2.Distance(xCurB.Pos, Spawn_Raiders_Vector);
                    // Both bounds are strict, so a point exactly Min or Max away does not count.
                    if (fDistance > Min && fDistance < Max)
                        UnSafe = false;
                }
                // With no buildings the ring test can never pass; this ends the search with the
                // last random point.
                if (ObjMgr.Buildings.Count == 0) // Needed Else Infinite Loop
                    UnSafe = false;
            }

            Hud.Textbox_Add(Number, "Raiders");
            // Raiders scatter 0 to Randomness pixels right and down of the chosen point, and
            // Randomness 0 becomes 200.
            for (int i = 0; i < Number; i++)
                ObjMgr.Create_Raider(Randomize_Vector(Spawn_Raiders_Vector, Randomness == 0 ? 200 : Randomness));
        }

        /// <summary>
        /// The same Where and Randomness rules as Spawn_Bombers.
        /// </summary>
        private void Spawn_Kamikazes(int Number, Vector2 Where, int Randomness)
        {
            Hud.Textbox_Add(Number, "Kamikazes");
            Vector2 Pos;
            if (Where != Vector2.Zero)
                Pos = Where;
            else
                Pos = Get_Random_Spawn_Area(0);

            for (int i = 0; i < Number; i++)
                ObjMgr.Create_Kamikaze(Randomize_Vector(Pos, Randomness == 0 ? 200 : Randomness));
        }

        /// <summary>
        /// Only Cruiser_Sm and Cruiser_Lg get a HUD message; other types spawn without one.
        /// </summary>
        private void Spawn_Cruisers(int Number, Vector2 Where, int Randomness, Ship_Type Type)
        {
            if (Type == Ship_Type.Cruiser_Sm)
                Hud.Textbox_Add(Number, "Cruisers");
            if (Type == Ship_Type.Cruiser_Lg)
                Hud.Textbox_Add(Number, "Large Cruisers");

            Vector2 Pos;
            if (Where != Vector2.Zero)
                Pos = Where;
            else
                Pos = Get_Random_Spawn_Area(0);

            for (int i = 0; i < Number; i++)
                ObjMgr.Create_Cruiser(Randomize_Vector(Pos, Randomness == 0 ? 200 : Randomness), Type);
        }

        /// <summary>
        /// The same Where and Randomness rules as the other spawners.
        /// </summary>
        private void Spawn_Carriers(int Number, Vector2 Where, int Randomness)
        {
            Hud.Textbox_Add(Number, "Carriers");
            Vector2 Pos;
            if (Where != Vector2.Zero)
                Pos = Where;
            else
                Pos = Get_Random_Spawn_Area(0);

            for (int i = 0; i < Number; i++)
                ObjMgr.Create_Carrier(Randomize_Vector(Pos, Randomness == 0 ? 200 : Randomness));
        }

        /// <summary>
        /// A slow large cruiser at bottom-centre point B4 with fighter escorts: 4 on Easy, 6 on
        /// Normal, 8 on Hard, each placed with no scatter (Randomness 0 picks 200, but each escort
        /// is its own one-ship call at the given point). All ships get speed 0.4.
        /// </summary>
        private void Create_Cruiser_Squad()
        {
            // Must be set before the escorts are spawned so that Spawn_Fighters applies SquadSpeed
            // and skips its messages.
            CreateSquad = true;
            SquadSpeed = 0.4f;

            Hud.Textbox_Add(1, "Large Cruisers");

            // Escort pairs sit 150 pixels either side of B4, each with a second ship 40 pixels
            // inward and 25 pixels lower.
            Spawn_Fighters(1, new Vector2(SpawnAreaB4.X - 150, SpawnAreaB4.Y + 20), 0);
            Spawn_Fighters(1, new Vector2(SpawnAreaB4.X - 150 + 40, SpawnAreaB4.Y + 20 + 25), 0);
            
            Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150, SpawnAreaB4.Y + 20), 0);
            Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150 - 40, SpawnAreaB4.Y + 20 + 25), 0);
            
            // Normal adds one pair 350 pixels right of B4; the Hard block adds two pairs of its
            // own instead of stacking on Normal's.
            if (isNormal())
            {
                Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150 + 200, SpawnAreaB4.Y - 20), 0);
                Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150 + 200 - 40, SpawnAreaB4.Y - 20 - 25), 0);
            }

            if (isHard())
            {
                Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150 + 200, SpawnAreaB4.Y - 20), 0);
                Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150 + 200 - 40, SpawnAreaB4.Y - 20 - 25), 0);

                Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150 + 200, SpawnAreaB4.Y + 20), 0);
                Spawn_Fighters(1, new Vector2(SpawnAreaB4.X + 150 + 200 - 40, SpawnAreaB4.Y + 20 + 25), 0);
            }

            // The cruiser is created last so that Ships[Count - 1] on the next line is the
            // cruiser.
            ObjMgr.Create_Cruiser(SpawnAreaB4, Ship_Type.Cruiser_Lg);
            ObjMgr.Ships[ObjMgr.Ships.Count - 1].Movement_Speed = SquadSpeed;
            
            // Cleared so that later Spawn_Fighters calls report normally and keep their default
            // speed.
            CreateSquad = false;
        }

        /// <summary>
        /// The first of Win_Level or Lose_Level to run in a level fixes the result; later calls
        /// return at once.
        /// </summary>
        private void Win_Level()
        {
            if (GameOver)
                return;
            GameOver = true;
            WinLose = true;
        }

        /// <summary>
        /// Same first-call-wins rule as Win_Level.
        /// </summary>
        private void Lose_Level()
        {
            if (GameOver)
                return;

            GameOver = true;
            WinLose = false;
        }

        /// <summary>
        /// Returns 0 to Limit inclusive; Rand(0) is 0, and a Limit below -1 makes Random.Next
        /// throw.
        /// </summary>
        private int Rand(int Limit)
        {
            return Generic_Rand.Next(Limit + 1); // + 1 to make the Limit Inclusive
        }

        /// <summary>
        /// 0 to Limit plus Addition; for example, Rand(5, 1) gives 1 to 6.
        /// </summary>
        private int Rand(int Limit, int Addition)
        {
            return (Generic_Rand.Next(Limit + 1) + Addition); // + 1 to make the Limit Inclusive
        }

        /// <summary>
        /// Replaces ObjMgr.DarkTurret with a new turret at Pos aimed at Target plus (X, Y). Callers
        /// that set PlanetPos first pass it as Target.
        /// </summary>
        private void Create_Dark_Turret(Vector2 Pos, Vector2 Target, float X, float Y)
        {
            ObjMgr.DarkTurret = new Dark_Turret(
                ObjMgr.Tex_B_Dark_Turret, ObjMgr.Tex_B_Dark_Turret_Full, ObjMgr.Tex_B_Dark_Turret_Trail,
                Pos, Target);
            // Adjusts the target on the new turret's own Target field after construction.
            ObjMgr.DarkTurret.Target.X += X;
            ObjMgr.DarkTurret.Target.Y += Y;
        }
        #endregion

        #region Difficulty Functions

        /// <summary>
        /// Kept private; callers test it through isEasy, isNormal and isHard.
        /// </summary>
        private enum Level_Difficulty
        {
            Easy, Normal, Hard
        }

        /// <summary>
        /// 1 selects Easy, 2 Normal, 3 Hard; any other value falls back to Normal.
        /// </summary>
        public void Set_Difficulty(int Value)
        {
            if (Value == 1)
                Difficulty = Level_Difficulty.Easy;
            else if (Value == 2)
                Difficulty = Level_Difficulty.Normal;
            else if (Value == 3)
                Difficulty = Level_Difficulty.Hard;
            else
                Difficulty = Level_Difficulty.Normal;
        }

        /// <summary>
        /// The three are mutually exclusive, because Difficulty holds exactly one enum value.
        /// </summary>
        public bool isEasy() { if (Difficulty == Level_Difficulty.Easy) return true; return false; }
        public bool isNormal() { if (Difficulty == Level_Difficulty.Normal) return true; return false; }
        public bool isHard() { if (Difficulty == Level_Difficulty.Hard) return true; return false; }
        /// <summary>
        /// Wave size that grows with time: Seconds divided by the value for the current difficulty,
        /// so 120 seconds with (12, 10, 9) gives 10, 12 or 13.
        /// </summary>
        private int Get_Fighters_By_Difficulty(int Easy, int Normal, int Hard)
        {
            if (isEasy()) return Seconds / Easy;
            if (isNormal()) return Seconds / Normal;
            if (isHard()) return Seconds / Hard;
            return 0;
        }
        /// <summary>
        /// True when Seconds is a multiple of the current difficulty's interval; for example, 28 on
        /// Normal fires at 28, 56, 84 seconds and so on, and an interval of 1 fires on every call.
        /// </summary>
        private bool Get_Flag_By_Difficulty(int Easy, int Normal, int Hard)
        {
            if (isEasy() && Seconds % Easy == 0) return true;
            if (isNormal() && Seconds % Normal == 0) return true;
            if (isHard() && Seconds % Hard == 0) return true;
            return false;
        }
        /// <summary>
        /// Rolls 0 to the current difficulty's limit inclusive; callers react only to small values,
        /// so a larger limit makes events rarer.
        /// </summary>
        private int Get_Result_By_Difficulty(int Easy, int Normal, int Hard)
        {
            if (isEasy())
                return Rand(Easy);
            if (isNormal())
                return Rand(Normal);
            if (isHard())
                return Rand(Hard);
            // Reached only if Difficulty matches none of the three tests.
            return Normal;
        }
        #endregion
    }
}
