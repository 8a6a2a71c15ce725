/*
 * Holds a text-box message's number and type string, two number textures for callers to assign,
 * and a position that starts at 1.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI
{
    class Textbox_Message
    {
        #region Variables
        public int Num;

        public int Pos;

        public Texture2D Tex_Num1;
        public Texture2D Tex_Num2;

        public string Type;
        #endregion

        public Textbox_Message(int InNum, string InType)
        {
            Num = InNum;

            Pos = 1;

            Type = InType;
        }
    }
}
