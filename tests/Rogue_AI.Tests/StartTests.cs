/*
 * Checks that a new game loads its content and that a game missing its music sound bank still runs
 * without music. Unloaded uses reflection to list every public texture, sound, font or animation
 * field still null, leaving out the names in NeverUsed and those starting with Tex_Tutorial. The
 * music test moves the bank file aside and always moves it back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Rogue_AI.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Fields named here may stay null without failing the content check.
        /// </summary>
        static readonly string[] NeverUsed = { "Texture_Bg_1", "Texture_Bg_2", "Texture_Bg_3", "Texture_Bg_4", "Tex_Bg",
            "Tex_B_Miner_Laser", "Tex_Energy_Link_Green", "Tex_Health_Bar", "Tex_Planet", "Tex_Cat_1", "Tex_Cat_2", "Tex_Cat_3",
            "Tex_Destroyer", "Snd_Laser1", "Snd_Tick", "Snd_Campaign_Menu_Shrink", "Snd_Campaign_Menu_Change", "Snd_Build_Grow",
            "Snd_Build_Shrink", "GLTex", "Tex_Resources_Text", "Tex_Upgrade_Panel_Energy", "Tex_Minimap_Dot", "Tex_Minimap_Screen",
            "Tex_Minimap_Dots", "Tex_Target", "Tex_Cutter", "Tex_Start_Button", "Tex_Back_To_Quit_Button", "Tex_Intro_Skip" };

        /// <summary>
        /// Returns Owner.Field names so a failure shows which fields are null; an empty array means
        /// all are loaded.
        /// </summary>
        static string[] Unloaded(object Owner)
        {
            return Owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => typeof(Texture).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(SoundEffect)
                    || f.FieldType == typeof(SpriteFont) || f.FieldType == typeof(SpriteAnimation))
                .Where(f => !NeverUsed.Contains(f.Name) && !f.Name.StartsWith("Tex_Tutorial") && f.GetValue(Owner) == null)
                .Select(f => Owner.GetType().Name + "." + f.Name).ToArray();
        }

        [Fact]
        public void Game_starts_with_all_content_loaded_and_draws_the_main_menu()
        {
            using (TestGame Game = new TestGame())
            {
                Assert.Empty(Unloaded(Game.ObjMgr).Concat(Unloaded(Game.Hud)).Concat(Unloaded(Game.MainMenu)));
                // Animations are objects whose texture loads separately, so each one's Tex is
                // checked.
                Assert.All(new[] { Game.ObjMgr.Animation_Explosion, Game.ObjMgr.Animation_Missile, Game.ObjMgr.Animation_BlackHole,
                    Game.ObjMgr.Animation_Bomber_Bomb, Game.ObjMgr.Animation_Bomber_Charge, Game.ObjMgr.Animation_BomberBomb_Explode,
                    Game.ObjMgr.Animation_Missile_Explosion }, a => Assert.NotNull(a.Tex));
                Assert.True(Game.Music_Player.Enabled);
                Assert.True(Game.MainMenu.Show_Intro);
                Game.Frames(3);
                Assert.Equal(GameState.Main_Menu, Game.GameMgr.State);
                Assert.True(Game.Logic.GameRunning);
            }
        }

        [Fact]
        public void Without_its_music_banks_the_game_starts_pauses_and_resumes_silent()
        {
            // The file sits under the test output folder; tests in this assembly run one at a
            // time, so no other game starts while it is moved away.
            string Bank = Path.Combine(AppContext.BaseDirectory, "Content", "Sound", "Music", "Sound Bank.xsb");
            File.Move(Bank, Bank + ".moved");
            try
            {
                using (TestGame Game = new TestGame())
                {
                    Assert.False(Game.Music_Player.Enabled);
                    Game.Focus(false);
                    Game.Focus(true);
                    Game.Frames(3);
                    Assert.True(Game.Logic.GameRunning);
                }
            }
            finally
            {
                // Restored in finally so later tests find the bank even if this one fails.
                File.Move(Bank + ".moved", Bank);
            }
        }
    }
}
