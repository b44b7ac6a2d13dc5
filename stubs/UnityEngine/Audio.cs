// Part of the engine stand-in: audio sources, clips and the listener (silent, but they keep time).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds; 0 for a blank clip.</summary>
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            c.length = frequency > 0 ? lengthSamples / (float)frequency : 0f;
            return c;
        }
    }

    /// <summary>Plays in real time (not scaled game time): it stops by itself at the end of a clip that does not loop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool mPlaying;
        float mStartedAt;   // realtime at which time 0 of the clip played
        float mPausedTime = -1f;

        static float Now { get { return Time.realtimeSinceStartup; } }
        float Length { get { return clip != null ? clip.length : 0f; } }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                if (mPausedTime >= 0) return mPausedTime;
                if (!mPlaying) return 0f;
                float t = (Now - mStartedAt) * pitch;
                if (loop) return Length > 0 ? t % Length : 0f;
                return Math.Min(t, Length);
            }
            set
            {
                if (mPausedTime >= 0) mPausedTime = value;
                else mStartedAt = Now - value / (pitch != 0 ? pitch : 1f);
            }
        }

        public bool isPlaying
        {
            get { return mPlaying && mPausedTime < 0 && clip != null && (loop || (Now - mStartedAt) * pitch < Length); }
        }

        public void Play()
        {
            if (mPausedTime >= 0) { mStartedAt = Now - mPausedTime / (pitch != 0 ? pitch : 1f); mPausedTime = -1f; }
            else mStartedAt = Now;
            mPlaying = true;
        }

        public void Pause()
        {
            if (isPlaying) mPausedTime = time;
        }

        public void Stop()
        {
            mPlaying = false;
            mPausedTime = -1f;
        }

        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
