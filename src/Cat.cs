/*
 * A sprite that travels straight from its start to a random point scattered around the target. It
 * spins the whole way, grows during the first half of the trip and shrinks during the second. All
 * randomness comes from one seeded Random, so the same seed gives the same path. Finished is set
 * once the sprite is within one step of its target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI {
	public class Cat {
		public Vector2 Pos;
		public Vector2 Target;
		public Vector2 Origin;

		public float Rot;
		public float Distance;

		public float Scale;

		public float Movement_Speed;
		public float Movement_Rot;
		private float Rot_Speed;

		public bool Finished;

		public int Type;

		public Texture2D Tex;



		private float Half_Initial_Distance;
		private float ScaleFactor;


		public Cat( Vector2 InPos, Vector2 InTarget, float PlanetWidth, int InType, int RandSeed, Texture2D InTex ) {
			Tex = InTex;

			Type = InType;

			Origin = new Vector2( Tex.Width / 2, Tex.Height / 2 );

			Random rand = new Random( RandSeed );

			Pos = InPos;

			// Target is scattered in a square of side PlanetWidth/1.4 whose corner sits
			// PlanetWidth/2.5 up and left of InTarget. For example, a width of 140 gives a
			// 100-wide square starting 56 up and left.
			float Spread = PlanetWidth / 1.4f;
			float Corner_Offset = PlanetWidth / 2.5f;

			Target = new Vector2( ( InTarget.X - ( Corner_Offset ) ) + ( ( (float)rand.NextDouble() * Spread ) ), ( InTarget.Y - ( Corner_Offset ) ) + ( ( (float)rand.NextDouble() * Spread ) ) );

			Scale = 0.4f;
			Rot = (float)rand.NextDouble() - 0.5f;

			Half_Initial_Distance = Vector2.Distance( Pos, Target ) / 2.0f;

			// Spin starts in [-2, 2). Values within 0.5 of zero are pushed outward, so the
			// magnitude lies in [0.5, 2]. After dividing by 25, that is about 0.02 to 0.08 radians
			// per Move.
			Rot_Speed = ( ( (float)rand.NextDouble() - 0.5f ) * 4.0f );
			
			if( Rot_Speed < 0 && Rot_Speed > -0.5f ) {
				Rot_Speed -= 0.5f;
			}
			if( Rot_Speed >= 0 && Rot_Speed < 0.5f ) {
				Rot_Speed += 0.5f;
			}

			Rot_Speed /= 25.0f;

			Movement_Speed = (float)rand.NextDouble() + 0.5f;

			Movement_Rot = (float)Math.Atan2( ( Target.Y ) - ( Pos.Y ), ( ( Target.X ) - ( Pos.X ) ) );

			// Scale changes by Movement_Speed/175 each Move, so faster cats grow and shrink
			// faster.
			ScaleFactor = Movement_Speed / 175.0f;
		}


		public void Move() {
			// Distance still holds the previous call's value, which is 0 on the first call, so the
			// first call shrinks. After that, Scale rises while more than half the initial
			// distance remains.
			if( Distance > Half_Initial_Distance ) {
				Scale += ScaleFactor;
			}
			else {
				Scale -= ScaleFactor;
			}

			Rot += Rot_Speed;

			if( Rot < -(float)Math.PI ) {
				Rot += MathHelper.Pi * 2.0f;
			}
			if( Rot > (float)Math.PI ) {
				Rot -= MathHelper.Pi * 2.0f;
			}

			
			Distance = Vector2.Distance( Pos, Target );

			if( Distance > Movement_Speed ) {
				Pos.X += (float)Math.Cos( Movement_Rot ) * Movement_Speed;
				Pos.Y += (float)Math.Sin( Movement_Rot ) * Movement_Speed;
			}
			else {
				Finished = true;
			}
		}
	}
}
