/*
 * Holds the game state in the public State field, which starts at the main menu; there is no other
 * logic.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Rogue_AI {
	public class Game_Manager {
		public GameState State;

		public Game_Manager() {
			State = GameState.Main_Menu;
		}

	}
}
