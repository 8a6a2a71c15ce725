/*
 * Records a link between two buildings by copying their positions and IDs at construction. Angle
 * points from A to B in radians, and later moves of either building are not reflected.
 */
using System;
using Microsoft.Xna.Framework;

namespace Rogue_AI {
	public class Energy_Link {
		public int ID;

		public int Pos_ID;
		public int Target_ID;

		public Vector2 Pos;
		public Vector2 Target;
		public float Distance;
		public float Angle;


		public Energy_Link( Building A, Building B, float Dist, int id ) {
			Pos = A.Pos;
			Pos_ID = A.ID;

			Target = B.Pos;
			Target_ID = B.ID;

			ID = id;
			Distance = Dist;
			Angle = (float)Math.Atan2( ( Target.Y ) - ( Pos.Y ), ( ( Target.X ) - ( Pos.X ) ) ) ;
		}
	}
}
