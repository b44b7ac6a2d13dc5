/// <summary>
/// Build settings: which kind of build this is, the game speed and the language policy.
/// </summary>
public static class ConfigSwitcher
{
	/// <summary>
	/// The in-game level editor build (frozen timers, no pause, English text).
	/// </summary>
	public static bool IsLevelEditor = false;
	/// <summary>
	/// Running inside the editor rather than a player build.
	/// </summary>
	public static bool IsUnityEditor = false;
	/// <summary>
	/// Levels are read from the SVN working copy instead of the shipped data.
	/// </summary>
	public static bool IsLoadFromSVN = false;
	/// <summary>
	/// Game speed, put back on Time.timeScale when the pause ends.
	/// </summary>
	public static float TimeScale = 1.0f;

	public enum FullScreenStrategyType
	{
		WINDOWED,
		EXCLUSIVE_FULL_SCREEN,
		CHANGE_RESOLUTION,
		STRETCH
	}

	public static class BuildConfig
	{
		/// <summary>
		/// Store product that unlocks the full game.
		/// </summary>
		public const string FreemiumProductIdentifier = "fullgame";
	}

	public static class Locale
	{
		public enum Language
		{
			English,
			French,
			German,
			Spanish,
			Italian,
			Dutch,
			Portuguese,
			Swedish,
			Danish,
			Japanese
		}

		/// <summary>
		/// Auto reads the choice from Language.txt in the external data, AutoSelect takes the
		/// device language when it is supported, the others name a language.
		/// </summary>
		public enum SelectionType
		{
			Auto,
			AutoSelect,
			English,
			French,
			Italian,
			German,
			Spanish,
			Dutch,
			Danish,
			Portuguese,
			Swedish
		}

		/// <summary>
		/// When false, the default language replaces the saved one at each start.
		/// </summary>
		public static bool CanChangeLanguage = true;
		public static SelectionType DefaultLanguage = SelectionType.AutoSelect;

		// The languages that have a text file (Resources/Localization/<name>).
		private static readonly Language[] mSupportedLanguages = { Language.English, Language.French };

		public static bool IsLanguageSupported(Language language)
		{
			return System.Array.IndexOf(mSupportedLanguages, language) >= 0;
		}
	}
}
