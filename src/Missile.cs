/*
 * A missile that re-aims at TargetPos on every Move and flies at a fixed speed until it is within
 * one step. "SRM" missiles add a sideways wobble: Variance swings back and forth, reversing at -30
 * and 30, and is added to the heading. The wobble shrinks as the missile closes and stops inside
 * 100 units. Both Move and Draw advance FrameDelay, so the animation rate depends on how often
 * each is called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI {
	public class Missile {
		private Texture2D Tex;


		public Vector2 Pos;
		public Vector2 TargetPos;
		public Ship Target;

		public int Damage, Range;
		private int Width, Height;

		private int CurX, CurY;

		private float Movement_Speed, fDistance;

		public float Rot, DrawRot;

		public bool Finished;
		private int FinalFrame;
		private int FrameDelay;

		public int CurFrame;

		private float ROT_FACTOR = 57.29578f;
		private float HALF_PI = 1.5707964f;

		public string Type;
		public Vector2 Origin;

		private int Variance = 1;
		private bool Variance_Dir;


		public Missile( int InDamage, int Rand, Vector2 InPos, Vector2 InTargetPos, string InType, Texture2D InTex ) {
			Tex = InTex;

			Damage = InDamage;
			Range = 80;

			Pos = new Vector2( InPos.X, InPos.Y );
			TargetPos = InTargetPos;

			Type = InType;

			if( Type == "LRM" ) {
				Movement_Speed = 10.0f;
			}
			if( Type == "SRM" ) {
				// Speed drops by one for each whole 30 of Rand, using integer division; for
				// example, Rand 45 gives speed 9. Rand also seeds the wobble.
				Movement_Speed = 10 - ( Rand / 30 );
				Variance = Rand;
			}

			Width = 17;
			Height = 17;

			CurX = 0;
			CurY = 0;

			Origin = new Vector2( Width / 2, Height / 2 );

			// Rot ends in degrees, a quarter turn behind the bearing, while DrawRot is the bearing
			// plus three quarter turns in radians.
			Rot = (float)Math.Atan2( ( TargetPos.Y ) - ( Pos.Y ), ( ( TargetPos.X ) - ( Pos.X ) ) ) ;
			DrawRot = Rot + ( HALF_PI * 3 );

			Rot -= HALF_PI;
			Rot *= ROT_FACTOR;

			FrameDelay = 0;
			CurFrame = 0;
			FinalFrame = 8;
		}

		public void Move() {
			fDistance = Vector2.Distance( Pos, TargetPos );

			Rot = (float)Math.Atan2( ( TargetPos.Y ) - ( Pos.Y ), ( ( TargetPos.X ) - ( Pos.X ) ) ) ;
			Rot -= HALF_PI;

			if( Type == "SRM" ) {
				// Example: Variance 30 at 500 units adds 1 radian, and at 150 units about 0.43.
				if( fDistance > 400 ) {
					Rot += Variance / 30.0f;
				}
				else if( fDistance > 200 ) {
					Rot += Variance / 50.0f;
				}
				else if( fDistance > 100 ) {
					Rot += Variance / 70.0f;
				}

				if( Variance_Dir ) {
					Variance++;
				}
				else {
					Variance--;
				}
				if( Variance_Dir && Variance >= 30 ) {
					Variance_Dir = false;
				}
				if( !Variance_Dir && Variance <= -30 ) {
					Variance_Dir = true;
				}
			}


			float Dir_X = -(float)Math.Sin( Rot );
			float Dir_Y = (float)Math.Cos( Rot );
			// DrawRot takes the offset radian angle before Rot is converted to degrees.
			DrawRot = Rot ;
			Rot *= ROT_FACTOR;

			if( fDistance > Movement_Speed ) {
				Pos.X += Dir_X * Movement_Speed;
				Pos.Y += Dir_Y * Movement_Speed;
			}
			else {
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
		/// <summary>
		/// The sheet holds four frames per row, and the cell resets to the first once CurY*4+CurX
		/// reaches 8. CurFrame is counted separately from CurX and CurY.
		/// </summary>
		public void Draw( SpriteBatch sb, Vector2 PlayerPos ) {
			sb.Draw( Tex, Pos - PlayerPos, new Rectangle( CurX * Width, CurY * Height, Width, Height ), Color.White, DrawRot, Origin, 1.0f, SpriteEffects.None, 0.0f );

			FrameDelay++;
			if( FrameDelay > 4 ) {
				FrameDelay = 0;
				CurFrame++;
				CurX++;
				if( CurX == 4 ) {
					CurX = 0;
					CurY++;
				}
				if( CurY * 4 + CurX == FinalFrame ) {
					CurX = 0;
					CurY = 0;
				}
			}
		}
	}
}
