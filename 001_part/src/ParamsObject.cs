/*
 * Holds menu, level and scene choices plus load-state flags, kept across scene loads because Awake
 * marks its object DontDestroyOnLoad.
 */
using UnityEngine;

public class ParamsObject : MonoBehaviour
{
    public string mMenuToLoad = string.Empty;
    public int mLevelToLoad;
    public string mSceneToLoad = string.Empty;
    public bool mLoadLevelFromLocalFile;
    public string mFilePath;
    public bool mLoadedFromBuiltInLevel;
    public bool mContinueGame;
    public bool mCameFromWorldMap;
    public bool mGameFinished;
    public bool mLevelRetry;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
