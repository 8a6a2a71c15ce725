/*
 * A turret that is built up, charged, and then fires a single bullet toward a fixed Target, with a
 * trail that draws the bullet's recent positions. Build converts spent power into percent
 * complete, and Charge raises Percent_Charging by one per call. Fire places the bullet at the
 * turret and creates the trail. Move_Bullet updates that trail, so it needs Fire to have run
 * first. The bullet moves 40 one-unit steps per call, then sets Finished and drops the trail on
 * the first call that starts within 40 units of Target.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Rogue_AI {
	public class Dark_Turret {
		public Vector2 Pos, Origin;
		public float Width, Height;
		public float Rot, DrawRot;


		public float Percent_Done, Percent_Charging;
		public float Percent_Per_Power;
		public float Power_Max_Per_Tick;


		public Texture2D Tex;
		public Texture2D Tex_Full;
		public Texture2D Tex_Trail;


		public bool Fired, Finished;
		public bool CatsLaunched;


		private float Half_Width;


		public Vector2 bPos;
		public Vector2 Target;
		public float Movement_Speed;
		public float fDistance;
		public float bRot;


		private Dark_Turret_Trail Trail;


		public int Bullet_Pause;


		/// <summary>
		/// ROT_FACTOR converts radians to degrees.
		/// </summary>
		private float ROT_FACTOR = 57.29578f;
		private float HALF_PI = 1.5707964f;



		public Dark_Turret( Texture2D InTex, Texture2D InTexFull, Texture2D InTexTrail, Vector2 InPos, Vector2 InTarget ) {
			Pos = InPos;
			Target = InTarget;
			Movement_Speed = 40.0f;
			fDistance = 1000.0f;

			Rot = 0.0f;
			DrawRot = 0.0f;

			Tex = InTex;
			Tex_Full = InTexFull;
			Tex_Trail = InTexTrail;

			Width = Tex.Width;
			Height = Tex.Height;

			Half_Width = Width / 2.0f;

			Origin = new Vector2( Half_Width, Half_Width );

			Percent_Per_Power = 0.0111f;
			Power_Max_Per_Tick = 10.0f;
		}


		public void Draw( SpriteBatch sb, Vector2 PlayerPos, Texture2D TexBar ) {
			if( Trail != null ) {
				Trail.Draw( sb, PlayerPos );
			}

			sb.Draw( Tex, Pos - PlayerPos, null, Color.White, DrawRot, Origin, 1f, SpriteEffects.None, 0f );

			// While charging, the full texture is overlaid with gray and alpha scaled from percent
			// toward 0-255. Otherwise a 2-pixel bar along the top-left edge shows build progress;
			// for example, 50 percent on a 64-wide texture is 32 pixels.
			if( Percent_Charging > 0 ) {
				int c = (int)( Percent_Charging * 2.55f );
				sb.Draw( Tex_Full, Pos - PlayerPos, null, new Color( c, c, c, c ), DrawRot, Origin, 1f, SpriteEffects.None, 0f );
			}
			else {
				sb.Draw( TexBar, new Rectangle( (int)( Pos.X - PlayerPos.X - Tex.Width / 2 ), (int)( Pos.Y - PlayerPos.Y - Tex.Height / 2 ), (int)( ( Percent_Done / 100.0f ) * Tex.Width ), 2 ), Color.White );
			}
		}
		public void Charge() {
			Percent_Charging++;
		}
		public void Rotate( Vector2 PlayerPos ) {
			// Rot ends in degrees, a quarter turn ahead of the bearing to Target, while DrawRot
			// stays in radians.
			Rot = (float)Math.Atan2( ( Target.Y ) - ( Pos.Y ), ( ( Target.X ) - ( Pos.X ) ) ) ;
			DrawRot = Rot + ( HALF_PI * 3 );

			Rot += HALF_PI;
			Rot *= ROT_FACTOR;
		}

		/// <summary>
		/// Spends at most Power_Max_Per_Tick power per call and returns the amount spent, so the
		/// caller can deduct it. Each unit adds 0.0111 percent. For example, 15 power spends 10 and
		/// adds 0.111 percent, so 100 percent takes about 9009 power.
		/// </summary>
		public float Build( float Power ) {
			if( Power > Power_Max_Per_Tick ) {
				Percent_Done += Percent_Per_Power * Power_Max_Per_Tick;
				return Power_Max_Per_Tick;
			}
			else { 
				Percent_Done += Percent_Per_Power * Power;
				return Power;
			}
		}

		public void Fire() {
			bPos = Pos;

			Trail = new Dark_Turret_Trail( Tex_Trail, 4, 128, 8, 8, bPos );

			Fired = true;
		}

		public void Move_Bullet() {
			// Charging fades by 10 per bullet move, and it keeps fading even while the bullet is
			// paused.
			if( Percent_Charging > 0 ) {
				Percent_Charging -= 10;
			}

			// While Bullet_Pause is positive, the bullet holds still for that many calls.
			if( Bullet_Pause > 0 ) {
				Bullet_Pause--;
				return;
			}

			fDistance = Vector2.Distance( bPos, Target );

			// Subtracting a quarter turn and then taking (-sin, cos) gives the unit vector toward
			// Target. bRot is then kept in degrees.
			bRot = (float)Math.Atan2( ( Target.Y ) - ( bPos.Y ), ( ( Target.X ) - ( bPos.X ) ) ) ;
			bRot -= HALF_PI;
			
			float Dir_X = -(float)Math.Sin( bRot );
			float Dir_Y = (float)Math.Cos( bRot );
			bRot *= ROT_FACTOR;

			// fDistance is measured once before the loop, so a call moves either the full 40 units
			// or not at all. The bullet therefore finishes up to 40 units short of Target.
			for( int i = 0; i < Movement_Speed; i++ ) {
				if( fDistance > Movement_Speed ) {
					bPos.X += Dir_X;
					bPos.Y += Dir_Y;

					Trail.Update_Pos( bPos.X, bPos.Y );
				}
				else {
					Finished = true;
					Trail = null;
					
					return;
				}
			}
		}
	}

	/// <summary>
	/// Keeps Animations corner points in a flat list of x,y pairs, oldest first. Each update drops
	/// the oldest pair and appends the newest, so the list length never changes.
	/// </summary>
	class Dark_Turret_Trail {
		private Texture2D Tex;

		private int Size, HalfSize;
		private int Animations, Columns, Rows;
		private float Corner_X, Corner_Y;
		private List<float> Vertices;

		public Vector2 Pos;


		public Dark_Turret_Trail( Texture2D InTex, int InSize, int InAnimations, int InColumns, int InRows, Vector2 InPos ) {
			Tex = InTex;

			Size = InSize;
			HalfSize = Size / 2;
			Pos = InPos;

			Animations = InAnimations;
			Columns = InColumns;
			Rows = InRows;

			Vertices = new List<float>();
			Corner_X = Pos.X - HalfSize;
			Corner_Y = Pos.Y - HalfSize;

			// Every slot starts at the starting corner, so Draw has a full list before the bullet
			// has moved.
			for( int i = 0; i < Animations; i++ ) {
				Vertices.Add( Corner_X );
				Vertices.Add( Corner_Y );
			}
		}
		public void Update_Pos( float InX, float InY ) {
			//---Pop off the front two floats
			Vertices.RemoveRange( 0, 2 );

			//---Add and object to the end
			Corner_X = InX - HalfSize;
			Corner_Y = InY - HalfSize;

			Vertices.Add( Corner_X );
			Vertices.Add( Corner_Y );
		}

		public void Draw( SpriteBatch sb, Vector2 PlayerPos ) {
			int Current_Array_Pos = 0;

			// Draws Rows × Columns sheet cells with two list points per cell, reading 2 × Rows ×
			// Columns points. With the 8×8 grid and 128 points that Fire uses, this covers the
			// whole list. The Pos terms cancel, leaving each point minus PlayerPos.
			for( int j = 0; j < Rows; j++ ) {
				for( int i = 0; i < Columns; i++ ) {
					sb.Draw( Tex, Pos - PlayerPos - Pos + new Vector2( Vertices[Current_Array_Pos], Vertices[Current_Array_Pos + 1] ), new Rectangle( i * Size, ( j * Size ), Size, Size ), Color.White, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0.0f );
					Current_Array_Pos += 2;
					sb.Draw( Tex, Pos - PlayerPos - Pos + new Vector2( Vertices[Current_Array_Pos], Vertices[Current_Array_Pos + 1] ), new Rectangle( i * Size, ( j * Size ), Size, Size ), Color.White, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0.0f );
					Current_Array_Pos += 2;
				}
			}

		}
	}
}
