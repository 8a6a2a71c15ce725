/*
 * A homing missile that turns toward TargetPos by at most one degree per Move. It keeps its
 * heading Rot in degrees and converts it to radians to step forward. It finishes when within one
 * step of the target, when Life runs out after 600 moves, or when Hit drops Health to zero or
 * below. Update_Target lets the caller move the aim point between moves.
 */
using System;
using Microsoft.Xna.Framework;

namespace Rogue_AI {
	public class Cruiser_Missile {
		public int Health, Life;
		public int ID, TargetID;

		public Vector2 Pos, TargetPos;
		public int Damage, Range;

		public float Rot, DrawRot;

		public bool Finished;

		private int Width, Height;

		public int CurFrame;

		private float Movement_Speed, fDistance;
		private float ROT_FACTOR;
		private float HALF_PI;
		private float DRAW_FACTOR;
		private int FinalFrame;
		private int FrameDelay;
		public Vector2 Origin;
		public string Type;

		public Cruiser_Missile() {
			Health = 16;
			Life = 600;
			ID = -1;
			TargetID = -1;
		}
		public Cruiser_Missile( int InID, Vector2 InPos, Vector2 InTargetPos, float Rand, float InRot, string InType ) {
			Health = 16;
			Life = 600;
			ID = InID;
			Finished = false;

			// ROT_FACTOR converts degrees to radians, and DRAW_FACTOR adds three quarter turns to
			// the drawn angle.
			ROT_FACTOR = 0.017453292f;
			HALF_PI = 1.5707964f;
			DRAW_FACTOR = ( HALF_PI * 3 );
			Damage = 100;
			Range = 80;

			Pos = new Vector2( InPos.X, InPos.Y );
			TargetPos = InTargetPos;

			Type = InType;

			// Only the "LRM" type gets a start speed here; for any other type Movement_Speed stays
			// 0.
			if( Type == "LRM" ) {
				Movement_Speed = Rand + 5.0f;
			}

			Width = 17;
			Height = 17;

			Origin = new Vector2( Width / 2, Height / 2 );

			Rot = InRot;

			FrameDelay = 0;
			CurFrame = 0;
			FinalFrame = 8;
		}

		public void Update_Target( Vector2 InTargetPos ) {
			TargetPos.X = InTargetPos.X;
			TargetPos.Y = InTargetPos.Y;
		}

		public void Hit( int Damage ) {
			Health -= Damage;
			if( Health <= 0 ) {
				Finished = true;
			}
		}

		public void Move() {
			// Speed bleeds off by 0.1 per move until it is no longer above 3.
			if( Movement_Speed > 3 ) {
				Movement_Speed -= 0.1f;
			}

			fDistance = Vector2.Distance( Pos, TargetPos );

			float Bearing =  (float)( Math.Atan2( ( TargetPos.Y ) - ( Pos.Y ), ( ( TargetPos.X ) - ( Pos.X ) ) ) * 180.0f / Math.PI );
			int Left = 0, Right = 0;
			bool LeftDone = false, RightDone = false;

			// The loop searches outward from the target bearing one degree at a time on each side
			// until one side reaches the current heading, and the side found picks the turn
			// direction. Example: with target 10 and heading 5, Left reaches 5 at i = 5, so Rot
			// goes up by one toward 10.
			int Target_Deg = (int)Bearing, Rot_Deg = (int)Rot;
			if( Target_Deg != Rot_Deg ) {
				for( int i = 0; i < 360; i++ ) {
					Left = Target_Deg - i;
					Right = Target_Deg + i;

					if( Left <= -181 ) {
						Left += 361;
					}
					if( Right >= 181 ) {
						Right -= 361;
					}

					if( Left == Rot_Deg ) {
						LeftDone = true;
					}
					if( Right == Rot_Deg ) {
						RightDone = true;
					}

					if( LeftDone || RightDone ) {
						break;
					}
				}
			}
			if( LeftDone && RightDone == false ) {
				Rot += 1.0f;
			}
			else if( LeftDone ) {
				Rot += 1.0f;
			}
			else if( RightDone ) {
				Rot -= 1.0f;
			}

			// Wraps the heading back into roughly -180 to 180 degrees, using the same 361 step as
			// the search loop.
			if( Rot <= -181 ) {
				Rot += 361.0f;
			}
			if( Rot >= 181 ) {
				Rot -= 361.0f;
			}

			float Rot_Rad = Rot * ROT_FACTOR;

			// Rot_Rad drives the movement, while DrawRot is that angle turned three quarters for
			// the sprite.
			DrawRot = Rot_Rad + DRAW_FACTOR;
			if( fDistance > Movement_Speed ) {
				Pos.X += (float)Math.Cos( Rot_Rad ) * Movement_Speed;
				Pos.Y += (float)Math.Sin( Rot_Rad ) * Movement_Speed;
			}
			else {
				Finished = true;
			}

			// Life counts moves, so a missile expires after 600 Move calls even if it never
			// reaches its target.
			Life--;
			if( Life <= 0 ) {
				Finished = true;
			}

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
