/// <summary>
/// The game's episodes, as the episode buttons show them.
/// </summary>
public class EpisodesManager
{
	/// <summary> What an episode holds; given to its EpisodeButton. </summary>
	public class GameContent
	{
	}
}
