using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI
{
    /// <summary>
    /// Square frames laid out in a grid of Columns columns by Rows rows.
    /// </summary>
    public class SpriteAnimation
    {
        //internals
        public Texture2D Tex;
        public int Size,
            Columns,
            Rows,
            Total; //total images in tex
        public Vector2 Origin;

        public SpriteAnimation(int size, int columns, int rows)
        {
            Size = size;
            Columns = columns;
            Rows = rows;
            Total = Columns * Rows;
            Origin = new Vector2(Size / 2, Size / 2);
        }

        /// <summary>
        /// Frame is zero-based and read row-major. Example: with Columns 4, frame 6 gives row 1,
        /// column 2, and source rect (2*Size, Size). The sprite rotates about its centre.
        /// </summary>
        public void draw(SpriteBatch sb, int Frame, Vector2 Pos, float Rot)
        {
            int Row = Frame / Columns;
            int Column = Frame - Columns * Row;
            sb.Draw(Tex, Pos, new Rectangle(Column * Size, Row * Size, Size, Size), Color.White, Rot, Origin, 1, SpriteEffects.None, 0);
        }
    }
}
