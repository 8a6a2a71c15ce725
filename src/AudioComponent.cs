using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Rogue_AI
{
    public class AudioComponent : GameComponent
    {
        private AudioEngine engine;
        private AudioCategory category;
        private WaveBank waveBank;
        private SoundBank soundBank;
        private Cue CurrentCue;
        public AudioComponent(Game game)
  : base(game)
        {
        }

        public override void Initialize()
        {
            //try and initialize the sound system
            //if failed disable the component
            try
            {
                engine = new AudioEngine("Content/Sound/Music/Rogue AI.xgs");
                waveBank = new WaveBank(engine, "Content/Sound/Music/Wave Bank.xwb");
                soundBank = new SoundBank(engine, "Content/Sound/Music/Sound Bank.xsb");

                category = engine.GetCategory("Music");
            }
            catch (System.Exception)
            {
                // If any bank fails to load, the component is disabled; Update, Play, Stop, Pause,
                // Resume and Set_Volume then do nothing.
                Enabled = false;
            }

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (Enabled)
            {
                // The XACT engine needs this per-frame update for cues to keep playing.
                engine.Update();
            }
            base.Update(gameTime);
        }

        protected override void Dispose(bool disposing)
        {
            //clean up everything we used
            if (soundBank != null)
            {
                // Banks are released before the engine that created them.
                soundBank.Dispose();
            }

            if (waveBank != null)
            {
                waveBank.Dispose();
            }

            if (engine != null)
            {
                engine.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Musical Functions

        /// <summary>
        /// Plays a cue.
        /// </summary>
        /// <param name="CueName">The name of the cue.</param>
        public void Play(string CueName)
        {
            if (!Enabled)
                return;

            // Each call replaces the tracked cue, so Stop, Pause and Resume reach only the latest
            // one.
            CurrentCue = soundBank.GetCue(CueName);
            CurrentCue.Play();
        }

        /// <summary>
        /// Stops the currently playing cue.
        /// </summary>
        public void Stop()
        {
            // Needs an earlier Play; CurrentCue is null before that.
            if (Enabled) CurrentCue.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// Pauses the currently playing cue.
        /// </summary>
        public void Pause()
        {
            if (Enabled) CurrentCue.Pause();
        }

        /// <summary>
        /// Resumes the currently playing cue.
        /// </summary>
        public void Resume()
        {
            if (Enabled) CurrentCue.Resume();
        }

        /// <summary>
        /// Set the audio volumes 
        /// </summary>
        /// <param name="Volume"></param>
        public void Set_Volume(float Volume)
        {
            // Sets volume for every cue in the Music category.
            if (Enabled) category.SetVolume(Volume);
        }

        #endregion

    }
}
