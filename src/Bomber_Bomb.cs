/*
 * A bomb that flies in a straight line toward a fixed target at 5 units per Move call and cycles a
 * three-frame animation. It sets Finished once it is within one step of the target. The heading is
 * computed only once, in the constructor, so the bomb does not follow a target that moves.
 */
using System;
using Microsoft.Xna.Framework;

namespace Rogue_AI {
	public class Bomber_Bomb {
		public Vector2 Pos, Target, Origin;
		private Vector2 Heading;

		public int Damage, Range;
		public int Movement_Speed;
		public float Rot;

		private float fDistance;

		public int CurFrame;
		private int FrameDelay;
		private int FinalFrame;
		public bool Finished;


		public Bomber_Bomb( Vector2 iPos, Vector2 iTarget ) {
			Damage = 50;
			Range = 125;

			Pos = iPos;
			Target = iTarget;
			
			// Rot is the bearing minus a quarter turn, and Heading = (-sin Rot, cos Rot) turns it
			// back into the unit vector toward the target. Example: a target straight to the right
			// gives Rot = -π/2 and Heading (1, 0).
			Rot = (float)( Math.Atan2( ( Target.Y ) - ( Pos.Y ), ( ( Target.X ) - ( Pos.X ) ) ) - ( Math.PI / 2.0 ) );
			Heading = new Vector2( -(float)Math.Sin( Rot ), (float)Math.Cos( Rot ) );

			Movement_Speed = 5;

			Origin = new Vector2( 14, 14 );

			FrameDelay = 0;
			CurFrame = 0;
			FinalFrame = 3;

		}
		public void Move() {
			fDistance = Vector2.Distance( Pos, Target );

			if( fDistance > Movement_Speed ) {
				Pos.X += Heading.X * Movement_Speed;
				Pos.Y += Heading.Y * Movement_Speed;
			}
			else {
				Finished = true;
			}

			// CurFrame advances every third call and wraps after frame 2, so it cycles 0, 1, 2.
			FrameDelay++;
			if( FrameDelay > 2 ) {
				FrameDelay = 0;
				CurFrame++;
				if( CurFrame == FinalFrame ) {
					CurFrame = 0;
				}
			}
		}
	}
}
