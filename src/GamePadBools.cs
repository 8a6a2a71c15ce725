/*
 * Holds one public bool flag per gamepad control: thumbstick axes, face buttons, Back, Start,
 * bumpers, stick clicks, triggers and the four D-pad directions. Every flag starts false, and the
 * class has no methods.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Rogue_AI
{
    public class GamePadBools
    {
        /// <summary>
        /// Thumbstick and trigger entries are bools rather than analogue values, so each records
        /// only on or off.
        /// </summary>
        public bool Thumbs_X = false;
        public bool Thumbs_Y = false;

        public bool Pressed_A = false;
        public bool Pressed_B = false;
        public bool Pressed_Y = false;
        public bool Pressed_X = false;
        public bool Pressed_Back = false;
        public bool Pressed_Start = false;
        public bool Pressed_Bumper_L = false;
        public bool Pressed_Bumper_R = false;
        public bool Pressed_LeftStick = false;
        public bool Pressed_RightStick = false;
        public bool Trigger_Left = false;
        public bool Trigger_Right = false;

        public bool Dpad_U = false;
        public bool Dpad_D = false;
        public bool Dpad_L = false;
        public bool Dpad_R = false;
    }
}
