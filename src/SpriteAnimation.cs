using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI
{
    /// <summary>
    /// Square frames laid out in a grid of ColWidth columns by ColHeight rows.
    /// </summary>
    public class SpriteAnimation
    {
        //internals
        public Texture2D Tex;
        public int Size,
            ColWidth,
            ColHeight,
            Total; //total images in tex
        public Vector2 Origin;

        public SpriteAnimation(int size, int cW, int cH)
        {
            Size = size;
            ColWidth = cW;
            ColHeight = cH;
            Total = ColWidth * ColHeight;
            Origin = new Vector2(Size / 2, Size / 2);
        }

        /// <summary>
        /// Frame is zero-based and read row-major. Example: with ColWidth 4, frame 6 gives row 1,
        /// column 2, and source rect (2*Size, Size). The sprite rotates about its centre.
        /// </summary>
        public void draw(SpriteBatch sb, int Frame, Vector2 Pos, float Rot)
        {
            float x = (int)Math.Floor((double)(Frame / ColWidth));
            int X = Frame - (int)(ColWidth * x);
            sb.Draw(Tex, Pos, new Rectangle(X * Size, (int)x * Size, Size, Size), Color.White, Rot, Origin, 1, SpriteEffects.None, 0);
        }
    }
}
