/*
 * Holds a line between two points with a caller-supplied distance and color string. Angle is the
 * direction from Pos to Target in radians and is computed once, so later changes to the endpoints
 * do not update it.
 */
using System;
using Microsoft.Xna.Framework;

namespace Rogue_AI {
	public class Build_Line {
		public Vector2 Pos;
		public Vector2 Target;
		public float Distance;
		public float Angle;
		public string Color;


		public Build_Line( Vector2 A, Vector2 B, float Dist, string InColor ) {
			Pos = A;
			Target	= B;
			Color = InColor;
			Distance = Dist;
			Angle = (float)Math.Atan2( ( Target.Y ) - ( Pos.Y ), ( ( Target.X ) - ( Pos.X ) ) ) ;
		}
	}
}
