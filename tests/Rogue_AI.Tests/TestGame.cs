using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Rogue_AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rogue_AI.Tests
{
    /// <summary>
    /// The real Game1, started by RunOneFrame; Frame then runs one Update and one Draw with a
    /// made-up controller and keyboard at 60 frames a second of game time.
    /// </summary>
    public class TestGame : Game1
    {
        TimeSpan Time;

        public TestGame()
        {
            RunOneFrame();
            Time = TimeSpan.FromSeconds(1);
        }

        public void Frame(GamePadState Pad = default, KeyboardState Keys = default)
        {
            Time += TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
            GameTime gt = new GameTime(Time, TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60));
            Update(gt, Pad, Keys);
            Draw(gt);
        }

        public void Frames(int Count)
        {
            for (int i = 0; i < Count; i++) Frame();
        }

        public void Press(params Keys[] Pressed)
        {
            Frame(default, new KeyboardState(Pressed));
            Frame();
        }
    }
}
