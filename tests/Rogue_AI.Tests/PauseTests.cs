/*
 * Checks the pause menu, screen adjustment, saving and loading, and focus handling on a game
 * already playing level 3. Paused_On pauses with Space and moves Down to a menu item; the tests
 * show item 0 resumes, 1 opens the tutorial page, 2 toggles descriptions, 3 sets volume, 4 adjusts
 * the screen and 5 quits. Hold keeps one key down for many frames, for inputs that act on every
 * held frame. Saved files live at the path in Game1.Save_File, and a second TestGame built on the
 * same path reads them back.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Rogue_AI.Tests
{
    /// <summary>
    /// The pause menu, the screen adjustment, saved progress and options, and focus.
    /// </summary>
    public class PauseTests
    {
        /// <summary>
        /// Setting Save_File after the game has started redirects its later saves to that path.
        /// </summary>
        static TestGame Paused_On(int Item, string Save = null)
        {
            TestGame Game = LevelTests.Started(3);
            if (Save != null) Game1.Save_File = Save;
            Game.Press(Keys.Space);
            Assert.Equal(GameState.Paused, Game.GameMgr.State);
            for (int i = 0; i < Item; i++) Game.Press(Keys.Down);
            return Game;
        }

        /// <summary>
        /// The final empty frame releases the key, so the next press counts as a new push.
        /// </summary>
        static void Hold(TestGame Game, Keys Key, int Frames)
        {
            for (int i = 0; i < Frames; i++) Game.Frame(default, new KeyboardState(Key));
            Game.Frame();
        }

        [Fact]
        public void Resume_and_B_go_back_to_the_level_and_the_tutorial_page_waits_for_B()
        {
            using (TestGame Game = Paused_On(0))
            {
                Game.Press(Keys.Enter);
                Assert.Equal(GameState.Playing, Game.GameMgr.State);
                Assert.True(Game.Logic.GameRunning);
                // Pausing again and moving to item 1 opens the tutorial page; the first Back
                // closes only the page, the second resumes.
                Game.Press(Keys.Space);
                Game.Press(Keys.Down);
                Game.Press(Keys.Enter);
                Assert.True(Game.Show_Paused_Tutorial);
                Game.Press(Keys.Back);
                Assert.False(Game.Show_Paused_Tutorial);
                Assert.Equal(GameState.Paused, Game.GameMgr.State);
                Game.Press(Keys.Back);
                Assert.Equal(GameState.Playing, Game.GameMgr.State);
            }
        }

        [Fact]
        public void Quit_to_menu_aborts_the_level()
        {
            using (TestGame Game = Paused_On(5))
            {
                Game.Press(Keys.Enter);
                Assert.Equal(GameState.Main_Menu, Game.GameMgr.State);
                Assert.False(Game.ObjMgr.Level_Started);
            }
        }

        [Fact]
        public void Descriptions_toggle_and_volume_steps_in_tenths_between_0_and_1()
        {
            using (TestGame Game = Paused_On(2))
            {
                // Item 2 turns descriptions off; item 3's volume stays at 1 when raised, and from
                // 0.9 ten more steps down would give -0.1 but stop at 0.
                Game.Press(Keys.Enter);
                Assert.False(Game.Hud.Paused_Options_BuildDesc_On);
                Game.Press(Keys.Down);
                Game.Press(Keys.Right);
                Assert.Equal(1f, Game.ObjMgr.Global_Music_Volume);
                Game.Press(Keys.Left);
                Assert.Equal(0.9f, Game.ObjMgr.Global_Music_Volume);
                for (int i = 0; i < 10; i++) Game.Press(Keys.Left);
                Assert.Equal(0f, Game.ObjMgr.Global_Music_Volume);
            }
        }

        [Fact]
        public void Screen_adjustment_is_kept_with_A_undone_with_B_and_bounded_to_a_tenth()
        {
            using (TestGame Game = Paused_On(4))
            {
                Game.Press(Keys.Enter);
                Assert.Equal(GameState.Screen_Adjustment, Game.GameMgr.State);
                // 200 frames of Right would move each side 200 pixels but stop at a tenth of 1280:
                // left 128 and right 1152; 20 frames of Down move top to 20 and bottom to 700,
                // under their bound.
                Hold(Game, Keys.Right, 200);
                Hold(Game, Keys.Down, 20);
                Game.Press(Keys.Enter);
                Assert.Equal(GameState.Paused, Game.GameMgr.State);
                Assert.Equal(new[] { 128, 1152, 20, 700 }, new[] { Game.Hud.Side_Left, Game.Hud.Side_Right, Game.Hud.Side_Top, Game.Hud.Side_Bottom });
                Game.Press(Keys.Enter);
                // Re-entering and holding Left pushes the left side out to 0, and Back restores
                // the 128 kept earlier.
                Hold(Game, Keys.Left, 200);
                Assert.Equal(0, Game.Hud.Side_Left);
                Game.Press(Keys.Back);
                Assert.Equal(GameState.Paused, Game.GameMgr.State);
                Assert.Equal(new[] { 128, 1152, 20, 700 }, new[] { Game.Hud.Side_Left, Game.Hud.Side_Right, Game.Hud.Side_Top, Game.Hud.Side_Bottom });
            }
        }

        [Fact]
        public void Progress_and_options_saved_come_back_in_a_new_game()
        {
            string Save = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            using (TestGame Game = Paused_On(2, Save))
            {
                Game.LevelMgr.LevelsCompleted[3] = true;
                // One frame after level 3 is marked completed, the save file exists.
                Game.Frame();
                Assert.True(File.Exists(Save));
                Game.Press(Keys.Enter);
                // Volume drops to 0.9, then ten frames of Right on item 4 move the sides to 10 and
                // 1270.
                Game.Press(Keys.Down);
                Game.Press(Keys.Left);
                Game.Press(Keys.Down);
                Game.Press(Keys.Enter);
                Hold(Game, Keys.Right, 10);
                Game.Press(Keys.Enter);
            }
            using (TestGame Game = new TestGame(Save))
            {
                Assert.True(Game.LevelMgr.LevelsCompleted[3]);
                Assert.Equal(1, Game.LevelMgr.LevelsCompleted.Count(l => l));
                Assert.Equal(new[] { 10, 1270, 0, 720 }, new[] { Game.Hud.Side_Left, Game.Hud.Side_Right, Game.Hud.Side_Top, Game.Hud.Side_Bottom });
                // The reloaded targeting reticle sits at 640, 360, the middle of the 1280 by 720
                // area.
                Assert.Equal(new Vector2(640, 360), Game.Hud.Targeting_Ret_Pos);
                Assert.False(Game.Hud.Paused_Options_BuildDesc_On);
                Assert.Equal(0.9f, Game.ObjMgr.Global_Music_Volume);
            }
        }

        [Fact]
        public void A_missing_or_unreadable_save_file_leaves_the_defaults()
        {
            string Save = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The first pass has no file at that path, the second a truncated XML document; both
            // must load the defaults and still run frames.
            foreach (bool Unreadable in new[] { false, true })
            {
                if (Unreadable) File.WriteAllText(Save, "<SaveGameData><LevelsCompleted>");
                using (TestGame Game = new TestGame(Save))
                {
                    Assert.DoesNotContain(true, Game.LevelMgr.LevelsCompleted);
                    Assert.Equal(1280, Game.Hud.Side_Right);
                    Assert.True(Game.Hud.Paused_Options_BuildDesc_On);
                    Assert.Equal(1f, Game.ObjMgr.Global_Music_Volume);
                    Game.Frames(2);
                }
            }
        }

        [Fact]
        public void Losing_focus_pauses_the_logic_until_it_comes_back()
        {
            using (TestGame Game = new TestGame())
            {
                Game.Frame();
                // Losing focus stops the logic, and frames run meanwhile do not restart it.
                Game.Focus(false);
                Assert.False(Game.Logic.GameRunning);
                Game.Frames(2);
                Game.Focus(true);
                Assert.True(Game.Logic.GameRunning);
            }
        }
    }
}
