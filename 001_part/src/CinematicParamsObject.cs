/*
 * Stores one cinematic's settings on a GameObject named CinematicParamObject, which is found or
 * created by name so every caller shares the same instance.
 */
using UnityEngine;

public class CinematicParamsObject : MonoBehaviour
{
    public CinematicLoader.ICinematicOnAnimationFinished onAnimationFinished;
    public int cinematicIndex;
    public string AttachToName = string.Empty;
    public string AssetToLoad = string.Empty;
    public string SubtitleAsset = string.Empty;
    public string SoundAsset = string.Empty;
    public bool ortho = true;

	void Awake()
	{
		// Keeps the parameters alive across scene loads instead of letting them be destroyed with
		// the current scene.
		DontDestroyOnLoad(gameObject);
	}

    public static CinematicParamsObject GetOrCreate()
    {
        GameObject goCinematicParamsObject = GameObject.Find("CinematicParamObject");
        if (goCinematicParamsObject == null)
        {
            goCinematicParamsObject = new GameObject("CinematicParamObject");
            return goCinematicParamsObject.AddComponent<CinematicParamsObject>();
        }
        else
        {
            // Returns null if that object lacks this component.
            return goCinematicParamsObject.GetComponent<CinematicParamsObject>();
        }
    }
}
