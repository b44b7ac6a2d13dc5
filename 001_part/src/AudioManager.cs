using UnityEngine;

//----------------------------------------------------------------------
// AudioManager.cs
// Music and sound effects by clip name (clips under Resources/Audio/). Init, run by PermanentObject,
// makes the persistent "AudioManager" object whose AudioSource loops the music. Each sound effect
// plays on an object of its own, paused with the game (AudioPause) and removed at the end of its clip
// (AudioSelfDestruct). VolumeMultiplier scales the volumes: the level loader sets it to 0, then back to 1.
//----------------------------------------------------------------------
public static class AudioManager
{
	private const string AUDIO_PATH = "Audio/";

	private static AudioSource mBGMSource;
	private static bool mBGMPaused = false;
	private static float mVolumeMultiplier = 1f;

	public static float VolumeMultiplier
	{
		get { return mVolumeMultiplier; }
		set
		{
			mVolumeMultiplier = value;
			if (mBGMSource != null)
				mBGMSource.volume = value;
		}
	}

	/// <summary>
	/// Runs on every PermanentObject Awake; the music object is made only once.
	/// </summary>
	public static void Init()
	{
		if (mBGMSource != null)
			return;

		GameObject go = new GameObject("AudioManager");
		Object.DontDestroyOnLoad(go);
		mBGMSource = go.AddComponent<AudioSource>();
		mBGMSource.loop = true;
		mBGMSource.volume = mVolumeMultiplier;
		mBGMPaused = false;
	}

	/// <summary>
	/// The music already playing goes on instead of starting again.
	/// </summary>
	public static void PlayBGM(string name)
	{
		if (mBGMSource.isPlaying && mBGMSource.clip.name == name)
			return;

		mBGMSource.Stop();
		mBGMSource.clip = AssetLoader.Load<AudioClip>(AUDIO_PATH + name);
		mBGMSource.Play();
		mBGMPaused = false;
	}

	public static void StopBGM()
	{
		mBGMSource.Stop();
		mBGMPaused = false;
	}

	public static void PauseBGM()
	{
		if (mBGMSource.isPlaying)
		{
			mBGMSource.Pause();
			mBGMPaused = true;
		}
	}

	/// <summary>
	/// Resumes only music that PauseBGM paused.
	/// </summary>
	public static void ResumeBGM()
	{
		if (mBGMPaused)
		{
			mBGMSource.Play();
			mBGMPaused = false;
		}
	}

	public static void PlaySFX(string name)
	{
		GameObject go = new GameObject("SFX_" + name);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = AssetLoader.Load<AudioClip>(AUDIO_PATH + name);
		source.volume = mVolumeMultiplier;
		source.Play();
		go.AddComponent<AudioPause>();
		go.AddComponent<AudioSelfDestruct>();
	}

	/// <summary>
	/// Music left paused by the level left stops; the new level starts its own (BGM_SoundTrigger).
	/// </summary>
	public static void OnLevelWasLoaded(int level)
	{
		if (mBGMPaused)
			StopBGM();
	}
}
