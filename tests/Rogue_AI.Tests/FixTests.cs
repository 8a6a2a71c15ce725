/*
 * Exercises game logic through xUnit facts, grouped in nested classes by the class under test.
 * Most facts run inside Play, which creates a TestGame, hands it to the test and disposes it
 * afterwards, so each fact gets a fresh game. Two facts build a Ship or an Object_Manager
 * directly, with no game. Add places a building through Create_Building and returns the last entry
 * of Buildings. Several facts set scan cursors or event flags directly, so that one
 * Update_Building_Targeting or Check_For_Events call lands on the exact case being checked.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Rogue_AI.Tests
{
    /// <summary>Tests of mended faults in the game logic, grouped by the class that holds the code.</summary>
    public class FixTests
    {
        /// <summary>
        /// The using block disposes the game even when the test throws, so a failed assertion does
        /// not leave a graphics device behind for the next fact.
        /// </summary>
        static void Play(Action<TestGame> Test)
        {
            using (var Game = new TestGame()) Test(Game);
        }

        /// <summary>
        /// Reading the last entry is only the new building if Create_Building appended one; if
        /// creation added nothing, this returns whatever was last before.
        /// </summary>
        static Building Add(Object_Manager O, float X, float Y, Building_Type Type)
        {
            O.Create_Building(new Vector2(X, Y), Type);
            return O.Buildings[O.Buildings.Count - 1];
        }

        public class ShipFixes
        {
            [Fact]
            public void Retargeting_a_carrier_keeps_its_fighter_launch_going()
            {
                // Weapon_DrawLength held at its maximum is what this fact takes as the launch
                // still going, so Set_Target must not change it once Carrier_Launch_Fighters has
                // run.
                Ship Carrier = new Ship(1, Ship_Type.Carrier, 1f, Vector2.Zero, 10, 10);
                Carrier.Carrier_Launch_Fighters();
                Carrier.Set_Target(new Vector2(100, 100), 2);
                Assert.Equal(Carrier.Weapon_DrawLength_Max, Carrier.Weapon_DrawLength);
            }
        }

        public class MissileFixes
        {
            [Fact]
            public void A_missile_is_drawn_turned_by_its_angle_in_radians()
            {
                Play(Game =>
                {
                    GraphicsDevice G = Game.GraphicsDevice;
                    // A solid white texture makes every drawn pixel opaque, so the alpha channel
                    // alone shows where the missile landed.
                    Texture2D White = new Texture2D(G, 17, 17);
                    White.SetData(Enumerable.Repeat(Color.White, 17 * 17).ToArray());
                    // Drawing into a 40x40 target cleared to transparent lets the pixels be read
                    // back, with the missile centred at (20,20).
                    RenderTarget2D Target = new RenderTarget2D(G, 40, 40);
                    G.SetRenderTarget(Target);
                    G.Clear(Color.Transparent);
                    SpriteBatch sb = new SpriteBatch(G);
                    sb.Begin();
                    // The target (500,20) lies straight right of the start (20,20), so the heading
                    // is horizontal, and the zero offset makes screen and world positions the
                    // same.
                    new Missile(10, 0, new Vector2(20, 20), new Vector2(500, 20), "LRM", White).Draw(sb, Vector2.Zero);
                    sb.End();
                    // Drawing goes back to the back buffer before the target's pixels are read.
                    G.SetRenderTarget(null);
                    Color[] Pixels = new Color[40 * 40];
                    Target.GetData(Pixels);
                    // Heading right, the frame is turned a quarter turn and stays a 17x17 square
                    // around its centre; turned by the angle in degrees read as radians, its
                    // corners would reach past 11 pixels.
                    Assert.All(Enumerable.Range(0, Pixels.Length).Where(i => Pixels[i].A > 0),
                        i => Assert.InRange(Math.Max(Math.Abs(i % 40 - 20), Math.Abs(i / 40 - 20)), 0, 9));
                });
            }
        }

        public class Object_ManagerFixes
        {
            [Fact]
            public void A_ready_turret_off_its_full_scan_keeps_a_cruiser_missile_in_range()
            {
                Play(Game =>
                {
                    Object_Manager O = Game.ObjMgr;
                    Building Turret = Add(O, 500, 500, Building_Type.Turret);
                    Add(O, 900, 900, Building_Type.Solar);
                    Turret.Powered = true;
                    // The cruiser missile starts 100 units right of the turret and flies toward
                    // the turret's own position, so it stays close for this pass.
                    O.Create_Cruiser_Missile(new Vector2(600, 500), new Vector2(500, 500), 0);
                    O.Update_Building_Targeting_FullScan = O.Buildings.IndexOf(Turret); // the next scan is the Solar's
                    // One targeting pass with 16 as the elapsed time; the turret must still end up
                    // on the missile's ID even though this pass's full scan belongs to another
                    // building.
                    O.Update_Building_Targeting(16);
                    Assert.Equal(O.CruiserMissiles[0].ID, Turret.Target_ID);
                });
            }

            [Fact]
            public void Modifiers_on_a_miner_do_not_pile_up()
            {
                Play(Game =>
                {
                    // The range modifier sits 50 units from the miner, so
                    // Calculate_Building_Modifiers applies it.
                    Add(Game.ObjMgr, 500, 500, Building_Type.Modifier_Range);
                    Building Miner = Add(Game.ObjMgr, 550, 500, Building_Type.Miner);
                    // Running the calculation twice must give the same result as once, so each
                    // pass has to recompute rather than build on the value left by the last one.
                    Game.ObjMgr.Calculate_Building_Modifiers();
                    Game.ObjMgr.Calculate_Building_Modifiers();
                    // Compared to three decimal places because 1.2 is not exact as a float.
                    Assert.Equal(1.2f, Miner.Modifier_Range, 3);
                });
            }

            [Fact]
            public void Repair_tower_skips_a_building_under_construction()
            {
                Play(Game =>
                {
                    Object_Manager O = Game.ObjMgr;
                    Building Unbuilt = Add(O, 500, 500, Building_Type.Storage_Minerals);
                    Building Live = Add(O, 560, 500, Building_Type.Storage_Minerals);
                    Building Tower = Add(O, 530, 560, Building_Type.Repair_Tower);
                    // Alive false marks the store as unbuilt. Both stores get health 1, so both
                    // need repair and only the alive flag tells them apart.
                    Unbuilt.Alive = false;
                    Unbuilt.Health = Live.Health = 1;
                    Tower.Powered = true;
                    // One before the tower's index makes this pass's full scan reach the tower, in
                    // the same way that the turret fact's index hands the scan to the next
                    // building.
                    O.Update_Building_Targeting_FullScan = O.Buildings.IndexOf(Tower) - 1;
                    O.Update_Building_Targeting(16);
                    // The tower must pick Live even though Unbuilt comes earlier in the list.
                    Assert.Equal(Live.ID, Tower.Target_ID);
                });
            }

            [Fact]
            public void Destroying_a_store_lowers_the_cap()
            {
                Play(Game =>
                {
                    Object_Manager O = Game.ObjMgr;
                    O.Resources.Set(100, 100, 100, 100);
                    Building Store = Add(O, 500, 500, Building_Type.Storage_Minerals);
                    // The store is counted once by Update, so the cap includes it before it is
                    // destroyed.
                    O.Resources.Update(O);
                    // Destroy_Building must bring the cap back to 100 by itself, with no further
                    // Update call.
                    O.Destroy_Building(Store.ID, false);
                    Assert.Equal(100, O.Resources.Minerals_Max);
                });
            }

            [Fact]
            public void Random_ship_can_be_the_last_one()
            {
                // Built without a game, since only the Ships list is needed.
                Object_Manager O = new Object_Manager(1280, 720);
                O.Ships.Add(new Ship(0, Ship_Type.Fighter, 1f, Vector2.Zero, 10, 10));
                O.Ships.Add(new Ship(1, Ship_Type.Fighter, 1f, Vector2.Zero, 10, 10));
                // If the pick were uniform over two ships, 100 draws would miss index 1 with
                // chance 0.5^100. A pick that never reaches the last index fails every time.
                Assert.Contains(O.Ships[1], Enumerable.Range(0, 100).Select(i => O.Get_Random_Ship()));
            }
        }

        public class Level_ManagerFixes
        {
            [Fact]
            public void Start_level_resets_the_seconds()
            {
                Play(Game =>
                {
                    // Seconds is set to 300 first, so the reset to 0 can be seen.
                    Game.LevelMgr.Seconds = 300;
                    Game.LevelMgr.Start_Level(2);
                    Assert.Equal(0, Game.LevelMgr.Seconds);
                });
            }

            [Fact]
            public void Survival_minerals_lie_between_200_and_1400()
            {
                Play(Game =>
                {
                    Game.LevelMgr.Start_Level(98);
                    int Tower = Game.ObjMgr.Buildings[1].ID; // the 40 row minerals are made next
                    // Only minerals with IDs up to Tower+40 are checked, which counts on IDs
                    // rising by one per object made after the building at index 1.
                    Assert.All(Game.ObjMgr.Minerals.Where(m => m.ID <= Tower + 40), m => Assert.InRange(m.Pos.Y, 200f, 1400f));
                });
            }

            [Fact]
            public void Level_2_plays_video_2_after_video_1()
            {
                Play(Game =>
                {
                    Game.LevelMgr.Start_Level(2);
                    // The check at 293 starts the first video. VideoDone then marks it finished,
                    // so the check at 294 can start the next video, whose first line is "Too
                    // Late".
                    Game.LevelMgr.Check_For_Events(293);
                    Game.Hud.VideoDone = true;
                    Game.LevelMgr.Check_For_Events(294);
                    Assert.Equal("Too Late", Game.Hud.Active_Video.Line1);
                });
            }

            [Fact]
            public void Level_4_resumes_fire_only_once()
            {
                Play(Game =>
                {
                    Level_Manager L = Game.LevelMgr;
                    L.Start_Level(4);
                    for (int i = 0; i < 5; i++) Add(Game.ObjMgr, 100 * i, 0, Building_Type.Solar); // 5+ buildings: no video 15
                    // Marking the start and video 14 as done makes the next check go straight to
                    // the point where fire resumes.
                    L.Events[L.eOn_Start] = L.Events[L.eVideo_14] = true;
                    Game.Hud.VideoDone = true;
                    L.Check_For_Events(100);
                    Building B = Game.ObjMgr.Buildings[0];
                    // A cooldown of 5000 is planted after fire has resumed. A second resume would
                    // change it, so an unchanged 5000 shows the resume ran once.
                    B.CurCooldown = 5000;
                    L.Check_For_Events(101);
                    Assert.Equal(5000, B.CurCooldown);
                });
            }
        }

        public class Main_MenuFixes
        {
            [Fact]
            public void Switching_back_to_the_human_campaign_shows_level_1()
            {
                Play(Game =>
                {
                    Main_Menu M = Game.MainMenu;
                    // Going to campaign 8 and back to 0 must point the scroller back at the first
                    // human level.
                    M.Change_Campaign(8);
                    M.Change_Campaign(0);
                    // Scroller_ActiveObj is private, so it is read by reflection; Assert.Same
                    // checks that it is the very same object, not an equal one.
                    FieldInfo Active = typeof(Main_Menu).GetField("Scroller_ActiveObj", BindingFlags.NonPublic | BindingFlags.Instance);
                    Assert.Same(M.Scroller_Dihydrogen, Active.GetValue(M));
                });
            }
        }
    }
}
