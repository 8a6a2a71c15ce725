/*
 * Drives a started level through TestGame the way a player would: it feeds keyboard states one
 * frame at a time, then checks the HUD, Object_Manager and Level_Manager. The fact names pair keys
 * with pad controls: Enter is A, C the right trigger, Z the left trigger, Q and E the bumpers,
 * WASD the left stick, IJKL-style keys the view stick, arrow keys the d-pad, F and R the stick
 * clicks, and Space Start. Started builds the game, starts the level and hands it over with the
 * tutorial off and no minerals. Screen turns a world position into the reticle's screen space,
 * which Place and Drag_Select need because the reticle is set in screen coordinates. Each fact
 * disposes its game with using.
 */
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Rogue_AI.Tests
{
    /// <summary>
    /// The in-game controls through Game1's input routing on a started level.
    /// </summary>
    public class LevelTests
    {
        /// <summary>
        /// Internal so other test classes can reuse it; the caller owns the returned game and must
        /// dispose it.
        /// </summary>
        internal static TestGame Started(int Level)
        {
            TestGame Game = new TestGame();
            Game.Press(Keys.Space);
            Game.LevelMgr.Set_Difficulty(2);
            Game.Logic.Level = Level;
            Game.Logic.StartLevel = true;
            // Forty frames let the level-start sequence run before Level_Started is asserted.
            for (int i = 0; i < 40; i++) Game.Frame();
            Assert.True(Game.ObjMgr.Level_Started);
            Game.ObjMgr.Tutorial_Active = false;
            Game.ObjMgr.Minerals.Clear();
            return Game;
        }

        /// <summary>
        /// Example: a building at (900,600) with PlayerPos (300,200) maps to the reticle position
        /// (600,400).
        /// </summary>
        static Vector2 Screen(TestGame Game, Building B)
        {
            return B.Pos - Game.ObjMgr.PlayerPos;
        }

        /// <summary>
        /// Drags a box from the reticle's place over the given size with A held.
        /// </summary>
        static void Drag_Select(TestGame Game, Vector2 From, Keys Across, Keys Down, int Steps)
        {
            Game.Hud.Targeting_Ret_Pos = From;
            // The first frame holds only Enter, so the box is anchored at From before the reticle
            // moves.
            Game.Frame(default, new KeyboardState(Keys.Enter));
            // Each later frame keeps Enter held while the two direction keys push the reticle. At
            // 15 per frame, 3 steps make a box about 45 units on a side.
            for (int i = 0; i < Steps; i++) Game.Frame(default, new KeyboardState(Keys.Enter, Across, Down));
            // The idle frames release Enter so the drag can finish.
            Game.Frames(2);
        }

        static Building Place(TestGame Game, Building_Type Type, Vector2 At)
        {
            // Counting before placing lets a refused placement be told apart, so that case returns
            // null.
            int Count = Game.ObjMgr.Buildings.Count;
            Game.Hud.Active_Building = Type;
            Game.Hud.Targeting_Ret_Pos = At;
            Game.Press(Keys.C);
            return Game.ObjMgr.Buildings.Count > Count ? Game.ObjMgr.Buildings.Last() : null;
        }

        [Fact]
        public void Sticks_move_the_reticle_inside_the_sides_and_the_view_inside_the_map()
        {
            using (TestGame Game = Started(3))
            {
                Game.Hud.Targeting_Ret_Pos = new Vector2(600, 300);
                Game.Frame(default, new KeyboardState(Keys.D, Keys.S));
                // One frame of D and S moves the reticle 15 on each axis: (600,300) becomes
                // (615,315).
                Assert.Equal(new Vector2(615, 315), Game.Hud.Targeting_Ret_Pos);
                // A hundred frames at 15 would go far past the edge, so landing exactly on
                // Side_Right shows the clamp.
                for (int i = 0; i < 100; i++) Game.Frame(default, new KeyboardState(Keys.D));
                Assert.Equal(Game.Hud.Side_Right, Game.Hud.Targeting_Ret_Pos.X);
                Vector2 View = Game.ObjMgr.PlayerPos;
                Game.Frame(default, new KeyboardState(Keys.J, Keys.I));
                Assert.Equal(View + new Vector2(-5, -5), Game.ObjMgr.PlayerPos);
                // At (3,3) the view is less than one 5-unit step from the corner, so the next pan
                // must stop at zero rather than reach (-2,-2).
                Game.ObjMgr.Update_PlayerPos(new Vector2(3, 3));
                Game.Frame(default, new KeyboardState(Keys.J, Keys.I));
                Assert.Equal(Vector2.Zero, Game.ObjMgr.PlayerPos);
            }
        }

        [Fact]
        public void Bumpers_step_through_the_bar_shown_and_the_left_trigger_swaps_it()
        {
            using (TestGame Game = Started(3))
            {
                // Each expected type depends on the one before: the level-3 starting choice, then
                // the swapped bar, then one step along it.
                Game.Press(Keys.Q);
                Assert.Equal(Building_Type.Storage_Minerals, Game.Hud.Active_Building);
                Game.Press(Keys.Z);
                Assert.Equal(Building_Type.Freeze_Ray, Game.Hud.Active_Building);
                Game.Press(Keys.E);
                Assert.Equal(Building_Type.Turret, Game.Hud.Active_Building);
            }
        }

        [Fact]
        public void Right_trigger_places_a_building_that_is_built_with_power()
        {
            using (TestGame Game = Started(3))
            {
                Building Solar = Game.ObjMgr.Buildings.First(b => b.Type == Building_Type.Solar);
                Game.ObjMgr.Resources.Minerals = 500;
                // The miner is aimed 120 units below the solar in screen space.
                Building Miner = Place(Game, Building_Type.Miner, Screen(Game, Solar) + new Vector2(0, 120));
                Assert.NotNull(Miner);
                Assert.True(Miner.Start_Building);
                // The build cost is taken at placement, not when construction ends.
                Assert.Equal(500 - Building.Get_Build_Cost(Building_Type.Miner), Game.ObjMgr.Resources.Minerals);
                // Up to 1200 frames are allowed for construction, and the loop stops as soon as
                // Alive is set.
                for (int i = 0; i < 1200 && !Miner.Alive; i++) Game.Frame();
                Assert.True(Miner.Alive);
            }
        }

        [Fact]
        public void Placement_is_refused_when_unaffordable_or_locked()
        {
            // Level 1 is used because Turret is still locked there, which the next assertions rely
            // on.
            using (TestGame Game = Started(1))
            {
                Building Solar = Game.ObjMgr.Buildings.First(b => b.Type == Building_Type.Solar);
                Game.ObjMgr.Resources.Minerals = 0;
                Assert.Null(Place(Game, Building_Type.Miner, Screen(Game, Solar) + new Vector2(0, 120)));
                Game.ObjMgr.Resources.Minerals = 500;
                Assert.False(Game.Hud.Buildings_Active.Is_Active(Building_Type.Turret));
                // A locked type is refused and leaves the 500 minerals untouched.
                Assert.Null(Place(Game, Building_Type.Turret, Screen(Game, Solar) + new Vector2(0, 120)));
                Assert.Equal(500, Game.ObjMgr.Resources.Minerals);
            }
        }

        [Fact]
        public void A_drag_selects_then_the_dpad_not_the_left_stick_upgrades_and_X_sells()
        {
            using (TestGame Game = Started(3))
            {
                Building Solar = Game.ObjMgr.Buildings.First(b => b.Type == Building_Type.Solar);
                // Filling minerals to the cap lets the later check show that the A press spent
                // nothing.
                Game.ObjMgr.Resources.Minerals = Game.ObjMgr.Resources.Minerals_Max;
                // The box starts 20 units up and left of the solar and spans about 45, so it
                // covers it.
                Drag_Select(Game, Screen(Game, Solar) - new Vector2(20, 20), Keys.D, Keys.S, 3);
                Assert.True(Solar.Selected);
                Assert.Equal(1, Game.ObjMgr.Selections);
                // Keys.A pushes the left stick left, which must not upgrade: the level stays 1 and
                // minerals stay at the cap.
                Game.Press(Keys.A);
                Assert.Equal(1, Solar.Level);
                Assert.Equal(Game.ObjMgr.Resources.Minerals_Max, Game.ObjMgr.Resources.Minerals);
                // Keys.Left is the d-pad and upgrades the selection to level 2.
                Game.Press(Keys.Left);
                Assert.Equal(2, Solar.Level);
                Game.Press(Keys.X);
                Assert.DoesNotContain(Solar, Game.ObjMgr.Buildings);
            }
        }

        [Fact]
        public void Dpad_down_converts_a_selected_launcher_and_left_stick_click_selects_its_kind_on_screen()
        {
            using (TestGame Game = Started(3))
            {
                // 300 right and down of the view puts the launcher at screen (300,300), inside the
                // box that starts at (280,280).
                Vector2 At = Game.ObjMgr.PlayerPos + new Vector2(300, 300);
                Game.ObjMgr.Create_Building(At, Building_Type.Missile_Launcher_LRM);
                // The second launcher sits 200 further right, outside the box, so only First is
                // dragged over.
                Game.ObjMgr.Create_Building(At + new Vector2(200, 0), Building_Type.Missile_Launcher_LRM);
                Building First = Game.ObjMgr.Buildings[Game.ObjMgr.Buildings.Count - 2], Second = Game.ObjMgr.Buildings.Last();
                Drag_Select(Game, new Vector2(280, 280), Keys.D, Keys.S, 3);
                Assert.True(Game.Hud.Show_Convert_LRM);
                // The left stick click adds the other on-screen launcher of the same kind to the
                // selection.
                Game.Press(Keys.F);
                Assert.True(Second.Selected);
                // D-pad down converts every selected launcher, so both must become SRM.
                Game.Press(Keys.Down);
                Assert.Equal(Building_Type.Missile_Launcher_SRM, First.Type);
                Assert.Equal(Building_Type.Missile_Launcher_SRM, Second.Type);
            }
        }

        [Fact]
        public void Y_fires_a_ready_freeze_ray_at_the_ship_under_the_reticle()
        {
            using (TestGame Game = Started(3))
            {
                Game.ObjMgr.Create_Building(Game.ObjMgr.PlayerPos + new Vector2(300, 300), Building_Type.Freeze_Ray);
                Building Ray = Game.ObjMgr.Buildings.Last();
                // Alive is forced so the ray skips construction.
                Ray.Alive = true;
                Game.ObjMgr.Create_Fighter(Game.ObjMgr.PlayerPos + new Vector2(900, 100));
                Ship Fighter = Game.ObjMgr.Ships.Last();
                // Two frames let the HUD notice the ready freeze ray.
                Game.Frames(2);
                Assert.True(Game.Hud.Show_FreezeRay);
                // The reticle is put on the fighter in screen space.
                Game.Hud.Targeting_Ret_Pos = Fighter.Pos - Game.ObjMgr.PlayerPos;
                Game.Press(Keys.Y);
                Assert.True(Fighter.Frozen);
                Assert.True(Ray.Cooling_Down);
            }
        }

        [Fact]
        public void Right_stick_click_sells_the_miners_left_without_minerals()
        {
            using (TestGame Game = Started(3))
            {
                Game.ObjMgr.Create_Building(Game.ObjMgr.PlayerPos + new Vector2(300, 300), Building_Type.Miner);
                Building Miner = Game.ObjMgr.Buildings.Last();
                // Alive and powered with no construction. Since Started cleared the minerals, this
                // miner has none to mine, which is what brings up the sell option.
                Miner.Alive = Miner.Powered = true;
                Game.Frames(2);
                Assert.True(Game.Hud.Show_Sell_Mineral);
                Game.Press(Keys.R);
                Assert.DoesNotContain(Miner, Game.ObjMgr.Buildings);
            }
        }

        [Fact]
        public void A_turns_the_tutorial_pages_the_level_does_not_turn_itself()
        {
            using (TestGame Game = Started(1))
            {
                Game.ObjMgr.Tutorial_Active = true;
                // The page count is exact, so any page the level turned by itself between presses
                // would push it past 5.
                for (int i = 0; i < 6; i++) Game.Press(Keys.Enter);
                Assert.Equal(5, Game.ObjMgr.Current_Tutorial);
                // Jumping to page 10 and pressing once more must close the tutorial.
                Game.ObjMgr.Current_Tutorial = 10;
                Game.Press(Keys.Enter);
                Assert.False(Game.ObjMgr.Tutorial_Active);
            }
        }

        [Fact]
        public void Locked_controls_leave_the_reticle_but_Start_still_pauses()
        {
            using (TestGame Game = Started(3))
            {
                Game.LevelMgr.Lock_Controls = true;
                Vector2 Ret = Game.Hud.Targeting_Ret_Pos;
                // A frame of D under Lock_Controls must leave the reticle where it was.
                Game.Frame(default, new KeyboardState(Keys.D));
                Assert.Equal(Ret, Game.Hud.Targeting_Ret_Pos);
                Game.Press(Keys.Space);
                Assert.Equal(GameState.Paused, Game.GameMgr.State);
            }
        }

        [Fact]
        public void A_won_level_ends_on_the_menu_marked_completed()
        {
            using (TestGame Game = Started(3))
            {
                // Win_Level is private and called by reflection, so the level need not be played
                // out.
                typeof(Level_Manager).GetMethod("Win_Level", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game.LevelMgr, null);
                // Three hundred frames cover the fade and the return to the menu.
                Game.Frames(300);
                Assert.Equal(GameState.Main_Menu, Game.GameMgr.State);
                Assert.False(Game.ObjMgr.Level_Started);
                Assert.False(Game.ObjMgr.Level_Fading);
                // LevelsCompleted is indexed by level number, so index 3 is the level just won.
                Assert.True(Game.LevelMgr.LevelsCompleted[3]);
                Assert.True(Game.MainMenu.Campaign_Map_Visible);
            }
        }

        [Fact]
        public void A_level_left_with_a_ghost_and_a_selection_starts_the_next_clean()
        {
            using (TestGame Game = Started(3))
            {
                Building Solar = Game.ObjMgr.Buildings.First(b => b.Type == Building_Type.Solar);
                Game.ObjMgr.Resources.Minerals = 500;
                Drag_Select(Game, Screen(Game, Solar) - new Vector2(20, 20), Keys.D, Keys.S, 3);
                // A frame holding C with a building selected starts a placement ghost, which shows
                // as Currently_Building.
                Game.Frame(default, new KeyboardState(Keys.C));
                Assert.True(Game.ObjMgr.Currently_Building);
                // Touch_Abort leaves the level, and the 30 frames let that finish.
                Game.Logic.Touch_Abort = true;
                Game.Frames(30);
                // Three Right presses and Enter on the menu start another level, shown below to be
                // 99.
                for (int i = 0; i < 3; i++) Game.Press(Keys.Right);
                Game.Press(Keys.Enter);
                Game.Frames(40);
                Assert.Equal(99, Game.LevelMgr.Level);
                // Neither the ghost, the selection nor the build lines may carry into the new
                // level.
                Assert.False(Game.ObjMgr.Currently_Building);
                Assert.Null(Game.ObjMgr.Prep_Building);
                Assert.Equal(0, Game.ObjMgr.Selections);
                Assert.Empty(Game.ObjMgr.Build_Lines);
                Game.Frames(2);
                // After two more frames, no building may be mid-construction without having been
                // started.
                Assert.All(Game.ObjMgr.Buildings, b => Assert.False(b.Currently_Building && !b.Start_Building));
            }
        }

        [Fact]
        public void The_planet_pass_moves_the_dark_turret_bullet()
        {
            using (TestGame Game = Started(2))
            {
                Dark_Turret Turret = Game.ObjMgr.DarkTurret;
                Turret.Fire();
                // Bullet_Pause is zeroed so the bullet moves on the very next frame. A changed
                // position shows the frame's planet pass moved it.
                Turret.Bullet_Pause = 0;
                Vector2 Start = Turret.bPos;
                Game.Frame();
                Assert.NotEqual(Start, Turret.bPos);
            }
        }
    }
}
