/*
 * Carries one video-chat message: a title, four text lines and an image. Every string starts empty
 * and the duration starts at 60 until a caller fills them in.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Rogue_AI
{
    public class Video_Chat
    {
        public string Title;

        public string Line1;
        public string Line2;
        public string Line3;
        public string Line4;

        public int Duration;

        public Texture2D Image;

        public Video_Chat()
        {
            Title = "";

            Line1 = "";
            Line2 = "";
            Line3 = "";
            Line4 = "";

            Duration = 60;
        }
    }
}
