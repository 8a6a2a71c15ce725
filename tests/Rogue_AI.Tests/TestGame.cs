using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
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

        /// <summary>
        /// Each game saves to a new file of its own unless given one.
        /// </summary>
        public TestGame(string Save = null)
        {
            Save_File = Save ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The sound system is shut down with each game that ends and is not started again
            // unless marked as never started.
            FieldInfo Sound_State = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            Sound_State.SetValue(null, Enum.ToObject(Sound_State.FieldType, 0));
            // MonoGame takes the thread that first loaded it as the one to run graphics on, and
            // would queue every other thread's graphics calls for it forever; each test runs its
            // game on a thread of its own.
            typeof(Game).Assembly.GetType("Microsoft.Xna.Framework.Threading").GetField("_mainThreadId", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Environment.CurrentManagedThreadId);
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

        public void Focus(bool Active)
        {
            if (Active) OnActivated(this, EventArgs.Empty);
            else OnDeactivated(this, EventArgs.Empty);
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
