/*
 * Tracks power and minerals along with their caps. Level_Power and Level_Minerals hold the base
 * caps set at construction or by Set. Update rebuilds the caps from those bases plus bonuses for
 * each living storage building, then clamps the current amounts down to the new caps.
 */
using System;

namespace Rogue_AI {
	public class Game_Resources {
		public int	Power,
					Power_Max,
					Minerals,
					Minerals_Max;

		private int Level_Power, Level_Minerals;

		private Building xCurB;

		public Game_Resources() {
			Power = 100;
			Power_Max = 100;
			Minerals = 100;
			Minerals_Max = 100;
			Level_Power = 100;
			Level_Minerals = 100;
		}

		public Game_Resources( int InPower, int InPower_Max, int InMinerals, int InMinerals_Max ) {
			Power = InPower;
			Power_Max = InPower_Max;
			Minerals = InMinerals;
			Minerals_Max = InMinerals_Max;
			Level_Power = Power_Max;
			Level_Minerals = Minerals_Max;
		}

		public void Set( int InPower, int InPower_Max, int InMinerals, int InMinerals_Max ) {
			Power = InPower;
			Power_Max = InPower_Max;
			Minerals = InMinerals;
			Minerals_Max = InMinerals_Max;
			Level_Power = Power_Max;
			Level_Minerals = Minerals_Max;
		}

		public void Update( Object_Manager ObjMgr ) {
			// Caps reset to the base on each call, so the bonuses are not added twice. For
			// example, a base of 100 power with two live energy stores gives 300.
			Power_Max = Level_Power;
			Minerals_Max = Level_Minerals;

			for( int i = 0; i < ObjMgr.Buildings.Count; i++ ) {
				xCurB = ObjMgr.Buildings[i];

				if( xCurB.Alive ) {
					if( xCurB.Type == Building_Type.Storage_Energy ) {
						Power_Max += 100;
					}
					if( xCurB.Type == Building_Type.Storage_Minerals ) {
						Minerals_Max += 200;
					}
				}
			}

			// This only lowers amounts that are above the cap, so losing storage discards the
			// excess.
			if( Power > Power_Max ) {
				Power = Power_Max;
			}
			if( Minerals > Minerals_Max ) {
				Minerals = Minerals_Max;
			}
		}
	}
}
