using Microsoft.Xna.Framework;

namespace Rogue_AI
{
    /*
     * Used for outputting on the spot explosions in the world
     */
    public class Explosion
    {
        #region Variables
        public int Type;   //What type of explosion?
        public int Frame;  //What frame is it on?
        public int Total;  //Total amount of frames in the defined type
        public Vector2 Pos;  //Where in the world does it go?
        public Vector2 Origin;
        public float Rot;  //Should have an angle (although most not presently)
        public bool Finished;  //Is it done animating?

        private bool Slower;
        #endregion

        /// <summary>
        /// The origin is minus half of size on both axes. Frame starts at -1, so the first draw()
        /// returns frame 0.
        /// </summary>
        public Explosion(int type, float size, int total, Vector2 pos, float rot)
        {
            Type = type;
            Frame = -1;
            Finished = false;
            Total = total;
            Pos = new Vector2(pos.X, pos.Y);
            Origin = new Vector2(-(size / 2), -(size / 2));
            Rot = rot;
        }

        //Advances the animation & checks if it's complete
        public int draw()
        {
            Frame++;
            if (Frame >= Total) Finished = true;
            return Frame;  //2 Different draw methods right now..not that great
        }

        /// <summary>
        /// The frame advances every second call. Slower starts false, so the first call returns -1
        /// unchanged. Finished is set once Frame reaches Total.
        /// </summary>
        public int draw_slow()
        {
            if (Slower) { Frame++; Slower = false; }
            else { Slower = true; }  //Every 2nd frame
            if (Frame >= Total) Finished = true;
            return Frame;
        }
    }
}
