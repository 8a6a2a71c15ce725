/*
 * Drives the main menu of a real game with keyboard presses and checks the resulting menu, level
 * and game state. Press holds its keys for one frame and releases them on the next, so each press
 * is one fresh push, and every frame adds a sixtieth of a second of game time. The helpers chain
 * the steps most tests share: leave the intro, open the campaign map, wait for a level to start.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Rogue_AI.Tests
{
    /// <summary>
    /// The main menu through Game1's input routing, driven with the keyboard stand-in.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Space is pressed once so the tests that use this begin at the main menu; the caller
        /// disposes the game.
        /// </summary>
        static TestGame Past_Intro()
        {
            TestGame Game = new TestGame();
            Game.Press(Keys.Space);
            return Game;
        }

        /// <summary>
        /// Right moves from item 0 to item 1 and Enter opens the campaign map; the 40 frames let
        /// the map grow to a scale of 1.0.
        /// </summary>
        static void Open_Map(TestGame Game)
        {
            Game.Press(Keys.Right);
            Game.Press(Keys.Enter);
            Game.Frames(40);
        }

        static void Until_Playing(TestGame Game)
        {
            // Capped at 60 frames, one second of game time, so a level that never starts fails the
            // assertions that follow instead of looping forever.
            for (int i = 0; i < 60 && !Game.ObjMgr.Level_Started; i++) Game.Frame();
        }

        [Fact]
        public void Intro_is_skipped_with_A()
        {
            using (TestGame Game = new TestGame())
            {
                // Twenty frames into the intro, one Enter hides it and drops its fade straight to
                // zero.
                Game.Frames(20);
                Game.Press(Keys.Enter);
                Assert.False(Game.MainMenu.Show_Intro);
                Assert.Equal(0f, Game.MainMenu.Intro_Fade);
            }
        }

        [Fact]
        public void Menu_items_step_once_per_stick_push_and_stay_within_three()
        {
            using (TestGame Game = Past_Intro())
            {
                // Left stick fully right for five frames still moves the selection only once, from
                // 0 to 1.
                GamePadState Right = new GamePadState(new Vector2(1, 0), Vector2.Zero, 0f, 0f, new Microsoft.Xna.Framework.Input.Buttons[0]);
                for (int i = 0; i < 5; i++) Game.Frame(Right);
                Assert.Equal(1, Game.MainMenu.Menu_Item_Selected);
                // The empty frame returns the stick to rest; from item 1, D and two Rights ask for
                // more steps than remain, and the selection stops at 3.
                Game.Frame();
                Game.Press(Keys.D);
                Game.Press(Keys.Right);
                Game.Press(Keys.Right);
                Assert.Equal(3, Game.MainMenu.Menu_Item_Selected);
                Game.Press(Keys.Left);
                Assert.Equal(2, Game.MainMenu.Menu_Item_Selected);
            }
        }

        [Fact]
        public void Campaign_map_opens_refuses_a_locked_level_and_closes()
        {
            using (TestGame Game = Past_Intro())
            {
                Open_Map(Game);
                Assert.Equal(Menu_State.Campaign, Game.MainMenu.MenuState);
                Assert.Equal(1.0f, Game.MainMenu.Campaign_Map_Scale);
                // Down selects level 1; completing level 1 lets the next Down reach level 2.
                Game.Press(Keys.Down);
                Assert.Equal(1, Game.MainMenu.Level_Selected);
                Game.LevelMgr.LevelsCompleted[1] = true;
                Game.Press(Keys.Down);
                Assert.Equal(2, Game.MainMenu.Level_Selected);
                Game.Press(Keys.Up);
                Assert.Equal(1, Game.MainMenu.Level_Selected);
                Game.Press(Keys.Back);
                Assert.False(Game.MainMenu.Campaign_Map_Visible);
                Assert.Equal(Menu_State.Main, Game.MainMenu.MenuState);
            }
        }

        [Fact]
        public void Hamster_tab_opens_only_after_level_8()
        {
            using (TestGame Game = Past_Intro())
            {
                Open_Map(Game);
                // While level 8 is not completed, E keeps tab 0; once it is, E opens campaign 8 on
                // level 9.
                Game.Press(Keys.E);
                Assert.Equal(0, Game.MainMenu.Campaign_Selected);
                Game.LevelMgr.LevelsCompleted[8] = true;
                Game.Press(Keys.E);
                Assert.Equal(8, Game.MainMenu.Campaign_Selected);
                Assert.Equal(9, Game.MainMenu.Level_Selected);
                Game.Press(Keys.Q);
                Assert.Equal(0, Game.MainMenu.Campaign_Selected);
            }
        }

        [Fact]
        public void Difficulty_chosen_on_the_map_starts_the_selected_level_with_it()
        {
            using (TestGame Game = Past_Intro())
            {
                Open_Map(Game);
                // Back here closes only the difficulty panel and keeps the map's state.
                Game.Press(Keys.Enter);
                Assert.True(Game.MainMenu.Show_Difficulty);
                Game.Press(Keys.Back);
                Assert.False(Game.MainMenu.Show_Difficulty);
                Assert.Equal(Menu_State.Campaign, Game.MainMenu.MenuState);
                Game.Press(Keys.Enter);
                // Two Ups end on difficulty 1, which level 1 then starts with, as isEasy confirms.
                Game.Press(Keys.Up);
                Game.Press(Keys.Up);
                Assert.Equal(1, Game.MainMenu.Menu_Difficulty_Selected);
                Game.Press(Keys.Enter);
                Until_Playing(Game);
                Assert.True(Game.ObjMgr.Level_Started);
                Assert.Equal(GameState.Playing, Game.GameMgr.State);
                Assert.Equal(1, Game.LevelMgr.Level);
                Assert.True(Game.LevelMgr.isEasy());
            }
        }

        [Fact]
        public void Survival_goes_through_the_difficulty_panel_to_level_98()
        {
            using (TestGame Game = Past_Intro())
            {
                Game.Press(Keys.Right);
                Game.Press(Keys.Right);
                Game.Press(Keys.Enter);
                Assert.Equal(Menu_State.Survival, Game.MainMenu.MenuState);
                Game.Press(Keys.Back);
                Assert.Equal(Menu_State.Main, Game.MainMenu.MenuState);
                // The selection is still item 2, so Enter reopens survival; Down then Enter starts
                // level 98 on hard.
                Game.Press(Keys.Enter);
                Game.Press(Keys.Down);
                Game.Press(Keys.Enter);
                Until_Playing(Game);
                Assert.Equal(98, Game.LevelMgr.Level);
                Assert.True(Game.LevelMgr.isHard());
            }
        }

        [Fact]
        public void Action_starts_level_99_at_once()
        {
            using (TestGame Game = Past_Intro())
            {
                for (int i = 0; i < 3; i++) Game.Press(Keys.Right);
                Game.Press(Keys.Enter);
                Until_Playing(Game);
                Assert.Equal(GameState.Playing, Game.GameMgr.State);
                Assert.Equal(99, Game.LevelMgr.Level);
            }
        }

        [Fact]
        public void Back_on_the_main_menu_quits()
        {
            using (TestGame Game = Past_Intro())
            {
                // MonoGame's Game keeps an exit request in the private field _shouldExit, read
                // here by reflection.
                FieldInfo Should_Exit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
                Game.Press(Keys.Escape);
                Assert.True((bool)Should_Exit.GetValue(Game));
            }
        }

        [Fact]
        public void Hamster_ending_waits_for_A_then_shows_the_map()
        {
            using (TestGame Game = Past_Intro())
            {
                // 300 frames, five seconds of game time, leave the ending showing until Enter
                // replaces it with the campaign map.
                Game.MainMenu.Show_Hamster_Ending = true;
                Game.Frames(300);
                Assert.True(Game.MainMenu.Show_Hamster_Ending);
                Game.Press(Keys.Enter);
                Assert.False(Game.MainMenu.Show_Hamster_Ending);
                Assert.True(Game.MainMenu.Campaign_Map_Visible);
            }
        }
    }
}
