/*
 * Models a mine that drifts along the direction of its starting rotation while spinning; callers
 * run Rotate and Move each step, and each Move call lowers the speed by one until the mine stops.
 */
using Microsoft.Xna.Framework;

namespace Rogue_AI
{
    public class SpaceMine
    {
        #region Member Variables

        public int ID;
        public Vector2 Pos;
        public float Rot;
        public float RotAmt;
        public int Damage;
        public int Range;
        public int Prox;
        public int Speed;
        private float MoveRotX;
        private float MoveRotY;
        public Vector2 Origin;

        #endregion

        public SpaceMine(int InID, Vector2 InPos, float InRot, int Width, int Height)
        {
            ID = InID;
            Damage = 100;
            Range = 100;
            Prox = 80;

            Pos = InPos;

            Speed = 0;
            // An ID of -1 leaves the mine still; otherwise InRot 50 gives 50/25 = 2, plus 8, so a
            // speed of 10.
            if (ID != -1)
                Speed = (int)MathHelper.Max(0, InRot / 25) + 8;

            Origin = new Vector2(Width / 2, Height / 2);

            Rot = InRot;
            // Rotation 0 gives direction (0, 1), so movement is toward increasing Y.
            MoveRotX = -(float)System.Math.Sin(Rot);
            MoveRotY = (float)System.Math.Cos(Rot);

            // InRot 0 gives a spin of 0.001 radians per Rotate call.
            RotAmt = InRot / 50000 + .001f;
        }

        public void Rotate()
        {
            Rot += RotAmt;
            if (Rot > MathHelper.TwoPi)
                Rot -= MathHelper.TwoPi;
        }

        public void Move()
        {
            Pos.X += MoveRotX * Speed;
            Pos.Y += MoveRotY * Speed;

            Speed--;
            if (Speed < 0)
                Speed = 0;
        }
    }
}
