using UnityEngine;

/// <summary>
/// The global save, in the "Globals" store: window mode, language, DLC slots and the current
/// profile's gameplay state. Loaded on first access, so Save is never refused.
/// </summary>
public class SaveGameGlobals : SavableData
{
	/// <summary>
	/// Only slot 0 is used: 1 there unlocks the full game.
	/// </summary>
	public static readonly int DLCCount = 1;

	bool mFullscreen;
	string mLanguage;
	int[] mDLCPurchased = new int[DLCCount];
	string mGameStateObjectiveEvent;

	public SaveGameGlobals() : base(new WSPlayerPrefs("Globals"))
	{
	}

	private static SaveGameGlobals mInstance = null;
	public static SaveGameGlobals Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new SaveGameGlobals();
				mInstance.Load();
			}
			return mInstance;
		}
	}

	protected override void InitValues()
	{
		mFullscreen = false;
		// Empty means no language chosen yet (LocalizationManager.Init then picks the default).
		mLanguage = string.Empty;
		for (int i = 0; i < mDLCPurchased.Length; i++)
		{
			mDLCPurchased[i] = 0;
		}
		mGameStateObjectiveEvent = string.Empty;
	}

	public bool Fullscreen
	{
		get { return mFullscreen; }
		set { mFullscreen = value; }
	}

	/// <summary>
	/// A SystemLanguage name, such as "English".
	/// </summary>
	public string Language
	{
		get { return mLanguage; }
		set { mLanguage = value; }
	}

	/// <summary>
	/// 1 in a slot means that DLC is bought; the array is changed in place.
	/// </summary>
	public int[] DLCPurchased
	{
		get { return mDLCPurchased; }
	}

	/// <summary>
	/// The profile's state lives in this save's fields, so one Save keeps it too.
	/// </summary>
	public Profile CurrentProfile
	{
		get { return new Profile(this); }
	}

	public class Profile
	{
		public readonly ProfileGameplay Gameplay;

		public Profile(SaveGameGlobals globals)
		{
			Gameplay = new ProfileGameplay(globals);
		}
	}

	public class ProfileGameplay
	{
		readonly SaveGameGlobals mGlobals;

		public ProfileGameplay(SaveGameGlobals globals)
		{
			mGlobals = globals;
		}

		/// <summary>
		/// The 17 objective event counts joined by ":::" (ObjectiveEventManager.Serialize).
		/// </summary>
		public string GameStateObjectiveEvent
		{
			get { return mGlobals.mGameStateObjectiveEvent; }
			set { mGlobals.mGameStateObjectiveEvent = value; }
		}
	}
}
