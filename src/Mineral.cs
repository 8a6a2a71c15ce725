/*
 * A mineable deposit whose starting amount and spin depend on its size and a seeded Random. Mine
 * subtracts from Amount and returns false once Amount reaches zero or below.
 */
using System;
using Microsoft.Xna.Framework;

namespace Rogue_AI {
	public class Mineral {
		public int ID;

		public Vector2 Pos;

		public float Rot, RotSpeed;
		public Vector2 Origin;

		public float Scale;

		public int Amount;

		public Mineral_Size Size;

		public int width, height;


		public Mineral( int SetId, Vector2 SetPos, Mineral_Size SetSize, int Rand, int Width, int Height ) {
			Random random = new Random( Rand );

			ID = SetId;
			Pos = SetPos;
			// The 200-399 default applies to any size not listed below. Random.Next(n) excludes n,
			// so Medium_Blue gets 500-999, Gas 80-99 and Gas_Small 25-34.
			Amount = random.Next( 200 ) + 200;
			if( SetSize == Mineral_Size.Small_Blue ) {
				Amount = random.Next( 200 ) + 200;
			}
			if( SetSize == Mineral_Size.Medium_Blue ) {  //Medium
				Amount = random.Next( 500 ) + 500;
			}
			if( SetSize == Mineral_Size.Gas ) {
				Amount = random.Next( 20 ) + 80;
			}
			if( SetSize == Mineral_Size.Gas_Small ) {
				Amount = random.Next( 10 ) + 25;
			}
			Size = SetSize;
			width = Width;
			height = Height;
			Origin = new Vector2( width / 2, height / 2 );
			// Rand also sets the starting rotation and the spin direction: above 180 spins
			// negative, and 180 or below spins positive.
			Rot = Rand;

			float r = Rand - 180.0f;

			int Direction = 0;
			if( r > 0 ) {
				Direction = -1;
			}
			else {
				Direction = 1;
			}


			if( Size == Mineral_Size.Small_Blue ) {
				RotSpeed = 0.54f;

			}
			if( Size == Mineral_Size.Medium_Blue ) {  //Medium
				RotSpeed = 0.18f;

			}
			if( Size == Mineral_Size.Large_Blue ) { //Large
				RotSpeed = 0.1f;

			}
			if( Size == Mineral_Size.Rock_Blue ) { //Rock
				RotSpeed = 0.08f;

			}
			if( Size == Mineral_Size.Small_Purple ) { //Smaller
				RotSpeed = 0.50f;

			}
			if( Size == Mineral_Size.Medium_Purple ) { //Medium
				RotSpeed = 0.2f;

			}
			if( Size == Mineral_Size.Gas ) {
				RotSpeed = 0.11f;

			}
			if( Size == Mineral_Size.Gas_Small ) {
				RotSpeed = 0.41f;

			}
			// Speeds are scaled down by 100 per Move, so Small_Blue becomes 0.0054. A size not
			// listed keeps a RotSpeed of 0.
			RotSpeed /= 100.0f;
			RotSpeed *= Direction;
		}

		public bool Mine( int HowMuch ) {
			// Amount is not clamped and can go negative.
			Amount -= HowMuch;
			if( Amount <= 0 ) {
				return false;
			}
			return true;
		}
	}
}
