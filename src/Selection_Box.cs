/*
 * Tracks a drag rectangle. Start pins both corners to one point, and Update moves the end corner
 * by a delta rather than to an absolute position.
 */
using Microsoft.Xna.Framework;

namespace Rogue_AI {
	public class Selection_Box {
		public float X, Y;
		public float EndX, EndY;


		public Selection_Box() { }

		public void Start( float InX, float InY ) {
			X = InX;
			EndX = X;

			Y = InY;
			EndY = Y;
		}

		public void Update( float InX, float InY ) {
			EndX += InX;
			EndY += InY;
		}
	}
}
