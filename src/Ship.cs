/*
 * Holds one ship's state in a top-down game: health, targeting, weapon timing, movement and extra
 * data for each ship type. The constructor picks stats by Ship_Type; Speed sets how far each move
 * goes and, for fighters, raiders and minerals, also the weapon range. Move steers straight at
 * MoveToPos, while Cruiser_Move turns Rot one degree per call toward Target_A_Pos and then
 * advances along that heading. Update_Cooldown counts Weapon_Cooldown down.
 * Carrier_Launch_Fighters raises the cooldown and sets Weapon_DrawLength, which
 * Carrier_Update_Launch_Coords then counts down one per call. Frozen stops movement and cooldowns
 * but not damage.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI
{
    public class Ship
    {
        public int ID;
        public bool Alive;
        /// <summary>
        /// When true, Update_Cooldown, Move and Cruiser_Move return at once, while Hit still
        /// subtracts health.
        /// </summary>
        public bool Frozen;
        public int Health;
        public int Health_Max;
        public Ship_Type Type;
        public Vector2 Pos;
        public Vector2 Origin;

        public float OriginX;
        public float OriginY;

        /// <summary>
        /// Move stores radians here (heading plus Move_Offset), whereas Cruiser_Move treats it as
        /// degrees wrapped near -180..180.
        /// </summary>
        public float Rot;
        public float Scale;
        /// <summary>
        /// A carrier spins this by 0.001 radians per Move, and cruisers set it while moving;
        /// Carrier_Launch_Fighters reads it to aim the four launches.
        /// </summary>
        public float fDrawRot;
        public float Tex_Offset = (float)(Math.PI / 2);
        /// <summary>
        /// Added to the atan2 heading in Move, and Movement then uses (-sin, cos) of the sum, so
        /// the step works out to (cos a, sin a), which points straight at MoveToPos.
        /// </summary>
        public float Move_Offset = (float)(Math.PI * 1.5);

        public int width;
        public int height;

        public Texture2D Tex_Body;
        public Texture2D Tex_Weapon;
        public Texture2D Tex_Health;
        public Texture2D Tex_Charge;

        public int Target_ID;
        public bool HasTarget;
        public float TargetCooldown;
        public Vector2 TargetPos;

        public int Weapon_Damage;
        /// <summary>
        /// Counted down by the gt passed to Update_Cooldown and raised by Weapon_Delay in the same
        /// units; it may go below zero.
        /// </summary>
        public float Weapon_Cooldown;
        public bool Weapon_Cooling_Down;
        public bool Weapon_Charging;
        public bool Weapon_Ready;
        public int Weapon_Range;
        /// <summary>
        /// Move and Cruiser_Move stop advancing once the distance to MoveToPos is at or under this
        /// value; types that never set it keep 0.
        /// </summary>
        public int Weapon_Stop_Range;
        /// <summary>
        /// For a carrier this counts the remaining launch-animation calls; Set_Target zeroes it for
        /// every other type.
        /// </summary>
        public int Weapon_DrawLength;
        public int Weapon_DrawLength_Max;
        public float Weapon_Delay;
        public int Weapon_CurFrame;
        private int Weapon_FrameDelay;
        private int Weapon_FinalFrame;
        public float Weapon_OriginX;
        public float Weapon_OriginY;

        public Vector2 MoveToPos;
        public bool MovingToPos;
        public float Movement_Speed;
        /// <summary>
        /// The constructor lowers this by Speed * 50 for raiders, e.g. Speed 2 gives 1 - 100 = -99.
        /// </summary>
        public int Raider_WarpIn = 1;
        public bool Raider_Ready;

        public Mineral_Size MineralSize;

        //Kamikaze
        public Int32 Kamikaze_Mode = 1;
        public Int32 Kamikaze_Counter = 1;
        public Int32 Kamikaze_Counter_Max = 120;

        //Cruisers
        public Vector2 Target_A_Pos = new Vector2();
        public Vector2 Target_B_Pos = new Vector2();
        public Vector2 Target_C_Pos = new Vector2();
        public Int32 Weapon_Shots_Fired;

        //Carrier
        public Vector2 Launch_Pos_A = new Vector2();
        public Vector2 Launch_Pos_B = new Vector2();
        public Vector2 Launch_Pos_C = new Vector2();
        public Vector2 Launch_Pos_D = new Vector2();
        public float Launch_Pos_A_Rot;
        public float Launch_Pos_B_Rot;
        public float Launch_Pos_C_Rot;
        public float Launch_Pos_D_Rot;

        private float fDistance;
        private float fAngle;
        private Vector2 Movement = new Vector2();
        private float fMoveRot;

        /// <summary>
        /// Health starts at 100 and the weapon fields start at their defaults; each type block
        /// below overwrites only the fields it lists, so an unlisted type keeps these values.
        /// </summary>
        public Ship(int id, Ship_Type InType, float Speed, Vector2 Loc, int Width, int Height)
        {
            //initialize
            ID = id;
            Alive = true;
            Frozen = false;
            Health = 100;
            Health_Max = 100;
            Pos = Loc;
            Rot = 0;
            fDrawRot = 0;
            Type = InType;
            width = Width;
            height = Height;
            TargetPos = new Vector2(0, 0);
            MoveToPos = new Vector2(0, 0);
            HasTarget = false;
            TargetCooldown = 0;

            //Dependencies
            if (Type == Ship_Type.Fighter || Type == Ship_Type.Raider || Type == Ship_Type.Mineral)
            {
                Health = 80;
                Health_Max = 80;

                Weapon_Damage = 10;
                Weapon_DrawLength = 0;
                Weapon_DrawLength_Max = 20;
                Weapon_Cooldown = 0;
                Weapon_Cooling_Down = false;
                // Faster ships reach further: Speed 3 gives 180 + 60 = 240 range and a stop range
                // of (int)192.0 = 192.
                Weapon_Range = 180 + (int)Math.Round(Speed * 20.0f);
                Weapon_Stop_Range = (int)(Weapon_Range * 0.8);
                Weapon_Delay = 800;
            }
            if (Type == Ship_Type.Raider)
            {
                Raider_WarpIn = Raider_WarpIn - (int)(Speed * 50);
            }
            if (Type == Ship_Type.Bomber)
            {
                Health = 125;
                Health_Max = 125;

                Weapon_Damage = 100;
                Weapon_DrawLength = 0;
                Weapon_DrawLength_Max = 300;
                Weapon_Cooldown = 0;
                Weapon_Range = 400;
                // A bomber halts at its full 400 range rather than closing in further.
                Weapon_Stop_Range = Weapon_Range;
                Weapon_Delay = 5000;
                Weapon_FrameDelay = 0;
                Weapon_CurFrame = 0;
                // Move sets Weapon_Ready at frame 40 and ends the charge at this frame.
                Weapon_FinalFrame = 60;

                Weapon_OriginX = -96;
                Weapon_OriginY = -96;
            }
            if (Type == Ship_Type.Kamikaze)
            {
                Health = 80;
                Health_Max = 80;

                Weapon_Damage = 50;
                // No stop range is set, so it stays 0 and Move keeps closing on the target.
                Weapon_Range = 75;
            }
            if (Type == Ship_Type.Cruiser_Sm)
            {
                Health = 250;
                Health_Max = 250;

                Weapon_Damage = 25;
                Weapon_Range = 800;
                Weapon_Delay = 3000;
                // 800 * 0.8 puts the stop range at 640.
                Weapon_Stop_Range = (int)(Weapon_Range * 0.8);
            }
            if (Type == Ship_Type.Cruiser_Lg)
            {
                Health = 550;
                Health_Max = 550;

                Weapon_Damage = 25;
                Weapon_Range = 800;
                Weapon_Delay = 5000;
                Weapon_Shots_Fired = 0;
                Weapon_Stop_Range = (int)(Weapon_Range * 0.8);
            }
            if (Type == Ship_Type.Carrier)
            {
                Health = 550;
                Health_Max = 550;

                Weapon_Cooldown = 0;
                Weapon_Cooling_Down = false;
                Weapon_DrawLength = 0;
                Weapon_DrawLength_Max = 90;
                Weapon_Range = 800;
                Weapon_Delay = 5000;
                Weapon_Stop_Range = Weapon_Range;
            }

            //Universal stuff
            OriginX = width / 2;
            OriginY = height / 2;
            Origin = new Vector2(width / 2, height / 2);
            Movement_Speed = Speed;
        }

        /// <summary>
        /// Points both TargetPos and MoveToPos at the target, so the next Move heads straight for
        /// it.
        /// </summary>
        public void Set_Target(Vector2 Pos, int id)
        {
            Target_ID = id;
            TargetPos = Pos;
            MoveToPos = Pos;
            HasTarget = true;
            TargetCooldown = 1000;
            // Any beam or charge toward the old target restarts; a carrier's launch goes on.
            if (Type != Ship_Type.Carrier) Weapon_DrawLength = 0;
        }

        public void Update_Cooldown(float gt)
        {
            if (Frozen)
            {
                return;
            }
            // Any overshoot below zero is kept, and Carrier_Launch_Fighters adds Weapon_Delay to
            // that remainder, e.g. -16 + 5000 = 4984.
            Weapon_Cooldown -= gt;
            if (Weapon_Cooldown <= 0)
            {
                Weapon_Cooling_Down = false;
                if (Type == Ship_Type.Cruiser_Lg)
                {
                    // Runs on every call while the cooldown is expired, not just the first one.
                    Weapon_Shots_Fired = 0;
                }
            }
        }

        /// <summary>
        /// Returns true while the ship survives; health is not clamped and can go below zero, and
        /// every later hit returns false.
        /// </summary>
        public bool Hit(int Damage)
        {
            Health = Health - Damage;

            if (Health <= 0)
            {
                Alive = false;
                return false;
            }
            return true;
        }

        public void Move()
        {
            if (Frozen)
            {
                return;
            }

            // While charging, a bomber does not move. FrameDelay lets the frame advance only every
            // second call, so the 60 frames take 120 calls and Weapon_Ready comes on at call 80.
            // Weapon_Ready is not cleared here.
            if (Type == Ship_Type.Bomber && Weapon_Charging == true)
            {
                Weapon_FrameDelay++;
                if (Weapon_FrameDelay > 1)
                {
                    Weapon_FrameDelay = 0;
                    Weapon_CurFrame++;
                    if (Weapon_CurFrame == 40)
                    {
                        Weapon_Ready = true;
                    }
                    if (Weapon_CurFrame >= Weapon_FinalFrame)
                    {
                        Weapon_CurFrame = 0;
                        Weapon_Charging = false;
                    }
                }
                return;
            }

            fDistance = Vector2.Distance(Pos, MoveToPos);
            fAngle = (float)Math.Atan2((MoveToPos.Y - Pos.Y), (MoveToPos.X - Pos.X));
            Rot = fAngle + Move_Offset;
            fMoveRot = fAngle + Move_Offset;

            if (fDistance > Weapon_Stop_Range)
            {
                // Example: with the target due right, the angle is 0 and fMoveRot is 3π/2; -sin
                // gives 1 and cos gives 0, so X grows by Movement_Speed.
                Movement.X = -(float)Math.Sin(fMoveRot);
                Movement.Y = (float)Math.Cos(fMoveRot);
                Movement.X = Movement.X * Movement_Speed;
                Movement.Y = Movement.Y * Movement_Speed;
                Pos.X = Pos.X + Movement.X;
                Pos.Y = Pos.Y + Movement.Y;
            }
            else
            {
                // This class only clears MovingToPos and never sets it.
                MovingToPos = false;
            }
            if (Type == Ship_Type.Carrier)
            {
                // The carrier keeps spinning even when stopped, and the angle wraps so it stays
                // within about -π..π.
                fDrawRot += 0.001f;
                if (fDrawRot > Math.PI)
                {
                    fDrawRot -= (float)(Math.PI * 2.0);
                }
            }
        }

        public void Cruiser_Move()
        {
            if (Frozen)
            {
                return;
            }
            fDistance = Vector2.Distance(Pos, MoveToPos);
            // A large cruiser inside its stop range skips turning as well, so it holds its
            // heading; a small cruiser keeps turning.
            if (Type == Ship_Type.Cruiser_Lg && fDistance < Weapon_Stop_Range)
            {
                return;
            }
            //rotate ship
            double newAngle = Math.Atan2((Target_A_Pos.Y - Pos.Y), (Target_A_Pos.X - Pos.X)) * 180 / Math.PI;
            float Angle_Gap;
            Int32 newRot = (Int32)newAngle + 180;
            Angle_Gap = Math.Abs(newRot - (Rot + 180));
            if (newRot > Rot + 180)
            {                
                if (Angle_Gap < 180)
                {
                    Rot++;
                }
                else
                {
                    Rot--;
                }
            }
            else
            {
                if (Angle_Gap > 180)
                {
                    Rot++;
                }
                else
                {
                    Rot--;
                }
            }
            if (Rot <= -181)
            {
                Rot += 360;
            }
            if (Rot >= 181)
            {
                Rot -= 360;
            }
            if (fDistance > Weapon_Stop_Range)
            {
                // Converts degrees to radians and moves along the current heading, not straight at
                // the target, so the path curves while the cruiser turns; fDrawRot is only updated
                // while it moves.
                float FinalAngle = Rot * (float)Math.PI / 180;
                Pos.X += ((float)Math.Cos(FinalAngle) * Movement_Speed);
                Pos.Y += ((float)Math.Sin(FinalAngle) * Movement_Speed);
                fDrawRot = FinalAngle + Move_Offset;
            }
            else
            {
                MovingToPos = false;
            }

        }

        /// <summary>
        /// With a single point, all three target slots share it.
        /// </summary>
        public void Cruiser_Set_Target(Vector2 Pos)
        {
            Target_A_Pos = Pos;
            Target_B_Pos = Target_A_Pos;
            Target_C_Pos = Target_A_Pos;

            MoveToPos = Pos;
            HasTarget = true;
            TargetCooldown = 3000;
        }

        public void Cruiser_Set_Target(Vector2 PosA, Vector2 PosB, Vector2 PosC)
        {
            // Vector2.Zero means "leave this slot unchanged", so a target exactly at the origin
            // cannot be set here. MoveToPos follows only PosA.
            if (PosA != Vector2.Zero)
            {
                Target_A_Pos = PosA;
            }
            if (PosB != Vector2.Zero)
            {
                Target_B_Pos = PosB;
            }
            if (PosC != Vector2.Zero)
            {
                Target_C_Pos = PosC;
            }
            if (PosA != Vector2.Zero)
                MoveToPos = PosA;
            HasTarget = true;
            TargetCooldown = 3000;
        }

        public bool Carrier_Update_Launch_Coords()
        {
            // The step shrinks as the count drops: from a DrawLength of 90 it starts at 6, and the
            // 90 calls add up to 4095 / 15 = 273 units per fighter.
            float RenderSpeed = (float)Weapon_DrawLength / 15;
            // This constant is π/180.
            float Deg_To_Rad = 0.0174532925199433f;

            //Update the draw positions for the fighters
            Launch_Pos_A.X += (float)Math.Cos(Launch_Pos_A_Rot * Deg_To_Rad) * RenderSpeed;
            Launch_Pos_A.Y += (float)Math.Sin(Launch_Pos_A_Rot * Deg_To_Rad) * RenderSpeed;
            Launch_Pos_B.X += (float)Math.Cos(Launch_Pos_B_Rot * Deg_To_Rad) * RenderSpeed;
            Launch_Pos_B.Y += (float)Math.Sin(Launch_Pos_B_Rot * Deg_To_Rad) * RenderSpeed;
            Launch_Pos_C.X += (float)Math.Cos(Launch_Pos_C_Rot * Deg_To_Rad) * RenderSpeed;
            Launch_Pos_C.Y += (float)Math.Sin(Launch_Pos_C_Rot * Deg_To_Rad) * RenderSpeed;
            Launch_Pos_D.X += (float)Math.Cos(Launch_Pos_D_Rot * Deg_To_Rad) * RenderSpeed;
            Launch_Pos_D.Y += (float)Math.Sin(Launch_Pos_D_Rot * Deg_To_Rad) * RenderSpeed;
            
            //countdown drawlength
            Weapon_DrawLength--;

            // Returns true only on the call that takes the count to exactly 0.
            if (Weapon_DrawLength == 0)
            {
                return true;
            }
            return false;
        }

        public void Carrier_Launch_Fighters()
        {
            //set initial positions
            Launch_Pos_A = Pos;
            Launch_Pos_B = Pos;
            Launch_Pos_C = Pos;
            Launch_Pos_D = Pos;

            // The four fighters fan out 90° apart from the carrier's spin angle. Each angle above
            // 180 wraps down, e.g. fDrawRot 2.0 gives about 114.6, -155.4, -65.4 and 24.6.
            Launch_Pos_A_Rot = MathHelper.ToDegrees(fDrawRot) + 0;
            Launch_Pos_B_Rot = MathHelper.ToDegrees(fDrawRot) + 90;
            Launch_Pos_C_Rot = MathHelper.ToDegrees(fDrawRot) + 180;
            Launch_Pos_D_Rot = MathHelper.ToDegrees(fDrawRot) + 270;
            if (Launch_Pos_A_Rot > 180)
                Launch_Pos_A_Rot -= 360;
            if (Launch_Pos_B_Rot > 180)
                Launch_Pos_B_Rot -= 360;
            if (Launch_Pos_C_Rot > 180)
                Launch_Pos_C_Rot -= 360;
            if (Launch_Pos_D_Rot > 180)
                Launch_Pos_D_Rot -= 360;
            
            Weapon_Cooling_Down = true;
            Weapon_Cooldown += Weapon_Delay;
            Weapon_DrawLength = Weapon_DrawLength_Max;
        }
    }
}
