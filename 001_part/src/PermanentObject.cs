using UnityEngine;

// This object is not getting destroyed on level reload.
public class PermanentObject : MonoBehaviour
{
    void Awake()
    {
        // AudioManager.Init runs on every Awake, including any later copy of this object.
        DontDestroyOnLoad(gameObject);
		AudioManager.Init();
    }
}
