// Working replacement for FairyGUI's GMovieClip: frames advanced by the frame loop while on the stage,
// with play settings (start, end, times, end frame) and onPlayEnd when the set times are done.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GMovieClip : GObject
    {
        private static readonly List<GMovieClip> playingClips = new List<GMovieClip>();
        /// <summary>
        /// Every clip has 12 frames at 12 per second here, while FairyGUI takes the frame count and
        /// frame delays from the package.
        /// </summary>
        internal int frameCount = 12;
        internal float interval = 1f / 12;
        private int _frame, start, end = -1, times, endAt = -1;
        private float elapsed;
        private bool _playing;

        public GMovieClip()
        {
            onPlayEnd = new EventListener(this);
            playing = true;
        }

        public EventListener onPlayEnd { get; private set; }

        public int frame
        {
            set { _frame = Mathf.Clamp(value, 0, frameCount - 1); elapsed = 0; }
        }

        internal int currentFrame { get { return _frame; } }

        public bool playing
        {
            set
            {
                _playing = value;
                playingClips.Remove(this);
                if (value && !disposed)
                    playingClips.Add(this);
            }
        }

        internal bool isPlaying { get { return _playing; } }

        // end -1 means the last frame, endAt -1 means end; times 0 loops for ever.
        public void SetPlaySettings(int start, int end, int times, int endAt)
        {
            this.start = start;
            this.end = end < 0 || end >= frameCount ? frameCount - 1 : end;
            this.times = times;
            this.endAt = endAt < 0 ? this.end : endAt;
            frame = start;
        }

        internal static void UpdateAll(float dt)
        {
            foreach (GMovieClip clip in playingClips.ToArray())
            {
                if (clip._playing && clip.displayObject.onStage)
                    clip.Advance(dt);
            }
        }

        /// <summary>
        /// No swing, repeat delay or time scale is applied here, unlike FairyGUI's movie clip.
        /// </summary>
        private void Advance(float dt)
        {
            elapsed += dt;
            while (_playing && elapsed >= interval)
            {
                elapsed -= interval;
                int last = end < 0 ? frameCount - 1 : end;
                if (_frame < last)
                {
                    _frame++;
                    continue;
                }
                if (times > 0 && --times == 0)
                {
                    _frame = Mathf.Clamp(endAt < 0 ? last : endAt, 0, frameCount - 1);
                    playing = false;
                    onPlayEnd.Call();
                }
                else
                    _frame = start;
            }
        }

        internal static void Clear()
        {
            playingClips.Clear();
        }

        public override void Dispose()
        {
            playingClips.Remove(this);
            base.Dispose();
        }
    }
}
